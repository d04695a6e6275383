// Stand-in for Internet Explorer's MSHTML document model: one set of window, document, node, element and
// collection classes over an HTML file parsed by HtmlAgilityPack. Frames and iframes load their src into
// child windows. There is no script engine: execScript runs nothing. Attribute names are matched without
// regard to case; whitespace-only text between elements is not a node, as in Internet Explorer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using HtmlAgilityPack;

namespace mshtml
{
	/// <summary>
	/// A browser window or frame: it holds one document at a time, and its frames.
	/// </summary>
	public class HTMLWindowClass : IHTMLWindow2, IHTMLWindow4, FramesCollection
	{
		private HTMLWindowClass mParent;
		private HTMLFrameElementClass mFrameElement;
		private HTMLDocumentClass mDocument;
		private List<HTMLWindowClass> mFrames = new List<HTMLWindowClass>();

		/// <summary>
		/// Raised after a document has loaded into this window or into one of its frames, with
		/// that window.
		/// </summary>
		public event Action<HTMLWindowClass> Navigated;

		/// <summary>
		/// A top-level window showing the page at the URL or path.
		/// </summary>
		public HTMLWindowClass(string url)
		{
			Load(url);
		}

		private HTMLWindowClass(HTMLWindowClass parent, HTMLFrameElementClass frameElement, string url)
		{
			mParent = parent;
			mFrameElement = frameElement;
			Load(url);
		}

		public HTMLWindowClass Parent { get { return mParent; } }

		public HTMLWindowClass Top { get { return mParent == null ? this : mParent.Top; } }

		/// <summary>
		/// The document, read without the same-origin rule.
		/// </summary>
		public HTMLDocumentClass Document { get { return mDocument; } }

		public List<HTMLWindowClass> Frames { get { return mFrames; } }

		/// <summary>
		/// A frame whose page comes from another origin than its parent's can't be read.
		/// </summary>
		public IHTMLDocument2 document
		{
			get
			{
				if (mParent != null && HTMLDocumentClass.Origin(mParent.mDocument.url) != HTMLDocumentClass.Origin(mDocument.url))
					throw new UnauthorizedAccessException("Access is denied.");
				return mDocument;
			}
		}

		public FramesCollection frames { get { return this; } }

		public int length { get { return mFrames.Count; } }

		public IHTMLFrameBase frameElement { get { return mFrameElement; } }

		/// <summary>
		/// A frame by position (an int or IntPtr) or by name.
		/// </summary>
		public object item(ref object pvarIndex)
		{
			if (pvarIndex is string)
			{
				foreach (HTMLWindowClass w in mFrames)
				{
					if (w.mFrameElement.name == (string)pvarIndex)
						return w;
				}
				return null;
			}
			int i = pvarIndex is IntPtr ? ((IntPtr)pvarIndex).ToInt32() : Convert.ToInt32(pvarIndex);
			return mFrames[i];
		}

		/// <summary>
		/// No script engine: nothing runs.
		/// </summary>
		public object execScript(string code, string language = "JScript")
		{
			return null;
		}

		public void navigate(string url)
		{
			Load(mDocument == null ? url : HTMLDocumentClass.Resolve(mDocument.url, url));
		}

		/// <summary>
		/// The window of this tree whose frame element has that name.
		/// </summary>
		public HTMLWindowClass FindFrame(string name)
		{
			foreach (HTMLWindowClass w in mFrames)
			{
				if (w.mFrameElement.name == name)
					return w;
				HTMLWindowClass found = w.FindFrame(name);
				if (found != null)
					return found;
			}
			return null;
		}

		private void Load(string url)
		{
			mDocument = new HTMLDocumentClass(this, url);
			mFrames.Clear();
			foreach (HtmlNode n in mDocument.Html.DocumentNode.Descendants())
			{
				if (n.Name == "frame" || n.Name == "iframe")
				{
					HTMLFrameElementClass f = (HTMLFrameElementClass)mDocument.Wrap(n);
					mFrames.Add(new HTMLWindowClass(this, f, HTMLDocumentClass.Resolve(mDocument.url, n.GetAttributeValue("src", "about:blank"))));
				}
			}
			OnNavigated(this);
		}

		private void OnNavigated(HTMLWindowClass window)
		{
			Action<HTMLWindowClass> handler = Navigated;
			if (handler != null)
				handler(window);
			if (mParent != null)
				mParent.OnNavigated(window);
		}
	}

