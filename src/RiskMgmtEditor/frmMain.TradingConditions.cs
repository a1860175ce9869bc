/*
 * Builds and drives the trading-levels and trading-permissions editors of the main form.
 * RenderTradingLevels and RenderTradingPermissions turn the ConditionTable and
 * ConditionDetailTable rows of userTradingLevels and userTradingPermissions into stacked labels
 * and checkboxes on a parsed panel, plus one-line summaries on a raw panel. Clicking any of those
 * labels runs the matching click handler. The handler highlights the label through the shared
 * lastControl field, reloads the restriction choices into oDS, and sets the Add/Update, Delete and
 * input controls for either adding to a condition or editing one entry. The context-menu handlers
 * apply one restriction to a whole condition and then re-render, while tab changes clear the
 * current selection. The remaining methods cover index lookups in data-bound combos, help-panel
 * texts, status-bar text and shutdown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace RiskMgmtEditor
{
	public partial class frmMain : System.Windows.Forms.Form
	{
        #region Initialize Controls
        /// <summary>
        /// Rebuilds both trading-level panels from userTradingLevels.oDS, so it must run again
        /// after any change to that data set for the screen to match it. It ends with no label
        /// selected and with Add, Delete and Duplicate disabled.
        /// </summary>
        private void RenderTradingLevels()
        {
            // Two independent vertical cursors: stackPosition for the parsed panel and
            // rawStackPosition for the raw panel, both starting 10 pixels from the top.
            int stackPosition = 10;
            int rawStackPosition = 10;

            Control oNewControl;
            
            // Cleared first because the highlighted label is about to be discarded with its panel;
            // keeping the reference would let the next click recolour a control that is no longer
            // shown.
            lastControl = null;

            this.btnDuplicate.Enabled = false;
            // Layout is suspended on both panels and the tab while dozens of controls are added,
            // and resumed once at the end.
            this.pnlParsedTradingLevels.SuspendLayout();
            this.pnlRawTradingLevels.SuspendLayout();
            this.tabParsedTradingLevels.SuspendLayout();

            // The parsed panel is replaced by a new Panel rather than emptied, so its current
            // location and size are captured here for the new one before Dock fills the tab.
            Point pnlLocation = this.pnlParsedTradingLevels.Location;
            Size pnlSize = this.pnlParsedTradingLevels.Size;

            // Detaches the old panel from the tab and hands it to ControlRemove. The field is then
            // pointed at the new panel, so every later reference in this form sees the fresh one.
            this.tabParsedTradingLevels.Controls.Remove(this.pnlParsedTradingLevels);
            this.ControlRemove(this.pnlParsedTradingLevels);
            this.pnlParsedTradingLevels = new Panel();
            this.pnlParsedTradingLevels.AutoScroll = true;
            this.pnlParsedTradingLevels.BorderStyle = BorderStyle.Fixed3D;
            this.pnlParsedTradingLevels.Dock = DockStyle.Fill;
            this.pnlParsedTradingLevels.BackColor = SystemColors.Window;
            this.pnlParsedTradingLevels.Location = pnlLocation;
            this.pnlParsedTradingLevels.Name = "oParsedLevelPanel";
            this.pnlParsedTradingLevels.Size = pnlSize;
            this.pnlParsedTradingLevels.TabIndex = 0;
            // The help handlers are hooked again because they were attached to the discarded
            // panel, not to the field.
            this.pnlParsedTradingLevels.MouseEnter += new EventHandler(this.ShowTradingLevelHelpPanel);
            this.pnlParsedTradingLevels.MouseLeave += new EventHandler(this.HideHelpPanel);
            this.tabParsedTradingLevels.Controls.Add(this.pnlParsedTradingLevels);

            // Walks backwards so that RemoveAt(i) never shifts an index still to be visited; each
            // removed raw label is passed to ControlRemove, like the old parsed panel.
            for (int i = this.pnlRawTradingLevels.Controls.Count - 1; i >= 0; i--)
            {
                Control control = this.pnlRawTradingLevels.Controls[i];
                this.pnlRawTradingLevels.Controls.RemoveAt(i);
                ControlRemove(control);
            }
            
            // One block per condition row. Rows whose ConditionValue is exactly "EMPTY" produce
            // nothing on either panel: no header, no entries and no raw line.
            foreach (System.Data.DataRow oRow in userTradingLevels.oDS.Tables["ConditionTable"].Rows)
            {
                if (oRow["ConditionValue"].ToString() != "EMPTY")
                {
                    // The bold 12-point font of this header is the marker that
                    // tradingLevelLabel_Click later tests through Font.Bold to tell a condition
                    // header from one of its entries.
                    oNewControl = new Label();
                    oNewControl.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold, GraphicsUnit.Point);
                    oNewControl.Text = oRow["ConditionFullName"].ToString();
                    oNewControl.Width = this.pnlParsedTradingLevels.Width - SystemInformation.VerticalScrollBarWidth - 20;
                    // Height comes from getLabelHeight for this font and text at 400, converted to
                    // int, so long names take several lines without overlapping the next control.
                    oNewControl.Height = Convert.ToInt32(getLabelHeight(this.pnlParsedTradingLevels.CreateGraphics(), oNewControl.Font, oNewControl.Text, 400));
                    // Header, entry and raw labels all carry the integer ConditionKey in Tag, and
                    // the click handler converts Tag back to int to look the condition up.
                    // Converting here also fails early if the key is not numeric.
                    oNewControl.Tag = Convert.ToInt32(oRow["ConditionKey"].ToString());
                    oNewControl.Left = 10;
                    oNewControl.Top = stackPosition;
                    oNewControl.Click += new System.EventHandler(this.tradingLevelLabel_Click);
                    this.pnlParsedTradingLevels.Controls.Add(oNewControl);
                    
                    // The context menu holds one submenu with one item per Permission row that
                    // GetConditionValues returns for this condition. Each item's Tag is a
                    // RestrictionDetail with the key, parameter and description, read back by
                    // UpdateAllTradingLevels.
                    ContextMenu oConditionMenu = new ContextMenu();
                    MenuItem oConditionParent = new MenuItem("Set all restrictions to");
                    foreach (System.Data.DataRow oCondRow in oDBSettings.GetConditionValues(oRow["ConditionName"].ToString()).Tables["Permission"].Rows)
                    {
                        MenuItem oItem = new MenuItem(oCondRow["RiskDescription"].ToString());
                        RestrictionDetail restriction = new RestrictionDetail(Convert.ToInt32(oRow["ConditionKey"]), oCondRow["Parameter"].ToString(), oCondRow["RiskDescription"].ToString());

                        oItem.Tag = restriction;
                        oItem.Click += new System.EventHandler(this.UpdateAllTradingLevels);
                        oConditionParent.MenuItems.Add(oItem);
                    }
                    oConditionMenu.MenuItems.Add(oConditionParent);
                    
                    // For trading levels the menu is attached only in Enterprise mode; in other
                    // modes it is built but never shown. The permissions view attaches it in every
                    // mode.
                    if (this._instanceMode == RiskMgmtLogic.ApplicationInstanceMode.Enterprise) oNewControl.ContextMenu = oConditionMenu;

                    // Layout example: a header at 10 with height 20 puts the first entry at 35.
                    // Two entries 16 high end at 67, and the 10-pixel gap after the loop starts
                    // the next header at 77.
                    stackPosition += oNewControl.Height + 5;
                    // The key is concatenated into a DataTable filter expression, so it has to be
                    // a numeric literal; the Convert.ToInt32 on the same value above would already
                    // have thrown otherwise.
                    System.Data.DataRow[] detail = userTradingLevels.oDS.Tables["ConditionDetailTable"].Select("ConditionKey=" + oRow["ConditionKey"].ToString());
                    foreach (System.Data.DataRow oDetRow in detail)
                    {
                        // Each entry is a checkbox and a label on the same row. The checkbox holds
                        // the ConditionTagObject with the entry's data, while the label holds only
                        // the integer key.
                        oNewControl = new CheckBox();
                        // Checkboxes are enabled only when FullVers is true.
                        oNewControl.Enabled = this.FullVers;
                        oNewControl.Left = 10;
                        oNewControl.Top = stackPosition;
                        oNewControl.Text = string.Empty;
                        oNewControl.Width = 20;
                        oNewControl.Height = 16;

                        // Key is the detail row's key as text and Condition is the parent
                        // condition's name, so the tag identifies both the entry and its
                        // condition.
                        ConditionTagObject tag = new ConditionTagObject();
                        tag.Key = oDetRow["ConditionKey"].ToString();
                        tag.Condition = oRow["ConditionName"].ToString();

                        string value;
                        // Entries with a raw value show "value - permission" and keep both raw
                        // parts; a value of 100 with permission Allow reads "100 - Allow". The
                        // click handler relies on this " - " separator to split the text back into
                        // value and restriction.
                        if (oDetRow["ConditionRawValue"].ToString().Trim().Length != 0)
                        {
                            value = oDetRow["ConditionValue"].ToString().Trim() + " - " + oDetRow["ConditionPermission"];

                            ConditionData data = new ConditionData();
                            data.RawValue = oDetRow["ConditionRawValue"].ToString();
                            data.RawPermission = oDetRow["ConditionRawPermission"].ToString();
                            data.ParsedValue = value;
                            
                            tag.ConditionData = data;
                        }
                        else
                        {
                            // Entries without a raw value show only the permission. Their RawValue
                            // comes from the parent condition's ConditionValue,
                            // RawValueIsThePermissionValue marks that the raw text is the
                            // permission itself, and RawPermission stays empty.
                            value = oDetRow["ConditionPermission"].ToString().Trim();

                            ConditionData data = new ConditionData();
                            data.RawValue = oRow["ConditionValue"].ToString();
                            data.RawPermission = string.Empty;
                            data.RawValueIsThePermissionValue = true;
                            data.ParsedValue = value;

                            tag.ConditionData = data;
                        }

                        // For levels, the checkbox takes the measured height of the entry text and
                        // the label below reuses that same height, so both stay aligned and the
                        // cursor advances by it.
                        int height = Convert.ToInt32(getLabelHeight(this.pnlParsedTradingLevels.CreateGraphics(), oNewControl.Font, value, 400));
                        oNewControl.Height = height;

                        oNewControl.Tag = tag;

                        this.pnlParsedTradingLevels.Controls.Add(oNewControl);
                        // The label starts where the checkbox ends: with Left 10 and Width 20 that
                        // is x = 30.
                        int tempRight = oNewControl.Right;

                        oNewControl = new Label();
                        oNewControl.Text = value;
                        // Fills the rest of the row after the checkbox, less the vertical
                        // scrollbar width and a 10-pixel margin, so the text does not run under
                        // the scrollbar.
                        oNewControl.Width = this.pnlParsedTradingLevels.Width - SystemInformation.VerticalScrollBarWidth - tempRight - 10;
                        oNewControl.Height = height;

                        oNewControl.Tag = Convert.ToInt32(oDetRow["ConditionKey"].ToString());
                        oNewControl.Top = stackPosition;
                        oNewControl.Left = tempRight;

                        oNewControl.Click += new EventHandler(this.tradingLevelLabel_Click);
                        this.pnlParsedTradingLevels.Controls.Add(oNewControl);

                        // Entries of one condition are stacked with no spacing between them; the
                        // only gaps are the 5 pixels after the header and the 10 pixels after the
                        // last entry.
                        stackPosition += oNewControl.Height;
                    }
                    stackPosition += 10;

                    oNewControl = new Label();
                    // The raw line is ConditionName|ConditionValue, so a name X with value Y reads
                    // "X|Y". The raw-tab branch of the click handler takes the text after the
                    // first "|" and selects a restriction by Parameter.
                    oNewControl.Text = oRow["ConditionName"].ToString() + "|" + oRow["ConditionValue"].ToString();
                    oNewControl.Width = this.pnlRawTradingLevels.Width - 20;
                    // Measured with the parsed panel's Graphics at width 1000, although the label
                    // sits on the raw panel.
                    oNewControl.Height = Convert.ToInt32(getLabelHeight(this.pnlParsedTradingLevels.CreateGraphics(), oNewControl.Font, oNewControl.Text, 1000));
                    oNewControl.Tag = Convert.ToInt32(oRow["ConditionKey"].ToString());
                    oNewControl.Top = rawStackPosition;
                    // The raw cursor advances by the label height only, with no gap between
                    // conditions.
                    rawStackPosition += oNewControl.Height;
                    oNewControl.Left = 10;
                    oNewControl.Click += new System.EventHandler(this.tradingLevelLabel_Click);
                    this.pnlRawTradingLevels.Controls.Add(oNewControl);
                }
            }
            // Leaves the form with nothing selected: Add reads "&Add" and stays disabled until a
            // label is clicked, and Delete is disabled.
            this.pnlParsedTradingLevels.ResumeLayout();
            this.pnlRawTradingLevels.ResumeLayout();
            this.tabParsedTradingLevels.ResumeLayout();
            this.btnDuplicate.Enabled = false;
            oAdd.Text = "&Add";
            oAdd.Enabled = false;
            oDelete.Enabled = false;
        }
        /// <summary>
        /// Same construction as RenderTradingLevels, but for userTradingPermissions. The
        /// differences: the context menu is attached in every mode, parsed header and entry labels
        /// are the panel width minus 100, the checkbox keeps its 16-pixel height while each entry
        /// label is measured on its own, and the tab's layout is resumed right after the new panel
        /// is added.
        /// </summary>
        private void RenderTradingPermissions()
        {
            int stackPosition = 10;
            int rawStackPosition = 10;

            Control oNewControl;
            
            lastControl = null;

            this.btnDuplicate.Enabled = false;
            this.pnlParsedTradingPermissions.SuspendLayout();
            this.pnlRawTradingPermissions.SuspendLayout();
            this.tabParsedTradingPermissions.SuspendLayout();

            Point pnlLocation = this.pnlParsedTradingPermissions.Location;
            Size pnlSize = this.pnlParsedTradingPermissions.Size;

            this.tabParsedTradingPermissions.Controls.Remove(this.pnlParsedTradingPermissions);
            this.ControlRemove(this.pnlParsedTradingPermissions);
            this.pnlParsedTradingPermissions = new Panel();
            this.pnlParsedTradingPermissions.AutoScroll = true;
            this.pnlParsedTradingPermissions.BorderStyle = BorderStyle.Fixed3D;
            this.pnlParsedTradingPermissions.Dock = DockStyle.Fill;
            this.pnlParsedTradingPermissions.BackColor = SystemColors.Window;
            this.pnlParsedTradingPermissions.Location = pnlLocation;
            this.pnlParsedTradingPermissions.Name = "oParsedPermissionPanel";
            this.pnlParsedTradingPermissions.Size = pnlSize;
            this.pnlParsedTradingPermissions.TabIndex = 0;
            this.pnlParsedTradingPermissions.MouseEnter += new EventHandler(this.ShowTradingPermissionHelpPanel);
            this.pnlParsedTradingPermissions.MouseLeave += new EventHandler(this.HideHelpPanel);
            this.tabParsedTradingPermissions.Controls.Add(this.pnlParsedTradingPermissions);
            this.tabParsedTradingPermissions.ResumeLayout();

            for (int i = this.pnlRawTradingPermissions.Controls.Count - 1; i >= 0; i--)
            {
                Control control = this.pnlRawTradingPermissions.Controls[i];
                this.pnlRawTradingPermissions.Controls.RemoveAt(i);
                ControlRemove(control);
            }

            // Rows with ConditionValue "EMPTY" are skipped here too, so they appear on neither
            // permissions panel.
            foreach (System.Data.DataRow oRow in userTradingPermissions.oDS.Tables["ConditionTable"].Rows)
            {
                if (oRow["ConditionValue"].ToString() != "EMPTY")
                {
                    oNewControl = new Label();
                    oNewControl.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold, GraphicsUnit.Point);
                    oNewControl.Text = oRow["ConditionFullName"].ToString();
                    oNewControl.Width = this.pnlParsedTradingPermissions.Width - 100;
                    oNewControl.Height = Convert.ToInt32(getLabelHeight(this.pnlParsedTradingPermissions.CreateGraphics(), oNewControl.Font, oNewControl.Text, 400));
                    oNewControl.Tag = Convert.ToInt32(oRow["ConditionKey"].ToString());
                    oNewControl.Left = 10;
                    oNewControl.Top = stackPosition;
                    oNewControl.Click += new System.EventHandler(this.tradingPermissionLabel_Click);
                    this.pnlParsedTradingPermissions.Controls.Add(oNewControl);
                    
                    ContextMenu oConditionMenu = new ContextMenu();
                    MenuItem oConditionParent = new MenuItem("Set all restrictions to");
                    foreach (System.Data.DataRow oCondRow in oDBSettings.GetConditionValues(oRow["ConditionName"].ToString()).Tables["Permission"].Rows)
                    {
                        MenuItem oItem = new MenuItem(oCondRow["RiskDescription"].ToString());
                        RestrictionDetail restriction = new RestrictionDetail(Convert.ToInt32(oRow["ConditionKey"]), oCondRow["Parameter"].ToString(), oCondRow["RiskDescription"].ToString());

                        oItem.Tag = restriction;
                        oItem.Click += new System.EventHandler(this.UpdateAllTradingPermissions);
                        oConditionParent.MenuItems.Add(oItem);
                    }
                    oConditionMenu.MenuItems.Add(oConditionParent);
                    
                    // Attached unconditionally, so "Set all restrictions to" is offered in both
                    // Enterprise and Light mode for permissions.
                    oNewControl.ContextMenu = oConditionMenu;

                    stackPosition += oNewControl.Height + 5;
                    System.Data.DataRow[] detail = userTradingPermissions.oDS.Tables["ConditionDetailTable"].Select("ConditionKey=" + oRow["ConditionKey"].ToString());
                    foreach (System.Data.DataRow oDetRow in detail)
                    {
                        oNewControl = new CheckBox();
                        oNewControl.Enabled = this.FullVers;
                        oNewControl.Left = 10;
                        oNewControl.Top = stackPosition;
                        oNewControl.Text = string.Empty;
                        oNewControl.Width = 20;
                        oNewControl.Height = 16;

                        ConditionTagObject tag = new ConditionTagObject();
                        tag.Key = oDetRow["ConditionKey"].ToString();
                        tag.Condition = oRow["ConditionName"].ToString();

                        string value;
                        if (oDetRow["ConditionRawValue"].ToString().Trim().Length != 0)
                        {
                            value = oDetRow["ConditionValue"].ToString().Trim() + " - " + oDetRow["ConditionPermission"];

                            ConditionData data = new ConditionData();
                            data.RawValue = oDetRow["ConditionRawValue"].ToString();
                            data.RawPermission = oDetRow["ConditionRawPermission"].ToString();
                            data.ParsedValue = value;
                            
                            tag.ConditionData = data;
                        }
                        else
                        {
                            value = oDetRow["ConditionPermission"].ToString().Trim();

                            ConditionData data = new ConditionData();
                            data.RawValue = oRow["ConditionValue"].ToString();
                            data.RawPermission = string.Empty;
                            data.RawValueIsThePermissionValue = true;
                            data.ParsedValue = value;

                            tag.ConditionData = data;
                        }

                        // Unlike the levels view, the checkbox height stays 16, so a multi-line
                        // entry label is taller than its checkbox and the cursor still advances by
                        // the label height.
                        oNewControl.Tag = tag;

                        this.pnlParsedTradingPermissions.Controls.Add(oNewControl);
                        int tempRight = oNewControl.Right;

                        oNewControl = new Label();
                        oNewControl.Text = value;
                        oNewControl.Width = this.pnlParsedTradingPermissions.Width - 100;
                        oNewControl.Height = Convert.ToInt32(getLabelHeight(this.pnlParsedTradingPermissions.CreateGraphics(), oNewControl.Font, oNewControl.Text, 400));
                        oNewControl.Tag = Convert.ToInt32(oDetRow["ConditionKey"].ToString());
                        oNewControl.Top = stackPosition;
                        oNewControl.Left = tempRight;
                        oNewControl.Click += new System.EventHandler(this.tradingPermissionLabel_Click);
                        this.pnlParsedTradingPermissions.Controls.Add(oNewControl);
                        stackPosition += oNewControl.Height;
                    }
                    stackPosition += 10;

                    oNewControl = new Label();
                    oNewControl.Text = oRow["ConditionName"].ToString() + "|" + oRow["ConditionValue"].ToString();
                    oNewControl.Width = this.pnlRawTradingPermissions.Width - 100;
                    oNewControl.Height = Convert.ToInt32(getLabelHeight(this.pnlParsedTradingPermissions.CreateGraphics(), oNewControl.Font, oNewControl.Text, 1000));
                    oNewControl.Tag = Convert.ToInt32(oRow["ConditionKey"].ToString());
                    oNewControl.Top = rawStackPosition;
                    rawStackPosition += oNewControl.Height;
                    oNewControl.Left = 10;
                    oNewControl.Click += new System.EventHandler(this.tradingPermissionLabel_Click);
                    this.pnlRawTradingPermissions.Controls.Add(oNewControl);
                }
            }
            this.pnlParsedTradingPermissions.ResumeLayout();
            this.pnlRawTradingPermissions.ResumeLayout();
            this.btnDuplicate.Enabled = false;
            oAdd.Text = "&Add";
            oAdd.Enabled = false;
            oDelete.Enabled = false;
        }
        #endregion

		#region ContextMenu
        /// <summary>
        /// Handles a "Set all restrictions to" menu item. The RestrictionDetail in the item's Tag
        /// names the condition key and the chosen restriction, and UpdateTradingConditionValue
        /// applies it to that condition in userTradingLevels, receiving key, description and
        /// parameter in that order.
        /// </summary>
        private void UpdateAllTradingLevels(object sender, System.EventArgs e)
        {
            RestrictionDetail restriction = (RestrictionDetail)((MenuItem)sender).Tag;
            // A menu item whose Tag is null is ignored; a Tag of any other type would already have
            // thrown at the cast above.
            if (restriction == null) return;

            userTradingLevels.UpdateTradingConditionValue(restriction.ConditionKey, restriction.RiskDescription, restriction.Parameter);

            this.oAdd.Text = "&Add";
            this.oAdd.Enabled = false;
            this.oDelete.Enabled = false;
            this.lastControl = null;
            this.btnDuplicate.Enabled = false;
            // Save is enabled and the status is set to Changed because the data set now differs
            // from what was loaded. The full re-render follows because the existing labels still
            // show the old values.
            this.oSave.Enabled = true;

            UpdateStatus(RiskMgmtLogic.DataStatus.Changed);
            RenderTradingLevels();
        }
        /// <summary>
        /// Same steps as UpdateAllTradingLevels, applied to userTradingPermissions and followed by
        /// a re-render of the permissions view.
        /// </summary>
        private void UpdateAllTradingPermissions(object sender, System.EventArgs e)
        {
            RestrictionDetail restriction = (RestrictionDetail)((MenuItem)sender).Tag;
            if (restriction == null) return;

            userTradingPermissions.UpdateTradingConditionValue(restriction.ConditionKey, restriction.RiskDescription, restriction.Parameter);

            this.oAdd.Text = "&Add";
            this.oAdd.Enabled = false;
            this.oDelete.Enabled = false;
            this.lastControl = null;
            this.btnDuplicate.Enabled = false;
            this.oSave.Enabled = true;

            UpdateStatus(RiskMgmtLogic.DataStatus.Changed);
            RenderTradingPermissions();
        }
		#endregion

		#region Label Click
		/// <summary>
		/// Shared click handler for the header, entry and raw labels of the trading-levels view. It
		/// highlights the clicked label, finds its condition by the integer key in Tag, selects
		/// that condition in cboTradingLevels and reloads the restriction choices. Then, depending
		/// on the tab and the kind of label, it switches the editor between adding an entry,
		/// updating an entry, and updating a raw value.
		/// </summary>
		private void tradingLevelLabel_Click(object sender, System.EventArgs e)
		{
            Control control = (Control)sender;

            // Only one label is highlighted at a time: the previous one goes back to black on
            // white, and lastControl records the new one until a re-render or tab change clears
            // it.
            if (this.lastControl != null)
            {
                this.lastControl.ForeColor = Color.Black;
                this.lastControl.BackColor = Color.White;
            }

            control.ForeColor = Color.White;
            control.BackColor = System.Drawing.Color.DarkBlue;
            this.lastControl = control;

            System.Data.DataTable oTable = userTradingLevels.oDS.Tables["ConditionTable"];
            // Every clicked label's key must exist in ConditionTable, since oRows[0] is read
            // without a check.
            System.Data.DataRow[] oRows = oTable.Select("ConditionKey=" + Convert.ToInt32(control.Tag).ToString());

            // inProcess is true only while the condition combo is set from code, so handlers that
            // test it can tell this change apart from a user's choice.
            this.inProcess = true;
            this.cboTradingLevels.SelectedIndex = FindConditionIndex(this.cboTradingLevels, oRows[0]["ConditionFullName"].ToString());
            this.inProcess = false;
            // The form-level oDS is replaced by the value set for this condition, and its
            // Permission table is bound to the restriction combo. The combo's items then become
            // DataRowView rows that FindConditionIndex reads by RiskDescription or Parameter; the
            // raw-tab branch below also tests this oDS for a "Values" table.
            this.oDS = oDBSettings.GetConditionValues(oRows[0]["ConditionName"].ToString());
            this.cboTradingLevelRestriction.DataSource = this.oDS.Tables["Permission"];
            this.cboTradingLevelRestriction.DisplayMember = ("RiskDescription");
            this.cboTradingLevelRestriction.ValueMember = ("Parameter");
            // Delete follows the row's CanDelete flag, except in Light mode, where it is always
            // off and the light restriction combo starts disabled.
            this.oDelete.Enabled = Convert.ToBoolean(oRows[0]["CanDelete"]);

            if (this._instanceMode == RiskMgmtLogic.ApplicationInstanceMode.Light)
            {
                this.oDelete.Enabled = false;
                this.cboTradingLevelRestrictionLight.Enabled = false;
            }
                
            // Index 0 is the parsed view and index 1 the raw view; any other index leaves the
            // editor as set above.
            switch (this.tradingLevelsTabControl.SelectedIndex)
            {
                case 0:
                    // A bold font means a condition header, so the editor switches to adding a new
                    // entry under that condition. The value box, time button and restriction combo
                    // are editable only when CanDelete is true, and in Light mode Add becomes a
                    // disabled "Update".
                    if (control.Font.Bold == true)
                    {
                        this.oAdd.Text = "&Add";
                        this.oAdd.Enabled = Convert.ToBoolean(oRows[0]["CanDelete"]);
                        this.txtTradingLevelValue.Text = "";
                        this.txtTradingLevelValue.Enabled = Convert.ToBoolean(oRows[0]["CanDelete"]);
                        this.oTimeButton.Enabled = Convert.ToBoolean(oRows[0]["CanDelete"]);
                        this.cboTradingLevelRestriction.Enabled = Convert.ToBoolean(oRows[0]["CanDelete"]);
                        if (this._instanceMode == RiskMgmtLogic.ApplicationInstanceMode.Light)
                        {
                            this.oAdd.Text = "Upd&ate";
                            this.oAdd.Enabled = false;
                        }
                    }
                    else
                    {
                        // A plain label is an existing entry, so Add becomes Update; the value box
                        // and time button are locked and only the restriction can change.
                        this.oAdd.Text = "Upd&ate";
                        this.oAdd.Enabled = true;
                        this.txtTradingLevelValue.Enabled = false;
                        this.oTimeButton.Enabled = false;
                        this.cboTradingLevelRestriction.Enabled = true;
                        // The value is the text before the first " - ", commas included; the
                        // restriction after it is split on "," and only its first segment is
                        // matched. For "1,000 - Allow, x" the value box gets "1,000" and the combo
                        // is matched to "Allow".
                        if (control.Text.IndexOf(" -") > 0)
                        {
                            string[] stringparser = control.Text.Substring(control.Text.IndexOf(" - ") + " - ".Length).Split(',');
                            this.txtTradingLevelValue.Text = control.Text.Substring(0, control.Text.IndexOf(" - "));
                            this.cboTradingLevelRestriction.SelectedIndex = FindConditionIndex(this.cboTradingLevelRestriction, stringparser[0]);
                        }
                        else
                        {
                            // Without a separator the whole label text is the restriction, so the
                            // value box is cleared.
                            this.txtTradingLevelValue.Text = "";
                            this.cboTradingLevelRestriction.SelectedIndex = FindConditionIndex(this.cboTradingLevelRestriction, control.Text);
                        }
                        if (this._instanceMode == RiskMgmtLogic.ApplicationInstanceMode.Light)
                        {
                            // In Light mode only conditions listed in tradingLevelsLight can be
                            // edited. For those, the light combo is matched by prefix to the
                            // chosen restriction text; for all others Update is disabled.
                            if (this.tradingLevelsLight.Contains(oRows[0]["ConditionName"].ToString()))
                            {
                                this.cboTradingLevelRestrictionLight.Enabled = true;
                                this.cboTradingLevelRestrictionLight.SelectedIndex = this.cboTradingLevelRestrictionLight.FindString(this.cboTradingLevelRestriction.Text);
                            }
                            else
                            {
                                this.oAdd.Enabled = false;
                            }
                        }
                    }
                    break;
                // On the raw tab, if the value set has no "Values" table, the restriction is
                // chosen by Parameter from the text after the first "|" of the clicked label
                // (lastControl was just set to it), so "X|Y" selects the item whose Parameter is
                // Y. If a "Values" table exists, raw editing is switched off.
                case 1://raw permissions tab
                    if (!this.oDS.Tables.Contains("Values"))
                    {
                        this.cboTradingLevelRestriction.SelectedIndex = this.FindConditionIndex(this.cboTradingLevelRestriction, lastControl.Text.Substring(lastControl.Text.IndexOf("|") + 1), true);
                        this.txtTradingLevelValue.Text = "";
                        this.txtTradingLevelValue.Enabled = false;
                        this.cboTradingLevelRestriction.Enabled = true;
                        this.oAdd.Text = "Upd&ate";
                        this.oAdd.Enabled = true;
                    }
                    else
                    {
                        this.cboTradingLevelRestriction.Enabled = false;
                        this.txtTradingLevelValue.Text = "";
                        this.txtTradingLevelValue.Enabled = false;
                        this.oTimeButton.Enabled = false;
                        this.oAdd.Enabled = false;
                    }
                    break;
            }
        }
		/// <summary>
		/// Permissions counterpart of tradingLevelLabel_Click. Beyond the shared steps, in Light
		/// mode it refills the light restriction list and, for listed conditions, mirrors the
		/// selected condition, restriction and value into the light controls.
		/// </summary>
		private void tradingPermissionLabel_Click(object sender, System.EventArgs e)
		{
            Control control = (Control)sender;

            if (this.lastControl != null)
            {
                this.lastControl.ForeColor = Color.Black;
                this.lastControl.BackColor = Color.White;
            }

            control.ForeColor = Color.White;
            control.BackColor = System.Drawing.Color.DarkBlue;
            lastControl = control;
            System.Data.DataTable oTable = userTradingPermissions.oDS.Tables["ConditionTable"];
            System.Data.DataRow[] oRows = oTable.Select("ConditionKey=" + Convert.ToInt32(control.Tag).ToString());

            this.inProcess = true;
            this.cboTradingPermissions.SelectedIndex = FindConditionIndex(this.cboTradingPermissions, oRows[0]["ConditionFullName"].ToString());
            this.inProcess = false;
            this.oDS = oDBSettings.GetConditionValues(oRows[0]["ConditionName"].ToString());
            this.cboTradingPermissionRestriction.DataSource = oDS.Tables["Permission"];
            this.cboTradingPermissionRestriction.DisplayMember = ("RiskDescription");
            this.cboTradingPermissionRestriction.ValueMember = ("Parameter");
            this.oDelete.Enabled = Convert.ToBoolean(oRows[0]["CanDelete"]);

            if (this._instanceMode == RiskMgmtLogic.ApplicationInstanceMode.Light)
            {
                this.oDelete.Enabled = false;
                this.cboTradingPermissionsLight.Enabled = false;
                this.txtTradingPermissionValueLight.Enabled = false;
                this.cboTradingPermissionRestrictionLight.Enabled = false;
                // Must run after the restriction combo is rebound above, because the light list
                // keeps only entries that this combo can find.
                FillTradingPermissionRestrictionsLight();
            }

            switch (this.tradingPermissionsTabControl.SelectedIndex)
            {
                case 0:
                    if (control.Font.Bold)
                    {
                        this.oAdd.Enabled = Convert.ToBoolean(oRows[0]["CanDelete"]);
                        this.oAdd.Text = "&Add";
                        this.txtTradingPermissionValue.Text = "";
                        this.txtTradingPermissionValue.Enabled = Convert.ToBoolean(oRows[0]["CanDelete"]);
                        this.cboTradingPermissionRestriction.Enabled = Convert.ToBoolean(oRows[0]["CanDelete"]);
                        if (this._instanceMode == RiskMgmtLogic.ApplicationInstanceMode.Light)
                        {
                            if (this.tradingPermissionsLight.Contains(oRows[0]["ConditionName"].ToString()))
                            {
                                this.txtTradingPermissionValueLight.Text = string.Empty;
                                this.txtTradingPermissionValueLight.Enabled = true;
                                this.cboTradingPermissionsLight.Enabled = true;
                                // FindString is a prefix match; when nothing matches, the first
                                // light item is selected instead of leaving the index at -1.
                                this.cboTradingPermissionsLight.SelectedIndex = this.cboTradingPermissionsLight.FindString(this.cboTradingPermissions.Text);
                                if (this.cboTradingPermissionsLight.SelectedIndex < 0)
                                {
                                    this.cboTradingPermissionsLight.SelectedIndex = 0;
                                }
                                this.cboTradingPermissionRestrictionLight.Enabled = true;
                            }
                            else
                            {
                                this.oAdd.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        this.oAdd.Text = "Upd&ate";
                        this.oAdd.Enabled = true;
                        this.txtTradingPermissionValue.Enabled = false;
                        this.txtTradingPermissionValue.Enabled = Convert.ToBoolean(oRows[0]["CanDelete"]);
                        this.cboTradingPermissionRestriction.Enabled = true;

                        if (control.Text.IndexOf(" -") > 0)
                        {
                            string[] stringparser = control.Text.Substring(control.Text.IndexOf(" - ") + " - ".Length).Split(',');
                            this.txtTradingPermissionValue.Text = control.Text.Substring(0, control.Text.IndexOf(" - "));
                            this.cboTradingPermissionRestriction.SelectedIndex = FindConditionIndex(this.cboTradingPermissionRestriction, stringparser[0]);
                        }
                        else
                        {
                            this.txtTradingPermissionValue.Text = "";
                            this.cboTradingPermissionRestriction.SelectedIndex = FindConditionIndex(this.cboTradingPermissionRestriction, control.Text);
                        }
                        if (this._instanceMode == RiskMgmtLogic.ApplicationInstanceMode.Light)
                        {
                            if (this.tradingPermissionsLight.Contains(oRows[0]["ConditionName"].ToString()))
                            {
                                this.cboTradingPermissionsLight.Enabled = true;
                                this.cboTradingPermissionsLight.SelectedIndex = this.cboTradingPermissionsLight.FindString(this.cboTradingPermissions.Text);
                                if (this.cboTradingPermissionsLight.SelectedIndex < 0)
                                {
                                    this.cboTradingPermissionsLight.SelectedIndex = 0;
                                }
                                this.cboTradingPermissionRestrictionLight.Enabled = true;
                                // For listed conditions the restriction, light combo and value are
                                // copied from the full controls, and Delete is enabled again even
                                // though Light mode turned it off above.
                                this.cboTradingPermissionRestrictionLight.SelectedIndex = this.cboTradingPermissionRestrictionLight.FindString(this.cboTradingPermissionRestriction.Text);
                                if (this.cboTradingPermissionRestrictionLight.SelectedIndex < 0)
                                {
                                    this.cboTradingPermissionRestrictionLight.SelectedIndex = 0;
                                }
                                this.txtTradingPermissionValueLight.Text = this.txtTradingPermissionValue.Text;
                                this.txtTradingPermissionValueLight.Enabled = true;
                                this.oDelete.Enabled = true;
                            }
                            else
                            {
                                this.oAdd.Enabled = false;
                            }
                        }
                    }
                    break;
                case 1://raw permissions tab
                    // Same raw-tab rule as for levels: the restriction is selected by the
                    // Parameter after "|" unless the value set has a "Values" table, in which case
                    // editing is disabled.
                    if (!this.oDS.Tables.Contains("Values"))
                    {
                        this.cboTradingPermissionRestriction.SelectedIndex = this.FindConditionIndex(this.cboTradingPermissionRestriction, lastControl.Text.Substring(lastControl.Text.IndexOf("|") + 1), true);
                        this.txtTradingPermissionValue.Text = "";
                        this.txtTradingPermissionValue.Enabled = false;
                        this.cboTradingPermissionRestriction.Enabled = true;
                        this.oAdd.Text = "Upd&ate";
                        this.oAdd.Enabled = true;
                    }
                    else
                    {
                        this.cboTradingPermissionRestriction.Enabled = false;
                        this.txtTradingPermissionValue.Text = "";
                        this.txtTradingPermissionValue.Enabled = false;
                        this.oAdd.Enabled = false;
                    }
                    break;
            }
		}
		#endregion

        /// <summary>
        /// Rebuilds the light restriction list from tradingPermissionsRestrictionsLight, keeping
        /// only entries that FindString locates in the bound restriction combo, which is a
        /// case-insensitive prefix match. With exactly one entry left, label24 reads "Value"; with
        /// zero or several it reads "Stock".
        /// </summary>
        private void FillTradingPermissionRestrictionsLight()
        {
            this.cboTradingPermissionRestrictionLight.Items.Clear();

            foreach (String oPerm in this.tradingPermissionsRestrictionsLight)
            {
                if (this.cboTradingPermissionRestriction.FindString(oPerm) != -1) this.cboTradingPermissionRestrictionLight.Items.Add(oPerm);
            }
            if (this.cboTradingPermissionRestrictionLight.Items.Count == 1)
            {
                this.label24.Text = "Value";
            }
            else
            {
                this.label24.Text = "Stock";
            }
        }

        #region Get Control
        /// <summary>
        /// Returns the first direct child of the panel whose Text equals conditionName exactly, or
        /// null; nested controls are not searched.
        /// </summary>
        private Control GetControlFocus(System.Windows.Forms.Panel toSearch, string conditionName)
        {
            foreach (Control searchControl in toSearch.Controls)
            {
                if (searchControl.Text == conditionName)
                {
                    return searchControl;
                }
            }
            return null;
        }
        #endregion

        #region Index Selection
        /// <summary>
        /// Returns the index of the first combo item whose RiskDescription equals the trimmed
        /// value, with null treated as empty. Items must be DataRowView, so the combo has to be
        /// bound to a DataTable. When nothing matches, the last index is returned: with three items
        /// and no match, i reaches 3 and becomes 2, and an empty combo gives -1.
        /// </summary>
        private int FindConditionIndex(System.Windows.Forms.ComboBox oCombo, string dataValue)
        {
            int i = 0;

            string parsingValue = "";
            if (dataValue != null) parsingValue = dataValue.Trim();

            foreach (System.Data.DataRowView item in oCombo.Items)
            {
                if (item["RiskDescription"].ToString() == parsingValue) break;
                i++;
            }
            if (i == oCombo.Items.Count)
            {
                i--;
            }
            return i;
        }

        /// <summary>
        /// Same search and same fallback to the last index, but with raw true it compares Parameter
        /// instead of RiskDescription, as the raw-tab branches of the click handlers do.
        /// </summary>
        private int FindConditionIndex(System.Windows.Forms.ComboBox oCombo, string dataValue, bool raw)
        {
            int i = 0;
            string searchField = "";
            if (!raw)
            {
                searchField = "RiskDescription";
            }
            else
            {
                searchField = "Parameter";
            }

            string parsingValue = "";
            if (dataValue != null) parsingValue = dataValue.Trim();


            foreach (System.Data.DataRowView item in oCombo.Items)
            {
                if (item[searchField].ToString() == parsingValue) break;
                i++;
            }
            if (i == oCombo.Items.Count)
            {
                i--;
            }
            return i;
        }
        #endregion
        /// <summary>
        /// Both tab controls share ParsedRawTabChange because the highlighted label belongs to the
        /// view being left.
        /// </summary>
        private void tradingLevelsTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ParsedRawTabChange();
        }
        private void tradingPermissionsTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ParsedRawTabChange();
        }
        /// <summary>
        /// Clears the highlight and lastControl, and leaves Add and Delete disabled until a label
        /// on the new tab is clicked.
        /// </summary>
        private void ParsedRawTabChange()
        {
            if (lastControl != null)
            {
                lastControl.ForeColor = Color.Black;
                lastControl.BackColor = Color.White;
            }
            lastControl = null;
            oAdd.Text = "&Add";
            oAdd.Enabled = false;
            oDelete.Enabled = false;
        }

		#region ValueList Selection
		/// <summary>
		/// Index of the first list item whose Parameter equals itemValue exactly, without trimming.
		/// Unlike FindConditionIndex, it returns -1 when nothing matches.
		/// </summary>
		private int valueListIndex(System.Windows.Forms.ListBox oList, string itemValue)
		{
			int i = 0;

			foreach (System.Data.DataRowView item in oList.Items)
			{
				if (item["Parameter"].ToString() == itemValue)
				{
					break;
				} 
				i++;
			}
			if (i == oList.Items.Count)
			{
				i = -1;
			}
			return i;
		}
		#endregion

		/// <summary>
		/// Resets the selection like ParsedRawTabChange, but leaves Add enabled and also disables
		/// Duplicate.
		/// </summary>
		private void tabRules_SelectedIndexChanged(object sender, System.EventArgs e)
		{			
			if (this.lastControl != null)
            {
                this.lastControl.ForeColor = Color.Black;
                this.lastControl.BackColor = Color.White;
            }
			lastControl = null;
			oAdd.Text = "&Add";
			oAdd.Enabled = true;
			oDelete.Enabled = false;
			btnDuplicate.Enabled = false;
		}

		#region Exit/Unexpected Close
		/// <summary>
		/// Aborts the background thread and stops the status timer only when a thread exists, and
		/// discards any exception from that. The finally block disposes frmAlerts and frmOverview
		/// and exits the application in every case.
		/// </summary>
		private void frmMain_Closed(object sender, System.EventArgs e)
		{
			try
			{
                if (this.oThread != null)
                {
                    this.oThread.Abort();
                    this.statusTimer.Enabled = false;
                }
			}
			catch {}
			finally 
            {
                this.frmAlerts.Dispose();
                this.frmOverview.Dispose();
                System.Windows.Forms.Application.Exit();
            }
		}
		#endregion
       
		#region Main Panel Help Panel
		private void oTraderTree_MouseEnter(object sender, System.EventArgs e)
		{
            helpPanel.Text = "Click on the trader id to see trader's settings";
		}
        private void HideHelpPanel(object sender, System.EventArgs e)
        {
            helpPanel.Text = "";
        }
        /// <summary>
        /// The rule hint depends on both rule panels having controls; if either panel is empty, the
        /// text suggests creating a new trigger instead.
        /// </summary>
        private void ShowRuleHelpPanel(object sender, System.EventArgs e)
        {
            if (this.pnlParsedRules.Controls.Count > 0 && this.pnlRawRules.Controls.Count > 0)
            {
                helpPanel.Text = "Click on the rule trigger to edit or delete it";
            }
            else
            {
                helpPanel.Text = "Create new rule trigger and press \"Add\" button to add it";
            }
        }
        private void ShowUnparsedRuleHelpPanel(object sender, System.EventArgs e)
        {
            helpPanel.Text = "This rule trigger cannot be edited. You can only delete it";
        }
        private void ShowTradingLevelHelpPanel(object sender, System.EventArgs e)
        {
            helpPanel.Text = "Click on the trading level to edit or delete it or click \"Add\" to add a new one";
        }
        private void ShowTradingPermissionHelpPanel(object sender, System.EventArgs e)
        {
            helpPanel.Text = "Click on the trading permission to edit or delete it or click \"Add\" to add a new one";
        }
		#endregion

        #region status
        /// <summary>
        /// Queues UpdateStatus through uiContext.Post and returns without waiting, so the status
        /// change runs where uiContext dispatches it. Any exception thrown inside the queued call
        /// is discarded.
        /// </summary>
        private void PostUpdateStatus(RiskMgmtLogic.DataStatus status)
        {
            uiContext.Post(delegate
            {
                try { 
                    UpdateStatus(status);
                }
                catch { }
            }, null);
        }
        /// <summary>
        /// Maps each status to the status-bar text. Changed and Outdated also set a tooltip, and
        /// Outdated enables Reload. Saved and Current leave the previous tooltip and Reload state
        /// as they were, and any other value changes nothing.
        /// </summary>
        public void UpdateStatus(RiskMgmtLogic.DataStatus oStatus)
        {
            switch (oStatus)
            {
                case RiskMgmtLogic.DataStatus.Saved:
                    this.statusPanel.Text = "Saved";
                    break;

                case RiskMgmtLogic.DataStatus.Changed:
                    this.statusPanel.Text = "Changed";
                    this.statusPanel.ToolTipText = "Click \"Save\" button to commit the changes";
                    break;

                case RiskMgmtLogic.DataStatus.Outdated:
                    this.statusPanel.Text = "OUTDATED!";
                    this.oReload.Enabled = true;
                    this.statusPanel.ToolTipText = "Click \"Reload\" button to get the latest version";
                    break;

                case RiskMgmtLogic.DataStatus.Current:
                    this.statusPanel.Text = "Current";
                    break;
            }
        }
        #endregion status

		private void txtTrader_MouseEnter(object sender, System.EventArgs e)
		{
			helpPanel.Text = "Type in trader id to view trader's settings";
		}
	}
}
