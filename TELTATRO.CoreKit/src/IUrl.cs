namespace TELTATRO.CoreKit
{
	/// <summary>
	/// A location: a file or folder on disk, a web address, or an embedded resource
	/// ("resources:Folder/Name"). A folder location ends with a separator.
	/// </summary>
	public interface IUrl
	{
		bool IsFolderPath { get; }

		/// <summary>
		/// Appends a file name, or a relative path with folders, inside this location.
		/// </summary>
		IUrl AddFile(string relPath);
		IUrl AddFile(string name, string ext);
		IUrl AddFolder(string name);

		/// <summary>
		/// The folder that holds this location; a folder location is returned as it is.
		/// </summary>
		IUrl ToFolder();

		/// <summary>
		/// True when the extension is one of a ';'-separated list, such as "htm;html".
		/// </summary>
		bool HasExtensionIn(string list);

		/// <summary>
		/// Compares without query and fragment.
		/// </summary>
		bool EqualsPlain(IUrl other);

		bool DoesFileExist();
		bool DoesDirectoryExist();
		string ToFileSystemPath();
	}
}
