using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
    /// <summary>
    /// A toolbar band of the browser. The module's toolbar item of this type describes it.
    /// </summary>
    [ComVisible(true)]
    public class ADXIEToolbar : ADXIEUserControl, IObjectWithSite, IDeskBand, IInputObject
    {
        private const uint DBIMF_BREAK = 0x100, DBIMF_NOGRIPPER = 0x800;

        private ADXIEToolBarItem item;

        public ADXIEToolbar()
        {
        }

        /// <summary>
        /// The mode says what the band is built for; the band does the same for every mode.
        /// </summary>
        public ADXIEToolbar(int mode)
        {
        }

        internal override void LinkItem(ADXIEModule module, bool link)
        {
            int i = module.ToolBars.IndexOf(GetType().FullName);
            if (i < 0)
                return;
            this.item = module.ToolBars[i];
            this.item.SetToolBarObj(link ? this : null);
        }

        internal override void GetItemBandInfo(ref DESKBANDINFO info)
        {
            if (this.item == null)
                return;
            info.wszTitle = this.item.Title;
            info.dwModeFlags = (this.item.NoGripper ? DBIMF_NOGRIPPER : 0) | (this.item.Position == ADXIEToolBarPosition.tbpNewRow ? DBIMF_BREAK : 0);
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
