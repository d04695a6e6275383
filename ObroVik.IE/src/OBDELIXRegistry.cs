using System;
using Microsoft.Win32;

namespace ObroVik.IE
{
    /// <summary>
    /// A registry key that may be missing: CurrentKey is null when the key does not exist or
    /// can't be opened, and every operation on such a key gives another missing key. Disposing
    /// closes the key, but never one of the predefined roots.
    /// </summary>
    public class OBDELIXRegistry : IDisposable
    {
        public static readonly OBDELIXRegistry ClassesRoot = new OBDELIXRegistry(Registry.ClassesRoot, false);
        public static readonly OBDELIXRegistry CurrentUser = new OBDELIXRegistry(Registry.CurrentUser, false);
        public static readonly OBDELIXRegistry LocalMachine = new OBDELIXRegistry(Registry.LocalMachine, false);

        private RegistryKey currentKey;
        private bool owned;

        private OBDELIXRegistry(RegistryKey key, bool owned)
        {
            this.currentKey = key;
            this.owned = owned;
        }

        public RegistryKey CurrentKey
        {
            get { return this.currentKey; }
        }

        public OBDELIXRegistry OpenKey(string subKey, bool writable)
        {
            return OpenSubKey(this, subKey, writable);
        }

        /// <summary>
        /// Opens the subkey for writing, creating it when it is missing.
        /// </summary>
        public OBDELIXRegistry CreateKey(string subKey)
        {
            return CreateSubKey(this, subKey);
        }

        public static OBDELIXRegistry CreateSubKey(OBDELIXRegistry parent, string subKey)
        {
            RegistryKey key = null;
            try
            {
                if (parent.currentKey != null)
                    key = parent.currentKey.CreateSubKey(subKey);
            }
            catch (Exception)
            {
            }
            return new OBDELIXRegistry(key, true);
        }

        public static OBDELIXRegistry OpenSubKey(OBDELIXRegistry parent, string subKey, bool writable)
        {
            RegistryKey key = null;
            try
            {
                if (parent.currentKey != null)
                    key = parent.currentKey.OpenSubKey(subKey, writable);
            }
            catch (Exception)
            {
            }
            return new OBDELIXRegistry(key, true);
        }

        public void Dispose()
        {
            if (this.owned && this.currentKey != null)
            {
                this.currentKey.Close();
                this.currentKey = null;
            }
        }
    }
}
