/*
 * Provides the dialog that creates a new vault and the two menu commands that open and manage it.
 * The dialog fills the auto-close list on init and focuses the password box once shown. On
 * validation it checks the password for emptiness, length and allowed characters, then compares it
 * with the confirmation. On accept it stores the chosen auto-close value and then calls Setup with
 * the password. The command classes carry only captions and tooltips, and the controller decides
 * when they are enabled and what they do.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;

using TELTATRO.AppKit;

namespace TELTATRO.EvnoRio {
  /// <summary>
  /// Setup dialog for a new vault: the user picks an auto-close choice and a confirmed password.
  /// </summary>
  public class CreateLansaTixDialog : Dialog {
    public CreateLansaTixDialog() {
      InitializeComponent();
    }

    protected override void OnAcceptInput(EventArgs e) {
      // AutoClose is stored before Setup runs. The controller reads the auto-close interval from
      // the vault after this dialog closes.
      LansaTix.Shared.AutoClose = GetControlString(mAutoClose);
      LansaTix.Shared.Setup(mPassword.Text);
      base.OnAcceptInput(e);
    }

    /// <summary>
    /// Adds no behavior of its own and returns the base result unchanged, as do the
    /// selection-change and update-UI overrides below.
    /// </summary>
    protected override bool OnControlClicked(Control c) {
      return base.OnControlClicked(c);
    }

    protected override void OnDialogInit(EventArgs e) {
      base.OnDialogInit(e);

      // In preview mode the vault is not read.
      if (PreviewMode) return;

      // The list must be filled before SetControl can select the current value.
      AddList(mAutoClose, new AutoCloseDialogItemList(false, false), true);
      SetControl(mAutoClose, LansaTix.Shared.AutoClose);
    }

    /// <summary>
    /// Focus is set here rather than in OnDialogInit, because a WinForms control that is not yet
    /// visible cannot take focus.
    /// </summary>
    protected override void OnDialogVisible(EventArgs e) {
      base.OnDialogVisible(e);
      mPassword.Focus();
    }

    protected override void OnSelectedIndexChanged(Control c) {
      base.OnSelectedIndexChanged(c);
    }

    protected override void OnUpdateUI(Control c) {
      base.OnUpdateUI(c);
    }

    /// <summary>
    /// Each failing check sets e.Cancel and returns before base.OnValidateInput, so only the first
    /// failure is reported.
    /// </summary>
    protected override void OnValidateInput(CancelEventArgs e) {
      // The empty case gets its own message even though it would also fail the length rule below.
      if (mPassword.Text == "") {
        UA.ConfirmOK("You have to enter a password");
        ShowValidationError(mPassword);
        e.Cancel = true;
        return;
      }

      // In .NET, \w also accepts underscores and non-ASCII letters. For example, "ab_1" passes,
      // while "ab 1" and "abc" fail.
      if ((mPassword.Text.Length < 4) || !new Regex("^\\w+$").IsMatch(mPassword.Text)) {
        UA.ConfirmOK("The password needs to be at least 4 alphanumeric characters with no spaces");
        ShowValidationError(mPassword);
        e.Cancel = true;
        return;
      }

      // Checked last, so the confirmation is compared only after the password itself is valid.
      if (mPassword.Text != mConfirmPassword.Text) {
        UA.ConfirmOK("Your Password Confirmation did not match your Password.");
        ShowValidationError(mConfirmPassword);
        e.Cancel = true;
        return;
      }

      base.OnValidateInput(e);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// OK and Cancel carry DialogResult values and are the AcceptButton and CancelButton, so Enter
    /// and Escape act like clicking them. The auto-close combo is a drop-down list, so only listed
    /// values can be picked.
    /// </summary>
    private void InitializeComponent() {
    this.mCancel = new System.Windows.Forms.Button();
    this.mOK = new System.Windows.Forms.Button();
    this.label1 = new System.Windows.Forms.Label();
    this.label2 = new System.Windows.Forms.Label();
    this.label3 = new System.Windows.Forms.Label();
    this.mPassword = new System.Windows.Forms.TextBox();
    this.mConfirmPassword = new System.Windows.Forms.TextBox();
    this.label4 = new System.Windows.Forms.Label();
    this.mAutoClose = new System.Windows.Forms.ComboBox();
    this.label5 = new System.Windows.Forms.Label();
    this.SuspendLayout();
    // 
    // mCancel
    // 
    this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.mCancel.Location = new System.Drawing.Point(374, 182);
    this.mCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
    this.mCancel.Name = "mCancel";
    this.mCancel.Size = new System.Drawing.Size(79, 23);
    this.mCancel.TabIndex = 5;
    this.mCancel.Text = "Cancel";
    // 
    // mOK
    // 
    this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
    this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
    this.mOK.Location = new System.Drawing.Point(289, 182);
    this.mOK.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
    this.mOK.Name = "mOK";
    this.mOK.Size = new System.Drawing.Size(79, 23);
    this.mOK.TabIndex = 4;
    this.mOK.Text = "OK";
    // 
    // label1
    // 
    this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
    this.label1.Location = new System.Drawing.Point(12, 9);
    this.label1.Name = "label1";
    this.label1.Size = new System.Drawing.Size(440, 65);
    this.label1.TabIndex = 6;
    this.label1.Text = "Please enter a password below and choose how long you would like to keep the Vaul" +
        "t open in the same browser session.";
    // 
    // label2
    // 
    this.label2.AutoSize = true;
    this.label2.Location = new System.Drawing.Point(12, 56);
    this.label2.Name = "label2";
    this.label2.Size = new System.Drawing.Size(56, 13);
    this.label2.TabIndex = 7;
    this.label2.Text = "Password:";
    // 
    // label3
    // 
    this.label3.AutoSize = true;
    this.label3.Location = new System.Drawing.Point(13, 92);
    this.label3.Name = "label3";
    this.label3.Size = new System.Drawing.Size(94, 13);
    this.label3.TabIndex = 8;
    this.label3.Text = "Confirm Password:";
    // 
    // mPassword
    // 
    this.mPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
    this.mPassword.Location = new System.Drawing.Point(134, 53);
    this.mPassword.Name = "mPassword";
    this.mPassword.PasswordChar = '*';
    this.mPassword.Size = new System.Drawing.Size(318, 20);
    this.mPassword.TabIndex = 9;
    // 
    // mConfirmPassword
    // 
    this.mConfirmPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
    this.mConfirmPassword.Location = new System.Drawing.Point(135, 89);
    this.mConfirmPassword.Name = "mConfirmPassword";
    this.mConfirmPassword.PasswordChar = '*';
    this.mConfirmPassword.Size = new System.Drawing.Size(318, 20);
    this.mConfirmPassword.TabIndex = 10;
    // 
    // label4
    // 
    this.label4.AutoSize = true;
    this.label4.Location = new System.Drawing.Point(12, 136);
    this.label4.Name = "label4";
    this.label4.Size = new System.Drawing.Size(60, 13);
    this.label4.TabIndex = 11;
    this.label4.Text = "Auto-close:";
    // 
    // mAutoClose
    // 
    this.mAutoClose.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    this.mAutoClose.FormattingEnabled = true;
    this.mAutoClose.Location = new System.Drawing.Point(134, 133);
    this.mAutoClose.Name = "mAutoClose";
    this.mAutoClose.Size = new System.Drawing.Size(155, 21);
    this.mAutoClose.TabIndex = 12;
    // 
    // label5
    // 
    this.label5.AutoSize = true;
    this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this.label5.Location = new System.Drawing.Point(132, 112);
    this.label5.Name = "label5";
    this.label5.Size = new System.Drawing.Size(248, 12);
    this.label5.TabIndex = 13;
    this.label5.Text = "Must be at least 4 alphanumeric characters with no spaces.";
    // 
    // CreateLansaTixDialog
    // 
    this.AcceptButton = this.mOK;
    this.CancelButton = this.mCancel;
    this.ClientSize = new System.Drawing.Size(465, 215);
    this.Controls.Add(this.label5);
    this.Controls.Add(this.mAutoClose);
    this.Controls.Add(this.label4);
    this.Controls.Add(this.mConfirmPassword);
    this.Controls.Add(this.mPassword);
    this.Controls.Add(this.label3);
    this.Controls.Add(this.label2);
    this.Controls.Add(this.label1);
    this.Controls.Add(this.mOK);
    this.Controls.Add(this.mCancel);
    this.MinimizeBox = false;
    this.MinimumSize = new System.Drawing.Size(393, 251);
    this.Name = "CreateLansaTixDialog";
    this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
    this.Text = "Setup Vault";
    this.ResumeLayout(false);
    this.PerformLayout();

    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.ComboBox mAutoClose;
    private System.Windows.Forms.Button mCancel;
    private System.Windows.Forms.TextBox mConfirmPassword;
    private System.Windows.Forms.Button mOK;
    private System.Windows.Forms.TextBox mPassword;
  }

  /// <summary>
  /// Only supplies text. The controller swaps in AlternateMenuTitle while the vault is open and
  /// shows a Setup Vault caption when the vault file does not exist.
  /// </summary>
  [FormatCommandGroup]
  public class ToolsLansaTixOpenCommand : Command {
    /// <summary>
    /// The controller shows this caption while the vault is open.
    /// </summary>
    public override string AlternateMenuTitle {
      get { return "Close Vault"; }
    }

    public override string ToolTipText {
      get { return "Opens the Vault"; }
    }

    public override string MenuTitle {
      get { return "Open Vault"; }
    }

    public ToolsLansaTixOpenCommand() {
    }

    public ToolsLansaTixOpenCommand(object arg)
      : base(arg) {
    }
  }

  /// <summary>
  /// The controller enables this only while the vault is open and saves the vault unless its dialog
  /// is cancelled.
  /// </summary>
  [FormatCommandGroup]
  public class ToolsLansaTixManageCommand : Command {

    public override string MenuTitle {
      get { return "Manage Vault..."; }
    }

    public override string ToolTipText {
      get { return "Manage the contents of your Vault"; }
    }

    public ToolsLansaTixManageCommand() {
    }

    public ToolsLansaTixManageCommand(object arg)
      : base(arg) {
    }
  }
}
