/*
 * Exercises the toolbar add-on end to end inside a hosted browser. It covers the registration
 * values, the order of items on the strip, page marking, quick search with its engines and phrase
 * history, link and dialog commands, the display mode and the vault. Each test finds items by the
 * command type in their Tag through a Toolbar and clicks them. It then reads the browser's
 * location or values under the add-on's settings key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AddOn.IxneTra;
using B3.HelpViewerKit;
using Microsoft.Win32;
using mshtml;
using TELTATRO.AppKit;
using Registry = Microsoft.Win32.Registry;
using TELTATRO.EvnoRio;
using TorbeTra.Tests;
using Xunit;

namespace IxneTra.Tests
{
	public class ToolbarTests : IDisposable
	{
		/// <summary>
		/// The add-on's settings root, read by several asserts.
		/// </summary>
		private const string Settings = @"HKEY_CURRENT_USER\Software\AppDataLow\Software\TorbeTra Software\IxneTra";
		private Toolbar mT = new Toolbar();

		public void Dispose()
		{
			mT.Dispose();
		}

		[Fact]
		public void TheStartLoadsTheModuleAndTheToolbarThatRegistrationListed()
		{
			// Format B puts the GUID in braces, the form the registry keys use.
			string toolbarClsid = typeof(IxneTraCustomIEToolbar).GUID.ToString("B");
			// The toolbar's CLSID is listed under the browser's toolbar key, with the module's
			// full type name as its value.
			Assert.Equal(typeof(IEModule).FullName, Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Toolbar", toolbarClsid, null));
			Assert.NotNull(Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\" + typeof(IEModule).GUID.ToString("B")));
			// The host loaded exactly one module, and the band sits in the frame's band area.
			Assert.IsType<IEModule>(Assert.Single(mT.Host.Modules));
			Assert.Same(mT.Host.Browser.Frame.BandArea, mT.Bar.Parent);

			// Items without a command in Tag, such as the resizer and the progress bar, are listed
			// by their own type.
			Type[] shown = mT.Bar.ToolStrip.Items.Cast<ToolStripItem>().Select(i => i.Tag == null ? i.GetType() : i.Tag.GetType()).ToArray();
			Assert.Equal(new Type[] { typeof(IxneTraHelpGotoTorbeTraCommand), typeof(MenuSearchEngineCommand), typeof(HelpQuickSearchCommand),
				typeof(HelpDoSearchCommand), typeof(ToolStripItemResizer), typeof(MenuWebHelpCommand), typeof(MenuLansaTixCommand),
				typeof(MenuIxneTraCaptureCommand), typeof(MenuIxneTraToolsCommand), typeof(HelpDownloadRemoteProgressCommand),
				typeof(ToolStripProgressBar), typeof(IxneTraHelpAboutCommand) }, shown);
			// The tools menu item is enabled right after the start.
			Assert.True(mT.Item<MenuIxneTraToolsCommand>().Enabled);
			Assert.Equal(ToolStripItemAlignment.Right, mT.Item<IxneTraHelpAboutCommand>().Alignment);

			// The first-run flag is written, and the settings live under the add-on's root.
			Assert.Equal(1, Registry.GetValue(Settings, "LoadedOnce", null));
			// The launch counter exists after the first start; its value is not checked.
			Assert.NotNull(Registry.GetValue(Settings + @"\SpreadTheWord", "LaunchCount", null));
			// The default value of the module's CLSID key holds its display name.
			Assert.Equal("TorbeTra Toolbar", Registry.GetValue(@"HKEY_CURRENT_USER\Software\Classes\CLSID\" + typeof(IEModule).GUID.ToString("B"), "", null));
		}

		[Fact]
		public void PagesAreMarkedAndPageScriptGetsItsAnswer()
		{
			mT.Browse(Toolbar.DataUrl("frames/index.htm"));
			// The top body's attribute is compared as lowercase text; the frames are compared with
			// the bool true.
			Assert.Equal("true", mT.Document.body.getAttribute("TorbeTraToolbarInstalled", 0).ToString().ToLower());
			foreach (HTMLWindowClass frame in mT.Host.Browser.Window.Frames)
				Assert.Equal(true, frame.Document.body.getAttribute("TorbeTraToolbarInstalled", 0));

			mT.Browse(Toolbar.DataUrl("ixnetra/mcsearch.htm"));
			// The page's only link is hovered; the answer the page script receives ends up in the
			// body's mcResult attribute.
			LinkLabel link = mT.Host.Browser.Frame.Page.Controls.OfType<LinkLabel>().Single();
			Toolbar.Raise(link, "OnMouseEnter", EventArgs.Empty);
			Assert.Equal("return value = abc", mT.Document.body.getAttribute("mcResult", 0));
		}

		/// <summary>
		/// Types the phrase into the quick-search box and presses Enter, as a user would.
		/// </summary>
		private void Search(string phrase)
		{
			ToolStripComboBox combo = (ToolStripComboBox)mT.Item<HelpQuickSearchCommand>();
			combo.Text = phrase;
			Toolbar.Raise(combo, "OnKeyDown", new KeyEventArgs(Keys.Enter));
		}

		[Fact]
		public void QuickSearchGoesToTheChosenEngineAndKeepsTwentyPhrases()
		{
			Search("cats");
			Assert.Equal("http://www.google.com/search?q=cats", mT.Location);

			// In the drop-down the engine's title is shown beside its image, where the item takes the click.
			Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, mT.Item<ToolsUseYahooCommand>().DisplayStyle);
			// Choosing an engine changes later searches and writes it to SearchEngine.
			mT.Item<ToolsUseYahooCommand>().PerformClick();
			((ToolStripComboBox)mT.Item<HelpQuickSearchCommand>()).Text = "dogs";
			mT.Item<HelpDoSearchCommand>().PerformClick();
			Assert.Equal("http://search.yahoo.com/search?p=dogs", mT.Location);
			Assert.Equal("Yahoo", Registry.GetValue(Settings, "SearchEngine", null));
			mT.Item<ToolsUseMSNCommand>().PerformClick();
			Search("fish");
			Assert.Equal("http://search.msn.com/results.aspx?q=fish", mT.Location);

			// After 25 phrases the newest 20 are kept, phrase 24 down to phrase 5. Phrase 3 was
			// already dropped, so it goes in front and pushes phrase 5 out, leaving 20. The empty
			// search leaves the list as it was, and the combo lists the same 20 after an update.
			for (int i = 0; i < 25; i++)
				Search("phrase " + i);
			Search("phrase 3");
			Search("");
			string[] history = Registry.CurrentUser.OpenSubKey(@"Software\AppDataLow\Software\TorbeTra Software\IxneTra").GetValue("SearchPhrases") as string[];
			Assert.Equal(20, history.Length);
			Assert.Equal(new string[] { "phrase 3", "phrase 24", "phrase 23" }, history.Take(3).ToArray());
			Assert.Single(history, "phrase 3");
			CommandRouter.UpdateUINow(mT.Bar);
			Assert.Equal(20, ((ToolStripComboBox)mT.Item<HelpQuickSearchCommand>()).Items.Count);

			// Clearing empties both the stored array and the box's text.
			mT.Item<ViewSearchClearHistoryCommand>().PerformClick();
			CommandRouter.UpdateUINow(mT.Bar);
			Assert.Empty((string[])Registry.CurrentUser.OpenSubKey(@"Software\AppDataLow\Software\TorbeTra Software\IxneTra").GetValue("SearchPhrases"));
			Assert.Equal("", ((ToolStripComboBox)mT.Item<HelpQuickSearchCommand>()).Text);
			// Sets the engine back to Google.
			mT.Item<ToolsUseGoogleCommand>().PerformClick();
		}

		[Fact]
		public void ToolsAndHelpCommandsGoWhereTheySayAndOpenTheirDialogs()
		{
			// Each link command navigates the browser to a fixed address.
			mT.Item<IxneTraHelpGotoTorbeTraCommand>().PerformClick();
			Assert.Equal("http://www.vendor.example/", mT.Location);
			mT.Item<ToolsGotoBackgroundImagesCommand>().PerformClick();
			Assert.Equal("http://www.vendor.example/downloads/desktopbackgrounds.aspx", mT.Location);
			mT.Item<MiscPurchaseMadwearCommand>().PerformClick();
			Assert.Equal("http://www.vendor.example/store/c-13-madwear.aspx", mT.Location);
			mT.Item<HelpContentsCommand>().PerformClick();
			Assert.Equal("http://register.vendor.example/HelpSystems/Toolbar/V1/Default.htm", mT.Location);
			mT.Item<HelpGotoUserForumsCommand>().PerformClick();
			Assert.Equal("http://forums.vendor.example/", mT.Location);
			mT.Item<DebugReportBugCommand>().PerformClick();
			Assert.Equal("https://www.toolbar-vendor.example/bugs/submit.aspx?p=Toolbar&v=1.0", mT.Location);

			Image about = null;
			// The Before delegate reads the about dialog's image.
			using (Answers answers = new Answers(DialogResult.OK) { Before = f => about = ((AboutDialog)f).Image })
				mT.Item<IxneTraHelpAboutCommand>().PerformClick();
			Assert.Equal(new Size(320, 160), about.Size);

			// Which leaves the Check for Updates form itself unanswered and answers the message it
			// shows. The feed set up by the Toolbar constructor reports no newer release.
			using (Answers answers = new Answers(DialogResult.OK) { Which = f => f.Text != "Check for Updates" })
			{
				mT.Item<MiscCheckForUpdatesCommand>().PerformClick();
				Assert.Contains("TorbeTra Toolbar is up to date.", Assert.Single(answers.Seen));
			}
			using (Answers answers = new Answers(DialogResult.OK))
			{
				mT.Item<MiscSpreadTheWordCommand>().PerformClick();
				Assert.Contains("Tell your friends and colleagues about TorbeTra Toolbar!", Assert.Single(answers.Seen));
			}

			// TelroVel mode: another renderer and resizer image, kept in the settings.
			mT.Item<ToolsSwitchModeCommand>().PerformClick();
			CommandRouter.UpdateUINow(mT.Bar);
			Assert.IsType<TelroVelToolbarProfessionalRenderer>(mT.Bar.ToolStrip.Renderer);
			Assert.Equal("TelroVel", Registry.GetValue(Settings, "IxneTraMode", null));
			// Painting the item with the toolbar's renderer, as its menu is, keeps it checked.
			ToolStripMenuItem mode = (ToolStripMenuItem)mT.Item<ToolsSwitchModeCommand>();
			// Drawing the item's image with the toolbar's renderer must leave Checked as it was.
			using (Bitmap image = new Bitmap(16, 16))
			using (Bitmap b = new Bitmap(20, 20))
			using (Graphics g = Graphics.FromImage(b))
				mT.Bar.ToolStrip.Renderer.DrawItemImage(new ToolStripItemImageRenderEventArgs(g, mode, image, new Rectangle(0, 0, 16, 16)));
			Assert.True(mode.Checked);
			mT.Item<ToolsSwitchModeCommand>().PerformClick();
			CommandRouter.UpdateUINow(mT.Bar);
			Assert.IsNotType<TelroVelToolbarProfessionalRenderer>(mT.Bar.ToolStrip.Renderer);
			Assert.Equal("Normal", Registry.GetValue(Settings, "IxneTraMode", null));
		}

		[Fact]
		public void TheVaultMenuOpensTheVault()
		{
			// The vault opens once a password and its confirmation are typed into the named
			// fields; a second click closes it.
			using (Answers answers = new Answers(Answers.Type("mPassword", "abcd1", "mConfirmPassword", "abcd1")))
				mT.Item<ToolsLansaTixOpenCommand>().PerformClick();
			Assert.True(LansaTix.Shared.IsOpen);
			mT.Item<ToolsLansaTixOpenCommand>().PerformClick();
			Assert.False(LansaTix.Shared.IsOpen);
		}
	}
}
