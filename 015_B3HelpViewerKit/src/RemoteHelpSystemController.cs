using System;
using B3.CoreKit;
using TELTATRO.CoreKit;

namespace B3.HelpViewerKit
{
	/// <summary>
	/// The searchable database of a help system.
	/// </summary>
	public class LocalHelpSystem
	{
	}

	/// <summary>
	/// Builds the local search database of a help system from its search cache file.
	/// </summary>
	public class RemoteHelpSystemController : IDisposable
	{
		private IUrl mSourceUrl;

		public RemoteHelpSystemController(IUrl source)
		{
			mSourceUrl = source;
		}

		public event EventHandler DownloadComplete;

		public IUrl SourceUrl { get { return mSourceUrl; } }

		public WorkerThread Worker { get; private set; }

		public Exception SavedException { get; private set; }

		public LocalHelpSystem LocalHelpSystem { get; private set; }

		public void BeginDownload()
		{
			throw new NotImplementedException();
		}

		public void Dispose()
		{
		}
	}
}
