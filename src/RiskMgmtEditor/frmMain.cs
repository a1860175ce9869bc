/*
 * A Windows Forms editor for per-trader risk rules, trading levels and trading permissions, run in
 * Full, Light or Alerts mode. Main reads the mode from the first argument and shows the login
 * dialog. PerformInitializations then loads the office/trader table and the alert settings, and
 * builds the alerts and overview forms, which share that table and the DBSettings object.
 * Form_Load adapts the layout to the mode, connects to each configured config server and fills the
 * office/trader tree. Selecting a node calls LoadUser, which renders the trader's settings and
 * starts a background comparison thread. The inProcess and _bDuringLoad flags mute event handlers
 * while code, not the user, changes controls.
 */
namespace RiskMgmtEditor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using RiskMgmtLogic;
    using System.Linq;

    public partial class frmMain : Form
    {
        /// <summary>
        /// Set by LoadUser while it rebinds the condition combo boxes, so that
        /// cboTradingLevels_SelectedIndexChanged ignores the selection changes that the binding
        /// raises.
        /// </summary>
        private bool inProcess = false;
        private string authUser;
        private string currUser;
        private string currOffice;
        private Thread oThread;
        private CompareSettings compareSettings;
        private Queue oChangesQueue;
        private DataTable tblOfficeTraders;
        private RiskMgmtAlerts frmAlerts;
        /// <summary>
        /// Config server connections keyed by their SocketKey. ConnectToConfigServers fills it, the
        /// connection event handlers look up the sender here, and frmMain_Closing stops every
        /// entry.
        /// </summary>
        private Dictionary<string, ConfigServerLogic> _csLogicMap = new Dictionary<string, ConfigServerLogic>();

        private void csLogic_OnError(string socketKey, string message)
        {
            ConfigServerLogic csLogic;
            if (_csLogicMap.TryGetValue(socketKey, out csLogic))
            {
            }
        }

        /// <summary>
        /// A disconnect stops the connection with false and restarts it only when Stop returns
        /// true. A key that is not in the map is ignored.
        /// </summary>
        private void csLogic_OnDisconnect(string socketKey)
        {
            ConfigServerLogic csLogic;
            if (_csLogicMap.TryGetValue(socketKey, out csLogic))
            {
                if (csLogic.Stop(false))
                    csLogic.Start();
            }
        }

        /// <summary>
        /// A critical error is handled the same way as a disconnect: stop with false, then start
        /// again only if Stop returned true.
        /// </summary>
        private void csLogic_OnCriticalError(string socketKey, string message)
        {
            ConfigServerLogic csLogic;
            if (_csLogicMap.TryGetValue(socketKey, out csLogic))
            {
                if (csLogic.Stop(false))
                    csLogic.Start();
            }
        }

        private DataStatus currStatus;
        private RiskMgmtOverview frmOverview;
        private Hashtable oAlertSettingHT;
        private Hashtable oConditionSettingHT;
        /// <summary>
        /// True while the second-rule controls are exposed. Only
        /// ExpandOrCollapseControlsForSecondRule flips it, and it moves rulesTabControl in step
        /// with the flag.
        /// </summary>
        private bool _IsSecondRuleDisplayed;
        /// <summary>
        /// True while code sets checkOvernightReset, so that checkOvernightReset_CheckedChanged
        /// does not write the OvernightReset setting for the current user.
        /// </summary>
        private bool _bDuringLoad;
        private int txtSymbolTypeSelCount;
        private DBSettings oDBSettings;
        private UserConditions userTradingLevels;
        private UserConditions userTradingPermissions;
        private UserRisks userRules;
        private DataSet oDS;
        private DataSet oRuleDS;
        /// <summary>
        /// Captured in the constructor on the thread that creates the form.
        /// </summary>
        private SynchronizationContext uiContext;
        private ApplicationInstanceMode _instanceMode;

        private IContainer components;
        private TabControl oRiskTabs;
        private TabPage tabRules;
        private TabPage tabTradingLevels;
        private Button oAdd;
        private Button oDelete;
        private Button oSave;
        private TextBox txtActionText;
        private Label oLabelAction;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private TextBox txtValue;
        private TreeView oTraderTree;
        private ComboBox cboTradingLevels;
        private ComboBox cboTradingLevelRestriction;
        private TextBox txtTradingLevelValue;
        private Control lastControl;
        private TabControl rulesTabControl;
        private TabPage oParsed;
        private TabPage oRaw;
        private Panel pnlParsedRules;
        private Panel pnlRawRules;
        private ComboBox txtActionValue;
        private ComboBox txtAction;
        private ComboBox txtOperator;
        private ComboBox txtSource;
        private TextBox txtTrader;
        private Label label11;
        private TabControl tradingLevelsTabControl;
        private TabPage tabParsedTradingLevels;
        private TabPage tabRawTradingLevels;
        private Panel pnlParsedTradingLevels;
        private Panel pnlRawTradingLevels;
        private ListBox txtParameter;
        private ListBox txtSymbolType;
        private Button oReload;
        private Button oCopyButton;
        private Button oTimeButton;
        private TextBox txtSourceValue;
        private MainMenu menu;
        private MenuItem mnuQuit;
        private MenuItem oRealAlerts;
        private MenuItem menuItem4;
        private MenuItem menuItem2;
        private MenuItem oRiskSettings;
        private Button btnDuplicate;
        private MenuItem menuItem3;
        private MenuItem oErrorScan;
        private StatusBarPanel statusPanel;
        private StatusBarPanel helpPanel;
        private StatusBar oCurrentStatus;
        private TextBox txtSecondValue;
        private Label lblSecondValue;
        private Label label9;
        private Label label8;
        private Label label12;
        private Label label17;
        private Label lblSecondValue2;
        private TextBox txtSecondValue2;
        private TextBox txtValue2;
        private ComboBox txtActionVal2;
        private Label label13;
        private ComboBox txtAction2;
        private Label label14;
        private ComboBox txtOperator2;
        private Label label15;
        private Label label16;
        private TextBox txtAction2Text;
        private PictureBox pictureBox;
        private CheckBox checkOvernightReset;
        private MenuItem menuItem5;
        private TabPage tabSettings;
        private TabPage tabTradingPermissions;
        private Label label7;
        private Label label10;
        private Label label18;
        private TabControl tradingPermissionsTabControl;
        private TabPage tabParsedTradingPermissions;
        private Panel pnlParsedTradingPermissions;
        private TabPage tabRawTradingPermissions;
        private Panel pnlRawTradingPermissions;
        private ComboBox cboTradingPermissionRestriction;
        private TextBox txtTradingPermissionValue;
        private ComboBox cboTradingPermissions;
        private System.Windows.Forms.Timer statusTimer;
        private MenuItem mnuOverview;
        private ListBox lstSourceValue;
        private TabControl oRiskTabsLight;
        private TabPage tabRulesLight;
        private TabPage tabTradingLevelsLight;
        private MainMenu menuLight;
        private MenuItem menuItem1;
        private MenuItem oRealAlertsLight;
        private MenuItem menuItem8;
        private ComboBox cmbRulesLight;
        private Label label19;
        private TextBox txtShutOffLevelLight;
        private Label label20;
        private TextBox txtTurnOnLevelLight;
        private Label label21;
        private Label label22;
        private ComboBox cboTradingLevelRestrictionLight;
        private TabPage tabSettingsLight;
        private TabPage tabTradingPermissionsLight;
        private Label label23;
        private ComboBox cboTradingPermissionRestrictionLight;
        private Label label24;
        private TextBox txtTradingPermissionValueLight;
        private Button btnReset;
        private ComboBox cboTradingPermissionsLight;
        private Label label25;

        /// <summary>
        /// The name returned by the login dialog. PerformInitializations passes it to
        /// retrieveValidOfficeTraders, so it must be set before that call.
        /// </summary>
        public string AuthUser
        {
            get { return authUser; }
            set { authUser = value; }
        }

        /// <summary>
        /// FullVers, LightVers and AlertsVers each compare InstanceMode against one mode, so at
        /// most one of them is true.
        /// </summary>
        public Boolean FullVers
        {
            get { return (_instanceMode == ApplicationInstanceMode.Full); }
        }

        public Boolean LightVers
        {
            get { return (_instanceMode == ApplicationInstanceMode.Light); }
        }

        public Boolean AlertsVers
        {
            get { return (_instanceMode == ApplicationInstanceMode.Alerts); }
        }

        /// <summary>
        /// Null until PerformInitializations creates the alerts form.
        /// </summary>
        public Form AlertsForm
        {
            get { return frmAlerts; }
        }


        public ApplicationInstanceMode InstanceMode
        {
            get { return _instanceMode; }
            set { _instanceMode = value; }
        }

        /// <summary>
        /// The number of pixels rulesTabControl moves down and shrinks by when the second rule is
        /// shown.
        /// </summary>
        private int _secondRuleYOffset = 130;

        private List<string> riskSourcesLight = new List<string>(new string[] { "MPNL", "OPENPOSITIONS", "SHARES-POS", "SHARESTRADED", "DVALUE-POS", "MPNL-POS", "VALUE-POS" });
        private List<string> tradingLevelsLight = new List<string>(new string[] { "TradingPermission", "SymbolTradingPermission"});
        private List<string> tradingPermissionsLight = new List<string>(new string[] { "MasterTradingPermission", "MasterSymbolTradingPermission", "MasterUnderlyerTradingPermission", "MaximumOrderValue", "MaximumPositionValue", "MaximumPositionSize" });
        private List<string> tradingPermissionsRestrictionsLight = new List<string>(new string[] { "All Trading Allowed", "Closing Orders Only", "No New Positions", "Blank Value Group" });

        /// <summary>
        /// The synchronization context is read after InitializeComponent. Creating the controls
        /// installs the Windows Forms context on this thread.
        /// </summary>
        public frmMain()
        {
            this.InitializeComponent();
            this.uiContext = SynchronizationContext.Current;
        }
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Only the first argument is examined, with exact, case-sensitive matches. For
            // example, "/L" selects Light, while "/l", "/X" or no argument leave Full.
            ApplicationInstanceMode mode = ApplicationInstanceMode.Full;
            if (args.Length >= 1 && (args[0] == "/F"))
                mode = ApplicationInstanceMode.Full;
            if (args.Length >= 1 && (args[0] == "/L"))
                mode = ApplicationInstanceMode.Light;
            if (args.Length >= 1 && (args[0] == "/A"))
                mode = ApplicationInstanceMode.Alerts;

            // The login dialog receives the mode. Its User and DialogResult are read before it is
            // disposed.
            oLogin login = new oLogin(mode);
            login.ShowDialog();          

            string user = login.User;            
            DialogResult rslt = login.DialogResult;
            login.Dispose();
            // Any result other than OK ends the program without showing a window.
            if (rslt == DialogResult.OK)
            {
                frmMain mainForm = new frmMain();
                mainForm.InstanceMode = mode;
                mainForm.AuthUser = user;          
                // PerformInitializations must run before Application.Run, because in Alerts mode
                // AlertsForm is the alerts form created there, and it becomes the message-loop
                // form while frmMain is never shown through Run. When it fails there is nothing to
                // run.
                if (!mainForm.PerformInitializations())
                {
                    return;
                }
                // In Alerts mode the message loop belongs to the alerts form, and closing it ends
                // the program. frmMain stays hidden until ShowTrader calls Show on it.
                if (mode == ApplicationInstanceMode.Alerts)
                {
                    System.Windows.Forms.Application.Run(mainForm.AlertsForm);
                }
                else
                {
                    Application.Run(mainForm);
                } // if (mode == ApplicationInstanceMode.Alerts)
            }
        }


        private void Form_Load(object sender, EventArgs e)
        {
            try
            {
                // Alerts mode turns the editor into a read-only viewer: no icon, no taskbar entry,
                // no menu, and the window is 60 pixels shorter.
                if (this.AlertsVers)
                {
                    this.ShowIcon = false;
                    this.ShowInTaskbar = false;
                    Size objSize = this.Size;
                    objSize.Height = objSize.Height - 60;
                    this.Size = objSize;
                    this.Menu = null;

                    // On each of the three tabs, every control except the tab control holding the
                    // parsed and raw views is hidden. Reading Handle creates a control's window
                    // handle if it has none yet.
                    if (this.HasChildren)
                    {
                        // Hide all other controls except for the wanted ones
                        foreach (Control ctrl in this.tabRules.Controls)
                        {
                            if (ctrl.Handle != this.rulesTabControl.Handle)
                                ctrl.Visible = false;
                        }
                        foreach (Control ctrl in this.tabTradingLevels.Controls)
                        {
                            if (ctrl.Handle != this.tradingLevelsTabControl.Handle)
                                ctrl.Visible = false;
                        }

                        foreach (Control ctrl in this.tabTradingPermissions.Controls)
                        {
                            if (ctrl.Handle != this.tradingPermissionsTabControl.Handle)
                                ctrl.Visible = false;
                        }
                    }
                    this.oAdd.Visible = false;
                    this.oDelete.Visible = false;
                    this.btnDuplicate.Visible = false;
                    this.oSave.Visible = false;
                    this.oReload.Visible = false;
                    this.oCopyButton.Visible = false;
                    this.btnReset.Visible = false;

                    // Setting Height to the old Bottom and Y to 0 stretches the tab control up to
                    // the top while its bottom edge stays put. For example, Y 40 and Height 300
                    // give Bottom 340, which becomes Y 0 and Height 340.
                    Rectangle rulesBounds = this.rulesTabControl.Bounds;
                    rulesBounds.Height = rulesBounds.Bottom;
                    rulesBounds.Y = 0;
                    this.rulesTabControl.Bounds = rulesBounds;

                    Rectangle tradingLevelsBounds = this.tradingLevelsTabControl.Bounds;
                    tradingLevelsBounds.Height = tradingLevelsBounds.Bottom;
                    tradingLevelsBounds.Y = 0;
                    this.tradingLevelsTabControl.Bounds = tradingLevelsBounds;

                    Rectangle tradingPermissionsBounds = this.tradingPermissionsTabControl.Bounds;
                    tradingPermissionsBounds.Height = tradingPermissionsBounds.Bottom;
                    tradingPermissionsBounds.Y = 0;
                    this.tradingPermissionsTabControl.Bounds = tradingPermissionsBounds;
                }
                // Light mode reuses the Full-mode tab controls. Adding them to the Light tab pages
                // moves them there. Their raw pages are removed, so only the parsed views remain.
                if (this.LightVers)
                {
                    this.Text += "Light";
                    this.Menu = this.menuLight;
                    this.oRiskTabs.Visible = false;
                    this.oRiskTabsLight.Visible = true;

                    // rules
                    this.tabRulesLight.Controls.Add(this.rulesTabControl);
                    this.rulesTabControl.Location = new Point(6, 102);
                    this.rulesTabControl.Height = 469;
                    this.rulesTabControl.TabPages.Remove(oRaw);
                    this.cmbRulesLight.SelectedIndex = 0;

                    // tradingLevels                                       
                    this.tabTradingLevelsLight.Controls.Add(this.tradingLevelsTabControl);
                    this.tradingLevelsTabControl.Location = new Point(6, 37);
                    this.tradingLevelsTabControl.Height = 534;
                    this.tradingLevelsTabControl.TabPages.Remove(tabRawTradingLevels);

                    // trading permissions
                    this.tabTradingPermissionsLight.Controls.Add(this.tradingPermissionsTabControl);
                    this.tradingPermissionsTabControl.Location = new Point(6, 100);
                    this.tradingPermissionsTabControl.Height = 469;
                    this.tradingPermissionsTabControl.TabPages.Remove(tabRawTradingPermissions);
                    // settings
                    this.tabSettingsLight.Controls.Add(this.checkOvernightReset);

                    this.btnDuplicate.Visible = false;
                    this.btnReset.Visible = false;
                    this.oCopyButton.Visible = false;
                    // The Reload button takes Save's position, and Save takes the position of the
                    // hidden Duplicate button.
                    this.oReload.Location = this.oSave.Location;
                    this.oSave.Location = this.btnDuplicate.Location;                    
                }
                // These calls run after the layout changes. An exception from any of them,
                // including from the tree fill, lands in the catch below and ends the application.
                this.ConnectToConfigServers();
                PopulateRuleOptions();
                LoadOfficesTradersTree();
            }
            catch
            {
                MessageBox.Show("Fatal database error. Cannot proceed.", "Database error"
                    , MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return;
            }
        }

        private void ConnectToConfigServers()
        {
            // Servers are separated by '|', and empty entries are dropped. For example, "a||b|"
            // yields two servers.
            string[] servers = Settings.GetConfigServers().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach(string csServer in servers)
            {
                // Handlers are attached before Start, so events raised once the connection starts
                // reach this form. Dictionary.Add throws on a repeated SocketKey, and Form_Load
                // reports that as the fatal error.
                ConfigServerLogic csLogic = new ConfigServerLogic(csServer, Constants.ConfigServerAdminPort);
                csLogic.OnCriticalError += csLogic_OnCriticalError;
                csLogic.OnDisconnect += csLogic_OnDisconnect;
                csLogic.OnError += csLogic_OnError;
                _csLogicMap.Add(csLogic.SocketKey, csLogic);
                csLogic.Start();
            }
        }

        /// <summary>
        /// This loads office traders and settings and creates the alerts and overview forms that
        /// share the same DBSettings and traders table. A failure shows the fatal error and returns
        /// false, so Main ends before Application.Run.
        /// </summary>
        public bool PerformInitializations()
        {
            try
            {
                // All data access in this form and in the alerts and overview forms goes through
                // this one ReplicateDB DBSettings instance.
                oDBSettings = new DBSettings(ConnectionType.ReplicateDB);
                // The office/trader table is limited to what authUser may see. The same table
                // object feeds the tree, the alerts form and the overview form.
                tblOfficeTraders = oDBSettings.retrieveValidOfficeTraders(authUser);

                bool showPopups;
                // showPopups from loadAlertSettings decides whether the show-popups checkbox on the
                // alerts form is visible.
                oAlertSettingHT = loadAlertSettings(out showPopups);
                // oConditionSettingHT is empty when Conditions.xml does not exist.
                oConditionSettingHT = loadConditionSettings();

                // The alerts form gets the shared DB object, the traders table and the alert
                // settings. Its OnMessage event goes to ShowTrader, so a message from it selects
                // that trader in this editor.
                frmAlerts = new RiskMgmtAlerts();
                frmAlerts.oDB = oDBSettings;
                frmAlerts.OnMessage += new RiskMgmtAlerts.Message(ShowTrader);
                frmAlerts.oOfficeTraders = tblOfficeTraders;
                frmAlerts.oAlertSetting = oAlertSettingHT;
                frmAlerts.InstanceMode = InstanceMode;
                frmAlerts.Editor = this;
                frmAlerts.chkShowPopups.Visible = showPopups;

                // The overview form's OnMessage event is wired to ShowTrader in the same way as
                // the alerts form's.
                frmOverview = new RiskMgmtOverview();
                frmOverview.OnMessage += new RiskMgmtOverview.Message(ShowTrader);
                frmOverview.oOfficesTable = tblOfficeTraders;
                frmOverview.oDBSettings = oDBSettings;

                oCurrentStatus.ShowPanels = true;

                oChangesQueue = new Queue();
                return true;
            }
            catch
            {
                // Application.Exit runs before any message loop has started. Main sees false and
                // returns without calling Application.Run.
                MessageBox.Show("Fatal database error. Cannot proceed.", "Database error"
                    , MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return false;
            }
        }

        private void oTraderTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The node Tag set in LoadOfficesTradersTree picks the case: "R" for the root, "T" for
            // a trader, "O" for an office. Any other tag only reloads the default conditions.
            switch (Convert.ToString(e.Node.Tag))
            {
                case "R":   // root
                    // The checkbox is cleared under _bDuringLoad, so the previous user's
                    // OvernightReset setting is not overwritten.
                    this._bDuringLoad = true;
                    checkOvernightReset.Checked = false;
                    this.checkOvernightResetEnabled = false;
                    this._bDuringLoad = false;

                    this.txtTrader.Text = "";
                    this.oRiskTabs.Enabled = false;
                    this.oRiskTabsLight.Enabled = false;
                    this.oCopyButton.Enabled = false;
                    this.oAdd.Enabled = false;
                    this.oAdd.Text = "&Add";
                    this.oDelete.Enabled = false;
                    this.oReload.Enabled = false;
                    this.oSave.Enabled = false;
                    this.pictureBoxVisible = false;

                    // Collapsing here means the next trader starts with the second rule hidden.
                    if (_IsSecondRuleDisplayed)
                    {
                        ExpandOrCollapseControlsForSecondRule();
                    }
                    break;

                case "T":   // traders
                    this._bDuringLoad = true;
                    checkOvernightReset.Checked = false;
                    this.checkOvernightResetEnabled = true;
                    this._bDuringLoad = false;

                    // Trader names are upper-cased here as in the tree, so the Settings and
                    // database keys match the displayed text.
                    this.txtTrader.Text = e.Node.Text.ToUpper();
                    this.LoadUser(e.Node.Text.ToUpper(), true);
                    this.pictureBoxVisible = true;
                    break;

                case "O":   // offices
                    this._bDuringLoad = true;
                    checkOvernightReset.Checked = false;
                    this.checkOvernightResetEnabled = false;
                    this._bDuringLoad = false;

                    this.txtTrader.Text = "";
                    // An office is loaded through LoadUser under its own name, like a trader. The
                    // overnight checkbox stays disabled for offices.
                    e.Node.Expand(); loadOffice(e.Node.Text);
                    this.pictureBoxVisible = true;
                    break;
            }

            // Runs for every node type, after the selected user has been loaded.
            this.LoadDefaultConditions();
        }

        private void oRiskTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // lastControl is the highlighted parsed-view entry. Its colours are reset so that no
            // highlight carries over to another page.
            if (lastControl != null)
            {
                lastControl.ForeColor = Color.Black;
                lastControl.BackColor = Color.White;
                lastControl = null;
            }
            TabControl visibleRiskTabs = oRiskTabs;
            // In Light mode the visible tab control is oRiskTabsLight, and its pages map to the
            // same three indexes.
            if (_instanceMode == ApplicationInstanceMode.Light)
            {
                visibleRiskTabs = oRiskTabsLight;
            }
            switch (visibleRiskTabs.SelectedIndex)
            {
                // Page 0 holds the rules, page 1 the trading levels and page 2 the trading
                // permissions. Only the rules page starts with Add enabled. On the other pages a
                // condition must be picked first.
                case 0:
                    oTraderTree.BringToFront();
                    oAdd.Text = "&Add";
                    oAdd.Enabled=true;
                    oDelete.Enabled = false;

                    if (_instanceMode == ApplicationInstanceMode.Light)
                    {
                        txtShutOffLevelLight.Enabled = true;
                        // Both Light level boxes are cleared at once by the chained assignment.
                        txtTurnOnLevelLight.Text = txtShutOffLevelLight.Text = string.Empty;

                        cmbRulesLight.Enabled = true;
                        cmbRulesLight.SelectedIndex = 0;
                    }
                    break;
                case 1:
                    oTraderTree.BringToFront();
                    switch (this._instanceMode)
                    {
                        case ApplicationInstanceMode.Full: oAdd.Text = "&Add"; oAdd.Enabled = false; break;
                        // In Light mode the button on the trading levels page reads "Update", with
                        // "a" as its mnemonic.
                        case ApplicationInstanceMode.Light: oAdd.Text = "Upd&ate"; oAdd.Enabled = false;
                            this.cboTradingLevelRestrictionLight.SelectedIndex = 0; break;
                    }                    
                    oDelete.Enabled = false;
                    btnDuplicate.Enabled = false;
                    break;
                case 2:
                    oTraderTree.BringToFront();
                    oAdd.Text = "&Add";
                    oAdd.Enabled = false;
                    if (_instanceMode == ApplicationInstanceMode.Light)
                    {
                        this.cboTradingPermissionsLight.Enabled = true;

                        this.cboTradingPermissionsLight.SelectedIndex = 0;
                        this.cboTradingPermissionRestrictionLight.SelectedIndex = 0;
                        this.cboTradingPermissionRestrictionLight.Enabled = true;
                    }                    
                    oDelete.Enabled = false;
                    btnDuplicate.Enabled = false;
                    break;
            }
        }

        private void cboTradingLevels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes raised while LoadUser rebinds the combo box are ignored.
            if (!inProcess)
            {
                // Items are DataRowViews from GetConditions, with Parameter and RiskDescription
                // columns.
                DataRowView orow = (DataRowView)((ComboBox)sender).SelectedItem;

                // oDS holds the value and permission tables of the chosen condition. The
                // restriction combo box binds to its Permission table below.
                oDS = oDBSettings.GetConditionValues((string)orow.Row["Parameter"]);

                DataRow[] rows = userTradingLevels.oDS.Tables["ConditionTable"].Select("ConditionName='" + (string)orow.Row["Parameter"] + "'");
                // The trader has no row for this condition, so the user is asked whether to create
                // one. The shape of oDS then picks one of three creation modes.
                if (rows.GetLength(0) == 0)
                {
                    DialogResult dr = MessageBox.Show((string)orow.Row["RiskDescription"] + " does not exist. Would you like to create it?"
                        , "Create new trading level", MessageBoxButtons.YesNo, MessageBoxIcon.Question ,MessageBoxDefaultButton.Button1);
                                        
                    if (dr == DialogResult.Yes)
                    {
                        // When the condition has predefined values, only a restriction is chosen:
                        // the value box stays disabled, and Save is enabled at once.
                        if (oDS.Tables.Contains("Values") && oDS.Tables["Values"].Rows.Count > 0)
                        {
                            userTradingLevels.AddTradingCondition((string)orow.Row["Parameter"]);
                            this.oSave.Enabled = true;
                            this.txtTradingLevelValue.Text = "";
                            this.txtTradingLevelValue.Enabled = false;
                            this.oTimeButton.Enabled = false;
                            this.cboTradingLevelRestriction.DataSource = oDS.Tables["Permission"];
                            this.cboTradingLevelRestriction.DisplayMember = "RiskDescription";
                            this.cboTradingLevelRestriction.ValueMember = "Parameter";
                            this.cboTradingLevelRestriction.Enabled = true;
                            this.oAdd.Enabled = false;
                            RenderTradingLevels();
                        }

                        // An empty Values table means a free value: the value box and the time
                        // button are enabled, and Add commits the entry.
                        if (oDS.Tables.Contains("Values") && oDS.Tables["Values"].Rows.Count == 0)
                        {
                            userTradingLevels.CreateTradingCondition((string)orow.Row["Parameter"], true);
                            this.txtTradingLevelValue.Enabled = true;
                            this.oTimeButton.Enabled = true;
                            this.txtTradingLevelValue.Text = "";
                            this.cboTradingLevelRestriction.DataSource = oDS.Tables["Permission"];
                            this.cboTradingLevelRestriction.DisplayMember = "RiskDescription";
                            this.cboTradingLevelRestriction.ValueMember = "Parameter";
                            this.cboTradingLevelRestriction.Enabled = true;
                            this.oAdd.Text = "&Add";
                            this.oAdd.Enabled = true;
                            oDelete.Enabled = false;
                        }

                        // Without a Values table, the new condition gets an empty value, and the
                        // Parameter of the last Permission row becomes its initial restriction.
                        if (!oDS.Tables.Contains("Values"))
                        {
                            int i = userTradingLevels.CreateTradingCondition((string)orow.Row["Parameter"], false);
                            userTradingLevels.AddTradingConditionValue(i, ""
                                , oDS.Tables["Permission"].Rows[oDS.Tables["Permission"].Rows.Count - 1]["Parameter"].ToString()
                                , null);
                            this.txtTradingLevelValue.Enabled = false;
                            this.oTimeButton.Enabled = false;
                            this.txtTradingLevelValue.Text = "";
                            this.cboTradingLevelRestriction.DataSource = oDS.Tables["Permission"];
                            this.cboTradingLevelRestriction.DisplayMember = "RiskDescription";
                            this.cboTradingLevelRestriction.ValueMember = "Parameter";
                            this.cboTradingLevelRestriction.Enabled = true;
                            this.oAdd.Enabled = false;
                            RenderTradingLevels();
                        }
                    }
                    else
                    {
                        oAdd.Text = "&Add";
                        oAdd.Enabled = false;
                        this.txtTradingLevelValue.Enabled = false;
                        this.oTimeButton.Enabled = false;
                        this.txtTradingLevelValue.Text = "";
                        oDelete.Enabled = false;
                    }
                    return;
                }

                // A ConditionValue of "EMPTY" marks a condition that exists but has no value yet.
                // It is treated like a new free-value entry, with Add enabled and Delete disabled.
                if (rows[0]["ConditionValue"].ToString() == "EMPTY")
                {
                    oAdd.Text = "&Add";
                    oAdd.Enabled = true;
                    this.oDelete.Enabled = false;
                    this.txtTradingLevelValue.Enabled = true;
                    this.oTimeButton.Enabled = true;
                    this.txtTradingLevelValue.Text = "";
                    this.cboTradingLevelRestriction.DataSource = oDS.Tables["Permission"];
                    this.cboTradingLevelRestriction.DisplayMember = "RiskDescription";
                    this.cboTradingLevelRestriction.ValueMember = "Parameter";
                    return;
                }

                // trading level exists

                this.cboTradingLevelRestriction.DataSource = this.oDS.Tables["Permission"];
                this.cboTradingLevelRestriction.DisplayMember = "RiskDescription";
                this.cboTradingLevelRestriction.ValueMember = "Parameter";

                // For an existing level, the three shapes of oDS set the buttons. With predefined
                // values, neither Add nor Delete is enabled. With an empty Values table, both are
                // enabled. Without a Values table, neither is.
                if (this.oDS.Tables.Contains("Values") && this.oDS.Tables["Values"].Rows.Count > 0)
                {
                    oDelete.Enabled = false;
                    this.oAdd.Text = "&Add";
                    this.oAdd.Enabled = false;
                }

                if (this.oDS.Tables.Contains("Values") && this.oDS.Tables["Values"].Rows.Count == 0)
                {
                    this.oAdd.Text = "&Add";
                    this.oAdd.Enabled = true;
                    this.oDelete.Enabled = true;
                }

                if (!this.oDS.Tables.Contains("Values"))
                {
                    oAdd.Text = "&Add";
                    this.oAdd.Enabled = false;
                    this.oDelete.Enabled = false;
                }

                // restore previous focus
                Control c = GetControlFocus(pnlParsedTradingLevels, orow.Row["RiskDescription"].ToString());
                if (c != null)
                {
                    tradingLevelLabel_Click(c, null);
                    c.Select();
                }

            }
        }
    

        #region Second rule and visibility
        /// <summary>
        /// Write-only shortcuts that forward to the Visible or Enabled property of one control.
        /// </summary>
        private bool lblSecondValueVisible { set { lblSecondValue.Visible = value; } }
        private bool txtSecondValueVisible { set { txtSecondValue.Visible = value; } }
        private bool lblSecondValue2Visible { set { lblSecondValue2.Visible = value; } }
        private bool txtSecondValue2Visible { set { txtSecondValue2.Visible = value; } }
        private bool pictureBoxVisible { set { pictureBox.Visible = value; } }
        private bool checkOvernightResetEnabled { set { checkOvernightReset.Enabled = value; } }

        /// <summary>
        /// The second-rule controls lie under rulesTabControl: expanding moves it down by
        /// _secondRuleYOffset and shortens it by as much, collapsing puts it back.
        /// </summary>
        private void ExpandOrCollapseControlsForSecondRule()
        {
            // The flag flips first, so the offset's sign follows the new state. For example, Top
            // 120 and Height 450 become Top 250 and Height 320 when expanding, and a second call
            // restores them.
            _IsSecondRuleDisplayed = !_IsSecondRuleDisplayed;
            int offset = _IsSecondRuleDisplayed ? _secondRuleYOffset : -_secondRuleYOffset;
            rulesTabControl.Top += offset;
            rulesTabControl.Height -= offset;
        }

        private void pictureBox_Click(object sender, EventArgs e)
        {
            ExpandOrCollapseControlsForSecondRule();
        }
        #endregion

        #region Loading
        /// <summary>
        /// A root "Offices" node, a node per office and under it each of its traders once.
        /// </summary>
        private void LoadOfficesTradersTree()
        {
            // Tracks each office's ID and the traders already added under it, across all rows.
            Dictionary<string, OfficeData> offices = new Dictionary<string, OfficeData>();
            // BeginUpdate and EndUpdate hold back redrawing while the tree is rebuilt.
            oTraderTree.BeginUpdate();
            oTraderTree.Nodes.Clear();
            TreeNode root = new TreeNode("Offices");
            root.Tag = "R";
            oTraderTree.Nodes.Add(root);

            DataView oView = new DataView(tblOfficeTraders);
            // Sorting by office and then trader gives the tree its alphabetical order.
            oView.Sort = "GroupBelongsTo ASC, Trader ASC";
            foreach (DataRowView oRow in oView)
            {
                string office = oRow["GroupBelongsTo"].ToString();
                // Trader names are trimmed and upper-cased before the duplicate check, so "abc "
                // and "ABC" become one node.
                string trader = oRow["Trader"].ToString().Trim().ToUpper();
                OfficeData officeData;
                if (!offices.TryGetValue(office, out officeData))
                {
                    // A null OfficeID makes Convert.ToInt32 throw, which surfaces as the fatal
                    // database error in Form_Load.
                    officeData = new OfficeData(Convert.ToInt32(oRow["OfficeID"]));
                    offices.Add(office, officeData);
                    TreeNode officeNode = new TreeNode(office);
                    // Setting Name lets root.Nodes[office] find this node by key below.
                    officeNode.Name = office;
                    officeNode.Tag = "O";
                    root.Nodes.Add(officeNode);
                }
                if (!officeData.HasTrader(trader))
                {
                    officeData.AddTrader(trader);
                    TreeNode traderNode = new TreeNode(trader);
                    traderNode.Tag = "T";
                    root.Nodes[office].Nodes.Add(traderNode);
                }
            }
            root.Expand();
            oTraderTree.EndUpdate();
        }

        /// <summary>
        /// Loads the rules, trading levels and trading permissions of a trader (or of an office,
        /// whose settings carry the office name), renders them and starts the outdated watch.
        /// newSelection is true when another trader is selected: the tabs go back to their first
        /// page. When the database cannot be read, the error is shown and the loaded trader stays.
        /// </summary>
        private void LoadUser(string trader, bool newSelection)
        {
            UserRisks rules;
            UserConditions tradingLevels, tradingPermissions;
            try
            {
                // All three objects are built before any field changes. A failure therefore leaves
                // the previously loaded trader intact.
                rules = new UserRisks(trader, oDBSettings);
                tradingLevels = new UserConditions(trader, Constants.TradingLevelsGroupID, Constants.DefaultTradingLevelCondition, oDBSettings);
                tradingPermissions = new UserConditions(trader, Constants.TradingPermissionsGroupID, Constants.DefaultTradingPermissionCondition, oDBSettings);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to load " + trader + ". " + ex.Message, "Database error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            currUser = trader;
            userRules = rules;
            userTradingLevels = tradingLevels;
            userTradingPermissions = tradingPermissions;

            // inProcess suppresses cboTradingLevels_SelectedIndexChanged while the data sources
            // are replaced.
            inProcess = true;
            cboTradingLevels.DataSource = oDBSettings.GetConditions(Constants.TradingLevelsGroupID);
            cboTradingLevels.DisplayMember = "RiskDescription";
            cboTradingLevels.ValueMember = "Parameter";
            cboTradingPermissions.DataSource = oDBSettings.GetConditions(Constants.TradingPermissionsGroupID);
            cboTradingPermissions.DisplayMember = "RiskDescription";
            cboTradingPermissions.ValueMember = "Parameter";
            inProcess = false;

            if (newSelection)
            {
                oRiskTabs.SelectedIndex = 0;
                oRiskTabsLight.SelectedIndex = 0;
            }
            RenderRules();
            RenderTradingLevels();
            RenderTradingPermissions();

            // The checkbox mirrors the stored OvernightReset setting, where "1" means checked.
            // _bDuringLoad keeps this assignment from saving the value back.
            _bDuringLoad = true;
            checkOvernightReset.Checked = Settings.GetSetting(trader, "OvernightReset") == "1";
            _bDuringLoad = false;

            oRiskTabs.Enabled = true;
            oRiskTabsLight.Enabled = true;
            oAdd.Enabled = true;
            oCopyButton.Enabled = true;
            // A fresh load has nothing to delete, save or reload.
            oDelete.Enabled = false;
            oSave.Enabled = false;
            oReload.Enabled = false;
            // The status is set to Current before the watch starts, so the watch begins from the
            // state just loaded.
            UpdateStatus(DataStatus.Current);
            StartCompare();
        }

        /// <summary>
        /// Watches the state just loaded or saved; PostUpdateStatus reports OUTDATED when another
        /// admin changes it.
        /// </summary>
        private void StartCompare()
        {
            // The watch of the previously loaded trader is aborted, so only one comparison thread
            // runs at a time.
            if (oThread != null)
            {
                oThread.Abort();
            }
            // The snapshots from QueryAll are the baseline that CompareSettings checks against.
            // This needs the three user objects, so StartCompare only runs after a successful
            // load.
            compareSettings = new CompareSettings(currUser, userTradingLevels.QueryAll(), userTradingPermissions.QueryAll(),
                userRules.QueryAll(), new CompareStatus(PostUpdateStatus), oDBSettings);
            oThread = new Thread(new ThreadStart(compareSettings.StartCompare));
            // As a background thread it does not keep the process alive after the last form
            // closes.
            oThread.IsBackground = true;
            oThread.Start();
        }

        private void loadOffice(string office)
        {
            LoadUser(office, true);
            currOffice = office;
        }

        private static string SettingsPath(string fileName)
        {
            // The file sits next to the executable. For example, an executable in folder D gives
            // D\Settings.xml.
            return Path.GetDirectoryName(Application.ExecutablePath) + "\\" + fileName;
        }

        /// <summary>
        /// Reads Settings.xml, which RiskMgmtAlerts.saveAlertSettings writes: alert type name to
        /// its AlertMessageOption. showPopups is true when any of them wants pop-ups.
        /// </summary>
        private Hashtable loadAlertSettings(out bool showPopups)
        {
            // A missing file gives an empty table with showPopups false.
            Hashtable oHT = new Hashtable();
            showPopups = false;
            string path = SettingsPath("Settings.xml");
            if (!File.Exists(path))
            {
                return oHT;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(path);
            foreach (XmlNode node in xmlDoc.SelectNodes("/AlertSettings/alertsetting"))
            {
                AlertMessageOption option = new AlertMessageOption(node);
                // A repeated name overwrites the earlier option. A node without a name attribute
                // throws, which PerformInitializations reports as the fatal error.
                oHT[node.Attributes["name"].Value] = option;
                if (option.PopupWindow)
                {
                    showPopups = true;
                }
            }
            return oHT;
        }

        /// <summary>
        /// Reads the default rule conditions that conditionSettings_Click writes.
        /// </summary>
        private Hashtable loadConditionSettings()
        {
            // When the file is missing, the table has no "Conditions" entry.
            Hashtable oHT = new Hashtable();
            string path = SettingsPath("Conditions.xml");
            if (File.Exists(path))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(path);
                oHT["Conditions"] = new ConditionSettings(xmlDoc.DocumentElement);
            }
            return oHT;
        }

        /// <summary>
        /// Shows the editor (hidden in Alerts mode) and selects the trader.
        /// </summary>
        private void ShowTrader(string TraderID)
        {
            this.Show();
            this.Activate();
            // The ID is trimmed and upper-cased to match the node text written by
            // LoadOfficesTradersTree. An unknown ID shows the form without changing the selection.
            TreeNode node = GetTraderNode(TraderID.Trim().ToUpper());
            if (node != null)
            {
                // Setting SelectedNode raises BeforeSelect and then AfterSelect, so the
                // unsaved-changes prompt applies and the trader is loaded.
                oTraderTree.SelectedNode = node;
            }
        }

        private void oTraderTree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // An enabled Save button marks unsaved edits. Answering No cancels the selection, so
            // the current trader and its edits stay.
            if (oSave.Enabled && MessageBox.Show("The changes have not been saved. Drop them?", "Unsaved changes",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        private void checkOvernightReset_CheckedChanged(object sender, EventArgs e)
        {
            if (_bDuringLoad)
            {
                return;
            }
            // The setting is written immediately for currUser, without going through Save.
            Settings.SaveSetting(currUser, "OvernightReset", checkOvernightReset.Checked ? "1" : "0");
        }
        #endregion

        #region Menus
        private void oRealAlerts_Click(object sender, EventArgs e)
        {
            frmAlerts.Show();
            frmAlerts.Activate();
        }

        private void mnuOverview_Click(object sender, EventArgs e)
        {
            frmOverview.Show();
            frmOverview.Activate();
        }

        private void mnuQuit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void oRiskSettings_Click(object sender, EventArgs e)
        {
            // The alerts form's settings dialog is reused. Its table is then taken over, so the
            // editor and the alerts form share the updated settings.
            frmAlerts.btnSettings_Click(sender, e);
            oAlertSettingHT = frmAlerts.oAlertSetting;
        }

        /// <summary>
        /// The default rule conditions: saved beside the program and put into the rule fields.
        /// </summary>
        private void conditionSettings_Click(object sender, EventArgs e)
        {
            RiskMgmtConditions oConditions = new RiskMgmtConditions();
            // The dialog edits oConditionSettingHT itself, so after OK the "Conditions" entry
            // holds the new values that are written out.
            oConditions.oHT = oConditionSettingHT;
            if (oConditions.ShowDialog() == DialogResult.OK)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // ImportNode is needed because the XML comes from ConvertClassToXml's own
                // document.
                xmlDoc.AppendChild(xmlDoc.ImportNode(((ConditionSettings)oConditionSettingHT["Conditions"]).ConvertClassToXml(), true));
                xmlDoc.Save(SettingsPath("Conditions.xml"));
                LoadDefaultConditions();
            }
            // ShowDialog does not dispose the form, so it is disposed here.
            oConditions.Dispose();
        }

        private void oErrorScan_Click(object sender, EventArgs e)
        {
            DataTable damaged = oDBSettings.getDamagedTradingPermissions();
            if (damaged.Rows.Count == 0)
            {
                MessageBox.Show("No damaged trading permissions were found.", "Error Scan",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (DataRow oRow in damaged.Rows)
            {
                // Each damaged permission becomes one tab-separated line: user ID, key and value.
                sb.Append(oRow["UserID"] + "\t" + oRow["UserKey"] + "\t" + oRow["UserValue"] + "\r\n");
            }
            MessageBox.Show(sb.ToString(), "Error Scan: damaged trading permissions",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void frmMain_Closing(object sender, CancelEventArgs e)
        {
            // An enabled Save button marks unsaved edits. Choosing No cancels the close before any
            // connection is stopped.
            if (oSave.Enabled && MessageBox.Show("The changes have not been saved. Quit anyway?", "Quit",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }
            foreach (ConfigServerLogic csLogic in _csLogicMap.Values)
            {
                // Every config server connection is stopped with true when the form closes.
                csLogic.Stop(true);
            }
        }
        #endregion
    }
}
