/*
 * Loads the example add-on assembly into a host and checks that its commands, context menu item,
 * explorer bar, shortcut and window messages reach the browser. It also checks that unregistering
 * removes its registry entries. The constructor registers and starts the host, then opens toc.htm
 * and waits until the page has controls. Dispose closes the frame only if it is still open,
 * because one test closes it itself.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ExampleAddOn;
using IEHost;
using Microsoft.Win32;
using mshtml;
using ObroVik.IE;
using Xunit;

namespace TorbeTra.Tests
{
	public class FrameworkFeatureTests : IDisposable
	{
		private static readonly Assembly Example = typeof(ExampleModule).Assembly;
		private Host mHost;

		public FrameworkFeatureTests()
		{
			Host.Register(Example);
			mHost = new Host(Example);
			mHost.Start();
			mHost.Browser.Frame.Show();
			mHost.Browser.Navigate(new Uri(MshtmlKitTests.DataPath("frames/toc.htm")).AbsoluteUri);
			Pump.Until(() => mHost.Browser.Frame.Page.Controls.Count > 0);
		}

		public void Dispose()
		{
			if (!mHost.Browser.Frame.IsDisposed)
				mHost.Browser.Frame.Close();
			Host.Unregister(Example);
		}

		private ExampleModule Module { get { return mHost.Modules.OfType<ExampleModule>().Single(); } }

		[Fact]
		public void CommandsAndContextMenuItemsRunWithThePagesDocument()
		{
			mHost.Browser.Frame.CommandBar.Items.Cast<ToolStripItem>().Single(i => i.Text == "Count Links").PerformClick();
			Assert.Equal("links: 1", mHost.Browser.StatusText);
			// Clearing the status means the next assertion proves the Tools menu item ran the
			// command too.
			mHost.Browser.StatusText = "";
			mHost.Browser.Frame.ToolsMenu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Count Links").PerformClick();
			Assert.Equal("links: 1", mHost.Browser.StatusText);

			// The item's text is compared without case.
			mHost.Browser.Frame.Page.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text.Equals("Mark Page", StringComparison.OrdinalIgnoreCase)).PerformClick();
			Assert.Equal("yes", mHost.Browser.Window.Document.body.getAttribute("exampleMarked", 0));
			Assert.Equal("marked", mHost.Browser.StatusText);
		}

		[Fact]
		public void AnExplorerBarShowsFollowsThePagesAndHides()
		{
			ToolStripMenuItem item = (ToolStripMenuItem)mHost.Browser.Frame.BarsMenu.DropDownItems[0];
			Assert.Equal("Pages Shown", item.Text);
			// The bar's button on the command bar shows it; its View menu item hides it.
			mHost.Browser.Frame.CommandBar.Items.Cast<ToolStripItem>().Single(i => i.Text == "Pages Shown").PerformClick();
			ExampleBar bar = (ExampleBar)mHost.Bands[typeof(ExampleBar).GUID];
			Assert.Same(mHost.Browser.Frame.SidePane, bar.Parent);
			Assert.True(bar.Visible);

			string page = new Uri(MshtmlKitTests.DataPath("frames/inner.htm")).AbsoluteUri;
			mHost.Browser.Navigate(page);
			Pump.Until(() => bar.Pages.Items.Contains(page));

			item.PerformClick();
			Assert.False(mHost.Browser.Frame.SidePane.Visible);
		}

		[Fact]
		public void TheModulesShortcutAndMessagesReachIt()
		{
			// Message 0x0400 + 123 is 1147, the number the module shows in the status text.
			Win32.PostMessage(Module.NativeWindowHandle, 0x0400 + 123, IntPtr.Zero, IntPtr.Zero);
			Pump.Until(() => mHost.Browser.StatusText == "message 1147");

			Timer timer = new Timer { Interval = 50 };
			int ticks = 0;
			timer.Tick += delegate
			{
				if (++ticks == 1)
					Win32.PostMessage(mHost.Browser.Frame.Page.Handle, 0x100, new IntPtr((int)Keys.F9), new IntPtr(0x404B0001));
				else if (mHost.Browser.StatusText == "F9" || ticks > 100)
				{
					timer.Stop();
					mHost.Browser.Frame.Close();
				}
			};
			timer.Start();
			System.Windows.Forms.Application.Run(mHost.Browser.Frame);
			Assert.Equal("F9", mHost.Browser.StatusText);
		}

		[Fact]
		public void UnregisteringRemovesEveryEntry()
		{
			// Unregistered here as well as in Dispose, so the keys can be checked for absence.
			Host.Unregister(Example);
			string ie = @"Software\Microsoft\Internet Explorer\";
			// Each key is checked under the current user: the command's extension, the context
			// menu entry, the explorer bar and the helper object.
			Assert.Null(Registry.CurrentUser.OpenSubKey(ie + @"Extensions\{2B4E6C8A-1D3F-4A5B-9C7E-0F1A2B3C4D52}"));
			Assert.Null(Registry.CurrentUser.OpenSubKey(ie + @"MenuExt\Mark Page"));
			Assert.Null(Registry.CurrentUser.OpenSubKey(ie + @"Explorer Bars\{2b4e6c8a-1d3f-4a5b-9c7e-0f1a2b3c4d53}"));
			Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\{2b4e6c8a-1d3f-4a5b-9c7e-0f1a2b3c4d51}"));
		}
	}
}
