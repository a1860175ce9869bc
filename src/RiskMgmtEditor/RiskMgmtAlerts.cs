/*
 * Shows realtime trader alerts in a list that can be filtered by office or trader.
 * Alerts.startAlerts runs on a background thread and hands each batch to addAlerts. addAlerts
 * keeps only rows for known traders that are not already present, and stages them in oTable. Every
 * 2500 ms, oLVTimer_Tick on the UI thread appends the staged rows to the list, plays any sound,
 * shows the tray icon or pop-ups, and merges the rows into the accumulated table in oAlertsDS.
 * Selecting a tree node rebuilds the list from a DataView over that accumulated table. The code
 * here only reads the public fields oOfficeTraders, oAlertSetting and oDB before any of it assigns
 * them, so they need values before the form loads.
 */
using System; 
using System.Text; 
using System.Windows.Forms; 
using RiskMgmtLogic; 
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Globalization;
using System.Threading;
using System.Runtime.InteropServices;
using System.Media;
using System.Drawing;
using System.Xml;
using System.IO;
namespace RiskMgmtEditor {
	public class RiskMgmtAlerts : System.Windows.Forms.Form {
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label oLastUpdate;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtTrader;
		private System.Windows.Forms.TreeView oAlertTraders;

		//Form State Variables
		private Alerts oAlertRetriever = null;
		/// <summary>
		/// Staging table with the Alerts schema (cloned in initAlerts), holding rows that have not
		/// yet been shown or merged.
		/// </summary>
		private DataTable oTable = null;
		/// <summary>
		/// Holds the accumulated "Alerts" table. Every DataView in renderAlerts reads from it, and
		/// addAlerts checks it for duplicates.
		/// </summary>
		private DataSet oAlertsDS = null;
		// Guards the staging and accumulated tables between the retriever and the timer.
		private readonly object alertsLock = new object();
		/// <summary>
		/// True once the timer has shown and merged the staged rows. addAlerts sets it to false
		/// only when it stages at least one row, and the timer sets it back.
		/// </summary>
		private bool blnCurrent = true;
		/// <summary>
		/// Stops addLVAlerts() from playing a sound on its first pass. It is cleared at the end of
		/// that pass.
		/// </summary>
		private bool initialLoad = true;
		/// <summary>
		/// Maps a message type (see getMessageType) to an AlertMessageOption. Alerts whose type is
		/// missing are drawn bold with default colours and tagged as new.
		/// </summary>
		public Hashtable oAlertSetting = null;
		/// <summary>
		/// Limits each addLVAlerts() pass to one sound. It is reset at the start of every pass and
		/// set by playFile.
		/// </summary>
		private bool soundPlayed = false;
		/// <summary>
		/// Once set, later alerts leave the tray text alone until the user double-clicks the tray
		/// icon, which clears this flag.
		/// </summary>
		private bool notifyDisplayed = false;
		/// <summary>
		/// Rows with Trader and GroupBelongsTo. They decide which incoming alerts are kept, give
		/// each alert its office, and build the tree.
		/// </summary>
		public DataTable oOfficeTraders = null;
		private System.ComponentModel.IContainer components = null;
		private Thread oAlertThread = null;
		private System.Windows.Forms.Button oCopyButton;
		private System.Windows.Forms.ColumnHeader oOffice;
		private System.Windows.Forms.ColumnHeader oTrader;
		private System.Windows.Forms.ColumnHeader oTime;
		private System.Windows.Forms.ColumnHeader oWhat;
		private System.Windows.Forms.ListView oLVAlerts;
		private System.Windows.Forms.Timer oLVTimer;
		private System.Data.DataView oView;
		private System.Windows.Forms.NotifyIcon oAlertNotify;
		private ListViewColumnSorter lvAlertColumnSorter;
		/// <summary>
		/// Flags for the winmm PlaySound call. Only SND_FILENAME | SND_ASYNC is used, so a wave
		/// file is played by path without blocking the UI thread.
		/// </summary>
		const int SND_ALIAS = 0x00010000; 
		const int SND_FILENAME = 0x00020000; 
		const int SND_ASYNC = 0x0001;
		/// <summary>
		/// Raised on a list double-click with the Trader column text of the selected row.
		/// </summary>
		public delegate void Message(string TraderID);
		public event Message OnMessage = null;

		
		[System.Runtime.InteropServices.DllImport ("winmm.dll", EntryPoint = "PlaySound")]
		public static extern bool PlaySound(string lpszName, IntPtr hModule, int dwFlags); 
		/// <summary>
		/// Used to turn raw alert text into display text and to expand the message code after
		/// "-&gt; ".
		/// </summary>
		public DBSettings oDB = null;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Panel pnlMainData;
        /// <summary>
        /// Stored in each ListViewItem.Tag. IsNew is true only for rows whose type has no setting,
        /// and those stay bold until clicked.
        /// </summary>
        private struct AlertRowTagData
        {
            private bool _isNew;
            public bool IsNew
            {
                get { return _isNew; }
                set { _isNew = value; }
            }
        }
		/// <summary>
		/// In Alerts mode this form is the main window: Close really closes it and the Auto Risk
		/// and Settings buttons are shown. In any other mode it hides instead of closing.
		/// </summary>
		private ApplicationInstanceMode _instanceMode;
		private System.Windows.Forms.Form editor;