	/// <summary>
	/// A page: the parsed HTML of a file: URL, or an empty page for what isn't fetched.
	/// </summary>
	public class HTMLDocumentClass : HTMLDocument, IHTMLDocument2, IHTMLDocument3
	{
		private HTMLWindowClass mWindow;
		private string mUrl;
		private HtmlDocument mHtml = new HtmlDocument();
		private Dictionary<HtmlNode, HTMLDOMNodeClass> mNodes = new Dictionary<HtmlNode, HTMLDOMNodeClass>();
		private List<IHTMLElement> mClicked = new List<IHTMLElement>();

		static HTMLDocumentClass()
		{
			// Options hold their text, and forms hold their fields.
			HtmlNode.ElementsFlags.Remove("option");
			HtmlNode.ElementsFlags.Remove("form");
		}

		internal HTMLDocumentClass(HTMLWindowClass window, string url)
		{
			mWindow = window;
			mUrl = url.IndexOf(':') > 1 ? url : new Uri(Path.GetFullPath(url)).AbsoluteUri;
			string html;
			if (mUrl == "about:blank")
				html = "<html><body></body></html>";
			else if (!mUrl.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				html = "<html><body><p>This page was not fetched: " + WebUtility.HtmlEncode(mUrl) + "</p></body></html>";
			else if (!File.Exists(new Uri(mUrl).LocalPath))
				html = "<html><body><p>The page cannot be found: " + WebUtility.HtmlEncode(mUrl) + "</p></body></html>";
			else
				html = File.ReadAllText(new Uri(mUrl).LocalPath);
			mHtml.LoadHtml(html);
		}

		public HtmlDocument Html { get { return mHtml; } }

		public HTMLWindowClass Window { get { return mWindow; } }

		/// <summary>
		/// Every element whose click() ran, in order.
		/// </summary>
		public List<IHTMLElement> Clicked { get { return mClicked; } }

		/// <summary>
		/// Setting it loads the page again, also when it is the same.
		/// </summary>
		public string url
		{
			get { return mUrl; }
			set { mWindow.navigate(value); }
		}

		public IHTMLElement body
		{
			get
			{
				HtmlNode b = mHtml.DocumentNode.SelectSingleNode("//body") ?? mHtml.DocumentNode.SelectSingleNode("//frameset");
				return b == null ? documentElement : (IHTMLElement)Wrap(b);
			}
		}

		public IHTMLElement documentElement
		{
			get
			{
				foreach (HtmlNode n in mHtml.DocumentNode.ChildNodes)
				{
					if (n.NodeType == HtmlNodeType.Element)
						return (IHTMLElement)Wrap(n);
				}
				return null;
			}
		}

		public IHTMLWindow2 parentWindow { get { return mWindow; } }

		public FramesCollection frames { get { return mWindow; } }

		public IHTMLElementCollection all { get { return Elements(mHtml.DocumentNode, "*"); } }

		public IHTMLElement getElementById(string v)
		{
			foreach (HtmlNode n in mHtml.DocumentNode.Descendants())
			{
				if (n.NodeType == HtmlNodeType.Element && n.GetAttributeValue("id", null) == v)
					return (IHTMLElement)Wrap(n);
			}
			return null;
		}

		public IHTMLElementCollection getElementsByTagName(string v)
		{
			return Elements(mHtml.DocumentNode, v);
		}

		/// <summary>
		/// The one wrapper of a parsed node.
		/// </summary>
		public HTMLDOMNodeClass Wrap(HtmlNode n)
		{
			HTMLDOMNodeClass w;
			if (!mNodes.TryGetValue(n, out w))
			{
				if (n.NodeType != HtmlNodeType.Element)
					w = new HTMLDOMNodeClass(this, n);
				else if (n.Name == "a")
					w = new HTMLAnchorElementClass(this, n);
				else if (n.Name == "div")
					w = new HTMLDivElementClass(this, n);
				else if (n.Name == "span")
					w = new HTMLSpanElementClass(this, n);
				else if (n.Name == "font")
					w = new HTMLFontElementClass(this, n);
				else if (n.Name == "img")
					w = new HTMLImgClass(this, n);
				else if (n.Name == "input")
					w = new HTMLInputElementClass(this, n);
				else if (n.Name == "select")
					w = new HTMLSelectElementClass(this, n);
				else if (n.Name == "frame" || n.Name == "iframe")
					w = new HTMLFrameElementClass(this, n);
				else
					w = new HTMLElementClass(this, n);
				mNodes[n] = w;
			}
			return w;
		}

		internal IHTMLElementCollection Elements(HtmlNode root, string tag)
		{
			List<object> list = new List<object>();
			foreach (HtmlNode n in root.Descendants())
			{
				if (n.NodeType == HtmlNodeType.Element && (tag == "*" || string.Equals(n.Name, tag, StringComparison.OrdinalIgnoreCase)))
					list.Add(Wrap(n));
			}
			return new HTMLElementCollectionClass(list);
		}

		internal static string Resolve(string baseUrl, string url)
		{
			Uri absolute;
			if (Uri.TryCreate(url, UriKind.Absolute, out absolute))
				return absolute.AbsoluteUri;
			return baseUrl.StartsWith("about:") ? url : new Uri(new Uri(baseUrl), url).AbsoluteUri;
		}

		internal static string Origin(string url)
		{
			Uri u;
			return Uri.TryCreate(url, UriKind.Absolute, out u) && !u.IsFile ? u.GetLeftPart(UriPartial.Authority) : "file:";
		}
	}

