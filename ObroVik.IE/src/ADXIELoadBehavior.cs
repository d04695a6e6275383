/*
 * Load modes for the add-in: at startup, on demand, or disconnected (0).
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ObroVik.IE
{
    [ComVisible(false)]
    public enum ADXIELoadBehavior : int
    {
        lbLoadAtStartup = 1,
        lbLoadOnDemand = 2,
        lbDisconnected = 0
    }
}
