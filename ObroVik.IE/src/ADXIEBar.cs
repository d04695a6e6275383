using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
    /// <summary>
    /// An Explorer bar band of the browser. The module's bar item of this type describes it.
    /// </summary>
    [ComVisible(true)]
    public class ADXIEBar : ADXIEUserControl, IObjectWithSite, IDeskBand, IInputObject
    {
        private ADXIEBarItem item;

        public ADXIEBar()
        {
        }

        /// <summary>
        /// Mode 0 builds the bar only to read its size, at registration.
        /// </summary>
        public ADXIEBar(int mode)
        {
        }

        internal override void LinkItem(ADXIEModule module, bool link)
        {
            int i = module.Bars.IndexOf(GetType().FullName);
            if (i < 0)
                return;
            this.item = module.Bars[i];
            this.item.SetBarObj(link ? this : null);
        }

        internal override void GetItemBandInfo(ref DESKBANDINFO info)
        {
            if (this.item == null)
                return;
            info.wszTitle = this.item.Title;
            info.ptMinSize.x = this.item.MinSize;
            info.ptMaxSize.x = this.item.MaxSize;
        }

        internal override void DoConnect()
        {
            RaiseConnect();
        }

        internal override void DoShortcutAction(int index)
        {
            RunShortcut(index);
        }
    }
}
