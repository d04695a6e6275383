/*
 * Edits two vault settings, auto-close time and password display in the menus, and shows when the
 * vault was created. OnDialogInit reads the current values from LansaTix.Shared into the controls,
 * and OnAcceptInput copies the control values back into LansaTix.Shared.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;

namespace TELTATRO.EvnoRio
{
	/// <summary>
	/// General page of the vault: how long it stays open, whether passwords are shown in the
	/// menus, and when it was created. The choices are taken on accept.
	/// </summary>
	public class ManageBasicLansaTixDialogPage : Dialog
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label mCreated;
		private System.Windows.Forms.ComboBox mAutoClose;
		private System.Windows.Forms.CheckBox mShowPasswords;

		public ManageBasicLansaTixDialogPage()
		{
			InitializeComponent();
		}

		protected override void OnAcceptInput(EventArgs e)
		{
			// The combo box gives back the selected item's string, the same form that SetControl
			// receives in OnDialogInit.
			LansaTix.Shared.AutoClose = GetControlString(mAutoClose);
			LansaTix.Shared.ShowPasswords = mShowPasswords.Checked;

			base.OnAcceptInput(e);
		}

		protected override void OnDialogInit(EventArgs e)
		{
			// In preview mode the method returns before base initialisation, so the controls are
			// neither filled nor read from LansaTix.Shared.
			if (PreviewMode)
				return;

			base.OnDialogInit(e);

			AddList(mAutoClose, new AutoCloseDialogItemList(false, false), true);
			SetControl(mAutoClose, LansaTix.Shared.AutoClose);
			mShowPasswords.Checked = LansaTix.Shared.ShowPasswords;
			// The "g" format gives the short date and short time of the current culture.
			mCreated.Text = "Created: " + LansaTix.Shared.CreateTime.ToString("g");
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.mCreated = new System.Windows.Forms.Label();
			this.mAutoClose = new System.Windows.Forms.ComboBox();
			this.mShowPasswords = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(352, 41);
			this.label1.TabIndex = 6;
			this.label1.Text = "Choose how long the Vault stays open in the same browser session.";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(60, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "Auto-close:";
			// 
			// mAutoClose
			// 
			this.mAutoClose.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mAutoClose.FormattingEnabled = true;
			this.mAutoClose.Location = new System.Drawing.Point(134, 53);
			this.mAutoClose.Name = "mAutoClose";
			this.mAutoClose.Size = new System.Drawing.Size(155, 21);
			this.mAutoClose.TabIndex = 1;
			// 
			// mShowPasswords
			// 
			this.mShowPasswords.AutoSize = true;
			this.mShowPasswords.Location = new System.Drawing.Point(15, 90);
			this.mShowPasswords.Name = "mShowPasswords";
			this.mShowPasswords.Size = new System.Drawing.Size(200, 17);
			this.mShowPasswords.TabIndex = 2;
			this.mShowPasswords.Text = "Show passwords in the menus";
			// 
			// mCreated
			// 
			this.mCreated.AutoSize = true;
			this.mCreated.Location = new System.Drawing.Point(12, 125);
			this.mCreated.Name = "mCreated";
			this.mCreated.Size = new System.Drawing.Size(60, 13);
			this.mCreated.TabIndex = 8;
			// 
			// ManageBasicLansaTixDialogPage
			// 
			this.ClientSize = new System.Drawing.Size(377, 215);
			this.Controls.Add(this.mCreated);
			this.Controls.Add(this.mShowPasswords);
			this.Controls.Add(this.mAutoClose);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(393, 251);
			this.Name = "ManageBasicLansaTixDialogPage";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "General";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
