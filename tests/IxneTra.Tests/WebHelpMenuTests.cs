/*
 * Drives the WebHelp menu of a toolbar against sample help systems kept as test data. It checks
 * which help commands the menu enables for each system and what each command does to the page's
 * frames. Each test browses to a help index and reads the enabled commands through Offered. It
 * then runs commands through Run and inspects frames by index: the elements a command clicked, the
 * TOC's image and style, or the URL a frame reloaded to. xUnit makes a new instance per test, so
 * each test has its own Toolbar, which Dispose releases.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using mshtml;
using TELTATRO.AppKit;
using Xunit;

namespace IxneTra.Tests
{
	public class WebHelpMenuTests : IDisposable
	{
		private Toolbar mT = new Toolbar();

		public void Dispose()
		{
			mT.Dispose();
		}

		private HTMLWindowClass Frame(int i) { return mT.Host.Browser.Window.Frames[i]; }

		private static string[] Clicked(HTMLWindowClass w)
		{
			// Document.Clicked holds the elements clicked so far, in order. Trimmed inner text
			// gives names the assertions can match, and an element with no text gives "".
			return w.Document.Clicked.Select(e => ((HTMLElementClass)e).Node.InnerText.Trim()).ToArray();
		}

		private static HTMLElementClass ByTag(HTMLWindowClass w, string tag)
		{
			// First throws when the frame has no element of that tag.
			return (HTMLElementClass)w.Document.getElementsByTagName(tag).Cast<object>().First();
		}

		/// <summary>
		/// Opens the WebHelp menu (which detects the help system) and names the commands it
		/// offers.
		/// </summary>
		private string[] Offered()
		{
			ToolStripDropDownItem menu = (ToolStripDropDownItem)mT.Item<AddOn.IxneTra.MenuWebHelpCommand>();
			// Showing the drop-down is what makes the menu detect the help system and set each
			// item's state, so the items are read only after it.
			menu.ShowDropDown();
			// Only items whose Tag is a Command and that are enabled count; other items are
			// skipped. Each is named by KitName, so a subclass reports its kit base type.
			string[] offered = menu.DropDownItems.Cast<ToolStripItem>().Where(i => i.Tag is Command && i.Enabled).Select(i => KitName(i.Tag.GetType())).ToArray();
			menu.HideDropDown();
			return offered;
		}

		private static string KitName(Type t)
		{
			// Climbs base types until one lies in the kit namespace; a type with no such ancestor
			// ends at a null BaseType and throws.
			while (t.Namespace != "TELTATRO.AppKit")
				t = t.BaseType;
			return t.Name;
		}

		private void Run<T>()
		{
			mT.Item<T>().PerformClick();
			// The condition is never true and a timeout is allowed, so the call ends only at its
			// 200 limit, letting the command's effects reach the frames first.
			TorbeTra.Tests.Pump.Until(() => false, 200, allowTimeout: true);
		}

		[Fact]
		public void FlareTopicsAndTocOpenAndClose()
		{
			mT.Browse(Toolbar.DataUrl("help/flare/index.htm"));
			Assert.Equal(new string[] { "HelpResetSearchHighlightingCommand", "HelpCollapseAllCommand", "HelpExpandAllCommand",
				"HelpSyncTocCommand", "HelpCollapseAllTOCCommand", "HelpExpandAllTOCCommand" }, Offered());

			Run<HelpCollapseAllCommand>();
			// Clicked is cumulative: after expanding, "Head" follows the two clicks that
			// collapsing made.
			Assert.Equal(new string[] { "More", "Toggle" }, Clicked(Frame(1)));
			Run<HelpExpandAllCommand>();
			Assert.Equal(new string[] { "More", "Toggle", "Head" }, Clicked(Frame(1)));

			Run<HelpExpandAllTOCCommand>();
			HTMLElementClass img = ByTag(Frame(0), "img");
			Assert.Equal("open.gif", img.getAttribute("src"));
			Assert.Equal("open", img.getAttribute("TorbeTra:state"));
			// The TOC frame's second div shows as "block" once expanded and "none" once collapsed;
			// syncing the TOC later opens it again.
			Assert.Equal("block", ((IHTMLElement)Frame(0).Document.getElementsByTagName("div").Cast<object>().ElementAt(1)).style.display);
			Run<HelpCollapseAllTOCCommand>();
			Assert.Equal("closed.gif", img.getAttribute("src"));
			Assert.Equal("close", img.getAttribute("TorbeTra:state"));
			Assert.Equal("none", ((IHTMLElement)Frame(0).Document.getElementsByTagName("div").Cast<object>().ElementAt(1)).style.display);

			Run<HelpResetSearchHighlightingCommand>();
			// SelectNodes returns null when nothing matches, hence the empty fallback; the
			// highlight spans go but their text must stay, as the next line checks.
			Assert.Empty(Frame(1).Document.Html.DocumentNode.SelectNodes("//span[@class='highlight']") ?? Enumerable.Empty<HtmlAgilityPack.HtmlNode>());
			Assert.Contains("A found word.", Frame(1).Document.Html.DocumentNode.InnerText);

			Run<HelpSyncTocCommand>();
			Assert.Equal(new string[] { "Topic" }, Clicked(Frame(0)));
			Assert.Equal("block", ((IHTMLElement)Frame(0).Document.getElementsByTagName("div").Cast<object>().ElementAt(1)).style.display);
		}

		[Fact]
		public void RoboHelpTopicsAndTocOpenAndClose()
		{
			mT.Browse(Toolbar.DataUrl("help/robo/index.htm"));
			Assert.Equal(6, Offered().Length);

			Run<HelpCollapseAllCommand>();
			Assert.Empty(Clicked(Frame(2)));
			Run<HelpExpandAllCommand>();
			Assert.Equal(new string[] { "term" }, Clicked(Frame(2)));
			Run<HelpResetSearchHighlightingCommand>();
			Assert.Empty(Frame(2).Document.getElementsByTagName("font").Cast<object>());
			Assert.Contains("A found word.", Frame(2).Document.Html.DocumentNode.InnerText);

			Run<HelpCollapseAllTOCCommand>();
			Assert.Equal(new string[] { "Book 2" }, Clicked(Frame(1)));
			Run<HelpExpandAllTOCCommand>();
			Assert.Equal(new string[] { "Book 2", "Book 1" }, Clicked(Frame(1)));
			Run<HelpSyncTocCommand>();
			Assert.Equal(new string[] { "Contents" }, Clicked(Frame(0)));
			// After syncing, frame 1's document is the topic page.
			Assert.EndsWith("/robo/topic.htm", Frame(1).Document.url);
		}

		[Fact]
		public void AuthorItTocAndHighlightingReload()
		{
			mT.Browse(Toolbar.DataUrl("help/authorit/index.htm"));
			// AuthorIt offers no topic commands and no expand-all for the TOC.
			Assert.Equal(new string[] { "HelpResetSearchHighlightingCommand", "HelpSyncTocCommand", "HelpCollapseAllTOCCommand" }, Offered());

			Run<HelpSyncTocCommand>();
			Assert.Equal(new string[] { "" }, Clicked(Frame(0)));
			Run<HelpResetSearchHighlightingCommand>();
			// For AuthorIt, resetting highlighting and collapsing the TOC are seen only as the
			// topic and TOC frames reloading their pages.
			Assert.EndsWith("/authorit/topic.htm", Frame(1).Document.url);
			Run<HelpCollapseAllTOCCommand>();
			Assert.EndsWith("/authorit/toc.htm", Frame(0).Document.url);
		}

		[Fact]
		public void DocToHelpTopicsAndTocOpenAndClose()
		{
			mT.Browse(Toolbar.DataUrl("help/d2h/index.htm"));
			Assert.Equal(6, Offered().Length);

			Run<HelpCollapseAllCommand>();
			Assert.Equal(new string[] { "Shown" }, Clicked(Frame(1)));
			Run<HelpExpandAllCommand>();
			Assert.Equal(new string[] { "Shown", "Hidden" }, Clicked(Frame(1)));
			Run<HelpExpandAllTOCCommand>();
			Assert.Equal("IMG", ((IHTMLElement)Frame(0).Document.Clicked.Single()).tagName);
			// The TOC document is kept before syncing, and the clicks are read from it; after
			// syncing it holds two text-less clicks, the image and one more.
			HTMLDocumentClass toc = Frame(0).Document;
			Run<HelpSyncTocCommand>();
			Assert.Equal(new string[] { "", "" }, toc.Clicked.Select(e => ((HTMLElementClass)e).Node.InnerText.Trim()).ToArray());
		}

		[Fact]
		public void EPublisherTocOpensAndClosesByItsLinks()
		{
			mT.Browse(Toolbar.DataUrl("help/epub/wwhelp/wwhimpl/js/html/wwhelp.htm"));
			Assert.Equal(new string[] { "HelpResetSearchHighlightingCommand", "HelpSyncTocCommand", "HelpCollapseAllTOCCommand", "HelpExpandAllTOCCommand" }, Offered());

			Run<HelpCollapseAllTOCCommand>();
			Assert.Equal(new string[] { "Book 2", "Book 1" }, Clicked(Frame(0)));
			Run<HelpExpandAllTOCCommand>();
			Assert.Equal(new string[] { "Book 2", "Book 1", "Book 3" }, Clicked(Frame(0)));
			// NotSame proves that resetting highlighting gave the topic frame a new document.
			HTMLDocumentClass before = Frame(1).Document;
			Run<HelpResetSearchHighlightingCommand>();
			Assert.NotSame(before, Frame(1).Document);
		}
	}
}
