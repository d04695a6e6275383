/*
 * Bridges a browser's COM events and keyboard input to a Windows Forms control. Browser events
 * reach ADXIEWebBrowserEvents2_SinkHelper objects advised on the browser's connection point, and
 * each sink calls the one internal delegate it holds. For the public events, that delegate is a Do
 * method that builds argument objects, calls the public subscribers, copies changed ref values
 * back where the event allows, and sends subscriber exceptions to DoError. A public event's
 * accessors attach its internal sink when the first subscriber arrives and detach it when the last
 * one leaves; InitEvents advises every listed sink plus a quit sink, and RemoveEvents, which runs
 * on quit, unadvises them. The hook procedures pass keystrokes to ProcessKeys, which turns each
 * one into shortcut text, looks that text up in the sorted shortcut list and sends the match's
 * position to the hidden InternalMessaging window, whose WndProc also routes control messages to
 * virtual Do methods.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;

namespace ObroVik.IE
{
    /// <summary>
    /// COM-visible base control with a fixed Guid. The browser event interface is implemented
    /// explicitly, so its internal events stay hidden behind the public events of the same names
    /// declared at the end of this class.
    /// </summary>
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    [Guid("6C9A3402-D58A-44ed-81C0-E29D57DF4CA0")]
    [ComVisible(true)]
    public partial class ADXIEUserControl : UserControl, ADXIEWebBrowserEvents_Event
    {
        #region Themes

        /// <summary>
        /// Signature for the UxTheme export of the same name, bound in the constructor through
        /// GetDelegateForFunctionPointer. It takes no arguments, and the native result is
        /// marshalled as a managed bool.
        /// </summary>
        internal delegate bool DllIsThemeActive();

        /// <summary>
        /// Signature used to call the UxTheme export of the same name. The RECT is passed by
        /// reference, so the native side receives a pointer to the caller's rectangle rather than a
        /// copy on the stack.
        /// </summary>
        internal delegate void DllDrawThemeParentBackground(IntPtr hWnd, IntPtr hDC, ref Win32.RECT rect);

        /// <summary>
        /// Module handle returned by LoadLibrary. It is zero at design time, when the library did
        /// not load, and after Dispose has freed it. The constructor binds the theme delegates only
        /// while it is nonzero.
        /// </summary>
        internal IntPtr hThemeModule = IntPtr.Zero;

        /// <summary>
        /// Assigned only in the constructor, and only from an export of hThemeModule. It stays null
        /// at design time and when that module has no export of this name.
        /// </summary>
        internal DllIsThemeActive IsThemeActive;

        /// <summary>
        /// Follows the same rules as IsThemeActive: it is assigned once in the constructor from
        /// hThemeModule and stays null when unavailable. The constructor has a local of the same
        /// name that shadows this field.
        /// </summary>
        internal DllDrawThemeParentBackground DrawThemeParentBackground;

        #endregion Themes

        /// <summary>
        /// Created by InitializeComponent, which runs on every constructor path. Dispose treats its
        /// presence as one of the two conditions for running any custom cleanup.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Starts false and is only ever set, never cleared, so a control that has been disposed
        /// never repeats its custom cleanup, however many times Dispose is called.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Browser object used for late-bound calls. While it is null, ShowBrowserBar does nothing.
        /// </summary>
        internal object ieObj;
        /// <summary>
        /// These delegates must stay referenced in these fields for as long as native code holds
        /// pointers to them. A collected delegate would leave the hook or the callback calling into
        /// freed code.
        /// </summary>
        internal Win32.KeyboardHookProc keyboardProc1;
        internal Win32.KeyboardHookProc keyboardProc2;
        /// <summary>
        /// ProcessKeys passes this delegate to SendMessageCallback each time an enabled shortcut
        /// fires. It has to be assigned before the hooks start matching keys if the completion
        /// callback is to be delivered.
        /// </summary>
        internal Win32.SendAsyncProc sendAsyncProc;
        /// <summary>
        /// Handle of the hook that GetMsgProc2 chains through. 0 means none is installed.
        /// </summary>
        internal int hostWndHook;
        /// <summary>
        /// Handle of the hook that GetMsgProc1 chains through. 0 means none is installed.
        /// </summary>
        internal int currentWndHook;
        /// <summary>
        /// Hidden window that receives shortcut and control messages. While it is null, keys are
        /// never treated as shortcuts and NativeWindowHandle returns zero.
        /// </summary>
        internal InternalMessaging nativeWindow;
        /// <summary>
        /// Sorted by the upper-cased shortcut text, with ADXIEKeyboardShortcut values. An entry's
        /// position in this list is the id sent in the shortcut message.
        /// </summary>
        internal SortedList shortcuts;
        /// <summary>
        /// Quit subscribers are kept here without a sink of their own, because InitEvents always
        /// connects one sink for quit.
        /// </summary>
        private ADXIEOnQuit_EventHandler onQuit;
        /// <summary>
        /// True only while ShowBrowserBar is inside its COM calls.
        /// </summary>
        internal bool inShowBrowserBar;
        internal bool firstStart = true;

        /// <summary>
        /// The lists and theme entry points are created only outside design mode. Every event
        /// accessor checks the sink list for null, so while it is null, subscriptions are ignored.
        /// </summary>
        public ADXIEUserControl()
		{
            // DesignMode is not known yet inside a constructor; the usage mode is.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                // Double buffering and the tab stop are applied only at run time, so the designer
                // works with the base control's defaults for both.
                this.DoubleBuffered = true;
                this.TabStop = true;

                // Both lists exist only at run time. While the sink list is null, the explicit
                // event add accessors drop every subscription. A null shortcut list makes the
                // lookup in ProcessKeys throw, and its catch reports that as an unhandled key.
                this.m_aEventSinkHelpers = new ArrayList();
                this.shortcuts = new SortedList();

                // themes
                this.hThemeModule = Win32.LoadLibrary("UxTheme.dll");
                // UxTheme is optional. If the module does not load, or an export is missing, the
                // matching delegate stays null, and callers must check for null before invoking
                // it.
                if (hThemeModule != IntPtr.Zero)
                {
                    // The export is found by its exact name. A zero pointer means it is absent,
                    // and IsThemeActive is then left null.
                    IntPtr IsThemeActivePtr = Win32.GetProcAddress(hThemeModule, "IsThemeActive");
                    if (IsThemeActivePtr != IntPtr.Zero)
                    {
                        // GetDelegateForFunctionPointer wraps the raw export in a delegate of the
                        // declared signature, so the delegate declaration must match the export's
                        // real parameters and return type.
                        IsThemeActive = (DllIsThemeActive)Marshal.GetDelegateForFunctionPointer(IsThemeActivePtr, typeof(DllIsThemeActive));
                    }

                    // This local shadows the field of the same name, which is why the assignment
                    // below must write this.DrawThemeParentBackground to reach the field rather
                    // than the pointer.
                    IntPtr DrawThemeParentBackground = Win32.GetProcAddress(hThemeModule, "DrawThemeParentBackground");
                    if (DrawThemeParentBackground != IntPtr.Zero)
                    {
                        this.DrawThemeParentBackground = (DllDrawThemeParentBackground)Marshal.GetDelegateForFunctionPointer(DrawThemeParentBackground, typeof(DllDrawThemeParentBackground));
                    }

                    // Visual styles are enabled only when UxTheme loaded. DoEvents then processes
                    // queued window messages before construction continues.
                    Application.EnableVisualStyles();
                    Application.DoEvents();
                }
            }
            // InitializeComponent runs in every case, design mode included.
            this.InitializeComponent();
		}

        /// <summary>
        /// Creates the components container that Dispose later disposes, and selects font-based
        /// auto scaling. The constructor calls it last, after the optional run-time setup, so it
        /// also runs in design mode.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #region Protected Members

        /// <summary>
        /// Cleanup runs only once, and only when disposing is true and components exists. A
        /// finalizer call goes straight to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                if (!this.disposed)
                {
                    // The flag is set before any cleanup step, so a re-entrant call skips all of
                    // them.
                    this.disposed = true;

                    // Disposing the container also disposes every component registered in it. This
                    // happens before the shortcuts, hooks and theme module are released.
                    components.Dispose();

                    if (this.shortcuts != null)
                    {
                        // Shortcuts are cleared before the hooks are removed, so a hook callback
                        // that runs in between finds no entry and passes the key on.
                        this.shortcuts.Clear();
                    }

                    // A hook handle of 0 means no hook is installed. Each handle is reset to 0
                    // after unhooking, so nothing is unhooked twice.
                    if (this.hostWndHook != 0)
                    {
                        Win32.UnhookWindowsHookEx(this.hostWndHook);
                        this.hostWndHook = 0;
                    }

                    // currentWndHook is handled separately from hostWndHook, so either hook, both
                    // or neither may be installed when Dispose runs, and each is released only if
                    // set.
                    if (this.currentWndHook != 0)
                    {
                        Win32.UnhookWindowsHookEx(this.currentWndHook);
                        this.currentWndHook = 0;
                    }

                    // themes
                    if (this.hThemeModule != IntPtr.Zero)
                    {
                        // The theme delegates point into this module, so they must not be called
                        // after it is freed.
                        Win32.FreeLibrary(this.hThemeModule);
                        this.hThemeModule = IntPtr.Zero;
                    }
                }
            }
            // The base disposal runs on every call, including finalizer calls and repeated calls
            // where the custom cleanup above is skipped.
            base.Dispose(disposing);
        }

        #region ADXIEUserControl Events

        /// <summary>
        /// These fields hold the public subscribers. Each forwarder reads its field once per event.
        /// </summary>
        private ADXIEBeforeNavigate2_EventHandler beforeNavigate2Handlers;
        /// <summary>
        /// A null field is the signal the public accessors rely on. The add that makes it non-null
        /// attaches an internal sink for the matching Do method, and the remove that makes it null
        /// again detaches that sink.
        /// </summary>
        private ADXIEClientToHostWindow_EventHandler clientToHostWindow;
        private ADXIECommandStateChange_EventHandler commandStateChange;
        private ADXIEDocumentComplete_EventHandler documentComplete;
        private ADXIEDownloadBegin_EventHandler downloadBegin;
        private ADXIEDownloadComplete_EventHandler downloadComplete;
        private ADXIEFileDownload_EventHandler fileDownload;
        private ADXIENavigateComplete2_EventHandler navigateComplete2;
        private ADXIENavigateError_EventHandler navigateError;
        private ADXIENewWindow2_EventHandler newWindow2;
        private ADXIENewWindow3_EventHandler newWindow3;
        private ADXIEOnFullScreen_EventHandler onFullScreen;
        private ADXIEOnMenuBar_EventHandler onMenuBar;
        private ADXIEOnStatusBar_EventHandler onStatusBar;
        private ADXIEOnTheaterMode_EventHandler onTheaterMode;
        private ADXIEOnToolBar_EventHandler onToolBar;
        private ADXIEOnVisible_EventHandler onVisible;
        private ADXIEPrintTemplateInstantiation_EventHandler printTemplateInstantiation;
        private ADXIEPrintTemplateTeardown_EventHandler printTemplateTeardown;
        private ADXIEPrivacyImpactedStateChange_EventHandler privacyImpactedStateChange;
        private ADXIEProgressChange_EventHandler progressChange;
        private ADXIEPropertyChange_EventHandler propertyChange;
        private ADXIESetSecureLockIcon_EventHandler setSecureLockIcon;
        private ADXIEStatusTextChange_EventHandler statusTextChange;
        private ADXIETitleChange_EventHandler titleChange;
        private ADXIEWindowClosing_EventHandler windowClosing;
        private ADXIEWindowSetHeight_EventHandler windowSetHeight;
        private ADXIEWindowSetLeft_EventHandler windowSetLeft;
        private ADXIEWindowSetResizable_EventHandler windowSetResizable;
        private ADXIEWindowSetTop_EventHandler windowSetTop;
        private ADXIEWindowSetWidth_EventHandler windowSetWidth;
        private ADXIESetPhishingFilterStatus_EventHandler setPhishingFilterStatus;
        private ADXIEWindowStateChanged_EventHandler windowStateChanged;
        #endregion ADXIEUserControl Events

        #endregion Protected Members

        #region Public Members

        #region Public properties

        /// <summary>
        /// Hidden from the property grid. The returned handle belongs to the same window that
        /// ProcessKeys sends shortcut messages to and whose WndProc dispatches the control
        /// messages.
        /// </summary>
        [Browsable(false)]
        public IntPtr NativeWindowHandle
        {
            get
            {
                // lock(this) uses the same monitor as the synchronized event accessors, so reading
                // the handle waits for any subscription change in progress.
                lock (this) {
                    if (this.nativeWindow != null)
                    {
                        // NativeWindow reports a zero handle once InternalMessaging.Dispose has
                        // destroyed the window, so a messaging window that is disposed but still
                        // referenced also yields zero here.
                        return this.nativeWindow.Handle;
                    }
                    // Zero means the messaging window has not been created.
                    return IntPtr.Zero;
                }
            }
        }

        #endregion Public properties

        #region Public methods

        #endregion Public methods

        #endregion Public Members

        #region Internal Members

        #region Internal properties

        #endregion Internal properties

        #region Callbacks

        /// <summary>
        /// Completion callback for SendMessageCallback. The result of the shortcut message is
        /// ignored.
        /// </summary>
        internal void SendAsyncProcHandler(int hwnd, UInt32 uMsg, UInt32 dwData, int lResult)
        {
        }

        /// <summary>
        /// Keyboard hook callback that chains through currentWndHook. It must only be installed as
        /// the hook whose handle is kept in currentWndHook; otherwise CallNextHookEx is given a
        /// handle that does not belong to this hook.
        /// </summary>
        internal int GetMsgProc1(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode < 0)
            {
                // A negative nCode must be passed straight to the next hook, with no processing
                // and no early return value.
                return Win32.CallNextHookEx(this.currentWndHook, nCode, wParam, lParam);
            }
            else if (ProcessKeys(nCode, wParam, lParam))
            {
                // A nonzero return keeps the keystroke from reaching the window it was meant for.
                // It is returned only when an enabled shortcut matched.
                return 1;
            }
            // Unmatched keys, disabled shortcuts, modifier presses, repeats, releases and any
            // failure inside ProcessKeys all end here, and the key is passed on unchanged.
            return Win32.CallNextHookEx(this.currentWndHook, nCode, wParam, lParam);
        }

        /// <summary>
        /// Same as GetMsgProc1, but it chains through hostWndHook. It must be the callback of the
        /// hook stored in that field.
        /// </summary>
        internal int GetMsgProc2(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // This body mirrors GetMsgProc1 and differs only in the handle it chains through, so a
            // change to one normally belongs in the other as well.
            if (nCode < 0)
            {
                return Win32.CallNextHookEx(this.hostWndHook, nCode, wParam, lParam);
            }
            else if (ProcessKeys(nCode, wParam, lParam))
            {
                return 1;
            }
            return Win32.CallNextHookEx(this.hostWndHook, nCode, wParam, lParam);
        }

        #endregion Callbacks
        
        /// <summary>
        /// Called by both hook procedures with their raw arguments. A true result means the key was
        /// consumed and the shortcut's index has been sent to the messaging window. Every other
        /// path returns false.
        /// </summary>
        private bool ProcessKeys(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // Any exception is swallowed and the key is reported as not handled. A failure in here
            // therefore never blocks keyboard input or breaks the hook chain.
            try
            {
                // Only nCode 0 with a nonzero key code and nonzero key flags is examined. Every
                // other case falls through to return false.
                if (nCode == 0 && wParam != IntPtr.Zero && lParam != IntPtr.Zero)
                {
                    // Bit 30 of a keyboard-hook lParam is the previous key state and bit 31 is the
                    // transition state. Both must be 0 below, which means the key was up before
                    // and is now going down. Auto-repeat messages (bit 30 set) and key releases
                    // (bit 31 set) therefore never fire a shortcut.
                    UInt32 usPrevState = (UInt32)((lParam.ToInt32() & 0x40000000) >> 30);
                    // The mask 0x80000000 is an unsigned literal, so the AND is computed as a long
                    // and the shift yields 0 or 1 without sign extension. Example: lParam
                    // 0xC0000001 gives usPrevState 1 and usState 1 and is ignored, while
                    // 0x00000001 gives 0 and 0 and is examined further.
                    UInt32 usState = (UInt32)((lParam.ToInt32() & 0x80000000) >> 31);
                    //
                    if (this.nativeWindow != null) {
                        // For a keyboard hook, wParam carries the virtual-key code, which matches
                        // the numeric values of the Keys enumeration tested and translated below.
                        int iMessage = wParam.ToInt32();
                        // A messaging window whose handle was destroyed is treated like a missing
                        // one, so no shortcut message is ever sent to a zero handle.
                        if (!this.nativeWindow.Handle.Equals(IntPtr.Zero)) {
                            // A modifier counts as held when either the left or the right key
                            // reports bit 256 in GetKeyState. The state is sampled when the hook
                            // runs.
                            bool ctrl = ((Win32.GetKeyState(Win32.VK_LCONTROL) & 256) == 256) || ((Win32.GetKeyState(Win32.VK_RCONTROL) & 256) == 256);
                            bool shift = ((Win32.GetKeyState(Win32.VK_LSHIFT) & 256) == 256) || ((Win32.GetKeyState(Win32.VK_RSHIFT) & 256) == 256);
                            bool alt = ((Win32.GetKeyState(Win32.VK_LMENU) & 256) == 256) || ((Win32.GetKeyState(Win32.VK_RMENU) & 256) == 256);
                            //
                            // ignore the modifier keys: CTRL, SHIFT or ALT
                            if (iMessage != (int)Keys.ShiftKey && iMessage != (int)Keys.ControlKey && iMessage != (int)Keys.Menu && usPrevState == 0 && usState == 0) {
                                // Example: Ctrl and Shift held with key code 65 give
                                // "Ctrl+Shift+A", which is upper-cased to "CTRL+SHIFT+A" before
                                // the lookup.
                                string skey = TranslateToString(ctrl, shift, alt, iMessage);
                                // Lookup keys are the upper-cased translation text, so shortcuts
                                // must be stored in the same upper-case form produced by
                                // Globals.ToUpperOBDELIXString. Any other form is never found.
                                int pos = this.shortcuts.IndexOfKey(Globals.ToUpperOBDELIXString(skey));
                                // An enter key can produce the text "Return", since Keys.Enter and
                                // Keys.Return share one value. When no entry matches, the lookup
                                // is retried with "RETURN" replaced by "ENTER". For example,
                                // "CTRL+RETURN" becomes "CTRL+ENTER", so a shortcut stored under
                                // either name still fires.
                                if (pos == -1 && Globals.IndexOfOBDELIXString(skey, "return") > -1) {
                                    pos = this.shortcuts.IndexOfKey(Globals.ToUpperOBDELIXString(skey).Replace("RETURN", "ENTER"));
                                }
                                if (pos >= 0) {
                                    // GetValueList returns values in key order, so the position
                                    // found by IndexOfKey selects the value stored under the
                                    // matching key. A value of another type makes the as cast give
                                    // null, and reading Enabled then throws into the catch below,
                                    // which reports the key as not handled.
                                    ADXIEKeyboardShortcut keyboardShortcut = this.shortcuts.GetValueList()[pos] as ADXIEKeyboardShortcut;
                                    // A matched but disabled shortcut does not consume the key.
                                    // The method returns false and the keystroke continues down
                                    // the hook chain.
                                    if (keyboardShortcut.Enabled) {
                                        // The shortcut's position in the sorted list travels as
                                        // wParam to the hidden messaging window, whose WndProc
                                        // passes it to DoShortcutAction. The position is only
                                        // valid for the list as it stands at send time.
                                        // SendMessageCallback returns without waiting, so adding
                                        // or removing a shortcut before the message arrives shifts
                                        // the entry that index refers to.
                                        Win32.SendMessageCallback(this.nativeWindow.Handle, 256, new IntPtr(pos), IntPtr.Zero, this.sendAsyncProc, 0);
                                        // Returning true makes the hook procedure return 1, so the
                                        // keystroke is swallowed.
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignore
            }
            // False lets the caller pass the key on to the next hook.
            return false;
        }

        /// <summary>
        /// Builds the shortcut text used as the lookup key, with modifiers always in the order
        /// Ctrl, Shift, Alt. Stored shortcut text must use the same order: "Shift+Ctrl+A" would
        /// never match. Example: no modifiers and key 65 give "A", while Ctrl with Alt and key 65
        /// gives "Ctrl+Alt+A".
        /// </summary>
        private string TranslateToString(bool ctrl, bool shift, bool alt, int key) {
			// Starts empty so that the modifier prefixes can be appended, in their fixed order,
			// before the key name.
			string skey = string.Empty;
			// A key code with no Keys name turns into its decimal number as text, so such keys can
			// still be matched by that number.
			Keys kkey = (Keys)key;
			// Alt alone produces "Alt+" plus the key name, which is the same text the general
			// branch would build.
			if(!ctrl && !shift && alt) {
				skey = "Alt+" + kkey.ToString();
			}
			else {
				// The prefixes are appended in code order. Example: Shift with Alt and key 112
				// gives "Shift+Alt+F1", and adding Ctrl gives "Ctrl+Shift+Alt+F1".
				if(ctrl) {
					skey += "Ctrl+";
				}
				if(shift) {
					skey += "Shift+";
				}
				if(alt) { 
					skey += "Alt+";
				}
				// Keys.ToString gives the enum member name: key 65 gives "A", 112 gives "F1", and
				// the digit keys give "D0" to "D9". Stored shortcut text must use these names,
				// upper-cased, to be found.
				skey += kkey.ToString();
			}
			return skey;
		}

        /// <summary>
        /// Shows or hides the bar identified by g through a late-bound COM call by name on the
        /// browser object. The GUID is passed in braced "B" format,
        /// "{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}". Nothing happens when ieObj is null, and any
        /// failure of the call is swallowed.
        /// </summary>
        internal void ShowBrowserBar(Guid g, bool bShow) {
            if (this.ieObj != null) {
                // Both calls share one try, so a failure in the hide step also skips the show
                // step. The bar is then left in whatever state the failed call produced.
                try {
                    // inShowBrowserBar stays true for the whole call, so code reacting to the
                    // resulting bar changes can tell they came from here. The finally block clears
                    // it even when the call throws.
                    this.inShowBrowserBar = true;
                    // set the 'notshowing' value
                    if (bShow) {
                        // When showing, the bar is first set to hidden and only then to shown. A
                        // show request therefore always passes through the hidden state, even if
                        // the bar was already visible.
                        ieObj.GetType().InvokeMember(
                            "ShowBrowserBar",
                            BindingFlags.InvokeMethod,
                            null,
                            this.ieObj,
                            new object[3] { g.ToString("B"), false, null }
                        );
                    }
                    // This call applies the requested state. For a hide request it is the only
                    // call made; for a show request it follows the hide above.
                    ieObj.GetType().InvokeMember(
                        "ShowBrowserBar",
                        BindingFlags.InvokeMethod,
                        null,
                        this.ieObj,
                        new object[3] { g.ToString("B"), bShow, null }
                    );
                }
                catch {
                }
                finally {
                    this.inShowBrowserBar = false;
                }
            }
        }
        #region ADXIEUserControl event handling

        /// <summary>
        /// By default, exceptions from subscribers are dropped here unless a derived class
        /// overrides this method.
        /// </summary>
        internal virtual void DoError(object sender, Exception e){}
        /// <summary>
        /// These virtual methods are called from InternalMessaging.WndProc for its fixed message
        /// codes. The base versions do nothing.
        /// </summary>
        internal virtual void DoIEBarActivate()
        {
        }

        /// <summary>
        /// Like the other handlers reached through WndProc's switch, this runs inside the messaging
        /// window's lock, and any exception it throws is swallowed by WndProc before default
        /// processing.
        /// </summary>
        internal virtual void DoIEBarDeactivate()
        {
        }

        /// <summary>
        /// Receives the whole message for any code above WM_USER that WndProc has no case for. The
        /// base window procedure still runs afterwards with the same message.
        /// </summary>
        internal virtual void DoOnSendMessage(Message msg)
        {
        }

        /// <summary>
        /// index is the shortcut's position in the sorted list at the moment the key was sent.
        /// </summary>
        internal virtual void DoShortcutAction(int index)
        {
        }

        /// <summary>
        /// Reached from one fixed control code in WndProc. An override runs on the messaging
        /// window's thread, inside the lock WndProc holds on that window.
        /// </summary>
        internal virtual void DoConnect()
        {
        }

        /// <summary>
        /// x and y are the raw wParam and lParam of the message, passed through without conversion.
        /// </summary>
        internal virtual void DoMouseActivate(int x, int y)
        {
        }

    /// <summary>
    /// This forwarder sets the pattern for the Do methods below. The subscriber delegate is read
    /// once into a local, so a concurrent remove cannot null it between the check and the call.
    /// Exceptions from subscribers are wrapped and sent to DoError, so they never return to the
    /// browser.
    /// </summary>
    internal void DoBeforeNavigate2(
            object pDisp,
            ref object url,
            ref object flags,
            ref object targetFrameName,
            ref object postData,
            ref object headers,
            ref bool cancel)
        {
            ADXIEBeforeNavigate2_EventHandler handler = this.beforeNavigate2Handlers;
            if (handler != null)
                try
                {
                    // flags is unboxed as int, so it must hold a boxed Int32. Null or empty frame
                    // names and headers reach subscribers as an empty string, never as null.
                    ADXIEBeforeNavigate2EventArgs args = new ADXIEBeforeNavigate2EventArgs(
                        pDisp,
                        url,
                        (int)flags,
                        String.IsNullOrEmpty((string)targetFrameName) ? string.Empty : targetFrameName.ToString(),
                        postData,
                        String.IsNullOrEmpty((string)headers) ? string.Empty : headers.ToString(),
                        cancel);
                    // Every subscriber receives the same args object, so each one sees the changes
                    // made by those invoked before it, and for each value the last writer wins.
                    handler(args);
                    // Every ref argument is overwritten from args after the handlers return, which
                    // lets subscribers change the URL, flags, frame, post data or headers, or
                    // cancel the navigation. If a handler throws, nothing is written back and the
                    // browser keeps its original values.
                    url = args.Url;
                    flags = args.Flags;
                    targetFrameName = args.TargetFrameName;
                    postData = args.PostData;
                    headers = args.Headers;
                    cancel = args.Cancel;
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// Subscribers can replace the proposed size. cx and cy are written back only when no
        /// handler throws.
        /// </summary>
        internal void DoClientToHostWindow(ref Int32 cx, ref Int32 cy)
        {
            ADXIEClientToHostWindow_EventHandler handler = this.clientToHostWindow;
            if (handler != null)
                try
                {
                    // Example: the browser proposes cx 800 and cy 600. A subscriber that sets Cx
                    // to 1024 makes the browser receive 1024 and 600 through the refs.
                    ADXIEClientToHostWindowEventArgs args = new ADXIEClientToHostWindowEventArgs(
                        cx,
                        cy);
                    handler(args);
                    cx = args.Cx;
                    cy = args.Cy;
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// Forwards command enable changes. Nothing is written back to the browser, so subscribers
        /// can only observe.
        /// </summary>
        internal void DoCommandStateChange(Int32 command, bool enable)
        {
            ADXIECommandStateChange_EventHandler handler = this.commandStateChange;
            if (handler != null)
                try
                {
                    // The raw command number is cast to the enum without a range check, so values
                    // outside the enum still reach subscribers unchanged.
                    handler((ADXIECommandStateChangeConstants)command, enable);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// Unlike the forwarders built on args objects, this one passes the URL to subscribers as
        /// text and never assigns the ref parameter, so the browser keeps its own URL.
        /// </summary>
        internal void DoDocumentComplete(
            object pDisp,
            ref object url)
        {
            ADXIEDocumentComplete_EventHandler handler = this.documentComplete;
            // The event is skipped entirely when the browser passes a null URL.
            if (handler != null && url != null)
                try
                {
                    handler(
                        pDisp,
                        url.ToString());
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// Carries no data in either direction. Apart from calling the subscribers, the only work
        /// here is the exception wrapping that every forwarder shares.
        /// </summary>
        internal void DoDownloadBegin()
        {
            ADXIEDownloadBegin_EventHandler handler = this.downloadBegin;
            if (handler != null)
                try
                {
                    handler();
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// Pairs with DoDownloadBegin and follows the same shape: no arguments, and nothing
        /// returned to the browser.
        /// </summary>
        internal void DoDownloadComplete()
        {
            ADXIEDownloadComplete_EventHandler handler = this.downloadComplete;
            if (handler != null)
                try
                {
                    handler();
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// bActiveDocument is passed to subscribers as received, and cancel is the only value they
        /// can change.
        /// </summary>
        internal void DoFileDownload(bool bActiveDocument, ref bool cancel)
        {
            ADXIEFileDownload_EventHandler handler = this.fileDownload;
            if (handler != null)
                try
                {
                    ADXIEFileDownloadEventArgs args = new ADXIEFileDownloadEventArgs(
                        bActiveDocument,
                        cancel);
                    handler(args);
                    // The cancel flag set by subscribers is written back to the browser.
                    cancel = args.Cancel;
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// Unlike DoDocumentComplete, this method has no null check on url. A null URL throws
        /// inside the try and is reported through DoError, and no subscriber is called.
        /// </summary>
        internal void DoNavigateComplete2(object pDisp, ref object url)
        {
            ADXIENavigateComplete2_EventHandler handler = this.navigateComplete2;
            if (handler != null)
                try
                {
                    ADXIENavigateComplete2EventArgs args = new ADXIENavigateComplete2EventArgs(
                        pDisp,
                        url.ToString());
                    handler(args);
                    // The URL is handed to subscribers as a string, and whatever they leave in
                    // args.Url replaces the browser's value.
                    url = args.Url;
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// Only cancel is written back, so changes that subscribers make to the URL, frame or
        /// status code stay in args. A null url or frame throws on ToString inside the try, and the
        /// event goes to DoError.
        /// </summary>
        internal void DoNavigateError(
            object pDisp,
            ref object url,
            ref object frame,
            ref object statusCode,
            ref bool cancel)
        {
            ADXIENavigateError_EventHandler handler = this.navigateError;
            if (handler != null)
                try
                {
                    // Convert.ToInt32 accepts any boxed numeric status code, and turns a null
                    // reference into 0.
                    ADXIENavigateErrorEventArgs args = new ADXIENavigateErrorEventArgs(
                        pDisp,
                        url.ToString(),
                        frame.ToString(),
                        Convert.ToInt32(statusCode),
                        cancel);
                    handler(args);
                    cancel = args.Cancel;
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// The incoming window object is handed to subscribers as received, with no null check
        /// before the args are built.
        /// </summary>
        internal void DoNewWindow2(
            ref object ppDisp,
            ref bool cancel)
        {
            ADXIENewWindow2_EventHandler handler = this.newWindow2;
            if (handler != null)
                try
                {
                    ADXIENewWindow2EventArgs args = new ADXIENewWindow2EventArgs(
                        ppDisp,
                        cancel);
                    handler(args);
                    // Subscribers may supply a replacement window object through PDisp and may
                    // cancel the new window. Both are written back.
                    ppDisp = args.PDisp;
                    cancel = args.Cancel;
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// dwFlags is cast to ADXIENWMF without a range check. The two URL strings go to
        /// subscribers as received and are not written back; only the window object and cancel
        /// return to the browser.
        /// </summary>
        internal void DoNewWindow3(
            ref object ppDisp,
            ref Boolean cancel,
            UInt32 dwFlags,
            String bstrUrlContext,
            String bstrUrl)
        {
            ADXIENewWindow3_EventHandler handler = this.newWindow3;
            if (handler != null)
                try
                {
                    ADXIENewWindow3EventArgs args = new ADXIENewWindow3EventArgs(
                        ppDisp,
                        cancel,
                        (ADXIENWMF)dwFlags,
                        bstrUrlContext,
                        bstrUrl);
                    handler(args);
                    ppDisp = args.PDisp;
                    cancel = args.Cancel;
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// The bool forwarders from here on pass the browser's value straight to subscribers and
        /// write nothing back. They differ only in the field they read.
        /// </summary>
        internal void DoOnFullScreen(bool fullScreen)
        {
            ADXIEOnFullScreen_EventHandler handler = this.onFullScreen;
            if (handler != null)
                try
                {
                    handler(fullScreen);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoOnMenuBar(bool menuBar)
        {
            ADXIEOnMenuBar_EventHandler handler = this.onMenuBar;
            if (handler != null)
                try
                {
                    handler(menuBar);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// Quit subscribers run first, while the sinks are still connected. RemoveEvents then runs
        /// even if a subscriber threw, because that exception is caught and reported.
        /// </summary>
        internal void DoOnQuit()
        {
            // fire event first
            if (this.onQuit != null)
                try
                {
                    // onQuit is read straight from the field, unlike the other forwarders, which
                    // copy it to a local first.
                    this.onQuit();
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }

            // Runs on every quit, after the subscribers. Afterwards every listed sink has been
            // unadvised, failures aside, and the connection point is released until InitEvents is
            // called again.
            RemoveEvents();
        }

        internal void DoOnStatusBar(bool statusBar)
        {
            ADXIEOnStatusBar_EventHandler handler = this.onStatusBar;
            if (handler != null)
                try
                {
                    handler(statusBar);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoOnTheaterMode(bool theaterMode)
        {
            ADXIEOnTheaterMode_EventHandler handler = this.onTheaterMode;
            if (handler != null)
                try
                {
                    handler(theaterMode);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoOnToolBar(bool toolBar)
        {
            ADXIEOnToolBar_EventHandler handler = this.onToolBar;
            if (handler != null)
                try
                {
                    handler(toolBar);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoOnVisible(bool visible)
        {
            ADXIEOnVisible_EventHandler handler = this.onVisible;
            if (handler != null)
                try
                {
                    handler(visible);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// The print template object is passed on as received, with no null check.
        /// DoPrintTemplateTeardown below has the same shape.
        /// </summary>
        internal void DoPrintTemplateInstantiation(object pDisp)
        {
            ADXIEPrintTemplateInstantiation_EventHandler handler = this.printTemplateInstantiation;
            if (handler != null)
                try
                {
                    handler(pDisp);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoPrintTemplateTeardown(object pDisp)
        {
            ADXIEPrintTemplateTeardown_EventHandler handler = this.printTemplateTeardown;
            if (handler != null)
                try
                {
                    handler(pDisp);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoPrivacyImpactedStateChange(bool bImpacted)
        {
            ADXIEPrivacyImpactedStateChange_EventHandler handler = this.privacyImpactedStateChange;
            if (handler != null)
                try
                {
                    handler(bImpacted);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// Both values are forwarded as received. Nothing here relates progress to progressMax or
        /// checks their range.
        /// </summary>
        internal void DoProgressChange(
            Int32 progress,
            Int32 progressMax)
        {
            ADXIEProgressChange_EventHandler handler = this.progressChange;
            if (handler != null)
                try
                {
                    handler(
                        progress,
                        progressMax);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// The property name reaches subscribers unchanged, with no null check.
        /// </summary>
        internal void DoPropertyChange(string szProperty)
        {
            ADXIEPropertyChange_EventHandler handler = this.propertyChange;
            if (handler != null)
                try
                {
                    handler(szProperty);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoSetSecureLockIcon(Int32 secureLockIcon)
        {
            ADXIESetSecureLockIcon_EventHandler handler = this.setSecureLockIcon;
            if (handler != null)
                try
                {
                    // The raw value is cast to the enum without a range check.
                    handler((ADXIESecureLockIconConstants)secureLockIcon);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// Status text is passed through unchanged, null included. DoTitleChange below has the same
        /// shape.
        /// </summary>
        internal void DoStatusTextChange(String text)
        {
            ADXIEStatusTextChange_EventHandler handler = this.statusTextChange;
            if (handler != null)
                try
                {
                    handler(text);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoTitleChange(String text)
        {
            ADXIETitleChange_EventHandler handler = this.titleChange;
            if (handler != null)
                try
                {
                    handler(text);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// UpdatePageStatus has no public event, so the browser's notification is accepted and
        /// ignored here.
        /// </summary>
        internal void DoUpdatePageStatus(
            object pDisp,
            ref object nPage,
            ref object fDone)
        {
        }

        /// <summary>
        /// isChildWindow is passed through for subscribers to inspect, but they cannot change it.
        /// </summary>
        internal void DoWindowClosing(bool isChildWindow, ref bool cancel)
        {
            ADXIEWindowClosing_EventHandler handler = this.windowClosing;
            if (handler != null)
                try
                {
                    ADXIEWindowClosingEventArgs args = new ADXIEWindowClosingEventArgs(
                        isChildWindow,
                        cancel);
                    handler(args);
                    // The cancel flag from subscribers decides whether the browser goes on closing
                    // the window.
                    cancel = args.Cancel;
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// The four window geometry forwarders that follow pass the browser's integer unchanged and
        /// return nothing. They differ only in the field they read.
        /// </summary>
        internal void DoWindowSetHeight(Int32 height)
        {
            ADXIEWindowSetHeight_EventHandler handler = this.windowSetHeight;
            if (handler != null)
                try
                {
                    handler(height);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoWindowSetLeft(Int32 left)
        {
            ADXIEWindowSetLeft_EventHandler handler = this.windowSetLeft;
            if (handler != null)
                try
                {
                    handler(left);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoWindowSetResizable(bool resizable)
        {
            ADXIEWindowSetResizable_EventHandler handler = this.windowSetResizable;
            if (handler != null)
                try
                {
                    handler(resizable);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoWindowSetTop(Int32 top)
        {
            ADXIEWindowSetTop_EventHandler handler = this.windowSetTop;
            if (handler != null)
                try
                {
                    handler(top);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        internal void DoWindowSetWidth(Int32 width)
        {
            ADXIEWindowSetWidth_EventHandler handler = this.windowSetWidth;
            if (handler != null)
                try
                {
                    handler(width);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// The status stays a plain int here. DoSetSecureLockIcon, by contrast, casts its value to
        /// an enum before calling subscribers.
        /// </summary>
        internal void DoSetPhishingFilterStatus(int phishingFilterStatus)
        {
            ADXIESetPhishingFilterStatus_EventHandler handler = this.setPhishingFilterStatus;
            if (handler != null)
                try
                {
                    handler(phishingFilterStatus);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }

        /// <summary>
        /// Both unsigned values are cast to ADXIEWindowState, so subscribers receive the valid-bits
        /// mask typed as the same flag set as the state.
        /// </summary>
        internal void DoWindowStateChanged(
            UInt32 dwWindowStateFlags,
            UInt32 dwValidFlagsMask)
        {
            ADXIEWindowStateChanged_EventHandler handler = this.windowStateChanged;
            if (handler != null)
                try
                {
                    // Every bit of the flags and the mask reaches subscribers.
                    handler(
                        (ADXIEWindowState)dwWindowStateFlags,
                        (ADXIEWindowState)dwValidFlagsMask);
                }
                catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
        }
        #endregion ADXIEUserControl event handling
        #endregion Internal Members

    /// <summary>
    /// Hidden native window built from default CreateParams with only a caption set. Its handle
    /// exists from the end of the constructor until Dispose.
    /// </summary>
    internal class InternalMessaging : NativeWindow, IDisposable
         {
             /// <summary>
             /// Set by the first Dispose call of either kind, and never cleared.
             /// </summary>
             private bool disposed = false;
             /// <summary>
             /// The control whose virtual Do methods WndProc calls. It is assigned once in the
             /// constructor and never replaced.
             /// </summary>
             private ADXIEUserControl module;
             public InternalMessaging(string caption, ADXIEUserControl module){
                 this.module = module;
                 // Only the caption is set. The other CreateParams fields keep their defaults, so
                 // the window has no parent and no style bits.
                 CreateParams cp = new CreateParams();
                 cp.Caption = caption;
                 // CreateHandle runs before the constructor returns, so the window can receive
                 // messages at once. A failure in CreateHandle throws out of the constructor.
                 this.CreateHandle(cp);
             }
             /// <summary>
             /// Suppressing finalization keeps the finalizer from running Dispose a second time.
             /// </summary>
             public void Dispose() {
                 Dispose(true);
                 GC.SuppressFinalize(this);
             }
             /// <summary>
             /// disposed is set whether or not a handle existed, so repeated calls do nothing. The
             /// finalizer's thread does not own the window: it leaves the handle.
             /// </summary>
             private void Dispose(bool disposing) {
                 if(!this.disposed) {
                     if (disposing && !this.Handle.Equals(IntPtr.Zero)) {
						 this.DestroyHandle();
					 }
                 }
                 this.disposed = true;
             }
             ~InternalMessaging() {
                 Dispose(false);
             }
             /// <summary>
             /// Shortcut dispatch happens outside the lock, while control messages above WM_USER
             /// run inside it. Codes at or below WM_USER, other than the shortcut code, go straight
             /// to default processing.
             /// </summary>
             protected override void WndProc(ref System.Windows.Forms.Message m) {
                 try {
                     // This is the shortcut message posted by ProcessKeys. Its wParam is the
                     // shortcut's position in the sorted list.
                     if(m.Msg == 256) {
                         this.module.DoShortcutAction(m.WParam.ToInt32());
                     }
                     else if(m.Msg > Win32.WM_USER) {
                         // The lock is taken on this messaging window, not on the control, so it
                         // serialises only the control messages handled here.
                         lock(this) {
                             // Cases are exact numbers. A new control message needs a case of its
                             // own; otherwise it falls through to DoOnSendMessage.
                             switch(m.Msg) {
                                 case 11778:
                                     this.module.DoIEBarActivate();
                                     break;
                                 case 11779:
                                     this.module.DoIEBarDeactivate();
                                     break;
                                 case 11780:
                                     // LParam 1 shows the bar and any other value hides it. The
                                     // bar GUID comes from the module's runtime type, so a derived
                                     // control uses its own Guid attribute rather than the one on
                                     // this base class.
                                     this.module.ShowBrowserBar(this.module.GetType().GUID, ((int) m.LParam == 1));
                                     break;
                                 case 11781:
                                     this.module.DoConnect();
                                     break;
                                 // This case is reached only when its value is above WM_USER,
                                 // because the switch sits inside that check. A value equal to
                                 // another case label here would not compile.
                                 case (int)ADXIEMsgWParam.WM_OBDELIX_MOUSE_ACTIVATE:
                                     this.module.DoMouseActivate(m.WParam.ToInt32(), m.LParam.ToInt32());
                                     break;
                                 default:
                                     // Any code above WM_USER without a case of its own is handed
                                     // on whole to DoOnSendMessage.
                                     this.module.DoOnSendMessage(m);
                                     break;
                             }
                         }
                     }
                 }
                 catch {}
                 finally {
                     // Default processing always runs, even when a handler threw and the exception
                     // was swallowed above.
                     base.WndProc(ref m);
                 }
             }
         }

        #region Connecting to native IE COM object events
        /// <summary>
        /// COM sink for the browser events. ClassInterfaceType.None exposes only the implemented
        /// event interface. Every advised sink receives every event; a sink whose delegate for that
        /// event is null ignores it. In practice each instance carries exactly one delegate.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        internal sealed class ADXIEWebBrowserEvents2_SinkHelper: ADXIEWebBrowserEvents {

            /// <summary>
            /// Each delegate slot is read by the matching interface method below, which calls it
            /// only when it is set.
            /// </summary>
            public ADXIEBeforeNavigate2EventHandler_Internal m_BeforeNavigate2Delegate;
            public ADXIEClientToHostWindowEventHandler_Internal m_ClientToHostWindowDelegate;
            public ADXIECommandStateChangeEventHandler_Internal m_CommandStateChangeDelegate;
            public ADXIEDocumentCompleteEventHandler_Internal m_DocumentCompleteDelegate;
            public ADXIEDownloadBeginEventHandler_Internal m_DownloadBeginDelegate;
            public ADXIEDownloadCompleteEventHandler_Internal m_DownloadCompleteDelegate;
            /// <summary>
            /// Cookie returned by Advise for this sink. Unadvise needs this same value.
            /// </summary>
            public int m_dwCookie;
            public ADXIEFileDownloadEventHandler_Internal m_FileDownloadDelegate;
            public ADXIENavigateComplete2EventHandler_Internal m_NavigateComplete2Delegate;
            public ADXIENavigateErrorEventHandler_Internal m_NavigateErrorDelegate;
            public ADXIENewWindow2EventHandler_Internal m_NewWindow2Delegate;
            public ADXIENewWindow3EventHandler_Internal m_NewWindow3Delegate;
            public ADXIEOnFullScreenEventHandler_Internal m_OnFullScreenDelegate;
            public ADXIEOnMenuBarEventHandler_Internal m_OnMenuBarDelegate;
            /// <summary>
            /// For the sink InitEvents creates, this slot holds DoOnQuit. Otherwise it holds a
            /// delegate added through the interface OnQuit accessor.
            /// </summary>
            public ADXIEOnQuitEventHandler_Internal m_OnQuitDelegate;
            public ADXIEOnStatusBarEventHandler_Internal m_OnStatusBarDelegate;
            public ADXIEOnTheaterModeEventHandler_Internal m_OnTheaterModeDelegate;
            public ADXIEOnToolBarEventHandler_Internal m_OnToolBarDelegate;
            public ADXIEOnVisibleEventHandler_Internal m_OnVisibleDelegate;
            public ADXIEPrintTemplateInstantiationEventHandler_Internal m_PrintTemplateInstantiationDelegate;
            public ADXIEPrintTemplateTeardownEventHandler_Internal m_PrintTemplateTeardownDelegate;
            public ADXIEPrivacyImpactedStateChangeEventHandler_Internal m_PrivacyImpactedStateChangeDelegate;
            public ADXIEProgressChangeEventHandler_Internal m_ProgressChangeDelegate;
            public ADXIEPropertyChangeEventHandler_Internal m_PropertyChangeDelegate;
            public ADXIESetSecureLockIconEventHandler_Internal m_SetSecureLockIconDelegate;
            public ADXIEStatusTextChangeEventHandler_Internal m_StatusTextChangeDelegate;
            public ADXIETitleChangeEventHandler_Internal m_TitleChangeDelegate;
            /// <summary>
            /// Filled only through the interface UpdatePageStatus accessor, because no public event
            /// attaches a delegate here.
            /// </summary>
            public ADXIEUpdatePageStatusEventHandler_Internal m_UpdatePageStatusDelegate;
            public ADXIEWindowClosingEventHandler_Internal m_WindowClosingDelegate;
            public ADXIEWindowSetHeightEventHandler_Internal m_WindowSetHeightDelegate;
            public ADXIEWindowSetLeftEventHandler_Internal m_WindowSetLeftDelegate;
            public ADXIEWindowSetResizableEventHandler_Internal m_WindowSetResizableDelegate;
            public ADXIEWindowSetTopEventHandler_Internal m_WindowSetTopDelegate;
            public ADXIEWindowSetWidthEventHandler_Internal m_WindowSetWidthDelegate;
            public ADXIESetPhishingFilterStatusEventHandler_Internal m_SetPhishingFilterStatusDelegate;
            public ADXIEWindowStateChangedEventHandler_Internal m_WindowStateChangedDelegate;

            /// <summary>
            /// Internal constructor for the ADXIEWebBrowserEvents2_SinkHelper
            /// object.
            /// </summary>
            internal ADXIEWebBrowserEvents2_SinkHelper()
            {
            }

            /// <summary>
            /// Every ref argument is passed by reference to the delegate, so the values
            /// DoBeforeNavigate2 writes back go straight to the browser.
            /// </summary>
            public void BeforeNavigate2(
                object pDisp,
                ref object url,
                ref object flags,
                ref object targetFrameName,
                ref object postData,
                ref object headers,
                ref bool cancel)
            {
                if (this.m_BeforeNavigate2Delegate != null)
                    this.m_BeforeNavigate2Delegate(
                        pDisp,
                        ref url,
                        ref flags,
                        ref targetFrameName,
                        ref postData,
                        ref headers,
                        ref cancel);
            }

            /// <summary>
            /// cx and cy travel by reference, which is how DoClientToHostWindow returns a changed
            /// size.
            /// </summary>
            public void ClientToHostWindow(
                ref Int32 cx,
                ref Int32 cy)
            {
                if (this.m_ClientToHostWindowDelegate != null)
                    this.m_ClientToHostWindowDelegate(
                        ref cx,
                        ref cy);
            }

            public void CommandStateChange(
                Int32 command,
                bool enable)
            {
                if (this.m_CommandStateChangeDelegate != null)
                    this.m_CommandStateChangeDelegate(command, enable);
            }

            /// <summary>
            /// url stays by reference here, although DoDocumentComplete never assigns it.
            /// </summary>
            public void DocumentComplete(
                object pDisp,
                ref object url)
            {
                if (this.m_DocumentCompleteDelegate != null)
                    this.m_DocumentCompleteDelegate(pDisp, ref url);
            }

            /// <summary>
            /// Events without arguments go straight to the delegate, and no value returns to the
            /// browser.
            /// </summary>
            public void DownloadBegin()
            {
                if (this.m_DownloadBeginDelegate != null)
                    this.m_DownloadBeginDelegate();
            }

            public void DownloadComplete()
            {
                if (this.m_DownloadCompleteDelegate != null)
                    this.m_DownloadCompleteDelegate();
            }

            /// <summary>
            /// cancel is passed by reference, so the value DoFileDownload copies from its args
            /// reaches the browser.
            /// </summary>
            public void FileDownload(
                bool activeDocument,
                ref bool cancel)
            {
                if (this.m_FileDownloadDelegate != null)
                    this.m_FileDownloadDelegate(activeDocument, ref cancel);
            }

            public void NavigateComplete2(
                object pDisp,
                ref object url)
            {
                if (this.m_NavigateComplete2Delegate != null)
                    this.m_NavigateComplete2Delegate(pDisp, ref url);
            }

            /// <summary>
            /// statusCode stays a boxed object passed by reference. DoNavigateError converts it
            /// with Convert.ToInt32.
            /// </summary>
            public void NavigateError(
                object pDisp,
                ref object url,
                ref object frame,
                ref object statusCode,
                ref bool cancel)
            {
                if (this.m_NavigateErrorDelegate != null)
                    this.m_NavigateErrorDelegate(
                        pDisp,
                        ref url,
                        ref frame,
                        ref statusCode,
                        ref cancel);
            }

            public void NewWindow2(
                ref object ppDisp,
                ref bool cancel)
            {
                if (this.m_NewWindow2Delegate != null)
                    this.m_NewWindow2Delegate(ref ppDisp, ref cancel);
            }

            /// <summary>
            /// The flags stay a UInt32 here, and DoNewWindow3 performs the cast to ADXIENWMF.
            /// </summary>
            public void NewWindow3(
                ref object ppDisp,
                ref bool cancel,
                UInt32 dwFlags,
                String bstrUrlContext,
                String bstrUrl)
            {
                if (this.m_NewWindow3Delegate != null)
                    this.m_NewWindow3Delegate(
                        ref ppDisp,
                        ref cancel,
                        dwFlags,
                        bstrUrlContext,
                        bstrUrl);
            }

            /// <summary>
            /// Value events like this one are one-way: the sink returns nothing and the delegate
            /// gets the flag as received.
            /// </summary>
            public void OnFullScreen(bool fullScreen)
            {
                if (this.m_OnFullScreenDelegate != null)
                    this.m_OnFullScreenDelegate(fullScreen);
            }

            public void OnMenuBar(bool menuBar)
            {
                if (this.m_OnMenuBarDelegate != null)
                    this.m_OnMenuBarDelegate(menuBar);
            }

            /// <summary>
            /// For the sink InitEvents creates, this calls DoOnQuit. DoOnQuit ends by unadvising
            /// every sink, this one included, from inside this callback.
            /// </summary>
            public void OnQuit()
            {
                if (this.m_OnQuitDelegate != null)
                    this.m_OnQuitDelegate();
            }

            public void OnStatusBar(bool statusBar)
            {
                if (this.m_OnStatusBarDelegate != null)
                    this.m_OnStatusBarDelegate(statusBar);
            }

            public void OnTheaterMode(bool theaterMode)
            {
                if (this.m_OnTheaterModeDelegate != null)
                    this.m_OnTheaterModeDelegate(theaterMode);
            }

            public void OnToolBar(bool toolBar)
            {
                if (this.m_OnToolBarDelegate != null)
                    this.m_OnToolBarDelegate(toolBar);
            }

            public void OnVisible(bool visible)
            {
                if (this.m_OnVisibleDelegate != null)
                    this.m_OnVisibleDelegate(visible);
            }

            public void PrintTemplateInstantiation(object pDisp)
            {
                if (this.m_PrintTemplateInstantiationDelegate != null)
                    this.m_PrintTemplateInstantiationDelegate(pDisp);
            }

            public void PrintTemplateTeardown(object pDisp)
            {
                if (this.m_PrintTemplateTeardownDelegate != null)
                    this.m_PrintTemplateTeardownDelegate(pDisp);
            }

            public void PrivacyImpactedStateChange(bool bImpacted)
            {
                if (this.m_PrivacyImpactedStateChangeDelegate != null)
                    this.m_PrivacyImpactedStateChangeDelegate(bImpacted);
            }

            public void ProgressChange(Int32 progress, Int32 progressMax)
            {
                if (this.m_ProgressChangeDelegate != null)
                    this.m_ProgressChangeDelegate(progress, progressMax);
            }

            public void PropertyChange(String szProperty)
            {
                if (this.m_PropertyChangeDelegate != null)
                    this.m_PropertyChangeDelegate(szProperty);
            }

            /// <summary>
            /// The raw value is forwarded, and DoSetSecureLockIcon performs the enum cast.
            /// </summary>
            public void SetSecureLockIcon(Int32 secureLockIcon)
            {
                if (this.m_SetSecureLockIconDelegate != null)
                    this.m_SetSecureLockIconDelegate(secureLockIcon);
            }

            public void StatusTextChange(String text)
            {
                if (this.m_StatusTextChangeDelegate != null)
                    this.m_StatusTextChangeDelegate(text);
            }

            public void TitleChange(String text)
            {
                if (this.m_TitleChangeDelegate != null)
                    this.m_TitleChangeDelegate(text);
            }

            /// <summary>
            /// nPage and fDone travel by reference to whatever delegate was added through the
            /// interface's UpdatePageStatus accessor.
            /// </summary>
            public void UpdatePageStatus(
                object pDisp,
                ref object nPage,
                ref object fDone)
            {
                if (this.m_UpdatePageStatusDelegate != null)
                    this.m_UpdatePageStatusDelegate(
                        pDisp,
                        ref nPage,
                        ref fDone);
            }

            /// <summary>
            /// cancel travels by reference, so the decision DoWindowClosing copies back reaches the
            /// browser.
            /// </summary>
            public void WindowClosing(
                bool isChildWindow,
                ref bool cancel)
            {
                if (this.m_WindowClosingDelegate != null)
                    this.m_WindowClosingDelegate(isChildWindow, ref cancel);
            }

            public void WindowSetHeight(Int32 height)
            {
                if (this.m_WindowSetHeightDelegate != null)
                    this.m_WindowSetHeightDelegate(height);
            }

            public void WindowSetLeft(Int32 left)
            {
                if (this.m_WindowSetLeftDelegate != null)
                    this.m_WindowSetLeftDelegate(left);
            }

            public void WindowSetResizable(bool resizable)
            {
                if (this.m_WindowSetResizableDelegate != null)
                    this.m_WindowSetResizableDelegate(resizable);
            }

            public void WindowSetTop(Int32 top)
            {
                if (this.m_WindowSetTopDelegate != null)
                    this.m_WindowSetTopDelegate(top);
            }

            public void WindowSetWidth(Int32 width)
            {
                if (this.m_WindowSetWidthDelegate != null)
                    this.m_WindowSetWidthDelegate(width);
            }

            public void SetPhishingFilterStatus(Int32 phishingFilterStatus)
            {
                if (this.m_SetPhishingFilterStatusDelegate != null)
                    this.m_SetPhishingFilterStatusDelegate(phishingFilterStatus);
            }

            /// <summary>
            /// Both unsigned values are handed on unchanged, and DoWindowStateChanged casts them.
            /// </summary>
            public void WindowStateChanged(
                UInt32 dwWindowStateFlags,
                UInt32 dwValidFlagsMask)
            {
                if (this.m_WindowStateChangedDelegate != null)
                    this.m_WindowStateChangedDelegate(
                        dwWindowStateFlags,
                        dwValidFlagsMask);
            }
        }

        /// <summary>
        /// Holds every sink created by the accessors and by InitEvents, whether advised or not. It
        /// is null at design time, and becomes null again when a remove accessor empties it.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        // Fields to save connection point and its container.
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Assigned from hostObj in InitEvents. After that, only the connection point it yields is
        /// used.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Connects to the browser's event connection point. hostObj must implement
        /// IConnectionPointContainer, otherwise the cast throws before anything is advised.
        /// </summary>
        internal void InitEvents(object hostObj)
        {
            IConnectionPoint icp = null;
            // The Guid attribute of the managed event interface is the IID requested, so it must
            // match the browser's event interface for a point to be found.
            Guid guidWBE2 = typeof(ADXIEWebBrowserEvents).GUID;

            m_ConnectionPointContainer = (IConnectionPointContainer)hostObj;

            // If the container has no point for this interface, icp stays null. No sink is
            // advised, and later subscriptions are only stored.
            m_ConnectionPointContainer.FindConnectionPoint(ref guidWBE2, out icp);

            // Storing the point here is what lets later add accessors advise new sinks at once,
            // instead of only listing them.
            m_ConnectionPoint = icp;

            if (m_ConnectionPoint != null)
            {
                // The OnQuit sink is always created here rather than through the event accessors.
                // It makes DoOnQuit run on quit even when nobody has subscribed to OnQuit.
                ADXIEOnQuitEventHandler_Internal d = new ADXIEOnQuitEventHandler_Internal(DoOnQuit);

                // Create instance of sink class and save its instance in m_aEventSinkHelpers.
                ADXIEWebBrowserEvents2_SinkHelper helper1 = new ADXIEWebBrowserEvents2_SinkHelper();
                // Each InitEvents call adds a fresh quit sink, and RemoveEvents leaves earlier
                // ones listed, so a later InitEvents call advises two quit sinks.
                helper1.m_OnQuitDelegate = d;
                // Because the quit sink is listed, RemoveEvents unadvises it along with the rest,
                // and it counts toward the list size the remove accessors check.
                m_aEventSinkHelpers.Add(helper1);

                // This advises every sink in the list, not only the OnQuit sink just added. That
                // includes sinks stored by the event add accessors before the connection point
                // existed; those accessors skipped Advise because m_ConnectionPoint was still
                // null. A do-while is safe because the Add above guarantees at least one entry.
                int iCookie = 0;
                int index = 0;
                int icount = m_aEventSinkHelpers.Count;
                do
                {
                    iCookie = 0;
                    // The cast requires every list entry to be a sink helper. Any other object
                    // would throw here and stop the loop partway.
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                    // Each sink is advised on its own, and the cookie returned is kept on the sink
                    // because Unadvise needs it.
                    m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                    sinkHelper.m_dwCookie = iCookie;
                    index++;
                }
                while (index < icount);
            }
        }

        /// <summary>
        /// Unadvises every stored sink and then releases the connection point once and forgets it.
        /// A failed Unadvise is ignored so that one stale cookie cannot keep the remaining sinks
        /// connected. The sinks stay listed, so InitEvents can advise them again.
        /// </summary>
        internal void RemoveEvents()
        {
            // Does nothing when no connection point is held, so a call after a quit, or a second
            // call, changes nothing.
            if (m_ConnectionPoint != null)
            {
                int index = 0;
                // The count is read once. The loop neither adds nor removes entries, so the count
                // stays valid for the whole pass.
                int icount = m_aEventSinkHelpers.Count;
                // An empty list skips the loop, but the connection point is still released.
                if (m_aEventSinkHelpers.Count > 0)
                {
                    do
                    {
                        try
                        {
                            ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                            // Each sink is unadvised with the cookie stored by its most recent
                            // Advise, whether that came from InitEvents or from an add accessor.
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                        catch { }
                        index++;
                    }
                    while (index < icount);
                }

                // IsComObject guards ReleaseComObject, which throws for an object that is not a
                // runtime-callable wrapper.
                if (Marshal.IsComObject(m_ConnectionPoint))
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
            }
        }

        /// <summary>
        /// All the explicit event accessors below follow this pattern. Add wraps the delegate in
        /// its own sink and advises it if already connected. Remove finds the first sink holding an
        /// equal delegate, unadvises it, and tears down the connection when it was the last one.
        /// </summary>
        event ADXIEBeforeNavigate2EventHandler_Internal ADXIEWebBrowserEvents_Event.BeforeNavigate2
        {
            add
            {
                // A null list means the subscription is silently dropped. The list is null when
                // the constructor skipped creating it, or after the last sink was removed.
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_BeforeNavigate2Delegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    // Before InitEvents has found the connection point, the sink is only stored.
                    // InitEvents advises it later together with the rest of the list.
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        // Delegate Equals compares target and method, so a newly created delegate
                        // for the same method on the same object matches the stored one. Only the
                        // first matching sink is removed, even if the same handler was added
                        // several times.
                        if (sinkHelper.m_BeforeNavigate2Delegate != null && sinkHelper.m_BeforeNavigate2Delegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // icount was read before RemoveAt, so a value of 1 means the list
                                // is now empty. In that case the connection point is released and
                                // both fields are nulled. From then on every add accessor sees a
                                // null list and drops new subscriptions without advising them.
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            // The loop must stop here. The list has already shrunk, while icount
                            // still holds the old count, so continuing would read one entry past
                            // the end.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public ClientToHostWindow event, whose first subscriber adds a sink calling
        /// DoClientToHostWindow. Each add here creates a separate sink, so adding the same delegate
        /// twice advises two sinks, and the browser then calls the delegate twice.
        /// </summary>
        event ADXIEClientToHostWindowEventHandler_Internal ADXIEWebBrowserEvents_Event.ClientToHostWindow
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_ClientToHostWindowDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_ClientToHostWindowDelegate != null && sinkHelper.m_ClientToHostWindowDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // While the quit sink that InitEvents added is still listed,
                                // removing any other sink never empties the list, so this teardown
                                // branch is not taken for it.
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public CommandStateChange event through DoCommandStateChange. The sink
        /// receives the raw command number, and the enum cast happens only in the forwarder.
        /// </summary>
        event ADXIECommandStateChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.CommandStateChange
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_CommandStateChangeDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_CommandStateChangeDelegate != null && sinkHelper.m_CommandStateChangeDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public DocumentComplete event. Its sink, like all others, stays listed even
        /// when no connection point exists, and the next InitEvents advises it.
        /// </summary>
        event ADXIEDocumentCompleteEventHandler_Internal ADXIEWebBrowserEvents_Event.DocumentComplete
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_DocumentCompleteDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_DocumentCompleteDelegate != null && sinkHelper.m_DocumentCompleteDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public DownloadBegin event through DoDownloadBegin. If Advise throws, the
        /// exception leaves this accessor after the sink is already listed, and the public add that
        /// called it does not store its subscriber.
        /// </summary>
        event ADXIEDownloadBeginEventHandler_Internal ADXIEWebBrowserEvents_Event.DownloadBegin
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_DownloadBeginDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_DownloadBeginDelegate != null && sinkHelper.m_DownloadBeginDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public DownloadComplete event through DoDownloadComplete. These accessors
        /// carry no synchronization of their own; they run under the control's lock only when
        /// reached from the synchronized public accessors.
        /// </summary>
        event ADXIEDownloadCompleteEventHandler_Internal ADXIEWebBrowserEvents_Event.DownloadComplete
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_DownloadCompleteDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_DownloadCompleteDelegate != null && sinkHelper.m_DownloadCompleteDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public FileDownload event through DoFileDownload. Remove unadvises with the
        /// cookie stored on the sink at add time or by the latest InitEvents.
        /// </summary>
        event ADXIEFileDownloadEventHandler_Internal ADXIEWebBrowserEvents_Event.FileDownload
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_FileDownloadDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_FileDownloadDelegate != null && sinkHelper.m_FileDownloadDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public NavigateComplete2 event through DoNavigateComplete2. Only the internal
        /// sink lives in the list; the public subscribers are kept in the navigateComplete2 field
        /// and are never listed.
        /// </summary>
        event ADXIENavigateComplete2EventHandler_Internal ADXIEWebBrowserEvents_Event.NavigateComplete2
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_NavigateComplete2Delegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_NavigateComplete2Delegate != null && sinkHelper.m_NavigateComplete2Delegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public NavigateError event through DoNavigateError, which converts the boxed
        /// status code that this sink passes by reference.
        /// </summary>
        event ADXIENavigateErrorEventHandler_Internal ADXIEWebBrowserEvents_Event.NavigateError
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_NavigateErrorDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_NavigateErrorDelegate != null && sinkHelper.m_NavigateErrorDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public NewWindow2 event through DoNewWindow2. The sink hands over the window
        /// object by reference, so a replacement from a subscriber can be returned.
        /// </summary>
        event ADXIENewWindow2EventHandler_Internal ADXIEWebBrowserEvents_Event.NewWindow2
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_NewWindow2Delegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_NewWindow2Delegate != null && sinkHelper.m_NewWindow2Delegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public NewWindow3 event through DoNewWindow3. NewWindow2 and NewWindow3 have
        /// separate sinks, so subscribing publicly to both attaches two independent sinks.
        /// </summary>
        event ADXIENewWindow3EventHandler_Internal ADXIEWebBrowserEvents_Event.NewWindow3
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_NewWindow3Delegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_NewWindow3Delegate != null && sinkHelper.m_NewWindow3Delegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public OnFullScreen event through DoOnFullScreen. A sink is created even when
        /// no connection point exists yet, and it waits in the list for InitEvents.
        /// </summary>
        event ADXIEOnFullScreenEventHandler_Internal ADXIEWebBrowserEvents_Event.OnFullScreen
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_OnFullScreenDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnFullScreenDelegate != null && sinkHelper.m_OnFullScreenDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public OnMenuBar event through DoOnMenuBar. The menu bar flag passes through
        /// the sink unchanged.
        /// </summary>
        event ADXIEOnMenuBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnMenuBar
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_OnMenuBarDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnMenuBarDelegate != null && sinkHelper.m_OnMenuBarDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A sink added through this accessor is separate from the OnQuit sink InitEvents creates,
        /// so both are called on quit.
        /// </summary>
        event ADXIEOnQuitEventHandler_Internal ADXIEWebBrowserEvents_Event.OnQuit
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_OnQuitDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        // A delegate for DoOnQuit on this control equals the one InitEvents
                        // stored. Removing such a delegate through this accessor therefore removes
                        // that quit sink (the first match), and quit then stops reaching DoOnQuit.
                        if (sinkHelper.m_OnQuitDelegate != null && sinkHelper.m_OnQuitDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public OnStatusBar event through DoOnStatusBar. Each add allocates a new sink
        /// object, even for a delegate that is already listed.
        /// </summary>
        event ADXIEOnStatusBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnStatusBar
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_OnStatusBarDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnStatusBarDelegate != null && sinkHelper.m_OnStatusBarDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public OnTheaterMode event through DoOnTheaterMode. A sink's position in the
        /// list means nothing beyond the order of adds, since each removal shifts later entries
        /// down.
        /// </summary>
        event ADXIEOnTheaterModeEventHandler_Internal ADXIEWebBrowserEvents_Event.OnTheaterMode
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_OnTheaterModeDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnTheaterModeDelegate != null && sinkHelper.m_OnTheaterModeDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public OnToolBar event through DoOnToolBar. A remove that finds no matching
        /// sink changes nothing and does not touch the connection point.
        /// </summary>
        event ADXIEOnToolBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnToolBar
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_OnToolBarDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnToolBarDelegate != null && sinkHelper.m_OnToolBarDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public OnVisible event through DoOnVisible. When the list is null, remove
        /// returns at once, just as add does.
        /// </summary>
        event ADXIEOnVisibleEventHandler_Internal ADXIEWebBrowserEvents_Event.OnVisible
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_OnVisibleDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnVisibleDelegate != null && sinkHelper.m_OnVisibleDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public PrintTemplateInstantiation event through DoPrintTemplateInstantiation.
        /// The template object passes through the sink without conversion.
        /// </summary>
        event ADXIEPrintTemplateInstantiationEventHandler_Internal ADXIEWebBrowserEvents_Event.PrintTemplateInstantiation
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_PrintTemplateInstantiationDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_PrintTemplateInstantiationDelegate != null && sinkHelper.m_PrintTemplateInstantiationDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public PrintTemplateTeardown event through DoPrintTemplateTeardown, the
        /// counterpart of the instantiation sink above.
        /// </summary>
        event ADXIEPrintTemplateTeardownEventHandler_Internal ADXIEWebBrowserEvents_Event.PrintTemplateTeardown
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_PrintTemplateTeardownDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_PrintTemplateTeardownDelegate != null && sinkHelper.m_PrintTemplateTeardownDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public PrivacyImpactedStateChange event through DoPrivacyImpactedStateChange.
        /// The Unadvise in remove is not wrapped in a try, so a failing Unadvise propagates out
        /// after the sink has already left the list.
        /// </summary>
        event ADXIEPrivacyImpactedStateChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.PrivacyImpactedStateChange
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_PrivacyImpactedStateChangeDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_PrivacyImpactedStateChangeDelegate != null && sinkHelper.m_PrivacyImpactedStateChangeDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public ProgressChange event through DoProgressChange. Both progress integers
        /// pass through the sink and the forwarder unchanged.
        /// </summary>
        event ADXIEProgressChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.ProgressChange
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_ProgressChangeDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_ProgressChangeDelegate != null && sinkHelper.m_ProgressChangeDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public PropertyChange event through DoPropertyChange, passing the property
        /// name string on unchanged.
        /// </summary>
        event ADXIEPropertyChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.PropertyChange
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_PropertyChangeDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_PropertyChangeDelegate != null && sinkHelper.m_PropertyChangeDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public SetSecureLockIcon event through DoSetSecureLockIcon. When no
        /// connection point is held, remove only takes the sink out of the list; it never tries
        /// Unadvise or the teardown.
        /// </summary>
        event ADXIESetSecureLockIconEventHandler_Internal ADXIEWebBrowserEvents_Event.SetSecureLockIcon
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_SetSecureLockIconDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_SetSecureLockIconDelegate != null && sinkHelper.m_SetSecureLockIconDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public StatusTextChange event through DoStatusTextChange. Add does not check
        /// value for null, so a null delegate is wrapped in a sink that ignores every event.
        /// </summary>
        event ADXIEStatusTextChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.StatusTextChange
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_StatusTextChangeDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_StatusTextChangeDelegate != null && sinkHelper.m_StatusTextChangeDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public TitleChange event through DoTitleChange. Remove skips sinks whose slot
        /// for this event is null, so sinks for other events are never matched here.
        /// </summary>
        event ADXIETitleChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.TitleChange
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_TitleChangeDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_TitleChangeDelegate != null && sinkHelper.m_TitleChangeDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The public events below have no UpdatePageStatus counterpart, so sinks appear here only
        /// for delegates added through the interface itself.
        /// </summary>
        event ADXIEUpdatePageStatusEventHandler_Internal ADXIEWebBrowserEvents_Event.UpdatePageStatus
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_UpdatePageStatusDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_UpdatePageStatusDelegate != null && sinkHelper.m_UpdatePageStatusDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public WindowClosing event through DoWindowClosing. cancel travels through
        /// the sink by reference.
        /// </summary>
        event ADXIEWindowClosingEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowClosing
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_WindowClosingDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_WindowClosingDelegate != null && sinkHelper.m_WindowClosingDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public WindowSetHeight event through DoWindowSetHeight. This is one of four
        /// geometry sinks whose accessors differ only in the delegate slot they fill.
        /// </summary>
        event ADXIEWindowSetHeightEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetHeight
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_WindowSetHeightDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_WindowSetHeightDelegate != null && sinkHelper.m_WindowSetHeightDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public WindowSetLeft event through DoWindowSetLeft. The left coordinate
        /// passes through the sink unchanged as an Int32.
        /// </summary>
        event ADXIEWindowSetLeftEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetLeft
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_WindowSetLeftDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_WindowSetLeftDelegate != null && sinkHelper.m_WindowSetLeftDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public WindowSetResizable event through DoWindowSetResizable. The flag passes
        /// through unchanged.
        /// </summary>
        event ADXIEWindowSetResizableEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetResizable
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_WindowSetResizableDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_WindowSetResizableDelegate != null && sinkHelper.m_WindowSetResizableDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public WindowSetTop event through DoWindowSetTop. The top coordinate passes
        /// through the sink unchanged.
        /// </summary>
        event ADXIEWindowSetTopEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetTop
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_WindowSetTopDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_WindowSetTopDelegate != null && sinkHelper.m_WindowSetTopDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public WindowSetWidth event through DoWindowSetWidth. The width passes
        /// through the sink unchanged.
        /// </summary>
        event ADXIEWindowSetWidthEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetWidth
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_WindowSetWidthDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_WindowSetWidthDelegate != null && sinkHelper.m_WindowSetWidthDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public SetPhishingFilterStatus event through DoSetPhishingFilterStatus. The
        /// status stays an int all the way to subscribers.
        /// </summary>
        event ADXIESetPhishingFilterStatusEventHandler_Internal ADXIEWebBrowserEvents_Event.SetPhishingFilterStatus
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_SetPhishingFilterStatusDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_SetPhishingFilterStatusDelegate != null && sinkHelper.m_SetPhishingFilterStatusDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serves the public WindowStateChanged event through DoWindowStateChanged. The sink passes
        /// both unsigned values, and the forwarder casts them.
        /// </summary>
        event ADXIEWindowStateChangedEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowStateChanged
        {
            add
            {
                if (m_aEventSinkHelpers != null)
                {
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
                    sinkHelper.m_WindowStateChangedDelegate = value;
                    m_aEventSinkHelpers.Add(sinkHelper);
                    if (m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        m_ConnectionPoint.Advise(sinkHelper, out iCookie);
                        sinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (m_aEventSinkHelpers != null)
                {
                    int icount = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < icount; index++)
                    {
                        ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[index];
                        if (sinkHelper.m_WindowStateChangedDelegate != null && sinkHelper.m_WindowStateChangedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            if (m_ConnectionPoint != null)
                            {
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (icount == 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }
        #endregion Connecting to native IE COM object events

    #region public event

    #region Microsoft COM Events
    /// <summary>
    /// Fires before a navigation occurs in the given object (on either a window or frameset element).
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires before a navigation occurs in the given object (on either a window or frameset element).")]
    public event ADXIEBeforeNavigate2_EventHandler BeforeNavigate2
    {
        // MethodImplOptions.Synchronized on an instance accessor locks on this, the same monitor
        // NativeWindowHandle takes with lock(this). The first add also creates the one internal
        // sink that calls DoBeforeNavigate2, and removing the last handler removes it, so each
        // handler runs once per event however many subscribe.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.beforeNavigate2Handlers == null)
                ((ADXIEWebBrowserEvents_Event)this).BeforeNavigate2 += new ADXIEBeforeNavigate2EventHandler_Internal(this.DoBeforeNavigate2);
            this.beforeNavigate2Handlers+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.beforeNavigate2Handlers-=value;
            if (this.beforeNavigate2Handlers == null)
                ((ADXIEWebBrowserEvents_Event)this).BeforeNavigate2 -= new ADXIEBeforeNavigate2EventHandler_Internal(this.DoBeforeNavigate2);
        }
    }

    /// <summary>
    /// Fires to request that the client window size be converted to the host window size.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires to request that the client window size be converted to the host window size.")]
    public event ADXIEClientToHostWindow_EventHandler ClientToHostWindow
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // The interface add runs before the field is set. If Advise throws, this subscriber is
            // not stored, and the next add creates another sink and tries again, while the first
            // sink stays listed.
            if (this.clientToHostWindow == null)
                ((ADXIEWebBrowserEvents_Event)this).ClientToHostWindow += new ADXIEClientToHostWindowEventHandler_Internal(this.DoClientToHostWindow);
            this.clientToHostWindow+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            // Removing a handler that was never added leaves the field as it was. If the field is
            // null afterwards, the interface remove still runs and finds no sink when none was
            // attached.
            this.clientToHostWindow-=value;
            if (this.clientToHostWindow == null)
                ((ADXIEWebBrowserEvents_Event)this).ClientToHostWindow -= new ADXIEClientToHostWindowEventHandler_Internal(this.DoClientToHostWindow);
        }
    }

    /// <summary>
    /// Fires when the enabled state of a command changes.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the enabled state of a command changes.")]
    public event ADXIECommandStateChange_EventHandler CommandStateChange
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // At design time the interface add drops the sink, yet the field below still stores
            // the subscriber, so the subscriber is kept but never called.
            if (this.commandStateChange == null)
                ((ADXIEWebBrowserEvents_Event)this).CommandStateChange += new ADXIECommandStateChangeEventHandler_Internal(this.DoCommandStateChange);
            this.commandStateChange+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.commandStateChange-=value;
            if (this.commandStateChange == null)
                ((ADXIEWebBrowserEvents_Event)this).CommandStateChange -= new ADXIECommandStateChangeEventHandler_Internal(this.DoCommandStateChange);
        }
    }

    /// <summary>
    /// Fires when a document has been completely loaded and initialized.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when a document has been completely loaded and initialized.")]
    public event ADXIEDocumentComplete_EventHandler DocumentComplete
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // DocumentComplete subscribers are called from DoDocumentComplete only for events
            // whose URL is not null.
            if (this.documentComplete == null)
                ((ADXIEWebBrowserEvents_Event)this).DocumentComplete += new ADXIEDocumentCompleteEventHandler_Internal(this.DoDocumentComplete);
            this.documentComplete+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.documentComplete-=value;
            if (this.documentComplete == null)
                ((ADXIEWebBrowserEvents_Event)this).DocumentComplete -= new ADXIEDocumentCompleteEventHandler_Internal(this.DoDocumentComplete);
        }
    }

    /// <summary>
    /// Fires when a navigation operation begins.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when a navigation operation begins.")]
    public event ADXIEDownloadBegin_EventHandler DownloadBegin
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // The interface add creates the sink only on the change from no subscribers to one, so
            // any number of DownloadBegin subscribers share one browser connection.
            if (this.downloadBegin == null)
                ((ADXIEWebBrowserEvents_Event)this).DownloadBegin += new ADXIEDownloadBeginEventHandler_Internal(this.DoDownloadBegin);
            this.downloadBegin+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.downloadBegin-=value;
            if (this.downloadBegin == null)
                ((ADXIEWebBrowserEvents_Event)this).DownloadBegin -= new ADXIEDownloadBeginEventHandler_Internal(this.DoDownloadBegin);
        }
    }

    /// <summary>
    /// Fires when a navigation operation finishes, is halted, or fails.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when a navigation operation finishes, is halted, or fails.")]
    public event ADXIEDownloadComplete_EventHandler DownloadComplete
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // After a quit, RemoveEvents has unadvised this sink but left it listed, while the
            // field still holds subscribers. A later InitEvents advises it again without any add
            // running here.
            if (this.downloadComplete == null)
                ((ADXIEWebBrowserEvents_Event)this).DownloadComplete += new ADXIEDownloadCompleteEventHandler_Internal(this.DoDownloadComplete);
            this.downloadComplete+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.downloadComplete-=value;
            if (this.downloadComplete == null)
                ((ADXIEWebBrowserEvents_Event)this).DownloadComplete -= new ADXIEDownloadCompleteEventHandler_Internal(this.DoDownloadComplete);
        }
    }

    /// <summary>
    /// Fires to indicate that a file download is about to occur. If a file download dialog box can be displayed, this event fires prior to the appearance of the dialog box.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires to indicate that a file download is about to occur. If a file download dialog box can be displayed, this event fires prior to the appearance of the dialog box.")]
    public event ADXIEFileDownload_EventHandler FileDownload
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // FileDownload subscribers share one args object in DoFileDownload, so a cancel set by
            // an earlier subscriber is visible to the later ones.
            if (this.fileDownload == null)
                ((ADXIEWebBrowserEvents_Event)this).FileDownload += new ADXIEFileDownloadEventHandler_Internal(this.DoFileDownload);
            this.fileDownload+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.fileDownload-=value;
            if (this.fileDownload == null)
                ((ADXIEWebBrowserEvents_Event)this).FileDownload -= new ADXIEFileDownloadEventHandler_Internal(this.DoFileDownload);
        }
    }

    /// <summary>
    /// Fires after a navigation to a link is completed on a window element or a frameSet element.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires after a navigation to a link is completed on a window element or a frameSet element.")]
    public event ADXIENavigateComplete2_EventHandler NavigateComplete2
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // If an earlier teardown nulled the sink list, this add stores the subscriber but no
            // sink, and NavigateComplete2 is not forwarded to it.
            if (this.navigateComplete2 == null)
                ((ADXIEWebBrowserEvents_Event)this).NavigateComplete2 += new ADXIENavigateComplete2EventHandler_Internal(this.DoNavigateComplete2);
            this.navigateComplete2+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.navigateComplete2-=value;
            if (this.navigateComplete2 == null)
                ((ADXIEWebBrowserEvents_Event)this).NavigateComplete2 -= new ADXIENavigateComplete2EventHandler_Internal(this.DoNavigateComplete2);
        }
    }

    /// <summary>
    /// Fires when an error occurs during navigation.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when an error occurs during navigation.")]
    public event ADXIENavigateError_EventHandler NavigateError
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // NavigateError subscribers receive the status code already converted to int by
            // DoNavigateError.
            if (this.navigateError == null)
                ((ADXIEWebBrowserEvents_Event)this).NavigateError += new ADXIENavigateErrorEventHandler_Internal(this.DoNavigateError);
            this.navigateError+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.navigateError-=value;
            if (this.navigateError == null)
                ((ADXIEWebBrowserEvents_Event)this).NavigateError -= new ADXIENavigateErrorEventHandler_Internal(this.DoNavigateError);
        }
    }

    /// <summary>
    /// Fires when a new window is to be created.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when a new window is to be created.")]
    public event ADXIENewWindow2_EventHandler NewWindow2
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // NewWindow2 subscribers may replace the window object through the args. DoNewWindow2
            // writes it back only if no subscriber throws.
            if (this.newWindow2 == null)
                ((ADXIEWebBrowserEvents_Event)this).NewWindow2 += new ADXIENewWindow2EventHandler_Internal(this.DoNewWindow2);
            this.newWindow2+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.newWindow2-=value;
            if (this.newWindow2 == null)
                ((ADXIEWebBrowserEvents_Event)this).NewWindow2 -= new ADXIENewWindow2EventHandler_Internal(this.DoNewWindow2);
        }
    }

    /// <summary>
    /// NewWindow3 follows the same pairing: one public handler and one internal sink per add, and
    /// one of each removed per remove.
    /// </summary>
    [Category("ObroVik IE Application")]
    public event ADXIENewWindow3_EventHandler NewWindow3
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.newWindow3 == null)
                ((ADXIEWebBrowserEvents_Event)this).NewWindow3 += new ADXIENewWindow3EventHandler_Internal(this.DoNewWindow3);
            this.newWindow3+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.newWindow3-=value;
            if (this.newWindow3 == null)
                ((ADXIEWebBrowserEvents_Event)this).NewWindow3 -= new ADXIENewWindow3EventHandler_Internal(this.DoNewWindow3);
        }
    }

    /// <summary>
    /// Fires when the FullScreen property is changed.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the FullScreen property is changed.")]
    public event ADXIEOnFullScreen_EventHandler OnFullScreen
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // OnFullScreen and the other bool events use the same pairing; only the field and the
            // Do method differ.
            if (this.onFullScreen == null)
                ((ADXIEWebBrowserEvents_Event)this).OnFullScreen += new ADXIEOnFullScreenEventHandler_Internal(this.DoOnFullScreen);
            this.onFullScreen+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.onFullScreen-=value;
            if (this.onFullScreen == null)
                ((ADXIEWebBrowserEvents_Event)this).OnFullScreen -= new ADXIEOnFullScreenEventHandler_Internal(this.DoOnFullScreen);
        }
    }

    /// <summary>
    /// Fires when the MenuBar property is changed.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the MenuBar property is changed.")]
    public event ADXIEOnMenuBar_EventHandler OnMenuBar
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // If a handler added here throws, DoOnMenuBar reports it through DoError, and the
            // subscribers after it in the multicast list are not called for that event.
            if (this.onMenuBar == null)
                ((ADXIEWebBrowserEvents_Event)this).OnMenuBar += new ADXIEOnMenuBarEventHandler_Internal(this.DoOnMenuBar);
            this.onMenuBar+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.onMenuBar-=value;
            if (this.onMenuBar == null)
                ((ADXIEWebBrowserEvents_Event)this).OnMenuBar -= new ADXIEOnMenuBarEventHandler_Internal(this.DoOnMenuBar);
        }
    }

    /// <summary>
    /// Fires before the Microsoft Internet Explorer application quits.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires before the Microsoft Internet Explorer application quits.")]
    public event ADXIEOnQuit_EventHandler OnQuit
    {
        // OnQuit is the only public event that touches just the field. Its browser sink is created
        // once in InitEvents and points at DoOnQuit, so no sink is added or removed per subscriber
        // here.
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.onQuit += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            // Removing the last subscriber leaves the quit sink connected, so DoOnQuit still runs
            // on quit and still calls RemoveEvents.
            this.onQuit -= value;
        }
    }

    /// <summary>
    /// Fires when the StatusBar property is changed.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the StatusBar property is changed.")]
    public event ADXIEOnStatusBar_EventHandler OnStatusBar
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // The cast is needed because the interface events are implemented explicitly and
            // cannot be named directly on this.
            if (this.onStatusBar == null)
                ((ADXIEWebBrowserEvents_Event)this).OnStatusBar += new ADXIEOnStatusBarEventHandler_Internal(this.DoOnStatusBar);
            this.onStatusBar+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.onStatusBar-=value;
            if (this.onStatusBar == null)
                ((ADXIEWebBrowserEvents_Event)this).OnStatusBar -= new ADXIEOnStatusBarEventHandler_Internal(this.DoOnStatusBar);
        }
    }

    /// <summary>
    /// Fires when the TheaterMode property is changed.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the TheaterMode property is changed.")]
    public event ADXIEOnTheaterMode_EventHandler OnTheaterMode
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.onTheaterMode == null)
                ((ADXIEWebBrowserEvents_Event)this).OnTheaterMode += new ADXIEOnTheaterModeEventHandler_Internal(this.DoOnTheaterMode);
            this.onTheaterMode+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.onTheaterMode-=value;
            if (this.onTheaterMode == null)
                ((ADXIEWebBrowserEvents_Event)this).OnTheaterMode -= new ADXIEOnTheaterModeEventHandler_Internal(this.DoOnTheaterMode);
        }
    }

    /// <summary>
    /// Fires when the ToolBar property is changed.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the ToolBar property is changed.")]
    public event ADXIEOnToolBar_EventHandler OnToolBar
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // The sink is attached only while the field holds at least one subscriber; the field's
            // null state and the sink's presence change together.
            if (this.onToolBar == null)
                ((ADXIEWebBrowserEvents_Event)this).OnToolBar += new ADXIEOnToolBarEventHandler_Internal(this.DoOnToolBar);
            this.onToolBar+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.onToolBar-=value;
            if (this.onToolBar == null)
                ((ADXIEWebBrowserEvents_Event)this).OnToolBar -= new ADXIEOnToolBarEventHandler_Internal(this.DoOnToolBar);
        }
    }

    /// <summary>
    /// Fires when the Visible property is changed.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the Visible property is changed.")]
    public event ADXIEOnVisible_EventHandler OnVisible
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.onVisible == null)
                ((ADXIEWebBrowserEvents_Event)this).OnVisible += new ADXIEOnVisibleEventHandler_Internal(this.DoOnVisible);
            this.onVisible+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.onVisible-=value;
            if (this.onVisible == null)
                ((ADXIEWebBrowserEvents_Event)this).OnVisible -= new ADXIEOnVisibleEventHandler_Internal(this.DoOnVisible);
        }
    }

    /// <summary>
    /// Fires when a print template is instantiated.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when a print template is instantiated.")]
    public event ADXIEPrintTemplateInstantiation_EventHandler PrintTemplateInstantiation
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // Print template subscribers receive whatever object the browser supplied, without
            // conversion.
            if (this.printTemplateInstantiation == null)
                ((ADXIEWebBrowserEvents_Event)this).PrintTemplateInstantiation += new ADXIEPrintTemplateInstantiationEventHandler_Internal(this.DoPrintTemplateInstantiation);
            this.printTemplateInstantiation+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.printTemplateInstantiation-=value;
            if (this.printTemplateInstantiation == null)
                ((ADXIEWebBrowserEvents_Event)this).PrintTemplateInstantiation -= new ADXIEPrintTemplateInstantiationEventHandler_Internal(this.DoPrintTemplateInstantiation);
        }
    }

    /// <summary>
    /// Fires when a print template is destroyed.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when a print template is destroyed.")]
    public event ADXIEPrintTemplateTeardown_EventHandler PrintTemplateTeardown
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.printTemplateTeardown == null)
                ((ADXIEWebBrowserEvents_Event)this).PrintTemplateTeardown += new ADXIEPrintTemplateTeardownEventHandler_Internal(this.DoPrintTemplateTeardown);
            this.printTemplateTeardown+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.printTemplateTeardown-=value;
            if (this.printTemplateTeardown == null)
                ((ADXIEWebBrowserEvents_Event)this).PrintTemplateTeardown -= new ADXIEPrintTemplateTeardownEventHandler_Internal(this.DoPrintTemplateTeardown);
        }
    }

    /// <summary>
    /// Fired when an event occurs that impacts privacy, or when a user navigates away from a URL that has impacted privacy.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fired when an event occurs that impacts privacy, or when a user navigates away from a URL that has impacted privacy.")]
    public event ADXIEPrivacyImpactedStateChange_EventHandler PrivacyImpactedStateChange
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.privacyImpactedStateChange == null)
                ((ADXIEWebBrowserEvents_Event)this).PrivacyImpactedStateChange += new ADXIEPrivacyImpactedStateChangeEventHandler_Internal(this.DoPrivacyImpactedStateChange);
            this.privacyImpactedStateChange+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.privacyImpactedStateChange-=value;
            if (this.privacyImpactedStateChange == null)
                ((ADXIEWebBrowserEvents_Event)this).PrivacyImpactedStateChange -= new ADXIEPrivacyImpactedStateChangeEventHandler_Internal(this.DoPrivacyImpactedStateChange);
        }
    }

    /// <summary>
    /// Fires when the progress of a download operation is updated on the object.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the progress of a download operation is updated on the object.")]
    public event ADXIEProgressChange_EventHandler ProgressChange
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // Each event costs one sink call and one multicast call, however many ProgressChange
            // subscribers there are.
            if (this.progressChange == null)
                ((ADXIEWebBrowserEvents_Event)this).ProgressChange += new ADXIEProgressChangeEventHandler_Internal(this.DoProgressChange);
            this.progressChange+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.progressChange-=value;
            if (this.progressChange == null)
                ((ADXIEWebBrowserEvents_Event)this).ProgressChange -= new ADXIEProgressChangeEventHandler_Internal(this.DoProgressChange);
        }
    }

    /// <summary>
    /// Fires when the PutProperty method of the object changes the value of a property.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the PutProperty method of the object changes the value of a property.")]
    public event ADXIEPropertyChange_EventHandler PropertyChange
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.propertyChange == null)
                ((ADXIEWebBrowserEvents_Event)this).PropertyChange += new ADXIEPropertyChangeEventHandler_Internal(this.DoPropertyChange);
            this.propertyChange+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.propertyChange-=value;
            if (this.propertyChange == null)
                ((ADXIEWebBrowserEvents_Event)this).PropertyChange -= new ADXIEPropertyChangeEventHandler_Internal(this.DoPropertyChange);
        }
    }

    /// <summary>
    /// Fires when there is a change in encryption level.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when there is a change in encryption level.")]
    public event ADXIESetSecureLockIcon_EventHandler SetSecureLockIcon
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // SetSecureLockIcon subscribers receive the raw value cast to
            // ADXIESecureLockIconConstants by DoSetSecureLockIcon, including values the enum does
            // not name.
            if (this.setSecureLockIcon == null)
                ((ADXIEWebBrowserEvents_Event)this).SetSecureLockIcon += new ADXIESetSecureLockIconEventHandler_Internal(this.DoSetSecureLockIcon);
            this.setSecureLockIcon+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.setSecureLockIcon-=value;
            if (this.setSecureLockIcon == null)
                ((ADXIEWebBrowserEvents_Event)this).SetSecureLockIcon -= new ADXIESetSecureLockIconEventHandler_Internal(this.DoSetSecureLockIcon);
        }
    }

    /// <summary>
    /// Fires when the status bar text of the object has changed.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the status bar text of the object has changed.")]
    public event ADXIEStatusTextChange_EventHandler StatusTextChange
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.statusTextChange == null)
                ((ADXIEWebBrowserEvents_Event)this).StatusTextChange += new ADXIEStatusTextChangeEventHandler_Internal(this.DoStatusTextChange);
            this.statusTextChange+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.statusTextChange-=value;
            if (this.statusTextChange == null)
                ((ADXIEWebBrowserEvents_Event)this).StatusTextChange -= new ADXIEStatusTextChangeEventHandler_Internal(this.DoStatusTextChange);
        }
    }

    /// <summary>
    /// Fires when the title of a document in the object becomes available or changes.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the title of a document in the object becomes available or changes.")]
    public event ADXIETitleChange_EventHandler TitleChange
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.titleChange == null)
                ((ADXIEWebBrowserEvents_Event)this).TitleChange += new ADXIETitleChangeEventHandler_Internal(this.DoTitleChange);
            this.titleChange+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.titleChange-=value;
            if (this.titleChange == null)
                ((ADXIEWebBrowserEvents_Event)this).TitleChange -= new ADXIETitleChangeEventHandler_Internal(this.DoTitleChange);
        }
    }

    /// <summary>
    /// Fires when the window of the object is about to be closed by script.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the window of the object is about to be closed by script.")]
    public event ADXIEWindowClosing_EventHandler WindowClosing
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // WindowClosing subscribers decide cancel through the args. The value left when all of
            // them have run is what the browser receives.
            if (this.windowClosing == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowClosing += new ADXIEWindowClosingEventHandler_Internal(this.DoWindowClosing);
            this.windowClosing+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.windowClosing-=value;
            if (this.windowClosing == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowClosing -= new ADXIEWindowClosingEventHandler_Internal(this.DoWindowClosing);
        }
    }

    /// <summary>
    /// Fires when the object changes its height.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the object changes its height.")]
    public event ADXIEWindowSetHeight_EventHandler WindowSetHeight
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // Each of the four geometry events gets its own sink, so subscribing to all four
            // attaches four sinks.
            if (this.windowSetHeight == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowSetHeight += new ADXIEWindowSetHeightEventHandler_Internal(this.DoWindowSetHeight);
            this.windowSetHeight+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.windowSetHeight-=value;
            if (this.windowSetHeight == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowSetHeight -= new ADXIEWindowSetHeightEventHandler_Internal(this.DoWindowSetHeight);
        }
    }

    /// <summary>
    /// Fires when the object changes its left position.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the object changes its left position.")]
    public event ADXIEWindowSetLeft_EventHandler WindowSetLeft
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.windowSetLeft == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowSetLeft += new ADXIEWindowSetLeftEventHandler_Internal(this.DoWindowSetLeft);
            this.windowSetLeft+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.windowSetLeft-=value;
            if (this.windowSetLeft == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowSetLeft -= new ADXIEWindowSetLeftEventHandler_Internal(this.DoWindowSetLeft);
        }
    }

    /// <summary>
    /// Fires to indicate whether the host window should allow resizing of the object.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires to indicate whether the host window should allow resizing of the object.")]
    public event ADXIEWindowSetResizable_EventHandler WindowSetResizable
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.windowSetResizable == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowSetResizable += new ADXIEWindowSetResizableEventHandler_Internal(this.DoWindowSetResizable);
            this.windowSetResizable+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.windowSetResizable-=value;
            if (this.windowSetResizable == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowSetResizable -= new ADXIEWindowSetResizableEventHandler_Internal(this.DoWindowSetResizable);
        }
    }

    /// <summary>
    /// Fires when the object changes its top position.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the object changes its top position.")]
    public event ADXIEWindowSetTop_EventHandler WindowSetTop
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.windowSetTop == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowSetTop += new ADXIEWindowSetTopEventHandler_Internal(this.DoWindowSetTop);
            this.windowSetTop+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.windowSetTop-=value;
            if (this.windowSetTop == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowSetTop -= new ADXIEWindowSetTopEventHandler_Internal(this.DoWindowSetTop);
        }
    }

    /// <summary>
    /// Fires when the object changes its width.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the object changes its width.")]
    public event ADXIEWindowSetWidth_EventHandler WindowSetWidth
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            if (this.windowSetWidth == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowSetWidth += new ADXIEWindowSetWidthEventHandler_Internal(this.DoWindowSetWidth);
            this.windowSetWidth+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.windowSetWidth-=value;
            if (this.windowSetWidth == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowSetWidth -= new ADXIEWindowSetWidthEventHandler_Internal(this.DoWindowSetWidth);
        }
    }

    /// <summary>
    /// Fires to indicate the progress and status of Microsoft Phishing Filter analysis of the current webpage.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires to indicate the progress and status of Microsoft Phishing Filter analysis of the current webpage.")]
    public event ADXIESetPhishingFilterStatus_EventHandler SetPhishingFilterStatus
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // The phishing filter status is forwarded as a plain int, with no enum cast at any
            // step.
            if (this.setPhishingFilterStatus == null)
                ((ADXIEWebBrowserEvents_Event)this).SetPhishingFilterStatus += new ADXIESetPhishingFilterStatusEventHandler_Internal(this.DoSetPhishingFilterStatus);
            this.setPhishingFilterStatus+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.setPhishingFilterStatus-=value;
            if (this.setPhishingFilterStatus == null)
                ((ADXIEWebBrowserEvents_Event)this).SetPhishingFilterStatus -= new ADXIESetPhishingFilterStatusEventHandler_Internal(this.DoSetPhishingFilterStatus);
        }
    }

    /// <summary>
    /// Fires when the visibility state of a content window, such as the browser window or a tab, changes.
    /// </summary>
    [Category("ObroVik IE Application")]
    [Description(" Fires when the visibility state of a content window, such as the browser window or a tab, changes.")]
    public event ADXIEWindowStateChanged_EventHandler WindowStateChanged
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            // Removing the last subscriber detaches the sink. A later add attaches a new one,
            // provided the sink list still exists.
            if (this.windowStateChanged == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowStateChanged += new ADXIEWindowStateChangedEventHandler_Internal(this.DoWindowStateChanged);
            this.windowStateChanged+=value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.windowStateChanged-=value;
            if (this.windowStateChanged == null)
                ((ADXIEWebBrowserEvents_Event)this).WindowStateChanged -= new ADXIEWindowStateChangedEventHandler_Internal(this.DoWindowStateChanged);
        }
    }
    #endregion Microsoft COM Events

    #endregion public event
    }
}
