// Stand-in for Internet Explorer's frame window: a menu (Tools with the add-ons' commands, View with their
// Explorer bars), the command bar with the add-ons' buttons, an address box, the band area that toolbars
// are parented into, a side pane for Explorer bars, the page area (window class "Internet Explorer_Server",
// with the add-ons' context-menu items) and a status bar.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using HtmlAgilityPack;
using mshtml;

namespace Interop.SHDocVw
{
	public class BrowserFrame : Form
	{
		private WebBrowserClass mBrowser;
		private TextBox mAddress = new TextBox();
		private Panel mBandArea = new Panel();
		private PageArea mPage;
		private StatusStrip mStatusStrip = new StatusStrip();
		private MenuStrip mMenu = new MenuStrip();
		private ToolStripMenuItem mTools = new ToolStripMenuItem("Tools");
		private ToolStripMenuItem mBars = new ToolStripMenuItem("Explorer Bars");
		private ToolStrip mCommandBar = new ToolStrip();
		private Panel mSidePane = new Panel { Dock = DockStyle.Left, Width = 200, Visible = false };
		private ToolStripStatusLabel mStatus = new ToolStripStatusLabel();

		public BrowserFrame(WebBrowserClass browser)
		{
			mBrowser = browser;
			mPage = new PageArea(browser);
			this.Text = "Internet Explorer";
			this.ClientSize = new Size(900, 600);

			mPage.Dock = DockStyle.Fill;
			mBandArea.Dock = DockStyle.Top;
			mBandArea.AutoSize = true;
			mBandArea.ControlAdded += delegate(object sender, ControlEventArgs e) { e.Control.Dock = DockStyle.Top; };
			mAddress.Dock = DockStyle.Top;
			mAddress.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter)
					mBrowser.Navigate(mAddress.Text);
			};
			mStatusStrip.Items.Add(mStatus);

			mMenu.Items.Add(mTools);
			mMenu.Items.Add(new ToolStripMenuItem("View", null, mBars));
			mPage.ContextMenuStrip = new ContextMenuStrip();

