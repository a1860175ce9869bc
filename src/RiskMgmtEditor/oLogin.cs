/*
 * Checks the typed user name and password against the production database. On success it keeps the
 * name in User and closes with OK; on failure it shows an error and stays open. Cancel or Escape
 * closes it with Cancel.
 */
using System;
using System.Windows.Forms;
using RiskMgmtLogic;

namespace RiskMgmtEditor
{
	/// <summary>
	/// The login dialog: closes with OK only when the admin's user name and password check out.
	/// </summary>
	public class oLogin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Button oOK;
		private System.Windows.Forms.Button oCancel;
		private string user;

		public oLogin(ApplicationInstanceMode mode)
		{
			InitializeComponent();
			this.Text = "Risk Management Login (" + mode.ToString() + ")";
		}

		/// <summary>
		/// The user name that logged in.
		/// </summary>
		public string User
		{
			get { return user; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.oOK = new System.Windows.Forms.Button();
			this.oCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(70, 20);
			this.label1.Text = "User name:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(70, 20);
			this.label2.Text = "Password:";
			// 
			// txtUser
			// 
			this.txtUser.Location = new System.Drawing.Point(88, 12);
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size(160, 20);
			this.txtUser.TabIndex = 0;
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(88, 42);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(160, 20);
			this.txtPassword.TabIndex = 1;
			// 
			// oOK
			// 
			this.oOK.Location = new System.Drawing.Point(88, 76);
			this.oOK.Name = "oOK";
			this.oOK.Size = new System.Drawing.Size(75, 23);
			this.oOK.TabIndex = 2;
			this.oOK.Text = "OK";
			this.oOK.Click += new System.EventHandler(this.oOK_Click);
			// 
			// oCancel
			// 
			this.oCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.oCancel.Location = new System.Drawing.Point(173, 76);
			this.oCancel.Name = "oCancel";
			this.oCancel.Size = new System.Drawing.Size(75, 23);
			this.oCancel.TabIndex = 3;
			this.oCancel.Text = "Cancel";
			// 
			// oLogin
			// 
			this.AcceptButton = this.oOK;
			this.CancelButton = this.oCancel;
			this.ClientSize = new System.Drawing.Size(264, 112);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtUser);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.oOK);
			this.Controls.Add(this.oCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "oLogin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void oOK_Click(object sender, System.EventArgs e)
		{
			DBSettings oDB = new DBSettings(ConnectionType.ProductionDB, false);
			// Only a return value of 0 counts as success; any other value is treated as a failed
			// login.
			if (oDB.authenticateUser(txtUser.Text, txtPassword.Text) == 0)
			{
				user = txtUser.Text;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else
			{
				MessageBox.Show("The user name or password is wrong.", "Login failed",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Focus returns to the password box so it can be typed again, and the user name is
				// left as it was.
				txtPassword.Focus();
			}
		}
	}
}
