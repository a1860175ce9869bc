/*
 * Fills a four-column list from the offices table, sorted by office and then trader, and marks
 * each trader Yes or No by looking it up in the rule and permission user tables that oDBSettings
 * returns. The list is refilled on every show, and a double-clicked trader is passed to OnMessage
 * subscribers.
 */
using System;
using System.Data;
using System.Windows.Forms;
using RiskMgmtLogic;

namespace RiskMgmtEditor
{
	/// <summary>
	/// Lists the traders of oOfficesTable by office, each with whether it has rules and trading
	/// permissions. Set oOfficesTable and oDBSettings before showing it.
	/// </summary>
	public class RiskMgmtOverview : System.Windows.Forms.Form
	{
		/// <summary>
		/// Subscribers get the Trader column text of the double-clicked row, already trimmed and
		/// upper-cased by LoadTraders.
		/// </summary>
		public delegate void Message(string TraderID);
		public event Message OnMessage = null;
		public DataTable oOfficesTable = null;
		public DBSettings oDBSettings = null;

		private System.Windows.Forms.ListView oLVTraders;
		private System.Windows.Forms.ColumnHeader oOffice;
		private System.Windows.Forms.ColumnHeader oTrader;
		private System.Windows.Forms.ColumnHeader oRules;
		private System.Windows.Forms.ColumnHeader oPermissions;

		public RiskMgmtOverview()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.oLVTraders = new System.Windows.Forms.ListView();
			this.oOffice = new System.Windows.Forms.ColumnHeader();
			this.oTrader = new System.Windows.Forms.ColumnHeader();
			this.oRules = new System.Windows.Forms.ColumnHeader();
			this.oPermissions = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// oLVTraders
			// 
			this.oLVTraders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.oOffice, this.oTrader, this.oRules, this.oPermissions });
			this.oLVTraders.Dock = System.Windows.Forms.DockStyle.Fill;
			this.oLVTraders.FullRowSelect = true;
			this.oLVTraders.MultiSelect = false;
			this.oLVTraders.Name = "oLVTraders";
			this.oLVTraders.View = System.Windows.Forms.View.Details;
			this.oLVTraders.DoubleClick += new System.EventHandler(this.oLVTraders_DoubleClick);
			this.oOffice.Text = "Office";
			this.oOffice.Width = 100;
			this.oTrader.Text = "Trader";
			this.oTrader.Width = 120;
			this.oRules.Text = "Rules";
			this.oRules.Width = 80;
			this.oPermissions.Text = "Trading Permissions";
			this.oPermissions.Width = 120;
			// 
			// RiskMgmtOverview
			// 
			this.ClientSize = new System.Drawing.Size(440, 400);
			this.Controls.Add(this.oLVTraders);
			this.Name = "RiskMgmtOverview";
			this.ShowInTaskbar = false;
			this.Text = "Overview";
			this.VisibleChanged += new System.EventHandler(this.RiskMgmtOverview_VisibleChanged);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.RiskMgmtOverview_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The list is read afresh each time the form is shown.
		/// </summary>
		private void RiskMgmtOverview_VisibleChanged(object sender, System.EventArgs e)
		{
			if (this.Visible)
			{
				LoadTraders();
			}
		}

		public void LoadTraders()
		{
			DataTable rules = oDBSettings.retrieveRiskTriggerUsers();
			DataTable permissions = oDBSettings.retrieveTradingPermissionUsers();
			DataView oView = new DataView(oOfficesTable);
			oView.Sort = "GroupBelongsTo ASC, Trader ASC";

			oLVTraders.BeginUpdate();
			oLVTraders.Items.Clear();
			foreach (DataRowView oRow in oView)
			{
				// The trader name is trimmed and upper-cased both for display and for the two
				// lookups below, so ' ab1 ' becomes 'AB1'.
				string trader = oRow["Trader"].ToString().Trim().ToUpper();
				ListViewItem item = new ListViewItem(oRow["GroupBelongsTo"].ToString());
				item.SubItems.Add(trader);
				item.SubItems.Add(HasTrader(rules, trader) ? "Yes" : "No");
				item.SubItems.Add(HasTrader(permissions, trader) ? "Yes" : "No");
				oLVTraders.Items.Add(item);
			}
			oLVTraders.EndUpdate();
		}

		private static bool HasTrader(DataTable traders, string trader)
		{
			// A table without a TraderId column counts as listing nobody, so Select is never
			// called on a column that is missing. Doubling single quotes keeps a name like O'NEIL
			// as one literal in the filter.
			return traders.Columns.Contains("TraderId")
				&& traders.Select("TraderId='" + trader.Replace("'", "''") + "'").Length > 0;
		}

		private void oLVTraders_DoubleClick(object sender, System.EventArgs e)
		{
			// MultiSelect is off, so SelectedItems[0] is the only selected row, and SubItems[1] is
			// its Trader column.
			if (OnMessage != null && oLVTraders.SelectedItems.Count > 0)
			{
				OnMessage(oLVTraders.SelectedItems[0].SubItems[1].Text);
			}
		}

		/// <summary>
		/// The editor keeps one instance and disposes it on exit, so closing only hides it.
		/// </summary>
		private void RiskMgmtOverview_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Without the cancel the form would be disposed, and a later Show of this same
			// instance would fail.
			e.Cancel = true;
			this.Hide();
		}
	}
}
