/*
 * Drives the toolbar's capture commands through a live Toolbar and checks the pixel size of each
 * picture they save. The shared registry value Capture/LastFile tells which file a capture wrote,
 * so Take compares it before and after a click. A region capture opens a form that the delegate
 * given to Answers receives as a RegionSelector, and Drag replays the mouse input on it. Shown
 * forces a UI update before opening the Capture menu, so Enabled and Checked show the current
 * command state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using B3.CaptureControllerKit;
using B3.CaptureEditorApi;
using TELTATRO.AppKit;
using TorbeTra.Tests;
using Xunit;

namespace IxneTra.Tests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts with its own toolbar, which
	/// Dispose closes afterwards.
	/// </summary>
	public class CaptureTests : IDisposable
	{
		private Toolbar mT = new Toolbar();

		public CaptureTests()
		{
			// Browse waits until the toolbar has seen the page, so the window sizes read later are
			// those of the loaded frame.
			mT.Browse(Toolbar.DataUrl("frames/toc.htm"));
		}

		public void Dispose()
		{
			mT.Dispose();
		}

		/// <summary>
		/// Read from the registry on each access; null when no path is stored.
		/// </summary>
		private string Last { get { return TELTATRO.CoreKit.Registry.Shared.GetString("Capture/LastFile", null); } }

		/// <summary>
		/// Clicks the command's item and returns the size of the file it wrote. The assert fails if
		/// LastFile did not change, so each call must write a new file name. The image is disposed
		/// before returning, so the file is not left open.
		/// </summary>
		private Size Take<T>()
		{
			string before = Last;
			mT.Item<T>().PerformClick();
			Assert.NotEqual(before, Last);
			using (Image image = Image.FromFile(Last))
				return image.Size;
		}

		/// <summary>
		/// Press at from, move to to, run the optional check while the button is still down, then
		/// release. For example, (100,100) to (300,250) selects a 200 by 150 area.
		/// </summary>
		private static Action<Form> Drag(Point from, Point to, Action<RegionSelector> whileDragging = null)
		{
			return delegate(Form f)
			{
				Toolbar.Raise(f, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
				Toolbar.Raise(f, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
				// The callback runs between the move and the release, so it sees the selector in
				// its dragging state.
				if (whileDragging != null)
					whileDragging((RegionSelector)f);
				Toolbar.Raise(f, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
			};
		}

		[Fact]
		public void EachCaptureSavesAPictureOfItsArea()
		{
			// Before the first capture there is nothing to repeat or restore.
			TELTATRO.CoreKit.Registry.Shared.Set("Capture/LastKind", (string)null);
			TELTATRO.CoreKit.Registry.Shared.Set("Capture/LastFile", (string)null);
			// With no last capture recorded, both items show disabled.
			Assert.False(Shown<FileNewCaptureLastCommand>().Enabled);
			Assert.False(Shown<FileNewCaptureRestoreLastCommand>().Enabled);

			// Each Take must write a new file. The expected sizes are the frame's client area, the
			// page without the frame, the whole primary screen, and its working area without the
			// task bar.
			Assert.Equal(mT.Host.Browser.Frame.ClientSize, Take<FileNewCaptureActiveWindowCommand>());
			Assert.True(Shown<FileNewCaptureLastCommand>().Enabled);
			Assert.True(Shown<FileNewCaptureRestoreLastCommand>().Enabled);
			Assert.Equal(mT.Host.Browser.Frame.Page.Size, Take<FileNewCaptureActiveWindowWithoutFrameCommand>());
			Assert.Equal(Screen.PrimaryScreen.Bounds.Size, Take<FileNewCaptureFullScreenCommand>());
			Assert.Equal(Screen.PrimaryScreen.WorkingArea.Size, Take<FileNewCaptureFullScreenWithoutTaskBarCommand>());
			// Repeating the last capture repeats the working-area capture just taken, so it gives
			// the same size.
			Assert.Equal(Screen.PrimaryScreen.WorkingArea.Size, Take<FileNewCaptureLastCommand>());
			Assert.StartsWith(CaptureController.CapturesFolder.ToFileSystemPath(), Last);

			// Refresh paints the selector while dragging; the pixel check below shows that its red
			// line stays out of the saved picture.
			using (Answers answers = new Answers(Drag(new Point(100, 100), new Point(300, 250), s => s.Refresh())))
				Assert.Equal(new Size(200, 150), Take<FileNewCaptureRegionCommand>());
			string region = Last;
			// The selector's red line is not in the picture.
			using (Bitmap picture = new Bitmap(region))
				Assert.NotEqual(Color.Red.ToArgb(), picture.GetPixel(0, 0).ToArgb());
			// Escape cancels the selection and writes nothing. Take would fail on the unchanged
			// LastFile here, so the item is clicked directly.
			using (Answers answers = new Answers(f => Toolbar.Raise(f, "OnKeyDown", new KeyEventArgs(Keys.Escape))))
				mT.Item<FileNewCaptureRegionCommand>().PerformClick();
			Assert.Equal(region, Last);

			// Restoring opens exactly one viewer, on the region file.
			mT.Item<FileNewCaptureRestoreLastCommand>().PerformClick();
			Assert.Equal(region, System.Windows.Forms.Application.OpenForms.OfType<CaptureViewer>().Single().File);
		}

		/// <summary>
		/// The item of the Capture menu as it shows when the menu drops down.
		/// </summary>
		private ToolStripMenuItem Shown<T>()
		{
			// Pushes command state into the items first, or Enabled and Checked could show the
			// state from an earlier update.
			CommandRouter.UpdateUINow(mT.Bar);
			ToolStripDropDownItem menu = (ToolStripDropDownItem)mT.Item<MenuCaptureCommand>();
			// The drop-down is opened the way the user would see it, then hidden again.
			menu.ShowDropDown();
			ToolStripMenuItem item = menu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Tag is T);
			menu.HideDropDown();
			return item;
		}

		private bool Checked<T>()
		{
			return Shown<T>().Checked;
		}

		[Fact]
		public void TogglesAreKeptAndChangeTheCapture()
		{
			// Item<T> is generic, so MakeGenericMethod builds the call for each Type in the array.
			foreach (Type t in new Type[] { typeof(ViewToggleDelayedCaptureCommand), typeof(ViewToggleMagnifierCommand), typeof(ViewToggleCaptureSoundEffectCommand), typeof(ViewToggleSendToClipboardOnCaptureCommand) })
			{
				ToolStripItem item = (ToolStripItem)typeof(Toolbar).GetMethod("Item").MakeGenericMethod(t).Invoke(mT, null);
				item.PerformClick();
			}
			Assert.True(Checked<ViewToggleDelayedCaptureCommand>());
			Assert.True(Checked<ViewToggleSendToClipboardOnCaptureCommand>());

			// With delayed capture on, a capture takes at least three seconds.
			DateTime start = DateTime.Now;
			Size size = Take<FileNewCaptureFullScreenCommand>();
			Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(3));

			bool magnified = false;
			// The magnifier flag is read mid-drag, while the selector is still open.
			using (Answers answers = new Answers(Drag(new Point(10, 10), new Point(60, 40), s => magnified = s.MagnifierShown)))
				Take<FileNewCaptureRegionCommand>();
			Assert.True(magnified);

			// A new toolbar reads the toggles back, so the magnifier and sound toggles stay
			// checked; delayed capture is then clicked off again.
			mT.Dispose();
			mT = new Toolbar();
			Assert.True(Checked<ViewToggleMagnifierCommand>());
			Assert.True(Checked<ViewToggleCaptureSoundEffectCommand>());
			mT.Item<ViewToggleDelayedCaptureCommand>().PerformClick();
			Assert.False(Checked<ViewToggleDelayedCaptureCommand>());
		}
	}
}
