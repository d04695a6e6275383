/*
 * Provides a thread-local mouse hook and two designer components for an Internet Explorer add-in.
 * MainThreadMouse installs a WH_MOUSE hook on the thread that owns a given window. It pins its
 * callback delegate with a GCHandle while hooked, and unhooks and unpins in Dispose; its callback
 * forwards every message to the next hook. ADXIEToolBarItem holds toolbar settings behind
 * per-instance locks, takes its owning module through SetCollection and removes itself from that
 * collection when disposed. ADXIEKeyboardShortcut stores a normalized key combination and raises
 * OnAction when DoAction is called.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;


namespace ObroVik.IE
{
    /// <summary>
    /// Wraps a single thread-local WH_MOUSE hook; a nonzero currentMouseHook is what marks the hook
    /// as installed.
    /// </summary>
    internal class MainThreadMouse: IDisposable
    {
        private bool disposed;

        public static readonly SortedList CurrentInstance = new SortedList();
        public bool connected;

        /// <summary>
        /// Kept in a field and pinned through mouseProcHandle because unmanaged Windows code holds
        /// only a function pointer to this delegate; if it were collected while hooked, the next
        /// mouse message would call into a dead delegate.
        /// </summary>
        public Win32.MouseHookProc mouseProc;
        private System.Runtime.InteropServices.GCHandle mouseProcHandle;
        public IntPtr hwndIEFrame = IntPtr.Zero;

        /// <summary>
        /// Handle returned by SetWindowsHookEx; zero means unhooked and gates both ConnectToMouse
        /// and Disconnect.
        /// </summary>
        int currentMouseHook = 0;
        int mainThreadId = 0;

        public MainThreadMouse()
        {
        }

        /// <summary>
        /// Dispose(false) skips Disconnect, so the hook is removed only by an explicit Dispose
        /// call.
        /// </summary>
        ~MainThreadMouse()
        {
            Dispose(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag turns every Dispose after the first into a no-op.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                disposed = true;
                Disconnect();
            }
        }
        #endregion

        /// <summary>
        /// Only a call made while unhooked installs the hook; later calls are ignored even if they
        /// pass a different window.
        /// </summary>
        public void ConnectToMouse(IntPtr hwnd)
        {
            if (this.currentMouseHook == 0)
            {
                connected = true;
                hwndIEFrame = hwnd;
                // Passing IntPtr.Zero skips the process id output; only the owning thread id is
                // needed to scope the hook.
                mainThreadId = Win32.GetWindowThreadProcessId(hwndIEFrame, IntPtr.Zero);

                mouseProc = new Win32.MouseHookProc(this.MouseProc);
                mouseProcHandle = System.Runtime.InteropServices.GCHandle.Alloc(mouseProc);

                // A zero module handle with a nonzero thread id installs a hook local to that
                // thread. On failure the call returns 0, so currentMouseHook stays 0 and a later
                // ConnectToMouse tries again.
                currentMouseHook = Win32.SetWindowsHookEx(
                    (int) Win32.HookType.WH_MOUSE, mouseProc, IntPtr.Zero, mainThreadId);
            }
        }

        private void Disconnect()
        {
            if (currentMouseHook != 0)
            {
                // Unhooking before freeing the handle means Windows no longer calls the delegate
                // once it becomes collectable; resetting to 0 lets ConnectToMouse hook again.
                Win32.UnhookWindowsHookEx(currentMouseHook);
                if (mouseProcHandle.IsAllocated)
                {
                    mouseProcHandle.Free();
                }
                currentMouseHook = 0;
            }
        }

        /// <summary>
        /// Runs on the hooked thread for each mouse message. Negative codes must be passed on
        /// untouched, and the other path forwards too, so every message reaches the next hook
        /// unchanged.
        /// </summary>
        public int MouseProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode < 0)
                return Win32.CallNextHookEx(currentMouseHook, nCode, wParam, lParam);

            return Win32.CallNextHookEx(currentMouseHook, nCode, wParam, lParam);
        }
    }

    /// <summary>
    /// Design-time descriptor of one IE toolbar: its text and layout settings, the collection it
    /// belongs to and the runtime toolbar object. It is hidden from the toolbox and joins an
    /// ADXIEToolBarCollection through SetCollection.
    /// </summary>
    [ToolboxItem(false), ComVisible(false),
     System.ComponentModel.Designer(typeof(ADXIEToolBarItemDesigner)), DesignTimeVisible(false)]
    public sealed class ADXIEToolBarItem: System.ComponentModel.Component
    {
        // Track whether Dispose has been called.
        private bool disposed;

        /// <summary>
        /// Set by SetCollection; Dispose removes the item from it so the collection does not keep a
        /// disposed item.
        /// </summary>
        private ADXIEToolBarCollection collection;
        /// <summary>
        /// Copied from the collection's Owner; setting the collection to null leaves it unchanged.
        /// </summary>
        private ADXIEModule module;
        private ADXIEToolbar toolbarObj;
        private bool loadAtStartup;
        private ADXIEToolBarPosition position;
        private bool noGripper;

        /// <summary>
        /// Empty defaults match the DefaultValue("") attributes below, so the designer does not
        /// serialize strings left unchanged.
        /// </summary>
        private string toolbarType = string.Empty;
        private string title = string.Empty;
        private string helpText = string.Empty;
        private string menuText = string.Empty;

        /// <summary>
        /// Adding to the container makes the container dispose this item along with its other
        /// components; a null container throws before InitializeComponent runs.
        /// </summary>
        public ADXIEToolBarItem(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            InitializeComponent();
        }

        public ADXIEToolBarItem()
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            InitializeComponent();
        }

        /// <summary>
        /// Removal from the collection happens only on the first explicit Dispose, while
        /// base.Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                // Indicate that the instance has been disposed.
                disposed = true;

                if (collection != null)
                {
                    collection.Remove(this);
                }
            }

            base.Dispose(disposing); // Call base class implementation.
        }


        private void InitializeComponent()
        {
        }


        /// <summary>
        /// Every property accessor in this class locks on the item itself, so access is serialized
        /// with any other code that locks the same instance.
        /// </summary>
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint),
         System.ComponentModel.Browsable(true),
         System.ComponentModel.Category("ObroVik IE ToolBar"),
         System.ComponentModel.Description("The type name of the toolbar."),
         System.ComponentModel.DefaultValue(""),
         System.ComponentModel.TypeConverter(typeof(Converters.ADXIEForCheckingPurposesConverter)),
         System.ComponentModel.Editor(typeof(Designers.Editors.ADXIEItemTypeEditor),
             typeof(System.Drawing.Design.UITypeEditor))]
        public string ToolBarType
        {
            get
            {
                lock (this)
                {
                    return toolbarType;
                }
            }
            set
            {
                lock (this)
                {
                    toolbarType = value;
                }
            }
        }

        [System.ComponentModel.Browsable(true),
         System.ComponentModel.Category("ObroVik IE ToolBar"),
         System.ComponentModel.DefaultValue(""),
         System.ComponentModel.Description(
             "Returns or sets the help string which is shown in the status bar when the user selects the menu item associated with the toolbar.")]
        public string HelpText
        {
            get
            {
                lock (this)
                {
                    return helpText;
                }
            }
            set
            {
                lock (this)
                {
                    helpText = value;
                }
            }
        }

        [System.ComponentModel.Browsable(true),
         System.ComponentModel.Category("ObroVik IE ToolBar"),
         System.ComponentModel.DefaultValue(""),
         System.ComponentModel.Description(
             "The text of the menu item associated with the toolbar. See menu View | Toolbars | %ToolbarItem.MenuText%.")
        ]
        public string MenuText
        {
            get
            {
                lock (this)
                {
                    return menuText;
                }
            }
            set
            {
                lock (this)
                {
                    menuText = value;
                }

            }
        }

        [System.ComponentModel.Browsable(true),
         System.ComponentModel.Category("ObroVik IE ToolBar"),
         System.ComponentModel.DefaultValue(""),
         System.ComponentModel.Description(
             "The title of the toolbar. If the value of this property is a non-empty string, the string is shown at the left of the toolbar control. ")
        ]
        public string Title
        {
            get
            {
                lock (this)
                {
                    return title;
                }
            }
            set
            {
                lock (this)
                {
                    title = value;
                }
            }
        }

        /// <summary>
        /// DefaultValue(false) equals the field's initial value, so an untouched item is not
        /// serialized.
        /// </summary>
        [System.ComponentModel.Browsable(true),
         System.ComponentModel.Category("ObroVik IE ToolBar"),
         System.ComponentModel.DefaultValue(false),
         System.ComponentModel.Description(
             "If true, the toolbar is shown when IE starts. The user shows or hides the toolbar in the View | Toolbars | %ToolbarItem.MenuText% menu.")
        ]
        public bool LoadAtStartup
        {
            get
            {
                lock (this)
                {
                    return loadAtStartup;
                }
            }
            set
            {
                lock (this)
                {
                    loadAtStartup = value;
                }
            }
        }

        /// <summary>
        /// tbpDefault is the enum's zero value and so the field's initial value, which keeps an
        /// untouched position out of serialization.
        /// </summary>
        [System.ComponentModel.Browsable(true),
         System.ComponentModel.Category("ObroVik IE ToolBar"),
         System.ComponentModel.DefaultValue(ADXIEToolBarPosition.tbpDefault),
         System.ComponentModel.Description(" The position of the toolbar."),
         System.ComponentModel.TypeConverter(typeof(ADXIEToolBarPositionConvertor))
        ]
        public ADXIEToolBarPosition Position
        {
            get
            {
                lock (this)
                {
                    return position;
                }
            }
            set
            {
                lock (this)
                {
                    position = value;
                }
            }
        }

        [System.ComponentModel.Browsable(true),
         System.ComponentModel.Category("ObroVik IE ToolBar"),
         System.ComponentModel.DefaultValue(false),
         System.ComponentModel.Description(
             " If true, no gripper is shown. The gripper is used to indicate that the toolbar can be 'gripped' and moved by the user.")
        ]
        public bool NoGripper
        {
            get
            {
                lock (this)
                {
                    return noGripper;
                }
            }
            set
            {
                lock (this)
                {
                    noGripper = value;
                }
            }
        }

        /// <summary>
        /// Read-only and hidden from the property grid; null until SetToolBarObj assigns the live
        /// toolbar.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ADXIEToolbar ToolBarObj
        {
            get
            {
                lock (this)
                {
                    return toolbarObj;
                }
            }
        }


        [System.ComponentModel.Browsable(false)]
        public ADXIEToolBarCollection Collection
        {
            get
            {
                lock (this)
                {
                    return collection;
                }
            }
        }


        /// <summary>
        /// Passing null detaches the item but keeps the module from the previous collection.
        /// </summary>
        internal void SetCollection(ADXIEToolBarCollection collection)
        {
            this.collection = collection;
            if (collection != null)
                this.module = collection.Owner;
        }

        internal void SetToolBarObj(ADXIEToolbar bar)
        {
            this.toolbarObj = bar;
        }
    }

    /// <summary>
    /// Design-time component describing one keyboard shortcut. Its setter stores the key
    /// combination in a normalized form, and DoAction raises OnAction.
    /// </summary>
    [ToolboxItem(false), ComVisible(false), Designer(typeof(IEShortcutsDesigner)),
     ToolboxBitmap(typeof(ADXIEKeyboardShortcut), "Shortcut.bmp"),
     System.ComponentModel.DesignTimeVisible(true)]
    public sealed class ADXIEKeyboardShortcut : System.ComponentModel.Component
    {
        // Track whether Dispose has been called.
        private bool disposed;

        private System.ComponentModel.Container components;

        [System.ComponentModel.Description("Occurs when the user presses the shortcut key combination in the host application.")]
        public event ADXIEKeyboardShortcut_EventHandler OnAction;
        /// <summary>
        /// Starts true to match DefaultValue(true), so only a disabled shortcut is serialized.
        /// </summary>
        private bool enabled = true;
        private string shortcutText = "";

        public ADXIEKeyboardShortcut(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public ADXIEKeyboardShortcut()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                // Indicate that the instance has been disposed.
                disposed = true;
            }

            base.Dispose(disposing); // Call base class implementation.
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Rebuilds the text as modifier prefixes in the fixed order Ctrl, Shift, Alt, then the
        /// remaining letters and digits. Example: for "SHIFT + CTRL + K", CTRL is removed at index
        /// 8, giving "SHIFT +  + K" with s = "Ctrl+". SHIFT is then removed at 0, giving " +  + K"
        /// with s = "Ctrl+Shift+". There is no ALT, and only K passes the filter, so the stored
        /// value is "Ctrl+Shift+K".
        /// </summary>
        [System.ComponentModel.Editor(typeof(ADXIEShortcutEditor), typeof(System.Drawing.Design.UITypeEditor)),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.DefaultValue(""),
        System.ComponentModel.Description("Returns or sets the key combination for the current instance of the shortcut component.")]
        public string ShortcutText
        {
            get
            {
                return shortcutText;
            }
            set
            {
                // Null clears the value; whitespace-only input trims to empty and is stored as
                // empty.
                if (value != null)
                {
                    shortcutText = value.Trim();

                    if (shortcutText != string.Empty)
                    {
                        int CtrlPos, ShiftPos, AltPos;
                        String s = string.Empty;

                        // Only the first occurrence of each modifier is removed; the lengths 4, 5
                        // and 3 passed to Remove equal the token lengths.
                        CtrlPos = Globals.IndexOfOBDELIXString(shortcutText, "CTRL");

                        if (CtrlPos >= 0)
                        {
                            s += "Ctrl+";
                            shortcutText = shortcutText.Remove(CtrlPos, 4);

                        }

                        ShiftPos = Globals.IndexOfOBDELIXString(shortcutText, "SHIFT");
                        if (ShiftPos >= 0)
                        {
                            s += "Shift+";
                            shortcutText = shortcutText.Remove(ShiftPos, 5);

                        }

                        AltPos = Globals.IndexOfOBDELIXString(shortcutText, "ALT");
                        if (AltPos >= 0)
                        {
                            s += "Alt+";
                            shortcutText = shortcutText.Remove(AltPos, 3);
                        }

                        // Upper-casing runs after the modifiers are removed, so the key letters
                        // are stored in upper case.
                        shortcutText = Globals.ToUpperOBDELIXString(shortcutText);

                        // Separators such as '+' and spaces are dropped and all remaining letters
                        // and digits are joined, so "F5" stays "F5" but "A B" becomes "AB".
                        for (int i = 0; i < shortcutText.Length; i++)
                        {
                            if (char.IsLetterOrDigit(shortcutText[i]))
                                s += shortcutText[i];
                        }

                        shortcutText = s;

                    }
                }
                else
                {
                    shortcutText = string.Empty;
                }
            }
        }

        [System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("True if the keyboard shortcut is enabled."),
        System.ComponentModel.DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly triggers the event; with no subscribers it does
        /// nothing.
        /// </summary>
        internal void DoAction()
        {
            if (OnAction != null)
                OnAction(this);
        }
    }
}
