using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
    /// <summary>
    /// String rules shared by the library: names from the registry, the designer and the keyboard
    /// are compared without regard to case, in the invariant culture.
    /// </summary>
    internal static class Globals
    {
        internal static bool CompareOBDELIXStrings(string a, string b)
        {
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase) == 0;
        }

        internal static int IndexOfOBDELIXString(string s, string value)
        {
            return s.IndexOf(value, StringComparison.OrdinalIgnoreCase);
        }

        internal static string ToUpperOBDELIXString(string s)
        {
            return s.ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Fills the list with the keyboard shortcuts of the container, keyed by their upper-cased
        /// text.
        /// </summary>
        internal static void CollectShortcuts(IContainer container, SortedList shortcuts)
        {
            shortcuts.Clear();
            if (container == null)
                return;
            foreach (IComponent component in container.Components)
            {
                ADXIEKeyboardShortcut shortcut = component as ADXIEKeyboardShortcut;
                if (shortcut != null && shortcut.ShortcutText.Length > 0)
                    shortcuts[ToUpperOBDELIXString(shortcut.ShortcutText)] = shortcut;
            }
        }

        /// <summary>
        /// IObjectWithSite.GetSite: the site's interface asked for, or E_FAIL without a site.
        /// </summary>
        internal static int QuerySite(object site, ref Guid riid, out IntPtr ppvSite)
        {
            ppvSite = IntPtr.Zero;
            if (site == null)
                return unchecked((int)0x80004005);
            IntPtr unknown = Marshal.GetIUnknownForObject(site);
            try
            {
                return Marshal.QueryInterface(unknown, ref riid, out ppvSite);
            }
            finally
            {
                Marshal.Release(unknown);
            }
        }
    }
}
