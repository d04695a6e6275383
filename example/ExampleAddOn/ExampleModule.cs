using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using mshtml;
using ObroVik.IE;

namespace ExampleAddOn
{
	/// <summary>
	/// An example module: its command ("Count Links", a button and a Tools-menu item) and its
	/// context-menu item ("Mark Page") work on the page's document; they, F9 and messages to its
	/// message window tell what they did in the browser's status bar; its Explorer bar lists the
	/// pages shown.
	/// </summary>
	[Guid("2B4E6C8A-1D3F-4A5B-9C7E-0F1A2B3C4D51"), ComVisible(true)]
	public class ExampleModule : ADXIEModule
	{
		private Container components = new Container();

		public ExampleModule()
		{
			ModuleName = "Example Add-on";

			ADXIECommandItem command = new ADXIECommandItem();
			command.Caption = "Count Links";
			command.CommandGuid = "{2B4E6C8A-1D3F-4A5B-9C7E-0F1A2B3C4D52}";
			command.OnClick += delegate(object sender, object htmlDoc)
			{
				Show("links: " + ((IHTMLDocument3)htmlDoc).getElementsByTagName("a").length);
			};
			Commands.Add(command);

			ADXIEContextMenuCommandItem mark = new ADXIEContextMenuCommandItem();
			mark.Caption = "Mark Page";
			mark.OnClick += delegate(object sender, object htmlDoc)
			{
				((IHTMLDocument2)htmlDoc).body.setAttribute("exampleMarked", "yes", 0);
				Show("marked");
			};
			ContextMenu.Add(mark);

			ADXIEBarItem bar = new ADXIEBarItem();
			bar.BarType = typeof(ExampleBar).FullName;
			bar.MenuText = "Pages Shown";
			bar.Title = "Pages Shown";
			bar.HelpText = "Lists the pages the browser shows";
			bar.DockPosition = ADXIEDockPosition.Vertical;
			Bars.Add(bar);

			ADXIEKeyboardShortcut shortcut = new ADXIEKeyboardShortcut(components);
			shortcut.ShortcutText = "F9";
			shortcut.OnAction += delegate { Show("F9"); };

			OnSendMessage += delegate(ADXIESendMessageEventArgs e) { Show("message " + e.Message); };
		}

		private void Show(string text)
		{
			((Interop.SHDocVw.WebBrowser)IEObj).StatusText = text;
		}

		public override IContainer GetContainer()
		{
			return components;
		}

		[ComVisible(true)]
		public class IECustomCommands : ADXIECommandDispatcher
		{
		}

		[ComVisible(true)]
		public class IECustomContextMenuCommands : ADXIEContextMenuCommandDispatcher
		{
		}

		[ComRegisterFunction]
		public static void Register(Type t)
		{
			RegisterIEModuleInternal(t);
		}

		[ComUnregisterFunction]
		public static void Unregister(Type t)
		{
			UnregisterIEModuleInternal(t);
		}
	}

	/// <summary>
	/// An Explorer bar that lists the pages the browser shows.
	/// </summary>
	[Guid("2B4E6C8A-1D3F-4A5B-9C7E-0F1A2B3C4D53"), ComVisible(true)]
	public class ExampleBar : ADXIEBar
	{
		public ListBox Pages = new ListBox { Dock = DockStyle.Fill };

		public ExampleBar() : this(1)
		{
		}

		public ExampleBar(int mode) : base(mode)
		{
			Size = new System.Drawing.Size(200, 300);
			Controls.Add(Pages);
			DocumentComplete += delegate(object pDisp, string url) { Pages.Items.Add(url); };
		}
	}
}
