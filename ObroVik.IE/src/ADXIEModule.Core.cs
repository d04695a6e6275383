/*
 * Lets the browser host this module as a COM helper that it sites through IObjectWithSite. On
 * SetSite with a browser, Connect advises the queued browser-event sink helpers and registers the
 * module per thread in CurrentInstance. It then creates the message window, joins the window and
 * mouse objects shared per main window handle, hooks the keyboard when shortcuts exist, posts a
 * load-views message and raises OnConnect. Disconnect undoes this, but disposes the shared frame
 * objects only when no other registered module has the same main window handle. Each browser-event
 * subscription is kept as its own sink helper whether or not the module is sited, so subscriptions
 * survive re-siting. DocumentComplete and StatusTextChange fan out from one internal subscription
 * each, and any subscriber exception is shown in an error dialog.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace ObroVik.IE
{
	/// <summary>
	/// The module's core: its collections, its site and the browser events, the message window,
	/// keyboard shortcuts and the public events.
	/// </summary>
	public partial class ADXIEModule : System.ComponentModel.Component, IObjectWithSite, ADXIEWebBrowserEvents_Event
	{
		private const string strMsCorEEFileName = "mscoree.dll";
		private const string strManagedTypeThreadingModel = "Both";
		private const string strComponentCategorySubKey = "Component Categories";
		private const string strManagedCategoryGuid = "{62C8FE65-4EBB-45e7-B440-6E39B2CDBF29}";
		private const string strManagedCategoryDescription = ".NET Category";

		/// <summary>
		/// One helper for each subscription of a browser event; helpers are advised to the
		/// browser's connection point while the module is sited.
		/// </summary>
		private ArrayList m_aEventSinkHelpers = new ArrayList();
		/// <summary>
		/// The browser's connection point for the events interface. It is non-null only between a
		/// successful Connect and Disconnect, and while it is set, AddSinkHelper advises new
		/// helpers at once.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;
		private bool createVersionKey = false;

		private ADXIECommandCollection commands;
		private ADXIEBarCollection bars;
		private ADXIEToolBarCollection toolBars;
		private ADXIEContextMenuCommandCollection contextMenu;
		private string moduleName = string.Empty;

		/// <summary>
		/// Connect sets site and ieObj to the same object; a non-null site is what SetSite and
		/// Dispose test to decide whether to Disconnect.
		/// </summary>
		private object site;
		private object ieObj;
		/// <summary>
		/// Key of this module in CurrentInstance, taken on the thread that ran Connect.
		/// </summary>
		private int threadId;
		/// <summary>
		/// Its Int32 value keys the MainThreadWindows and MainThreadMouse registries; it stays zero
		/// if the HWND read failed, so all such modules share key 0.
		/// </summary>
		private IntPtr mainWindowHandle = IntPtr.Zero;
		private InternalMessaging nativeWindow;
		/// <summary>
		/// Keyed by the upper-cased shortcut text; an entry's position is the id the keyboard hook
		/// sends to the message window.
		/// </summary>
		private SortedList shortcuts = new SortedList();
		/// <summary>
		/// Held in a field so the delegate handed to SetWindowsHookEx stays reachable, and is not
		/// collected, while the hook is installed.
		/// </summary>
		private Win32.KeyboardHookProc keyboardProc;
		/// <summary>
		/// Hook handle, or 0 when no hook is installed; Disconnect unhooks only when it is
		/// non-zero.
		/// </summary>
		private int keyboardHook;

		/// <summary>
		/// Subscribers of the public event; null means the internal forwarder is not subscribed to
		/// the browser.
		/// </summary>
		private ADXIEDocumentComplete_EventHandler documentComplete;
		private ADXIEStatusTextChange_EventHandler statusTextChange;

		public event ADXIEConnect_EventHandler OnConnect;
		public event ADXIESendMessage_EventHandler OnSendMessage;

		public ADXIEModule()
		{
			this.commands = new ADXIECommandCollection(this);
			this.bars = new ADXIEBarCollection(this);
			this.toolBars = new ADXIEToolBarCollection(this);
			this.contextMenu = new ADXIEContextMenuCommandCollection(this);
		}

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ADXIECommandCollection Commands { get { return this.commands; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ADXIEBarCollection Bars { get { return this.bars; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ADXIEToolBarCollection ToolBars { get { return this.toolBars; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ADXIEContextMenuCommandCollection ContextMenu { get { return this.contextMenu; } }

		/// <summary>
		/// The add-on's name, written as its class's title at registration; never null.
		/// </summary>
		[DefaultValue("")]
		public string ModuleName
		{
			get { return this.moduleName; }
			set { this.moduleName = value ?? string.Empty; }
		}

		/// <summary>
		/// The browser that sited the module, or null.
		/// </summary>
		[Browsable(false)]
		public object IEObj { get { return this.ieObj; } }

		/// <summary>
		/// The document the browser shows now, read from it each time.
		/// </summary>
		[Browsable(false)]
		public object HTMLDocumentObj
		{
			// Late-bound read through reflection, which for a COM object goes through IDispatch; a
			// failure in the browser surfaces as an exception to the caller.
			get { return this.ieObj == null ? null : this.ieObj.GetType().InvokeMember("Document", BindingFlags.GetProperty, null, this.ieObj, null); }
		}

		/// <summary>
		/// The browser's top-level window.
		/// </summary>
		[Browsable(false)]
		public IntPtr MainWindowHandle { get { return this.mainWindowHandle; } }

		/// <summary>
		/// The module's message window, or zero while it is not sited.
		/// </summary>
		[Browsable(false)]
		public IntPtr NativeWindowHandle
		{
			get { return this.nativeWindow == null ? IntPtr.Zero : this.nativeWindow.Handle; }
		}

		#endregion

		#region Public events

		/// <summary>
		/// However many subscribe, one sink is advised for the event, on the first subscription.
		/// </summary>
		public event ADXIEDocumentComplete_EventHandler DocumentComplete
		{
			add
			{
				lock (this)
				{
					// The forwarder is subscribed before value is added, so the null test sees
					// only the state before this subscription; that subscription creates a sink
					// helper, advised at once if sited.
					if (this.documentComplete == null)
						((ADXIEWebBrowserEvents_Event)this).DocumentComplete += new ADXIEDocumentCompleteEventHandler_Internal(this.DoDocumentComplete);
					this.documentComplete += value;
				}
			}
			remove
			{
				lock (this)
				{
					// Removal rebuilds a delegate for DoDocumentComplete; delegate equality
					// compares target and method, so RemoveSinkHelper finds the helper created in
					// add.
					this.documentComplete -= value;
					if (this.documentComplete == null)
						((ADXIEWebBrowserEvents_Event)this).DocumentComplete -= new ADXIEDocumentCompleteEventHandler_Internal(this.DoDocumentComplete);
				}
			}
		}

		public event ADXIEStatusTextChange_EventHandler StatusTextChange
		{
			add
			{
				lock (this)
				{
					if (this.statusTextChange == null)
						((ADXIEWebBrowserEvents_Event)this).StatusTextChange += new ADXIEStatusTextChangeEventHandler_Internal(this.DoStatusTextChange);
					this.statusTextChange += value;
				}
			}
			remove
			{
				lock (this)
				{
					this.statusTextChange -= value;
					if (this.statusTextChange == null)
						((ADXIEWebBrowserEvents_Event)this).StatusTextChange -= new ADXIEStatusTextChangeEventHandler_Internal(this.DoStatusTextChange);
				}
			}
		}

		#endregion

		#region IObjectWithSite

		/// <summary>
		/// The browser sites the module when it creates it, and passes null before it lets it go.
		/// </summary>
		public int SetSite(object pUnkSite)
		{
			// A new site while sited first disconnects from the old one; a null site only
			// disconnects. The result is always 0 (S_OK).
			if (this.site != null)
				Disconnect();
			if (pUnkSite != null)
				Connect(pUnkSite);
			return 0;
		}

		public int GetSite(ref Guid riid, out IntPtr ppvSite)
		{
			return Globals.QuerySite(this.site, ref riid, out ppvSite);
		}

		/// <summary>
		/// Advises the event sinks, registers the module for its thread, creates its message window,
		/// connects to the browser's frame, installs the shortcut hook, asks for the views that load
		/// at start-up and raises OnConnect.
		/// </summary>
		private void Connect(object pUnkSite)
		{
			this.site = pUnkSite;
			this.ieObj = pUnkSite;

			Guid guidWBE2 = typeof(ADXIEWebBrowserEvents).GUID;
			IConnectionPoint icp;
			((IConnectionPointContainer)this.ieObj).FindConnectionPoint(ref guidWBE2, out icp);
			this.m_ConnectionPoint = icp;
			if (this.m_ConnectionPoint != null)
			{
				// Advises helpers subscribed before siting or kept from an earlier site, storing
				// each cookie for Unadvise.
				foreach (ADXIEWebBrowserEvents2_SinkHelper helper in this.m_aEventSinkHelpers)
				{
					int cookie;
					this.m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
				}
			}

			this.threadId = Win32.GetCurrentThreadId();
			// A later module connecting on the same thread replaces this entry; bands find their
			// module through this key.
			lock (CurrentInstance)
			{
				CurrentInstance[this.threadId] = this;
			}

			// Created before the frame connection because its handle is handed to
			// ConnectToMainWindow below and is the target of the load-views post.
			this.nativeWindow = new InternalMessaging(GetType().FullName, this);

			try
			{
				// The HWND comes back as a number and is converted to Int32 before wrapping; any
				// failure leaves the handle zero rather than aborting Connect.
				this.mainWindowHandle = new IntPtr(Convert.ToInt32(this.ieObj.GetType().InvokeMember("HWND", BindingFlags.GetProperty, null, this.ieObj, null)));
			}
			catch (Exception)
			{
				this.mainWindowHandle = IntPtr.Zero;
			}
			lock (MainThreadWindows.CurrentInstance)
			{
				// One MainThreadWindows exists per main window: the frame's first module creates
				// it, later ones reuse it, and each module connects its own message window to it.
				MainThreadWindows windows = MainThreadWindows.CurrentInstance[this.mainWindowHandle.ToInt32()] as MainThreadWindows;
				if (windows == null)
				{
					windows = new MainThreadWindows();
					MainThreadWindows.CurrentInstance[this.mainWindowHandle.ToInt32()] = windows;
				}
				windows.ConnectToMainWindow(this.mainWindowHandle, this.NativeWindowHandle.ToInt32(), false, false);
			}
			lock (MainThreadMouse.CurrentInstance)
			{
				// Only the frame's first module creates and connects the mouse object; later
				// modules of that frame reuse it.
				if (!MainThreadMouse.CurrentInstance.ContainsKey(this.mainWindowHandle.ToInt32()))
				{
					MainThreadMouse mouse = new MainThreadMouse();
					mouse.ConnectToMouse(this.mainWindowHandle);
					MainThreadMouse.CurrentInstance[this.mainWindowHandle.ToInt32()] = mouse;
				}
			}

			Globals.CollectShortcuts(GetContainer(), this.shortcuts);
			// Without shortcuts no hook is installed and keyboardHook stays 0. The hook is
			// thread-local: no module handle, and this thread's id.
			if (this.shortcuts.Count > 0)
			{
				this.keyboardProc = new Win32.KeyboardHookProc(this.KeyboardProc);
				this.keyboardHook = Win32.SetWindowsHookEx((int)Win32.HookType.WH_KEYBOARD, this.keyboardProc, IntPtr.Zero, this.threadId);
			}

			// Posted rather than sent, so the bars load when the message loop dispatches it,
			// normally after Connect has returned and OnConnect has run.
			Win32.PostMessage(this.NativeWindowHandle, (uint)ADXIEMsgWParam.WM_OBDELIX_LOAD_VIEWS, IntPtr.Zero, IntPtr.Zero);

			// Copied to a local so an unsubscribe between the test and the call cannot leave a
			// null delegate to invoke.
			ADXIEConnect_EventHandler handler = this.OnConnect;
			if (handler != null)
				handler(this, this.threadId);
		}

		/// <summary>
		/// Undoes Connect. The subscriptions stay listed, so a new site advises them again.
		/// </summary>
		private void Disconnect()
		{
			if (this.m_ConnectionPoint != null)
			{
				foreach (ADXIEWebBrowserEvents2_SinkHelper helper in this.m_aEventSinkHelpers)
				{
					try
					{
						// A failed Unadvise is swallowed so the remaining helpers and the rest of
						// the teardown still run; the cookie is then reset either way.
						this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
					}
					catch (Exception)
					{
					}
					helper.m_dwCookie = 0;
				}
				// Drops the runtime wrapper's reference to the COM connection point.
				if (Marshal.IsComObject(this.m_ConnectionPoint))
					Marshal.ReleaseComObject(this.m_ConnectionPoint);
				this.m_ConnectionPoint = null;
			}

			bool lastOfFrame = true;
			lock (CurrentInstance)
			{
				// The entry is removed only if it is still this module, since a newer module on
				// this thread may have replaced it. For example, with modules on threads 10 and 11
				// in one frame, disconnecting thread 10's module finds the other with the same
				// handle, so lastOfFrame becomes false and the shared objects stay.
				if (CurrentInstance[this.threadId] == this)
					CurrentInstance.Remove(this.threadId);
				foreach (ADXIEModule module in CurrentInstance.Values)
				{
					if (module.mainWindowHandle == this.mainWindowHandle)
						lastOfFrame = false;
				}
			}
			if (lastOfFrame)
			{
				lock (MainThreadWindows.CurrentInstance)
				{
					MainThreadWindows windows = MainThreadWindows.CurrentInstance[this.mainWindowHandle.ToInt32()] as MainThreadWindows;
					// Each shared object is taken out of its registry before disposal, so a later
					// Connect of the same frame creates a fresh one.
					MainThreadWindows.CurrentInstance.Remove(this.mainWindowHandle.ToInt32());
					if (windows != null)
						windows.Dispose();
				}
				lock (MainThreadMouse.CurrentInstance)
				{
					MainThreadMouse mouse = MainThreadMouse.CurrentInstance[this.mainWindowHandle.ToInt32()] as MainThreadMouse;
					MainThreadMouse.CurrentInstance.Remove(this.mainWindowHandle.ToInt32());
					if (mouse != null)
						mouse.Dispose();
				}
			}

			if (this.keyboardHook != 0)
			{
				Win32.UnhookWindowsHookEx(this.keyboardHook);
				this.keyboardHook = 0;
			}
			// Cleared so the next Connect collects the shortcuts into an empty list.
			this.shortcuts.Clear();
			if (this.nativeWindow != null)
			{
				try
				{
					this.nativeWindow.Dispose();
				}
				catch (InvalidCastException)
				{
					// Mono destroys only windows of controls; the window is left to the process.
					GC.SuppressFinalize(this.nativeWindow);
				}
				this.nativeWindow = null;
			}

			// Releases the wrapper's reference to the browser before the fields are cleared.
			if (this.ieObj != null && Marshal.IsComObject(this.ieObj))
				Marshal.ReleaseComObject(this.ieObj);
			this.ieObj = null;
			this.site = null;
			this.mainWindowHandle = IntPtr.Zero;
		}

		#endregion

		#region Browser events not declared elsewhere

		private void AddSinkHelper(ADXIEWebBrowserEvents2_SinkHelper helper)
		{
			if (this.m_aEventSinkHelpers == null)
				return;
			this.m_aEventSinkHelpers.Add(helper);
			// When sited the helper is advised now; otherwise Connect advises it on the next site.
			if (this.m_ConnectionPoint != null)
			{
				int cookie;
				this.m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
			}
		}

		/// <summary>
		/// Removes the first helper that holds the handler.
		/// </summary>
		private void RemoveSinkHelper(Predicate<ADXIEWebBrowserEvents2_SinkHelper> holdsHandler)
		{
			if (this.m_aEventSinkHelpers == null)
				return;
			// Only the first matching helper goes, so two subscriptions of one delegate need two
			// removals. When unsited it is just dropped from the list.
			for (int i = 0; i < this.m_aEventSinkHelpers.Count; i++)
			{
				ADXIEWebBrowserEvents2_SinkHelper helper = (ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
				if (holdsHandler(helper))
				{
					this.m_aEventSinkHelpers.RemoveAt(i);
					if (this.m_ConnectionPoint != null)
						this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
					return;
				}
			}
		}

		event ADXIEBeforeNavigate2EventHandler_Internal ADXIEWebBrowserEvents_Event.BeforeNavigate2
		{
			// Every add creates its own helper with a single delegate set, so each subscription
			// has its own advise and cookie.
			add { ADXIEWebBrowserEvents2_SinkHelper h = new ADXIEWebBrowserEvents2_SinkHelper(); h.m_BeforeNavigate2Delegate = value; AddSinkHelper(h); }
			remove { RemoveSinkHelper(delegate(ADXIEWebBrowserEvents2_SinkHelper h) { return value.Equals(h.m_BeforeNavigate2Delegate); }); }
		}

		event ADXIEClientToHostWindowEventHandler_Internal ADXIEWebBrowserEvents_Event.ClientToHostWindow
		{
			add { ADXIEWebBrowserEvents2_SinkHelper h = new ADXIEWebBrowserEvents2_SinkHelper(); h.m_ClientToHostWindowDelegate = value; AddSinkHelper(h); }
			remove { RemoveSinkHelper(delegate(ADXIEWebBrowserEvents2_SinkHelper h) { return value.Equals(h.m_ClientToHostWindowDelegate); }); }
		}

		event ADXIECommandStateChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.CommandStateChange
		{
			add { ADXIEWebBrowserEvents2_SinkHelper h = new ADXIEWebBrowserEvents2_SinkHelper(); h.m_CommandStateChangeDelegate = value; AddSinkHelper(h); }
			remove { RemoveSinkHelper(delegate(ADXIEWebBrowserEvents2_SinkHelper h) { return value.Equals(h.m_CommandStateChangeDelegate); }); }
		}

		event ADXIEDocumentCompleteEventHandler_Internal ADXIEWebBrowserEvents_Event.DocumentComplete
		{
			add { ADXIEWebBrowserEvents2_SinkHelper h = new ADXIEWebBrowserEvents2_SinkHelper(); h.m_DocumentCompleteDelegate = value; AddSinkHelper(h); }
			remove { RemoveSinkHelper(delegate(ADXIEWebBrowserEvents2_SinkHelper h) { return value.Equals(h.m_DocumentCompleteDelegate); }); }
		}

		event ADXIEDownloadBeginEventHandler_Internal ADXIEWebBrowserEvents_Event.DownloadBegin
		{
			add { ADXIEWebBrowserEvents2_SinkHelper h = new ADXIEWebBrowserEvents2_SinkHelper(); h.m_DownloadBeginDelegate = value; AddSinkHelper(h); }
			remove { RemoveSinkHelper(delegate(ADXIEWebBrowserEvents2_SinkHelper h) { return value.Equals(h.m_DownloadBeginDelegate); }); }
		}

		event ADXIEDownloadCompleteEventHandler_Internal ADXIEWebBrowserEvents_Event.DownloadComplete
		{
			add { ADXIEWebBrowserEvents2_SinkHelper h = new ADXIEWebBrowserEvents2_SinkHelper(); h.m_DownloadCompleteDelegate = value; AddSinkHelper(h); }
			remove { RemoveSinkHelper(delegate(ADXIEWebBrowserEvents2_SinkHelper h) { return value.Equals(h.m_DownloadCompleteDelegate); }); }
		}

		event ADXIEFileDownloadEventHandler_Internal ADXIEWebBrowserEvents_Event.FileDownload
		{
			add { ADXIEWebBrowserEvents2_SinkHelper h = new ADXIEWebBrowserEvents2_SinkHelper(); h.m_FileDownloadDelegate = value; AddSinkHelper(h); }
			remove { RemoveSinkHelper(delegate(ADXIEWebBrowserEvents2_SinkHelper h) { return value.Equals(h.m_FileDownloadDelegate); }); }
		}

		#endregion

		#region Forwarders and message targets

		internal void DoDocumentComplete(object pDisp, ref object url)
		{
			ADXIEDocumentComplete_EventHandler handler = this.documentComplete;
			// A null url skips the subscribers; otherwise the URL object is passed on as its
			// ToString text.
			if (handler != null && url != null)
			{
				try
				{
					handler(pDisp, url.ToString());
				}
				catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
			}
		}

		internal void DoStatusTextChange(string text)
		{
			ADXIEStatusTextChange_EventHandler handler = this.statusTextChange;
			if (handler != null)
			{
				try
				{
					handler(text);
				}
				catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
			}
		}

		/// <summary>
		/// Shows an error that add-on code raised.
		/// </summary>
		internal void DoError(object sender, Exception e)
		{
			// The title names the sender's full type name; e is shown in the dialog's details.
			OBDELIXExceptionManager.ShowDialog(string.Format("{0} error: the Browser extension has fired an exception. ", sender.GetType().FullName),
				"An error occured in the code of the add-on. See 'Details' section to get more detailed information about the error.",
				e, MessageBoxButtons.OK, MessageBoxIcon.Error, OBDELIXExceptionManager.UserErrorDefaultButton.Default);
		}

		public virtual IContainer GetContainer()
		{
			return this.Container;
		}

		/// <summary>
		/// With one tab to a frame, a sited module's tab is the one shown.
		/// </summary>
		internal bool IsTabActive()
		{
			// True exactly while the module holds a browser, between Connect and Disconnect.
			return this.ieObj != null;
		}

		internal void DoShortcutAction(int index)
		{
			// The index arrives as the hook's message parameter; values outside the list are
			// ignored.
			if (index >= 0 && index < this.shortcuts.Count)
				((ADXIEKeyboardShortcut)this.shortcuts.GetByIndex(index)).DoAction();
		}

		/// <summary>
		/// Shows the toolbars and Explorer bars that load at start-up.
		/// </summary>
		internal void DoLoadBars()
		{
			// Toolbars are requested first, then Explorer bars, each only when marked to load at
			// start-up.
			foreach (ADXIEToolBarItem item in this.toolBars)
			{
				if (item.LoadAtStartup)
					ShowBrowserBar(item.ToolBarType);
			}
			foreach (ADXIEBarItem item in this.bars)
			{
				if (item.LoadAtStartup)
					ShowBrowserBar(item.BarType);
			}
		}

		private void ShowBrowserBar(string typeName)
		{
			// The type is looked up by name in the module's own assembly. Its GUID is passed in
			// braced form to the browser's ShowBrowserBar, and any failure is swallowed.
			Type t = GetType().Assembly.GetType(typeName, false);
			if (t == null || this.ieObj == null)
				return;
			try
			{
				this.ieObj.GetType().InvokeMember("ShowBrowserBar", BindingFlags.InvokeMethod, null, this.ieObj, new object[] { t.GUID.ToString("B"), true, null });
			}
			catch (Exception)
			{
			}
		}

		internal void DoOnSendMessage(Message m)
		{
			ADXIESendMessage_EventHandler handler = this.OnSendMessage;
			if (handler != null)
				handler(new ADXIESendMessageEventArgs(m.Msg, m.WParam, m.LParam));
		}

		// This library sends no tab requests and raises no tab or mouse events: the messages that
		// report on them are taken and dropped.
		internal void DoResetTabChangeRequest(uint msg, IntPtr wParam, int result) { }
		internal void DoTabMoved() { }
		internal void DoTabActivated() { }
		internal void DoTabCreated() { }
		internal void DoTabChange(uint msg) { }
		internal void DoTabFirst() { }
		internal void DoTabLast() { }
		internal void DoMouseActivate(int x, int y) { }

		/// <summary>
		/// A key going down with a shortcut's combination sends the shortcut's id to the message
		/// window and is swallowed.
		/// </summary>
		private int KeyboardProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
			// nCode 0 means the hook may process the key. Bits 31 and 30 of lParam both clear mean
			// a first key press, so releases and auto-repeats pass on.
			if (nCode == 0 && this.nativeWindow != null && (lParam.ToInt32() & 0xC0000000) == 0)
			{
				Keys key = (Keys)wParam.ToInt32();
				// A modifier key pressed alone never matches a shortcut.
				if (key != Keys.ShiftKey && key != Keys.ControlKey && key != Keys.Menu)
				{
					Keys held = Control.ModifierKeys;
					// Modifiers always come in the order Ctrl, Shift, Alt before the key's name.
					// For example, Ctrl and Shift held with F5 builds "Ctrl+Shift+F5", which is
					// looked up in the same form as the list's keys.
					string text = ((held & Keys.Control) != 0 ? "Ctrl+" : "") + ((held & Keys.Shift) != 0 ? "Shift+" : "") + ((held & Keys.Alt) != 0 ? "Alt+" : "") + key.ToString();
					int pos = this.shortcuts.IndexOfKey(Globals.ToUpperOBDELIXString(text));
					if (pos >= 0 && ((ADXIEKeyboardShortcut)this.shortcuts.GetByIndex(pos)).Enabled)
					{
						// The shortcut's list position goes as wParam to the message window.
						// Returning non-zero keeps the key from the next hooks and the target
						// window.
						Win32.SendMessageCallback(this.nativeWindow.Handle, 256, new IntPtr(pos), IntPtr.Zero, null, 0);
						return 1;
					}
				}
			}
			// Every key that is not an enabled shortcut is passed on unchanged.
			return Win32.CallNextHookEx(this.keyboardHook, nCode, wParam, lParam);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disconnects from the browser before the collections are disposed.
				if (this.site != null)
					Disconnect();
				this.commands.Dispose();
				this.bars.Dispose();
				this.toolBars.Dispose();
				this.contextMenu.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
