/*
 * Removes the ObjectType value from a class's CLSID registry key when that class is unregistered
 * from COM. It looks under the classes root first and uses the current user's Software\Classes
 * only when no CLSID key exists there.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Security;

namespace ObroVik.IE
{
    public partial class ADXIEModule : System.ComponentModel.Component, IObjectWithSite, ADXIEWebBrowserEvents_Event
    {
        public partial class ADXIECommandDispatcher : Component
        {
            /// <summary>
            /// ComUnregisterFunction makes COM unregistration call this method with the type being
            /// removed.
            /// </summary>
            [ComUnregisterFunction]
            public static void UnregisterIECommand(Type t)
            {
                bool found = false;
                // Format "B" yields the braced GUID text that names CLSID subkeys.
                string clsidKey = t.GUID.ToString("B");
                try
                {
                    // This first open only checks whether the key exists; it does not change
                    // anything.
                    using (OBDELIXRegistry hkcrKey = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + clsidKey, false))
                        if (hkcrKey.CurrentKey != null)
                            found = true;
                    // Only one hive is edited: the classes-root key when found, otherwise the
                    // current-user key.
                    if (found)
                    {
                        using (OBDELIXRegistry hkcrKey = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + clsidKey, true))
                            if (hkcrKey.CurrentKey != null)
                                hkcrKey.CurrentKey.DeleteValue("ObjectType", false);
                    }
                    else
                    {
                        using (OBDELIXRegistry hkcuKey = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\" + clsidKey, true))
                            if (hkcuKey.CurrentKey != null)
                                hkcuKey.CurrentKey.DeleteValue("ObjectType", false);
                    }
                }
                catch { }
            }
        }
    }
}
