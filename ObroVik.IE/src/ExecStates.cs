/*
 * Toolbar button states and styles; state 0 is the default, while style values start at 1, so a
 * zeroed style matches no member.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ObroVik.IE
{
    [ComVisible(false)]
    public enum ADXIEToolbarButtonState : int
    {
        tbsDefault = 0,
        tbsChecked = 1,
        tbsPressed = 2,
        tbsIndeterminate = 3
    }

    [ComVisible(false)]
    public enum ADXIEToolbarButtonStyle : int
    {
        tbsButton = 1,
        tbsToggleButton = 2,
        tbsRadioButton = 3,
        tbsSeparator = 4,
    }
}
