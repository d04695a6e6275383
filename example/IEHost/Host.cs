using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Interop.SHDocVw;
using Microsoft.Win32;
using ObroVik.IE;

namespace IEHost
{
	/// <summary>
	/// Internet Explorer's part, as far as the add-on sees it: registration as regasm does it,
	/// then one browser that loads the Browser Helper Objects and toolbars that the registry
	/// lists. There is no COM: the class of the add-on assembly whose Guid is a listed CLSID stands
	/// for it.
	/// </summary>
	public class Host
	{
		private const string BrowserHelperObjects = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects";
		private const string Toolbars = @"Software\Microsoft\Internet Explorer\Toolbar";

		private Assembly[] mAddOns;
		private WebBrowserClass mBrowser;
		private List<object> mModules = new List<object>();
		private Dictionary<Guid, ADXIEUserControl> mBands = new Dictionary<Guid, ADXIEUserControl>();

		public Host(params Assembly[] addOns)
		{
			mAddOns = addOns;
		}

		public WebBrowserClass Browser { get { return mBrowser; } }

		public List<object> Modules { get { return mModules; } }

		public Dictionary<Guid, ADXIEUserControl> Bands { get { return mBands; } }

		/// <summary>
		/// Registers every COM-visible class of the assembly for this user as regasm /codebase
		/// does: its class key with the assembly, then the class's registration function
		/// ([ComRegisterFunction], its own or inherited).
		/// </summary>
		public static void Register(Assembly assembly)
		{
			foreach (Type t in ComClasses(assembly))
			{
				using (RegistryKey inproc = Registry.CurrentUser.CreateSubKey(@"Software\Classes\CLSID\" + t.GUID.ToString("B") + @"\InprocServer32"))
				{
					inproc.SetValue("", "mscoree.dll");
					inproc.SetValue("Class", t.FullName);
					inproc.SetValue("Assembly", assembly.FullName);
					inproc.SetValue("CodeBase", assembly.CodeBase);
				}
			}
			CallRegistrationFunctions(assembly, typeof(ComRegisterFunctionAttribute));
		}

		/// <summary>
		/// Calls the unregistration functions, then removes the class keys.
		/// </summary>
		public static void Unregister(Assembly assembly)
		{
			CallRegistrationFunctions(assembly, typeof(ComUnregisterFunctionAttribute));
			foreach (Type t in ComClasses(assembly))
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\CLSID\" + t.GUID.ToString("B"), false);
		}

		/// <summary>
		/// Creates the browser and its frame window, then sites each Browser Helper Object and
		/// toolbar the registry lists.
		/// </summary>
		public void Start()
		{
			mBrowser = new WebBrowserClass();
			mBrowser.ShowBand = ShowBand;
			mBrowser.Frame.FormClosed += delegate { Close(); };
			foreach (RegistryKey root in new RegistryKey[] { Registry.LocalMachine, Registry.CurrentUser })
			{
				using (RegistryKey key = root.OpenSubKey(BrowserHelperObjects))
				{
					if (key == null)
						continue;
					foreach (string clsid in key.GetSubKeyNames())
					{
						Type t = FindClass(clsid);
						if (t == null)
							continue;
						object module = Activator.CreateInstance(t);
						mModules.Add(module);
						((IObjectWithSite)module).SetSite(mBrowser);
					}
				}
			}
			foreach (RegistryKey root in new RegistryKey[] { Registry.LocalMachine, Registry.CurrentUser })
			{
				using (RegistryKey key = root.OpenSubKey(Toolbars))
				{
					if (key == null)
						continue;
					foreach (string clsid in key.GetValueNames())
					{
						if (FindClass(clsid) != null)
							ShowBand(new Guid(clsid), true);
					}
				}
			}
		}

		/// <summary>
		/// The browser closes: its bands are closed and every object is let go of its site.
		/// </summary>
		private void Close()
		{
			foreach (ADXIEUserControl band in mBands.Values)
			{
				((IDeskBand)band).CloseDW(0);
				((IObjectWithSite)band).SetSite(null);
			}
			foreach (object module in mModules)
				((IObjectWithSite)module).SetSite(null);
		}

		/// <summary>
		/// Shows or hides a band, creating and siting it the first time it is shown: a toolbar in
		/// the band area, an Explorer bar in the side pane. A toolbar gets at least the height it
		/// asks for.
		/// </summary>
		private void ShowBand(Guid clsid, bool show)
		{
			ADXIEUserControl band;
			if (!mBands.TryGetValue(clsid, out band))
			{
				Type t = FindClass(clsid.ToString("B"));
				if (t == null || !show)
					return;
				band = (ADXIEUserControl)Activator.CreateInstance(t);
				mBands[clsid] = band;
				((IObjectWithSite)band).SetSite(new BandSite(mBrowser, band is ADXIEBar ? (Control)mBrowser.Frame.SidePane : mBrowser.Frame.BandArea));
				DESKBANDINFO info = new DESKBANDINFO();
				info.dwMask = 0x3F;
				((IDeskBand)band).GetBandInfo(0, 0, ref info);
				band.Height = Math.Max(band.Height, info.ptMinSize.y);
			}
			if (band is ADXIEBar && show)
				mBrowser.Frame.SidePane.Visible = true;
			((IDeskBand)band).ShowDW(show);
			if (band is ADXIEBar && !show)
				mBrowser.Frame.SidePane.Visible = false;
		}

		private Type FindClass(string clsid)
		{
			Guid guid = new Guid(clsid);
			foreach (Assembly addOn in mAddOns)
			{
				foreach (Type t in addOn.GetTypes())
				{
					if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(GuidAttribute), false) && t.GUID == guid)
						return t;
				}
			}
			return null;
		}

		private static List<Type> ComClasses(Assembly assembly)
		{
			List<Type> classes = new List<Type>();
			foreach (Type t in assembly.GetExportedTypes())
			{
				ComVisibleAttribute visible = (ComVisibleAttribute)Attribute.GetCustomAttribute(t, typeof(ComVisibleAttribute), false)
					?? (ComVisibleAttribute)Attribute.GetCustomAttribute(assembly, typeof(ComVisibleAttribute));
				if (t.IsClass && !t.IsAbstract && (visible == null || visible.Value))
					classes.Add(t);
			}
			return classes;
		}

		private static void CallRegistrationFunctions(Assembly assembly, Type attribute)
		{
			foreach (Type t in ComClasses(assembly))
			{
				for (Type c = t; c != null; c = c.BaseType)
				{
					MethodInfo function = Array.Find(c.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.IsDefined(attribute, false));
					if (function != null)
					{
						function.Invoke(null, new object[] { t });
						break;
					}
				}
			}
		}

		/// <summary>
		/// The site a band is given: it hands out the browser, and the window the band goes in.
		/// </summary>
		private class BandSite : IOleServiceProvider, IOleWindow
		{
			private WebBrowserClass mBrowser;
			private Control mWindow;

			public BandSite(WebBrowserClass browser, Control window)
			{
				mBrowser = browser;
				mWindow = window;
			}

			public int QueryService(ref Guid guidService, ref Guid riid, out object ppvObject)
			{
				ppvObject = mBrowser;
				return 0;
			}

			public void GetWindow(out IntPtr phwnd)
			{
				phwnd = mWindow.Handle;
			}

			public void ContextSensitiveHelp(bool fEnterMode)
			{
			}
		}
	}
}
