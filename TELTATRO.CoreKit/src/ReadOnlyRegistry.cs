using System;
using Microsoft.Win32;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// Reads the values of one registry key named in full, such as
	/// "HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft". A missing key reads as having no values.
	/// </summary>
	public class ReadOnlyRegistry : IDisposable
	{
		private RegistryKey mKey;
		private bool mOwnsKey;

		public ReadOnlyRegistry(string fullKeyPath)
		{
			int i = fullKeyPath.IndexOf('\\');
			string hive = i < 0 ? fullKeyPath : fullKeyPath.Substring(0, i);
			RegistryKey root;
			switch (hive.ToUpperInvariant())
			{
				case "HKEY_CURRENT_USER": root = Microsoft.Win32.Registry.CurrentUser; break;
				case "HKEY_CLASSES_ROOT": root = Microsoft.Win32.Registry.ClassesRoot; break;
				case "HKEY_USERS": root = Microsoft.Win32.Registry.Users; break;
				default: root = Microsoft.Win32.Registry.LocalMachine; break;
			}
			mOwnsKey = i >= 0;
			mKey = mOwnsKey ? root.OpenSubKey(fullKeyPath.Substring(i + 1)) : root;
		}

		/// <summary>
		/// A multi-string value, or null when it is missing.
		/// </summary>
		public string[] GetSystemStringArray(string valueName)
		{
			return mKey == null ? null : mKey.GetValue(valueName) as string[];
		}

		public void Dispose()
		{
			if (mOwnsKey && mKey != null)
				mKey.Close();
		}
	}
}
