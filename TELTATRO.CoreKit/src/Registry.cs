using System;
using System.Globalization;
using Microsoft.Win32;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// Settings in the Windows registry below one key. A path names a value: its segments,
	/// separated by '/' or '\', are subkeys of that key, and the last segment is the value name.
	/// Getters return the default when the value is missing; setters create missing keys.
	/// </summary>
	public class Registry : IDisposable
	{
		private static Registry smShared;
		private static Registry smSharedTorbeTra;

		private RegistryKey mRoot;
		private string mBasePath;

		/// <summary>
		/// Paths are relative to the given key; the key is not closed by Dispose.
		/// </summary>
		public Registry(RegistryKey root)
		{
			mRoot = root;
			mBasePath = "";
		}

		/// <summary>
		/// The first segment names the hive, as a field of Microsoft.Win32.Registry
		/// ("CurrentUser"); the others are the subkeys that paths are relative to.
		/// </summary>
		public Registry(PropertyPath path)
		{
			mRoot = (RegistryKey)typeof(Microsoft.Win32.Registry).GetField(path[0]).GetValue(null);
			mBasePath = string.Join("\\", path.GetRange(1, path.Count - 1).ToArray());
		}

		/// <summary>
		/// The settings of the running application.
		/// </summary>
		public static Registry Shared
		{
			get { return smShared; }
			set { smShared = value; }
		}

		/// <summary>
		/// The settings the company's products share.
		/// </summary>
		public static Registry SharedTorbeTra
		{
			get { return smSharedTorbeTra; }
			set { smSharedTorbeTra = value; }
		}

		public void Dispose()
		{
		}

		public bool GetBool(string path, bool def)
		{
			object v = GetValue(path);
			return v == null ? def : Convert.ToInt32(v, CultureInfo.InvariantCulture) != 0;
		}

		public int GetInt(string path, int def)
		{
			object v = GetValue(path);
			return v == null ? def : Convert.ToInt32(v, CultureInfo.InvariantCulture);
		}

		public string GetString(string path, string def)
		{
			object v = GetValue(path);
			return v == null ? def : v.ToString();
		}

		/// <summary>
		/// Reads the name of a value of the default's enum type, as Set(path, value.ToString())
		/// wrote it.
		/// </summary>
		public object GetEnum(string path, Enum def)
		{
			string name = GetString(path, null);
			if (name == null || !Enum.IsDefined(def.GetType(), name))
				return def;
			return Enum.Parse(def.GetType(), name);
		}

		public DateTime GetDateTime(string path, DateTime def)
		{
			string s = GetString(path, null);
			return s == null ? def : DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}

		/// <summary>
		/// Never null: a missing value gives an empty list.
		/// </summary>
		public StringList GetStringList(string path)
		{
			StringList list = new StringList();
			string[] values = GetValue(path) as string[];
			if (values != null)
				list.AddRange(values);
			return list;
		}

		public void Set(string path, bool value)
		{
			SetValue(path, value ? 1 : 0, RegistryValueKind.DWord);
		}

		public void Set(string path, int value)
		{
			SetValue(path, value, RegistryValueKind.DWord);
		}

		/// <summary>
		/// A null value removes the setting, so its default is read again.
		/// </summary>
		public void Set(string path, string value)
		{
			if (value == null)
			{
				string name;
				using (RegistryKey key = OpenKey(path, true, out name))
				{
					if (key != null)
						key.DeleteValue(name, false);
				}
				return;
			}
			SetValue(path, value, RegistryValueKind.String);
		}

		public void Set(string path, DateTime value)
		{
			SetValue(path, value.ToString("o", CultureInfo.InvariantCulture), RegistryValueKind.String);
		}

		public void SetList(string path, StringList list)
		{
			SetValue(path, list.ToArray(), RegistryValueKind.MultiString);
		}

		private object GetValue(string path)
		{
			string name;
			using (RegistryKey key = OpenKey(path, false, out name))
			{
				return key == null ? null : key.GetValue(name);
			}
		}

		private void SetValue(string path, object value, RegistryValueKind kind)
		{
			string name;
			using (RegistryKey key = OpenKey(path, true, out name))
			{
				key.SetValue(name, value, kind);
			}
		}

		/// <summary>
		/// Opens the key that holds the value of the path, creating it when writable.
		/// </summary>
		private RegistryKey OpenKey(string path, bool create, out string name)
		{
			string full = (mBasePath + "\\" + path.Replace('/', '\\')).Trim('\\');
			int i = full.LastIndexOf('\\');
			name = full.Substring(i + 1);
			string subKey = i < 0 ? "" : full.Substring(0, i);
			return create ? mRoot.CreateSubKey(subKey) : mRoot.OpenSubKey(subKey);
		}
	}
}
