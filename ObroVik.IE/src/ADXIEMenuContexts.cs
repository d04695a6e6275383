/*
 * Bit flags choosing the page contexts for a menu item; mcAll sets no bit, so test it by equality,
 * not masking.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ObroVik.IE
{
    [Flags, ComVisible(false)]
    public enum ADXIEMenuContexts : byte
    {
        mcAll = 0x0,
        mcDefault = 0x01,
        mcImages = 0x02,
        mcControls = 0x04,
        mcTables = 0x08,
        mcTextSelection = 0x10,
        mcAnchor = 0x20
    };
}
