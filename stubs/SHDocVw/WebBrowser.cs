// Stand-in for Internet Explorer's browser object (the SHDocVw interop, namespaces SHDocVw and
// Interop.SHDocVw): the members this program calls, and WebBrowserClass, a browser that shows file: pages
// from the MSHTML stand-in in a plain frame window (BrowserFrame) and calls its advised event sinks by
// event name, as IDispatch would. Pages at other addresses are not fetched.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using mshtml;

namespace SHDocVw
{
	public enum OLECMDID
	{
		OLECMDID_PASTE = 13
	}

	public enum OLECMDEXECOPT
	{
		OLECMDEXECOPT_DODEFAULT = 0
	}
}

namespace Interop.SHDocVw
{
	/// <summary>
	/// The browser (IWebBrowser2), with the members this program calls.
	/// </summary>
	public interface WebBrowser
	{
		int HWND { get; }
		object Document { get; }
		string LocationURL { get; }
		string StatusText { get; set; }
		void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
		void ExecWB(global::SHDocVw.OLECMDID cmdID, global::SHDocVw.OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut);
		void ShowBrowserBar(ref object pvaClsid, ref object pvarShow, ref object pvarSize);
	}

	/// <summary>
	/// A browser in its own frame window. Navigating loads the page into the top window of the
	/// MSHTML stand-in; each loaded window (frames first, then the top) is reported to the sinks
	/// with NavigateComplete2 and DocumentComplete, after the caller returns. A sink's exception is
	/// swallowed, as the browser does.
	/// </summary>
	public class WebBrowserClass : WebBrowser, IConnectionPointContainer, IConnectionPoint
	{
		private static readonly Guid DIID_DWebBrowserEvents2 = new Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D");

		private Dictionary<int, object> mSinks = new Dictionary<int, object>();
		private int mNextCookie = 1;
		private HTMLWindowClass mWindow;
		private BrowserFrame mFrame;

		/// <summary>
		/// Shows or hides the band of a class id (a toolbar or an Explorer bar); the program that
		/// hosts the bands sets it.
		/// </summary>
		public Action<Guid, bool> ShowBand;

		public WebBrowserClass()
		{
			mWindow = new HTMLWindowClass("about:blank");
			mWindow.Navigated += OnWindowNavigated;
			mFrame = new BrowserFrame(this);
			mFrame.CreateControl();
			mFrame.FormClosed += delegate { Fire("OnQuit"); };
			LoadExtensions();
		}

		/// <summary>
		/// Shows the add-ons' registered commands (buttons and Tools-menu items), context-menu items
		/// and Explorer bars, for this user and the machine.
		/// </summary>
		private void LoadExtensions()
		{
			foreach (RegistryKey root in new RegistryKey[] { Registry.LocalMachine, Registry.CurrentUser })
			{
				ForEachKey(root, @"Software\Microsoft\Internet Explorer\Extensions", delegate(string name, RegistryKey key)
				{
					string script = key.GetValue("Script") as string, band = key.GetValue("BandCLSID") as string;
					string button = key.GetValue("ButtonText") as string, menu = key.GetValue("MenuText") as string;
					// An Explorer bar's button does what the bar's item in View > Explorer Bars does.
					if (band != null && button != null)
						mFrame.CommandBar.Items.Add(button, null, delegate { mFrame.BarsMenu.DropDownItems[new Guid(band).ToString("B")].PerformClick(); });
					if (script == null)
						return;
					if (button != null)
						mFrame.CommandBar.Items.Add(button, null, delegate { RunScript(script, mWindow); });
					if (menu != null)
						mFrame.ToolsMenu.DropDownItems.Add(menu, null, delegate { RunScript(script, mWindow); });
				});
				ForEachKey(root, @"Software\Microsoft\Internet Explorer\MenuExt", delegate(string name, RegistryKey key)
				{
					string script = key.GetValue("") as string;
					if (script != null)
						mFrame.Page.ContextMenuStrip.Items.Add(name, null, delegate { RunScript(script, mWindow); });
				});
				ForEachKey(root, @"Software\Microsoft\Internet Explorer\Explorer Bars", delegate(string clsid, RegistryKey key)
				{
					string title = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Classes\CLSID\" + clsid, "", null) as string
						?? Registry.GetValue(@"HKEY_CLASSES_ROOT\CLSID\" + clsid, "", clsid) as string;
					ToolStripMenuItem item = new ToolStripMenuItem(title) { CheckOnClick = true, Name = new Guid(clsid).ToString("B") };
					item.Click += delegate
					{
						object id = clsid, show = item.Checked, size = null;
						ShowBrowserBar(ref id, ref show, ref size);
					};
					mFrame.BarsMenu.DropDownItems.Add(item);
				});
			}
		}

		private static void ForEachKey(RegistryKey root, string path, Action<string, RegistryKey> action)
		{
			using (RegistryKey key = root.OpenSubKey(path))
			{
				if (key == null)
					return;
				foreach (string name in key.GetSubKeyNames())
				{
					using (RegistryKey sub = key.OpenSubKey(name))
						action(name, sub);
				}
			}
		}

		/// <summary>
		/// Does what a registered script page does, there being no script engine: it creates the
		/// object the script names (the program's class of that name) and calls it with the window
		/// and the index, then lets it go.
		/// </summary>
		public void RunScript(string scriptUrl, HTMLWindowClass window)
		{
			string script = File.ReadAllText(new Uri(scriptUrl).LocalPath);
			Match progId = Regex.Match(script, "new ActiveXObject\\(\"([^\"]+)\"\\)");
			Match call = Regex.Match(script, "\\.(\\w+)\\(parentwin, (\\d+)\\)");
			Type type = null;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				type = type ?? assembly.GetType(progId.Groups[1].Value, false);
			object instance = Activator.CreateInstance(type);
			type.GetMethod(call.Groups[1].Value).Invoke(instance, new object[] { window, int.Parse(call.Groups[2].Value) });
			if (instance is IDisposable)
				((IDisposable)instance).Dispose();
		}

		public BrowserFrame Frame { get { return mFrame; } }

		public HTMLWindowClass Window { get { return mWindow; } }

		public int HWND { get { return mFrame.Handle.ToInt32(); } }

		public object Document { get { return mWindow.Document; } }

		public string LocationURL { get { return mWindow.Document.url; } }

		public void Navigate(string URL)
		{
			object none = null;
			Navigate(URL, ref none, ref none, ref none, ref none);
		}

		/// <summary>
		/// A target that is not a frame's name means this browser's top window.
		/// </summary>
		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			string url = URL.IndexOf(':') > 1 ? URL : new Uri(Path.GetFullPath(URL)).AbsoluteUri;
			object urlArg = url, flags = Flags, target = TargetFrameName, post = PostData, headers = Headers;
			bool cancel = false;
			object[] args = Fire("BeforeNavigate2", this, urlArg, flags, target, post, headers, cancel);
			if ((bool)args[6])
				return;
			HTMLWindowClass window = TargetFrameName is string ? mWindow.FindFrame((string)TargetFrameName) : null;
			(window ?? mWindow).navigate(url);
		}

