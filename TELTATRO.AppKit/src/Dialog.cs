using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// A dialog. Subclasses fill their controls in OnDialogInit, follow the user in
	/// OnControlClicked, OnSelectedIndexChanged and OnUpdateUI, and on OK first check the input
	/// in OnValidateInput (cancelling keeps the dialog open) and then take it in OnAcceptInput.
	/// </summary>
	public class Dialog : Form
	{
		private bool mInitialized;
		private UserAssistent mUA;

		public Dialog()
		{
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
		}

		/// <summary>
		/// True while the dialog is shown by a designer: no data is read or written.
		/// </summary>
		public bool PreviewMode
		{
			get { return DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
		}

		public UserAssistent UA
		{
			get { return mUA ?? (mUA = new UserAssistent(this)); }
		}

		public DialogResult Run(Control owner)
		{
			return owner == null ? ShowDialog() : ShowDialog(owner);
		}

		/// <summary>
		/// Puts the localized texts of the dialog's type on the dialog and its controls (by their
		/// order, the dialog first).
		/// </summary>
		public void AssureLocalizedStrings()
		{
			int id = 0;
			Text = StringManager.Get(GetType(), id++, Text);
			Localize(Controls, ref id);
		}

		private void Localize(Control.ControlCollection controls, ref int id)
		{
			foreach (Control c in controls)
			{
				c.Text = StringManager.Get(GetType(), id++, c.Text);
				Localize(c.Controls, ref id);
			}
		}

		protected virtual void OnDialogInit(EventArgs e) { }
		protected virtual void OnDialogVisible(EventArgs e) { }
		protected virtual bool OnControlClicked(Control c) { return false; }
		protected virtual void OnSelectedIndexChanged(Control c) { }
		protected virtual void OnUpdateUI(Control c) { }
		protected virtual void OnValidateInput(CancelEventArgs e) { }
		protected virtual void OnAcceptInput(EventArgs e) { }

		internal void InitDialog()
		{
			if (mInitialized)
				return;
			mInitialized = true;
			OnDialogInit(EventArgs.Empty);
			Follow(Controls);
			OnUpdateUI(null);
		}

		internal void ValidateInput(CancelEventArgs e) { OnValidateInput(e); }
		internal void AcceptInput() { OnAcceptInput(EventArgs.Empty); }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			InitDialog();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			OnDialogVisible(e);
		}

		/// <summary>
		/// Closing with OK checks the input first; a cancelled check keeps the dialog open.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.Cancel || DialogResult != DialogResult.OK)
				return;
			CancelEventArgs check = new CancelEventArgs();
			OnValidateInput(check);
			if (check.Cancel)
			{
				e.Cancel = true;
				DialogResult = DialogResult.None;
				return;
			}
			OnAcceptInput(EventArgs.Empty);
		}

		private void Follow(Control.ControlCollection controls)
		{
			foreach (Control c in controls)
			{
				Control control = c;
				if (c is ButtonBase)
					c.Click += delegate { OnControlClicked(control); OnUpdateUI(control); };
				if (c is ListControl)
					((ListControl)c).SelectedValueChanged += delegate { OnSelectedIndexChanged(control); OnUpdateUI(control); };
				if (c is TextBoxBase)
					c.TextChanged += delegate { OnUpdateUI(control); };
				Follow(c.Controls);
			}
		}

		/// <summary>
		/// Fills the combo box with the list's entries (replacing its entries when asked).
		/// </summary>
		public void AddList(ComboBox combo, DialogItemList list, bool replace)
		{
			if (replace)
				combo.Items.Clear();
			foreach (DialogItem item in list)
				combo.Items.Add(item);
		}

		/// <summary>
		/// Selects the entry whose key is the value, or sets the control's text.
		/// </summary>
		public void SetControl(Control c, string value)
		{
			ComboBox combo = c as ComboBox;
			if (combo != null)
			{
				foreach (object o in combo.Items)
				{
					if (o is DialogItem && ((DialogItem)o).Key == value)
					{
						combo.SelectedItem = o;
						return;
					}
				}
			}
			if (c is CheckBox)
				((CheckBox)c).Checked = value == bool.TrueString;
			else
				c.Text = value;
		}

		/// <summary>
		/// The key of the selected entry, or the control's text.
		/// </summary>
		public string GetControlString(Control c)
		{
			ComboBox combo = c as ComboBox;
			if (combo != null && combo.SelectedItem is DialogItem)
				return ((DialogItem)combo.SelectedItem).Key;
			if (c is CheckBox)
				return ((CheckBox)c).Checked.ToString();
			return c.Text;
		}

		/// <summary>
		/// Takes the user to the control whose input was refused.
		/// </summary>
		public void ShowValidationError(Control c)
		{
			c.Focus();
			if (c is TextBoxBase)
				((TextBoxBase)c).SelectAll();
		}

		/// <summary>
		/// Adds a row with the values in the grid's column order.
		/// </summary>
		public DataGridViewRow AddRow(DataGridView grid, params object[] values)
		{
			DataGridViewRow row = grid.Rows[grid.Rows.Add()];
			for (int i = 0; i < values.Length && i < row.Cells.Count; i++)
				row.Cells[i].Value = values[i];
			return row;
		}
	}

	/// <summary>
	/// An entry of a choice list: the key kept, the title shown.
	/// </summary>
	public class DialogItem
	{
		public DialogItem(string key, string title)
		{
			Key = key;
			Title = title;
		}

		public string Key { get; private set; }
		public string Title { get; private set; }

		public override string ToString()
		{
			return Title;
		}
	}

	/// <summary>
	/// The entries of a choice; it may start with the standard "(default)" and "(as is)" entries.
	/// </summary>
	public class DialogItemList : List<DialogItem>
	{
		public DialogItemList(bool withDefault, bool withAsIs)
		{
			if (withDefault)
				Add("$default$", "(default)");
			if (withAsIs)
				Add("$asis$", "(as is)");
		}

		public void Add(string key, string title)
		{
			Add(new DialogItem(key, title));
		}
	}

	/// <summary>
	/// Dialog pages as tabs, titled by their text. OK checks every page's input, then every page
	/// takes it.
	/// </summary>
	public class PropertiesDialog : Dialog
	{
		private TabControl mTabs = new TabControl();
		private List<Dialog> mPages = new List<Dialog>();

		public PropertiesDialog()
		{
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			this.ClientSize = new Size(560, 400);
			mTabs.SetBounds(8, 8, 544, 350);
			mTabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			ok.SetBounds(392, 366, 75, 23);
			cancel.SetBounds(476, 366, 75, 23);
			this.Controls.Add(mTabs);
			this.Controls.Add(ok);
			this.Controls.Add(cancel);
			this.AcceptButton = ok;
			this.CancelButton = cancel;
		}

		public void AddPage(Dialog page)
		{
			page.TopLevel = false;
			page.FormBorderStyle = FormBorderStyle.None;
			page.Dock = DockStyle.Fill;
			TabPage tab = new TabPage(page.Text);
			tab.Controls.Add(page);
			mTabs.TabPages.Add(tab);
			mPages.Add(page);
			page.Visible = true;
		}

		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);
			foreach (Dialog page in mPages)
				page.InitDialog();
		}

		/// <summary>
		/// The pages are forms, and Mono's ShowDialog disables every open form: while the dialog is
		/// shown they take input again.
		/// </summary>
		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible(e);
			foreach (Dialog page in mPages)
				page.Enabled = true;
		}

		protected override void OnValidateInput(CancelEventArgs e)
		{
			foreach (Dialog page in mPages)
			{
				page.ValidateInput(e);
				if (e.Cancel)
				{
					mTabs.SelectedIndex = mPages.IndexOf(page);
					return;
				}
			}
			base.OnValidateInput(e);
		}

		protected override void OnAcceptInput(EventArgs e)
		{
			foreach (Dialog page in mPages)
				page.AcceptInput();
			base.OnAcceptInput(e);
		}
	}

	/// <summary>
	/// Shows the application's picture, title and version.
	/// </summary>
	public class AboutDialog : Dialog
	{
		private PictureBox mPicture = new PictureBox();

		public AboutDialog()
		{
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Label title = new Label { AutoSize = true, Text = (GlobalVariables.ProgramTitle ?? "") + " " + Application.Shared.GetType().Assembly.GetName().Version };
			mPicture.SizeMode = PictureBoxSizeMode.AutoSize;
			mPicture.Location = new Point(8, 8);
			FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };
			panel.Controls.Add(mPicture);
			panel.Controls.Add(title);
			panel.Controls.Add(ok);
			this.Controls.Add(panel);
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.AcceptButton = ok;
			this.Text = "About " + GlobalVariables.ProgramTitle;
		}

		public Image Image
		{
			get { return mPicture.Image; }
		}

		public DialogResult Run(Control owner, IUrl image)
		{
			mPicture.Image = image == null ? null : ExternalImageManager.Shared.GetImage(image);
			return Run(owner);
		}
	}

	/// <summary>
	/// Asks users to tell others about the application.
	/// </summary>
	public class SpreadTheWordDialog : Dialog
	{
		private Label mMessage = new Label { AutoSize = true, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
		private TextBox mBody = new TextBox { Multiline = true, ReadOnly = true, Width = 360, Height = 80 };

		public SpreadTheWordDialog()
		{
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };
			panel.Controls.Add(mMessage);
			panel.Controls.Add(mBody);
			panel.Controls.Add(ok);
			this.Controls.Add(panel);
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.AcceptButton = ok;
			this.Text = "Spread the Word";
		}

		public string Message
		{
			get { return mMessage.Text; }
			set { mMessage.Text = value; }
		}

		public string BodyMessage
		{
			get { return mBody.Text; }
			set { mBody.Text = value; }
		}

		/// <summary>
		/// Counts a start and shows the dialog once for each message version, when the
		/// application has been in use for its day count and launch count (and, if asked,
		/// only in trial mode, which a released application is not in).
		/// </summary>
		public static void TryRunDialog(Control owner)
		{
			Application app = Application.Shared;
			Registry settings = Registry.Shared;
			if (app == null || settings == null)
				return;
			DateTime first = settings.GetDateTime("SpreadTheWord/FirstLaunch", DateTime.MinValue);
			if (first == DateTime.MinValue)
			{
				first = DateTime.Now;
				settings.Set("SpreadTheWord/FirstLaunch", first);
			}
			int launches = settings.GetInt("SpreadTheWord/LaunchCount", 0) + 1;
			settings.Set("SpreadTheWord/LaunchCount", launches);

			bool trial = app.ReleaseStatus != ReleaseStatus.Release;
			if (app.SpreadTheWordMessageVersion <= 0
				|| (DateTime.Now - first).TotalDays < app.SpreadTheWordDayCount
				|| launches < app.SpreadTheWordLaunchCount
				|| (app.SpreadTheWordInTrialModeOnly && !trial)
				|| settings.GetInt("SpreadTheWord/ShownVersion", 0) >= app.SpreadTheWordMessageVersion)
				return;
			settings.Set("SpreadTheWord/ShownVersion", app.SpreadTheWordMessageVersion);
			using (SpreadTheWordDialog dlg = new SpreadTheWordDialog())
			{
				dlg.Message = app.SpreadTheWordMessage;
				dlg.BodyMessage = app.SpreadTheWordBodyMessage;
				dlg.Run(owner);
			}
		}
	}

	/// <summary>
	/// A Yes/No question with "Don't ask me again": the answer given with it is kept by key and
	/// given from then on without asking.
	/// </summary>
	public class ShowOnceDialog : Dialog
	{
		private CheckBox mDontAsk = new CheckBox { AutoSize = true, Text = "Don't ask me again" };

		private ShowOnceDialog(string message)
		{
			Button yes = new Button { Text = "Yes", DialogResult = DialogResult.Yes };
			Button no = new Button { Text = "No", DialogResult = DialogResult.No };
			FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };
			panel.Controls.Add(new Label { AutoSize = true, MaximumSize = new Size(420, 0), Text = message });
			panel.Controls.Add(mDontAsk);
			panel.Controls.Add(yes);
			panel.Controls.Add(no);
			this.Controls.Add(panel);
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.AcceptButton = yes;
			this.CancelButton = no;
			this.Text = GlobalVariables.ProgramTitle;
		}

		public static bool RunYesNoDialog(IWin32Window owner, string message, string key)
		{
			string setting = "ShowOnce/" + key;
			if (Registry.Shared != null && Registry.Shared.GetString(setting, null) != null)
				return Registry.Shared.GetBool(setting, false);
			using (ShowOnceDialog dlg = new ShowOnceDialog(message))
			{
				bool yes = dlg.ShowDialog(owner) == DialogResult.Yes;
				if (dlg.mDontAsk.Checked && Registry.Shared != null)
					Registry.Shared.Set(setting, yes);
				return yes;
			}
		}
	}
}
