/*
 * Names the browser command whose state changed; -1 stands for updating all commands.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ObroVik.IE
{
    [ComVisible(false)]
    public enum ADXIECommandStateChangeConstants
    {
        cscNavigateForward = 1,
        cscNavigateBack = 2,
        cscUpdateCommands = -1
    }
}
