/*
 * Wraps a frmMain for UI tests. The constructor runs the program's start-up sequence, and the
 * helpers then reach the form's private controls, handlers and rule data through reflection. Every
 * helper that changes state calls Application.DoEvents, so the handlers fired by selection or text
 * changes have run before a test reads the results. Field and Call look names up on frmMain only,
 * so a renamed control or handler fails when the test runs, not when it compiles.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RiskMgmtEditor;
using RiskMgmtLogic;

namespace RiskMgmtEditor.Tests
{
    /// <summary>
    /// Drives frmMain as the program joins it: PerformInitializations, then Show (Form_Load).
    /// </summary>
    internal class Editor : IDisposable
    {
        public readonly frmMain Form = new frmMain();

        /// <summary>
        /// Mode and user are set before PerformInitializations, and PerformInitializations runs
        /// before Show, so Form_Load sees an initialized form. DoEvents lets the load finish before
        /// the constructor returns.
        /// </summary>
        public Editor(ApplicationInstanceMode mode)
        {
            Form.InstanceMode = mode;
            Form.AuthUser = "ADMIN";
            Form.PerformInitializations();
            Form.Show();
            Application.DoEvents();
        }

        public T Field<T>(string name)
        {
            // Throws NullReferenceException if no private instance field has that name, and
            // InvalidCastException if the field's value is not a T.
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Call(string name, params object[] args)
        {
            // Takes the first private instance method with a matching name and argument count.
            // Argument types are not compared, so two overloads with the same count cannot be told
            // apart.
            typeof(frmMain).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length)
                .Invoke(Form, args);
            Application.DoEvents();
        }

        public void Click(string handler)
        {
            // Event handlers take a sender and EventArgs, and the form itself is passed as the
            // sender.
            Call(handler, Form, EventArgs.Empty);
        }

        /// <summary>
        /// Selects a node of the trader tree: "NYC" or "NYC/TRADER1".
        /// </summary>
        public void Select(string path)
        {
            // The walk starts at the tree's first root node, and each path part is matched among
            // the current node's children. For "NYC/TRADER1", NYC is found under the root and
            // TRADER1 under NYC. A part with no match makes First throw.
            TreeNode node = Field<TreeView>("oTraderTree").Nodes[0];
            foreach (string part in path.Split('/'))
                node = node.Nodes.Cast<TreeNode>().First(n => n.Text == part);
            // Setting SelectedNode raises the tree's selection events, which the form handles to
            // show that node's settings. DoEvents lets those handlers finish.
            Field<TreeView>("oTraderTree").SelectedNode = node;
            Application.DoEvents();
        }

        public string[] Labels(string panel)
        {
            // Labels with empty text are dropped, so the counts in the tests cover only labels
            // that show something.
            return Field<Panel>(panel).Controls.OfType<Label>().Select(l => l.Text).Where(t => t.Length > 0).ToArray();
        }

        public string[] ParsedRules()
        {
            return Field<UserRisks>("userRules").RiskDS.Tables["RiskParsed"].Rows.Cast<DataRow>().Select(r => r["RiskValue"].ToString()).ToArray();
        }

        /// <summary>
        /// Fills the rule fields: source, symbol types, operator, value, action and its value.
        /// </summary>
        public void EnterRule(string source, string symbolType, string oper, string value, string action, string actionValue)
        {
            Field<ComboBox>("txtSource").SelectedValue = source;
            ListBox symbolTypes = Field<ListBox>("txtSymbolType");
            symbolTypes.SelectedItems.Clear();
            // Looks up the row whose Parameter column equals symbolType. An unknown type gives
            // index -1, and SetSelected then throws.
            symbolTypes.SetSelected(symbolTypes.Items.Cast<DataRowView>().ToList().FindIndex(r => r["Parameter"].ToString() == symbolType), true);
            Field<ComboBox>("txtOperator").SelectedValue = oper;
            Field<TextBox>("txtValue").Text = value;
            Field<ComboBox>("txtAction").SelectedValue = action;
            Field<ComboBox>("txtActionValue").SelectedValue = actionValue;
            Application.DoEvents();
        }

        /// <summary>
        /// Adds a value with its restriction to a trading level (tab 1) or trading permission
        /// (tab 2) condition.
        /// </summary>
        public void AddConditionValue(int tab, string condition, string value, string restriction)
        {
            // Control names are built from the kind. Tab 1 uses cboTradingLevels,
            // txtTradingLevelValue and cboTradingLevelRestriction; any other tab uses the
            // TradingPermission controls.
            string kind = tab == 1 ? "TradingLevel" : "TradingPermission";
            Field<TabControl>("oRiskTabs").SelectedIndex = tab;
            Field<ComboBox>("cbo" + kind + "s").SelectedValue = condition;
            // Lets the form react to the chosen condition before the value and restriction are
            // filled in.
            Application.DoEvents();
            Field<TextBox>("txt" + kind + "Value").Text = value;
            Field<ComboBox>("cbo" + kind + "Restriction").SelectedValue = restriction;
            Click("oAdd_Click");
        }

        /// <summary>
        /// Not Close: closing the editor exits the application.
        /// </summary>
        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
