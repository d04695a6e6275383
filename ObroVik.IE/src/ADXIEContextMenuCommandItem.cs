using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
    /// <summary>
    /// An item of the browser's context menu, the context-menu twin of ADXIECommandItem. Its
    /// caption is the menu text and the registry name of the item; Contexts says on which page
    /// elements it is offered.
    /// </summary>
    [ComVisible(false),
    ToolboxItem(false),
    DesignTimeVisible(false)]
    public sealed class ADXIEContextMenuCommandItem : Component
    {
        #region Fields
        private bool disposed;
        private ADXIEContextMenuCommandCollection collection;
        private ADXIEModule module;
        private ADXIEMenuItemClick_EventHandler clickHandler;
        private string caption = String.Empty;
        private ADXIEMenuContexts contexts = ADXIEMenuContexts.mcAll;
        /// <summary>
        /// Set while click handlers run, so a click raised again from inside a handler is dropped.
        /// </summary>
        private bool inUse = false;
        #endregion

        #region Events
        [Category("ObroVik IE Command")]
        public event ADXIEMenuItemClick_EventHandler OnClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                clickHandler = (ADXIEMenuItemClick_EventHandler)Delegate.Combine(clickHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                clickHandler = (ADXIEMenuItemClick_EventHandler)Delegate.Remove(clickHandler, value);
            }
        }
        #endregion

        public ADXIEContextMenuCommandItem(System.ComponentModel.IContainer container)
        {
            container.Add(this);
        }
        public ADXIEContextMenuCommandItem()
        {
        }

        /// <summary>
        /// Removes the item from its collection once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                disposed = true;
                if (collection != null)
                    collection.Remove(this);
            }
            base.Dispose(disposing);
        }

        [DefaultValue("")]
        [Category("ObroVik IE Command")]
        public string Caption
        {
            get { lock (this) { return caption; } }
            set { lock (this) { caption = value; } }
        }

        [DefaultValue(ADXIEMenuContexts.mcAll)]
        [Category("ObroVik IE Command")]
        [TypeConverter(typeof(ADXIEContextsConvertor))]
        public ADXIEMenuContexts Contexts
        {
            get { lock (this) { return contexts; } }
            set { lock (this) { contexts = value; } }
        }

        internal void SetCollection(ADXIEContextMenuCommandCollection collection)
        {
            this.collection = collection;
            if (collection != null)
                module = collection.Owner;
        }

        /// <summary>
        /// Runs the handlers with this item and the page's document; a handler's exception goes to
        /// the module.
        /// </summary>
        internal void DoClick(object htmlDocument)
        {
            if (clickHandler != null && !inUse)
            {
                inUse = true;
                try
                {
                    clickHandler(this, htmlDocument);
                }
                catch (Exception exception)
                {
                    module.DoError(this, ADXIEExternalException.Wrap(exception));
                }
                finally
                {
                    inUse = false;
                }
            }
        }
    }
}
