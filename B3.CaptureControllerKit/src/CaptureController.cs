using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Media;
using System.Threading;
using System.Windows.Forms;
using B3.CaptureEditorApi;
using ObroVik.IE;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace B3.CaptureControllerKit
{
	/// <summary>
	/// Handles the capture commands for a responder: captures of the preset window (with its
	/// frame), the preset page window (without it), a region the user drags out, the screen and
	/// its working area. Each capture is saved as a PNG file in the captures folder, and copied to
	/// the clipboard when asked. The toggles are kept in the settings.
	/// </summary>
	public class CaptureController : ResponderController, IResponderController, IDisposable
	{
		private const int Delay = 3000, MenuCloseDelay = 300;
		private CaptureViewer mViewer;

		public CaptureController(IResponder r) : base(r)
		{
		}

		/// <summary>
		/// When set, the controller offers to install the capture editor if it is missing; this
		/// kit needs none.
		/// </summary>
		public bool CheckCaptureInstalled { get; set; }

		/// <summary>
		/// The window that window captures take.
		/// </summary>
		public IntPtr PresetWindow { get; set; }

		/// <summary>
		/// The page window that page captures take.
		/// </summary>
		public IntPtr PresetWebPage { get; set; }

		/// <summary>
		/// Where captures are saved: in the user's pictures folder.
		/// </summary>
		public static IUrl CapturesFolder
		{
			get { return Url.UserPicturesPath.AddFolder("Captures"); }
		}

		private static bool Setting(string name)
		{
			return Registry.Shared != null && Registry.Shared.GetBool("Capture/" + name, false);
		}

		public bool OnCommand(CommandContext cc)
		{
			Command c = cc.Command;
			if (c is MenuCaptureCommand)
				return cc.Enabled = true;
			if (c is MiscOpenCapturesFolderCommand)
				return cc.InUpdate ? (cc.Enabled = true) : OpenFolder();
			if (c is ViewToggleDelayedCaptureCommand)
				return Toggle(cc, "Delayed");
			if (c is ViewToggleMagnifierCommand)
				return Toggle(cc, "Magnifier");
			if (c is ViewToggleCaptureSoundEffectCommand)
				return Toggle(cc, "Sound");
			if (c is ViewToggleSendToClipboardOnCaptureCommand)
				return Toggle(cc, "Clipboard");
			if (c is FileNewCaptureRestoreLastCommand)
			{
				string last = Registry.Shared == null ? null : Registry.Shared.GetString("Capture/LastFile", null);
				if (cc.InUpdate)
				{
					cc.Enabled = last != null && File.Exists(last);
					return true;
				}
				ShowCapture(last);
				return true;
			}
			string kind = c is FileNewCaptureLastCommand ? (Registry.Shared == null ? null : Registry.Shared.GetString("Capture/LastKind", null)) : c.GetType().Name;
			if (!(c is FileNewCaptureLastCommand) && !c.GetType().Name.StartsWith("FileNewCapture"))
				return false;
			if (cc.InUpdate)
			{
				cc.Enabled = kind != null && (kind != typeof(FileNewCaptureActiveWindowCommand).Name || PresetWindow != IntPtr.Zero)
					&& (kind != typeof(FileNewCaptureActiveWindowWithoutFrameCommand).Name || PresetWebPage != IntPtr.Zero);
				return true;
			}
			Capture(kind);
			return true;
		}

		private static bool Toggle(CommandContext cc, string name)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = true;
				cc.Checked = Setting(name);
			}
			else
				Registry.Shared.Set("Capture/" + name, !Setting(name));
			return true;
		}

		/// <summary>
		/// Takes a capture of that kind; returns the file, or null when the user canceled.
		/// </summary>
		private string Capture(string kind)
		{
			Bitmap bitmap;
			// The screen is copied once the menu has closed and what it covered is painted again.
			Wait(Setting("Delayed") ? Delay : MenuCloseDelay);
			if (kind == typeof(FileNewCaptureRegionCommand).Name)
			{
				using (RegionSelector selector = new RegionSelector(Setting("Magnifier")))
				{
					if (selector.ShowDialog() != DialogResult.OK)
						return null;
					bitmap = selector.CopyRegion();
				}
			}
			else
			{
				Rectangle area = Area(kind);
				bitmap = new Bitmap(Math.Max(1, area.Width), Math.Max(1, area.Height));
				using (Graphics g = Graphics.FromImage(bitmap))
					g.CopyFromScreen(area.Location, Point.Empty, bitmap.Size);
			}

			string file;
			using (bitmap)
			{
				if (Setting("Sound"))
					SystemSounds.Asterisk.Play();
				FileSystem.Shared.CreateDirectory(CapturesFolder);
				file = CapturesFolder.AddFile("Capture " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss-fff"), "png").ToFileSystemPath();
				bitmap.Save(file, ImageFormat.Png);
				if (Setting("Clipboard"))
					Clipboard.SetImage(new Bitmap(bitmap));
			}
			Registry.Shared.Set("Capture/LastKind", kind);
			Registry.Shared.Set("Capture/LastFile", file);
			return file;
		}

		/// <summary>
		/// The screen rectangle of a capture kind.
		/// </summary>
		private Rectangle Area(string kind)
		{
			if (kind == typeof(FileNewCaptureActiveWindowCommand).Name || kind == typeof(FileNewCaptureActiveWindowWithoutFrameCommand).Name)
			{
				Win32.RECT r;
				Win32.GetWindowRect(kind == typeof(FileNewCaptureActiveWindowCommand).Name ? PresetWindow : PresetWebPage, out r);
				return Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom);
			}
			if (kind == typeof(FileNewCaptureFullScreenWithoutTaskBarCommand).Name)
				return Screen.PrimaryScreen.WorkingArea;
			return Screen.PrimaryScreen.Bounds;
		}

		private static void Wait(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				System.Windows.Forms.Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Shows a saved capture in the capture window.
		/// </summary>
		private void ShowCapture(string file)
		{
			if (mViewer == null || mViewer.IsDisposed)
				mViewer = new CaptureViewer();
			mViewer.Show(file);
		}

		private bool OpenFolder()
		{
			FileSystem.Shared.CreateDirectory(CapturesFolder);
			try
			{
				Process.Start(CapturesFolder.ToFileSystemPath());
			}
			catch (Exception e)
			{
				new UserAssistent(Responder as Control).ReportException("The captures folder could not be opened: " + e.Message);
			}
			return true;
		}

		public void Dispose()
		{
			if (mViewer != null)
				mViewer.Dispose();
		}
	}

	/// <summary>
	/// Shows a capture.
	/// </summary>
	public class CaptureViewer : Form
	{
		private PictureBox mPicture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

		public CaptureViewer()
		{
			Controls.Add(mPicture);
			ClientSize = new Size(640, 480);
		}

		public string File { get; private set; }

		public void Show(string file)
		{
			File = file;
			Text = Path.GetFileName(file);
			using (Image image = Image.FromFile(file))
				mPicture.Image = new Bitmap(image);
			Show();
			Activate();
		}
	}
}
