/*
 * Prompts for the vault's password and opens or resets the vault through LansaTix.Shared.
 * OnDialogVisible moves focus to the masked password box, OK runs OnValidateInput to try the
 * password, and OnControlClicked handles the Reset button after a yes/no confirmation. Both a
 * failed open and a reset end the dialog by setting DialogResult themselves.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using TELTATRO.AppKit;

namespace TELTATRO.EvnoRio {
  /// <summary>
  /// Asks for the vault's password and opens the vault. Closes with OK when it opened, with Abort
  /// when the password was wrong (the controller asks again) or the vault was reset (the
  /// controller then sets up a new one), and with Cancel when the user gives up.
  /// </summary>
  public class OpenLansaTixDialog : Dialog {
    public OpenLansaTixDialog() {
      InitializeComponent();
      return;
    }

    protected override bool OnControlClicked(Control c) {
      if (c == mReset) {
        UA.Format("Resetting deletes your Vault with all the passwords, credit cards and forms it holds.\n\nDo you want to reset the Vault?");
        // Answering no leaves the vault and the dialog as they were; either way the method returns
        // true without passing the click to the base.
        if (UA.ConfirmYesNo()) {
          LansaTix.Shared.Reset();
          DialogResult = DialogResult.Abort;
        }
        return true;
      }
      return base.OnControlClicked(c);
    }

    protected override void OnDialogVisible(EventArgs e) {
      base.OnDialogVisible(e);
      mPassword.Focus();
    }

    protected override void OnValidateInput(CancelEventArgs e) {
      // When the open fails, base validation is skipped, and the status text from ExecContext is
      // added to the message.
      if (!LansaTix.Shared.Open(mPassword.Text)) {
        UA.ConfirmOK("The password is not correct, or the Vault file is damaged.\n\n" + LansaTix.Shared.ExecContext.Status);
        DialogResult = DialogResult.Abort;
        return;
      }

      base.OnValidateInput(e);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    private void InitializeComponent() {
    this.mCancel = new System.Windows.Forms.Button();
    this.mOK = new System.Windows.Forms.Button();
    this.mReset = new System.Windows.Forms.Button();
    this.label1 = new System.Windows.Forms.Label();
    this.label2 = new System.Windows.Forms.Label();
    this.mPassword = new System.Windows.Forms.TextBox();
    this.SuspendLayout();
    // 
    // mCancel
    // 
    this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.mCancel.Location = new System.Drawing.Point(374, 102);
    this.mCancel.Name = "mCancel";
    this.mCancel.Size = new System.Drawing.Size(79, 23);
    this.mCancel.TabIndex = 3;
    this.mCancel.Text = "Cancel";
    // 
    // mOK
    // 
    this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
    this.mOK.Location = new System.Drawing.Point(289, 102);
    this.mOK.Name = "mOK";
    this.mOK.Size = new System.Drawing.Size(79, 23);
    this.mOK.TabIndex = 2;
    this.mOK.Text = "OK";
    // 
    // mReset
    // 
    this.mReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
    this.mReset.Location = new System.Drawing.Point(12, 102);
    this.mReset.Name = "mReset";
    this.mReset.Size = new System.Drawing.Size(110, 23);
    this.mReset.TabIndex = 4;
    this.mReset.Text = "Reset Vault...";
    // 
    // label1
    // 
    this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
    this.label1.Location = new System.Drawing.Point(12, 9);
    this.label1.Name = "label1";
    this.label1.Size = new System.Drawing.Size(440, 35);
    this.label1.TabIndex = 5;
    this.label1.Text = "Please enter the password of your Vault.";
    // 
    // label2
    // 
    this.label2.AutoSize = true;
    this.label2.Location = new System.Drawing.Point(12, 56);
    this.label2.Name = "label2";
    this.label2.Size = new System.Drawing.Size(56, 13);
    this.label2.TabIndex = 6;
    this.label2.Text = "Password:";
    // 
    // mPassword
    // 
    this.mPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
    this.mPassword.Location = new System.Drawing.Point(134, 53);
    this.mPassword.Name = "mPassword";
    this.mPassword.PasswordChar = '*';
    this.mPassword.Size = new System.Drawing.Size(318, 20);
    this.mPassword.TabIndex = 1;
    // 
    // OpenLansaTixDialog
    // 
    this.AcceptButton = this.mOK;
    this.CancelButton = this.mCancel;
    this.ClientSize = new System.Drawing.Size(465, 135);
    this.Controls.Add(this.mPassword);
    this.Controls.Add(this.label2);
    this.Controls.Add(this.label1);
    this.Controls.Add(this.mReset);
    this.Controls.Add(this.mOK);
    this.Controls.Add(this.mCancel);
    this.MinimizeBox = false;
    this.MinimumSize = new System.Drawing.Size(393, 171);
    this.Name = "OpenLansaTixDialog";
    this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
    this.Text = "Open Vault";
    this.ResumeLayout(false);
    this.PerformLayout();

    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button mCancel;
    private System.Windows.Forms.Button mOK;
    private System.Windows.Forms.Button mReset;
    private System.Windows.Forms.TextBox mPassword;
  }
}