	/// <summary>
	/// A node of a page: text and comments are only this; elements are HTMLElementClass.
	/// </summary>
	public class HTMLDOMNodeClass : IHTMLDOMNode, IHTMLDOMNode2
	{
		protected HTMLDocumentClass mDocument;
		protected HtmlNode mNode;

		internal HTMLDOMNodeClass(HTMLDocumentClass document, HtmlNode node)
		{
			mDocument = document;
			mNode = node;
		}

		public HtmlNode Node { get { return mNode; } }

		public IHTMLDOMNode parentNode
		{
			get { return mNode.ParentNode == null || mNode.ParentNode.NodeType == HtmlNodeType.Document ? null : mDocument.Wrap(mNode.ParentNode); }
		}

		public object childNodes
		{
			get
			{
				List<object> list = new List<object>();
				foreach (HtmlNode n in mNode.ChildNodes)
				{
					if (!IsBlank(n))
						list.Add(mDocument.Wrap(n));
				}
				return new HTMLDOMChildrenCollectionClass(list);
			}
		}

		public IHTMLDOMNode firstChild
		{
			get
			{
				HtmlNode n = mNode.FirstChild;
				while (n != null && IsBlank(n))
					n = n.NextSibling;
				return n == null ? null : mDocument.Wrap(n);
			}
		}

		public IHTMLDOMNode previousSibling
		{
			get
			{
				HtmlNode n = mNode.PreviousSibling;
				while (n != null && IsBlank(n))
					n = n.PreviousSibling;
				return n == null ? null : mDocument.Wrap(n);
			}
		}

		public IHTMLDOMNode nextSibling
		{
			get
			{
				HtmlNode n = mNode.NextSibling;
				while (n != null && IsBlank(n))
					n = n.NextSibling;
				return n == null ? null : mDocument.Wrap(n);
			}
		}

		public object ownerDocument { get { return mDocument; } }

		/// <summary>
		/// Puts the replacement (often one of this node's own children) where this node was.
		/// </summary>
		public IHTMLDOMNode replaceNode(IHTMLDOMNode replacement)
		{
			HtmlNode n = ((HTMLDOMNodeClass)replacement).mNode;
			HtmlNode parent = mNode.ParentNode;
			n.Remove();
			parent.ReplaceChild(n, mNode);
			return this;
		}

		private static bool IsBlank(HtmlNode n)
		{
			return n.NodeType == HtmlNodeType.Text && n.InnerText.Trim().Length == 0;
		}
	}

	public class HTMLElementClass : HTMLDOMNodeClass, DispHTMLElement, IHTMLElement4
	{
		// Values set through setAttribute, kept with their type.
		private Dictionary<string, object> mExpandos = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		internal HTMLElementClass(HTMLDocumentClass document, HtmlNode node) : base(document, node)
		{
		}

		public void setAttribute(string strAttributeName, object AttributeValue, int lFlags = 1)
		{
			mExpandos[strAttributeName] = AttributeValue;
			string text = AttributeValue is bool ? AttributeValue.ToString().ToLowerInvariant() : Convert.ToString(AttributeValue, System.Globalization.CultureInfo.InvariantCulture);
			mNode.SetAttributeValue(strAttributeName, text);
		}

