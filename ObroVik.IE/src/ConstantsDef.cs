/*
 * Enums for toolbar position, dock orientation and command menu placement; ADXIEDockPosition is a
 * flag set, so Vertical | Horizontal gives 3.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ObroVik.IE
{
    [ComVisible(false)]
    public enum ADXIEToolBarPosition
    {
        tbpDefault = 0,
        tbpNewRow = 1,
        BeforeTabs = 2
    }

    [Flags, ComVisible(false)]
    public enum ADXIEDockPosition
    {
        Vertical = 1,
        Horizontal = 2
    }

    [ComVisible(false)]
    public enum ADXIECommandMenuType
    {
        cmtNone = 1,
        cmtShowInToolsMenu = 2,
        cmtShowInHelpMenu = 3
    }
}