		public ApplicationInstanceMode InstanceMode {
			set { this._instanceMode = value; }
		}
		public System.Windows.Forms.Form Editor {
			set { editor = value; }
		}
		/// <summary>
		/// These fields hold the last applied layout. Resize and SplitterMoved shift controls by
		/// the change from these values and then store the new ones.
		/// </summary>
		private Size formSize;
		private Point btnCopyLocation;
		private Point btnCloseLocation;
        private Point btnRMELocation;
        private Point btnSettingsLocation;
		private Size pnlMainDataSize;
        private Button btnRME;
        private System.Windows.Forms.Timer tmrFlashNotifyIcon;
        /// <summary>
        /// Chooses which tray icon frame tmrFlashNotifyIcon shows next.
        /// </summary>
        private bool _bAlertLeftIconDisplayed = true;
        private int splitterDistance;
        private Button btnSettings;
        public CheckBox chkShowPopups;

		public RiskMgmtAlerts() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
                    components.Dispose();
                }
			}
			// Stops the retrieval thread so it stops delivering batches once the form is gone. Any
			// exception from Abort is ignored.
			try {
				if(oAlertThread != null) {
					oAlertThread.Abort();
				}
			}
			catch {
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RiskMgmtAlerts));
            this.cmdClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.oLastUpdate = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtTrader = new System.Windows.Forms.TextBox();
            this.oAlertTraders = new System.Windows.Forms.TreeView();
            this.oCopyButton = new System.Windows.Forms.Button();
            this.oLVAlerts = new System.Windows.Forms.ListView();
            this.oOffice = new System.Windows.Forms.ColumnHeader();
            this.oTrader = new System.Windows.Forms.ColumnHeader();
            this.oTime = new System.Windows.Forms.ColumnHeader();
            this.oWhat = new System.Windows.Forms.ColumnHeader();
            this.oLVTimer = new System.Windows.Forms.Timer(this.components);
            this.oAlertNotify = new System.Windows.Forms.NotifyIcon(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlMainData = new System.Windows.Forms.Panel();
            this.btnRME = new System.Windows.Forms.Button();
            this.tmrFlashNotifyIcon = new System.Windows.Forms.Timer(this.components);
            this.btnSettings = new System.Windows.Forms.Button();
            this.chkShowPopups = new System.Windows.Forms.CheckBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlMainData.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(289, 528);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(96, 32);
            this.cmdClose.TabIndex = 3;
            this.cmdClose.Text = "Clos&e";
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(184, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "Last Update:";
            // 
            // oLastUpdate
            // 
            this.oLastUpdate.ForeColor = System.Drawing.Color.Red;
            this.oLastUpdate.Location = new System.Drawing.Point(256, 8);
            this.oLastUpdate.Name = "oLastUpdate";
            this.oLastUpdate.Size = new System.Drawing.Size(296, 16);
            this.oLastUpdate.TabIndex = 5;
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(8, 8);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(56, 23);
            this.label11.TabIndex = 9;
            this.label11.Text = "Trader";
            // 
            // txtTrader
            // 
            this.txtTrader.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtTrader.Location = new System.Drawing.Point(64, 8);
            this.txtTrader.Name = "txtTrader";
            this.txtTrader.Size = new System.Drawing.Size(85, 20);
            this.txtTrader.TabIndex = 8;
            this.txtTrader.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTrader_KeyDown);
            // 
            // oAlertTraders
            // 
            this.oAlertTraders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.oAlertTraders.HideSelection = false;
            this.oAlertTraders.Location = new System.Drawing.Point(0, 0);
            this.oAlertTraders.Name = "oAlertTraders";
            this.oAlertTraders.Size = new System.Drawing.Size(176, 488);
            this.oAlertTraders.TabIndex = 13;
            this.oAlertTraders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.oAlertTraders_AfterSelect);
            // 
            // oCopyButton
            // 
            this.oCopyButton.Location = new System.Drawing.Point(187, 528);
            this.oCopyButton.Name = "oCopyButton";
            this.oCopyButton.Size = new System.Drawing.Size(96, 32);
            this.oCopyButton.TabIndex = 14;
            this.oCopyButton.Text = "&Copy";
            this.oCopyButton.Click += new System.EventHandler(this.oCopyButton_Click);
            // 
            // oLVAlerts
            // 
            this.oLVAlerts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.oOffice,
            this.oTrader,
            this.oTime,
            this.oWhat});
            this.oLVAlerts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.oLVAlerts.FullRowSelect = true;
            this.oLVAlerts.GridLines = true;
            this.oLVAlerts.HideSelection = false;
            this.oLVAlerts.Location = new System.Drawing.Point(0, 0);
            this.oLVAlerts.MultiSelect = false;
            this.oLVAlerts.Name = "oLVAlerts";
            this.oLVAlerts.ShowItemToolTips = true;
            this.oLVAlerts.Size = new System.Drawing.Size(701, 488);
            this.oLVAlerts.TabIndex = 15;
            this.oLVAlerts.UseCompatibleStateImageBehavior = false;
            this.oLVAlerts.View = System.Windows.Forms.View.Details;
            this.oLVAlerts.MouseClick += new System.Windows.Forms.MouseEventHandler(this.oLVAlerts_MouseClick);
            this.oLVAlerts.DoubleClick += new System.EventHandler(this.oLVAlerts_DoubleClick);
            this.oLVAlerts.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.oLVAlerts_ColumnClick);
            // 
            // oOffice
            // 
            this.oOffice.Text = "Office";
            this.oOffice.Width = 103;
            // 
            // oTrader
            // 
            this.oTrader.Text = "Trader";
            this.oTrader.Width = 78;
            // 
            // oTime
            // 
            this.oTime.Text = "Time";
            this.oTime.Width = 150;
            // 
            // oWhat
            // 
            this.oWhat.Text = "What Happened";
            this.oWhat.Width = 394;
            // 
            // oLVTimer
            // 
            this.oLVTimer.Enabled = true;
            this.oLVTimer.Interval = 2500;
            this.oLVTimer.Tick += new System.EventHandler(this.oLVTimer_Tick);
            // 
            // oAlertNotify
            // 
            this.oAlertNotify.Icon = ((System.Drawing.Icon)(resources.GetObject("oAlertNotify.Icon")));
            this.oAlertNotify.DoubleClick += new System.EventHandler(this.oAlertNotify_DoubleClick);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.oAlertTraders);
            this.splitContainer1.Panel1MinSize = 100;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.oLVAlerts);
            this.splitContainer1.Size = new System.Drawing.Size(881, 488);
            this.splitContainer1.SplitterDistance = 176;
            this.splitContainer1.TabIndex = 16;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // pnlMainData
            // 
            this.pnlMainData.Controls.Add(this.splitContainer1);
            this.pnlMainData.Location = new System.Drawing.Point(11, 34);
            this.pnlMainData.Name = "pnlMainData";
            this.pnlMainData.Size = new System.Drawing.Size(881, 488);
            this.pnlMainData.TabIndex = 17;
            // 
            // btnRME
            // 
            this.btnRME.Location = new System.Drawing.Point(11, 528);
            this.btnRME.Name = "btnRME";
            this.btnRME.Size = new System.Drawing.Size(80, 32);
            this.btnRME.TabIndex = 18;
            this.btnRME.Text = "&Auto Risk";
            this.btnRME.UseVisualStyleBackColor = true;
            this.btnRME.Click += new System.EventHandler(this.btnRME_Click);
            // 
            // tmrFlashNotifyIcon
            // 
            this.tmrFlashNotifyIcon.Interval = 500;
            this.tmrFlashNotifyIcon.Tick += new System.EventHandler(this.tmrFlashNotifyIcon_Tick);
            // 
            // btnSettings
            // 
            this.btnSettings.Location = new System.Drawing.Point(96, 528);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(80, 32);
            this.btnSettings.TabIndex = 19;
            this.btnSettings.Text = "&Settings";
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // chkShowPopups
            // 
            this.chkShowPopups.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowPopups.AutoSize = true;
            this.chkShowPopups.Checked = true;
            this.chkShowPopups.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowPopups.Location = new System.Drawing.Point(791, 537);
            this.chkShowPopups.Name = "chkShowPopups";
            this.chkShowPopups.Size = new System.Drawing.Size(95, 17);
            this.chkShowPopups.TabIndex = 20;
            this.chkShowPopups.Text = "Show Pop-ups";
            this.chkShowPopups.UseVisualStyleBackColor = true;
            // 
            // RiskMgmtAlerts
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(904, 572);
            this.Controls.Add(this.chkShowPopups);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.btnRME);
            this.Controls.Add(this.pnlMainData);
            this.Controls.Add(this.oCopyButton);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txtTrader);
            this.Controls.Add(this.oLastUpdate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(200, 200);
            this.Name = "RiskMgmtAlerts";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Realtime Alerts";
            this.Load += new System.EventHandler(this.RiskMgmtAlerts_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.RiskMgmtAlerts_Closing);
            this.Resize += new System.EventHandler(this.RiskMgmtAlerts_Resize);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.pnlMainData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Receives each batch from the Alerts retriever. It fills only the staging table oTable,
		/// which is cleared once the timer has shown and merged it; until then a new batch is
		/// added to the rows still staged. The accumulated Alerts table is merged later by the
		/// timer on the UI thread, under the same lock.
		/// </summary>
		public void addAlerts(DataTable oAlertsTable) {
			int TotalRows;
			DataRow[] SelectedRows;
			DataRow NewRow;
			int currentRow = 0;
			int newAlerts = 0;

			TotalRows = oAlertsTable.Rows.Count;
			// The lock covers the whole try, and every exception is swallowed, so a batch that
			// fails part-way returns without an error.
			lock (alertsLock)
			try {
				// Clearing happens only after the timer has consumed the last staging batch.
				// Otherwise the new rows are appended to the ones still waiting.
				if (blnCurrent) {
					oTable.Rows.Clear();
				}
				
				for (currentRow = 0; currentRow < TotalRows; currentRow++) {
					// An alert with UserID "AB1" is kept only if oOfficeTraders has a Trader
					// 'AB1'. The first matching row's GroupBelongsTo becomes the alert's Office.
					SelectedRows = oOfficeTraders.Select ("Trader='" +
					oAlertsTable.Rows[currentRow]["UserID"].ToString() + "'");
					if (SelectedRows.GetLength(0) > 0) {
						// A row counts as a duplicate when trader, time and alert text all match a
						// row already accumulated or still staged, so a batch that repeats earlier
						// rows adds nothing. Quotes in the alert text are doubled so the filter
						// expression stays valid.
						string oFilter = "Trader='" +
							oAlertsTable.Rows[currentRow]["UserID"].ToString() +
							"' AND Time='" + oAlertsTable.Rows[currentRow]["AlertTime"].ToString() +
							"' AND Alert='" + oAlertsTable.Rows[currentRow]["UserValue"].ToString().Replace("'","''") + "'";
						if (oAlertsDS.Tables["Alerts"].Select (oFilter).GetLength(0) == 0 && oTable.Select (oFilter).GetLength(0) == 0){
							NewRow = oTable.NewRow();
							NewRow["Office"] = SelectedRows[0]["GroupBelongsTo"].ToString();
							NewRow["Trader"] = oAlertsTable.Rows[currentRow]["UserID"].ToString();
							NewRow["Time"] = oAlertsTable.Rows[currentRow]["AlertTime"].ToString();
							NewRow["Alert"] = oAlertsTable.Rows[currentRow]["UserValue"].ToString();
							oTable.Rows.Add(NewRow);
							newAlerts++;
						}
					}
				}
				// An empty or all-duplicate batch leaves blnCurrent unchanged, so it causes no
				// redraw.
				if (newAlerts > 0)
                {
					blnCurrent = false;
				} 	//Only set flag if we really had new alerts
			}
			catch(Exception){
			}
		}

		private void initAlerts() {
			// Time is typed DateTime, so the "Time DESC" sort in renderAlerts is chronological
			// rather than textual.
			DataTable oTable = new DataTable("Alerts");
			oTable.Columns.Add("Office",System.Type.GetType("System.String"));
			oTable.Columns.Add("Trader",System.Type.GetType("System.String"));
			oTable.Columns.Add("Time",System.Type.GetType("System.DateTime"));
			oTable.Columns.Add("Alert",System.Type.GetType("System.String"));
			oAlertsDS = new DataSet("AlertsDS");
			oAlertsDS.Tables.Add(oTable);
            // Clone copies the columns without the rows, so the staged rows line up with the
            // accumulated table when the timer merges them.
            this.oTable = oAlertsDS.Tables["Alerts"].Clone();
            try {
                // Selecting the root fires AfterSelect, and renderAlerts then sets oView.
                // addLVAlerts() and the Copy button read oView, so this runs before the retriever
                // thread starts.
                oAlertTraders.SelectedNode = oAlertTraders.TopNode;
            }
            catch (Exception) {
            }

            try{
                // addAlerts may be called from the retriever thread rather than the UI thread,
                // which is why it touches only data tables, under alertsLock.
                oAlertRetriever = new Alerts(ConnectionType.ReplicateDB, new appendAlerts(this.addAlerts));
				oAlertThread = new Thread(new ThreadStart(oAlertRetriever.startAlerts));
				// A background thread does not keep the process alive after the forms close.
				oAlertThread.IsBackground = true;
				oAlertThread.Start();
			}
			catch(Exception){
			}
		}

		private void renderAlerts() {
			// The node Tag picks the filter. "R" shows every row, "O" matches Office to the node
			// text, and "T" matches Trader. For example, an office node "NY" gives Office='NY'.
			// oView is kept so that later staged rows use the same RowFilter.
			switch (Convert.ToString(oAlertTraders.SelectedNode.Tag)) {
				case "R":
					oView = new DataView();
					oView.Table = oAlertsDS.Tables["Alerts"];
					oView.AllowEdit = false;
					oView.AllowDelete = false;
					oView.AllowNew = false;
					oView.Sort = "Time DESC";
					addLVAlerts(oView);
					break;
				case "O":
					oView = new DataView();
					oView.Table = oAlertsDS.Tables["Alerts"];
					oView.AllowEdit = false;
					oView.AllowDelete = false;
					oView.AllowNew = false;
					oView.Sort = "Time DESC";
					oView.RowFilter = "Office='" + oAlertTraders.SelectedNode.Text + "'";
					addLVAlerts(oView);
					break;
				case "T":
					oView = new DataView();
					oView.Table = oAlertsDS.Tables["Alerts"];
					oView.AllowEdit = false;
					oView.AllowDelete = false;
					oView.AllowNew = false;
					oView.Sort = "Time DESC";
					oView.RowFilter = "Trader='" + oAlertTraders.SelectedNode.Text + "'";
					// Echoes the selected trader into the search box so the two stay in step.
					txtTrader.Text = oAlertTraders.SelectedNode.Text;
					addLVAlerts(oView);
					break;
			}
		}

		private void loadOfficesTradersTree() {
			ArrayList oOffices = new ArrayList();
			ArrayList oTraders = new ArrayList();
			TreeNode oOT;
			int oOfficeNodeIndex = 0;
			try {
				oAlertTraders.BeginUpdate();
				oAlertTraders.Nodes.Clear();
				// Builds three levels: a root tagged "R", offices tagged "O", and traders tagged
				// "T". renderAlerts switches on these tags.
				oAlertTraders.Nodes.Add(new TreeNode("Offices"));
				oAlertTraders.Nodes[0].Tag = "R";
				foreach (DataRow oR in oOfficeTraders.Rows) {
					if (!oOffices.Contains(oR["GroupBelongsTo"].ToString())) {
						oOffices.Add(oR["GroupBelongsTo"].ToString());
						oOT = new TreeNode();
						oOT.Tag = "O";
						oOT.Text = oR["GroupBelongsTo"].ToString();
						// Remembers the index of the office just added. Each new trader goes under
						// the most recently added office, so rows of one office must be grouped
						// together for traders to land under their own office.
						oOfficeNodeIndex = oAlertTraders.Nodes[0].Nodes.Add(oOT);
					}
					// Trader names are trimmed and added only once, under the office of their
					// first row.
					if (!oTraders.Contains(oR["Trader"].ToString().Trim())) {
						oTraders.Add(oR["Trader"].ToString().Trim());
						oOT = new TreeNode();
						oOT.Tag = "T";
						oOT.Text = oR["Trader"].ToString().Trim();
						oAlertTraders.Nodes[0].Nodes[oOfficeNodeIndex].Nodes.Add(oOT);
					}                   
				}
				oAlertTraders.EndUpdate();
			}
			catch {
				
			}
			oOffices = null;
			oTraders = null;
		}

		private void txtTrader_KeyDown(object sender, KeyEventArgs e) {
			Keys oKey = e.KeyCode;
			// Enter or Space looks the trader up. The text is already uppercase from
			// CharacterCasing, and selecting the node triggers renderAlerts through AfterSelect.
			if(oKey == Keys.Return || oKey == Keys.Space) {
				TreeNode oNode;
				oNode = getAlertTraderNode(txtTrader.Text.ToUpper());
				if(oNode != null) {
					oAlertTraders.SelectedNode = oNode;
				}
				else {
					MessageBox.Show("Can't find specified trader", "Invalid trader", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					txtTrader.Focus();
				}
				e.Handled = true;
			}
		}

		private TreeNode getAlertTraderNode(string traderName) {
			// Finds the trader's office from the first matching row, then searches only that
			// office's node. It returns null if the trader is unknown or absent from that office's
			// branch.
			DataRow[] oRs = oOfficeTraders.Select("Trader='" + traderName.Replace("'", "''") + "'");
			if (oRs.GetLength(0) == 0) {
				return null;
			}
			foreach (TreeNode officeNode in oAlertTraders.Nodes[0].Nodes) {
				if (officeNode.Text == oRs[0]["GroupBelongsTo"].ToString()) {
					foreach (TreeNode traderNode in officeNode.Nodes) {
						if (traderNode.Text == traderName) {
							return traderNode;
						}
					}
				}
			}
			return null;
		}

		private void cmdClose_Click(object sender, System.EventArgs e) {
			if (_instanceMode == ApplicationInstanceMode.Alerts) {
				this.Close();
            }
            else {
				this.Hide();
			}
		}

        private void RiskMgmtAlerts_Load(object sender, System.EventArgs e) {
			if (_instanceMode == ApplicationInstanceMode.Alerts) {
				this.Text = "Ralrevio Auto Risk " + this.Text;
            }
            else {
                this.ShowIcon=false;
                this.ShowInTaskbar=false;
                this.btnRME.Visible = false;
                this.btnSettings.Visible = false;
            }
            // Column 2 is Time, so the list starts newest first.
            lvAlertColumnSorter = new ListViewColumnSorter(2, System.Windows.Forms.SortOrder.Descending);
            loadOfficesTradersTree();
            // Runs after the tree is built, because initAlerts selects its top node.
            // StoreOriginalLayout comes last so Resize does nothing until a baseline exists.
            initAlerts();
			StoreOriginalLayout();
		}

		private void StoreOriginalLayout() {
			formSize = this.Size;
			pnlMainDataSize = this.pnlMainData.Size;
			btnCopyLocation = this.oCopyButton.Location;
			btnCloseLocation = this.cmdClose.Location;
			btnRMELocation = this.btnRME.Location;
			btnSettingsLocation = this.btnSettings.Location;
			splitterDistance = this.splitContainer1.SplitterDistance;
		}

		private void RiskMgmtAlerts_Resize(object sender, System.EventArgs e) {
			if (this.WindowState == FormWindowState.Minimized) {
				return;
			}
			// A resize before Load (such as the font scaling at load) has no stored layout to
			// measure against.
			if (formSize.IsEmpty) {
				return;
			}
			Control oForm = (Control)sender;
			// If the form grows by 100 px wide and 50 px high, the panel grows by 100×50 and the
			// bottom buttons move 50 px down with X unchanged. The new sizes then become the
			// baseline.
			int widthDifference = oForm.Size.Width - formSize.Width;
			int heightDifference = oForm.Size.Height - formSize.Height;
			pnlMainData.Size = new System.Drawing.Size(pnlMainDataSize.Width + widthDifference, pnlMainDataSize.Height + heightDifference);
			oCopyButton.Location = new System.Drawing.Point(btnCopyLocation.X, btnCopyLocation.Y + heightDifference);
			cmdClose.Location = new System.Drawing.Point(btnCloseLocation.X, btnCloseLocation.Y + heightDifference);
			btnRME.Location = new System.Drawing.Point(btnRMELocation.X, btnRMELocation.Y + heightDifference);
			btnSettings.Location = new System.Drawing.Point(btnSettingsLocation.X, btnSettingsLocation.Y + heightDifference);
			formSize = oForm.Size;
			pnlMainDataSize = pnlMainData.Size;
			btnCopyLocation = oCopyButton.Location;
			btnCloseLocation = cmdClose.Location;
			btnRMELocation = btnRME.Location;
			btnSettingsLocation = btnSettings.Location;
		}

		private void splitContainer1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e) {
			//adjust the Copy and Close buttons
			//based on the location of the Split Container.

            int splitDifference = splitContainer1.SplitterDistance - splitterDistance;
            // If the splitter moves from 176 to 226, Copy and Close shift 50 px right. Auto Risk
            // and Settings stay where they are.
            oCopyButton.Location = new System.Drawing.Point(btnCopyLocation.X + splitDifference, btnCopyLocation.Y);
            cmdClose.Location = new System.Drawing.Point(btnCloseLocation.X + splitDifference, btnCloseLocation.Y);
            splitterDistance = splitContainer1.SplitterDistance;
			// These are the same baselines Resize uses, so the two handlers stay consistent.
			btnCopyLocation = oCopyButton.Location;
			btnCloseLocation = cmdClose.Location;
		}

		private void RiskMgmtAlerts_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (_instanceMode == ApplicationInstanceMode.Alerts) {
				if (MessageBox.Show("Are you sure you want to exit?", "Shutting down", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No) {
					e.Cancel = true;
				}
            }
            else {
				// In any other mode the close is cancelled and the form is hidden, so the same
				// instance can be shown again later.
				e.Cancel = true;
				this.Hide();
			}
		}

		

		private void oCopyButton_Click(object sender, System.EventArgs e) {
			StringBuilder sb = new StringBuilder();
			// Writes one tab-separated line per row of the current view, in its sort order. Times
			// use the invariant "G" format.
			for (int i = 0; i < oView.Count; i++) {
				sb.Append (oView[i]["Office"].ToString() + "\t");
				sb.Append (oView[i]["Trader"].ToString() + "\t");
				sb.Append (DateTime.Parse(oView[i]["Time"].ToString()).ToString("G", DateTimeFormatInfo.InvariantInfo) + "\t");
				sb.Append (oView[i]["Alert"].ToString() + "\r\n");
			}
			// Passing true keeps the text on the clipboard after the application exits.
			Clipboard.SetDataObject(sb.ToString(), true);
		}

		private void addLVAlerts() {
			ListViewItem olv;
			ArrayList oItemList = new ArrayList();
			string msgType = "";
			soundPlayed = false;
			this.oLVAlerts.Cursor = System.Windows.Forms.Cursors.AppStarting;
			this.oLVAlerts.SuspendLayout();
			// Applies the current view's filter to the staging rows, so a list filtered to one
			// office or trader receives only matching new alerts. Items are appended, not cleared.
			// The filter is reset below so it does not stick to the staging table.
			oTable.DefaultView.RowFilter = oView.RowFilter;
			foreach (DataRowView oR in oTable.DefaultView) {
				msgType = getMessageType(oR["Alert"].ToString());
				if (oAlertSetting.Contains(msgType)) {
					AlertMessageOption alertOption = (AlertMessageOption)oAlertSetting[msgType];
					olv = new ListViewItem(oR["Office"].ToString());
					olv.ForeColor = alertOption.myColor;
					olv.Font = alertOption.myFont;
					olv.SubItems.Add(oR["Trader"].ToString(), alertOption.myColor, Color.White, alertOption.myFont);
					olv.SubItems.Add(DateTime.Parse(oR["Time"].ToString()).ToString ("G", DateTimeFormatInfo.InvariantInfo), alertOption.myColor, Color.White, alertOption.myFont);
					olv.SubItems.Add(oDB.TranslateAlertMessage(oR["Alert"].ToString()), alertOption.myColor, Color.White, alertOption.myFont);
					olv.ToolTipText = oR["Alert"].ToString();
                    AlertRowTagData ardRowTag = new AlertRowTagData();
					ardRowTag.IsNew = false;
					olv.Tag = ardRowTag;
					if (!initialLoad) {
						// Only one sound plays per pass, because playFile sets soundPlayed.
						if (alertOption.mySound == true && soundPlayed == false) {
							playFile(alertOption.myWave);
						}
					}
					if (alertOption.myNotify == true && notifyDisplayed == false) {
						try {
							// Passes the part after "-> " to retrieveFullAlertMessage. For "reason
							// -> LOSS: 500", that part is "LOSS: 500".
							msgType = oDB.retrieveFullAlertMessage(oR["Alert"].ToString().Substring(oR["Alert"].ToString().IndexOf("-> ") + 3).Trim());
							this.oAlertNotify.Text = "Trader: " + oR["Trader"].ToString() + " Action:" + msgType;
							this.oAlertNotify.Visible = true;
							notifyDisplayed = true;
                            this.tmrFlashNotifyIcon.Start();
						}
						catch {
							// Even if the lookup fails, the icon is shown and starts flashing; its
							// text is left unchanged.
							this.oAlertNotify.Visible = true;
							notifyDisplayed = true;
							this.tmrFlashNotifyIcon.Start();
						}
					}

					// Unlike the sound, a pop-up opens for every matching row in the pass.
					if (alertOption.PopupWindow && chkShowPopups.Checked)
					{
						try {
							StringBuilder msg = new StringBuilder("The following event has occured:\r\n\r\n");
							msg.Append("Trader ID: " + oR["Trader"].ToString() + "\r\n");
							msg.Append("Office: " + oR["Office"].ToString() + "\r\n");
							msg.Append("Time: " + DateTime.Parse(oR["Time"].ToString()).ToString("HH:mm:ss") + "\r\n");
							msg.Append("Action: " + oDB.retrieveFullAlertMessage(oR["Alert"].ToString().Substring(oR["Alert"].ToString().IndexOf("-> ") + 3).Trim()) + "\r\n");
							// The reason is the text before "->". For "reason -> LOSS: 500", that
							// is "reason ".
							msg.Append("Reason: " + oR["Alert"].ToString().Substring(0, oR["Alert"].ToString().IndexOf("->")) + "\r\n");
							
							frmAlertMessage frm = new frmAlertMessage();
							frm.Message = msg.ToString();
							frm.Show(this);
						}
						catch{}
					}
				}
				else {
					olv = new ListViewItem(oR["Office"].ToString());
					olv.Font = new Font(olv.Font, System.Drawing.FontStyle.Bold); 
					olv.SubItems.Add(oR["Trader"].ToString());
					olv.SubItems.Add(DateTime.Parse(oR["Time"].ToString()).ToString ("G", DateTimeFormatInfo.InvariantInfo));
					olv.SubItems.Add(oDB.TranslateAlertMessage(oR["Alert"].ToString()));
					olv.ToolTipText = oR["Alert"].ToString();
                    AlertRowTagData ardRowTag = new AlertRowTagData();
					ardRowTag.IsNew = true;
					olv.Tag = ardRowTag;
				}
				oItemList.Add(olv);
			}
			oTable.DefaultView.RowFilter = "";
			// The sorter is detached during AddRange so items are not sorted one by one.
			// Reattaching it sorts them once.
			oLVAlerts.ListViewItemSorter = null;
			oLVAlerts.Items.AddRange((ListViewItem[]) oItemList.ToArray(typeof (ListViewItem)));
			oLVAlerts.ListViewItemSorter = lvAlertColumnSorter;
			oLVAlerts.ResumeLayout();
			oLVAlerts.Cursor = System.Windows.Forms.Cursors.Default;
			this.initialLoad = false;
		}

		/// <summary>
		/// Rebuilds the whole list from the given view. It plays no sound and shows no tray text or
		/// pop-up, so changing the tree selection does not replay alerts.
		/// </summary>
		private void addLVAlerts(DataView filterView) {
			ListViewItem olv;
			ArrayList oItemList = new ArrayList();
			string msgType = "";
			oLVAlerts.Cursor = System.Windows.Forms.Cursors.AppStarting;
			oLVAlerts.SuspendLayout();
			oLVAlerts.Items.Clear();
			foreach (DataRowView oR in filterView) {
				msgType = getMessageType(oR["Alert"].ToString());
				if (oAlertSetting.Contains(msgType)) {
					AlertMessageOption alertOption = (AlertMessageOption)oAlertSetting[msgType];
					olv = new ListViewItem(oR["Office"].ToString());
					olv.ForeColor = alertOption.myColor;
					olv.Font = alertOption.myFont;
					olv.SubItems.Add(oR["Trader"].ToString(), alertOption.myColor, Color.White, alertOption.myFont);
					olv.SubItems.Add(DateTime.Parse(oR["Time"].ToString()).ToString ("G", DateTimeFormatInfo.InvariantInfo), alertOption.myColor, Color.White, alertOption.myFont);
					olv.SubItems.Add(oDB.TranslateAlertMessage(oR["Alert"].ToString()), alertOption.myColor, Color.White, alertOption.myFont);
					olv.ToolTipText = oR["Alert"].ToString();
                    AlertRowTagData ardRowTag = new AlertRowTagData();
					ardRowTag.IsNew = false;
					olv.Tag = ardRowTag;
				}
				else {
					olv = new ListViewItem(oR["Office"].ToString());
					olv.Font = new Font(olv.Font, System.Drawing.FontStyle.Bold); 
					olv.SubItems.Add(oR["Trader"].ToString());
					olv.SubItems.Add(DateTime.Parse(oR["Time"].ToString()).ToString ("G", DateTimeFormatInfo.InvariantInfo));
					olv.SubItems.Add(oDB.TranslateAlertMessage(oR["Alert"].ToString()));
					olv.ToolTipText = oR["Alert"].ToString();
                    AlertRowTagData ardRowTag = new AlertRowTagData();
					ardRowTag.IsNew = true;
					olv.Tag = ardRowTag;
				}
				oItemList.Add(olv);
			}
			this.oLVAlerts.ListViewItemSorter = null;
			oLVAlerts.Items.AddRange((ListViewItem[]) oItemList.ToArray(typeof (ListViewItem)));
			oLVAlerts.ListViewItemSorter = lvAlertColumnSorter;
			oLVAlerts.ResumeLayout();
			oLVAlerts.Cursor = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// Runs every 2500 ms on the UI thread. The order matters. addLVAlerts appends the staging
		/// rows first, and the merge into the accumulated set follows. Both use the same batch,
		/// which addAlerts cannot change or add to meanwhile.
		/// </summary>
		private void oLVTimer_Tick(object sender, System.EventArgs e) {
			lock (alertsLock)
			if (blnCurrent == false) {
				this.addLVAlerts();
				// The tables have no primary key, so Merge appends the staged rows. The duplicate
				// check in addAlerts is what keeps repeats out.
				this.oAlertsDS.Merge(this.oTable);
				this.oLastUpdate.Text = System.DateTime.Now.ToString("F");
				blnCurrent = true;
			}
		}

		private void oLVAlerts_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e) {
			// Clicking the same column again flips the order. A different column starts ascending.
			if (e.Column == lvAlertColumnSorter.SortColumn) {
				if (lvAlertColumnSorter.Order == System.Windows.Forms.SortOrder.Ascending)
					lvAlertColumnSorter.Order = System.Windows.Forms.SortOrder.Descending;
				else
					lvAlertColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
			}
			else {
				lvAlertColumnSorter.SortColumn = e.Column;
				lvAlertColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
			}
			this.oLVAlerts.Sort();
			
		}

        private void oAlertNotify_DoubleClick(object sender, System.EventArgs e)
        {
            // Restores and activates the window, then clears the tray state so the next notifying
            // alert can set it again.
            WindowState = FormWindowState.Normal;
            Activate();
            this.oAlertNotify.Visible = false;
            notifyDisplayed = false;
            this.tmrFlashNotifyIcon.Stop();
            // Resets the frame so the next flash starts from a known icon.
            this.oAlertNotify.Icon = global::RiskMgmtEditor.Properties.Resources.AlertLeft;
            this._bAlertLeftIconDisplayed = true;
        }

		private void oLVAlerts_DoubleClick(object sender, System.EventArgs e) {
			if (OnMessage == null){
				return;
			}
			try {
				// Subitem 1 is the Trader column. With nothing selected, the index throws and the
				// exception is swallowed.
				OnMessage(oLVAlerts.SelectedItems[0].SubItems[1].Text);
			}
			catch {
			}
		}

		private void oAlertTraders_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			renderAlerts();
		}

		private string getMessageType(string alertMessage) {
			int iBeg = 0;
			int iLen = 0;
			try {
				// For "reason -> LOSS: 500", iBeg points after "-> ", iLen runs to the colon, and
				// the result is "LOSS". Without "-> ", IndexOf returns -1, so iBeg becomes 2. If
				// no colon follows, iLen is negative, Substring throws and the result is "".
				iBeg = alertMessage.IndexOf("-> ") + 3;
				iLen = alertMessage.IndexOf(":", iBeg) - iBeg;
				return alertMessage.Substring(iBeg, iLen).Trim();
			}
			catch (Exception) {
				return "";
			}
		}

		private void playFile(string wavFile) {
			try {
				// Marks the sound as played before calling, so later calls in the same pass do
				// nothing. The flag is reset if the call throws.
				if(soundPlayed == false) {
					soundPlayed = true;
					PlaySound(wavFile, IntPtr.Zero, SND_FILENAME | SND_ASYNC);
				}
			}
			catch {
				soundPlayed = false;
			}
		}

		private string sendEmailAlert(System.Data.DataRowView oRow) {
			string message = "";
			try {
				// Builds the text only for rows less than 10 minutes old. A row 12 minutes old
				// gives "", as does any parse or lookup failure.
				TimeSpan age = System.DateTime.Now.Subtract(System.DateTime.Parse(oRow["Time"].ToString()));
				if (age.TotalMinutes < 10) {
					message = "The following event has occured:\r\n";
					message += "\r\n";
					message += "Trader ID: " + oRow["Trader"].ToString() + "\r\n";
					message += "Office: " + oRow["Office"].ToString() + "\r\n";
					message += "Time: " + DateTime.Parse(oRow["Time"].ToString()).ToShortTimeString() + "\r\n";
					message += "Action: " + oDB.retrieveFullAlertMessage(oRow["Alert"].ToString().Substring(oRow["Alert"].ToString().IndexOf("-> ") + 3).Trim()) + "\r\n";
					message += "Reason: " + oRow["Alert"].ToString().Substring(0, oRow["Alert"].ToString().IndexOf("->")) + "\r\n";
				}
				return message;
			}
			catch (Exception) {
				return "";
			}
		}

        private void btnRME_Click(object sender, System.EventArgs e)
        {
            // The editor is shown only in Alerts mode and only if one was supplied.
            if (editor != null && _instanceMode == ApplicationInstanceMode.Alerts)
            {
                editor.Show();
                editor.Activate();
            }
        }

        private void tmrFlashNotifyIcon_Tick(object sender, EventArgs e)
        {
            // Alternates the left and right frames every 500 ms while flashing.
            if (_bAlertLeftIconDisplayed)
            {
                oAlertNotify.Icon = global::RiskMgmtEditor.Properties.Resources.AlertLeft;
                _bAlertLeftIconDisplayed = false;
            }
            else
            {
                oAlertNotify.Icon = global::RiskMgmtEditor.Properties.Resources.AlertRight;
                _bAlertLeftIconDisplayed = true;
            }
        }

        private void oLVAlerts_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo info = this.oLVAlerts.HitTest(e.X, e.Y);
            ListViewItem item = info.Item;

            if (item == null)
                return;

            // Every item gets an AlertRowTagData tag in addLVAlerts, so the cast holds. IsNew
            // stays true, so later clicks just set the regular font again.
            AlertRowTagData ardRowTag = (AlertRowTagData)item.Tag;
            if (ardRowTag.IsNew)
                item.Font = new Font(item.Font, System.Drawing.FontStyle.Regular); 
        }

        /// <summary>
        /// The dialog edits a copy of the Hashtable, which is taken and saved only on OK.
        /// </summary>
        internal void btnSettings_Click(object sender, EventArgs e)
        {
            try
            {
                RiskMgmtAlertOptions settings = new RiskMgmtAlertOptions();
                settings.oHT = (Hashtable)oAlertSetting.Clone();
                if (settings.ShowDialog() == DialogResult.OK)
                {
                    // The edited copy replaces the live settings, and later list rebuilds use it.
                    oAlertSetting = settings.oHT;

                    // Save the current selected settings
                    bool bShowPopupOption;
                    saveAlertSettings(out bShowPopupOption);
                    // The pop-up checkbox is shown only when some option wants pop-ups. When it is
                    // hidden it is forced back on, so an option that enables pop-ups later starts
                    // with them showing.
                    if (bShowPopupOption)
                    {
                        this.chkShowPopups.Visible = true;
                    }
                    else
                    {
                        this.chkShowPopups.Visible = false;
                        this.chkShowPopups.Checked = true;
                    }
                }
                settings.Dispose();
            }
            catch (Exception)
            {
            }
        }

        private void saveAlertSettings(out bool bShowPopupCheckbox)
        {
            // Set to true when any option has PopupWindow. The flag is worked out before the file
            // is written, so it holds even if the save fails.
            bShowPopupCheckbox = false;

            try
            {
                // Writes Settings.xml next to the executable. FileMode.Create replaces any
                // existing file.
                string path = Path.GetDirectoryName(Application.ExecutablePath) + "\\Settings.xml";
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml("<AlertSettings/>"); 

                XmlNode settingsNode = xmlDoc.DocumentElement;

                AlertMessageOption alertOption;

                foreach (DictionaryEntry de in oAlertSetting)
                {
                    alertOption = (AlertMessageOption)de.Value;
                    // ImportNode makes each option's XML belong to xmlDoc, which AppendChild
                    // requires.
                    settingsNode.AppendChild(xmlDoc.ImportNode(alertOption.convertClasstoXml((string)de.Key), true));
                    if (alertOption.PopupWindow)
                        bShowPopupCheckbox = true;
                }

                FileStream fs = File.Open(path, FileMode.Create);
                xmlDoc.Save(fs);
                fs.Flush();
                fs.Close();

                MessageBox.Show("Settings were successfully saved", "Save Settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to save settings", "Save Settings", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        
	}
}
