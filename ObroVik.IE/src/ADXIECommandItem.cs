/*
 * Describes a single command as a designer component. It holds a set of lock-guarded settings
 * (caption, two icon names, toolbar and menu placement, help text and a GUID string) and a click
 * event. Each new item gets a fresh GUID when it is constructed. The owning collection later calls
 * SetCollection, which also records that collection's Owner as the module used for error
 * reporting. DoClick invokes the subscribers with an HTML document object, ignores re-entrant
 * calls and passes any thrown exception to the module's DoError, and disposing the item removes it
 * from its collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace ObroVik.IE
{
    [Designer(typeof(ADXIECommandItemDesigner))]
    [ComVisible(false),
    ToolboxItem(false),
    DesignTimeVisible(false)]
    public sealed class ADXIECommandItem : Component
    {
        #region Fields
        /// <summary>
        /// Makes sure that repeated Dispose calls remove the item from its collection only once.
        /// </summary>
        private bool disposed;
        private ADXIECommandCollection collection;
        /// <summary>
        /// Set only when SetCollection receives a non-null collection, and used by DoClick to
        /// report exceptions thrown by handlers.
        /// </summary>
        private ADXIEModule module;
        /// <summary>
        /// Backing delegate for OnClick; DoClick checks it for null, which is its value while
        /// nobody is subscribed.
        /// </summary>
        private ADXIECommandClick_EventHandler clickHandler;
        #endregion
        #region Events
        [Category("ObroVik IE Comamnd")]
        public event ADXIECommandClick_EventHandler OnClick
        {
            // Synchronized instance accessors lock on the item itself, the same monitor the
            // properties take with lock(this). Delegate.Combine builds a new delegate, so this
            // read-modify-write must not interleave with another add or remove.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                clickHandler = (ADXIECommandClick_EventHandler)Delegate.Combine(clickHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Delegate.Remove returns null once the last handler is removed, so the field goes
                // back to its unsubscribed state.
                clickHandler = (ADXIECommandClick_EventHandler)Delegate.Remove(clickHandler, value);
            }
        }
        #endregion
        private string caption = String.Empty;
        private string activeIcon = String.Empty;
        private string inactiveIcon = String.Empty;
        private bool defaultVisible = true;
        private bool showInToolbar = true;
        private ADXIECommandMenuType showInMenu = ADXIECommandMenuType.cmtShowInToolsMenu;
        private string scriptPath = String.Empty;
        private string scriptURL = String.Empty;
        private string execPath = String.Empty;
        private string barProgId = String.Empty;
        private string helpText = String.Empty;
        private string commandType = String.Empty;
        /// <summary>
        /// Overwritten straight away by InitializeComponent, so a constructed item never keeps this
        /// empty value.
        /// </summary>
        private string commandGuid = "";
        /// <summary>
        /// Re-entry guard for DoClick: true only while the handlers are running.
        /// </summary>
        private bool inUse = false;

        #region Constructor
        public ADXIECommandItem(System.ComponentModel.IContainer container)
        {
            // Adding the item to the container lets the container dispose it together with its
            // other components.
            container.Add(this);
            InitializeComponent();
        }
        public ADXIECommandItem()
        {
            InitializeComponent();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                // The flag is set before the removal, so a second Dispose call skips the
                // collection entirely.
                disposed = true;
                if (collection != null)
                    collection.Remove(this);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Format "B" wraps the GUID in braces and ToUpper capitalises the hex digits, e.g.
        /// {0F8FAD5B-D9CB-469F-A165-70867728950E}.
        /// </summary>
        private void InitializeComponent()
        {
            this.commandGuid = System.Guid.NewGuid().ToString("B").ToUpper();
        }

        #region Properties
        [System.ComponentModel.DefaultValue("The caption of the command.")]
        [Category("ObroVik IE Command")]
        [Browsable(true)]
        public string Caption
        {
            get
            {
                lock (this)
                {
                    return caption;
                }
            }
            set
            {
                lock (this)
                {
                    // Null or empty values are ignored, so once Caption is set it cannot be
                    // cleared back to empty.
                    if (!String.IsNullOrEmpty(value))
                        caption = value;
                }
            }
        }
        [Description(" REQUIRED. The resource name of an icon for the toolbar button associated with the command.")]
        [Browsable(true)]
        [DefaultValue("")]
        [Category("ObroVik IE Command")]
        [Editor(typeof(OBDELIXIconEditor), typeof(UITypeEditor))]
        public string ActiveIcon
        {
            get
            {
                lock (this)
                {
                    return activeIcon;
                }
            }
            set
            {
                lock (this)
                {
                    activeIcon = value;
                }
            }
        }
        [DefaultValue("")]
        [Browsable(true)]
        [Editor(typeof(OBDELIXIconEditor), typeof(UITypeEditor))]
        [Category("ObroVik IE Command")]
        [Description(" REQUIRED. The resource name of an icon for the toolbar button associated with the command.")]
        public string InactiveIcon
        {
            get
            {
                lock (this)
                {
                    return inactiveIcon;
                }
            }
            set
            {
                lock (this)
                {
                    inactiveIcon = value;
                }
            }
        }
        [Browsable(true)]				
        [DefaultValue(true)]
        [Description(" If true (default), the toolbar button associated with the command is shown. If false, the user can show or hide the toolbar button associated with the command using the Customize Command Bar | Add Or Remove Commands context menu item.")]
        [Category("ObroVik IE Command")]
        public bool DefaultVisible
        {
            get
            {
                lock (this)
                {
                    return defaultVisible;
                }
            }
            set
            {
                lock (this)
                {
                    defaultVisible = value;
                }
            }
        }
        [Browsable(true)]
        [DefaultValue(true)]
        [Description(" If true, the toolbar button associated with the command is shown according to the value of the DefaultVisible property.")]
        [Category("ObroVik IE Command")]
        public bool ShowInToolbar
        {
            get
            {
                lock (this)
                {
                    return showInToolbar;
                }
            }
            set
            {
                lock (this)
                {
                    showInToolbar = value;
                }
            }
        }
        [Category("ObroVik IE Command")]
        [DefaultValue(ADXIECommandMenuType.cmtShowInToolsMenu)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [TypeConverter(typeof(ADXIECommandMenuTypeConvertor))]
        [Browsable(true)]
        public ADXIECommandMenuType ShowInMenu
        {
            get
            {
                lock (this)
                {
                    return showInMenu;
                }
            }
            set
            {
                lock (this)
                {
                    showInMenu = value;
                }
            }
        }
        [DefaultValue("")]
        [Browsable(true)]
        [Description(" Returns or sets the help string which is shown in the status bar when the user selects the menu item associated with the command.")]
        [Category("ObroVik IE Command")]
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
        [Browsable(false)]
        [DefaultValue("")]
        public string CommandGuid
        {
            get
            {
                lock (this)
                {
                    return commandGuid;
                }
            }
            set
            {
                lock (this)
                {
                    // Null or empty values are ignored, so the generated GUID is kept unless a
                    // non-empty string replaces it.
                    if (value != string.Empty && value != null)
                        commandGuid = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Read-only here; it changes only through the internal SetCollection call.
        /// </summary>
        [Browsable(false)]
        public ADXIECommandCollection Collection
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
        /// Passing null detaches the item but leaves module pointing at the previous owner.
        /// </summary>
        internal void SetCollection(ADXIECommandCollection collection)
        {
            this.collection = collection;
            if (collection != null)
                module = collection.Owner;
        }

        internal void DoClick(object htmlDocument)
        {
            // If a handler causes DoClick to run again on the same item, the nested call does
            // nothing until the first one finishes.
            if (clickHandler != null && !inUse)
            {
                inUse = true;
                try
                {
                    // The document object is passed through unchanged as the handlers' second
                    // argument.
                    clickHandler(this, htmlDocument);
                }
                catch (Exception exception)
                {
                    // The exception is wrapped and handed to the module rather than rethrown, so
                    // callers of DoClick do not see it.
                    module.DoError(this, ADXIEExternalException.Wrap(exception));
                }
                finally
                {
                    // Runs even after a failing handler, so one exception does not block later
                    // clicks.
                    inUse = false;
                }
            }
        }
    }
}
