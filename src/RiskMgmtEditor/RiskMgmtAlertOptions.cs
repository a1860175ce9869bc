using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RiskMgmtLogic;
using System.Data;
using System.Collections;

namespace RiskMgmtEditor {
	/// <summary>
	///  Provides user with configurable options for related to alerts.
	///  The items are shown in a listbox, and when the user selects
	///  a different item from the listbox, the settings for in with
	///  FontDialog, ColorDialog, CheckBox and wav File are changed
	///  for a given item.
	///  
	///  When is form is closed with an OK, the hashtable is updated 
	///  such that the key becomes the listbox item with a value that
	///  contains the information for how an alert should appear
	/// </summary>
	public class RiskMgmtAlertOptions : System.Windows.Forms.Form {
		/// <summary>
		/// Used to set to font chosen by user for a given item
		/// </summary>
		private System.Windows.Forms.FontDialog oAlertFont;

		/// <summary>
		/// Used to set the color chosen by users for a given item
		/// </summary>
		private System.Windows.Forms.ColorDialog oAlertColor;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox oAlertTypes;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button oOK;
		private System.Windows.Forms.Button oCancel;
		private System.Windows.Forms.Button oChangeColor;
		private System.Windows.Forms.Button oChangeFont;
		private System.Windows.Forms.CheckBox oNotifyIcon;
		private System.Windows.Forms.TextBox oSampleText;
		private System.Windows.Forms.OpenFileDialog oAlertSound;
		private System.Windows.Forms.CheckBox oSoundCheck;
		private System.Windows.Forms.TextBox oSoundFile;
		private System.Windows.Forms.Button oResetChanges;

		private System.ComponentModel.IContainer components;

		//Use to remember current item selected from alert options listbox
		private string currentItem = "";

		/// <summary>
		/// Used to reset values when user clicks on "Reset to Defaults" button
		/// </summary>
		private Color defaultColor;
		private Font defaultFont;

		/// <summary>
		/// Contains alert options keyed by alert type
		/// </summary>
		public Hashtable oHT;

		private DBSettings oDB;
		//Remembers whether data within item has been changed
		private bool changed;
		private System.Windows.Forms.CheckBox oEmailAlert;
		private System.Windows.Forms.CheckBox chkShowPopupWindow;

