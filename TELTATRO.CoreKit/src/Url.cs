/*
 * Url parses text into one of three forms: a resource address, a local path (from a plain path, or
 * from a file: URL with its query and fragment kept apart), or an address of any other scheme.
 * Each member branches on which of mPath and mAddress is set. AddFile and AddFolder return new
 * Urls and never change this one; AddFolder and AsFolderText give AddFile a folder form. Plain
 * strips the query and fragment for folder tests, extensions and EqualsPlain. Equality and hashing
 * both go through ToString.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// Holds a web address or resource as text with '/' separators, and a file location as a
	/// local path. ToString gives what a browser can navigate to: the address, or a file: URL.
	/// Two Urls are equal when their text is equal, ignoring case.
	/// </summary>
	public class Url : IUrl
	{
		private const string ResourcesScheme = "resources:";

		private static IUrl smCompanyUserApplicationDataPath;
		private static IUrl smUserPicturesPath;

		// Local path for files and folders, else null.
		private string mPath;
		// Query and fragment of a file: URL.
		private string mSuffix = "";
		// Address for every other scheme, else null.
		private string mAddress;

		/// <summary>
		/// The scheme pattern needs at least two characters before the colon, so "C:\Data" is taken
		/// as a local path and not as an address.
		/// </summary>
		public Url(string url)
		{
			if (url.StartsWith(ResourcesScheme, StringComparison.OrdinalIgnoreCase))
			{
				// "resources:/Images/x.bmp" and "resources:Images/x.bmp" name the same resource.
				mAddress = ResourcesScheme + url.Substring(ResourcesScheme.Length).TrimStart('/', '\\').Replace('\\', '/');
			}
			else if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				Uri uri = new Uri(url);
				mPath = uri.LocalPath;
				mSuffix = uri.Query + uri.Fragment;
				if (uri.AbsolutePath.EndsWith("/") && !mPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
					mPath += Path.DirectorySeparatorChar;
			}
			else if (Regex.IsMatch(url, @"^[A-Za-z][A-Za-z0-9+.\-]+:"))
			{
				mAddress = url;
			}
			else
			{
				mPath = url.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
			}
		}

		/// <summary>
		/// The user's data folder of the company; the application sets it at start-up.
		/// </summary>
		public static IUrl CompanyUserApplicationDataPath
		{
			get
			{
				// AddFolder("") adds the trailing separator, so the default counts as a folder
				// path.
				if (smCompanyUserApplicationDataPath == null)
					smCompanyUserApplicationDataPath = new Url(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).AddFolder("");
				return smCompanyUserApplicationDataPath;
			}
			set { smCompanyUserApplicationDataPath = value; }
		}

		public static IUrl UserPicturesPath
		{
			get
			{
				if (smUserPicturesPath == null)
					smUserPicturesPath = new Url(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)).AddFolder("");
				return smUserPicturesPath;
			}
			set { smUserPicturesPath = value; }
		}

		public bool IsFolderPath
		{
			get
			{
				string s = mPath ?? Plain(mAddress);
				return s.EndsWith("/") || s.EndsWith("\\");
			}
		}

		public IUrl AddFile(string relPath)
		{
			if ((mPath == null && !mAddress.StartsWith(ResourcesScheme)) || (mPath != null && relPath.IndexOfAny(new char[] { '?', '#' }) >= 0))
				return new Url(new Uri(new Uri(AsFolderText()), relPath).AbsoluteUri);
			// Resources are joined as text: "resources:Images/" plus "x.bmp".
			if (mPath == null)
				return new Url(AsFolderText() + relPath);
			// A relative path that has its own scheme replaces this location.
			if (Regex.IsMatch(relPath, @"^[A-Za-z][A-Za-z0-9+.\-]+:"))
				return new Url(relPath);
			char sep = Path.DirectorySeparatorChar;
			string path = mPath.TrimEnd(sep) + sep + relPath.Replace('\\', sep).Replace('/', sep).TrimStart(sep);
			// GetFullPath collapses dot segments: "C:\Data\" plus "..\Logs\a.txt" gives
			// "C:\Logs\a.txt".
			string full = Path.GetFullPath(path);
			// Puts the trailing separator back, so an added folder stays a folder.
			if (path.EndsWith(sep.ToString()) && !full.EndsWith(sep.ToString()))
				full += sep;
			return new Url(full);
		}

		public IUrl AddFile(string name, string ext)
		{
			return AddFile(name + "." + ext);
		}

		public IUrl AddFolder(string name)
		{
			string sep = mPath == null ? "/" : Path.DirectorySeparatorChar.ToString();
			// An empty name leaves the name unchanged, so AddFile("") returns this location in
			// folder form.
			string folder = name.Length == 0 || name.EndsWith("/") || name.EndsWith("\\") ? name : name + sep;
			return AddFile(folder);
		}

		public IUrl ToFolder()
		{
			if (IsFolderPath)
				return this;
			if (mPath != null)
				return new Url(Path.GetDirectoryName(mPath.TrimEnd(Path.DirectorySeparatorChar)).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
			string s = Plain(mAddress);
			return new Url(s.Substring(0, s.LastIndexOf('/') + 1));
		}

		public bool HasExtensionIn(string list)
		{
			// "page.HTML" matches the list "htm; .html", because entries are trimmed, dots are
			// removed and case is ignored.
			string ext = Path.GetExtension((mPath ?? Plain(mAddress)).TrimEnd('/', '\\')).TrimStart('.');
			foreach (string e in list.Split(';'))
			{
				if (string.Equals(e.Trim().TrimStart('.'), ext, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		public bool EqualsPlain(IUrl other)
		{
			return other != null && string.Equals(Plain(ToString()), Plain(other.ToString()), StringComparison.OrdinalIgnoreCase);
		}

		public bool DoesFileExist()
		{
			return mPath != null && File.Exists(mPath);
		}

		public bool DoesDirectoryExist()
		{
			return mPath != null && Directory.Exists(mPath);
		}

		public string ToFileSystemPath()
		{
			return mPath ?? new Uri(mAddress).LocalPath;
		}

		public override string ToString()
		{
			if (mPath == null)
				return mAddress;
			// A relative path is resolved against the current directory each time this is called.
			return new Uri(Path.GetFullPath(mPath)).AbsoluteUri + mSuffix;
		}

		public override bool Equals(object obj)
		{
			return obj is IUrl && string.Equals(ToString(), obj.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			// Uses the same case-insensitive comparison as Equals, so Urls that are equal get the
			// same hash.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		private string AsFolderText()
		{
			string s = ToString();
			// Without the trailing "/", Uri resolution would replace the last segment instead of
			// appending below it.
			return IsFolderPath ? s : s + "/";
		}

		/// <summary>
		/// The text without query and fragment.
		/// </summary>
		private static string Plain(string s)
		{
			int i = s.IndexOfAny(new char[] { '?', '#' });
			return i < 0 ? s : s.Substring(0, i);
		}
	}
}
