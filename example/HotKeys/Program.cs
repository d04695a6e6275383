using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppHotKeyKit;
using TELTATRO.AppKit;

namespace HotKeys
{
	/// <summary>
	/// Says hello in the window; its hot key is Ctrl+Alt+H.
	/// </summary>
	public class SayHelloCommand : Command
	{
		public override string MenuTitle { get { return "Say Hello"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.Alt | Keys.H; } }
	}

	/// <summary>
	/// A window whose button runs the command, and whose hot key runs it from anywhere once the kit
	/// has registered it. Where registering fails, the kit tells which shortcut could not be had.
	/// </summary>
	public class MainWindow : Form, IResponder
	{
		private Label mSaid = new Label { AutoSize = true, Location = new Point(12, 40) };
		private HotkeyRouter mHotKeys;

		public MainWindow()
		{
			ToolStrip strip = new ToolStrip();
			new SayHelloCommand().AddTo(this, strip);
			Controls.Add(mSaid);
			Controls.Add(strip);
			ClientSize = new Size(320, 70);
			Text = "Hot Keys";
			mHotKeys = new HotkeyRouter(this);
			Shown += delegate
			{
				bool registered = mHotKeys.TryRegisterCommandWithUI(new CustomizedCommandDatabase(), new SayHelloCommand());
				mSaid.Text = registered ? "Press Ctrl+Alt+H anywhere." : "No hot key: use the button.";
			};
		}

		public bool OnCommand(CommandContext cc)
		{
			if (!(cc.Command is SayHelloCommand))
				return false;
			if (cc.InUpdate)
				cc.Enabled = true;
			else
				mSaid.Text = "Hello at " + DateTime.Now.ToLongTimeString();
			return true;
		}

		public IResponder GetFirstResponder() { return this; }
		public IResponder GetNextResponder() { return null; }
		public void SelectPrimary() { }
		public void UpdateUI() { }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				mHotKeys.Dispose();
			base.Dispose(disposing);
		}

		[STAThread]
		static void Main()
		{
			System.Windows.Forms.Application.Run(new MainWindow());
		}
	}
}
