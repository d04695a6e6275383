/*
 * Checks that opening a help system builds a local search database and reports each stage in the
 * toolbar's status item. It also checks that the search dialog lists and opens hits, and that
 * canceling, failure and clearing the databases are reported. HelpSystem writes a fresh help
 * folder under the temp path, with a search cache listing as many topics as asked. WaitFor and
 * Pump.Until poll the status item's text. Dialogs the commands open are handled by Answers, either
 * with a fixed result or with a delegate that works the form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddOn.IxneTra;
using B3.HelpViewerKit;
using B3.IndexingSqlKit;
using TELTATRO.AppKit;
using TorbeTra.Tests;
using Xunit;

namespace IxneTra.Tests
{
	public class SearchDatabaseTests : IDisposable
	{
		private Toolbar mT = new Toolbar();

		public void Dispose()
		{
			mT.Dispose();
		}

		/// <summary>
		/// Shows the text of the build stage; clicking it asks to cancel or shows a failure.
		/// </summary>
		private ToolStripItem Status { get { return mT.Item<HelpDownloadRemoteProgressCommand>(); } }

		/// <summary>
		/// A copy of the search test help system whose cache lists the topics, numbered so that
		/// each entry is a topic of its own.
		/// </summary>
		private static string HelpSystem(int copies, params string[] extra)
		{
			// A new GUID-named folder on each call keeps help systems from sharing cache files.
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// The fixture files are copied first; long.htm and the cache written below are added
			// or overwrite copies of the same name.
			foreach (string f in Directory.GetFiles(Toolbar.DataPath("help/search")))
				File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
			// Many copies are of a long topic, so that building takes its time.
			File.WriteAllText(Path.Combine(dir, "long.htm"), "<html><body><p>" + string.Join(" ", Enumerable.Repeat("many words to index", 2000).ToArray()) + "</p></body></html>");
			// With more than two copies, each entry points at long.htm with its own query, e.g.
			// long.htm?n=0 to n=999 for 1000 copies. With one or two copies the entries alternate
			// a.htm and b.htm. Extra URLs go at the end of the list.
			List<string> topics = new List<string>();
			for (int i = 0; i < copies; i++)
				topics.Add("<Topic Url=\"" + (copies > 2 ? "long.htm?n=" + i : i % 2 == 0 ? "a.htm" : "b.htm") + "\"/>");
			topics.AddRange(extra.Select(e => "<Topic Url=\"" + e + "\"/>"));
			File.WriteAllText(Path.Combine(dir, "TorbeTraSearchCache.xml"), "<TorbeTraSearchCache>" + string.Join("", topics.ToArray()) + "</TorbeTraSearchCache>");
			// The URL of index.htm in the new folder, for navigating.
			return new Uri(Path.Combine(dir, "index.htm")).AbsoluteUri;
		}

		private void WaitFor(string status)
		{
			// Polls until the status item is visible and shows exactly this text.
			Pump.Until(() => Status.Visible && Status.Text == status, 60000);
		}

		[Fact]
		public void OpeningAHelpSystemBuildsItsDatabaseShowingTheProgress()
		{
			List<string> seen = new List<string>();
			bool bar = false;
			// A thousand long topics make the build slow enough for each stage's text to be seen.
			mT.Host.Browser.Navigate(HelpSystem(1000));
			Pump.Until(delegate
			{
				// Records a text only when it changes, so the list holds each stage once, in
				// order.
				if (Status.Visible && (seen.Count == 0 || seen.Last() != Status.Text))
					seen.Add(Status.Text);
				// The progress bar only needs to be visible at some poll, not at the end.
				bar |= mT.Bar.ToolStrip.Items.OfType<ToolStripProgressBar>().Single().Visible;
				return Status.Text == "Search database ready";
			}, 60000);
			Assert.Equal(new string[] { "Gathering search data...", "Creating search database...", "Search database ready" }, seen.ToArray());
			Assert.True(bar);
			// Once the database is ready, the bar switches its engine to WebHelp and offers the
			// command to use it.
			Assert.Equal(IxneTraCustomIEToolbar.WebSearchEngine.WebHelp, mT.Bar.SearchEngine);
			Assert.True(mT.Item<ToolsUseWebHelpCommand>().Available);
		}

		[Fact]
		public void AWebHelpSearchListsTheHitsAndOpensTheChosenTopic()
		{
			// Two copies give a.htm and b.htm; c.htm is added as a third topic.
			mT.Browse(HelpSystem(2, "c.htm"));
			WaitFor("Search database ready");
			string[] titles = null, wild = null;
			// Runs on the dialog that Enter opens. It records the first hits, tries the wildcard
			// queries, then double-clicks the second hit of c?ts.
			using (Answers answers = new Answers(delegate(Form f)
			{
				SearchPane pane = ((WebHelpSearchDialog)f).SearchPane;
				ListBox hits = pane.Hits;
				titles = hits.Items.Cast<TopicEntry>().Select(h => h.Title).ToArray();
				// In a query word, * and ? stand for letters of one word of the topic.
				wild = new string[] { "app*", "gr?w", "a*w" }.Select(q => { pane.Search(q); return string.Join(",", hits.Items.Cast<TopicEntry>().Select(h => h.Title).ToArray()); }).ToArray();
				pane.Search("c?ts");
				// The second hit opens b.htm, as asserted below.
				hits.SelectedIndex = 1;
				Toolbar.Raise(hits, "OnDoubleClick", EventArgs.Empty);
			}))
			{
				ToolStripComboBox combo = (ToolStripComboBox)mT.Item<HelpQuickSearchCommand>();
				combo.Text = "c?ts";
				Toolbar.Raise(combo, "OnKeyDown", new KeyEventArgs(Keys.Enter));
				Assert.True(answers.Done);
			}
			// Alpha has the word only in its text, after a heading.
			Assert.Equal(new string[] { "Alpha: feeding pets", "Beta: walking dogs" }, titles);
			// app* and gr?w each match only Orchard; a*w matches nothing, so its joined list is
			// empty.
			Assert.Equal(new string[] { "Orchard", "Orchard", "" }, wild);
			// The chosen topic loads into the second frame.
			Pump.Until(() => mT.Host.Browser.Window.Frames[1].Document.url.EndsWith("/b.htm"));
			// The quick-search phrase is stored first in the phrase history.
			Assert.Equal("c?ts", ((string[])Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\AppDataLow\Software\TorbeTra Software\IxneTra").GetValue("SearchPhrases"))[0]);

			// Clearing deletes the cache folder, after which the item shows disabled.
			ToolStripItem clear = mT.Item<ToolsClearDatabasesCommand>();
			Assert.True(clear.Enabled);
			clear.PerformClick();
			Assert.False(DatabaseImporter.CacheFolder.DoesDirectoryExist());
			Assert.False(mT.Item<ToolsClearDatabasesCommand>().Enabled);

			// A search in the database that is gone is reported, and the browser stays. The search
			// dialog, shown again, is closed after the report.
			using (Answers answers = new Answers(delegate(Form f)
			{
				// The handler runs for the error report while the search dialog is still open
				// behind it. BeginInvoke closes that dialog after the handler returns.
				WebHelpSearchDialog search = System.Windows.Forms.Application.OpenForms.OfType<WebHelpSearchDialog>().Single();
				search.BeginInvoke(new MethodInvoker(search.CloseDialog));
				f.DialogResult = DialogResult.OK;
			}))
			{
				ToolStripComboBox combo = (ToolStripComboBox)mT.Item<HelpQuickSearchCommand>();
				Toolbar.Raise(combo, "OnKeyDown", new KeyEventArgs(Keys.Enter));
				Assert.True(answers.Done);
				// Seen[0] is the text of the report.
				Assert.Contains("Searching failed: The database file cannot be found", answers.Seen[0]);
			}
			// The failure must neither dispose the bar nor hide the browser.
			Assert.False(mT.Bar.IsDisposed);
			Assert.True(mT.Host.Browser.Frame.Visible);
		}

		[Fact]
		public void BuildingCanBeCanceledAndAFailureIsReported()
		{
			mT.Browse(HelpSystem(1000));
			// Waiting for the first stage makes sure the click lands while building is under way.
			WaitFor("Gathering search data...");
			using (Answers answers = new Answers(DialogResult.Yes))
			{
				// Clicking the status item during a build asks whether to abort; Yes cancels.
				Status.PerformClick();
				Assert.Contains("Do you want to abort building the local search database?", Assert.Single(answers.Seen));
			}
			WaitFor("Database creation canceled");

			// missing.htm is listed in the cache but not present in the folder, so the build
			// fails.
			mT.Browse(HelpSystem(2, "missing.htm"));
			WaitFor("Database creation failed");
			using (Answers answers = new Answers(DialogResult.OK))
			{
				// Clicking after the failure shows one message that names the missing file.
				Status.PerformClick();
				Assert.Contains("missing.htm", Assert.Single(answers.Seen));
			}
			// Once the failure has been viewed, a UI update hides the status item.
			CommandRouter.UpdateUINow(mT.Bar);
			Assert.False(Status.Visible);
		}
	}
}
