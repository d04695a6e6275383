/*
 * Hosts a minimal add-on built on the base kit and checks the toolbar band's life: where it is
 * placed, the order of its first calls, idle ticks, page completion, the once-only load-at-startup
 * setting and a keyboard shortcut. TestAddOn and TestBaseToolbar only record what reaches them in
 * Docs, Calls, Ticks and Shortcuts. The constructor registers and starts a host for each test, and
 * Dispose closes the frame and unregisters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IEHost;
using Microsoft.Win32;
using mshtml;
using ObroVik.IE;
using TELTATRO.InternetExplorerAddOnBaseKit;
using Xunit;

namespace TorbeTra.Tests
{
	[Guid("5E1A7A3C-0C6B-4C63-9B0E-6D2E8D9A0010"), ComVisible(true)]
	public class TestAddOn : CustomAddOnBase
	{
		public List<string> Docs = new List<string>();

		public override string Title { get { return "Test Add-on"; } }

		public override string ToolBarType { get { return typeof(TestBaseToolbar).FullName; } }

		public override void OnDocumentComplete(object pDisp, string url) { Docs.Add(url); }

		[ComRegisterFunction]
		public static void Register(Type t) { ADXIEModule.RegisterIEModuleInternal(t); }

		[ComUnregisterFunction]
		public static void Unregister(Type t) { ADXIEModule.UnregisterIEModuleInternal(t); }
	}

	[Guid("5E1A7A3C-0C6B-4C63-9B0E-6D2E8D9A0011"), ComVisible(true)]
	public class TestBaseToolbar : CustomIEToolbarBase
	{
		public List<string> Calls = new List<string>();
		public int Ticks;
		public int Shortcuts;

		public TestBaseToolbar() { InitializeComponent(); }

		/// <summary>
		/// Binds F7 to a shortcut on the toolbar's container; each action adds one to Shortcuts.
		/// </summary>
		protected override void InitializeComponent()
		{
			base.InitializeComponent();
			ADXIEKeyboardShortcut shortcut = new ADXIEKeyboardShortcut(GetContainer());
			shortcut.ShortcutText = "F7";
			shortcut.OnAction += delegate { Shortcuts++; };
		}

		/// <summary>
		/// Only recorded, so this toolbar builds no strip of its own.
		/// </summary>
		protected override void CreateToolStrip() { Calls.Add("CreateToolStrip"); }
		public override void OnLoaded(int threadId) { Calls.Add("OnLoaded"); }
		public override void OnFakeIdle() { Ticks++; }
		public override void OnDocumentComplete(object pDisp, string url) { Calls.Add(url); }
	}

	public class BandTests : IDisposable
	{
		private Host mHost;

		public BandTests()
		{
			Host.Register(typeof(TestAddOn).Assembly);
			mHost = new Host(typeof(TestAddOn).Assembly);
			mHost.Start();
			mHost.Browser.Frame.Show();
		}

		public void Dispose()
		{
			mHost.Browser.Frame.Close();
			Host.Unregister(typeof(TestAddOn).Assembly);
		}

		private TestBaseToolbar Toolbar { get { return (TestBaseToolbar)mHost.Bands[typeof(TestBaseToolbar).GUID]; } }

		[Fact]
		public void ToolbarConnectsInTheBandAreaAndFollowsThePages()
		{
			TestAddOn module = mHost.Modules.OfType<TestAddOn>().Single();
			Assert.Same(mHost.Browser.Frame.BandArea, Toolbar.Parent);

			// Waits for the first two calls and more than two idle ticks; CreateToolStrip must
			// come before OnLoaded.
			Pump.Until(() => Toolbar.Calls.Count >= 2 && Toolbar.Ticks > 2);
			Assert.Equal(new string[] { "CreateToolStrip", "OnLoaded" }, Toolbar.Calls.Take(2).ToArray());

			// A second handler of the page's completion: each runs once.
			int docs = 0;
			Toolbar.DocumentComplete += delegate(object pDisp, string url) { docs++; };
			string page = new Uri(MshtmlKitTests.DataPath("frames/toc.htm")).AbsoluteUri;
			mHost.Browser.Navigate(page);
			Pump.Until(() => module.Docs.Contains(page) && Toolbar.Calls.Contains(page));
			// Both the override and the added handler must see the page exactly once.
			Assert.Equal(1, Toolbar.Calls.Count(c => c == page));
			Assert.Equal(1, docs);
			Assert.Equal(page, ((DispHTMLDocument)Toolbar.HTMLDocument).url);
			Assert.Equal(page, ((DispHTMLDocument)module.HTMLDocument).url);
		}

		[Fact]
		public void FirstRunSetsTheToolbarToLoadAtStartupOnce()
		{
			// Removing the settings key makes the first TestAddOn a first run; false keeps a
			// missing key from throwing.
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\AppDataLow\Software\TorbeTra Software\IxneTra", false);

			using (TestAddOn first = new TestAddOn())
				Assert.True(first.IEToolbarItem.LoadAtStartup);
			// The first run writes LoadedOnce as 1, and the second add-on, seeing it, leaves
			// LoadAtStartup off.
			Assert.Equal(1, Registry.GetValue(@"HKEY_CURRENT_USER\Software\AppDataLow\Software\TorbeTra Software\IxneTra", "LoadedOnce", null));
			using (TestAddOn second = new TestAddOn())
				Assert.False(second.IEToolbarItem.LoadAtStartup);
		}

		[Fact]
		public void AShortcutOfTheToolbarFiresWhenItsKeyIsPressedInTheBand()
		{
			Pump.Until(() => Toolbar.Calls.Count >= 2);
			Timer timer = new Timer { Interval = 50 };
			int ticks = 0;
			timer.Tick += delegate
			{
				// The first tick posts WM_KEYDOWN (0x100) for F7 to the toolbar. Later ticks close
				// the frame once the shortcut has fired or after 100 ticks of 50, which ends
				// Application.Run.
				if (++ticks == 1)
					Win32.PostMessage(Toolbar.Handle, 0x100, new IntPtr((int)Keys.F7), new IntPtr(0x40490001));
				else if (Toolbar.Shortcuts > 0 || ticks > 100)
				{
					timer.Stop();
					mHost.Browser.Frame.Close();
				}
			};
			timer.Start();
			Application.Run(mHost.Browser.Frame);
			Assert.Equal(1, Toolbar.Shortcuts);
		}
	}
}