		public object getAttribute(string strAttributeName, int lFlags = 0)
		{
			object v;
			if (mExpandos.TryGetValue(strAttributeName, out v))
				return v;
			HtmlAttribute a = mNode.Attributes[strAttributeName];
			return a == null ? null : WebUtility.HtmlDecode(a.Value);
		}

		public IHTMLDOMAttribute getAttributeNode(string bstrName)
		{
			return mNode.Attributes[bstrName] == null ? null : new HTMLDOMAttributeClass(this, bstrName);
		}

		public string id
		{
			get { return mNode.GetAttributeValue("id", ""); }
			set { setAttribute("id", value); }
		}

		public string tagName { get { return mNode.Name.ToUpperInvariant(); } }

		public IHTMLElement parentElement { get { return parentNode as IHTMLElement; } }

		public IHTMLStyle style { get { return new HTMLStyleClass(this); } }

		/// <summary>
		/// Records the click; what a click does beyond that depends on the element.
		/// </summary>
		public virtual void click()
		{
			mDocument.Clicked.Add(this);
		}

		public object document { get { return mDocument; } }

		public object children
		{
			get
			{
				List<object> list = new List<object>();
				foreach (HtmlNode n in mNode.ChildNodes)
				{
					if (n.NodeType == HtmlNodeType.Element)
						list.Add(mDocument.Wrap(n));
				}
				return new HTMLElementCollectionClass(list);
			}
		}

		public IHTMLElementCollection getElementsByTagName(string v)
		{
			return mDocument.Elements(mNode, v);
		}
	}

	public class HTMLAnchorElementClass : HTMLElementClass, HTMLAnchorElement
	{
		internal HTMLAnchorElementClass(HTMLDocumentClass document, HtmlNode node) : base(document, node)
		{
		}

		/// <summary>
		/// The address the link leads to, resolved against the page; "" without one.
		/// </summary>
		public string href
		{
			get
			{
				string h = (string)getAttribute("href");
				if (h == null)
					return "";
				return h.StartsWith("javascript:") ? h : HTMLDocumentClass.Resolve(mDocument.url, h);
			}
			set { setAttribute("href", value); }
		}

		/// <summary>
		/// An ordinary link loads its address into the window its target names, else into its
		/// own window.
		/// </summary>
		public override void click()
		{
			base.click();
			string h = (string)getAttribute("href");
			if (h == null || h.StartsWith("javascript:") || h.StartsWith("#"))
				return;
			string target = (string)getAttribute("target");
			HTMLWindowClass window = mDocument.Window;
			if (target == "_top")
				window = window.Top;
			else if (target == "_parent" && window.Parent != null)
				window = window.Parent;
			else if (!string.IsNullOrEmpty(target) && window.Top.FindFrame(target) != null)
				window = window.Top.FindFrame(target);
			window.navigate(href);
		}
	}

	public class HTMLDivElementClass : HTMLElementClass, HTMLDivElement
	{
		internal HTMLDivElementClass(HTMLDocumentClass document, HtmlNode node) : base(document, node)
		{
		}
	}

	public class HTMLSpanElementClass : HTMLElementClass, HTMLSpanElement
	{
		internal HTMLSpanElementClass(HTMLDocumentClass document, HtmlNode node) : base(document, node)
		{
		}
	}

	public class HTMLFontElementClass : HTMLElementClass, HTMLFontElement
	{
		internal HTMLFontElementClass(HTMLDocumentClass document, HtmlNode node) : base(document, node)
		{
		}
	}

	public class HTMLImgClass : HTMLElementClass, HTMLImg
	{
		internal HTMLImgClass(HTMLDocumentClass document, HtmlNode node) : base(document, node)
		{
		}
	}

	public class HTMLFrameElementClass : HTMLElementClass, IHTMLFrameBase
	{
		internal HTMLFrameElementClass(HTMLDocumentClass document, HtmlNode node) : base(document, node)
		{
		}

		public string name
		{
			get { return mNode.GetAttributeValue("name", ""); }
			set { setAttribute("name", value); }
		}
	}

	/// <summary>
	/// A form field; its value and checked state are its attributes.
	/// </summary>
	public class HTMLInputElementClass : HTMLElementClass, HTMLInputElement
	{
		internal HTMLInputElementClass(HTMLDocumentClass document, HtmlNode node) : base(document, node)
		{
		}

		public string type
		{
			get { return mNode.GetAttributeValue("type", "text").ToLowerInvariant(); }
			set { setAttribute("type", value); }
		}

