using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// Images and icons embedded in an assembly, found by key: the resource's path inside the
	/// part's Resources folder, without its file extension ("Folder/Name.Image").
	/// </summary>
	public class ApplicationResources
	{
		private static readonly ApplicationResources smShared = new ApplicationResources();
		private Dictionary<string, object> mCache = new Dictionary<string, object>();

		public static ApplicationResources Shared { get { return smShared; } }

		public Image GetImage(Type anchor, string key)
		{
			return (Image)Load(anchor.Assembly, key, delegate(Stream s) { return Image.FromStream(s); });
		}

		public Icon GetSharedIcon(Type anchor, string key)
		{
			return (Icon)Load(anchor.Assembly, key, delegate(Stream s) { return new Icon(s); });
		}

		/// <summary>
		/// The resource of that name (or that name plus an extension), or null.
		/// </summary>
		internal object Load(Assembly assembly, string key, Converter<Stream, object> read)
		{
			string id = assembly.FullName + "|" + key;
			lock (mCache)
			{
				object value;
				if (mCache.TryGetValue(id, out value))
					return value;
				foreach (string name in assembly.GetManifestResourceNames())
				{
					string n = name.Replace('\\', '/');
					if (n == key || (n.StartsWith(key + ".") && n.IndexOf('.', key.Length + 1) < 0))
					{
						using (Stream s = assembly.GetManifestResourceStream(name))
						{
							MemoryStream copy = new MemoryStream();
							s.CopyTo(copy);
							copy.Position = 0;
							value = read(copy);
						}
						break;
					}
				}
				mCache[id] = value;
				return value;
			}
		}
	}

	/// <summary>
	/// Images named by Url: "resources:" Urls are images embedded in the program's assemblies,
	/// file Urls are read from disk.
	/// </summary>
	public class ExternalImageManager
	{
		private static readonly ExternalImageManager smShared = new ExternalImageManager();

		public static ExternalImageManager Shared { get { return smShared; } }

		public Image GetImage(IUrl url)
		{
			string text = url.ToString();
			if (text.StartsWith("resources:"))
			{
				string key = text.Substring("resources:".Length);
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (assembly.IsDynamic)
						continue;
					Image image = (Image)ApplicationResources.Shared.Load(assembly, key, delegate(Stream s) { return Image.FromStream(s); });
					if (image != null)
						return image;
				}
				return null;
			}
			return url.DoesFileExist() ? Image.FromFile(url.ToFileSystemPath()) : null;
		}
	}
}
