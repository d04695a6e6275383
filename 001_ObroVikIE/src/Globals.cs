using System;
using System.Globalization;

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
    }
}
