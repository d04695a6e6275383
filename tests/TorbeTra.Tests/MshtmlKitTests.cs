/*
 * Exercises the HTML document wrapper on pages loaded from the test data folder: element and
 * attribute searches that reach into readable frames, frame lookup by id and by name, tag and
 * attribute checks on non-element nodes, and the pre- and post-order walk in both directions. Each
 * test builds a window from a local file and wraps its document.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using mshtml;
using TELTATRO.MshtmlKit;
using Xunit;

namespace TorbeTra.Tests
{
	public class MshtmlKitTests
	{
		/// <summary>
		/// Resolves a file under the data folder beside the test assembly, so pages are found
		/// wherever the build output lands; the vault tests use it too.
		/// </summary>
		public static string DataPath(string file)
		{
			return Path.Combine(Path.GetDirectoryName(typeof(MshtmlKitTests).Assembly.Location), "data", file);
		}

		[Fact]
		public void WrapperFindsElementsAndFramesThroughTheFrames()
		{
			HTMLWindowClass window = new HTMLWindowClass(DataPath("frames/index.htm"));
			HtmlDocumentWrapper top = new HtmlDocumentWrapper((HTMLDocument)window.document);

			// The remote iframe can't be read and is skipped.
			List<string> anchors = top.FindAllElementsByTagName("A").Select(e => (string)e.getAttribute("href", 0)).ToList();
			Assert.Equal(new string[] { "topic.htm", "other.htm", "#top" }, anchors);
			Assert.Equal(2, top.FindAllElementsByAttributeValue("CLASS", new Regex("^book$")).Count());
			Assert.Equal("Inner", ((HTMLDOMNodeClass)top.FindElementByAttributeValue("href", new Regex("^#"))).Node.InnerText);
			Assert.Null(top.FindElementByAttributeValue("class", new Regex("missing")));

			IHTMLWindow2 topic = top.FindFrameById("topicFrame");
			Assert.EndsWith("/topic.htm", topic.document.url);
			Assert.EndsWith("/inner.htm", top.FindFrameByName("inner").document.url);
			// Searching from inside the topic frame, the frame named "topic" resolves to the very
			// same window object found by id above.
			Assert.Same(topic, new HtmlDocumentWrapper((HTMLDocument)topic.document).FindFrameByName("topic"));
			Assert.Null(top.FindFrameByName("nothing"));

			IHTMLElement intro = ((HTMLDocument)topic.document).getElementById("intro");
			Assert.True(HtmlDocumentWrapper.IsTag(intro, "p"));
			// Text nodes have neither attributes nor a tag.
			IHTMLDOMNode text = ((IHTMLDOMNode)intro).firstChild;
			Assert.Null(HtmlDocumentWrapper.GetAttributeValue(text, "id"));
			Assert.False(HtmlDocumentWrapper.IsTag(text, "p"));
		}

		[Fact]
		public void MapDomNodesWalksInDocumentOrderOrBackwards()
		{
			HTMLWindowClass window = new HTMLWindowClass(DataPath("frames/toc.htm"));
			HtmlDocumentWrapper toc = new HtmlDocumentWrapper((HTMLDocument)window.document);
			List<string> seen = new List<string>();
			HtmlDocumentWrapper.MapFunc pre = delegate(IHTMLDOMNode n) { seen.Add("<" + Name(n)); };
			HtmlDocumentWrapper.MapFunc post = delegate(IHTMLDOMNode n) { seen.Add(Name(n) + ">"); };

			// Direction 1 visits children first to last, calling pre before each subtree and post
			// after it; -1 visits them last to first, which moves the comment ahead of the DIV.
			toc.MapDOMNodes(pre, post, 1);
			Assert.Equal("<HTML <BODY <DIV <A <Topic Topic> A> DIV> <#comment #comment> BODY> HTML>", string.Join(" ", seen));

			seen.Clear();
			toc.MapDOMNodes(pre, post, -1);
			Assert.Equal("<HTML <BODY <#comment #comment> <DIV <A <Topic Topic> A> DIV> BODY> HTML>", string.Join(" ", seen));
		}

		private static string Name(IHTMLDOMNode n)
		{
			IHTMLElement e = n as IHTMLElement;
			// Elements are named by their tag, text nodes by their content, and any other node is
			// taken to be a comment.
			return e != null ? e.tagName : ((HTMLDOMNodeClass)n).Node.NodeType == HtmlAgilityPack.HtmlNodeType.Text ? ((HTMLDOMNodeClass)n).Node.InnerText : "#comment";
		}
	}
}