		/// <summary>
		/// Paste puts the clipboard's text into the page's focused form field.
		/// </summary>
		public void ExecWB(global::SHDocVw.OLECMDID cmdID, global::SHDocVw.OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut)
		{
			if (cmdID == global::SHDocVw.OLECMDID.OLECMDID_PASTE)
				mFrame.Page.Paste(Clipboard.GetText());
		}

		public void ShowBrowserBar(ref object pvaClsid, ref object pvarShow, ref object pvarSize)
		{
			if (ShowBand != null)
				ShowBand(new Guid((string)pvaClsid), pvarShow == null || (bool)pvarShow);
		}

		public string StatusText
		{
			get { return mFrame.Status.Text; }
			set { SetStatusText(value); }
		}

		/// <summary>
		/// Sets the status bar's text and tells the sinks.
		/// </summary>
		public void SetStatusText(string text)
		{
			mFrame.Status.Text = text;
			Fire("StatusTextChange", text);
		}

		/// <summary>
		/// Calls the method of that name on every advised sink; returns the arguments as the sinks
		/// left them.
		/// </summary>
		public object[] Fire(string name, params object[] args)
		{
			foreach (object sink in new List<object>(mSinks.Values))
			{
				MethodInfo method = sink.GetType().GetMethod(name);
				try
				{
					if (method != null)
						method.Invoke(sink, args);
				}
				catch (TargetInvocationException)
				{
				}
			}
			return args;
		}

		private void OnWindowNavigated(HTMLWindowClass window)
		{
			object pDisp = window == mWindow ? (object)this : window;
			string url = window.Document.url;
			if (window == mWindow)
				mFrame.ShowAddress(url);
			mFrame.BeginInvoke(new MethodInvoker(delegate
			{
				object u = url;
				Fire("NavigateComplete2", pDisp, u);
				Fire("DocumentComplete", pDisp, u);
				mFrame.Page.Render(mWindow);
			}));
		}

		public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
		{
			ppCP = riid == DIID_DWebBrowserEvents2 ? this : null;
		}

		public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
		{
			throw new NotImplementedException();
		}

		public void GetConnectionInterface(out Guid pIID)
		{
			pIID = DIID_DWebBrowserEvents2;
		}

		public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
		{
			ppCPC = this;
		}

		public void Advise(object pUnkSink, out int pdwCookie)
		{
			pdwCookie = mNextCookie++;
			mSinks[pdwCookie] = pUnkSink;
		}

		public void Unadvise(int dwCookie)
		{
			mSinks.Remove(dwCookie);
		}

		public void EnumConnections(out IEnumConnections ppEnum)
		{
			throw new NotImplementedException();
		}
	}
}
