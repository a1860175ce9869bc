/*
 * Dialog for editing one set of risk conditions. On load it opens a settings object on the
 * replicate database, binds every list and combo to its own copy of the risk-value tables, then
 * selects the values stored in the shared hashtable under "Conditions". Selection handlers keep
 * the dependent controls in step: a source or action loads its value list by ValueGroup, and an
 * operator shows or hides a second value box. OK reads the controls back into a new
 * ConditionSettings, joining multi-selections with '|', and writes it to the hashtable.
 * ConditionTypes holds a string name for each condition field.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace RiskMgmtEditor
{
	/// <summary>
	/// Modal form with two parallel rule blocks: the unsuffixed controls are the first block and
	/// the controls ending in 2 are the second. The caller must set oHT before the form loads.
	/// </summary>
	public class RiskMgmtConditions : Form
	{
		private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private Label label1;
        private CheckBox checkOvernightReset;
        private Label lblSecondValue;
        private TextBox txtSecondValue;
        private TextBox txtSourceValue;
        private ListBox oSourceList;
        private ListBox oParamList;
        private TextBox txtValue;
        private ComboBox oActionVal;
        private Label label11;
        private ComboBox oAction;
        private Label label12;
        private ComboBox oOperators;
        private Label label13;
        private Label label14;
        private ComboBox oSource;
        private Label label15;
        private Label label16;
        private Label label17;
        private TextBox oActionText;
        private Label lblSecondValue2;
        private TextBox txtSecondValue2;
        private TextBox txtValue2;
        private ComboBox oActionVal2;
        private Label label19;
        private ComboBox oAction2;
        private Label label20;
        private ComboBox oOperators2;
        private Label label21;
        private Label label22;
        private TextBox oActionText2;
        private Label label23;
        private ListBox lstSourceValue;

        #region Public variables

        /// <summary>
        /// Replaced on every load, so any value a caller assigns beforehand is discarded.
        /// </summary>
        public RiskMgmtLogic.DBSettings oDBSettings;

		/// <summary>
		/// Shared with the caller: read for "Conditions" on load and written on OK. If it is null
		/// when the form loads, the load handler fails on its first lookup.
		/// </summary>
		public Hashtable oHT;
		#endregion

		public RiskMgmtConditions()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Order matters: the settings object must exist before binding, and binding must finish
        /// before saved values can be found by index.
        /// </summary>
        private void RiskMgmtConditions_Load(object sender, EventArgs e)
        {
            // Created first because binding the source and action combos raises their
            // SelectedIndexChanged handlers, which query this object.
            oDBSettings = new RiskMgmtLogic.DBSettings(RiskMgmtLogic.ConnectionType.ReplicateDB);

            PopulateRiskOptions();
            InitRiskOptions();
        }

        /// <summary>
        /// Each control gets its own Copy of a table. If two combos shared one DataTable they would
        /// share a currency position, so choosing an operator or action in one block would move the
        /// other.
        /// </summary>
        private void PopulateRiskOptions()
        {
            DataSet oDS = oDBSettings.getRiskValuesDS();

            oParamList.DataSource = oDS.Tables["Parameters"].Copy();
            oParamList.DisplayMember = "RiskDescription";
            oParamList.ValueMember = "Parameter";

            // A bound combo cannot sort itself, so the view hands it the sources sorted.
            oSource.DataSource = new DataView(oDS.Tables["Source"].Copy(), "", "RiskDescription", DataViewRowState.CurrentRows);
            oSource.DisplayMember = "RiskDescription";
            oSource.ValueMember = "Parameter";

            oSourceList.DataSource = oDS.Tables["SourceParams"].Copy();
            oSourceList.DisplayMember = "RiskDescription";
            oSourceList.ValueMember = "Parameter";

            oOperators.DataSource = oDS.Tables["Operators"].Copy();
            oOperators.DisplayMember = "RiskDescription";
            oOperators.ValueMember = "Parameter";

            oOperators2.DataSource = oDS.Tables["Operators"].Copy();
            oOperators2.DisplayMember = "RiskDescription";
            oOperators2.ValueMember = "Parameter";

            oAction.DataSource = oDS.Tables["Action"].Copy();
            oAction.DisplayMember = "RiskDescription";
            oAction.ValueMember = "Parameter";

            oAction2.DataSource = oDS.Tables["Action"].Copy();
            oAction2.DisplayMember = "RiskDescription";
            oAction2.ValueMember = "Parameter";

            // The value boxes are cleared here so that a value typed on an earlier load does not
            // carry over.
            txtValue.Text = "";
            txtSecondValue.Text = "";
            txtValue2.Text = "";
            txtSecondValue2.Text = "";

            // Binding a list box selects its first row, so the selections are cleared to start
            // with nothing chosen.
            oParamList.SelectedItems.Clear();
            oSourceList.SelectedItems.Clear();
            lstSourceValue.SelectedItems.Clear();
        }

        /// <summary>
        /// Restores a saved ConditionSettings into the controls after PopulateRiskOptions has bound
        /// them.
        /// </summary>
        private void InitRiskOptions()
        {
            // With no saved entry, the form keeps the cleared state from PopulateRiskOptions.
            if (!oHT.ContainsKey("Conditions"))
            {
                return;
            }

            ConditionSettings oConditions = (ConditionSettings)oHT["Conditions"];

            // Any exception ends restoring at that point; fields not yet reached keep their
            // cleared or default state.
            try
            {
                if (oConditions.Parameter != string.Empty)
                {
                    // For example, "A|B" selects the items whose Parameter is A and B. An empty
                    // string is skipped because Split would yield one empty value.
                    string[] arParameters = oConditions.Parameter.Split('|');

                    foreach (String Parameter in arParameters)
                    {
                        // If a value is not in the list, the index is -1, SetSelected throws, and
                        // the catch stops the restore.
                        oParamList.SetSelected(valueListIndex(oParamList, Parameter), true);
                    }
                }

                // Setting the source raises ShowSourceValues, which rebinds lstSourceValue and
                // writes a default into txtSourceValue. That is why this line comes before both
                // the list restore and the text assignment below.
                oSource.SelectedIndex = valueComboIndex(oSource, oConditions.Source);

                if (oConditions.SourceParameters != string.Empty)
                {
                    string[] arSourceParams = oConditions.SourceParameters.Split('|');

                    foreach (String sourceParam in arSourceParams)
                    {
                        oSourceList.SetSelected(valueListIndex(oSourceList, sourceParam), true);
                    }
                }

                // The list is only shown when the current source has a value group; otherwise its
                // items belong to no source.
                if (oConditions.ListSourceValue != string.Empty && lstSourceValue.Visible)
                {
                    string[] arSourceValue = oConditions.ListSourceValue.Split('|');
                    foreach (String sourceValue in arSourceValue)
                    {
                        lstSourceValue.SetSelected(valueListIndex(lstSourceValue, sourceValue), true);
                    }
                }
                txtSourceValue.Text = oConditions.TextSourceValue;

                oOperators.SelectedIndex = valueComboIndex(oOperators, oConditions.Operator);
                txtValue.Text = oConditions.OperatorVal;
                txtSecondValue.Text = oConditions.OperatorValSec;

                // The action comes first because its handler rebinds oActionVal; selecting the
                // action value earlier would be lost.
                oAction.SelectedIndex = valueComboIndex(oAction, oConditions.Action);
                oActionVal.SelectedIndex = valueComboIndex(oActionVal, oConditions.ActionVal);
                oActionText.Text = oConditions.ActionText;

                oOperators2.SelectedIndex = valueComboIndex(oOperators2, oConditions.Operator2);
                txtValue2.Text = oConditions.OperatorVal2;
                txtSecondValue2.Text = oConditions.OperatorValSec2;

                oAction2.SelectedIndex = valueComboIndex(oAction2, oConditions.Action2);
                oActionVal2.SelectedIndex = valueComboIndex(oActionVal2, oConditions.ActionVal2);
                oActionText2.Text = oConditions.ActionText2;

                checkOvernightReset.Checked = oConditions.ResetOvernight;
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// Returns the position of the item whose Parameter column equals itemValue, or -1. With
        /// items A, B, C, "B" breaks at i = 1, while "Z" runs the loop three times, leaves i = 3 =
        /// Count, and becomes -1. Items must be DataRowView.
        /// </summary>
        private int valueListIndex(ListBox oList, string itemValue)
        {
            int i = 0;

            foreach (DataRowView drv in oList.Items)
            {
                if (drv["Parameter"].ToString() == itemValue)
                    break;

                i++;
            }

            if (i == oList.Items.Count)
                i = -1;

            return i;
        }

        /// <summary>
        /// Same scan as valueListIndex for a combo. An empty combo gives i = 0 = Count, so -1,
        /// which clears its selection without throwing.
        /// </summary>
        private int valueComboIndex(ComboBox oCombo, string itemValue)
        {
            int i = 0;

            foreach (DataRowView drv in oCombo.Items)
            {
                if (drv["Parameter"].ToString() == itemValue)
                    break;

                i++;
            }

            if (i == oCombo.Items.Count)
                i = -1;

            return i;
        }

        /// <summary>
        /// Switches the first block between a listed action value and free text, according to the
        /// chosen action's ValueGroup.
        /// </summary>
        private void oAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataRowView oItem = (DataRowView)((ComboBox)sender).SelectedItem;

            // A ValueGroup of -1 means the action takes free text rather than a value from a list.
            if (Convert.ToInt16(oItem["ValueGroup"]) == -1)
            {
                // An empty one-column table blanks the combo and leaves SelectedItem null, so OK
                // saves no action value.
                DataTable oDefaultActionVal = new DataTable();
                oDefaultActionVal.Columns.Add("EmptyColumn");

                oActionVal.Enabled = false;
                oActionVal.DataSource = oDefaultActionVal;
                oActionVal.DisplayMember = "EmptyColumn";

                oActionText.Enabled = true;
                oActionText.Focus();

                return;
            }

            // Loads the values for this group. The text box is then cleared, because a listed
            // action saves its text as empty.
            DataTable oActionVals = oDBSettings.getRiskOptions(Convert.ToInt16(oItem["ValueGroup"]));

            oActionVal.DataSource = oActionVals;
            oActionVal.DisplayMember = "RiskDescription";
            oActionVal.ValueMember = "Parameter";

            oActionText.Enabled = false;
            oActionText.Text = "";

            oActionVal.Enabled = true;
            oActionVal.Focus();
        }

        /// <summary>
        /// Same switch as oAction_SelectedIndexChanged, applied to the second block's controls.
        /// </summary>
        private void oAction2_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataRowView oItem = (DataRowView)((ComboBox)sender).SelectedItem;

            if (Convert.ToInt16(oItem["ValueGroup"]) == -1)
            {
                DataTable oDefaultActionVal = new DataTable();
                oDefaultActionVal.Columns.Add("EmptyColumn");

                oActionVal2.Enabled = false;
                oActionVal2.DataSource = oDefaultActionVal;
                oActionVal2.DisplayMember = "EmptyColumn";

                oActionText2.Enabled = true;
                oActionText2.Focus();

                return;
            }

            DataTable oActionVals = oDBSettings.getRiskOptions(Convert.ToInt16(oItem["ValueGroup"]));

            oActionVal2.DataSource = oActionVals;
            oActionVal2.DisplayMember = "RiskDescription";
            oActionVal2.ValueMember = "Parameter";

            oActionText2.Enabled = false;
            oActionText2.Text = "";

            oActionVal2.Enabled = true;
            oActionVal2.Focus();
        }

        /// <summary>
        /// Shares the source logic with the editor's rule fields by passing in this form's
        /// controls.
        /// </summary>
        private void oSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSourceValues((DataRowView)((ComboBox)sender).SelectedItem, oDBSettings, lstSourceValue, txtSourceValue);
        }

        /// <summary>
        /// Shows the value list of a source whose ValueGroup is not -1; the editor's rule fields
        /// use it too.
        /// </summary>
        internal static void ShowSourceValues(DataRowView oItem, RiskMgmtLogic.DBSettings oDBSettings, ListBox lstSourceValue, TextBox txtSourceValue)
        {
            // Sources with ValueGroup -1 take no value, so both the list and the text box are
            // hidden.
            if (Convert.ToInt16(oItem["ValueGroup"]) == -1)
            {
                lstSourceValue.Visible = false;
                txtSourceValue.Visible = false;
                return;
            }

            DataTable oSourceVals = oDBSettings.getRiskOptions(Convert.ToInt16(oItem["ValueGroup"]));

            lstSourceValue.DataSource = oSourceVals;
            lstSourceValue.DisplayMember = "RiskDescription";
            lstSourceValue.ValueMember = "Parameter";
            // With one row, the selection that binding makes is kept, so a single value is chosen
            // automatically.
            if (oSourceVals.Rows.Count > 1)
            {
                lstSourceValue.SelectedItems.Clear();
            }

            // The table must have at least one row, since the default comes from its first row; a
            // default of "0" is shown as an empty box.
            string defaultVal = oSourceVals.Rows[0]["DefaultValue"].ToString();
            if (defaultVal != "0")
            {
                txtSourceValue.Text = defaultVal;
            }
            else
            {
                txtSourceValue.Text = string.Empty;
            }

            lstSourceValue.Visible = true;
            txtSourceValue.Visible = true;
        }

        private void oOperators_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataRowView oItem;

            // Focus moves to the value box first, so the user can type as soon as an operator is
            // picked.
            txtValue.Focus();

            oItem = (DataRowView)oOperators.SelectedItem;

            // Only the between and outside operators take a range, so only they show the "and"
            // box.
            if ((oItem["Parameter"].ToString() == RiskMgmtLogic.Constants.BetweenOperator)
                || (oItem["Parameter"].ToString() == RiskMgmtLogic.Constants.OutsideOperator))
            {
                lblSecondValue.Visible = true;
                txtSecondValue.Visible = true;
            }
            else
            {
                lblSecondValue.Visible = false;
                txtSecondValue.Visible = false;
            }
        }

        /// <summary>
        /// Same rule as oOperators_SelectedIndexChanged, applied to the second block.
        /// </summary>
        private void oOperators2_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataRowView oItem;

            txtValue2.Focus();

            oItem = (DataRowView)oOperators2.SelectedItem;
            if ((oItem["Parameter"].ToString() == RiskMgmtLogic.Constants.BetweenOperator)
                || (oItem["Parameter"].ToString() == RiskMgmtLogic.Constants.OutsideOperator))
            {
                lblSecondValue2.Visible = true;
                txtSecondValue2.Visible = true;
            }
            else
            {
                lblSecondValue2.Visible = false;
                txtSecondValue2.Visible = false;
            }
        }

        #region Save Functions

        /// <summary>
        /// Builds a new ConditionSettings from the controls. Because the button's DialogResult is
        /// OK, the dialog closes with OK even when this returns early.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
			ConditionSettings oConditions = new ConditionSettings();

            try
            {
                oConditions.Parameter = "";
                // Selected Parameters are joined: A and B give "A|B|", and the trim below makes
                // "A|B"; no selection gives "".
                foreach (DataRowView drv in oParamList.SelectedItems)
                {
                    oConditions.Parameter += drv["Parameter"].ToString() + "|";
                }

                oConditions.Parameter = oConditions.Parameter.TrimEnd('|');

                DataRowView oItem = (DataRowView)oSource.SelectedItem;
                // A combo with nothing selected leaves the field at whatever ConditionSettings
                // sets by default.
                if (oItem != null)
                    oConditions.Source = oItem["Parameter"].ToString();

                oConditions.ListSourceValue = "";
                // A hidden list belongs to an earlier source, so its selections are not saved.
                if (lstSourceValue.Visible)
                {
                    foreach (DataRowView drv in lstSourceValue.SelectedItems)
                    {
                        oConditions.ListSourceValue += drv["Parameter"].ToString() + "|";
                    }
                }

                oConditions.ListSourceValue = oConditions.ListSourceValue.TrimEnd('|');
                oConditions.TextSourceValue = txtSourceValue.Text;

                oConditions.SourceParameters = "";
                foreach (DataRowView drv in oSourceList.SelectedItems)
                {
                    oConditions.SourceParameters += drv["Parameter"].ToString() + "|";
                }

                oConditions.SourceParameters = oConditions.SourceParameters.TrimEnd('|');

                oItem = (DataRowView)oOperators.SelectedItem;
                if (oItem != null)
                    oConditions.Operator = oItem["Parameter"].ToString();

                oConditions.OperatorVal = txtValue.Text;
                // The second value is read even while its box is hidden, so text left there from
                // an earlier range operator is still saved.
                oConditions.OperatorValSec = txtSecondValue.Text;

                oItem = (DataRowView)oAction.SelectedItem;
                if (oItem != null)
                    oConditions.Action = oItem["Parameter"].ToString();

                // For a free-text action this combo is bound to an empty table, so SelectedItem is
                // null and ActionVal stays unset.
                oItem = (DataRowView)oActionVal.SelectedItem;
                if (oItem != null)
                    oConditions.ActionVal = oItem["Parameter"].ToString();

                oConditions.ActionText = oActionText.Text;

                oItem = (DataRowView)oOperators2.SelectedItem;
                if (oItem != null)
                    oConditions.Operator2 = oItem["Parameter"].ToString();

                oConditions.OperatorVal2 = txtValue2.Text;
                oConditions.OperatorValSec2 = txtSecondValue2.Text;

                oItem = (DataRowView)oAction2.SelectedItem;
                if (oItem != null)
                    oConditions.Action2 = oItem["Parameter"].ToString();

                oItem = (DataRowView)oActionVal2.SelectedItem;
                if (oItem != null)
                    oConditions.ActionVal2 = oItem["Parameter"].ToString();

                oConditions.ActionText2 = oActionText2.Text;
                oConditions.ResetOvernight = checkOvernightReset.Checked;
            }
            catch
            {
                // On failure, nothing is written, so oHT keeps its earlier "Conditions" entry.
                return;
            }

            // Stored only on success; Cancel never reaches here, so the caller's entry is left as
            // it was.
            oHT["Conditions"] = oConditions;
        }   
        #endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer components only when called from Dispose(), not from the
			// finalizer.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RiskMgmtConditions));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.checkOvernightReset = new System.Windows.Forms.CheckBox();
            this.lblSecondValue = new System.Windows.Forms.Label();
            this.txtSecondValue = new System.Windows.Forms.TextBox();
            this.txtSourceValue = new System.Windows.Forms.TextBox();
            this.oSourceList = new System.Windows.Forms.ListBox();
            this.oParamList = new System.Windows.Forms.ListBox();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.oActionVal = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.oAction = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.oOperators = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.oSource = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.oActionText = new System.Windows.Forms.TextBox();
            this.lblSecondValue2 = new System.Windows.Forms.Label();
            this.txtSecondValue2 = new System.Windows.Forms.TextBox();
            this.txtValue2 = new System.Windows.Forms.TextBox();
            this.oActionVal2 = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.oAction2 = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.oOperators2 = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.oActionText2 = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.lstSourceValue = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(325, 454);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 34;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(406, 454);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 35;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(19, 279);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(460, 2);
            this.label1.TabIndex = 21;
            // 
            // checkOvernightReset
            // 
            this.checkOvernightReset.AutoSize = true;
            this.checkOvernightReset.Location = new System.Drawing.Point(374, 15);
            this.checkOvernightReset.Name = "checkOvernightReset";
            this.checkOvernightReset.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkOvernightReset.Size = new System.Drawing.Size(103, 17);
            this.checkOvernightReset.TabIndex = 2;
            this.checkOvernightReset.Text = "Overnight Reset";
            this.checkOvernightReset.UseVisualStyleBackColor = true;
            this.checkOvernightReset.Visible = false;
            // 
            // lblSecondValue
            // 
            this.lblSecondValue.AutoSize = true;
            this.lblSecondValue.Location = new System.Drawing.Point(371, 148);
            this.lblSecondValue.Name = "lblSecondValue";
            this.lblSecondValue.Size = new System.Drawing.Size(25, 13);
            this.lblSecondValue.TabIndex = 13;
            this.lblSecondValue.Text = "and";
            this.lblSecondValue.Visible = false;
            // 
            // txtSecondValue
            // 
            this.txtSecondValue.Location = new System.Drawing.Point(400, 145);
            this.txtSecondValue.Name = "txtSecondValue";
            this.txtSecondValue.Size = new System.Drawing.Size(80, 20);
            this.txtSecondValue.TabIndex = 14;
            this.txtSecondValue.Visible = false;
            // 
            // txtSourceValue
            // 
            this.txtSourceValue.Location = new System.Drawing.Point(430, 56);
            this.txtSourceValue.Name = "txtSourceValue";
            this.txtSourceValue.Size = new System.Drawing.Size(49, 20);
            this.txtSourceValue.TabIndex = 6;
            this.txtSourceValue.Visible = false;
            // 
            // oSourceList
            // 
            this.oSourceList.Location = new System.Drawing.Point(83, 90);
            this.oSourceList.Name = "oSourceList";
            this.oSourceList.ScrollAlwaysVisible = true;
            this.oSourceList.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.oSourceList.Size = new System.Drawing.Size(188, 43);
            this.oSourceList.TabIndex = 9;
            // 
            // oParamList
            // 
            this.oParamList.Location = new System.Drawing.Point(83, 15);
            this.oParamList.Name = "oParamList";
            this.oParamList.ScrollAlwaysVisible = true;
            this.oParamList.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.oParamList.Size = new System.Drawing.Size(188, 30);
            this.oParamList.TabIndex = 1;
            // 
            // txtValue
            // 
            this.txtValue.Location = new System.Drawing.Point(291, 145);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(80, 20);
            this.txtValue.TabIndex = 12;
            // 
            // oActionVal
            // 
            this.oActionVal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.oActionVal.Location = new System.Drawing.Point(83, 211);
            this.oActionVal.Name = "oActionVal";
            this.oActionVal.Size = new System.Drawing.Size(188, 21);
            this.oActionVal.TabIndex = 18;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(12, 211);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(44, 31);
            this.label11.TabIndex = 17;
            this.label11.Text = "Action Value";
            // 
            // oAction
            // 
            this.oAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.oAction.Location = new System.Drawing.Point(83, 178);
            this.oAction.Name = "oAction";
            this.oAction.Size = new System.Drawing.Size(188, 21);
            this.oAction.TabIndex = 16;
            this.oAction.SelectedIndexChanged += new System.EventHandler(this.oAction_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(12, 181);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(37, 13);
            this.label12.TabIndex = 15;
            this.label12.Text = "Action";
            // 
            // oOperators
            // 
            this.oOperators.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.oOperators.Location = new System.Drawing.Point(83, 145);
            this.oOperators.Name = "oOperators";
            this.oOperators.Size = new System.Drawing.Size(188, 21);
            this.oOperators.TabIndex = 11;
            this.oOperators.SelectedIndexChanged += new System.EventHandler(this.oOperators_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 148);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(48, 13);
            this.label13.TabIndex = 10;
            this.label13.Text = "Operator";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(12, 90);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 43);
            this.label14.TabIndex = 8;
            this.label14.Text = "Symbol Type";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // oSource
            // 
            this.oSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.oSource.Location = new System.Drawing.Point(83, 57);
            this.oSource.Name = "oSource";
            this.oSource.Size = new System.Drawing.Size(188, 21);
            this.oSource.TabIndex = 4;
            this.oSource.SelectedIndexChanged += new System.EventHandler(this.oSource_SelectedIndexChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(12, 59);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(72, 16);
            this.label15.TabIndex = 3;
            this.label15.Text = "Source";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(12, 16);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(65, 30);
            this.label16.TabIndex = 0;
            this.label16.Text = "Parameter";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(12, 247);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(28, 13);
            this.label17.TabIndex = 19;
            this.label17.Text = "Text";
            // 
            // oActionText
            // 
            this.oActionText.Location = new System.Drawing.Point(83, 244);
            this.oActionText.Name = "oActionText";
            this.oActionText.Size = new System.Drawing.Size(397, 20);
            this.oActionText.TabIndex = 20;
            // 
            // lblSecondValue2
            // 
            this.lblSecondValue2.AutoSize = true;
            this.lblSecondValue2.Location = new System.Drawing.Point(371, 301);
            this.lblSecondValue2.Name = "lblSecondValue2";
            this.lblSecondValue2.Size = new System.Drawing.Size(25, 13);
            this.lblSecondValue2.TabIndex = 25;
            this.lblSecondValue2.Text = "and";
            this.lblSecondValue2.Visible = false;
            // 
            // txtSecondValue2
            // 
            this.txtSecondValue2.Location = new System.Drawing.Point(400, 298);
            this.txtSecondValue2.Name = "txtSecondValue2";
            this.txtSecondValue2.Size = new System.Drawing.Size(80, 20);
            this.txtSecondValue2.TabIndex = 26;
            this.txtSecondValue2.Visible = false;
            // 
            // txtValue2
            // 
            this.txtValue2.Location = new System.Drawing.Point(291, 298);
            this.txtValue2.Name = "txtValue2";
            this.txtValue2.Size = new System.Drawing.Size(80, 20);
            this.txtValue2.TabIndex = 24;
            // 
            // oActionVal2
            // 
            this.oActionVal2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.oActionVal2.Location = new System.Drawing.Point(83, 364);
            this.oActionVal2.Name = "oActionVal2";
            this.oActionVal2.Size = new System.Drawing.Size(188, 21);
            this.oActionVal2.TabIndex = 30;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(12, 358);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(44, 33);
            this.label19.TabIndex = 29;
            this.label19.Text = "Action Value";
            // 
            // oAction2
            // 
            this.oAction2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.oAction2.Location = new System.Drawing.Point(83, 331);
            this.oAction2.Name = "oAction2";
            this.oAction2.Size = new System.Drawing.Size(188, 21);
            this.oAction2.TabIndex = 28;
            this.oAction2.SelectedIndexChanged += new System.EventHandler(this.oAction2_SelectedIndexChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(16, 334);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(37, 13);
            this.label20.TabIndex = 27;
            this.label20.Text = "Action";
            // 
            // oOperators2
            // 
            this.oOperators2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.oOperators2.Location = new System.Drawing.Point(83, 298);
            this.oOperators2.Name = "oOperators2";
            this.oOperators2.Size = new System.Drawing.Size(188, 21);
            this.oOperators2.TabIndex = 23;
            this.oOperators2.SelectedIndexChanged += new System.EventHandler(this.oOperators2_SelectedIndexChanged);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(12, 301);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(48, 13);
            this.label21.TabIndex = 22;
            this.label21.Text = "Operator";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(12, 400);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(28, 13);
            this.label22.TabIndex = 31;
            this.label22.Text = "Text";
            // 
            // oActionText2
            // 
            this.oActionText2.Location = new System.Drawing.Point(83, 397);
            this.oActionText2.Name = "oActionText2";
            this.oActionText2.Size = new System.Drawing.Size(396, 20);
            this.oActionText2.TabIndex = 32;
            // 
            // label23
            // 
            this.label23.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label23.Location = new System.Drawing.Point(19, 435);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(460, 2);
            this.label23.TabIndex = 33;
            // 
            // lstSourceValue
            // 
            this.lstSourceValue.Location = new System.Drawing.Point(277, 52);
            this.lstSourceValue.Name = "lstSourceValue";
            this.lstSourceValue.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lstSourceValue.Size = new System.Drawing.Size(144, 30);
            this.lstSourceValue.TabIndex = 37;
            // 
            // RiskMgmtConditions
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(493, 489);
            this.Controls.Add(this.lstSourceValue);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.lblSecondValue2);
            this.Controls.Add(this.txtSecondValue2);
            this.Controls.Add(this.txtValue2);
            this.Controls.Add(this.oActionVal2);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.oAction2);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.oOperators2);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.oActionText2);
            this.Controls.Add(this.checkOvernightReset);
            this.Controls.Add(this.lblSecondValue);
            this.Controls.Add(this.txtSecondValue);
            this.Controls.Add(this.txtSourceValue);
            this.Controls.Add(this.oSourceList);
            this.Controls.Add(this.oParamList);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.oActionVal);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.oAction);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.oOperators);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.oSource);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.oActionText);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RiskMgmtConditions";
            this.ShowInTaskbar = false;
            this.Text = "Default Conditions";
            this.Load += new System.EventHandler(this.RiskMgmtConditions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion
	}

	/// <summary>
	/// String names for each condition field. Several values differ from their member names:
	/// ActionText is "ActionSecondValue" and OperatorVal is "OperatorValue", so code should use the
	/// constant, not the member name.
	/// </summary>
	public class ConditionTypes
	{
		/// <summary>
		/// Every member is a const, so the constants are read through the type and no instance is
		/// needed.
		/// </summary>
		public ConditionTypes()
		{
		}

		public const string Parameter = "Parameter";
		public const string Source = "Source";
		public const string ListSourceValue = "ListSourceValue";
		public const string TextSourceValue = "TextSourceValue";
		public const string SourceParameters = "SourceParameters";
		public const string Operator = "Operator";
		public const string OperatorVal = "OperatorValue";
		public const string OperatorValSec = "OperatorSecondValue";
		public const string Action = "Action";
		public const string ActionVal = "ActionValue";
		/// <summary>
		/// The free-text action field is stored under the second-value name, not under a "Text"
		/// name.
		/// </summary>
		public const string ActionText = "ActionSecondValue";
		public const string Operator2 = "Operator2";
		public const string OperatorVal2 = "OperatorValue2";
		public const string OperatorValSec2 = "OperatorSecondValue2";
		public const string Action2 = "Action2";
		public const string ActionVal2 = "ActionValue2";
		/// <summary>
		/// Same naming as ActionText, with the suffix 2 for the second block.
		/// </summary>
		public const string ActionText2 = "ActionSecondValue2";
		public const string OvernightReset = "OvernightReset";
	}
}
