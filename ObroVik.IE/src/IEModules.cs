/*
 * Keeps four typed, owner-bound lists of items (commands, bars, toolbars and context-menu
 * commands), plus a design-time drop-down that lets a property pick a string from a list filled by
 * the root component's designer. Each list is built with the module that owns it. Its public
 * members take the list's own instance lock. Each inserted item is told which list holds it
 * through SetCollection, so it can find its container. Clear, RemoveAt and Dispose empty a list by
 * disposing items rather than by removing them, while Remove detaches an item without disposing
 * it.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
    /// <summary>
    /// Typed list of ADXIECommandItem objects; the converter and collection editor attributes let a
    /// property grid display and edit it.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    [TypeConverter(typeof(ADXIECommandCollectionConverter))]
    [Editor(typeof(ADXIECommandCollectionEditor), typeof(UITypeEditor))]
    public class ADXIECommandCollection : CollectionBase, IDisposable
    {
        /// <summary>
        /// Set on the first Dispose, so a later call, or the finalizer after a manual Dispose, does
        /// not clear a second time.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// The owner is fixed here; no member of the class changes it afterwards.
        /// </summary>
        public ADXIECommandCollection(ADXIEModule owner)
        {
            this.owner = owner;
        }
        /// <summary>
        /// The finalizer runs the same path as Dispose, so items still held are disposed when this
        /// list is collected.
        /// </summary>
        ~ADXIECommandCollection()
        {
            this.Dispose();
        }
        public void Dispose()
        {
            if (!this.disposed)
            {
                this.disposed = true;
                this.Clear();
            }
            // Called on every Dispose, not just the first, so the finalizer is skipped once
            // Dispose has run.
            GC.SuppressFinalize(this);
        }

        private ADXIEModule owner = null;
        public ADXIEModule Owner
        {
            get
            {
                lock (this)
                {
                    return owner;
                }
            }
        }

        public ADXIECommandItem this[int index]
        {
            get
            {
                lock (this)
                {
                    // An out-of-range index throws from the inner list; the cast throws if
                    // something other than an ADXIECommandItem was placed in List.
                    return ((ADXIECommandItem)List[index]);
                }
            }
        }
        /// <summary>
        /// Adding an item that is already present returns that item and adds nothing, so the list
        /// never holds the same reference twice. Example: calling Add(x) twice leaves Count at 1
        /// and returns x both times.
        /// </summary>
        public ADXIECommandItem Add(ADXIECommandItem item)
        {
            lock (this)
            {
                if (List.Contains(item)) return item;
                // List.Add goes through CollectionBase, which calls OnInsertComplete below, so the
                // item is linked to this list before Add returns. Null comes back only if the
                // inner list reports a negative index.
                if (List.Add(item) >= 0) return item;
                return null;
            }
        }
        /// <summary>
        /// Empties the list by disposing the first item again and again. The loop ends only if each
        /// item's Dispose takes that item out of this list, because nothing here removes it.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                while (List.Count > 0)
                    this[0].Dispose();
            }
        }
        /// <summary>
        /// Disposes the item at index instead of removing it from List; the slot is freed only if
        /// that Dispose removes the item.
        /// </summary>
        public void RemoveAt(int index)
        {
            lock (this)
            {
                this[index].Dispose();
            }
        }
        public int IndexOf(ADXIECommandItem item)
        {
            lock (this)
            {
                return (List.IndexOf(item));
            }
        }
        public bool Contains(Object item)
        {

            lock (this)
            {
                return (List.Contains(item));
            }
        }
        public void Remove(ADXIECommandItem item)
        {
            lock (this)
            {
                // Items not in the list, including null, are ignored, and no back-reference is
                // touched.
                if (List.IndexOf(item) != -1)
                {
                    // The link back to this list is cleared before removal, and the item is left
                    // undisposed, unlike with RemoveAt and Clear.
                    item.SetCollection(null);
                    List.Remove(item);
                }
            }
        }
        /// <summary>
        /// Runs for every insertion made through List, whether from Add or from CollectionBase's
        /// own IList insert paths, and hands the new item a reference to this list.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // The as-cast skips values of other types, so they would stay in the list without a
            // back-reference.
            ADXIECommandItem i = value as ADXIECommandItem;
            if (i != null) i.SetCollection(this);
        }
  }

    /// <summary>
    /// Same ownership and disposal pattern as the command list, for ADXIEBarItem objects, with an
    /// extra lookup by bar type and a check for live bar objects.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    [TypeConverter(typeof(ADXIEBarCollectionConverter))]
    [Editor(typeof(ADXIEBarCollectionEditor), typeof(UITypeEditor))]
    public class ADXIEBarCollection : CollectionBase, IDisposable
    {
        private bool disposed = false;

        public ADXIEBarCollection(ADXIEModule owner)
        {
            this.owner = owner;
        }
        ~ADXIEBarCollection()
        {
            this.Dispose();
        }
        public void Dispose()
        {
            if (!this.disposed)
            {
                this.disposed = true;
                // Clearing disposes each bar item in turn; the loop in Clear ends only when every
                // disposed item has taken itself out of the list.
                this.Clear();
            }
            GC.SuppressFinalize(this);
        }

        private ADXIEModule owner = null;
        public ADXIEModule Owner
        {
            get
            {
                lock (this)
                {
                    return owner;
                }
            }
        }

        public ADXIEBarItem this[int index]
        {
            get
            {
                lock (this)
                {
                    return ((ADXIEBarItem)List[index]);
                }
            }
        }
        /// <summary>
        /// A reference already present is returned as it is, without a second entry.
        /// </summary>
        public ADXIEBarItem Add(ADXIEBarItem item)
        {
            lock (this)
            {
                if (List.Contains(item)) return item;
                if (List.Add(item) >= 0) return item;
                return null;
            }
        }
        public void Clear()
        {
            lock (this)
            {
                while (List.Count > 0)
                    this[0].Dispose();
            }
        }
        public void RemoveAt(int index)
        {
            lock (this)
            {
                // Disposal stands in for removal here; nothing calls List.RemoveAt.
                this[index].Dispose();
            }
        }
        public int IndexOf(ADXIEBarItem item)
        {
            lock (this)
            {
                return (List.IndexOf(item));
            }
        }
        /// <summary>
        /// Returns the index of the first item whose BarType matches under
        /// Globals.CompareOBDELIXStrings. Returns -1 when none matches or the list is empty.
        /// </summary>
        public int IndexOf(string typeName)
        {
            lock (this)
            {
                int result = -1;
                // Reads through this.Count and the indexer, so the indexer's lock is taken again
                // on the same thread, which Monitor re-entry allows.
                for (int i = 0; i < this.Count; i++)
                {
                    if (Globals.CompareOBDELIXStrings(this[i].BarType, typeName))
                    {
                        result = i;
                        break;
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Returns true as soon as one item has a non-null BarObj. An empty list, or one whose
        /// items all have a null BarObj, gives false. This method takes no lock of its own, though
        /// each indexer call still locks.
        /// </summary>
        internal bool IsSomethingAlive()
        {
            if (this.Count > 0)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].BarObj != null)
                        return true;
                }
            }
            return false;
        }
        public bool Contains(Object item)
        {

            lock (this)
            {
                return (List.Contains(item));
            }
        }
        public void Remove(ADXIEBarItem item)
        {
            lock (this)
            {
                if (List.IndexOf(item) != -1)
                {
                    // Same order as in the command list: unlink first, then remove, and the item
                    // is not disposed.
                    item.SetCollection(null);
                    List.Remove(item);
                }
            }
        }
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // Values that are not bar items get no back-reference.
            ADXIEBarItem i = value as ADXIEBarItem;
            if (i != null) i.SetCollection(this);
        }
    }

    /// <summary>
    /// ADXIEToolBarItem counterpart of the bar list, with the type lookup and the liveness check
    /// keyed on ToolBarType and ToolBarObj.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    [TypeConverter(typeof(ADXIEToolBarCollectionConverter))]
    [Editor(typeof(ADXIEToolBarCollectionEditor), typeof(UITypeEditor))]
    public class ADXIEToolBarCollection : CollectionBase, IDisposable
    {
        private bool disposed = false;

        public ADXIEToolBarCollection(ADXIEModule owner)
        {
            this.owner = owner;
        }
        ~ADXIEToolBarCollection()
        {
            this.Dispose();
        }
        public void Dispose()
        {
            if (!this.disposed)
            {
                this.disposed = true;
                // Clear disposes every toolbar item, one at a time, from the front.
                this.Clear();
            }
            GC.SuppressFinalize(this);
        }

        private ADXIEModule owner = null;
        public ADXIEModule Owner
        {
            get
            {
                lock (this)
                {
                    return owner;
                }
            }
        }

        public ADXIEToolBarItem this[int index]
        {
            get
            {
                lock (this)
                {
                    return ((ADXIEToolBarItem)List[index]);
                }
            }
        }
        public ADXIEToolBarItem Add(ADXIEToolBarItem item)
        {
            lock (this)
            {
                // A duplicate Add returns the existing reference and leaves Count unchanged.
                if (List.Contains(item)) return item;
                if (List.Add(item) >= 0) return item;
                return null;
            }
        }
        public void Clear()
        {
            lock (this)
            {
                while (List.Count > 0)
                    this[0].Dispose();
            }
        }
        public void RemoveAt(int index)
        {
            lock (this)
            {
                // The item at index is disposed, not removed directly from List.
                this[index].Dispose();
            }
        }
        public int IndexOf(ADXIEToolBarItem item)
        {
            lock (this)
            {
                return (List.IndexOf(item));
            }
        }
        /// <summary>
        /// Returns the first index whose ToolBarType matches under Globals.CompareOBDELIXStrings, or -1
        /// when none matches.
        /// </summary>
        public int IndexOf(string typeName)
        {
            lock (this)
            {
                int result = -1;
                // Example: with ToolBarType values A, B, B and a name that matches B, the loop
                // stops at index 1 and returns 1, never reaching the second B.
                for (int i = 0; i < this.Count; i++)
                {
                    if (Globals.CompareOBDELIXStrings(this[i].ToolBarType, typeName))
                    {
                        result = i;
                        break;
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// True when at least one item has a non-null ToolBarObj; false for an empty list.
        /// </summary>
        internal bool IsSomethingAlive()
        {
            if (this.Count > 0)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].ToolBarObj != null)
                        return true;
                }
            }
            return false;
        }
        public bool Contains(Object item)
        {

            lock (this)
            {
                return (List.Contains(item));
            }
        }
        public void Remove(ADXIEToolBarItem item)
        {
            lock (this)
            {
                if (List.IndexOf(item) != -1)
                {
                    // Unlinks the toolbar item before taking it out, without disposing it.
                    item.SetCollection(null);
                    List.Remove(item);
                }
            }
        }
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // Only ADXIEToolBarItem values get linked back to this list.
            ADXIEToolBarItem i = value as ADXIEToolBarItem;
            if (i != null) i.SetCollection(this);
        }
    }

    /// <summary>
    /// Context-menu command counterpart, with the same add, dispose and back-reference rules as the
    /// command list and no lookup by type.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    [TypeConverter(typeof(ADXIEContextMenuCommandCollectionConverter))]
    [Editor(typeof(ADXIEContextMenuCommandCollectionEditor), typeof(UITypeEditor))]
    public class ADXIEContextMenuCommandCollection : CollectionBase, IDisposable
    {
        private bool disposed = false;

        public ADXIEContextMenuCommandCollection(ADXIEModule owner)
        {
            this.owner = owner;
        }
        ~ADXIEContextMenuCommandCollection()
        {
            this.Dispose();
        }
        public void Dispose()
        {
            if (!this.disposed)
            {
                this.disposed = true;
                // Disposing the list disposes each context-menu command it still holds.
                this.Clear();
            }
            GC.SuppressFinalize(this);
        }

        private ADXIEModule owner = null;
        public ADXIEModule Owner
        {
            get
            {
                lock (this)
                {
                    return owner;
                }
            }
        }

        public ADXIEContextMenuCommandItem this[int index]
        {
            get
            {
                lock (this)
                {
                    return ((ADXIEContextMenuCommandItem)List[index]);
                }
            }
        }
        public ADXIEContextMenuCommandItem Add(ADXIEContextMenuCommandItem item)
        {
            lock (this)
            {
                // Re-adding a present item returns it without inserting it again.
                if (List.Contains(item)) return item;
                if (List.Add(item) >= 0) return item;
                return null;
            }
        }
        public void Clear()
        {
            lock (this)
            {
                while (List.Count > 0)
                    this[0].Dispose();
            }
        }
        public void RemoveAt(int index)
        {
            lock (this)
            {
                // Freeing the slot depends on the disposed item leaving the list itself.
                this[index].Dispose();
            }
        }
        public int IndexOf(ADXIEContextMenuCommandItem item)
        {
            lock (this)
            {
                return (List.IndexOf(item));
            }
        }
        public bool Contains(Object item)
        {

            lock (this)
            {
                return (List.Contains(item));
            }
        }
        public void Remove(ADXIEContextMenuCommandItem item)
        {
            lock (this)
            {
                if (List.IndexOf(item) != -1)
                {
                    // The item's link is cleared before removal, and it stays undisposed.
                    item.SetCollection(null);
                    List.Remove(item);
                }
            }
        }
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // Non-matching value types are left without a back-reference.
            ADXIEContextMenuCommandItem i = value as ADXIEContextMenuCommandItem;
            if (i != null) i.SetCollection(this);
        }
    }

    /// <summary>
    /// Drop-down property editor that offers strings gathered by the root component's designer and
    /// returns the one picked.
    /// </summary>
    class OBDELIXIconEditor : UITypeEditor
    {

        /// <summary>
        /// Kept from the latest EditValue call so the MouseUp handler can close the drop-down that
        /// call opened.
        /// </summary>
        private IWindowsFormsEditorService edSvc;
        private ListBox listBox;
        /// <summary>
        /// Holds the string picked during the last EditValue call, or empty when nothing new was
        /// picked.
        /// </summary>
        private string newValue = string.Empty;
        public OBDELIXIconEditor()
        {
            // One list box is made per editor and reused for each edit; it is emptied at the start
            // of every edit that reaches a designer.
            listBox = new ListBox();
            // Closing on mouse-up makes a single click both choose an entry and end the drop-down.
            listBox.MouseUp += new MouseEventHandler(listBox_MouseUp);
            listBox.BeginUpdate();
            listBox.BorderStyle = BorderStyle.None;
            // Sorted, so entries show alphabetically whatever order ScanResxs adds them in. The
            // pick is read back through Items, so sorting does not change which string is
            // returned.
            listBox.Sorted = true;
            listBox.HorizontalScrollbar = true;
            listBox.Width = 200;
            listBox.Height = 150;
            listBox.EndUpdate();
        }

        /// <summary>
        /// EditValue resets this field at the start of each call, so a value set here lasts only
        /// until the next edit.
        /// </summary>
        public string NewValue
        {
            get { return this.newValue; }
            set { this.newValue = value; }
        }

        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            // Reset so that NewValue reflects only a pick made during this call.
            this.newValue = string.Empty;
            try
            {
                // Without the editor service nothing is shown, and value is returned unchanged.
                edSvc = (IWindowsFormsEditorService)
                    provider.GetService(typeof(IWindowsFormsEditorService));

                if (edSvc != null)
                {
                    IDesignerHost iDH = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (iDH != null)
                    {
                        // The entries come from the designer of the root component, not from the
                        // object being edited.
                        IDesigner iD = iDH.GetDesigner(iDH.RootComponent);
                        if (iD != null)
                        {
                            this.listBox.Items.Clear();
                            IEModuleDesigner imiD = iD as IEModuleDesigner;
                            // If the root designer is of another type, the list stays empty and
                            // the drop-down shows nothing.
                            if (imiD != null)
                                imiD.ScanResxs(this.listBox);
                            // Blocks until the drop-down closes, either by mouse-up or by the
                            // host.
                            edSvc.DropDownControl(listBox);
                            // A pick equal to the current string leaves both value and NewValue
                            // alone. Example: current "a", pick "a" returns "a" with NewValue
                            // empty; pick "b" returns "b" and sets NewValue to "b". A value that
                            // is not a string makes the cast throw, which lands in the catch.
                            if ((listBox.SelectedIndex > -1) && ((String)value != (String)listBox.Items[listBox.SelectedIndex]))
                            {
                                this.newValue = (String)listBox.Items[listBox.SelectedIndex];
                                value = this.newValue;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user rather than thrown into the designer, and the value
                // as it stood is returned.
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return value;
        }

        /// <summary>
        /// Uses the service saved by the current EditValue call to end its drop-down.
        /// </summary>
        void listBox_MouseUp(object sender, MouseEventArgs e)
        {
            edSvc.CloseDropDown();
        }

        /// <summary>
        /// Lets the user resize the drop-down beyond its starting size of 200 by 150.
        /// </summary>
        public override bool IsDropDownResizable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Offers the drop-down only when there is a context and an instance to edit; otherwise the
        /// base UITypeEditor answer applies, which is no editing UI.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.DropDown;
            return base.GetEditStyle(context);
        }
    }
}
