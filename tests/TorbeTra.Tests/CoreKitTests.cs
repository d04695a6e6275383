/*
 * Checks the core kit's value types without a browser: Url comparison and path building, Registry
 * values written and read back through paths, and FileSystem writes, moves and deletes in a temp
 * folder.
 */
using System;
using System.IO;
using TELTATRO.CoreKit;
using Xunit;

namespace TorbeTra.Tests
{
	public class CoreKitTests
	{
		[Fact]
		public void UrlsCompareByValueAndResolveRelativeParts()
		{
			// A "resources:" URL is the same with or without the leading slash.
			Assert.Equal(new Url("resources:/Images/x.bmp"), new Url("resources:Images/x.bmp"));

			IUrl page = new Url("file:///tmp/help/topics/a.htm?x=1#top");
			Assert.False(page.IsFolderPath);
			Assert.True(page.HasExtensionIn("htm;html"));
			IUrl folder = page.ToFolder();
			Assert.True(folder.IsFolderPath);
			// The folder of a.htm is topics/, and "../" climbs to help/; the query and fragment
			// are gone from the result.
			Assert.Equal("file:///tmp/help/TorbeTraSearchCache.xml", folder.AddFile("../TorbeTraSearchCache.xml").ToString());
			// EqualsPlain accepts the bare path without the query and fragment, where Equals does
			// not.
			Assert.True(page.EqualsPlain(new Url("/tmp/help/topics/a.htm")));
			Assert.False(page.Equals(new Url("/tmp/help/topics/a.htm")));

			IUrl web = new Url("http://host/help/wwhelp/wwhimpl/js/html/index.htm");
			Assert.Equal("http://host/help/wwhelp/wwhimpl/js/html/TorbeTraSearchCache.xml", web.ToFolder().AddFile("TorbeTraSearchCache.xml").ToString());
			// An http URL is not found as a file.
			Assert.False(web.DoesFileExist());
		}

		[Fact]
		public void RegistryPathsReadBackWhatWasWritten()
		{
			string root = @"Software\TorbeTraTests\" + Guid.NewGuid().ToString("N");
			using (Registry r = new Registry(Microsoft.Win32.Registry.CurrentUser))
			{
				r.Set(root + @"\Flags\Seen", true);
				// The value is written with backslashes and read with slashes; both separators
				// reach the same key.
				Assert.True(r.GetBool(root + "/Flags/Seen", false));
			}
			PropertyPath pp = new PropertyPath();
			pp.Add("CurrentUser");
			// The path starts with the hive's name, then the key's parts.
			pp.AddRange(root.Split('\\'));
			Registry settings = new Registry(pp);

			settings.Set("Mode", DayOfWeek.Friday.ToString());
			Assert.Equal(DayOfWeek.Friday, (DayOfWeek)settings.GetEnum("Mode", DayOfWeek.Monday));
			// A missing value gives the default.
			Assert.Equal(DayOfWeek.Monday, (DayOfWeek)settings.GetEnum("Missing", DayOfWeek.Monday));

			Assert.Empty(settings.GetStringList("Phrases"));
			StringList list = new StringList();
			list.Add("a");
			list.Add("b");
			list.Add("a");
			// RemoveAll drops both "a" entries, leaving only "b".
			list.RemoveAll("a");
			settings.SetList("Phrases", list);
			Assert.Equal(new string[] { "b" }, settings.GetStringList("Phrases").ToArray());

			DateTime next = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Local);
			settings.Set("News/Next", next);
			Assert.Equal(next, settings.GetDateTime("News/Next", DateTime.MinValue));
		}

		[Fact]
		public void FilesAreWrittenIntoNewFoldersAndFoldersMove()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			// AddFile with a name and an extension makes 1.lansatix, as the check after the move
			// confirms; the write creates the Vault folder.
			IUrl file = new Url(dir).AddFolder("Vault").AddFile("1", "lansatix");
			FileSystem.Shared.WriteToDisk(new byte[] { 1, 2 }, file);
			using (Stream s = FileSystem.Shared.OpenFile(file))
				Assert.Equal(2, s.Length);

			FileSystem.Shared.MoveFile(new Url(dir).AddFolder("Vault"), new Url(dir).AddFolder("Moved"));
			Assert.True(new Url(dir).AddFolder("Moved").AddFile("1.lansatix").DoesFileExist());
			FileSystem.Shared.DeleteFolder(new Url(dir));
			Assert.False(new Url(dir).DoesDirectoryExist());
		}
	}
}
