using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using B3.CoreKit;
using B3.IndexingSqlKit;
using HtmlAgilityPack;
using TELTATRO.CoreKit;

namespace B3.HelpViewerKit
{
	/// <summary>
	/// The searchable database of a help system.
	/// </summary>
	public class LocalHelpSystem
	{
		private DatabaseImporter mDatabase;

		public LocalHelpSystem(DatabaseImporter database)
		{
			mDatabase = database;
		}

		public List<TopicEntry> Search(string query)
		{
			return mDatabase.Search(query);
		}
	}

	/// <summary>
	/// Builds the local search database of a help system from its search cache file:
	///   &lt;TorbeTraSearchCache&gt;&lt;Topic Url="topic address, relative to the file"/&gt;...&lt;/TorbeTraSearchCache&gt;
	/// A worker thread first gathers the listed topics (title and text), then imports them into
	/// a database in the cache folder, reporting each one through its ExecContext. Its events,
	/// and DownloadComplete, come on the thread that began the download when that thread has a
	/// message loop.
	/// </summary>
	public class RemoteHelpSystemController : IDisposable
	{
		private IUrl mSourceUrl;
		private bool mDisposed;

		public RemoteHelpSystemController(IUrl source)
		{
			mSourceUrl = source;
		}

		public event EventHandler DownloadComplete;

		public IUrl SourceUrl { get { return mSourceUrl; } }

		/// <summary>
		/// The work while it runs, else null.
		/// </summary>
		public WorkerThread Worker { get; private set; }

		/// <summary>
		/// Why the last build failed: ThreadUserAbortedException when it was canceled.
		/// </summary>
		public Exception SavedException { get; private set; }

		public LocalHelpSystem LocalHelpSystem { get; private set; }

		public void BeginDownload()
		{
			SynchronizationContext caller = SynchronizationContext.Current;
			WorkerThread worker = null;
			worker = new WorkerThread(delegate { Build(worker, caller); });
			Worker = worker;
			worker.Start();
		}

		private void Build(WorkerThread worker, SynchronizationContext caller)
		{
			Exception error = null;
			LocalHelpSystem result = null;
			try
			{
				List<TopicEntry> topics = new List<TopicEntry>();
				XmlDocument cache = new XmlDocument();
				cache.LoadXml(Download(mSourceUrl));
				foreach (XmlElement e in cache.DocumentElement.SelectNodes("Topic"))
				{
					worker.CheckCanceled();
					topics.Add(ReadTopic(mSourceUrl.ToFolder().AddFile(e.GetAttribute("Url"))));
				}

				DatabaseImporter database = new DatabaseImporter(DatabaseImporter.CacheFolder.AddFile(Name(mSourceUrl), "sdf"));
				database.Create();
				ExecContext exe = worker.ExecContext;
				Raise(caller, delegate { exe.SetProgress(0, topics.Count); });
				database.Import(topics, delegate
				{
					worker.CheckCanceled();
					Raise(caller, delegate { exe.IncProgress(1); });
				});
				result = new LocalHelpSystem(database);
			}
			catch (Exception e)
			{
				error = e;
			}
			Raise(caller, delegate
			{
				SavedException = error;
				LocalHelpSystem = result;
				Worker = null;
				EventHandler handler = DownloadComplete;
				if (handler != null && !mDisposed)
					handler(this, EventArgs.Empty);
			});
		}

		private static TopicEntry ReadTopic(IUrl url)
		{
			HtmlDocument page = new HtmlDocument();
			page.LoadHtml(Download(url));
			HtmlNode title = page.DocumentNode.SelectSingleNode("//title");
			HtmlNode body = page.DocumentNode.SelectSingleNode("//body") ?? page.DocumentNode;
			return new TopicEntry
			{
				Url = url.ToString(),
				Title = title != null ? WebUtility.HtmlDecode(title.InnerText).Trim() : url.ToString(),
				// Each piece of text stays a word of its own, so that the words of neighbouring
				// elements don't run together.
				Text = WebUtility.HtmlDecode(string.Join(" ", body.DescendantsAndSelf().Where(n => n.NodeType == HtmlNodeType.Text).Select(n => n.InnerText).ToArray()))
			};
		}

		private static string Download(IUrl url)
		{
			using (WebClient client = new WebClient())
			{
				client.Encoding = Encoding.UTF8;
				return client.DownloadString(url.ToString());
			}
		}

		/// <summary>
		/// The database's file name: a digest of the source address.
		/// </summary>
		private static string Name(IUrl source)
		{
			using (SHA1 sha = SHA1.Create())
				return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(source.ToString()))).Replace("-", "");
		}

		private static void Raise(SynchronizationContext caller, SendOrPostCallback action)
		{
			if (caller != null)
				caller.Post(action, null);
			else
				action(null);
		}

		/// <summary>
		/// Stops a build that still runs; nothing is told when it ends.
		/// </summary>
		public void Dispose()
		{
			mDisposed = true;
			WorkerThread worker = Worker;
			if (worker != null)
				worker.CancelThreadAsync();
		}
	}
}