			this.Controls.Add(mPage);
			this.Controls.Add(mSidePane);
			this.Controls.Add(mBandArea);
			this.Controls.Add(mAddress);
			this.Controls.Add(mCommandBar);
			this.Controls.Add(mMenu);
			this.Controls.Add(mStatusStrip);
		}

		/// <summary>
		/// The Tools menu, where add-on commands have their items.
		/// </summary>
		public ToolStripMenuItem ToolsMenu { get { return mTools; } }

		/// <summary>
		/// The Explorer bars to show or hide (View menu).
		/// </summary>
		public ToolStripMenuItem BarsMenu { get { return mBars; } }

		public ToolStrip CommandBar { get { return mCommandBar; } }

		/// <summary>
		/// The window that Explorer bars are parented into.
		/// </summary>
		public Panel SidePane { get { return mSidePane; } }

		/// <summary>
		/// The window that toolbar bands are parented into.
		/// </summary>
		public Panel BandArea { get { return mBandArea; } }

		public PageArea Page { get { return mPage; } }

		public ToolStripStatusLabel Status { get { return mStatus; } }

		internal void ShowAddress(string url)
		{
			mAddress.Text = url;
		}
	}

	/// <summary>
	/// Shows the pages plainly: their text, links that can be clicked, and form fields bound to the
	/// page's input and select elements. Elements styled display:none are not shown. The view is
	/// built again whenever a page changes.
	/// </summary>
	public class PageArea : FlowLayoutPanel
	{
		private WebBrowserClass mBrowser;
		private HTMLWindowClass mWindow;
		private TextBoxBase mFocusedField;
		private int mShownHash;
		private Timer mWatch = new Timer();

		public PageArea(WebBrowserClass browser)
		{
			mBrowser = browser;
			this.AutoScroll = true;
			this.BackColor = Color.White;
			mWatch.Interval = 500;
			mWatch.Tick += delegate
			{
				// Changes made to the page from elsewhere show only at the next half-second tick,
				// and not while a control here has the focus, whereas Internet Explorer redraws
				// them at once.
				if (mWindow != null && Hash(mWindow) != mShownHash && !ContainsFocus)
					Render(mWindow);
			};
			mWatch.Start();
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ClassName = "Internet Explorer_Server";
				return cp;
			}
		}

		/// <summary>
		/// Inserts the text into the form field that last had the focus.
		/// </summary>
		public void Paste(string text)
		{
			if (mFocusedField != null)
				mFocusedField.SelectedText = text;
		}

		public void Render(HTMLWindowClass window)
		{
			mWindow = window;
			SuspendLayout();
			Controls.Clear();
			mFocusedField = null;
			RenderWindow(window);
			ResumeLayout();
			mShownHash = Hash(window);
		}

		private void RenderWindow(HTMLWindowClass window)
		{
			HTMLDocumentClass doc = window.Document;
			foreach (HtmlNode n in doc.Html.DocumentNode.ChildNodes)
				RenderNode(window, doc, n);
		}

		private void RenderNode(HTMLWindowClass window, HTMLDocumentClass doc, HtmlNode n)
		{
			if (n.NodeType == HtmlNodeType.Text)
			{
				string text = WebUtility.HtmlDecode(n.InnerText).Trim();
				if (text.Length > 0 && n.ParentNode.Name != "a" && n.ParentNode.Name != "option")
					Add(new Label { AutoSize = true, Text = text }, false);
				return;
			}
			if (n.NodeType != HtmlNodeType.Element && n.NodeType != HtmlNodeType.Document)
				return;
			// Script and style elements are skipped, so no page script runs here, whereas Internet
			// Explorer runs a page's scripts.
			if (n.Name == "head" || n.Name == "script" || n.Name == "style")
				return;
			IHTMLElement e = n.NodeType == HtmlNodeType.Element ? (IHTMLElement)doc.Wrap(n) : null;
			if (e != null && e.style.display == "none")
				return;
			switch (n.Name)
			{
				case "frame":
				case "iframe":
					foreach (HTMLWindowClass frame in window.Frames)
					{
						if (((HTMLElementClass)frame.frameElement).Node == n)
						{
							Add(new Label { AutoSize = true, Text = "[" + n.GetAttributeValue("name", "frame") + "]", ForeColor = Color.Gray }, true);
							RenderWindow(frame);
						}
					}
					return;
				case "a":
					if (n.Attributes["href"] != null)
					{
						LinkLabel link = new LinkLabel { AutoSize = true, Text = WebUtility.HtmlDecode(n.InnerText).Trim(), Tag = e };
						link.LinkClicked += delegate { e.click(); };
						link.MouseEnter += delegate { mBrowser.SetStatusText(((HTMLAnchorElement)e).href); };
						link.MouseLeave += delegate { mBrowser.SetStatusText(""); };
						Add(link, false);
						return;
					}
					break;
				case "img":
					// An image appears only as its alt text, or the word image, in brackets;
					// Internet Explorer draws the picture itself.
					Label image = new Label { AutoSize = true, Text = "[" + n.GetAttributeValue("alt", "image") + "]", Tag = e };
					image.Click += delegate { e.click(); };
					Add(image, false);
					return;
				case "input":
					AddInput((HTMLInputElement)e);
					return;
				case "select":
					HTMLSelectElementClass select = (HTMLSelectElementClass)e;
					ComboBox list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Tag = e };
					foreach (HtmlNode option in select.Options)
						list.Items.Add(WebUtility.HtmlDecode(option.InnerText).Trim());
					list.SelectedIndex = select.selectedIndex;
					list.SelectedIndexChanged += delegate { select.selectedIndex = list.SelectedIndex; Shown(); };
					Add(list, false);
					return;
				case "br":
					BreakLine();
					return;
			}
			foreach (HtmlNode child in n.ChildNodes)
				RenderNode(window, doc, child);
			if (n.Name == "p" || n.Name == "div" || n.Name == "li" || n.Name == "tr" || n.Name == "form" || n.Name == "table" || (n.Name.Length == 2 && n.Name[0] == 'h'))
				BreakLine();
		}

		private void AddInput(HTMLInputElement input)
		{
			switch (input.type)
			{
				case "hidden":
					return;
				case "checkbox":
				case "radio":
					ButtonBase box = input.type == "radio" ? (ButtonBase)new RadioButton { AutoCheck = false, Checked = input.@checked } : new CheckBox { Checked = input.@checked };
					box.AutoSize = true;
					box.Text = input.name;
					box.Tag = input;
					box.Click += delegate
					{
						if (input.type == "radio")
						{
							// Clicking a radio unchecks every radio input of the same name
							// anywhere in the document, while a browser limits a radio group to
							// the inputs of one form.
							foreach (HTMLInputElement other in ((HTMLDocumentClass)input.document).getElementsByTagName("input"))
							{
								if (other.type == "radio" && other.name == input.name)
									other.@checked = false;
							}
							input.@checked = true;
							BeginInvoke(new MethodInvoker(delegate { Render(mWindow); }));
						}
						else
						{
							input.@checked = ((CheckBox)box).Checked;
							Shown();
						}
					};
					Add(box, false);
					return;
				case "submit":
				case "button":
					Button button = new Button { AutoSize = true, Text = input.value, Tag = input };
					button.Click += delegate { input.click(); };
					Add(button, false);
					return;
				default:
					TextBox field = new TextBox { Width = 200, Text = input.value, Tag = input, UseSystemPasswordChar = input.type == "password" };
					field.TextChanged += delegate { input.value = field.Text; Shown(); };
					field.Enter += delegate { mFocusedField = field; };
					Add(field, false);
					return;
			}
		}

		private void Add(Control c, bool breakAfter)
		{
			Controls.Add(c);
			if (breakAfter)
				SetFlowBreak(c, true);
		}

		private void BreakLine()
		{
			if (Controls.Count > 0)
				SetFlowBreak(Controls[Controls.Count - 1], true);
		}

		/// <summary>
		/// The view made the change itself, so it needs no new build.
		/// </summary>
		private void Shown()
		{
			mShownHash = Hash(mWindow);
		}

		private static int Hash(HTMLWindowClass window)
		{
			int hash = window.Document.Html.DocumentNode.OuterHtml.GetHashCode();
			foreach (HTMLWindowClass frame in window.Frames)
				hash = hash * 31 + Hash(frame);
			return hash;
		}
	}
}
