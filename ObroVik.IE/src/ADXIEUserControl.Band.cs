using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.IE
{
    /// <summary>
    /// What the toolbar and the Explorer bar share as bands of the browser: their site, the
    /// browser events, the message window, the keyboard shortcuts and the band interfaces.
    /// </summary>
    public partial class ADXIEUserControl
    {
        private const uint DBIM_MINSIZE = 0x1, DBIM_MAXSIZE = 0x2, DBIM_INTEGRAL = 0x4, DBIM_ACTUAL = 0x8, DBIM_TITLE = 0x10, DBIM_MODEFLAGS = 0x20;
        /// <summary>
        /// The service that gives the browser (SID_SWebBrowserApp), and the browser interface
        /// asked of it (IWebBrowser2).
        /// </summary>
        private static Guid SID_SWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
        private static Guid IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E");

        private object bandSite;

        /// <summary>
        /// Raised once the band is sited and has its window, with the thread it runs on.
        /// </summary>
        public event ADXIEConnect_EventHandler OnConnect;

        [Browsable(false)]
        public object IEObj
        {
            get { return this.ieObj; }
        }

        /// <summary>
        /// The document the browser shows now, read from it each time.
        /// </summary>
        [Browsable(false)]
        public object HTMLDocumentObj
        {
            get { return this.ieObj == null ? null : this.ieObj.GetType().InvokeMember("Document", BindingFlags.GetProperty, null, this.ieObj, null); }
        }

        public virtual IContainer GetContainer()
        {
            return this.Container;
        }

        #region IObjectWithSite

        public int SetSite(object pUnkSite)
        {
            if (this.bandSite != null)
                DisconnectBand();
            if (pUnkSite != null)
                ConnectBand(pUnkSite);
            return 0;
        }

        public int GetSite(ref Guid riid, out IntPtr ppvSite)
        {
            return Globals.QuerySite(this.bandSite, ref riid, out ppvSite);
        }

        /// <summary>
        /// Gets the browser from the site and connects to its events, becomes a child of the
        /// site's window, creates the message window, installs the shortcut hook, links the
        /// module's item for this band, and posts the connect message, so that OnConnect comes
        /// once the band's window exists.
        /// </summary>
        private void ConnectBand(object site)
        {
            this.bandSite = site;
            object browser;
            ((IOleServiceProvider)site).QueryService(ref SID_SWebBrowserApp, ref IID_IWebBrowser2, out browser);
            this.ieObj = browser;
            InitEvents(this.ieObj);

            IntPtr parent;
            ((IOleWindow)site).GetWindow(out parent);
            Win32.SetParent(this.Handle, parent);

            this.nativeWindow = new InternalMessaging(GetType().FullName, this);
            this.sendAsyncProc = new Win32.SendAsyncProc(this.SendAsyncProcHandler);

            Globals.CollectShortcuts(GetContainer(), this.shortcuts);
            int threadId = Win32.GetCurrentThreadId();
            this.keyboardProc1 = new Win32.KeyboardHookProc(this.GetMsgProc1);
            this.currentWndHook = Win32.SetWindowsHookEx((int)Win32.HookType.WH_KEYBOARD, this.keyboardProc1, IntPtr.Zero, threadId);
            int hostThreadId = Win32.GetWindowThreadProcessId(parent, IntPtr.Zero);
            if (hostThreadId != 0 && hostThreadId != threadId)
            {
                this.keyboardProc2 = new Win32.KeyboardHookProc(this.GetMsgProc2);
                this.hostWndHook = Win32.SetWindowsHookEx((int)Win32.HookType.WH_KEYBOARD, this.keyboardProc2, IntPtr.Zero, hostThreadId);
            }

            ADXIEModule module;
            lock (ADXIEModule.CurrentInstance)
            {
                module = ADXIEModule.CurrentInstance[threadId] as ADXIEModule;
            }
            if (module != null)
                LinkItem(module, true);

            Win32.PostMessage(this.nativeWindow.Handle, 11781, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Undoes ConnectBand.
        /// </summary>
        private void DisconnectBand()
        {
            RemoveEvents();
            if (this.currentWndHook != 0)
            {
                Win32.UnhookWindowsHookEx(this.currentWndHook);
                this.currentWndHook = 0;
            }
            if (this.hostWndHook != 0)
            {
                Win32.UnhookWindowsHookEx(this.hostWndHook);
                this.hostWndHook = 0;
            }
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
            ADXIEModule module;
            lock (ADXIEModule.CurrentInstance)
            {
                module = ADXIEModule.CurrentInstance[Win32.GetCurrentThreadId()] as ADXIEModule;
            }
            if (module != null)
                LinkItem(module, false);
            this.ieObj = null;
            this.bandSite = null;
        }

        /// <summary>
        /// Sets or clears this band on the module's item for its type.
        /// </summary>
        internal virtual void LinkItem(ADXIEModule module, bool link)
        {
        }

        /// <summary>
        /// Fills the mode flags and title of the band's item.
        /// </summary>
        internal virtual void GetItemBandInfo(ref DESKBANDINFO info)
        {
        }

        internal void RaiseConnect()
        {
            ADXIEConnect_EventHandler handler = this.OnConnect;
            if (handler != null)
                handler(this, Win32.GetCurrentThreadId());
        }

        internal void RunShortcut(int index)
        {
            if (index >= 0 && index < this.shortcuts.Count)
                ((ADXIEKeyboardShortcut)this.shortcuts.GetByIndex(index)).DoAction();
        }

        #endregion

        #region IDeskBand

        public void GetWindow(out IntPtr hwnd)
        {
            hwnd = this.Handle;
        }

        public void ContextSensitiveHelp(bool enterMode)
        {
        }

        public void ShowDW(bool show)
        {
            this.Visible = show;
        }

        /// <summary>
        /// The band is closed: hidden and disconnected from its site.
        /// </summary>
        public void CloseDW(int reserved)
        {
            this.Visible = false;
            if (this.bandSite != null)
                DisconnectBand();
        }

        /// <summary>
        /// Bands have no border to resize (E_NOTIMPL).
        /// </summary>
        public void ResizeBorderDW(IntPtr borderRectangle, object toolbarSite, bool reserved)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fills the fields the mask asks for: sizes from the band's size, the rest from its item.
        /// </summary>
        public void GetBandInfo(int bandID, int viewMode, ref DESKBANDINFO info)
        {
            if ((info.dwMask & DBIM_MINSIZE) != 0)
            {
                info.ptMinSize.x = this.MinimumSize.Width;
                info.ptMinSize.y = this.Height;
            }
            if ((info.dwMask & DBIM_MAXSIZE) != 0)
            {
                info.ptMaxSize.x = -1;
                info.ptMaxSize.y = this.Height;
            }
            if ((info.dwMask & DBIM_INTEGRAL) != 0)
            {
                info.ptIntegral.x = 1;
                info.ptIntegral.y = 1;
            }
            if ((info.dwMask & DBIM_ACTUAL) != 0)
            {
                info.ptActual.x = this.Width;
                info.ptActual.y = this.Height;
            }
            GetItemBandInfo(ref info);
            if ((info.dwMask & DBIM_TITLE) == 0)
                info.wszTitle = null;
            if ((info.dwMask & DBIM_MODEFLAGS) == 0)
                info.dwModeFlags = 0;
        }

        #endregion

        #region IInputObject

        public void UIActivateIO(int activate, ref MSG msg)
        {
            if (activate != 0)
                this.Select();
        }

        public int HasFocusIO()
        {
            return this.ContainsFocus ? 0 : 1;
        }

        /// <summary>
        /// Editing keys go to the focused control of the band, not to the browser's accelerators.
        /// </summary>
        public int TranslateAcceleratorIO(ref MSG msg)
        {
            Keys key = (Keys)msg.wParam.ToInt32();
            if (msg.message == 0x100 && this.ContainsFocus && (key == Keys.Tab || key == Keys.Back || key == Keys.Delete || (Control.ModifierKeys & Keys.Control) != 0))
            {
                Win32.SendMessage(msg.hwnd, msg.message, msg.wParam.ToInt32(), msg.lParam.ToInt32());
                return 0;
            }
            return 1;
        }

        #endregion
    }
}