		public string name
		{
			get { return mNode.GetAttributeValue("name", ""); }
			set { setAttribute("name", value); }
		}

		public string value
		{
			get { return (string)getAttribute("value") ?? ""; }
			set { setAttribute("value", value); }
		}

		public bool @checked
		{
			get { return mNode.Attributes["checked"] != null; }
			set
			{
				if (value)
					mNode.SetAttributeValue("checked", "checked");
				else
					mNode.Attributes.Remove("checked");
			}
		}
	}

	/// <summary>
	/// A list field; the chosen option is the one marked selected, else the first.
	/// </summary>
	public class HTMLSelectElementClass : HTMLElementClass, HTMLSelectElement
	{
		internal HTMLSelectElementClass(HTMLDocumentClass document, HtmlNode node) : base(document, node)
		{
		}

		public string name
		{
			get { return mNode.GetAttributeValue("name", ""); }
			set { setAttribute("name", value); }
		}

		public List<HtmlNode> Options
		{
			get
			{
				List<HtmlNode> list = new List<HtmlNode>();
				foreach (HtmlNode n in mNode.Descendants("option"))
					list.Add(n);
				return list;
			}
		}

		public int selectedIndex
		{
			get
			{
				List<HtmlNode> options = Options;
				for (int i = 0; i < options.Count; i++)
				{
					if (options[i].Attributes["selected"] != null)
						return i;
				}
				return options.Count > 0 ? 0 : -1;
			}
			set
			{
				List<HtmlNode> options = Options;
				for (int i = 0; i < options.Count; i++)
				{
					if (i == value)
						options[i].SetAttributeValue("selected", "selected");
					else
						options[i].Attributes.Remove("selected");
				}
			}
		}
	}

	/// <summary>
	/// The inline style of an element; a property that the style attribute doesn't set is null.
	/// </summary>
	public class HTMLStyleClass : IHTMLStyle
	{
		private HTMLElementClass mElement;

		internal HTMLStyleClass(HTMLElementClass element)
		{
			mElement = element;
		}

		public string display
		{
			get { return Get("display"); }
			set { Set("display", value); }
		}

		public object backgroundColor
		{
			get { return Get("background-color"); }
			set { Set("background-color", (string)value); }
		}

		private List<KeyValuePair<string, string>> Parse()
		{
			List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
			foreach (string part in mElement.Node.GetAttributeValue("style", "").Split(';'))
			{
				int i = part.IndexOf(':');
				if (i > 0)
					list.Add(new KeyValuePair<string, string>(part.Substring(0, i).Trim().ToLowerInvariant(), part.Substring(i + 1).Trim()));
			}
			return list;
		}

		private string Get(string property)
		{
			foreach (KeyValuePair<string, string> p in Parse())
			{
				if (p.Key == property)
					return p.Value;
			}
			return null;
		}

		private void Set(string property, string value)
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, string> p in Parse())
			{
				if (p.Key != property)
					parts.Add(p.Key + ": " + p.Value);
			}
			if (!string.IsNullOrEmpty(value))
				parts.Add(property + ": " + value);
			mElement.Node.SetAttributeValue("style", string.Join("; ", parts.ToArray()));
		}
	}

	public class HTMLDOMAttributeClass : IHTMLDOMAttribute
	{
		private HTMLElementClass mElement;
		private string mName;

		internal HTMLDOMAttributeClass(HTMLElementClass element, string name)
		{
			mElement = element;
			mName = name;
		}

		public object nodeValue
		{
			get { return WebUtility.HtmlDecode(mElement.Node.Attributes[mName].Value); }
			set { mElement.setAttribute(mName, value); }
		}
	}

	public class HTMLElementCollectionClass : IHTMLElementCollection
	{
		private List<object> mItems;

		internal HTMLElementCollectionClass(List<object> items)
		{
			mItems = items;
		}

		public int length { get { return mItems.Count; } }

		public IEnumerator GetEnumerator()
		{
			return mItems.GetEnumerator();
		}
	}

	public class HTMLDOMChildrenCollectionClass : IHTMLDOMChildrenCollection
	{
		private List<object> mItems;

		internal HTMLDOMChildrenCollectionClass(List<object> items)
		{
			mItems = items;
		}

		public int length { get { return mItems.Count; } }

		public object item(int index)
		{
			return mItems[index];
		}

		public IEnumerator GetEnumerator()
		{
			return mItems.GetEnumerator();
		}
	}
}
