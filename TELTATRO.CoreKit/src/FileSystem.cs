using System;
using System.IO;

namespace TELTATRO.CoreKit
{
	public enum FileCopy { Overwrite }
	public enum FileTreeOperation { Recursive }
	public enum FolderCopy { CreateFolders }
	public enum ReadOnlyAction { None }
	public enum PostCopyAction { DeleteSource }

	/// <summary>
	/// File and folder operations on file Urls.
	/// </summary>
	public class FileSystem
	{
		private static readonly FileSystem smShared = new FileSystem();

		public static FileSystem Shared
		{
			get { return smShared; }
		}

		public void CreateDirectory(IUrl folder)
		{
			Directory.CreateDirectory(folder.ToFileSystemPath());
		}

		/// <summary>
		/// Copies the files that match the pattern (and that the filter, when given, accepts)
		/// from the source tree into the target tree, overwriting, creating the folders, and
		/// deleting each source file once it is copied. Read-only flags are left as they are.
		/// </summary>
		public void CopyContents(FileCopy copy, IUrl src, IUrl dst, string pattern, Predicate<IUrl> filter, FileTreeOperation operation, FolderCopy folders, ReadOnlyAction readOnly, PostCopyAction post)
		{
			string from = Path.GetFullPath(src.ToFileSystemPath());
			string to = dst.ToFileSystemPath();
			foreach (string file in Directory.GetFiles(from, pattern, SearchOption.AllDirectories))
			{
				if (filter != null && !filter(new Url(file)))
					continue;
				string target = Path.Combine(to, file.Substring(from.TrimEnd(Path.DirectorySeparatorChar).Length + 1));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target, true);
				File.Delete(file);
			}
		}

		/// <summary>
		/// Deletes the folder with all it holds; throws when that fails.
		/// </summary>
		public void DeleteFolder(IUrl folder)
		{
			DeleteFolder(folder, true);
		}

		public void DeleteFolder(IUrl folder, bool recursive)
		{
			Directory.Delete(folder.ToFileSystemPath(), recursive);
		}

		public void DeleteFile(IUrl file)
		{
			File.Delete(file.ToFileSystemPath());
		}

		/// <summary>
		/// Moves a file or a folder.
		/// </summary>
		public void MoveFile(IUrl src, IUrl dst)
		{
			string from = src.ToFileSystemPath().TrimEnd(Path.DirectorySeparatorChar);
			string to = dst.ToFileSystemPath().TrimEnd(Path.DirectorySeparatorChar);
			if (Directory.Exists(from))
				Directory.Move(from, to);
			else
				File.Move(from, to);
		}

		/// <summary>
		/// Opens the file for reading; the caller disposes the stream.
		/// </summary>
		public Stream OpenFile(IUrl file)
		{
			return File.OpenRead(file.ToFileSystemPath());
		}

		/// <summary>
		/// Writes the file, creating its folders.
		/// </summary>
		public void WriteToDisk(byte[] data, IUrl file)
		{
			string path = file.ToFileSystemPath();
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data);
		}
	}
}
