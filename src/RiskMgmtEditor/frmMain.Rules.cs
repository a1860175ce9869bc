/*
 * Drives the rule and trading-permission editing screens of the main form. It rebuilds the rule
 * panels from the userRules.RiskDS tables and loads a clicked rule's RiskDetail rows back into the
 * editing controls. It creates or selects a trading permission when one is picked from the list,
 * and deletes rules, trading levels or permissions. Several handlers share the form fields
 * lastControl (the selected label), oDS (the last loaded condition values) and _instanceMode, and
 * in Light mode they use a reduced set of controls. After each data change RenderRules,
 * RenderTradingLevels or RenderTradingPermissions rebuilds the labels, and any older selection is
 * cleared.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Drawing.Drawing2D;
using RiskMgmtLogic;

namespace RiskMgmtEditor
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Handles picking a permission parameter. It loads that parameter's condition values into
        /// oDS and checks whether the user's permissions already hold a condition with that name.
        /// If none exists, the user is asked whether to create one, and the form is set up for the
        /// kind of values the parameter has. If one exists, the Add and Delete buttons are set up
        /// and its label is selected in the parsed panel.
        /// </summary>
        private void cboTradingPermissions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing happens while inProcess is true, so the selection can change without any
            // prompt or data change.
            if (inProcess == false)
            {
                DataRowView row = (DataRowView)((ComboBox)sender).SelectedItem;
                // oDS is a form field, so its "Values" and "Permission" tables stay available to
                // other handlers after this one returns.
                oDS = oDBSettings.GetConditionValues(row["Parameter"].ToString());

                DataRow[] dRows = userTradingPermissions.oDS.Tables["ConditionTable"].Select("ConditionName='" + row["Parameter"].ToString() + "'");
                // An empty match means the user has no condition for this parameter yet.
                if (dRows.GetLength(0) == 0)
                {
                    if (MessageBox.Show(row["RiskDescription"].ToString() + " does not exist. Would you like to create it?", "Create new trading permission", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        // The three Values checks below cannot overlap: the table has rows, the
                        // table exists but is empty, or the table is missing. Exactly one branch
                        // runs.
                        if (oDS.Tables.Contains("Values") && (oDS.Tables["Values"].Rows.Count > 0))
                        {
                            // The parameter has a fixed list of values, so no free-text value is
                            // typed. The value box and Add stay disabled, and only the restriction
                            // list is offered.
                            userTradingPermissions.AddTradingCondition(row["Parameter"].ToString());
                            oSave.Enabled = true;
                            txtTradingPermissionValue.Text = "";
                            txtTradingPermissionValue.Enabled = false;
                            cboTradingPermissionRestriction.DataSource = oDS.Tables["Permission"];
                            cboTradingPermissionRestriction.DisplayMember = "RiskDescription";
                            cboTradingPermissionRestriction.ValueMember = "Parameter";
                            cboTradingPermissionRestriction.Enabled = true;
                            oAdd.Enabled = false;

                            if (_instanceMode == ApplicationInstanceMode.Light)
                            {
                                txtTradingPermissionValueLight.Enabled = true;
                                txtTradingPermissionValueLight.Text = string.Empty;
                                cboTradingPermissionRestrictionLight.Enabled = true;
                            }

                            RenderTradingPermissions();
                        }
                        // With an empty Values table the condition is created and the value box is
                        // opened for typing, with Add ready. This branch does not re-render the
                        // permission panel, while the other two do.
                        if (oDS.Tables.Contains("Values") && (oDS.Tables["Values"].Rows.Count == 0))
                        {
                            userTradingPermissions.CreateTradingCondition(row["Parameter"].ToString(), true);
                            txtTradingPermissionValue.Enabled = true;
                            txtTradingPermissionValue.Text = "";
                            cboTradingPermissionRestriction.DataSource = oDS.Tables["Permission"];
                            cboTradingPermissionRestriction.DisplayMember = "RiskDescription";
                            cboTradingPermissionRestriction.ValueMember = "Parameter";
                            cboTradingPermissionRestriction.Enabled = true;
                            oAdd.Text = "&Add";
                            oAdd.Enabled = true;
                            oDelete.Enabled = false;

                            if (_instanceMode == ApplicationInstanceMode.Light)
                            {
                                txtTradingPermissionValueLight.Enabled = true;
                                txtTradingPermissionValueLight.Text = string.Empty;
                                cboTradingPermissionRestrictionLight.Enabled = true;
                            }
                        }
                        // With no Values table the condition is created and one value is added to
                        // it at once, so there is nothing more for the user to add.
                        if (oDS.Tables.Contains("Values") == false)
                        {
                            int conditionKey = userTradingPermissions.CreateTradingCondition(row["Parameter"].ToString(), false);
                            // The single value is an empty string paired with the Parameter of the
                            // last Permission row. An empty Permission table would make the row
                            // index -1, which throws.
                            userTradingPermissions.AddTradingConditionValue(conditionKey, "", oDS.Tables["Permission"].Rows[oDS.Tables["Permission"].Rows.Count - 1]["Parameter"].ToString(), null);
                            txtTradingPermissionValue.Enabled = false;
                            txtTradingPermissionValue.Text = "";
                            cboTradingPermissionRestriction.DataSource = oDS.Tables["Permission"];
                            cboTradingPermissionRestriction.DisplayMember = "RiskDescription";
                            cboTradingPermissionRestriction.ValueMember = "Parameter";
                            cboTradingPermissionRestriction.Enabled = true;
                            oAdd.Enabled = false;

                            if (_instanceMode == ApplicationInstanceMode.Light)
                            {
                                txtTradingPermissionValueLight.Enabled = true;
                                txtTradingPermissionValueLight.Text = string.Empty;
                                cboTradingPermissionRestrictionLight.Enabled = true;
                            }

                            RenderTradingPermissions();
                        }
                    }
                    else
                    {
                        // When the user declines, nothing is created, and the inputs are cleared
                        // and locked.
                        oAdd.Text = "&Add";
                        oAdd.Enabled = false;
                        txtTradingPermissionValue.Enabled = false;
                        txtTradingPermissionValue.Text = "";
                        oDelete.Enabled = false;

                        if (_instanceMode == ApplicationInstanceMode.Light)
                        {
                            txtTradingPermissionValueLight.Enabled = false;
                            txtTradingPermissionValueLight.Text = string.Empty;
                        }
                    }
                }
                else
                {
                    // A stored value of "EMPTY" marks a condition that has no values yet. The form
                    // is readied for Add and returns before the label lookup, because such a
                    // condition has nothing to select.
                    if (dRows[0]["ConditionValue"].ToString() == "EMPTY")
                    {
                        oAdd.Text = "&Add";
                        oAdd.Enabled = true;
                        oDelete.Enabled = false;
                        txtTradingPermissionValue.Enabled = true;
                        txtTradingPermissionValue.Text = "";
                        cboTradingPermissionRestriction.DataSource = oDS.Tables["Permission"];
                        cboTradingPermissionRestriction.DisplayMember = "RiskDescription";
                        cboTradingPermissionRestriction.ValueMember = "Parameter";

                        if (_instanceMode == ApplicationInstanceMode.Light)
                        {
                            txtTradingPermissionValueLight.Enabled = true;
                            cboTradingPermissionRestrictionLight.Enabled = true;
                            txtTradingPermissionValueLight.Text = string.Empty;
                        }
                        return;
                    }
                    // The condition exists, so only Add and Delete are adjusted, using the same
                    // three Values cases as in the create path.
                    cboTradingPermissionRestriction.DataSource = oDS.Tables["Permission"];
                    cboTradingPermissionRestriction.DisplayMember = "RiskDescription";
                    cboTradingPermissionRestriction.ValueMember = "Parameter";
                    if (oDS.Tables.Contains("Values") && (oDS.Tables["Values"].Rows.Count > 0))
                    {
                        oDelete.Enabled = false;
                        oAdd.Text = "&Add";
                        oAdd.Enabled = false;
                    }
                    if (oDS.Tables.Contains("Values") && (oDS.Tables["Values"].Rows.Count == 0))
                    {
                        oAdd.Text = "&Add";
                        oAdd.Enabled = true;
                        oDelete.Enabled = true;
                    }
                    if (oDS.Tables.Contains("Values") == false)
                    {
                        oAdd.Text = "&Add";
                        oAdd.Enabled = false;
                        oDelete.Enabled = false;
                    }
                    // Looks for the permission's label by its description. When a label is found,
                    // its click handler runs with null event args and the label gets focus, so it
                    // shows as selected as if the user had clicked it.
                    Control foundControl = GetControlFocus(pnlParsedTradingPermissions, row["RiskDescription"].ToString());
                    if (foundControl != null)
                    {
                        tradingPermissionLabel_Click(foundControl, null);
                        foundControl.Select();
                    }
                    return;
                }
            }
            return;
        }

        #region Form Logic

        /// <summary>
        /// Click handler shared by the labels in both rule panels. It highlights the clicked label
        /// and restores the previous one, switches Add to Update mode and enables Delete and
        /// Duplicate. It then reads the rule's RiskDetail rows by the key in the label's Tag and
        /// fills each field from the row's RiskName.
        /// </summary>
        void ruleLabel_Click(object sender, EventArgs e)
        {
            Label oLabel = (Label)sender;

            // The previous label always gets the fixed white background and black text, whatever
            // colors it had before.
            if (lastControl != null)
            {
                lastControl.BackColor = Color.White;
                lastControl.ForeColor = Color.Black;
            }
            // lastControl is what oDelete_Click and btnDuplicate_Click later act on.
            lastControl = oLabel;
            oLabel.ForeColor = Color.White;
            oLabel.BackColor = Color.DarkBlue;
            oDelete.Enabled = true;
            oAdd.Text = "Upd&ate";
            oAdd.Enabled = true;
            btnDuplicate.Enabled = true;
            // These are multi-select lists. Clearing them first means SetSelected below adds only
            // this rule's items, not items left from an earlier rule.
            txtParameter.SelectedItems.Clear();
            txtSymbolType.SelectedItems.Clear();
            lstSourceValue.SelectedItems.Clear();
           
                // The Tag holds the RiskKey string that RenderRules stored. Each matching row
                // carries one field of the rule.
                DataRow[] rows = userRules.RiskDS.Tables["RiskDetail"].Select("RiskKey=" + Convert.ToInt32(lastControl.Tag));

                // Light mode fills its own controls and returns early, so the second-rule
                // expansion at the end does not run for it.
                if (_instanceMode == ApplicationInstanceMode.Light)
                {
                    RuleLabelClickLight(rows);
                    return;
                }

                foreach (DataRow dRow in rows)
                {
                    switch (dRow["RiskName"].ToString())
                    {
                        // If valueListIndex gives an index outside the list, SetSelected throws
                        // ArgumentOutOfRangeException. That exception is ignored and the item is
                        // left unselected.
                        case "Parameter":
                            try
                            {
                                txtParameter.SetSelected(valueListIndex(txtParameter, dRow["RiskRawValue"].ToString()), true);
                            }
                            catch (ArgumentOutOfRangeException)
                            { }
                            break;
                        case "Source":
                            txtSource.SelectedValue = dRow["RiskRawValue"].ToString();
                            break;
                        case "Source Parameter":
                            try
                            {
                                txtSymbolType.SetSelected(valueListIndex(txtSymbolType, dRow["RiskRawValue"].ToString()), true);
                            }
                            catch (ArgumentOutOfRangeException e1)
                            { }
                            break;
                        // This value is stored as one leading character, which picks the
                        // lstSourceValue entry, followed by the text for txtSourceValue. For a raw
                        // value "X25" the list entry for "X" is selected and the text becomes
                        // "25". An empty value makes Substring throw, and then neither control is
                        // set.
                        case "Source Value Parameter":
                            try
                            {
                                lstSourceValue.SetSelected(valueListIndex(lstSourceValue, dRow["RiskRawValue"].ToString().Substring(0, 1)), true);
                                txtSourceValue.Text = dRow["RiskRawValue"].ToString().Substring(1);
                            }
                            catch (Exception e1)
                            { }
                            break;
                        case "Operator":
                            txtOperator.SelectedValue = dRow["RiskRawValue"].ToString();
                            break;
                        case "Source Value":
                            txtValue.Text = dRow["RiskRawValue"].ToString();
                            break;
                        case "Source Second Value":
                            txtSecondValue.Text = dRow["RiskRawValue"].ToString();
                            break;
                        case "Action":
                            txtAction.SelectedValue = dRow["RiskRawValue"].ToString();
                            break;
                        case "Action Value":
                            {
                                // Whether the value goes to the list or to the text box depends on
                                // the Enabled state that txtAction_SelectedIndexChanged last set.
                                // Text actions are stored with underscores in place of spaces, and
                                // the underscores are turned back into spaces here.
                                if (txtActionValue.Enabled)
                                {
                                    txtActionValue.SelectedValue = dRow["RiskRawValue"].ToString();
                                }
                                else
                                {
                                    txtActionText.Text = dRow["RiskRawValue"].ToString().Replace('_', ' ');
                                }
                                break;
                            }

                    }
                }

            // If the second-rule controls are showing, they are laid out again after the fields
            // are filled.
            if (_IsSecondRuleDisplayed)
            {
                ExpandOrCollapseControlsForSecondRule();
            }
        }

        /// <summary>
        /// Light-mode counterpart of the rule click. It maps the rule's Source to a fixed entry of
        /// cmbRulesLight and collects the operator and level. From those it decides whether the
        /// level belongs in the turn-on box or the shut-off box. Both boxes are cleared first, and
        /// the rule combo is locked so that an existing rule keeps its source.
        /// </summary>
        private void RuleLabelClickLight(DataRow[] rows)
        {
            string level = string.Empty;
            string operatorValue = string.Empty;
            string source = string.Empty;

            txtTurnOnLevelLight.Text = txtShutOffLevelLight.Text = string.Empty;

            cmbRulesLight.Enabled = false ;
            oAdd.Enabled = true;
            
            foreach (DataRow dRow in rows)
            {
                switch (dRow["RiskName"].ToString())
                {
                    case "Source":
                        {
                            // The combo indexes 0 to 6 follow the order of the cases below, so the
                            // entries of cmbRulesLight must stay in that order.
                            switch (dRow["RiskRawValue"].ToString())
                            {
                                case "MPNL":
                                    {
                                        cmbRulesLight.SelectedIndex = 0;
                                        source = "MPNL" ;
                                        break;
                                    }

                                case "OPENPOSITIONS":
                                    {
                                        cmbRulesLight.SelectedIndex = 1;
                                        source = "OPENPOSITIONS";
                                        break;
                                    }

                                // A SHARES-POS rule can only be deleted. The method returns here
                                // with Add off, and no level is shown.
                                case "SHARES-POS":
                                    {
                                        cmbRulesLight.SelectedIndex = 2;
                                        source = "SHARES-POS";
                                        oDelete.Enabled = true;
                                        oAdd.Enabled = false;
                                        return;
                                    }

                                case "SHARESTRADED":
                                    {
                                        cmbRulesLight.SelectedIndex = 3;
                                        source = "SHARESTRADED";
                                        break;
                                    }

                                case "DVALUE-POS":
                                    {
                                        cmbRulesLight.SelectedIndex = 4;
                                        source = "DVALUE-POS";
                                        break;
                                    }

                                case "MPNL-POS":
                                    {
                                        cmbRulesLight.SelectedIndex = 5;
                                        source = "MPNL-POS";
                                        break;
                                    }

                                case "VALUE-POS":
                                    {
                                        cmbRulesLight.SelectedIndex = 6;
                                        source = "VALUE-POS";
                                        break;
                                    }

                                // Light mode cannot edit any other source, so both buttons are
                                // turned off and nothing more is shown.
                                default:
                                    {
                                        oDelete.Enabled = false;
                                        oAdd.Enabled = false;
                                        return;                                        
                                    }
                            }
                            break;
                        }

                    case "Operator":
                        {
                            // Unlike the full form, this reads RiskValue rather than RiskRawValue,
                            // so the operator is compared below as display text such as "Less
                            // Than".
                            operatorValue = dRow["RiskValue"].ToString();
                            break;
                        }

                    case "Source Value":
                        {
                            level = dRow["RiskValue"].ToString();
                            break;
                        }
                }
            }

            // Both boxes start disabled and at most one is opened again. For example, MPNL with
            // "Less Than" and level 500 puts 500 in the shut-off box. MPNL with "Greater Than"
            // puts it in the turn-on box, and OPENPOSITIONS does the reverse. Any pairing not
            // listed leaves both boxes disabled and empty.
            txtTurnOnLevelLight.Enabled = false;
            txtShutOffLevelLight.Enabled = false;

            if (operatorValue == "Less or Equals" || operatorValue == "Less Than")
            {
                if (source == "MPNL" || source == "MPNL-POS")
                {
                    txtShutOffLevelLight.Enabled = true;
                    txtShutOffLevelLight.Text = level;
                    return; 
                }
                if (source == "OPENPOSITIONS" || source == "DVALUE-POS" || source == "VALUE-POS")
                {
                    txtTurnOnLevelLight.Enabled = true;
                    txtTurnOnLevelLight.Text = level;
                    return; 
                }
            }

            else if (operatorValue == "Greater Than" || operatorValue == "Greater or Equals")
            {
                if (source == "MPNL" || source == "MPNL-POS")
                {
                    txtTurnOnLevelLight.Enabled = true;
                    txtTurnOnLevelLight.Text = level;
                }

                if (source == "SHARESTRADED" || source == "OPENPOSITIONS" || source == "DVALUE-POS" || source == "VALUE-POS")
                {
                    txtShutOffLevelLight.Enabled = true;
                    txtShutOffLevelLight.Text = level;
                }
            }

        }

        #endregion

        /// <summary>
        /// Measures how tall the text becomes when it is wrapped to labelWidth pixels, so that long
        /// rules get taller labels. It takes ownership of the Graphics object passed in.
        /// </summary>
        private float getLabelHeight(Graphics g, Font oFont, string labelText, int labelWidth)
        {
            SizeF rectSize = g.MeasureString(labelText, oFont, labelWidth);
            // Every caller hands in a CreateGraphics made for this one measurement.
            g.Dispose();

            return rectSize.Height;
        }

        /// <summary>
        /// Deletes according to the selected tab: 0 is rules, 1 is trading levels, 2 is trading
        /// permissions. Light mode reads oRiskTabsLight instead.
        /// </summary>
        private void oDelete_Click(object sender, EventArgs e)
        {

            TabControl oTabs = oRiskTabs;

            if (_instanceMode == ApplicationInstanceMode.Light)
                oTabs = oRiskTabsLight;

            switch (oTabs.SelectedIndex)
            {
                case 0:
                    {
                        if (lastControl == null)
                        {
                            MessageBox.Show("There is no rule selected", "Nothing to Delete", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                        // If the delete fails, a message is shown. The panels are still rebuilt
                        // and the selection is still cleared afterwards.
                        try
                        {
                            userRules.deleteRisk(Convert.ToInt32(lastControl.Tag));
                            oSave.Enabled = true;
                            UpdateStatus(RiskMgmtLogic.DataStatus.Changed);
                        }
                        catch
                        {
                            MessageBox.Show("Unable to delete selected rule", "Unable to Delete", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        // RenderRules disposes the old labels, so lastControl is set to null after
                        // it rather than left pointing at a disposed label.
                        RenderRules();
                        oAdd.Text = "&Add";
                        oDelete.Enabled = false;
                        PopulateRuleOptions();
                        lastControl = null;

                        if (_instanceMode == ApplicationInstanceMode.Light)
                        {
                            txtShutOffLevelLight.Enabled = true;

                            txtTurnOnLevelLight.Text = txtShutOffLevelLight.Text = string.Empty ;
                            cmbRulesLight.Enabled = true ;
                            cmbRulesLight.SelectedIndex = 0;
                        }

                        btnDuplicate.Enabled = false;
                        break;
                    }
                case 1:
                    {
                        if (lastControl == null)
                        {

                            MessageBox.Show("Nothing is selected to be deleted", "Nothing to Delete", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                        // A bold label, or inner tab 1, stands for the whole trading level.
                        // Otherwise only the selected value is removed. The confirmation defaults
                        // to No, and answering No changes nothing.
                        if (lastControl.Font.Bold || tradingLevelsTabControl.SelectedIndex == 1)
                        {
                            if (MessageBox.Show("The whole trading level will be deleted. Are you sure you want to proceed?", "Delete trading level", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                userTradingLevels.DeleteTradingCondition(Convert.ToInt16(lastControl.Tag));
                                oSave.Enabled = true;
                                oAdd.Enabled = false;
                                oAdd.Text = "&Add";
                                txtTradingLevelValue.Enabled = false;
                                oTimeButton.Enabled = false;
                                txtTradingLevelValue.Text = "";
                                lastControl = null;
                                btnDuplicate.Enabled = false;
                                oDelete.Enabled = false;
                                UpdateStatus(RiskMgmtLogic.DataStatus.Changed);
                                RenderTradingLevels();
                                return;
                            }
                        }
                        else
                        {
                            // The value is identified by the level key from the label's Tag, the
                            // text in the value box, and the part of the label after " - ". For
                            // "Open - Close" that part is "Close". With no " - ", IndexOf gives
                            // -1, so the Substring starts at index 2.
                            userTradingLevels.DeleteTradingConditionValue(Convert.ToInt16(lastControl.Tag), txtTradingLevelValue.Text, lastControl.Text.Substring(lastControl.Text.IndexOf(" - ") + " - ".Length));
                            oSave.Enabled = true;
                            oAdd.Enabled = false;
                            oAdd.Text = "&Add";
                            lastControl = null;
                            txtTradingLevelValue.Enabled = false;
                            oTimeButton.Enabled = false;
                            txtTradingLevelValue.Text = "";
                            oDelete.Enabled = false;
                            btnDuplicate.Enabled = false;
                            UpdateStatus(RiskMgmtLogic.DataStatus.Changed);
                            RenderTradingLevels();
                        }

                        break;
                    }
                case 2:
                    {
                        if (lastControl == null)
                        {
                            MessageBox.Show("Nothing is selected to be deleted", "Nothing to Delete", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                        // Same split as for trading levels: a bold label or inner tab 1 means the
                        // whole permission, anything else means the single value.
                        if (lastControl.Font.Bold || tradingPermissionsTabControl.SelectedIndex == 1)
                        {
                            if (MessageBox.Show("The whole trading permission will be deleted. Are you sure you want to proceed?", "Delete trading permission", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                userTradingPermissions.DeleteTradingCondition(Convert.ToInt16(lastControl.Tag));
                                oSave.Enabled = true;
                                oAdd.Enabled = false;
                                oAdd.Text = "&Add";
                                txtTradingPermissionValue.Enabled = false;
                                txtTradingPermissionValue.Text = "";
                                lastControl = null;
                                btnDuplicate.Enabled = false;
                                oDelete.Enabled = false;
                                UpdateStatus(RiskMgmtLogic.DataStatus.Changed);
                                RenderTradingPermissions();
                                return;
                            }
                        }
                        else
                        {
                            // As for trading levels, the value is found from the key in the Tag,
                            // the value-box text, and the label text after " - ".
                            userTradingPermissions.DeleteTradingConditionValue(Convert.ToInt16(lastControl.Tag), txtTradingPermissionValue.Text, lastControl.Text.Substring(lastControl.Text.IndexOf(" - ") + " - ".Length));
                            oSave.Enabled = true;
                            oAdd.Enabled = false;
                            oAdd.Text = "&Add";
                            lastControl = null;
                            txtTradingPermissionValue.Enabled = false;
                            txtTradingPermissionValue.Text = "";
                            oDelete.Enabled = false;
                            btnDuplicate.Enabled = false;
                            UpdateStatus(RiskMgmtLogic.DataStatus.Changed);
                            RenderTradingPermissions();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Rebuilds both rule panels from userRules.RiskDS. The parsed panel shows one marker
        /// control and one wrapped label per RiskParsed row. The raw panel shows every Risks row
        /// that has text, in red when that key has no parsed entry.
        /// </summary>
        void RenderRules()
        {
            Control oControl;

            int top = 10;
            int i = 0;
            Control oControlToDelete = null;

            // The scroll position is reset first so that the Top values set below are measured
            // from the top of the panel.
            pnlParsedRules.VerticalScroll.Value = 0;

            //clear rules
            pnlParsedRules.SuspendLayout();
            pnlRawRules.SuspendLayout();

            // Controls are removed from the last index down, so the indexes still to visit do not
            // shift. Each removed control is then disposed.
            for (i = pnlParsedRules.Controls.Count - 1; i >= 0; i--)
            {
                oControlToDelete = pnlParsedRules.Controls[i];
                pnlParsedRules.Controls.RemoveAt(i);
                ControlRemove(oControlToDelete);
            }

            for (i = pnlRawRules.Controls.Count - 1; i >= 0; i--)
            {
                oControlToDelete = pnlRawRules.Controls[i];
                pnlRawRules.Controls.RemoveAt(i);
                ControlRemove(oControlToDelete);
            }

            TabControl oTabs = oRiskTabs;

            if (_instanceMode == ApplicationInstanceMode.Light)
                oTabs = oRiskTabsLight;

            // Add and Delete are reset only while the rules tab is the one showing.
            if (oTabs.SelectedIndex == 0)
            {
                oAdd.Text = "&Add";
                oAdd.Enabled = true;
                oDelete.Enabled = false;
            }

            //add rules to appropriate lists
            if (userRules.RiskDS.Tables["Risks"].Rows.Count > 0)
            {
                // The marker is a checkbox in Light mode and an empty label otherwise. Its Tag is
                // a RuleTagObject holding the key and the raw rule text from Risks, or an empty
                // string unless exactly one Risks row matches.
                foreach (DataRow dRow in userRules.RiskDS.Tables["RiskParsed"].Rows)
                {
                    if (_instanceMode == ApplicationInstanceMode.Light)
                    {
                        oControl = new System.Windows.Forms.CheckBox();
                        oControl.Left = 10;
                    }
                    else
                    {
                        oControl = new System.Windows.Forms.Label();
                    }

                    // The marker sits 3 pixels lower than the text label beside it.
                    oControl.Top = top + 3;
                    oControl.Text = string.Empty ;
                    oControl.Width = 20;

                    var oTag = new RuleTagObject();
                    oTag.Key = dRow["RiskKey"].ToString();
                    var originalRule = userRules.RiskDS.Tables["Risks"].Select("RiskKey = " + oTag.Key);
                    if (originalRule.Length == 1)
                    {
                        oTag.RuleValue = originalRule[0]["RiskValue"].ToString();
                    }
                    else
                    {
                        oTag.RuleValue = string.Empty;
                    }

                    oControl.Tag = oTag;

                    if (_instanceMode == ApplicationInstanceMode.Light)
                    {
                        var rows = userRules.RiskDS.Tables["RiskDetail"].Select("RiskKey = " + oTag.Key);
                        // In Light mode a rule is also enabled when the RiskRawValue of its first
                        // RiskDetail row is one of riskSourcesLight. Only that first row is
                        // checked.
                        oControl.Enabled = FullVers || (rows.Length != 0 && riskSourcesLight.Contains(rows[0]["RiskRawValue"].ToString()));
                    }
                    else
                    {
                        oControl.Enabled = FullVers;
                    }

                    pnlParsedRules.Controls.Add(oControl);

                    int iLabelRight;
                    iLabelRight = oControl.Right;
                    oControl = new System.Windows.Forms.Label();

                    oControl.Left = iLabelRight;
                    oControl.Top = top;
                    oControl.BackColor = System.Drawing.Color.White;
                    oControl.ForeColor = System.Drawing.Color.Black;
                    oControl.Width = pnlParsedRules.Width - 100;

                    // The label's height comes from measuring its text at the label's width, with
                    // a Graphics object created only for this measurement.
                    oControl.Height = Convert.ToInt32(getLabelHeight(pnlParsedRules.CreateGraphics(),
                                                                     oControl.Font,
                                                                     dRow["RiskValue"].ToString(),
                                                                     oControl.Width));

                    oControl.Text = dRow["RiskValue"].ToString().Replace('_', ' ');
                    // This label's Tag is the plain key string that ruleLabel_Click and
                    // oDelete_Click convert to an int.
                    oControl.Tag = dRow["RiskKey"].ToString();
                    oControl.Visible = true;
                    oControl.Click += new EventHandler(ruleLabel_Click);
                    oControl.MouseEnter += new EventHandler(ShowRuleHelpPanel);
                    oControl.MouseLeave += new EventHandler(HideHelpPanel);
                    pnlParsedRules.Controls.Add(oControl);

                    // Each label leaves a 2-pixel gap. With top at 10 and a height of 26, the next
                    // label starts at 38.
                    top = top + oControl.Height + 2; //position each label below the previous.

                }

                // The raw panel starts again at 10. Rows with empty RiskValue are skipped, and the
                // raw labels are stacked with no gap.
                top = 10;
                //add the raw rules, red if they don't exist in the parsed list
                foreach (DataRow dRow in userRules.RiskDS.Tables["Risks"].Rows)
                {
                    if (dRow["RiskValue"].ToString().Length > 0)
                    {
                        oControl = new System.Windows.Forms.Label();
                        oControl.Left = 10;
                        oControl.Top = top;
                        oControl.BackColor = System.Drawing.Color.White;
                        oControl.ForeColor = System.Drawing.Color.Black;
                        oControl.Width = pnlRawRules.Width - 100;

                        oControl.Height = Convert.ToInt32(getLabelHeight(pnlRawRules.CreateGraphics(),
                                                                         oControl.Font,
                                                                         dRow["RiskValue"].ToString(),
                                                                         oControl.Width));

                        oControl.Text = dRow["RiskValue"].ToString();
                        oControl.Tag = dRow["RiskKey"].ToString();
                        oControl.Visible = true;
                        // A raw rule whose key has no RiskParsed row is drawn in red and gets the
                        // unparsed-rule help panel. The others get the normal one.
                        oControl.Click += new EventHandler(ruleLabel_Click);
                        //if it's not in the parsed list, show it in red
                        if (userRules.RiskDS.Tables["RiskParsed"].Select("RiskKey=" + dRow["RiskKey"].ToString()).GetLength(0) == 0)
                        {
                            oControl.ForeColor = System.Drawing.Color.Red;
                            oControl.MouseEnter += new EventHandler(ShowUnparsedRuleHelpPanel);
                        }
                        else
                        {
                            oControl.MouseEnter += new EventHandler(ShowRuleHelpPanel);
                        }

                        oControl.MouseLeave += new EventHandler(HideHelpPanel);
                        pnlRawRules.Controls.Add(oControl);

                        top = top + oControl.Height;
                    }
                }
            }
            pnlParsedRules.ResumeLayout();
            pnlRawRules.ResumeLayout();

            // Rebuilding drops any selection, so Duplicate has nothing to copy until a label is
            // clicked again.
            btnDuplicate.Enabled = false;
        }

        /// <summary>
        /// Reloads every option list from oDBSettings and binds it, sorting Source by description,
        /// then restores the saved default conditions. The defaults can only be selected once the
        /// lists are bound, so LoadDefaultConditions comes last.
        /// </summary>
        private void PopulateRuleOptions()
        {

            oRuleDS = oDBSettings.getRiskValuesDS();
            txtParameter.SuspendLayout();
            txtSymbolType.SuspendLayout();
            txtParameter.DataSource = oRuleDS.Tables["Parameters"];
            txtParameter.DisplayMember = "RiskDescription";
            txtParameter.ValueMember = "Parameter";


            // Copy keeps the Source schema, and Clear empties it, so the sorted table can be
            // filled by insertion sort.
            DataTable sourceTable = oRuleDS.Tables["Source"],
                      sortedTable = sourceTable.Copy();
            sortedTable.Clear();

            foreach (DataRow row in sourceTable.Rows)
            {
                string rowValue = row["RiskDescription"].ToString();
                int indx = 0;

                // Each row goes in before the first row whose description it compares less than or
                // equal to. Inserting "B", then "A", then "C" gives [B], then [A, B], then [A, B,
                // C]. A row that equals an earlier one goes before it.
                for (; indx < sortedTable.Rows.Count; indx++)
                {
                    if (rowValue.CompareTo(sortedTable.Rows[indx]["RiskDescription"].ToString()) <= 0)
                    {
                        break;
                    }
                }

                DataRow newRow = sortedTable.NewRow();
                // Only the values are copied, because a DataRow cannot belong to two tables.
                newRow.ItemArray = row.ItemArray;

                sortedTable.Rows.InsertAt(newRow, indx);
            }
            txtSource.DataSource = sortedTable;



            txtSource.DisplayMember = "RiskDescription";
            txtSource.ValueMember = "Parameter";
            txtSymbolType.DataSource = oRuleDS.Tables["SourceParams"];
            txtSymbolType.DisplayMember = "RiskDescription";
            txtSymbolType.ValueMember = "Parameter";
            txtOperator.DataSource = oRuleDS.Tables["Operators"];
            txtOperator.DisplayMember = "RiskDescription";
            txtOperator.ValueMember = "Parameter";
            // The second-rule combos are bound to copies. Two controls bound to the same DataTable
            // share one position through the form's BindingContext, so choosing in one would
            // change the other.
            txtOperator2.DataSource = oRuleDS.Tables["Operators"].Copy();
            txtOperator2.DisplayMember = "RiskDescription";
            txtOperator2.ValueMember = "Parameter";
            txtAction.DataSource = oRuleDS.Tables["Action"];
            txtAction.DisplayMember = "RiskDescription";
            txtAction.ValueMember = "Parameter";
            txtAction2.DataSource = oRuleDS.Tables["Action"].Copy();
            txtAction2.DisplayMember = "RiskDescription";
            txtAction2.ValueMember = "Parameter";
            txtValue.Text = "";
            txtSecondValue.Text = "";
            txtValue2.Text = "";
            txtSecondValue2.Text = "";

            // Binding can leave an item selected, so the multi-select lists are cleared before the
            // defaults are applied.
            txtParameter.SelectedItems.Clear();
            txtSymbolType.SelectedItems.Clear();
            lstSourceValue.SelectedItems.Clear();

            LoadDefaultConditions();
            txtParameter.ResumeLayout();
            txtSymbolType.ResumeLayout();
        }

        /// <summary>
        /// The second value box is shown only for the between and outside operators, which take two
        /// bounds.
        /// </summary>
        void txtOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtValue.Focus();
            string operatorValue = ((DataRowView)txtOperator.SelectedItem)["Parameter"].ToString();
            if (operatorValue == Constants.BetweenOperator || operatorValue == Constants.OutsideOperator)
            {
                lblSecondValueVisible = true;
                txtSecondValueVisible = true;
            }
            else
            {
                lblSecondValueVisible = false;
                txtSecondValueVisible = false;
            }
        }

        /// <summary>
        /// Same as txtOperator_SelectedIndexChanged, but for the second rule's operator and value
        /// controls.
        /// </summary>
        void txtOperator2_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtValue2.Focus();
            string operatorValue = ((DataRowView)txtOperator2.SelectedItem)["Parameter"].ToString();
            if (operatorValue == Constants.BetweenOperator || operatorValue == Constants.OutsideOperator)
            {
                lblSecondValue2Visible = true;
                txtSecondValue2Visible = true;
            }
            else
            {
                lblSecondValue2Visible = false;
                txtSecondValue2Visible = false;
            }
        }

        /// <summary>
        /// A ValueGroup of -1 marks an action that takes free text. The value combo is then bound
        /// to an empty one-column table, so it shows nothing, and the text box is opened. Any other
        /// group loads its option list, and the text box is cleared and locked.
        /// </summary>
        void txtAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataRowView oRow;
            oRow = (DataRowView)((ComboBox)sender).SelectedItem;
            DataTable oVal;
            if (Convert.ToInt16(oRow["ValueGroup"]) == -1)
            {
                oVal = new DataTable();
                oVal.Columns.Add("EmptyColumn");
                txtActionValue.Enabled = false;
                txtActionValue.DataSource = oVal;
                txtActionValue.DisplayMember = "EmptyColumn";
                txtActionText.Enabled = true;
                txtActionText.Focus();
            }
            else
            {
                oVal = oDBSettings.getRiskOptions(Convert.ToInt16(oRow["ValueGroup"]));
                txtActionValue.DataSource = oVal;
                txtActionValue.DisplayMember = "RiskDescription";
                txtActionValue.ValueMember = "Parameter";
                txtActionText.Enabled = false;
                txtActionText.Text = "";
                txtActionValue.Enabled = true;
                txtActionValue.Focus();
            }
        }

        /// <summary>
        /// Same as txtAction_SelectedIndexChanged, but for the second rule's action controls.
        /// </summary>
        void txtAction2_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataRowView oRow;
            oRow = (DataRowView)((ComboBox)sender).SelectedItem;
            DataTable oVal;
            if (Convert.ToInt16(oRow["ValueGroup"]) == -1)
            {
                oVal = new DataTable();
                oVal.Columns.Add("EmptyColumn");
                txtActionVal2.Enabled = false;
                txtActionVal2.DataSource = oVal;
                txtActionVal2.DisplayMember = "EmptyColumn";
                txtAction2Text.Enabled = true;
                txtAction2Text.Focus();
            }
            else
            {
                oVal = oDBSettings.getRiskOptions(Convert.ToInt16(oRow["ValueGroup"]));
                txtActionVal2.DataSource = oVal;
                txtActionVal2.DisplayMember = "RiskDescription";
                txtActionVal2.ValueMember = "Parameter";
                txtAction2Text.Enabled = false;
                txtAction2Text.Text = "";
                txtActionVal2.Enabled = true;
                txtActionVal2.Focus();
            }
        }
    

        /// <summary>
        /// Disposes a control just taken out of its panel, with its children.
        /// </summary>
        private void ControlRemove(Control oControl)
        {
            oControl.Dispose();
        }

        private void pnlParsedRule_Click(object sender, EventArgs e)
        {
            tabRules_SelectedIndexChanged(sender, e);
        }

        private void pnlRawRule_Click(object sender, EventArgs e)
        {
            tabRules_SelectedIndexChanged(sender, e);
        }

        private void txtSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem can be null, for example while the list is being bound again, and then
            // no source values are loaded.
            if (txtSource.SelectedItem != null)
            {
                RiskMgmtConditions.ShowSourceValues((DataRowView)txtSource.SelectedItem, oDBSettings, lstSourceValue, txtSourceValue);
            }
        }

        /// <summary>
        /// Puts the default conditions saved under Settings > Conditions into the rule fields, in
        /// the order RiskMgmtConditions.InitRiskOptions restores them: a source or an action
        /// before its values. A value that is not in its list stops the restore.
        /// </summary>
        private void LoadDefaultConditions()
        {
            // Without saved settings, or with no "Conditions" entry in them, the fields keep the
            // values just bound.
            if (oConditionSettingHT == null || !oConditionSettingHT.ContainsKey("Conditions"))
            {
                return;
            }

            ConditionSettings oConditions = (ConditionSettings)oConditionSettingHT["Conditions"];
            try
            {
                // Multi-select values are stored separated by '|', so "A|B" selects two items.
                if (oConditions.Parameter != string.Empty)
                {
                    foreach (string parameter in oConditions.Parameter.Split('|'))
                    {
                        txtParameter.SetSelected(valueListIndex(txtParameter, parameter), true);
                    }
                }

                txtSource.SelectedValue = oConditions.Source;

                if (oConditions.SourceParameters != string.Empty)
                {
                    foreach (string sourceParam in oConditions.SourceParameters.Split('|'))
                    {
                        txtSymbolType.SetSelected(valueListIndex(txtSymbolType, sourceParam), true);
                    }
                }

                // The source-value list is restored only while it is visible.
                if (oConditions.ListSourceValue != string.Empty && lstSourceValue.Visible)
                {
                    foreach (string sourceValue in oConditions.ListSourceValue.Split('|'))
                    {
                        lstSourceValue.SetSelected(valueListIndex(lstSourceValue, sourceValue), true);
                    }
                }
                txtSourceValue.Text = oConditions.TextSourceValue;

                txtOperator.SelectedValue = oConditions.Operator;
                txtValue.Text = oConditions.OperatorVal;
                txtSecondValue.Text = oConditions.OperatorValSec;

                txtAction.SelectedValue = oConditions.Action;
                // An action that takes free text has no stored value, and a null SelectedValue throws.
                if (oConditions.ActionVal != null)
                    txtActionValue.SelectedValue = oConditions.ActionVal;
                txtActionText.Text = oConditions.ActionText;

                txtOperator2.SelectedValue = oConditions.Operator2;
                txtValue2.Text = oConditions.OperatorVal2;
                txtSecondValue2.Text = oConditions.OperatorValSec2;

                txtAction2.SelectedValue = oConditions.Action2;
                if (oConditions.ActionVal2 != null)
                    txtActionVal2.SelectedValue = oConditions.ActionVal2;
                txtAction2Text.Text = oConditions.ActionText2;
            }
            catch
            {
            }
        }

        private void btnDuplicate_Click(object sender, EventArgs e)
        {
            // lastControl is non-null here because Duplicate is enabled only by ruleLabel_Click,
            // and rendering or deleting disables it again. The copy is made from the selected
            // rule's key, and the panels are rebuilt to show it.
            userRules.pasteUserRisk(Convert.ToInt32(lastControl.Tag));
            oSave.Enabled = true;
            UpdateStatus(DataStatus.Changed);
            RenderRules();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            // Runs the rules tab handler, then reloads the option lists and the saved defaults.
            tabRules_SelectedIndexChanged(sender, e);
            PopulateRuleOptions();
        }

        private void txtActionText_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtAction2Text_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtSymbolType_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
    }
}
