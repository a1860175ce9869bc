/*
 * Exercises the editor end to end through the Editor helper. Each test builds a form, drives it by
 * control and handler name, and checks the result in the panel labels, the rule tables, the
 * settings store, the alerts window or the config server's log. Saves are checked by reading them
 * back with Settings.GetSetting. Records sent to the config server are polled for in its log file.
 * Values built from DateTime.Now.Ticks keep each run from matching rows that earlier runs left
 * behind. Dialogs opened by handlers are driven by OnDialog, which must be set up before the click
 * that opens them.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RiskMgmtLogic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RiskMgmtEditor.Tests
{
    /// <summary>
    /// The editor's jobs against the running stand-ins, under Xvfb.
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// Walks up from the test binary's directory until a directory holding
        /// stubs/ConfigServer.log is found. If none exists, GetDirectoryName finally returns null
        /// and Path.Combine throws.
        /// </summary>
        private static string ConfigServerLog()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "ConfigServer.log")))
                dir = Path.GetDirectoryName(dir);
            // FileShare.ReadWrite lets the log be read while the writer still holds it open.
            using (StreamReader reader = new StreamReader(new FileStream(Path.Combine(dir, "stubs", "ConfigServer.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Polls up to 100 times with 100 ms sleeps, about 10 s in all. Messages are pumped on each
        /// pass so Windows Forms timers and handlers keep running. The last check gives the result
        /// whether the loop ended early or ran out.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            return condition();
        }

        private static T FieldOf<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Runs action on the dialog of type T once its modal loop shows it; the action closes it.
        /// </summary>
        private static void OnDialog<T>(Action<T> action) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, even inside a modal dialog's message
            // loop. The action therefore runs while the handler that opened the dialog is still
            // blocked.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                // Ticks before the dialog is visible just return. The timer is stopped before the
                // action, so the action runs only once.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                action(dialog);
            };
            timer.Start();
        }

        /// <summary>
        /// Takes flat triples of user, time and value, so six arguments give two rows. If the count
        /// is not a multiple of three, the last partial triple throws IndexOutOfRangeException.
        /// </summary>
        private static DataTable AlertBatch(params object[] userTimeValue)
        {
            DataTable batch = new DataTable();
            batch.Columns.Add("UserID");
            // Only AlertTime is typed. UserID and UserValue default to string columns.
            batch.Columns.Add("AlertTime", typeof(DateTime));
            batch.Columns.Add("UserValue");
            for (int i = 0; i < userTimeValue.Length; i += 3)
                batch.Rows.Add(userTimeValue[i], userTimeValue[i + 1], userTimeValue[i + 2]);
            return batch;
        }

        [Fact]
        public void SelectingATraderShowsItsRulesLevelsPermissionsAndOvernightFlag()
        {
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                // The expectations follow TRADER1's stored data: three parsed rules, the raw text
                // of one of them, a level label and a permission label, and the overnight flag
                // set. Nothing has changed yet, so the status is Current and Save is disabled.
                editor.Select("NYC/TRADER1");

                Assert.Equal(3, editor.Labels("pnlParsedRules").Length);
                Assert.Contains("CMP-SHARES-POS.E<>-99,99:SymbolTradingLevel:1", editor.Labels("pnlRawRules"));
                Assert.Contains("IBM - No Trading", editor.Labels("pnlParsedTradingLevels"));
                Assert.Contains("50000 - Blank Value Group", editor.Labels("pnlParsedTradingPermissions"));
                Assert.True(editor.Field<CheckBox>("checkOvernightReset").Checked);
                Assert.Equal("Current", editor.Field<StatusBarPanel>("statusPanel").Text);
                Assert.False(editor.Field<Button>("oSave").Enabled);
            }
        }

        [Fact]
        public void AddedRuleIsSavedToTheDatabaseAndSentToTheConfigServer()
        {
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                editor.Select("CHI/TRADER5");
                // The value comes from the clock. With Ticks % 100000 = 4321, the rule is
                // CMP-MPNLLOST.W15>=4321:TradingLevel:7. "CMP-MPNLLOST.W15>=" is 18 characters
                // long, so the substring from index 18 up to the first ':' is "4321".
                string rule = "CMP-MPNLLOST.W15>=" + DateTime.Now.Ticks % 100000 + ":TradingLevel:7";
                editor.EnterRule("MPNLLOST", "E", ">=", rule.Substring(18, rule.IndexOf(':') - 18), "TradingLevel", "7");
                // The expected rule carries no symbol type, so the type that EnterRule picked is
                // cleared. The extra source values come from txtSourceValue and the first
                // lstSourceValue entry.
                editor.Field<ListBox>("txtSymbolType").SelectedItems.Clear();
                TextBox window = editor.Field<TextBox>("txtSourceValue");
                Assert.True(window.Visible);
                window.Text = "15";
                editor.Field<ListBox>("lstSourceValue").SetSelected(0, true);
                // The id is read before Add so the test knows the key the new rule is saved under,
                // Risk|id.
                int id = editor.Field<UserRisks>("userRules").getNewRiskID();
                editor.Click("oAdd_Click");
                // An unsaved change shows as Changed, and Save turns it into Saved with the button
                // disabled again.
                Assert.Equal("Changed", editor.Field<StatusBarPanel>("statusPanel").Text);

                editor.Click("oSave_Click");

                Assert.Equal("Saved", editor.Field<StatusBarPanel>("statusPanel").Text);
                Assert.False(editor.Field<Button>("oSave").Enabled);
                Assert.Equal(rule, Settings.GetSetting("TRADER5", "Risk|" + id));
                // The config server's record is polled for because the log may be written after
                // Save returns. The record is trader|%U|trader|Risk|id|rule.
                Assert.True(WaitFor(() => ConfigServerLog().Contains("TRADER5|%U|TRADER5|Risk|" + id + "|" + rule)));
            }
        }

        [Fact]
        public void UpdatesDeletesAndDuplicatesARule()
        {
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                editor.Select("NYC/TRADER1");
                // Clicking a parsed rule's label loads it into the rule fields and changes the Add
                // button's text to Upd&ate. The value box then shows -500.
                Label first = editor.Field<Panel>("pnlParsedRules").Controls.OfType<Label>().First(l => l.Text.StartsWith("If mp&&l"));

                editor.Call("ruleLabel_Click", first, EventArgs.Empty);
                Assert.Equal("Upd&ate", editor.Field<Button>("oAdd").Text);
                Assert.Equal("-500", editor.Field<TextBox>("txtValue").Text);
                editor.Field<TextBox>("txtValue").Text = "-600";
                editor.Click("oAdd_Click");
                Assert.Contains(editor.ParsedRules(), r => r.Contains("less or equals -600"));

                // The label is looked up again after each change instead of reusing the earlier
                // reference.
                first = editor.Field<Panel>("pnlParsedRules").Controls.OfType<Label>().First(l => l.Text.Contains("-600"));
                editor.Call("ruleLabel_Click", first, EventArgs.Empty);
                editor.Click("btnDuplicate_Click");
                // Duplicating the -600 rule gives two such rules. Deleting one of them leaves
                // exactly one, and the unsaved change enables Save.
                Assert.Equal(2, editor.ParsedRules().Count(r => r.Contains("-600")));

                first = editor.Field<Panel>("pnlParsedRules").Controls.OfType<Label>().First(l => l.Text.Contains("-600"));
                editor.Call("ruleLabel_Click", first, EventArgs.Empty);
                editor.Click("oDelete_Click");
                Assert.Single(editor.ParsedRules(), r => r.Contains("-600"));
                Assert.True(editor.Field<Button>("oSave").Enabled);
            }
        }

        [Fact]
        public void SecondRuleIsAddedWithTheFirstAndItsControlsCollapse()
        {
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                editor.Select("NYC/TRADER1");
                TabControl rules = editor.Field<TabControl>("rulesTabControl");
                int top = rules.Top;
                // pictureBox_Click opens the second rule row and moves the rules tab control down
                // 130 pixels. Adding the pair of rules restores its old Top.
                editor.Click("pictureBox_Click");
                Assert.Equal(top + 130, rules.Top);

                // The first rule is MPNL <= -900 with TradingLevel 1. The second is > -100 with
                // TradingLevel 15. Their parsed texts read No Trading and All Trading Allowed.
                editor.EnterRule("MPNL", "E", "<=", "-900", "TradingLevel", "1");
                editor.Field<ComboBox>("txtOperator2").SelectedValue = ">";
                editor.Field<TextBox>("txtValue2").Text = "-100";
                editor.Field<ComboBox>("txtAction2").SelectedValue = "TradingLevel";
                editor.Field<ComboBox>("txtActionVal2").SelectedValue = "15";
                editor.Click("oAdd_Click");

                Assert.Contains(editor.ParsedRules(), r => r.Contains("less or equals -900 then set Trading Level to No Trading"));
                Assert.Contains(editor.ParsedRules(), r => r.Contains("greater than -100 then set Trading Level to All Trading Allowed"));
                Assert.Equal(top, rules.Top);
            }
        }

        [Fact]
        public void AddsATradingLevelValueAndATradingPermissionValueAndSavesThem()
        {
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                editor.Select("CHI/TRADER4");
                // A clock-derived symbol, such as S4321 for Ticks % 100000 = 4321, keeps the value
                // new on each run.
                string symbol = "S" + DateTime.Now.Ticks % 100000;
                editor.AddConditionValue(1, "SymbolTradingPermission", symbol, "7");
                editor.AddConditionValue(2, "MasterSymbolTradingPermission", symbol, "2");
                // The level label shows restriction 7 as Closing Orders Only. After Save, each
                // stored condition ends with the new *symbol:restriction pair.
                Assert.Contains(symbol + " - Closing Orders Only", editor.Labels("pnlParsedTradingLevels"));
                editor.Click("oSave_Click");

                Assert.EndsWith("*" + symbol + ":7", Settings.GetSetting("TRADER4", "SymbolTradingPermission"));
                Assert.EndsWith("*" + symbol + ":2", Settings.GetSetting("TRADER4", "MasterSymbolTradingPermission"));
            }
        }

        [Fact]
        public void LightModeAddsAShutOffAndATurnOnRule()
        {
            // Light mode sets rules through a rule list and shut-off and turn-on levels. MP&L
            // accepts both levels and yields two rules, one per level. Choosing Shares Traded
            // disables the turn-on box.
            using (Editor editor = new Editor(ApplicationInstanceMode.Light))
            {
                editor.Select("NYC/TRADER1");
                editor.Field<ComboBox>("cmbRulesLight").SelectedItem = "MP&L";
                Assert.True(editor.Field<TextBox>("txtTurnOnLevelLight").Enabled);
                editor.Field<TextBox>("txtShutOffLevelLight").Text = "-800";
                editor.Field<TextBox>("txtTurnOnLevelLight").Text = "-200";
                editor.Click("oAdd_Click");

                Assert.Contains(editor.ParsedRules(), r => r.Contains("less or equals -800 then set Trading Level to No Trading"));
                Assert.Contains(editor.ParsedRules(), r => r.Contains("greater than -200 then set Trading Level to All Trading Allowed"));

                editor.Field<ComboBox>("cmbRulesLight").SelectedItem = "Shares Traded";
                Assert.False(editor.Field<TextBox>("txtTurnOnLevelLight").Enabled);
            }
        }

        [Fact]
        public void ReloadDropsUnsavedChanges()
        {
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                editor.Select("NYC/TRADER1");
                // One of TRADER1's three rules is deleted, leaving two. Reload restores all three
                // from the database and clears the unsaved state.
                editor.Call("ruleLabel_Click", editor.Field<Panel>("pnlParsedRules").Controls.OfType<Label>().First(l => l.Text.Length > 0), EventArgs.Empty);
                editor.Click("oDelete_Click");
                Assert.Equal(2, editor.ParsedRules().Length);

                editor.Click("oReload_Click");

                Assert.Equal(3, editor.ParsedRules().Length);
                Assert.False(editor.Field<Button>("oSave").Enabled);
            }
        }

        [Fact]
        public void SelectingAnOfficeShowsItsOwnSettings()
        {
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                // An office node shows the office's own single rule and sets currOffice. The
                // overnight box is disabled there; the next test shows that the flag is stored per
                // trader.
                editor.Select("NYC");

                Assert.Equal(new[] { "If mp&&l (applies to equities/futures/options) less or equals -1000 then set Trading Level to No Trading" }, editor.ParsedRules());
                Assert.Equal("NYC", editor.Field<string>("currOffice"));
                Assert.False(editor.Field<CheckBox>("checkOvernightReset").Enabled);
            }
        }

        [Fact]
        public void OvernightResetFlagIsSavedForTheTrader()
        {
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                editor.Select("NYC/TRADER3");
                // The flag is written as soon as the box changes, with no Save: checked stores "1"
                // and unchecked stores "0".
                editor.Field<CheckBox>("checkOvernightReset").Checked = true;
                Assert.Equal("1", Settings.GetSetting("TRADER3", "OvernightReset"));
                editor.Field<CheckBox>("checkOvernightReset").Checked = false;
                Assert.Equal("0", Settings.GetSetting("TRADER3", "OvernightReset"));
            }
        }

        [Fact]
        public void AlertsWindowShowsAnInsertedAlert()
        {
            // The clock-derived value makes the alert text unique. With Ticks % 100000 = 4321 it
            // reads "MP&L <= -4321 -> TradingLevel:1".
            string alert = "MP&L <= -" + DateTime.Now.Ticks % 100000 + " -> TradingLevel:1";
            using (SqlConnection cn = new SqlConnection(DBConnection.getConnection(ConnectionType.ProductionDB)))
            {
                cn.Open();
                // Dated today after 06:00, where the alerts window starts reading.
                SqlCommand cm = new SqlCommand("INSERT INTO tblalerts VALUES ('TRADER3', @time, @alert)", cn);
                // Noon today.
                cm.Parameters.AddWithValue("@time", DateTime.Today.AddHours(12));
                cm.Parameters.AddWithValue("@alert", alert);
                cm.ExecuteNonQuery();
            }

            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                editor.Click("oRealAlerts_Click");
                // Controls.Find searches nested controls too. Indexing [0] throws if the list view
                // is not found.
                ListView alerts = (ListView)editor.Form.AlertsForm.Controls.Find("oLVAlerts", true)[0];

                // The window reads alerts on its own schedule, so the test polls. Each item keeps
                // the full alert text as its tooltip, the office in its first column and the
                // trader in its second.
                Assert.True(WaitFor(() => alerts.Items.Cast<ListViewItem>().Any(i => i.ToolTipText == alert)));
                ListViewItem item = alerts.Items.Cast<ListViewItem>().First(i => i.ToolTipText == alert);
                Assert.Equal("NYC", item.Text);
                Assert.Equal("TRADER3", item.SubItems[1].Text);
            }
        }

        [Fact]
        public void ClickingALevelOrPermissionWhoseValueHasACommaFillsItsFields()
        {
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                editor.Select("NYC/TRADER1");
                // Values containing a comma check that clicking a label gives the value and
                // restriction back intact.
                editor.AddConditionValue(1, "SymbolTradingPermission", "1,000", "7");
                Label level = editor.Field<Panel>("pnlParsedTradingLevels").Controls.OfType<Label>().First(l => l.Text == "1,000 - Closing Orders Only");
                // The value box is emptied first, so the assertion proves that the click filled it
                // in again.
                editor.Field<TextBox>("txtTradingLevelValue").Text = "";
                editor.Call("tradingLevelLabel_Click", level, EventArgs.Empty);
                Assert.Equal("1,000", editor.Field<TextBox>("txtTradingLevelValue").Text);
                Assert.Equal("Closing Orders Only", editor.Field<ComboBox>("cboTradingLevelRestriction").Text);

                editor.AddConditionValue(2, "MaximumOrderValue", "2,500", "0");
                Label permission = editor.Field<Panel>("pnlParsedTradingPermissions").Controls.OfType<Label>().First(l => l.Text == "2,500 - Blank Value Group");
                editor.Call("tradingPermissionLabel_Click", permission, EventArgs.Empty);
                Assert.Equal("2,500", editor.Field<TextBox>("txtTradingPermissionValue").Text);
            }
        }

        [Fact]
        public void CopyDialogKeepsTheOtherFilterWhenTheOfficeOrFirmChanges()
        {
            // The copy dialog is tested on its own, without the editor. authUser and currentTrader
            // are set before Show.
            using (oCopy copy = new oCopy())
            {
                copy.authUser = "ADMIN";
                copy.currentTrader = "TRADER1";
                copy.Show();
                ComboBox offices = FieldOf<ComboBox>(copy, "oOffices");
                ComboBox firms = FieldOf<ComboBox>(copy, "oFirm");

                offices.SelectedItem = "NYC";
                firms.SelectedItem = "FIRMA";
                // Choosing a firm must not reset the chosen office.
                Assert.Equal("NYC", offices.SelectedItem);

                offices.SelectedIndex = 0;
                // After the office moves to index 0, the target list holds TRADER2 and TRADER3 and
                // FIRMA is still chosen. TRADER1, the current trader, is not listed.
                Assert.Equal(new[] { "TRADER2", "TRADER3" }, copy.oTargetTraders.Items.Cast<string>());
                Assert.Equal("FIRMA", firms.SelectedItem);
            }
        }

        [Fact]
        public void RiskAlertOptionsShowTheFirstTypesStoredOptionsAndCancelKeepsThem()
        {
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                RiskMgmtAlerts alerts = (RiskMgmtAlerts)editor.Form.AlertsForm;
                AlertMessageOption stored = new AlertMessageOption(Color.Red, SystemFonts.DefaultFont, "", false, false, false, true);
                // The alert settings are replaced with a single entry, so the dialog's first type
                // shows these stored options. The test expects them to tick the pop-up box.
                alerts.oAlertSetting = new Hashtable { { "Alert", stored } };
                string firstType = null;
                bool popupShown = false;
                // The handler is queued before the click because oRiskSettings_Click blocks in the
                // dialog until the action presses Cancel.
                OnDialog<RiskMgmtAlertOptions>(dialog =>
                {
                    ListBox types = FieldOf<ListBox>(dialog, "oAlertTypes");
                    firstType = ((DataRowView)types.SelectedItem)["Parameter"].ToString();
                    popupShown = FieldOf<CheckBox>(dialog, "chkShowPopupWindow").Checked;
                    // Reset and a type switch change only the dialog's working state. After
                    // Cancel, the hashtable still holds the same object under its single key.
                    FieldOf<Button>(dialog, "oResetChanges").PerformClick();
                    types.SelectedIndex = 1;
                    FieldOf<Button>(dialog, "oCancel").PerformClick();
                });

                editor.Click("oRiskSettings_Click");

                Assert.Equal("Alert", firstType);
                Assert.True(popupShown);
                Assert.Same(stored, alerts.oAlertSetting["Alert"]);
                Assert.Single(alerts.oAlertSetting.Keys);
            }
        }

        [Fact]
        public void ConditionsDialogSavesNoListValuesForASourceWithoutThem()
        {
            // The Conditions.xml file next to the executable is deleted in finally, so later tests
            // start from defaults.
            string saved = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Conditions.xml");
            try
            {
                using (Editor editor = new Editor(ApplicationInstanceMode.Full))
                {
                    OnDialog<RiskMgmtConditions>(dialog =>
                    {
                        ComboBox source = FieldOf<ComboBox>(dialog, "oSource");
                        // A list value is picked under MPNLLOST, then the source switches to MPNL,
                        // which shows no list. The saved ListSourceValue must be empty, not the
                        // earlier pick.
                        source.SelectedValue = "MPNLLOST";
                        FieldOf<ListBox>(dialog, "lstSourceValue").SetSelected(0, true);
                        source.SelectedValue = "MPNL";
                        FieldOf<Button>(dialog, "btnOK").PerformClick();
                    });

                    editor.Click("conditionSettings_Click");

                    ConditionSettings conditions = (ConditionSettings)editor.Field<Hashtable>("oConditionSettingHT")["Conditions"];
                    Assert.Equal("MPNL", conditions.Source);
                    Assert.Equal("", conditions.ListSourceValue);
                }
            }
            finally
            {
                File.Delete(saved);
            }
        }

        [Fact]
        public void ResetRestoresTheDefaultRuleFieldsOfBothRulesWithFreeTextActions()
        {
            string saved = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Conditions.xml");
            try
            {
                using (Editor editor = new Editor(ApplicationInstanceMode.Full))
                {
                    OnDialog<RiskMgmtConditions>(dialog =>
                    {
                        // Sets the defaults for both rules' free-text actions and for the second
                        // rule's value. After a trader loads and the two boxes are cleared, Reset
                        // must restore all three values.
                        FieldOf<ComboBox>(dialog, "oAction").SelectedValue = "Alert";
                        FieldOf<TextBox>(dialog, "oActionText").Text = "hello";
                        FieldOf<TextBox>(dialog, "txtValue2").Text = "456";
                        FieldOf<ComboBox>(dialog, "oAction2").SelectedValue = "Alert";
                        FieldOf<TextBox>(dialog, "oActionText2").Text = "bye";
                        FieldOf<Button>(dialog, "btnOK").PerformClick();
                    });
                    editor.Click("conditionSettings_Click");
                    editor.Select("NYC/TRADER1");
                    editor.Field<TextBox>("txtActionText").Text = "";
                    editor.Field<TextBox>("txtValue2").Text = "";

                    editor.Click("btnReset_Click");

                    Assert.Equal("hello", editor.Field<TextBox>("txtActionText").Text);
                    Assert.Equal("456", editor.Field<TextBox>("txtValue2").Text);
                    Assert.Equal("bye", editor.Field<TextBox>("txtAction2Text").Text);
                }
            }
            finally
            {
                File.Delete(saved);
            }
        }

        [Fact]
        public void TwoAlertBatchesBeforeATimerTickAreBothShownOnce()
        {
            // One clock value gives three distinct texts. With n = 4321 they hold -4321, -14321
            // and -24321.
            long n = DateTime.Now.Ticks % 100000;
            string first = "MP&L <= -" + n + " -> TradingLevel:1", repeated = "MP&L <= -1" + n + " -> TradingLevel:1", second = "MP&L <= -2" + n + " -> TradingLevel:1";
            DateTime time = DateTime.Today.AddHours(12);
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                editor.Click("oRealAlerts_Click");
                RiskMgmtAlerts alerts = (RiskMgmtAlerts)editor.Form.AlertsForm;
                ListView list = FieldOf<ListView>(alerts, "oLVAlerts");

                // The retriever hands on its last alert again with the next batch.
                alerts.addAlerts(AlertBatch("TRADER1", time, first, "TRADER2", time.AddSeconds(5), repeated));
                // The second batch repeats the first batch's last row, and both batches arrive
                // before the window's timer shows them. Each text must still appear exactly once.
                alerts.addAlerts(AlertBatch("TRADER2", time.AddSeconds(5), repeated, "TRADER3", time.AddSeconds(8), second));

                Assert.True(WaitFor(() => list.Items.Cast<ListViewItem>().Any(i => i.ToolTipText == second)));
                Assert.Single(list.Items.Cast<ListViewItem>(), i => i.ToolTipText == first);
                Assert.Single(list.Items.Cast<ListViewItem>(), i => i.ToolTipText == repeated);
            }
        }

        [Fact]
        public void AlertWithALongActionOpensItsPopUpAndLeavesTheTrayTextAlone()
        {
            DateTime time = DateTime.Today.AddHours(13);
            using (Editor editor = new Editor(ApplicationInstanceMode.Full))
            {
                editor.Click("oRealAlerts_Click");
                RiskMgmtAlerts alerts = (RiskMgmtAlerts)editor.Form.AlertsForm;
                // SymbolTradingLevel options are set before the alerts arrive. The test expects
                // each of the two alerts to open its own pop-up.
                alerts.oAlertSetting["SymbolTradingLevel"] = new AlertMessageOption(Color.Black, SystemFonts.DefaultFont, "", true, false, false, true);
                NotifyIcon tray = FieldOf<NotifyIcon>(alerts, "oAlertNotify");

                alerts.addAlerts(AlertBatch("TRADER1", time, "Shares per Position > 5 -> SymbolTradingLevel:7",
                    "TRADER2", time.AddSeconds(1), "Shares per Position > 6 -> SymbolTradingLevel:1"));

                Assert.True(WaitFor(() => Application.OpenForms.OfType<frmAlertMessage>().Count() == 2));
                Assert.Contains(Application.OpenForms.OfType<frmAlertMessage>(), f => f.Message.Contains("Trader ID: TRADER1"));
                // NotifyIcon.Text has a length limit, and the test checks that the second alert's
                // text is not put into it.
                Assert.DoesNotContain("TRADER2", tray.Text);
                // ToList copies the list first, because disposing a form removes it from
                // Application.OpenForms during the loop.
                foreach (frmAlertMessage popUp in Application.OpenForms.OfType<frmAlertMessage>().ToList())
                    popUp.Dispose();
            }
        }
    }
}
