/*
 * Hosts a test add-on whose toolbar carries five kit commands, and checks command routing, item
 * updates and the update check. TestKitToolbar adds the commands, a TestController and a
 * ChildResponder, and once loaded a LansaTixController that gets each completed document. Tests
 * pick a feed with SetFeed, start the host through Start, then click items while Answers replies
 * to the dialogs that appear. Dispose closes the frame if one was started and always unregisters
 * the assembly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IEHost;
using ObroVik.IE;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.EvnoRio;
using TELTATRO.InternetExplorerAddOnKit;
using Xunit;

namespace TorbeTra.Tests
{
	/// <summary>
	/// The ComRegisterFunction and ComUnregisterFunction methods run when the assembly is
	/// registered or unregistered for COM, and they pass the type on to module registration.
	/// </summary>
	[Guid("5E1A7A3C-0C6B-4C63-9B0E-6D2E8D9A0020"), ComVisible(true)]
	public class TestKitAddOn : CustomAddOn
	{
		public override string Title { get { return "Kit Test"; } }
		public override string RegistryRoot { get { return "KitTest"; } }
		/// <summary>
		/// The toolbar is found by its full type name, so this must change with TestKitToolbar's
		/// name or namespace.
		/// </summary>
		public override string ToolBarType { get { return typeof(TestKitToolbar).FullName; } }

		[ComRegisterFunction]
		public static void Register(Type t) { ADXIEModule.RegisterIEModuleInternal(t); }

		[ComUnregisterFunction]
		public static void Unregister(Type t) { ADXIEModule.UnregisterIEModuleInternal(t); }
	}

	/// <summary>
	/// A responder inside the toolbar that is asked first while it has the focus, and lets every
	/// command go on.
	/// </summary>
	public class ChildResponder : TextBox, IResponder
	{
		public List<string> Asked = new List<string>();
		/// <summary>
		/// Records each command it is asked about, with "update" for a state pass and "run" for a
		/// click. Returning false lets the command go on down the chain.
		/// </summary>
		public bool OnCommand(CommandContext cc) { Asked.Add(cc.Command.GetType().Name + (cc.InUpdate ? " update" : " run")); return false; }
		public IResponder GetFirstResponder() { return this; }
		/// <summary>
		/// The next responder is looked up from the parent control, so the chain goes on into the
		/// toolbar that holds this box.
		/// </summary>
		public IResponder GetNextResponder() { return CommandRouter.FindResponder(Parent); }
		public void SelectPrimary() { }
		public void UpdateUI() { }
	}

	public class TestController : IResponderController
	{
		public bool OnCommand(CommandContext cc)
		{
			// Answers only the bug-report command and only in an update pass; a run pass or any
			// other command goes on to the next responder.
			if (!(cc.Command is DebugReportBugCommand) || !cc.InUpdate)
				return false;
			cc.Enabled = true;
			cc.Caption = "Report!";
			cc.ToolTipText = "Tell us";
			// A blank bitmap is enough for the test to see that the image was set.
			cc.Image = new Bitmap(16, 16);
			return true;
		}
	}

	[Guid("5E1A7A3C-0C6B-4C63-9B0E-6D2E8D9A0021"), ComVisible(true)]
	public class TestKitToolbar : CustomIEToolbar
	{
		public ChildResponder Child = new ChildResponder();
		public LansaTixController Vault;

		public TestKitToolbar() { InitializeComponent(); }

		protected override void InitializeToolStrip()
		{
			// The commands are added in this order after the base strip; Start waits for more than
			// four items, which these five satisfy.
			base.InitializeToolStrip();
			new HelpContentsCommand().AddTo(this, ToolStrip);
			new DebugReportBugCommand().AddTo(this, ToolStrip);
			new MiscNewsDocumentAvailableCommand().AddTo(this, ToolStrip);
			new MiscCheckForUpdatesCommand().AddTo(this, ToolStrip);
			new MenuLansaTixCommand().AddTo(this, ToolStrip);
			ResponderControllers.Add(new TestController());
			Controls.Add(Child);
		}

		public override void OnLoaded(int threadId)
		{
			base.OnLoaded(threadId);
			// The vault controller exists only after loading, so Vault is null until then, which
			// OnDocumentComplete guards against.
			Vault = new LansaTixController(this);
			ResponderControllers.Add(Vault);
		}

		public override void OnDocumentComplete(object pDisp, string url)
		{
			base.OnDocumentComplete(pDisp, url);
			if (Vault != null)
				Vault.Document = HTMLDocument;
		}

		/// <summary>
		/// Returns the first item whose Tag is a T; First throws when none is.
		/// </summary>
		public ToolStripItem Item<T>() { return ToolStrip.Items.Cast<ToolStripItem>().First(i => i.Tag is T); }
	}

	public class AddOnKitTests : IDisposable
	{
		private Host mHost;

		private static void SetFeed(string file)
		{
			// Stores the absolute file URI of a test data file as FeedUrl. The next check reads
			// it, so tests call this before Start or before clicking again.
			Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\AppDataLow\Software\TorbeTra Software\KitTest\Updates", "FeedUrl",
				new Uri(MshtmlKitTests.DataPath(file)).AbsoluteUri);
		}

		internal TestKitToolbar Start()
		{
			Host.Register(typeof(TestKitAddOn).Assembly);
			mHost = new Host(typeof(TestKitAddOn).Assembly);
			mHost.Start();
			mHost.Browser.Frame.Show();
			TestKitToolbar toolbar = (TestKitToolbar)mHost.Bands[typeof(TestKitToolbar).GUID];
			// Waits until the strip exists and holds more than four items, so Item<T> can find the
			// commands.
			Pump.Until(() => toolbar.ToolStrip != null && toolbar.ToolStrip.Items.Count > 4);
			return toolbar;
		}

		public mshtml.HTMLWindowClass Window { get { return mHost.Browser.Window; } }

		/// <summary>
		/// Navigates and waits until the page is shown.
		/// </summary>
		public void Browse(string url)
		{
			mHost.Browser.Navigate(url);
			// Waits for both the page's controls and the top document's URL, then lets messages
			// run for up to 300 more.
			Pump.Until(() => mHost.Browser.Frame.Page.Controls.Count > 0 && Window.Document.url == url);
			Pump.Until(() => false, 300, allowTimeout: true);
		}

		/// <summary>
		/// The text box the page area shows for the named input.
		/// </summary>
		public TextBox PageField(string name)
		{
			// Each page text box carries its input element in Tag; First throws when no input has
			// that name.
			return mHost.Browser.Frame.Page.Controls.OfType<TextBox>().First(t => ((mshtml.HTMLInputElement)t.Tag).name == name);
		}

		public void Dispose()
		{
			// mHost is null when a test ended before Start, and then only the unregistering is
			// needed.
			if (mHost != null)
				mHost.Browser.Frame.Close();
			Host.Unregister(typeof(TestKitAddOn).Assembly);
		}

		[Fact]
		public void ItemsTakeTheirStateFromTheRespondersAndClicksRunTheHandlerOnce()
		{
			SetFeed("updates/same.xml");
			TestKitToolbar toolbar = Start();
			// The items' state is read right after this, so the update pass is forced here.
			CommandRouter.UpdateUINow(toolbar);

			ToolStripItem contents = toolbar.Item<HelpContentsCommand>();
			Assert.True(contents.Enabled);
			Assert.Equal("Go to the Help Page", contents.ToolTipText);
			Assert.False(toolbar.Item<MiscNewsDocumentAvailableCommand>().Visible);
			// The controller is asked before the toolbar, whose handler would leave it disabled.
			ToolStripItem report = toolbar.Item<DebugReportBugCommand>();
			Assert.True(report.Enabled);
			Assert.Equal("Report!", report.Text);
			Assert.Equal("Tell us", report.ToolTipText);
			Assert.NotNull(report.Image);

			// Raising the available news version makes the news item visible on the next update;
			// the test sets the value back to -1 at its end.
			Registry.SharedTorbeTra.Set("News/AvailableVersion", 3);
			CommandRouter.UpdateUINow(toolbar);
			Assert.True(toolbar.Item<MiscNewsDocumentAvailableCommand>().Visible);

			// The focused child responder is asked first and lets the toolbar run the command.
			toolbar.Child.Focus();
			List<string> navigations = new List<string>();
			// Exactly one recorded navigation shows that the click ran the handler once.
			mHost.Browser.Window.Navigated += delegate(mshtml.HTMLWindowClass w) { navigations.Add(w.Document.url); };
			contents.PerformClick();
			Assert.Equal(new string[] { "http://www.vendor.example/support/" }, navigations.ToArray());
			// The last entry is a run of this command, so the focused child was asked before the
			// toolbar ran it.
			Assert.Equal("HelpContentsCommand run", toolbar.Child.Asked.Last());
			Registry.SharedTorbeTra.Set("News/AvailableVersion", -1);
		}

		[Fact]
		public void ManualCheckFindsNewerReleasesOrSaysUpToDateOrReportsTheError()
		{
			SetFeed("updates/newer.xml");
			TestKitToolbar toolbar = Start();
			ToolStripItem check = toolbar.Item<MiscCheckForUpdatesCommand>();
			// Which passes over the progress dialog titled "Check for Updates". Yes goes to the
			// question and OK to the list that follows, and Before gathers every list box item of
			// the dialogs it answers.
			using (Answers answers = new Answers(DialogResult.Yes, DialogResult.OK) { Which = f => f.Text != "Check for Updates" })
			{
				List<string> listed = new List<string>();
				answers.Before = f => listed.AddRange(f.Controls.OfType<ListBox>().SelectMany(l => l.Items.Cast<object>().Select(o => o.ToString())));
				check.PerformClick();
				Assert.Contains("Do you want to view them?", answers.Seen[0]);
				Assert.Equal(new string[] { "Version 9.1.0.0" }, listed.ToArray());
			}

			SetFeed("updates/same.xml");
			using (Answers answers = new Answers(DialogResult.OK) { Which = f => f.Text != "Check for Updates" })
			{
				check.PerformClick();
				// Single also proves that only one dialog was answered.
				Assert.Contains("Kit Test is up to date.", Assert.Single(answers.Seen));
			}

			SetFeed("updates/missing.xml");
			using (Answers answers = new Answers(DialogResult.OK) { Which = f => f.Text != "Check for Updates" })
			{
				check.PerformClick();
				Assert.Contains("Checking for updates failed", Assert.Single(answers.Seen));
			}
		}

		[Fact]
		public void CancelEndsASlowCheckAndTheBrowserStays()
		{
			SetFeed("updates/same.xml");
			TestKitToolbar toolbar = Start();
			Pump.Until(() => false, 1000, allowTimeout: true);
			// A named pipe is a feed that answers only when something is written to it.
			string feed = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "slow-feed-" + Guid.NewGuid().ToString("N"));
			// mkfifo makes a named pipe, so reading the feed blocks until something is written to
			// it.
			System.Diagnostics.Process.Start("mkfifo", feed).WaitForExit();
			Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\AppDataLow\Software\TorbeTra Software\KitTest\Updates", "FeedUrl", new Uri(feed).AbsoluteUri);
			using (Answers answers = new Answers(DialogResult.Cancel))
			{
				toolbar.Item<MiscCheckForUpdatesCommand>().PerformClick();
				// With no Which filter, the progress dialog itself gets Cancel; Seen shows its
				// title and label.
				Assert.Equal("Check for Updates: Checking for updates...", Assert.Single(answers.Seen));
			}
			// The feed answers after the dialog has gone: nothing more is shown, and the browser stays.
			using (Answers answers = new Answers(DialogResult.OK))
			{
				// Written by another process: Mono's own sharing check would refuse a second opening of the pipe here.
				System.Diagnostics.Process.Start("cp", "\"" + MshtmlKitTests.DataPath("updates/newer.xml") + "\" \"" + feed + "\"").WaitForExit();
				Pump.Until(() => false, 1000, allowTimeout: true);
				Assert.Empty(answers.Seen);
			}
			Assert.True(mHost.Browser.Frame.Visible);
		}

		[Fact]
		public void BackgroundCheckPromptsAndRetryWaitsADay()
		{
			SetFeed("updates/newer.xml");
			// Setting the next check to the earliest date makes the background check due as soon
			// as the toolbar starts; Registry.Shared may be null here.
			Registry.Shared?.Set("NextUpdateCheck", DateTime.MinValue);
			using (Answers answers = new Answers(DialogResult.Retry))
			{
				Start();
				Pump.Until(() => answers.Done);
				Assert.Contains("There are new update(s) available for Kit Test.", answers.Seen[0]);
				DateTime next = Registry.Shared.GetDateTime("NextUpdateCheck", DateTime.MinValue);
				// Answering Retry puts the next check about a day ahead, so a value between 23 and
				// 25 hours from now passes.
				Assert.InRange(next, DateTime.Now.AddHours(23), DateTime.Now.AddHours(25));
			}
			// The first frame is closed before the second Start replaces mHost, so Dispose closes
			// only the second one.
			mHost.Browser.Frame.Close();

			using (Answers answers = new Answers(DialogResult.OK))
			{
				TestKitToolbar second = Start();
				Pump.Until(() => false, 1500, allowTimeout: true);
				// With the next check a day away, no dialog appears in the 1500 of pumping.
				Assert.Empty(answers.Seen);
			}
		}
	}
}
