/*
 * Supplies the design-time classes that the library's components name in their attributes. Most
 * are empty subclasses that keep the behaviour of their framework base. The four collection
 * editors differ only in the item type they create when the user adds an entry. IEModuleDesigner
 * adds a lookup that fills a list box with the icons embedded in the designed module's own
 * assembly.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;

namespace ObroVik.IE
{
    /// <summary>
    /// Design-time support named by the attributes of the library's components.
    /// </summary>
    internal class ADXIEToolBarItemDesigner : ComponentDesigner { }
    internal class ADXIECommandItemDesigner : ComponentDesigner { }
    internal class IEShortcutsDesigner : ComponentDesigner { }
    internal class ADXIEShortcutEditor : UITypeEditor { }
    internal class ADXIECommandCollectionConverter : CollectionConverter { }
    internal class ADXIEBarCollectionConverter : CollectionConverter { }
    internal class ADXIEToolBarCollectionConverter : CollectionConverter { }
    internal class ADXIEContextMenuCommandCollectionConverter : CollectionConverter { }

    internal class ADXIECommandCollectionEditor : CollectionEditor
    {
        public ADXIECommandCollectionEditor(Type type) : base(type) { }
        /// <summary>
        /// CollectionEditor uses this type for new entries, so Add in the editor creates an
        /// ADXIECommandItem.
        /// </summary>
        protected override Type CreateCollectionItemType() { return typeof(ADXIECommandItem); }
    }

    internal class ADXIEBarCollectionEditor : CollectionEditor
    {
        public ADXIEBarCollectionEditor(Type type) : base(type) { }
        protected override Type CreateCollectionItemType() { return typeof(ADXIEBarItem); }
    }

    internal class ADXIEToolBarCollectionEditor : CollectionEditor
    {
        public ADXIEToolBarCollectionEditor(Type type) : base(type) { }
        protected override Type CreateCollectionItemType() { return typeof(ADXIEToolBarItem); }
    }

    internal class ADXIEContextMenuCommandCollectionEditor : CollectionEditor
    {
        public ADXIEContextMenuCommandCollectionEditor(Type type) : base(type) { }
        protected override Type CreateCollectionItemType() { return typeof(ADXIEContextMenuCommandItem); }
    }

    /// <summary>
    /// Root designer of a module; it offers the icons of the module's resources by name.
    /// </summary>
    internal class IEModuleDesigner : ComponentDesigner
    {
        /// <summary>
        /// Adds every icon of the module assembly's resources as "Base.Key", the form
        /// registration splits at the last dot.
        /// </summary>
        internal void ScanResxs(ListBox list)
        {
            // The assembly comes from the designed component's own type, not from this library, so
            // the list shows the icons of the module being designed.
            System.Reflection.Assembly assembly = this.Component.GetType().Assembly;
            foreach (string name in assembly.GetManifestResourceNames())
            {
                // ResourceReader reads only compiled .resources streams, so other embedded files,
                // such as loose images, are skipped.
                if (!name.EndsWith(".resources"))
                    continue;
                using (ResourceReader reader = new ResourceReader(assembly.GetManifestResourceStream(name)))
                {
                    foreach (DictionaryEntry entry in reader)
                    {
                        // For a stream "App.Module1.resources" that holds an icon under "Icon1",
                        // the item added is "App.Module1.Icon1". Entries that are not icons add
                        // nothing.
                        if (entry.Value is Icon)
                            list.Items.Add(name.Substring(0, name.Length - ".resources".Length) + "." + entry.Key);
                    }
                }
            }
        }
    }
}

namespace ObroVik.IE.Designers
{
    internal class ADXIEBarItemDesigner : System.ComponentModel.Design.ComponentDesigner { }
}

namespace ObroVik.IE.Designers.Editors
{
    internal class ADXIEItemTypeEditor : System.Drawing.Design.UITypeEditor { }
}

namespace ObroVik.IE.Converters
{
    internal class ADXIEForCheckingPurposesConverter : System.ComponentModel.StringConverter { }
}
