/*
 * A dialog where the user picks which traders to copy settings to and which kinds of settings to
 * copy: rules, trading levels and trading permissions. On load, if officeTraders was not set, it
 * fetches the valid traders for authUser into oTable and fills the trader list and the Office and
 * Firm drop-downs, each starting with "All" followed by its distinct values. Otherwise it lists
 * the supplied traders already checked and disables the Office drop-down. Changing the office or
 * firm re-filters oTable by both choices, rebuilds the trader list unchecked and rebuilds the
 * other drop-down from the filtered rows. The Copy button, which closes the dialog with OK, is
 * enabled only while a trader and an option are both checked.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RiskMgmtLogic;

namespace RiskMgmtEditor
{
	public class oCopy : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the candidate target traders; it is public, so the chosen traders can be read from
		/// it.
		/// </summary>
		public System.Windows.Forms.CheckedListBox oTargetTraders;
		private System.Windows.Forms.Button oSelect;
		private System.Windows.Forms.Button oDeselect;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button oCopyButton;
		private System.Windows.Forms.Button oCloseButton;
		public System.Windows.Forms.CheckBox chkCopyRules;
		public System.Windows.Forms.CheckBox chkCopyTradingLevels;
		/// <summary>
		/// The user passed to retrieveValidOfficeTraders when the trader list comes from the
		/// database.
		/// </summary>
		public string authUser;
		/// <summary>
		/// The trader with this exact name is left out of every list built from oTable.
		/// </summary>
		public string currentTrader;
		/// <summary>
		/// If set before the form loads, its TraderId column replaces the database lookup and
		/// office filtering is disabled.
		/// </summary>
		public DataTable officeTraders;
		private System.Windows.Forms.TextBox txtUserID;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private ComboBox oOffices;
		/// <summary>
		/// Index of the office whose filter is currently applied; it starts at 0, the "All" entry,
		/// and the selection handlers compare against it.
		/// </summary>
		private int oldOfficeIndex;
		private int oldFirmIndex;
		private string oldOffice;
		private string oldFirm;
		public CheckBox chkCopyTradingPermissions;
		private GroupBox groupBox1;
		private ComboBox oFirm;
		private Label label2;
		private DBSettings oDB;
		/// <summary>
		/// The rows fetched on load; both selection handlers build their filtered views from it. It
		/// is filled only on the path where officeTraders is null.
		/// </summary>
		private DataTable oTable;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public oCopy()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.oTargetTraders = new System.Windows.Forms.CheckedListBox();
			this.oSelect = new System.Windows.Forms.Button();
			this.oDeselect = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.oCopyButton = new System.Windows.Forms.Button();
			this.oCloseButton = new System.Windows.Forms.Button();
			this.chkCopyRules = new System.Windows.Forms.CheckBox();
			this.chkCopyTradingLevels = new System.Windows.Forms.CheckBox();
			this.txtUserID = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.oOffices = new System.Windows.Forms.ComboBox();
			this.chkCopyTradingPermissions = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.oFirm = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// oTargetTraders
			// 
			this.oTargetTraders.CheckOnClick = true;
			this.oTargetTraders.Location = new System.Drawing.Point(66, 63);
			this.oTargetTraders.Name = "oTargetTraders";
			this.oTargetTraders.Size = new System.Drawing.Size(182, 184);
			this.oTargetTraders.TabIndex = 1;
			this.oTargetTraders.ThreeDCheckBoxes = true;
			this.oTargetTraders.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.oTargetTraders_ItemCheck);
			// 
			// oSelect
			// 
			this.oSelect.Location = new System.Drawing.Point(82, 268);
			this.oSelect.Name = "oSelect";
			this.oSelect.Size = new System.Drawing.Size(80, 24);
			this.oSelect.TabIndex = 2;
			this.oSelect.Text = "&Select All";
			this.oSelect.Click += new System.EventHandler(this.oSelect_Click);
			// 
			// oDeselect
			// 
			this.oDeselect.Location = new System.Drawing.Point(168, 268);
			this.oDeselect.Name = "oDeselect";
			this.oDeselect.Size = new System.Drawing.Size(80, 24);
			this.oDeselect.TabIndex = 3;
			this.oDeselect.Text = "&Deselect All";
			this.oDeselect.Click += new System.EventHandler(this.oDeselect_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 63);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 38);
			this.label1.TabIndex = 3;
			this.label1.Text = "Select Traders:";
			// 
			// oCopyButton
			// 
			this.oCopyButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.oCopyButton.Enabled = false;
			this.oCopyButton.Location = new System.Drawing.Point(15, 418);
			this.oCopyButton.Name = "oCopyButton";
			this.oCopyButton.Size = new System.Drawing.Size(104, 32);
			this.oCopyButton.TabIndex = 6;
			this.oCopyButton.Text = "C&opy";
			// 
			// oCloseButton
			// 
			this.oCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.oCloseButton.Location = new System.Drawing.Point(152, 418);
			this.oCloseButton.Name = "oCloseButton";
			this.oCloseButton.Size = new System.Drawing.Size(96, 32);
			this.oCloseButton.TabIndex = 7;
			this.oCloseButton.Text = "&Close";
			// 
			// chkCopyRules
			// 
			this.chkCopyRules.AutoSize = true;
			this.chkCopyRules.Checked = true;
			this.chkCopyRules.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCopyRules.Location = new System.Drawing.Point(6, 19);
			this.chkCopyRules.Name = "chkCopyRules";
			this.chkCopyRules.Size = new System.Drawing.Size(80, 17);
			this.chkCopyRules.TabIndex = 0;
			this.chkCopyRules.Text = "Copy Rules";
			this.chkCopyRules.CheckStateChanged += new System.EventHandler(this.oCopyRisks_CheckStateChanged);
			// 
			// chkCopyTradingLevels
			// 
			this.chkCopyTradingLevels.AutoSize = true;
			this.chkCopyTradingLevels.Checked = true;
			this.chkCopyTradingLevels.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCopyTradingLevels.Location = new System.Drawing.Point(6, 42);
			this.chkCopyTradingLevels.Name = "chkCopyTradingLevels";
			this.chkCopyTradingLevels.Size = new System.Drawing.Size(123, 17);
			this.chkCopyTradingLevels.TabIndex = 1;
			this.chkCopyTradingLevels.Text = "Copy Trading Levels";
			this.chkCopyTradingLevels.CheckStateChanged += new System.EventHandler(this.oCopyLevels_CheckStateChanged);
			// 
			// txtUserID
			// 
			this.txtUserID.AcceptsReturn = true;
			this.txtUserID.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.txtUserID.Location = new System.Drawing.Point(82, 298);
			this.txtUserID.Multiline = true;
			this.txtUserID.Name = "txtUserID";
			this.txtUserID.Size = new System.Drawing.Size(166, 20);
			this.txtUserID.TabIndex = 4;
			this.txtUserID.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtUserID_KeyUp);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 301);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 13);
			this.label4.TabIndex = 11;
			this.label4.Text = "Find Trader:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(12, 9);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 16);
			this.label5.TabIndex = 12;
			this.label5.Text = "Office:";
			// 
			// oOffices
			// 
			this.oOffices.Location = new System.Drawing.Point(66, 6);
			this.oOffices.Name = "oOffices";
			this.oOffices.Size = new System.Drawing.Size(182, 21);
			this.oOffices.TabIndex = 0;
			this.oOffices.SelectedIndexChanged += new System.EventHandler(this.oOffices_SelectedIndexChanged);
			// 
			// chkCopyTradingPermissions
			// 
			this.chkCopyTradingPermissions.AutoSize = true;
			this.chkCopyTradingPermissions.Checked = true;
			this.chkCopyTradingPermissions.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCopyTradingPermissions.Location = new System.Drawing.Point(6, 65);
			this.chkCopyTradingPermissions.Name = "chkCopyTradingPermissions";
			this.chkCopyTradingPermissions.Size = new System.Drawing.Size(147, 17);
			this.chkCopyTradingPermissions.TabIndex = 2;
			this.chkCopyTradingPermissions.Text = "Copy Trading Permissions";
			this.chkCopyTradingPermissions.CheckedChanged += new System.EventHandler(this.chkCopyTradingPermissions_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkCopyRules);
			this.groupBox1.Controls.Add(this.chkCopyTradingPermissions);
			this.groupBox1.Controls.Add(this.chkCopyTradingLevels);
			this.groupBox1.Location = new System.Drawing.Point(15, 324);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(233, 88);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Options";
			// 
			// oFirm
			// 
			this.oFirm.FormattingEnabled = true;
			this.oFirm.Location = new System.Drawing.Point(66, 36);
			this.oFirm.Name = "oFirm";
			this.oFirm.Size = new System.Drawing.Size(182, 21);
			this.oFirm.TabIndex = 13;
			this.oFirm.SelectedIndexChanged += new System.EventHandler(this.oFirm_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 36);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 12;
			this.label2.Text = "Firm:";
			// 
			// oCopy
			// 
			this.AcceptButton = this.oCopyButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.oCloseButton;
			this.ClientSize = new System.Drawing.Size(260, 462);
			this.Controls.Add(this.oFirm);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.oOffices);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtUserID);
			this.Controls.Add(this.oCloseButton);
			this.Controls.Add(this.oCopyButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.oDeselect);
			this.Controls.Add(this.oSelect);
			this.Controls.Add(this.oTargetTraders);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "oCopy";
			this.Text = "Copy Settings";
			this.Load += new System.EventHandler(this.oCopy_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void oCopy_Load(object sender, System.EventArgs e)
		{
			//
			// Add list of possible target traders
			//
			string oOffice = "";
			string oFirmName = "";

			// Connects to the replicate database; the trader lookup below uses this connection.
			oDB = new DBSettings(ConnectionType.ReplicateDB, false);
			this.oTargetTraders.SuspendLayout();
			if(officeTraders == null)
			{
				oTable = oDB.retrieveValidOfficeTraders(authUser);

				//
				// Sort the table to be populated as easily as one could
				//
				DataView oTraderView = new DataView(oTable);
				// Sorting by trader gives an alphabetical check list.
				oTraderView.Sort = "Trader ASC";
				oTargetTraders.Items.Clear();
				foreach(DataRowView oRows in oTraderView)
				{
					{
						if(oRows["Trader"].ToString() != this.currentTrader)
						{
							oTargetTraders.Items.Add(oRows["Trader"].ToString(), CheckState.Unchecked);
						}
					}
				}

				//
				// Add Office name to the Office drop-down
				//
				DataView oOfficeView = new DataView(oTable);
				oOfficeView.Sort = "GroupBelongsTo ASC";
				oOffices.Items.Add("All");
				foreach(DataRowView oRows in oOfficeView)
				{
					// The office-sorted view puts equal offices next to each other, so comparing
					// with the last office added is enough to skip duplicates.
					if(oRows["GroupBelongsTo"].ToString() != oOffice)
					{
						oOffices.Items.Add(oRows["GroupBelongsTo"].ToString());
						oOffice = oRows["GroupBelongsTo"].ToString();
					}
				}
				// Setting index 0 raises oOffices_SelectedIndexChanged, but oldOfficeIndex is also
				// 0, so that handler does nothing here.
				oOffices.SelectedIndex = 0;
				this.oldOffice = oOffices.Items[oOffices.SelectedIndex].ToString();

				//
				// Add Firm name to the Firm drop-down
				//
				DataView oFirmView = new DataView(oTable);
				// Sorting by MPID groups equal firms together, so the comparison with the last
				// added firm removes duplicates.
				oFirmView.Sort = "MPID ASC";
				oFirm.Items.Clear();
				oFirm.Items.Add("All");
				foreach(DataRowView oRows in oFirmView)
				{
					if(oRows["MPID"].ToString() != oFirmName)
					{
						oFirm.Items.Add(oRows["MPID"].ToString());
						oFirmName = oRows["MPID"].ToString();
					}
				}

				// As with the office list, selecting index 0 matches oldFirmIndex, so the firm
				// handler does not rebuild anything.
				oFirm.SelectedIndex = 0;
				this.oldFirm = this.oFirm.Items[this.oFirm.SelectedIndex].ToString();				
			}
			else
			{
				// On this path the Firm drop-down is not filled, and every supplied trader starts
				// checked.
				oTargetTraders.Items.Clear();
				this.oOffices.Enabled = false;
				this.label5.Enabled = false;
				foreach(DataRow oRow in this.officeTraders.Rows)
				{
					oTargetTraders.Items.Add(oRow["TraderId"].ToString(), CheckState.Checked);
				}
			}

			this.oTargetTraders.ResumeLayout();
		}

		private void oSelect_Click(object sender, System.EventArgs e)
		{
			this.oTargetTraders.SuspendLayout();
			// SetItemChecked raises ItemCheck for each item whose state changes, so
			// oTargetTraders_ItemCheck keeps the Copy button in step.
			for(int i=0; i<this.oTargetTraders.Items.Count; i++)
			{
				this.oTargetTraders.SetItemChecked(i, true);
			}
			this.oTargetTraders.ResumeLayout();
		}

		private void oDeselect_Click(object sender, System.EventArgs e)
		{
			this.oTargetTraders.SuspendLayout();
			for(int i=0; i<this.oTargetTraders.Items.Count; i++)
			{
				this.oTargetTraders.SetItemChecked(i, false);
			}
			this.oTargetTraders.ResumeLayout();
		}

		/// <summary>
		/// ItemCheck fires before the new state is applied, so CheckedItems.Count still holds the
		/// old count. A count of 1 with an uncheck means the list is about to become empty.
		/// Otherwise the button follows the three option boxes.
		/// </summary>
		private void oTargetTraders_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			//
			// If selected, then we're always on
			//
			if((e.NewValue == CheckState.Unchecked) && (this.oTargetTraders.CheckedItems.Count == 1))
			{
				//
				// Trying to Uncheck the single one left
				//
				this.oCopyButton.Enabled = false;
			}
            else if (!this.chkCopyRules.Checked && !this.chkCopyTradingLevels.Checked && !this.chkCopyTradingPermissions.Checked)
			{
				this.oCopyButton.Enabled = false;
			}
			else
			{
				this.oCopyButton.Enabled = true;
			}
		}

		private void oCopyRisks_CheckStateChanged(object sender, System.EventArgs e)
		{
			OptionsCheckStateChanged();
		}

		private void oCopyLevels_CheckStateChanged(object sender, System.EventArgs e)
		{
			OptionsCheckStateChanged();
		}

		private void chkCopyTradingPermissions_CheckedChanged(object sender, EventArgs e)
		{
			OptionsCheckStateChanged();
		}

        /// <summary>
        /// Called after an option box has changed. By then CheckedItems is current, so the button
        /// is enabled only when at least one option and one trader are checked.
        /// </summary>
        private void OptionsCheckStateChanged()
	    {
            if ((!this.chkCopyRules.Checked && !this.chkCopyTradingLevels.Checked && !this.chkCopyTradingPermissions.Checked) || this.oTargetTraders.CheckedItems.Count == 0)
		    {
                this.oCopyButton.Enabled = false;
		    }
		    else
		    {
                this.oCopyButton.Enabled = true;
		    }
	    }

		private void txtUserID_KeyUp(object sender, KeyEventArgs e)
		{
			// The search runs on every key release. Return or Space then clears the box for the
			// next name, and Trim removes the newline that the multiline box keeps.
			this.FindAllOfMyExactStrings(this.txtUserID.Text.Trim());
			if(e.KeyCode == Keys.Return || e.KeyCode == Keys.Space)
			{
				this.txtUserID.Text = String.Empty;
			}
		}

		private void FindAllOfMyExactStrings(string searchString)
		{
			//
			// Called byt txtUserID_KeyUp method
			//

			int index = oTargetTraders.FindString(searchString);
			// FindString returns -1 when no item starts with the text. A match is only
			// highlighted, and its check state is left unchanged.
			if (index > -1)
			{
				// List and ComboBox controls have FindString methods that will 
				// find a match using a search string.

				// Select the item found in the ListBox.
				oTargetTraders.SetSelected(index, true);
			}
		}

		private void oOffices_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Putting back the old index at the revert below raises this event again; this
			// comparison makes that second call do nothing.
			if(this.oOffices.SelectedIndex != this.oldOfficeIndex)
			{
				// Rebuilding the list unchecks every trader, so the user is asked first, but only
				// when something is checked.
				if(((this.oTargetTraders.CheckedItems.Count > 0) 
					&& (this.oOffices.SelectedIndex != this.oldOfficeIndex)
					&& (MessageBox.Show("Currently selection will be discarded. Proceed?", 
						"Warning", 
						MessageBoxButtons.YesNo, 
						MessageBoxIcon.Exclamation) == DialogResult.No)))
				{
					oOffices.SelectedIndex = this.oldOfficeIndex;
					return;
				}

				this.oldOfficeIndex = oOffices.SelectedIndex;
				
				this.oTargetTraders.SuspendLayout();
				DataView oView = new DataView(this.oTable);
				string oFirmFilter = "";

				if(this.oldOfficeIndex > 0)
				{
					// Quotes are doubled for the RowFilter literal, so O'Neil becomes 'O''Neil'.
					oView.RowFilter = "GroupBelongsTo='" + this.oOffices.Items[this.oldOfficeIndex].ToString().Replace("'", "''") + "'";
				}

				// The firm filter stays whichever office is chosen, All included.
				if(this.oldFirmIndex > 0)
				{
					oFirmFilter = this.oFirm.Items[this.oldFirmIndex].ToString();
					// With both office and firm chosen, the filter reads like "GroupBelongsTo='X'
					// AND MPID='Y'". With office "All", only the MPID part is used.
					oView.RowFilter = (this.oldOfficeIndex > 0 ? oView.RowFilter + " AND " : "") + "MPID='" + oFirmFilter.Replace("'", "''") + "'";
				}

				//
				// Sort the table to be populated as easily as one could
				//
				oView.Sort = "Trader ASC";
				this.oTargetTraders.Items.Clear();
				foreach(DataRowView oRows in oView)
				{
					{
						if(oRows["Trader"].ToString() != this.currentTrader)
						{
							this.oTargetTraders.Items.Add(oRows["Trader"].ToString(), CheckState.Unchecked);
						}
					}
				}

				//
				// Sort on the Firm Name
				//

				oView.Sort = "MPID ASC";
				// The firm list is rebuilt from the filtered rows, so it offers only firms that
				// have traders in the chosen office.
				this.oFirm.Items.Clear();
				this.oFirm.Items.Add("All");
				string oCurrentFirm = "";

				foreach(DataRowView oRows in oView)
				{
					if(oRows["MPID"].ToString() != oCurrentFirm)
					{
						this.oFirm.Items.Add(oRows["MPID"].ToString());
						oCurrentFirm = oRows["MPID"].ToString();
						
						if(oFirmFilter == oCurrentFirm)
						{
							// The kept firm sits at a new position in the rebuilt list, so the
							// stored index moves with it, before the selection so that the
							// firm handler finds nothing changed.
							this.oldFirmIndex = this.oFirm.Items.Count - 1;
							this.oFirm.SelectedIndex = this.oldFirmIndex;
						}
					}
				}

				this.oTargetTraders.ResumeLayout();
				oView = null;
			}
		}

		/// <summary>
		/// Mirrors oOffices_SelectedIndexChanged with the roles swapped. The firm becomes the main
		/// filter, the kept office filter is added to it, and the Office drop-down is rebuilt from
		/// the matching rows.
		/// </summary>
		private void oFirm_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(this.oFirm.SelectedIndex != this.oldFirmIndex)
			{
				if(((this.oTargetTraders.CheckedItems.Count > 0) 
					&& (this.oFirm.SelectedIndex != this.oldFirmIndex)
					&& (MessageBox.Show("Currently selection will be discarded. Proceed?", 
					"Warning", 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Exclamation) == DialogResult.No)))
				{
					this.oFirm.SelectedIndex = this.oldFirmIndex;
					return;
				}

				this.oldFirmIndex = this.oFirm.SelectedIndex;

				this.oTargetTraders.SuspendLayout();
				DataView oView = new DataView(this.oTable);
				string oOfficeFilter = "";

				if(this.oldFirmIndex > 0)
				{
					// Doubling the quotes keeps a firm name that contains an apostrophe valid
					// inside the RowFilter string.
					oView.RowFilter = "MPID='" + this.oFirm.Items[this.oldFirmIndex].ToString().Replace("'", "''") + "'";
				}

				// The office filter stays whichever firm is chosen, All included.
				if(this.oldOfficeIndex > 0)
				{
                    oOfficeFilter = this.oOffices.Items[this.oldOfficeIndex].ToString();
					// The office condition comes after the firm condition, so with both chosen the
					// filter reads like "MPID='Y' AND GroupBelongsTo='X'".
					oView.RowFilter = (this.oldFirmIndex > 0 ? oView.RowFilter + " AND " : "") + "GroupBelongsTo='" + 
                        oOfficeFilter.Replace("'", "''") + "'";
				}

				//
				// Sort the table to be populated as easily as one could
				//
				oView.Sort = "Trader ASC";
				this.oTargetTraders.Items.Clear();
				foreach(DataRowView oRows in oView)
				{
					{
						if(oRows["Trader"].ToString() != this.currentTrader)
						{
							this.oTargetTraders.Items.Add(oRows["Trader"].ToString(), CheckState.Unchecked);
						}
					}
				}

				//
				// Sort on the Office Name
				//

				oView.Sort = "GroupBelongsTo ASC";
				// Only offices that have traders in the chosen firm are offered again, sorted,
				// starting with "All".
				this.oOffices.Items.Clear();
				this.oOffices.Items.Add("All");
				string oCurrentOffice = "";

				foreach(DataRowView oRows in oView)
				{
					if(oRows["GroupBelongsTo"].ToString() != oCurrentOffice)
					{
                        string oOfficeToAdd = oRows["GroupBelongsTo"].ToString();
						this.oOffices.Items.Add(oOfficeToAdd);
						oCurrentOffice = oOfficeToAdd;
						
						if(oOfficeFilter == oCurrentOffice)
						{
							// The kept office sits at a new position in the rebuilt list, so the
							// stored index moves with it, before the selection so that the
							// office handler finds nothing changed.
							this.oldOfficeIndex = this.oOffices.Items.Count - 1;
							this.oOffices.SelectedIndex = this.oldOfficeIndex;
						}
					}
				}

				this.oTargetTraders.ResumeLayout();
				oView = null;
			}
		}
	}
}
