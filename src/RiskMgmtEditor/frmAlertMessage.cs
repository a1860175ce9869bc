/*
 * Shows one message in a read-only, scrolling text box on a form that stays on top; the caller
 * sets Message before showing it, and Close or Enter dismisses it.
 */
using System;
using System.Windows.Forms;

namespace RiskMgmtEditor
{
	/// <summary>
	/// A pop-up that shows one alert's message.
	/// </summary>
	public class frmAlertMessage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtMessage;
		private System.Windows.Forms.Button oClose;

		public frmAlertMessage()
		{
			InitializeComponent();
		}

		public string Message
		{
			get { return txtMessage.Text; }
			set { txtMessage.Text = value; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.oClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtMessage
			// 
			this.txtMessage.Location = new System.Drawing.Point(12, 12);
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.ReadOnly = true;
			this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMessage.Size = new System.Drawing.Size(360, 150);
			this.txtMessage.TabIndex = 1;
			// 
			// oClose
			// 
			this.oClose.Location = new System.Drawing.Point(297, 170);
			this.oClose.Name = "oClose";
			this.oClose.Size = new System.Drawing.Size(75, 23);
			this.oClose.TabIndex = 0;
			this.oClose.Text = "Close";
			this.oClose.Click += new System.EventHandler(this.oClose_Click);
			// 
			// frmAlertMessage
			// 
			this.AcceptButton = this.oClose;
			this.ClientSize = new System.Drawing.Size(384, 205);
			this.Controls.Add(this.txtMessage);
			this.Controls.Add(this.oClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmAlertMessage";
			this.Text = "Risk Alert";
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void oClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