		public RiskMgmtAlertOptions() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.oAlertFont = new System.Windows.Forms.FontDialog();
			this.oAlertColor = new System.Windows.Forms.ColorDialog();
			this.label1 = new System.Windows.Forms.Label();
			this.oAlertTypes = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.oSampleText = new System.Windows.Forms.TextBox();
			this.oOK = new System.Windows.Forms.Button();
			this.oCancel = new System.Windows.Forms.Button();
			this.oChangeColor = new System.Windows.Forms.Button();
			this.oChangeFont = new System.Windows.Forms.Button();
			this.oNotifyIcon = new System.Windows.Forms.CheckBox();
			this.oAlertSound = new System.Windows.Forms.OpenFileDialog();
			this.oSoundCheck = new System.Windows.Forms.CheckBox();
			this.oSoundFile = new System.Windows.Forms.TextBox();
			this.oResetChanges = new System.Windows.Forms.Button();
			this.oEmailAlert = new System.Windows.Forms.CheckBox();
			this.chkShowPopupWindow = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Alert Type";
			// 
			// oAlertTypes
			// 
			this.oAlertTypes.Location = new System.Drawing.Point(8, 24);
			this.oAlertTypes.Name = "oAlertTypes";
			this.oAlertTypes.Size = new System.Drawing.Size(168, 199);
			this.oAlertTypes.TabIndex = 1;
			this.oAlertTypes.SelectedIndexChanged += new System.EventHandler(this.oAlertTypes_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 256);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Sample Output";
			// 
			// oSampleText
			// 
			this.oSampleText.Location = new System.Drawing.Point(8, 272);
			this.oSampleText.Multiline = true;
			this.oSampleText.Name = "oSampleText";
			this.oSampleText.Size = new System.Drawing.Size(288, 48);
			this.oSampleText.TabIndex = 3;
			this.oSampleText.Text = "This is a sample text";
			this.oSampleText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.oSampleText_KeyDown);
			this.oSampleText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.oSampleText_KeyPress);
			// 
			// oOK
			// 
			this.oOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.oOK.Location = new System.Drawing.Point(8, 328);
			this.oOK.Name = "oOK";
			this.oOK.Size = new System.Drawing.Size(112, 24);
			this.oOK.TabIndex = 4;
			this.oOK.Text = "OK";
			this.oOK.Click += new System.EventHandler(this.oOK_Click);
			// 
			// oCancel
			// 
			this.oCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.oCancel.Location = new System.Drawing.Point(184, 328);
			this.oCancel.Name = "oCancel";
			this.oCancel.Size = new System.Drawing.Size(112, 24);
			this.oCancel.TabIndex = 5;
			this.oCancel.Text = "Cancel";
			// 
			// oChangeColor
			// 
			this.oChangeColor.Location = new System.Drawing.Point(184, 24);
			this.oChangeColor.Name = "oChangeColor";
			this.oChangeColor.Size = new System.Drawing.Size(104, 24);
			this.oChangeColor.TabIndex = 6;
			this.oChangeColor.Text = "Change Color";
			this.oChangeColor.Click += new System.EventHandler(this.oChangeColor_Click);
			// 
			// oChangeFont
			// 
			this.oChangeFont.Location = new System.Drawing.Point(184, 64);
			this.oChangeFont.Name = "oChangeFont";
			this.oChangeFont.Size = new System.Drawing.Size(104, 24);
			this.oChangeFont.TabIndex = 7;
			this.oChangeFont.Text = "Change Font";
			this.oChangeFont.Click += new System.EventHandler(this.oChangeFont_Click);
			// 
			// oNotifyIcon
			// 
			this.oNotifyIcon.Location = new System.Drawing.Point(184, 104);
			this.oNotifyIcon.Name = "oNotifyIcon";
			this.oNotifyIcon.Size = new System.Drawing.Size(112, 17);
			this.oNotifyIcon.TabIndex = 8;
			this.oNotifyIcon.Text = "Show Notify Icon";
			this.oNotifyIcon.MouseUp += new System.Windows.Forms.MouseEventHandler(this.oNotifyIcon_MouseUp);
			// 
			// oAlertSound
			// 
			this.oAlertSound.DefaultExt = "wav";
			this.oAlertSound.Filter = "WAV Files|*.wav";
			// 
			// oSoundCheck
			// 
			this.oSoundCheck.Enabled = false;
			this.oSoundCheck.Location = new System.Drawing.Point(8, 232);
			this.oSoundCheck.Name = "oSoundCheck";
			this.oSoundCheck.Size = new System.Drawing.Size(88, 16);
			this.oSoundCheck.TabIndex = 9;
			this.oSoundCheck.Text = "Play Sound";
			this.oSoundCheck.MouseUp += new System.Windows.Forms.MouseEventHandler(this.oSoundCheck_MouseUp);
			// 
			// oSoundFile
			// 
			this.oSoundFile.Location = new System.Drawing.Point(96, 230);
			this.oSoundFile.Name = "oSoundFile";
			this.oSoundFile.ReadOnly = true;
			this.oSoundFile.Size = new System.Drawing.Size(200, 20);
			this.oSoundFile.TabIndex = 10;
			// 
			// oResetChanges
			// 
			this.oResetChanges.Location = new System.Drawing.Point(184, 200);
			this.oResetChanges.Name = "oResetChanges";
			this.oResetChanges.Size = new System.Drawing.Size(104, 24);
			this.oResetChanges.TabIndex = 11;
			this.oResetChanges.Text = "Set To Default";
			this.oResetChanges.Click += new System.EventHandler(this.oResetChanges_Click);
			// 
			// oEmailAlert
			// 
			this.oEmailAlert.Enabled = false;
			this.oEmailAlert.Location = new System.Drawing.Point(184, 150);
			this.oEmailAlert.Name = "oEmailAlert";
			this.oEmailAlert.Size = new System.Drawing.Size(104, 17);
			this.oEmailAlert.TabIndex = 12;
			this.oEmailAlert.Text = "E-Mail Alert";
			this.oEmailAlert.MouseUp += new System.Windows.Forms.MouseEventHandler(this.oEmailAlert_MouseUp);
			// 
			// chkShowPopupWindow
			// 
			this.chkShowPopupWindow.AutoSize = true;
			this.chkShowPopupWindow.Location = new System.Drawing.Point(184, 127);
			this.chkShowPopupWindow.Name = "chkShowPopupWindow";
			this.chkShowPopupWindow.Size = new System.Drawing.Size(102, 17);
			this.chkShowPopupWindow.TabIndex = 13;
			this.chkShowPopupWindow.Text = "Pop-up Window";
			this.chkShowPopupWindow.UseVisualStyleBackColor = true;
			this.chkShowPopupWindow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chkShowPopupWindow_MouseUp);
			// 
			// RiskMgmtAlertOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(304, 357);
			this.Controls.Add(this.chkShowPopupWindow);
			this.Controls.Add(this.oEmailAlert);
			this.Controls.Add(this.oResetChanges);
			this.Controls.Add(this.oSoundFile);
			this.Controls.Add(this.oSoundCheck);
			this.Controls.Add(this.oNotifyIcon);
			this.Controls.Add(this.oChangeFont);
			this.Controls.Add(this.oChangeColor);
			this.Controls.Add(this.oCancel);
			this.Controls.Add(this.oOK);
			this.Controls.Add(this.oSampleText);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.oAlertTypes);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RiskMgmtAlertOptions";
			this.Text = "Alert Options";
			this.Load += new System.EventHandler(this.RiskMgmtAlertOptions_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void oChangeColor_Click(object sender, System.EventArgs e) {
			if(this.oAlertColor.ShowDialog() == DialogResult.OK) {
				this.oSampleText.ForeColor = this.oAlertColor.Color;
				changed = true;
			}
		}

		private void oChangeFont_Click(object sender, System.EventArgs e) {
			if(this.oAlertFont.ShowDialog() == DialogResult.OK) {
				this.oSampleText.Font = this.oAlertFont.Font;
				changed = true;
			}
		}

		private void oSampleText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// Swallowing every key keeps the sample text fixed while still showing the chosen
			// colour and font.
			e.Handled = true;
		}

		private void oSampleText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			e.Handled = true;
		}

		private void RiskMgmtAlertOptions_Load(object sender, System.EventArgs e) {
			//Set up default value to use later on
			defaultColor = oSampleText.ForeColor;
			defaultFont = oSampleText.Font;

			//Get the popup options
			oDB = new DBSettings(ConnectionType.ReplicateDB);
			DataTable oDT = oDB.getRiskOptions(3);

			//Set up the listbox to be populated from database
			oAlertTypes.DisplayMember = oDT.Columns[1].ColumnName;
			oAlertTypes.ValueMember = oDT.Columns[0].ColumnName;
			oAlertTypes.DataSource = oDT;

			// Assigning DataSource above already raised SelectedIndexChanged while currentItem was
			// still empty, so that event did nothing, and index 0 raises none: the first item's
			// stored options are shown here. Items[0] expects the table to hold at least one row
			// and throws otherwise.
			DataRowView item = (DataRowView)oAlertTypes.Items[0];
			currentItem = item["Parameter"].ToString();
			oAlertTypes.SelectedIndex = 0;
			if(oHT.ContainsKey(currentItem)) {
				setCustom((AlertMessageOption)oHT[currentItem]);
			}

			//Clear out variables
			oDB = null;
			oDT = null;
		}

		private void oAlertTypes_SelectedIndexChanged(object sender, System.EventArgs e) {
			// An empty currentItem means the list is still being bound. Skipping here keeps the
			// handler from saving or reading a key before one exists.
			if(currentItem.Length > 0) {
				AlertMessageOption oAlert;

				// Only edited items get an entry, so an item the user never touched stays out of
				// oHT. oHT is never created in this class and must be assigned before the form
				// loads.
				if(changed) {
					//Save options for current item
					oAlert = new AlertMessageOption(oSampleText.ForeColor, oSampleText.Font, oSoundFile.Text, oNotifyIcon.Checked, oSoundCheck.Checked, oEmailAlert.Checked, chkShowPopupWindow.Checked);

					//Store to hashtable
					oHT[currentItem] = oAlert;

					//Clear up variables
					oAlert = null;
				}

				//Get current item to set from listbox
				DataRowView item = (DataRowView)oAlertTypes.SelectedItem;
				currentItem = item["Parameter"].ToString();

				//Show current setting for item 
				if(oHT.ContainsKey(currentItem)) {
					//Set to custom value if it is already in hashtable
					setCustom((AlertMessageOption)oHT[currentItem]);
				} else {
					//Set to default if item hasn't been seen
					setDefault();
					// setCustom clears the flag itself; the default branch has to clear it here.
					changed = false;
				}
			}
		}

		private void oResetChanges_Click(object sender, System.EventArgs e) {
			setDefault();
			// Marking as changed makes the defaults overwrite any stored entry on the next switch
			// or on OK.
			changed = true;
		}

		private void setDefault() {
			oNotifyIcon.Checked = false;
			oSoundCheck.Checked = false;
			oEmailAlert.Checked = false;
			chkShowPopupWindow.Checked = false;
			oSampleText.ForeColor = this.defaultColor;
			oSampleText.Font = this.defaultFont;
			oSoundFile.Text = "";
		}

		private void setCustom(AlertMessageOption oOption) {
			oNotifyIcon.Checked = oOption.myNotify;
			oSoundCheck.Checked = oOption.mySound;
			oSampleText.ForeColor = oOption.myColor;
			oSampleText.Font = oOption.myFont;
			oSoundFile.Text = oOption.myWave;
			oEmailAlert.Checked = oOption.myEmail;
			chkShowPopupWindow.Checked = oOption.PopupWindow;
			changed = false;
		}

		private void oOK_Click(object sender, System.EventArgs e) {
			//Save option of last option selected from list view
			if(changed) {
				AlertMessageOption oAlert = new AlertMessageOption(oSampleText.ForeColor, oSampleText.Font, oSoundFile.Text, oNotifyIcon.Checked, oSoundCheck.Checked, oEmailAlert.Checked, chkShowPopupWindow.Checked);
				// Switching items saves only the item being left, so the last selected item is
				// saved here instead.
				oHT[currentItem] = oAlert;
				oAlert = null;
			}
		}

		private void oSoundCheck_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			if(this.oSoundCheck.Checked) {
				if(this.oAlertSound.ShowDialog() == DialogResult.OK) {
					oSoundFile.Text = oAlertSound.FileName;
					changed = true;
				}
			} else {
				oSoundFile.Text = "";
				changed = true;
			}
		}

		/// <summary>
		/// MouseUp is used instead of CheckedChanged so that setCustom and setDefault, which set
		/// Checked in code, do not mark the item as changed.
		/// </summary>
		private void oNotifyIcon_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			changed = true;
		}

		private void oEmailAlert_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			changed = true;
		}

		private void chkShowPopupWindow_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			changed = true;
		}
	}
}
