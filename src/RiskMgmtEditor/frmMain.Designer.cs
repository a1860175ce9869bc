using System; 
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;	
using System.Data.SqlClient;
using System.Threading;
using System.Data.Common;

namespace RiskMgmtEditor {
	public partial class frmMain : System.Windows.Forms.Form {
        /// <summary>
        /// Full and light tab sets share one position; the light set starts hidden, both disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();            
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));            
            this.oRiskTabs = new System.Windows.Forms.TabControl();
            this.tabRules = new System.Windows.Forms.TabPage();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.rulesTabControl = new System.Windows.Forms.TabControl();
            this.oParsed = new System.Windows.Forms.TabPage();
            this.pnlParsedRules = new System.Windows.Forms.Panel();
            this.oRaw = new System.Windows.Forms.TabPage();
            this.pnlRawRules = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.lblSecondValue2 = new System.Windows.Forms.Label();
            this.txtSecondValue2 = new System.Windows.Forms.TextBox();
            this.txtValue2 = new System.Windows.Forms.TextBox();
            this.txtActionVal2 = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtAction2 = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtOperator2 = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtAction2Text = new System.Windows.Forms.TextBox();
            this.lblSecondValue = new System.Windows.Forms.Label();
            this.txtSecondValue = new System.Windows.Forms.TextBox();
            this.txtSourceValue = new System.Windows.Forms.TextBox();
            this.txtSymbolType = new System.Windows.Forms.ListBox();
            this.txtParameter = new System.Windows.Forms.ListBox();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.txtActionValue = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtAction = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtOperator = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSource = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.oLabelAction = new System.Windows.Forms.Label();
            this.txtActionText = new System.Windows.Forms.TextBox();
            this.lstSourceValue = new System.Windows.Forms.ListBox();
            this.tabTradingLevels = new System.Windows.Forms.TabPage();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.oTimeButton = new System.Windows.Forms.Button();
            this.tradingLevelsTabControl = new System.Windows.Forms.TabControl();
            this.tabParsedTradingLevels = new System.Windows.Forms.TabPage();
            this.pnlParsedTradingLevels = new System.Windows.Forms.Panel();
            this.tabRawTradingLevels = new System.Windows.Forms.TabPage();
            this.pnlRawTradingLevels = new System.Windows.Forms.Panel();
            this.cboTradingLevelRestriction = new System.Windows.Forms.ComboBox();
            this.txtTradingLevelValue = new System.Windows.Forms.TextBox();
            this.cboTradingLevels = new System.Windows.Forms.ComboBox();
            this.tabTradingPermissions = new System.Windows.Forms.TabPage();
            this.label7 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.tradingPermissionsTabControl = new System.Windows.Forms.TabControl();
            this.tabParsedTradingPermissions = new System.Windows.Forms.TabPage();
            this.pnlParsedTradingPermissions = new System.Windows.Forms.Panel();
            this.tabRawTradingPermissions = new System.Windows.Forms.TabPage();
            this.pnlRawTradingPermissions = new System.Windows.Forms.Panel();
            this.cboTradingPermissionRestriction = new System.Windows.Forms.ComboBox();
            this.txtTradingPermissionValue = new System.Windows.Forms.TextBox();
            this.cboTradingPermissions = new System.Windows.Forms.ComboBox();
            this.tabSettings = new System.Windows.Forms.TabPage();
            this.checkOvernightReset = new System.Windows.Forms.CheckBox();
            this.oTraderTree = new System.Windows.Forms.TreeView();
            this.oAdd = new System.Windows.Forms.Button();
            this.oDelete = new System.Windows.Forms.Button();
            this.oSave = new System.Windows.Forms.Button();
            this.txtTrader = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.oReload = new System.Windows.Forms.Button();
            this.oCopyButton = new System.Windows.Forms.Button();
            this.menu = new System.Windows.Forms.MainMenu(this.components);
            this.mnuQuit = new System.Windows.Forms.MenuItem();
            this.oRealAlerts = new System.Windows.Forms.MenuItem();
            this.mnuOverview = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.oRiskSettings = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.oErrorScan = new System.Windows.Forms.MenuItem();
            this.statusTimer = new System.Windows.Forms.Timer(this.components);
            this.btnDuplicate = new System.Windows.Forms.Button();
            this.statusPanel = new System.Windows.Forms.StatusBarPanel();
            this.helpPanel = new System.Windows.Forms.StatusBarPanel();
            this.oCurrentStatus = new System.Windows.Forms.StatusBar();
            this.oRiskTabsLight = new System.Windows.Forms.TabControl();
            this.tabRulesLight = new System.Windows.Forms.TabPage();
            this.txtTurnOnLevelLight = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtShutOffLevelLight = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.cmbRulesLight = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tabTradingLevelsLight = new System.Windows.Forms.TabPage();
            this.label22 = new System.Windows.Forms.Label();
            this.cboTradingLevelRestrictionLight = new System.Windows.Forms.ComboBox();
            this.tabTradingPermissionsLight = new System.Windows.Forms.TabPage();
            this.cboTradingPermissionsLight = new System.Windows.Forms.ComboBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtTradingPermissionValueLight = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.cboTradingPermissionRestrictionLight = new System.Windows.Forms.ComboBox();
            this.tabSettingsLight = new System.Windows.Forms.TabPage();
            this.menuLight = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.oRealAlertsLight = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.btnReset = new System.Windows.Forms.Button();
            this.oRiskTabs.SuspendLayout();
            this.tabRules.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.rulesTabControl.SuspendLayout();
            this.oParsed.SuspendLayout();
            this.oRaw.SuspendLayout();
            this.tabTradingLevels.SuspendLayout();
            this.tradingLevelsTabControl.SuspendLayout();
            this.tabParsedTradingLevels.SuspendLayout();
            this.tabRawTradingLevels.SuspendLayout();
            this.tabTradingPermissions.SuspendLayout();
            this.tradingPermissionsTabControl.SuspendLayout();
            this.tabParsedTradingPermissions.SuspendLayout();
            this.tabRawTradingPermissions.SuspendLayout();
            this.tabSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpPanel)).BeginInit();
            this.oRiskTabsLight.SuspendLayout();
            this.tabRulesLight.SuspendLayout();
            this.tabTradingLevelsLight.SuspendLayout();
            this.tabTradingPermissionsLight.SuspendLayout();
            this.SuspendLayout();
            // 
            // oRiskTabs
            // 
            this.oRiskTabs.Controls.Add(this.tabRules);
            this.oRiskTabs.Controls.Add(this.tabTradingLevels);
            this.oRiskTabs.Controls.Add(this.tabTradingPermissions);
            this.oRiskTabs.Controls.Add(this.tabSettings);
            this.oRiskTabs.Enabled = false;
            this.oRiskTabs.Location = new System.Drawing.Point(192, 8);
            this.oRiskTabs.Name = "oRiskTabs";
            this.oRiskTabs.SelectedIndex = 0;
            this.oRiskTabs.Size = new System.Drawing.Size(591, 600);
            this.oRiskTabs.TabIndex = 8;
            this.oRiskTabs.SelectedIndexChanged += new System.EventHandler(this.oRiskTabs_SelectedIndexChanged);
            // 
            // tabRules
            // 
            this.tabRules.Controls.Add(this.pictureBox);
            this.tabRules.Controls.Add(this.rulesTabControl);
            this.tabRules.Controls.Add(this.label17);
            this.tabRules.Controls.Add(this.lblSecondValue2);
            this.tabRules.Controls.Add(this.txtSecondValue2);
            this.tabRules.Controls.Add(this.txtValue2);
            this.tabRules.Controls.Add(this.txtActionVal2);
            this.tabRules.Controls.Add(this.label13);
            this.tabRules.Controls.Add(this.txtAction2);
            this.tabRules.Controls.Add(this.label14);
            this.tabRules.Controls.Add(this.txtOperator2);
            this.tabRules.Controls.Add(this.label15);
            this.tabRules.Controls.Add(this.label16);
            this.tabRules.Controls.Add(this.txtAction2Text);
            this.tabRules.Controls.Add(this.lblSecondValue);
            this.tabRules.Controls.Add(this.txtSecondValue);
            this.tabRules.Controls.Add(this.txtSourceValue);
            this.tabRules.Controls.Add(this.txtSymbolType);
            this.tabRules.Controls.Add(this.txtParameter);
            this.tabRules.Controls.Add(this.txtValue);
            this.tabRules.Controls.Add(this.txtActionValue);
            this.tabRules.Controls.Add(this.label6);
            this.tabRules.Controls.Add(this.txtAction);
            this.tabRules.Controls.Add(this.label5);
            this.tabRules.Controls.Add(this.txtOperator);
            this.tabRules.Controls.Add(this.label4);
            this.tabRules.Controls.Add(this.label3);
            this.tabRules.Controls.Add(this.txtSource);
            this.tabRules.Controls.Add(this.label2);
            this.tabRules.Controls.Add(this.label1);
            this.tabRules.Controls.Add(this.oLabelAction);
            this.tabRules.Controls.Add(this.txtActionText);
            this.tabRules.Controls.Add(this.lstSourceValue);
            this.tabRules.Location = new System.Drawing.Point(4, 22);
            this.tabRules.Name = "tabRules";
            this.tabRules.Size = new System.Drawing.Size(583, 574);
            this.tabRules.TabIndex = 0;
            this.tabRules.Text = "Rules";
            this.tabRules.UseVisualStyleBackColor = true;
            // 
            // pictureBox
            // 
            this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox.Image = global::RiskMgmtEditor.Properties.Resources.Expand;
            this.pictureBox.Location = new System.Drawing.Point(555, 236);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(25, 25);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox.TabIndex = 33;
            this.pictureBox.TabStop = false;
            this.pictureBox.Visible = false;
            this.pictureBox.Click += new System.EventHandler(this.pictureBox_Click);
            // 
            // rulesTabControl
            // 
            this.rulesTabControl.Controls.Add(this.oParsed);
            this.rulesTabControl.Controls.Add(this.oRaw);
            this.rulesTabControl.Location = new System.Drawing.Point(5, 267);
            this.rulesTabControl.Name = "rulesTabControl";
            this.rulesTabControl.SelectedIndex = 0;
            this.rulesTabControl.Size = new System.Drawing.Size(575, 304);
            this.rulesTabControl.TabIndex = 20;
            this.rulesTabControl.SelectedIndexChanged += new System.EventHandler(this.tabRules_SelectedIndexChanged);
            this.rulesTabControl.MouseLeave += new System.EventHandler(this.HideHelpPanel);
            // 
            // oParsed
            // 
            this.oParsed.Controls.Add(this.pnlParsedRules);
            this.oParsed.Location = new System.Drawing.Point(4, 22);
            this.oParsed.Name = "oParsed";
            this.oParsed.Size = new System.Drawing.Size(567, 278);
            this.oParsed.TabIndex = 0;
            this.oParsed.Text = "Parsed";
            // 
            // pnlParsedRules
            // 
            this.pnlParsedRules.AutoScroll = true;
            this.pnlParsedRules.BackColor = System.Drawing.SystemColors.Window;
            this.pnlParsedRules.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlParsedRules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParsedRules.Location = new System.Drawing.Point(0, 0);
            this.pnlParsedRules.Name = "pnlParsedRules";
            this.pnlParsedRules.Size = new System.Drawing.Size(567, 278);
            this.pnlParsedRules.TabIndex = 0;
            this.pnlParsedRules.Click += new System.EventHandler(this.pnlParsedRule_Click);
            this.pnlParsedRules.MouseEnter += new System.EventHandler(this.ShowRuleHelpPanel);
            this.pnlParsedRules.MouseLeave += new System.EventHandler(this.HideHelpPanel);
            // 
            // oRaw
            // 
            this.oRaw.Controls.Add(this.pnlRawRules);
            this.oRaw.Location = new System.Drawing.Point(4, 22);
            this.oRaw.Name = "oRaw";
            this.oRaw.Size = new System.Drawing.Size(567, 278);
            this.oRaw.TabIndex = 1;
            this.oRaw.Text = "Raw";
            // 
            // pnlRawRules
            // 
            this.pnlRawRules.AutoScroll = true;
            this.pnlRawRules.BackColor = System.Drawing.SystemColors.Window;
            this.pnlRawRules.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlRawRules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRawRules.Location = new System.Drawing.Point(0, 0);
            this.pnlRawRules.Name = "pnlRawRules";
            this.pnlRawRules.Size = new System.Drawing.Size(567, 278);
            this.pnlRawRules.TabIndex = 0;
            this.pnlRawRules.Click += new System.EventHandler(this.pnlRawRule_Click);
            this.pnlRawRules.MouseEnter += new System.EventHandler(this.ShowRuleHelpPanel);
            this.pnlRawRules.MouseLeave += new System.EventHandler(this.HideHelpPanel);
            // 
            // label17
            // 
            this.label17.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label17.Location = new System.Drawing.Point(9, 267);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(570, 2);
            this.label17.TabIndex = 32;
            // 
            // lblSecondValue2
            // 
            this.lblSecondValue2.AutoSize = true;
            this.lblSecondValue2.Location = new System.Drawing.Point(369, 273);
            this.lblSecondValue2.Name = "lblSecondValue2";
            this.lblSecondValue2.Size = new System.Drawing.Size(25, 13);
            this.lblSecondValue2.TabIndex = 24;
            this.lblSecondValue2.Text = "and";
            this.lblSecondValue2.Visible = false;
            // 
            // txtSecondValue2
            // 
            this.txtSecondValue2.Location = new System.Drawing.Point(400, 270);
            this.txtSecondValue2.Name = "txtSecondValue2";
            this.txtSecondValue2.Size = new System.Drawing.Size(72, 20);
            this.txtSecondValue2.TabIndex = 25;
            this.txtSecondValue2.Visible = false;
            // 
            // txtValue2
            // 
            this.txtValue2.Location = new System.Drawing.Point(291, 270);
            this.txtValue2.Name = "txtValue2";
            this.txtValue2.Size = new System.Drawing.Size(72, 20);
            this.txtValue2.TabIndex = 23;
            // 
            // txtActionVal2
            // 
            this.txtActionVal2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.txtActionVal2.Location = new System.Drawing.Point(74, 336);
            this.txtActionVal2.Name = "txtActionVal2";
            this.txtActionVal2.Size = new System.Drawing.Size(208, 21);
            this.txtActionVal2.TabIndex = 29;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(3, 335);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(62, 34);
            this.label13.TabIndex = 28;
            this.label13.Text = "Action Value";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtAction2
            // 
            this.txtAction2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.txtAction2.Location = new System.Drawing.Point(74, 303);
            this.txtAction2.Name = "txtAction2";
            this.txtAction2.Size = new System.Drawing.Size(208, 21);
            this.txtAction2.TabIndex = 27;
            this.txtAction2.SelectedIndexChanged += new System.EventHandler(this.txtAction2_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(3, 303);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 21);
            this.label14.TabIndex = 26;
            this.label14.Text = "Action";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtOperator2
            // 
            this.txtOperator2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.txtOperator2.Location = new System.Drawing.Point(74, 270);
            this.txtOperator2.Name = "txtOperator2";
            this.txtOperator2.Size = new System.Drawing.Size(208, 21);
            this.txtOperator2.TabIndex = 22;
            this.txtOperator2.SelectedIndexChanged += new System.EventHandler(this.txtOperator2_SelectedIndexChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(3, 270);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(62, 21);
            this.label15.TabIndex = 21;
            this.label15.Text = "Operator";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(3, 369);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(62, 20);
            this.label16.TabIndex = 30;
            this.label16.Text = "Text";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtAction2Text
            // 
            this.txtAction2Text.Location = new System.Drawing.Point(74, 369);
            this.txtAction2Text.Name = "txtAction2Text";
            this.txtAction2Text.Size = new System.Drawing.Size(328, 20);
            this.txtAction2Text.TabIndex = 31;
            this.txtAction2Text.TextChanged += new System.EventHandler(this.txtAction2Text_TextChanged);
            // 
            // lblSecondValue
            // 
            this.lblSecondValue.AutoSize = true;
            this.lblSecondValue.Location = new System.Drawing.Point(380, 147);
            this.lblSecondValue.Name = "lblSecondValue";
            this.lblSecondValue.Size = new System.Drawing.Size(25, 13);
            this.lblSecondValue.TabIndex = 12;
            this.lblSecondValue.Text = "and";
            this.lblSecondValue.Visible = false;
            // 
            // txtSecondValue
            // 
            this.txtSecondValue.Location = new System.Drawing.Point(411, 144);
            this.txtSecondValue.Name = "txtSecondValue";
            this.txtSecondValue.Size = new System.Drawing.Size(80, 20);
            this.txtSecondValue.TabIndex = 13;
            this.txtSecondValue.Visible = false;
            // 
            // txtSourceValue
            // 
            this.txtSourceValue.Location = new System.Drawing.Point(441, 56);
            this.txtSourceValue.Name = "txtSourceValue";
            this.txtSourceValue.Size = new System.Drawing.Size(50, 20);
            this.txtSourceValue.TabIndex = 5;
            this.txtSourceValue.Visible = false;
            // 
            // txtSymbolType
            // 
            this.txtSymbolType.Location = new System.Drawing.Point(74, 89);
            this.txtSymbolType.Name = "txtSymbolType";
            this.txtSymbolType.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.txtSymbolType.Size = new System.Drawing.Size(208, 43);
            this.txtSymbolType.TabIndex = 8;
            this.txtSymbolType.SelectedIndexChanged += new System.EventHandler(this.txtSymbolType_SelectedIndexChanged);
            // 
            // txtParameter
            // 
            this.txtParameter.Location = new System.Drawing.Point(74, 14);
            this.txtParameter.Name = "txtParameter";
            this.txtParameter.ScrollAlwaysVisible = true;
            this.txtParameter.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.txtParameter.Size = new System.Drawing.Size(208, 30);
            this.txtParameter.TabIndex = 1;
            // 
            // txtValue
            // 
            this.txtValue.Location = new System.Drawing.Point(294, 144);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(80, 20);
            this.txtValue.TabIndex = 11;
            // 
            // txtActionValue
            // 
            this.txtActionValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.txtActionValue.Location = new System.Drawing.Point(74, 210);
            this.txtActionValue.Name = "txtActionValue";
            this.txtActionValue.Size = new System.Drawing.Size(208, 21);
            this.txtActionValue.TabIndex = 17;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(3, 204);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 30);
            this.label6.TabIndex = 16;
            this.label6.Text = "Action Value";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtAction
            // 
            this.txtAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.txtAction.Location = new System.Drawing.Point(74, 177);
            this.txtAction.Name = "txtAction";
            this.txtAction.Size = new System.Drawing.Size(208, 21);
            this.txtAction.TabIndex = 15;
            this.txtAction.SelectedIndexChanged += new System.EventHandler(this.txtAction_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(3, 177);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 21);
            this.label5.TabIndex = 14;
            this.label5.Text = "Action";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtOperator
            // 
            this.txtOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.txtOperator.Location = new System.Drawing.Point(74, 144);
            this.txtOperator.Name = "txtOperator";
            this.txtOperator.Size = new System.Drawing.Size(208, 21);
            this.txtOperator.TabIndex = 10;
            this.txtOperator.SelectedIndexChanged += new System.EventHandler(this.txtOperator_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(3, 145);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 21);
            this.label4.TabIndex = 9;
            this.label4.Text = "Operator";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 90);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 43);
            this.label3.TabIndex = 7;
            this.label3.Text = "Symbol Type";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSource
            // 
            this.txtSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.txtSource.Location = new System.Drawing.Point(74, 56);
            this.txtSource.Name = "txtSource";
            this.txtSource.Size = new System.Drawing.Size(208, 21);
            this.txtSource.TabIndex = 3;
            this.txtSource.SelectedIndexChanged += new System.EventHandler(this.txtSource_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 19);
            this.label2.TabIndex = 2;
            this.label2.Text = "Source";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 30);
            this.label1.TabIndex = 0;
            this.label1.Text = "Parameter";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // oLabelAction
            // 
            this.oLabelAction.Location = new System.Drawing.Point(3, 244);
            this.oLabelAction.Name = "oLabelAction";
            this.oLabelAction.Size = new System.Drawing.Size(62, 20);
            this.oLabelAction.TabIndex = 18;
            this.oLabelAction.Text = "Text";
            this.oLabelAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtActionText
            // 
            this.txtActionText.Location = new System.Drawing.Point(74, 243);
            this.txtActionText.Name = "txtActionText";
            this.txtActionText.Size = new System.Drawing.Size(328, 20);
            this.txtActionText.TabIndex = 19;
            this.txtActionText.TextChanged += new System.EventHandler(this.txtActionText_TextChanged);
            // 
            // lstSourceValue
            // 
            this.lstSourceValue.Location = new System.Drawing.Point(291, 52);
            this.lstSourceValue.Name = "lstSourceValue";
            this.lstSourceValue.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lstSourceValue.Size = new System.Drawing.Size(144, 30);
            this.lstSourceValue.TabIndex = 36;
            // 
            // tabTradingLevels
            // 
            this.tabTradingLevels.Controls.Add(this.label9);
            this.tabTradingLevels.Controls.Add(this.label8);
            this.tabTradingLevels.Controls.Add(this.label12);
            this.tabTradingLevels.Controls.Add(this.oTimeButton);
            this.tabTradingLevels.Controls.Add(this.tradingLevelsTabControl);
            this.tabTradingLevels.Controls.Add(this.cboTradingLevelRestriction);
            this.tabTradingLevels.Controls.Add(this.txtTradingLevelValue);
            this.tabTradingLevels.Controls.Add(this.cboTradingLevels);
            this.tabTradingLevels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.tabTradingLevels.Location = new System.Drawing.Point(4, 22);
            this.tabTradingLevels.Name = "tabTradingLevels";
            this.tabTradingLevels.Size = new System.Drawing.Size(583, 574);
            this.tabTradingLevels.TabIndex = 1;
            this.tabTradingLevels.Text = "Trading Levels";
            this.tabTradingLevels.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 78);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(57, 13);
            this.label9.TabIndex = 13;
            this.label9.Text = "Restriction";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 50);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(34, 13);
            this.label8.TabIndex = 12;
            this.label8.Text = "Value";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(3, 18);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(72, 13);
            this.label12.TabIndex = 11;
            this.label12.Text = "Trading Level";
            // 
            // oTimeButton
            // 
            this.oTimeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.oTimeButton.Location = new System.Drawing.Point(390, 47);
            this.oTimeButton.Name = "oTimeButton";
            this.oTimeButton.Size = new System.Drawing.Size(48, 20);
            this.oTimeButton.TabIndex = 4;
            this.oTimeButton.Text = "Time";
            this.oTimeButton.Click += new System.EventHandler(this.oTimeButton_Click);
            // 
            // tradingLevelsTabControl
            // 
            this.tradingLevelsTabControl.Controls.Add(this.tabParsedTradingLevels);
            this.tradingLevelsTabControl.Controls.Add(this.tabRawTradingLevels);
            this.tradingLevelsTabControl.Location = new System.Drawing.Point(5, 102);
            this.tradingLevelsTabControl.Name = "tradingLevelsTabControl";
            this.tradingLevelsTabControl.SelectedIndex = 0;
            this.tradingLevelsTabControl.Size = new System.Drawing.Size(575, 469);
            this.tradingLevelsTabControl.TabIndex = 7;
            this.tradingLevelsTabControl.SelectedIndexChanged += new System.EventHandler(this.tradingLevelsTabControl_SelectedIndexChanged);
            // 
            // tabParsedTradingLevels
            // 
            this.tabParsedTradingLevels.Controls.Add(this.pnlParsedTradingLevels);
            this.tabParsedTradingLevels.Location = new System.Drawing.Point(4, 22);
            this.tabParsedTradingLevels.Name = "tabParsedTradingLevels";
            this.tabParsedTradingLevels.Size = new System.Drawing.Size(567, 443);
            this.tabParsedTradingLevels.TabIndex = 0;
            this.tabParsedTradingLevels.Text = "Parsed";
            this.tabParsedTradingLevels.UseVisualStyleBackColor = true;
            // 
            // pnlParsedTradingLevels
            // 
            this.pnlParsedTradingLevels.AutoScroll = true;
            this.pnlParsedTradingLevels.BackColor = System.Drawing.SystemColors.Window;
            this.pnlParsedTradingLevels.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlParsedTradingLevels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParsedTradingLevels.Location = new System.Drawing.Point(0, 0);
            this.pnlParsedTradingLevels.Name = "pnlParsedTradingLevels";
            this.pnlParsedTradingLevels.Size = new System.Drawing.Size(567, 443);
            this.pnlParsedTradingLevels.TabIndex = 0;
            this.pnlParsedTradingLevels.MouseEnter += new System.EventHandler(this.ShowTradingLevelHelpPanel);
            this.pnlParsedTradingLevels.MouseLeave += new System.EventHandler(this.HideHelpPanel);
            // 
            // tabRawTradingLevels
            // 
            this.tabRawTradingLevels.Controls.Add(this.pnlRawTradingLevels);
            this.tabRawTradingLevels.Location = new System.Drawing.Point(4, 22);
            this.tabRawTradingLevels.Name = "tabRawTradingLevels";
            this.tabRawTradingLevels.Size = new System.Drawing.Size(567, 443);
            this.tabRawTradingLevels.TabIndex = 1;
            this.tabRawTradingLevels.Text = "Raw";
            this.tabRawTradingLevels.UseVisualStyleBackColor = true;
            // 
            // pnlRawTradingLevels
            // 
            this.pnlRawTradingLevels.AutoScroll = true;
            this.pnlRawTradingLevels.BackColor = System.Drawing.SystemColors.Window;
            this.pnlRawTradingLevels.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlRawTradingLevels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRawTradingLevels.Location = new System.Drawing.Point(0, 0);
            this.pnlRawTradingLevels.Name = "pnlRawTradingLevels";
            this.pnlRawTradingLevels.Size = new System.Drawing.Size(567, 443);
            this.pnlRawTradingLevels.TabIndex = 0;
            this.pnlRawTradingLevels.MouseEnter += new System.EventHandler(this.ShowTradingLevelHelpPanel);
            this.pnlRawTradingLevels.MouseLeave += new System.EventHandler(this.HideHelpPanel);
            // 
            // cboTradingLevelRestriction
            // 
            this.cboTradingLevelRestriction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTradingLevelRestriction.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.cboTradingLevelRestriction.Location = new System.Drawing.Point(112, 75);
            this.cboTradingLevelRestriction.Name = "cboTradingLevelRestriction";
            this.cboTradingLevelRestriction.Size = new System.Drawing.Size(272, 21);
            this.cboTradingLevelRestriction.TabIndex = 6;
            // 
            // txtTradingLevelValue
            // 
            this.txtTradingLevelValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.txtTradingLevelValue.Location = new System.Drawing.Point(112, 47);
            this.txtTradingLevelValue.Name = "txtTradingLevelValue";
            this.txtTradingLevelValue.Size = new System.Drawing.Size(272, 20);
            this.txtTradingLevelValue.TabIndex = 3;
            // 
            // cboTradingLevels
            // 
            this.cboTradingLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTradingLevels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.cboTradingLevels.Location = new System.Drawing.Point(112, 15);
            this.cboTradingLevels.Name = "cboTradingLevels";
            this.cboTradingLevels.Size = new System.Drawing.Size(272, 21);
            this.cboTradingLevels.TabIndex = 1;
            this.cboTradingLevels.SelectedIndexChanged += new System.EventHandler(this.cboTradingLevels_SelectedIndexChanged);
            // 
            // tabTradingPermissions
            // 
            this.tabTradingPermissions.Controls.Add(this.label7);
            this.tabTradingPermissions.Controls.Add(this.label10);
            this.tabTradingPermissions.Controls.Add(this.label18);
            this.tabTradingPermissions.Controls.Add(this.tradingPermissionsTabControl);
            this.tabTradingPermissions.Controls.Add(this.cboTradingPermissionRestriction);
            this.tabTradingPermissions.Controls.Add(this.txtTradingPermissionValue);
            this.tabTradingPermissions.Controls.Add(this.cboTradingPermissions);
            this.tabTradingPermissions.Location = new System.Drawing.Point(4, 22);
            this.tabTradingPermissions.Name = "tabTradingPermissions";
            this.tabTradingPermissions.Size = new System.Drawing.Size(583, 574);
            this.tabTradingPermissions.TabIndex = 3;
            this.tabTradingPermissions.Text = "Trading Permissions";
            this.tabTradingPermissions.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 78);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(57, 13);
            this.label7.TabIndex = 20;
            this.label7.Text = "Restriction";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 50);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(34, 13);
            this.label10.TabIndex = 19;
            this.label10.Text = "Value";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 18);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(96, 13);
            this.label18.TabIndex = 18;
            this.label18.Text = "Trading Permission";
            // 
            // tradingPermissionsTabControl
            // 
            this.tradingPermissionsTabControl.Controls.Add(this.tabParsedTradingPermissions);
            this.tradingPermissionsTabControl.Controls.Add(this.tabRawTradingPermissions);
            this.tradingPermissionsTabControl.Location = new System.Drawing.Point(5, 102);
            this.tradingPermissionsTabControl.Name = "tradingPermissionsTabControl";
            this.tradingPermissionsTabControl.SelectedIndex = 0;
            this.tradingPermissionsTabControl.Size = new System.Drawing.Size(575, 469);
            this.tradingPermissionsTabControl.TabIndex = 17;
            this.tradingPermissionsTabControl.SelectedIndexChanged += new System.EventHandler(this.tradingPermissionsTabControl_SelectedIndexChanged);
            // 
            // tabParsedTradingPermissions
            // 
            this.tabParsedTradingPermissions.Controls.Add(this.pnlParsedTradingPermissions);
            this.tabParsedTradingPermissions.Location = new System.Drawing.Point(4, 22);
            this.tabParsedTradingPermissions.Name = "tabParsedTradingPermissions";
            this.tabParsedTradingPermissions.Size = new System.Drawing.Size(567, 443);
            this.tabParsedTradingPermissions.TabIndex = 0;
            this.tabParsedTradingPermissions.Text = "Parsed";
            this.tabParsedTradingPermissions.UseVisualStyleBackColor = true;
            // 
            // pnlParsedTradingPermissions
            // 
            this.pnlParsedTradingPermissions.AutoScroll = true;
            this.pnlParsedTradingPermissions.BackColor = System.Drawing.SystemColors.Window;
            this.pnlParsedTradingPermissions.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlParsedTradingPermissions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParsedTradingPermissions.Location = new System.Drawing.Point(0, 0);
            this.pnlParsedTradingPermissions.Name = "pnlParsedTradingPermissions";
            this.pnlParsedTradingPermissions.Size = new System.Drawing.Size(567, 443);
            this.pnlParsedTradingPermissions.TabIndex = 0;
            this.pnlParsedTradingPermissions.MouseEnter += new System.EventHandler(this.ShowTradingPermissionHelpPanel);
            this.pnlParsedTradingPermissions.MouseLeave += new System.EventHandler(this.HideHelpPanel);
            // 
            // tabRawTradingPermissions
            // 
            this.tabRawTradingPermissions.Controls.Add(this.pnlRawTradingPermissions);
            this.tabRawTradingPermissions.Location = new System.Drawing.Point(4, 22);
            this.tabRawTradingPermissions.Name = "tabRawTradingPermissions";
            this.tabRawTradingPermissions.Size = new System.Drawing.Size(567, 443);
            this.tabRawTradingPermissions.TabIndex = 1;
            this.tabRawTradingPermissions.Text = "Raw";
            this.tabRawTradingPermissions.UseVisualStyleBackColor = true;
            // 
            // pnlRawTradingPermissions
            // 
            this.pnlRawTradingPermissions.AutoScroll = true;
            this.pnlRawTradingPermissions.BackColor = System.Drawing.SystemColors.Window;
            this.pnlRawTradingPermissions.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlRawTradingPermissions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRawTradingPermissions.Location = new System.Drawing.Point(0, 0);
            this.pnlRawTradingPermissions.Name = "pnlRawTradingPermissions";
            this.pnlRawTradingPermissions.Size = new System.Drawing.Size(567, 443);
            this.pnlRawTradingPermissions.TabIndex = 0;
            this.pnlRawTradingPermissions.MouseEnter += new System.EventHandler(this.ShowTradingPermissionHelpPanel);
            this.pnlRawTradingPermissions.MouseLeave += new System.EventHandler(this.HideHelpPanel);
            // 
            // cboTradingPermissionRestriction
            // 
            this.cboTradingPermissionRestriction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTradingPermissionRestriction.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.cboTradingPermissionRestriction.Location = new System.Drawing.Point(112, 75);
            this.cboTradingPermissionRestriction.Name = "cboTradingPermissionRestriction";
            this.cboTradingPermissionRestriction.Size = new System.Drawing.Size(272, 21);
            this.cboTradingPermissionRestriction.TabIndex = 16;
            // 
            // txtTradingPermissionValue
            // 
            this.txtTradingPermissionValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.txtTradingPermissionValue.Location = new System.Drawing.Point(112, 47);
            this.txtTradingPermissionValue.Name = "txtTradingPermissionValue";
            this.txtTradingPermissionValue.Size = new System.Drawing.Size(272, 20);
            this.txtTradingPermissionValue.TabIndex = 15;
            // 
            // cboTradingPermissions
            // 
            this.cboTradingPermissions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTradingPermissions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.cboTradingPermissions.Location = new System.Drawing.Point(112, 15);
            this.cboTradingPermissions.Name = "cboTradingPermissions";
            this.cboTradingPermissions.Size = new System.Drawing.Size(272, 21);
            this.cboTradingPermissions.TabIndex = 14;
            this.cboTradingPermissions.SelectedIndexChanged += new System.EventHandler(this.cboTradingPermissions_SelectedIndexChanged);
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.checkOvernightReset);
            this.tabSettings.Location = new System.Drawing.Point(4, 22);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabSettings.Size = new System.Drawing.Size(583, 574);
            this.tabSettings.TabIndex = 2;
            this.tabSettings.Text = "Settings";
            this.tabSettings.UseVisualStyleBackColor = true;
            // 
            // checkOvernightReset
            // 
            this.checkOvernightReset.AutoSize = true;
            this.checkOvernightReset.Location = new System.Drawing.Point(6, 10);
            this.checkOvernightReset.Name = "checkOvernightReset";
            this.checkOvernightReset.Size = new System.Drawing.Size(280, 17);
            this.checkOvernightReset.TabIndex = 34;
            this.checkOvernightReset.Text = "Overnight Reset Global Trading to All Trading Allowed";
            this.checkOvernightReset.UseVisualStyleBackColor = true;
            this.checkOvernightReset.CheckedChanged += new System.EventHandler(this.checkOvernightReset_CheckedChanged); 
            // 
            // oTraderTree
            // 
            this.oTraderTree.HideSelection = false;
            this.oTraderTree.Location = new System.Drawing.Point(8, 40);
            this.oTraderTree.Name = "oTraderTree";
            this.oTraderTree.Size = new System.Drawing.Size(176, 567);
            this.oTraderTree.Sorted = true;
            this.oTraderTree.TabIndex = 1;
            this.oTraderTree.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.oTraderTree_BeforeSelect);
            this.oTraderTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.oTraderTree_AfterSelect);
            this.oTraderTree.MouseEnter += new System.EventHandler(this.oTraderTree_MouseEnter);
            this.oTraderTree.MouseLeave += new System.EventHandler(this.HideHelpPanel);
            // 
            // oAdd
            // 
            this.oAdd.Enabled = false;
            this.oAdd.Location = new System.Drawing.Point(192, 616);
            this.oAdd.Name = "oAdd";
            this.oAdd.Size = new System.Drawing.Size(75, 32);
            this.oAdd.TabIndex = 2;
            this.oAdd.Text = "&Add";
            this.oAdd.EnabledChanged += new System.EventHandler(this.oAdd_EnabledChanged);
            this.oAdd.Click += new System.EventHandler(this.oAdd_Click);
            // 
            // oDelete
            // 
            this.oDelete.Enabled = false;
            this.oDelete.Location = new System.Drawing.Point(278, 616);
            this.oDelete.Name = "oDelete";
            this.oDelete.Size = new System.Drawing.Size(75, 32);
            this.oDelete.TabIndex = 3;
            this.oDelete.Text = "&Delete";
            this.oDelete.EnabledChanged += new System.EventHandler(this.oDelete_EnabledChanged);
            this.oDelete.Click += new System.EventHandler(this.oDelete_Click);
            // 
            // oSave
            // 
            this.oSave.Enabled = false;
            this.oSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.oSave.ForeColor = System.Drawing.Color.Red;
            this.oSave.Location = new System.Drawing.Point(450, 616);
            this.oSave.Name = "oSave";
            this.oSave.Size = new System.Drawing.Size(75, 32);
            this.oSave.TabIndex = 5;
            this.oSave.Text = "&Save";
            this.oSave.EnabledChanged += new System.EventHandler(this.oSave_EnabledChanged);
            this.oSave.Click += new System.EventHandler(this.oSave_Click);
            // 
            // txtTrader
            // 
            this.txtTrader.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtTrader.Location = new System.Drawing.Point(64, 8);
            this.txtTrader.Name = "txtTrader";
            this.txtTrader.Size = new System.Drawing.Size(85, 20);
            this.txtTrader.TabIndex = 0;
            this.txtTrader.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTrader_KeyDown);
            this.txtTrader.MouseEnter += new System.EventHandler(this.txtTrader_MouseEnter);
            this.txtTrader.MouseLeave += new System.EventHandler(this.HideHelpPanel);
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.label11.Location = new System.Drawing.Point(8, 8);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(56, 23);
            this.label11.TabIndex = 10;
            this.label11.Text = "Trader";
            // 
            // oReload
            // 
            this.oReload.Enabled = false;
            this.oReload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
                ((System.Byte)(0)));
            this.oReload.ForeColor = System.Drawing.Color.Blue;
            this.oReload.Location = new System.Drawing.Point(536, 616);
            this.oReload.Name = "oReload";
            this.oReload.Size = new System.Drawing.Size(75, 32);
            this.oReload.TabIndex = 6;
            this.oReload.Text = "&Reload";
            this.oReload.EnabledChanged += new System.EventHandler(this.oReload_EnabledChanged);
            this.oReload.Click += new System.EventHandler(this.oReload_Click);
            // 
            // oCopyButton
            // 
            this.oCopyButton.Location = new System.Drawing.Point(622, 616);
            this.oCopyButton.Name = "oCopyButton";
            this.oCopyButton.Size = new System.Drawing.Size(75, 32);
            this.oCopyButton.TabIndex = 7;
            this.oCopyButton.Text = "&Copy";
            this.oCopyButton.Click += new System.EventHandler(this.oCopyButton_Click);
            // 
            // menu
            // 
            this.menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.mnuQuit, this.menuItem2, this.menuItem3 });
            // 
            // mnuQuit
            // 
            this.mnuQuit.Index = 0;
            this.mnuQuit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.oRealAlerts, this.mnuOverview, this.menuItem4 });
            this.mnuQuit.Text = "&Windows";
            // 
            // oRealAlerts
            // 
            this.oRealAlerts.Index = 0;
            this.oRealAlerts.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.oRealAlerts.Text = "&Realtime Alerts";
            this.oRealAlerts.Click += new System.EventHandler(this.oRealAlerts_Click);
            // 
            // mnuOverview
            // 
            this.mnuOverview.Index = 1;
            this.mnuOverview.Shortcut = System.Windows.Forms.Shortcut.F3;
            this.mnuOverview.Text = "&Overview";
            this.mnuOverview.Click += new System.EventHandler(this.mnuOverview_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 2;
            this.menuItem4.Text = "&Quit";
            this.menuItem4.Click += new System.EventHandler(this.mnuQuit_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.oRiskSettings, this.menuItem5 });
            this.menuItem2.Text = "S&ettings";
            // 
            // oRiskSettings
            // 
            this.oRiskSettings.Index = 0;
            this.oRiskSettings.Text = "Risk Alerts";
            this.oRiskSettings.Click += new System.EventHandler(this.oRiskSettings_Click);
            //
            // menuItem5
            //
            this.menuItem5.Index = 1;
            this.menuItem5.Text = "Conditions";
            this.menuItem5.Click += new System.EventHandler(this.conditionSettings_Click); 
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.oErrorScan });
            this.menuItem3.Text = "&Tools";
            // 
            // oErrorScan
            // 
            this.oErrorScan.Index = 0;
            this.oErrorScan.Text = "Error Scan";
            this.oErrorScan.Click += new System.EventHandler(this.oErrorScan_Click);
            // 
            // statusTimer
            // 
            this.statusTimer.Interval = 2000;
            this.statusTimer.Tick += new System.EventHandler(this.statusTimer_Tick);
            // 
            // btnDuplicate
            // 
            this.btnDuplicate.Enabled = false;
            this.btnDuplicate.Location = new System.Drawing.Point(364, 616);
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.Size = new System.Drawing.Size(75, 32);
            this.btnDuplicate.TabIndex = 4;
            this.btnDuplicate.Text = "D&uplicate";
            this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
            // 
            // statusPanel
            // 
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.ToolTipText = "Current status";
            // 
            // helpPanel
            // 
            this.helpPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.helpPanel.Name = "helpPanel";
            // 
            // oCurrentStatus
            // 
            this.oCurrentStatus.Location = new System.Drawing.Point(0, 661);
            this.oCurrentStatus.Name = "oCurrentStatus";
            this.oCurrentStatus.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] { this.helpPanel, this.statusPanel });
            this.oCurrentStatus.Size = new System.Drawing.Size(785, 24);
            this.oCurrentStatus.SizingGrip = false;
            this.oCurrentStatus.TabIndex = 9;
            // 
            // oRiskTabsLight
            // 
            this.oRiskTabsLight.Controls.Add(this.tabRulesLight);
            this.oRiskTabsLight.Controls.Add(this.tabTradingLevelsLight);
            this.oRiskTabsLight.Controls.Add(this.tabTradingPermissionsLight);
            this.oRiskTabsLight.Controls.Add(this.tabSettingsLight);
            this.oRiskTabsLight.Enabled = false;
            this.oRiskTabsLight.Location = new System.Drawing.Point(192, 8);
            this.oRiskTabsLight.Name = "oRiskTabsLight";
            this.oRiskTabsLight.SelectedIndex = 0;
            this.oRiskTabsLight.Size = new System.Drawing.Size(591, 600);
            this.oRiskTabsLight.TabIndex = 1;
            this.oRiskTabsLight.Visible = false;
            this.oRiskTabsLight.SelectedIndexChanged += new System.EventHandler(this.oRiskTabs_SelectedIndexChanged);
            // 
            // tabRulesLight
            // 
            this.tabRulesLight.Controls.Add(this.txtTurnOnLevelLight);
            this.tabRulesLight.Controls.Add(this.label21);
            this.tabRulesLight.Controls.Add(this.txtShutOffLevelLight);
            this.tabRulesLight.Controls.Add(this.label20);
            this.tabRulesLight.Controls.Add(this.cmbRulesLight);
            this.tabRulesLight.Controls.Add(this.label19);
            this.tabRulesLight.Location = new System.Drawing.Point(4, 22);
            this.tabRulesLight.Name = "tabRulesLight";
            this.tabRulesLight.Size = new System.Drawing.Size(583, 574);
            this.tabRulesLight.TabIndex = 0;
            this.tabRulesLight.Text = "Rules";
            this.tabRulesLight.UseVisualStyleBackColor = true;
            // 
            // txtTurnOnLevelLight
            // 
            this.txtTurnOnLevelLight.Location = new System.Drawing.Point(93, 71);
            this.txtTurnOnLevelLight.Margin = new System.Windows.Forms.Padding(5);
            this.txtTurnOnLevelLight.Name = "txtTurnOnLevelLight";
            this.txtTurnOnLevelLight.Size = new System.Drawing.Size(169, 20);
            this.txtTurnOnLevelLight.TabIndex = 2;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(1, 71);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(84, 19);
            this.label21.TabIndex = 21;
            this.label21.Text = "Turn On Level";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtShutOffLevelLight
            // 
            this.txtShutOffLevelLight.Location = new System.Drawing.Point(93, 41);
            this.txtShutOffLevelLight.Margin = new System.Windows.Forms.Padding(5);
            this.txtShutOffLevelLight.Name = "txtShutOffLevelLight";
            this.txtShutOffLevelLight.Size = new System.Drawing.Size(169, 20);
            this.txtShutOffLevelLight.TabIndex = 1;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(3, 41);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(84, 19);
            this.label20.TabIndex = 6;
            this.label20.Text = "Shut Off Level";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbRulesLight
            // 
            this.cmbRulesLight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRulesLight.Items.AddRange(new object[] {
            "MP&L",
            "Open Positions",
            "Shares per Position",
            "Shares Traded",
            "Dollar Value per Position",
            "MP&L per Position",
            "Max Position Value"});
            this.cmbRulesLight.Location = new System.Drawing.Point(93, 10);
            this.cmbRulesLight.Margin = new System.Windows.Forms.Padding(5);
            this.cmbRulesLight.Name = "cmbRulesLight";
            this.cmbRulesLight.Size = new System.Drawing.Size(169, 21);
            this.cmbRulesLight.TabIndex = 0;
            this.cmbRulesLight.SelectedIndexChanged += new System.EventHandler(this.cmbRulesLight_SelectedIndexChanged);
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(3, 10);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(65, 19);
            this.label19.TabIndex = 4;
            this.label19.Text = "Rule";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabTradingLevelsLight
            // 
            this.tabTradingLevelsLight.Controls.Add(this.label22);
            this.tabTradingLevelsLight.Controls.Add(this.cboTradingLevelRestrictionLight);
            this.tabTradingLevelsLight.Location = new System.Drawing.Point(4, 22);
            this.tabTradingLevelsLight.Name = "tabTradingLevelsLight";
            this.tabTradingLevelsLight.Size = new System.Drawing.Size(583, 574);
            this.tabTradingLevelsLight.TabIndex = 0;
            this.tabTradingLevelsLight.Text = "Trading Levels";
            this.tabTradingLevelsLight.UseVisualStyleBackColor = true;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(3, 10);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(84, 19);
            this.label22.TabIndex = 15;
            this.label22.Text = "Restriction";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboTradingLevelRestrictionLight
            // 
            this.cboTradingLevelRestrictionLight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTradingLevelRestrictionLight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTradingLevelRestrictionLight.Items.AddRange(new object[] {
            "All Trading Allowed",
            "Closing Orders Only",
            "No Trading"});
            this.cboTradingLevelRestrictionLight.Location = new System.Drawing.Point(93, 10);
            this.cboTradingLevelRestrictionLight.Name = "cboTradingLevelRestrictionLight";
            this.cboTradingLevelRestrictionLight.Size = new System.Drawing.Size(169, 21);
            this.cboTradingLevelRestrictionLight.TabIndex = 0;
            this.cboTradingLevelRestrictionLight.SelectedIndexChanged += new System.EventHandler(this.cboTradingLevelRestrictionLight_SelectedIndexChanged);
            // 
            // tabTradingPermissionsLight
            // 
            this.tabTradingPermissionsLight.Controls.Add(this.cboTradingPermissionsLight);
            this.tabTradingPermissionsLight.Controls.Add(this.label25);
            this.tabTradingPermissionsLight.Controls.Add(this.txtTradingPermissionValueLight);
            this.tabTradingPermissionsLight.Controls.Add(this.label24);
            this.tabTradingPermissionsLight.Controls.Add(this.label23);
            this.tabTradingPermissionsLight.Controls.Add(this.cboTradingPermissionRestrictionLight);
            this.tabTradingPermissionsLight.Location = new System.Drawing.Point(4, 22);
            this.tabTradingPermissionsLight.Name = "tabTradingPermissionsLight";
            this.tabTradingPermissionsLight.Padding = new System.Windows.Forms.Padding(3);
            this.tabTradingPermissionsLight.Size = new System.Drawing.Size(583, 574);
            this.tabTradingPermissionsLight.TabIndex = 2;
            this.tabTradingPermissionsLight.Text = "Trading Permissions";
            this.tabTradingPermissionsLight.UseVisualStyleBackColor = true;
            // 
            // cboTradingPermissionsLight
            // 
            this.cboTradingPermissionsLight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTradingPermissionsLight.FormattingEnabled = true;
            this.cboTradingPermissionsLight.Items.AddRange(new object[] {
            "Global Trading",
            "Symbol Trading",
            "Maximum Order Value",
            "Underlyer Trading",
            "Maximum Position Value",
            "Equity Maximum Position Size"});
            this.cboTradingPermissionsLight.Location = new System.Drawing.Point(104, 9);
            this.cboTradingPermissionsLight.Name = "cboTradingPermissionsLight";
            this.cboTradingPermissionsLight.Size = new System.Drawing.Size(169, 21);
            this.cboTradingPermissionsLight.TabIndex = 20;
            this.cboTradingPermissionsLight.SelectedIndexChanged += new System.EventHandler(this.cboTradingPermissionsLight_SelectedIndexChanged);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(3, 13);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(96, 13);
            this.label25.TabIndex = 19;
            this.label25.Text = "Trading Permission";
            // 
            // txtTradingPermissionValueLight
            // 
            this.txtTradingPermissionValueLight.Location = new System.Drawing.Point(104, 40);
            this.txtTradingPermissionValueLight.Name = "txtTradingPermissionValueLight";
            this.txtTradingPermissionValueLight.Size = new System.Drawing.Size(169, 20);
            this.txtTradingPermissionValueLight.TabIndex = 0;
            this.txtTradingPermissionValueLight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTradingPermissionValueLight_KeyPress);
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(3, 40);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(84, 19);
            this.label24.TabIndex = 18;
            this.label24.Text = "Stock";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(3, 71);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(84, 19);
            this.label23.TabIndex = 17;
            this.label23.Text = "Restriction";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboTradingPermissionRestrictionLight
            // 
            this.cboTradingPermissionRestrictionLight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTradingPermissionRestrictionLight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTradingPermissionRestrictionLight.Items.AddRange(new object[] {
            "All Trading Allowed",
            "Closing Orders Only",
            "No New Positions"});
            this.cboTradingPermissionRestrictionLight.Location = new System.Drawing.Point(104, 71);
            this.cboTradingPermissionRestrictionLight.Name = "cboTradingPermissionRestrictionLight";
            this.cboTradingPermissionRestrictionLight.Size = new System.Drawing.Size(169, 21);
            this.cboTradingPermissionRestrictionLight.TabIndex = 1;
            this.cboTradingPermissionRestrictionLight.SelectedIndexChanged += new System.EventHandler(this.cboTradingPermissionRestrictionLight_SelectedIndexChanged);
            // 
            // tabSettingsLight
            // 
            this.tabSettingsLight.Location = new System.Drawing.Point(4, 22);
            this.tabSettingsLight.Name = "tabSettingsLight";
            this.tabSettingsLight.Size = new System.Drawing.Size(583, 574);
            this.tabSettingsLight.TabIndex = 1;
            this.tabSettingsLight.Text = "Settings";
            this.tabSettingsLight.UseVisualStyleBackColor = true;
            // 
            // menuLight
            // 
            this.menuLight.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.oRealAlertsLight,
            this.menuItem8});
            this.menuItem1.Text = "&Windows";
            // 
            // oRealAlertsLight
            // 
            this.oRealAlertsLight.Index = 0;
            this.oRealAlertsLight.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.oRealAlertsLight.Text = "&Realtime Alerts";
            this.oRealAlertsLight.Click += new System.EventHandler(this.oRealAlerts_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 1;
            this.menuItem8.Text = "&Quit";
            this.menuItem8.Click += new System.EventHandler(this.mnuQuit_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(708, 616);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 32);
            this.btnReset.TabIndex = 11;
            this.btnReset.Text = "Rese&t";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // frmMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(785, 685);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnDuplicate);
            this.Controls.Add(this.oCopyButton);
            this.Controls.Add(this.oReload);
            this.Controls.Add(this.oCurrentStatus);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txtTrader);
            this.Controls.Add(this.oSave);
            this.Controls.Add(this.oDelete);
            this.Controls.Add(this.oAdd);
            this.Controls.Add(this.oTraderTree);
            this.Controls.Add(this.oRiskTabs);
            this.Controls.Add(this.oRiskTabsLight);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Menu = this.menu;
            this.Name = "frmMain";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Ralrevio Auto Risk ";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
            this.Closed += new System.EventHandler(this.frmMain_Closed);
            this.Load += new System.EventHandler(this.Form_Load);
            this.oRiskTabs.ResumeLayout(false);
            this.tabRules.ResumeLayout(false);
            this.tabRules.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.rulesTabControl.ResumeLayout(false);
            this.oParsed.ResumeLayout(false);
            this.oRaw.ResumeLayout(false);
            this.tabTradingLevels.ResumeLayout(false);
            this.tabTradingLevels.PerformLayout();
            this.tradingLevelsTabControl.ResumeLayout(false);
            this.tabParsedTradingLevels.ResumeLayout(false);
            this.tabRawTradingLevels.ResumeLayout(false);
            this.tabTradingPermissions.ResumeLayout(false);
            this.tabTradingPermissions.PerformLayout();
            this.tradingPermissionsTabControl.ResumeLayout(false);
            this.tabParsedTradingPermissions.ResumeLayout(false);
            this.tabRawTradingPermissions.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.tabSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.helpPanel)).EndInit();
            this.oRiskTabsLight.ResumeLayout(false);
            this.tabRulesLight.ResumeLayout(false);
            this.tabRulesLight.PerformLayout();
            this.tabTradingLevelsLight.ResumeLayout(false);
            this.tabTradingPermissionsLight.ResumeLayout(false);
            this.tabTradingPermissionsLight.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	}
}
