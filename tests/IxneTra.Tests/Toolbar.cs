using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AddOn.IxneTra;
using IEHost;
using mshtml;

namespace IxneTra.Tests
{
	/// <summary>
	/// The add-on as the start runs it: registered, loaded by the host into the stand-in browser.
	/// </summary>
	public class Toolbar : IDisposable
	{
		public static readonly Assembly AddOn = typeof(IEModule).Assembly;
		public Host Host;

		public Toolbar()
		{
			Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\AppDataLow\Software\TorbeTra Software\IxneTra\Updates", "FeedUrl", new Uri(DataPath("updates/feed.xml")).AbsoluteUri);
			Host.Register(AddOn);
			Host = new Host(AddOn);
			Host.Start();
			Host.Browser.Frame.Show();
			TorbeTra.Tests.Pump.Until(() => Bar.ToolStrip != null && Bar.ToolStrip.Items.Count > 10);
			TorbeTra.Tests.Pump.Until(() => false, 300, allowTimeout: true);
		}

		public static string DataPath(string file)
		{
			return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Toolbar).Assembly.Location), "data", file);
		}

		public static string DataUrl(string file)
		{
			return new Uri(DataPath(file)).AbsoluteUri;
		}

		public IxneTraCustomIEToolbar Bar
		{
			get { return (IxneTraCustomIEToolbar)Host.Bands[typeof(IxneTraCustomIEToolbar).GUID]; }
		}

		public IEModule Module
		{
			get { return Host.Modules.OfType<IEModule>().Single(); }
		}

		public string Location { get { return Host.Browser.LocationURL; } }

		public HTMLDocumentClass Document { get { return Host.Browser.Window.Document; } }

		/// <summary>
		/// Navigates and waits until the toolbar has seen the page.
		/// </summary>
		public void Browse(string url)
		{
			bool seen = false;
			Interop.SHDocVw.WebBrowserClass browser = Host.Browser;
			Action<HTMLWindowClass> done = delegate(HTMLWindowClass w) { if (w == browser.Window) seen = true; };
			browser.Window.Navigated += done;
			browser.Navigate(url);
			TorbeTra.Tests.Pump.Until(() => seen);
			browser.Window.Navigated -= done;
			TorbeTra.Tests.Pump.Until(() => false, 300, allowTimeout: true);
		}

		/// <summary>
		/// The item of the strip, or of a menu of it, that shows a command of the type.
		/// </summary>
		public ToolStripItem Item<T>()
		{
			return Find<T>(Bar.ToolStrip.Items);
		}

		private static ToolStripItem Find<T>(ToolStripItemCollection items)
		{
			foreach (ToolStripItem i in items)
			{
				if (i.Tag is T)
					return i;
				ToolStripDropDownItem menu = i as ToolStripDropDownItem;
				if (menu != null)
				{
					menu.ShowDropDown();
					ToolStripItem found = Find<T>(menu.DropDownItems);
					menu.HideDropDown();
					if (found != null)
						return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Calls a protected event raiser of a control or item, as the user's input would.
		/// </summary>
		public static void Raise(object target, string method, EventArgs e)
		{
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { e.GetType() }, null).Invoke(target, new object[] { e });
		}

		public void Dispose()
		{
			Host.Browser.Frame.Close();
			Host.Unregister(AddOn);
		}
	}
}
