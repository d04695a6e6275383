using System;
using System.Threading;
using TELTATRO.CoreKit;

namespace B3.CoreKit
{
	/// <summary>
	/// The work was stopped because the user asked for it.
	/// </summary>
	public class ThreadUserAbortedException : Exception
	{
		public ThreadUserAbortedException() : base("The operation was canceled.")
		{
		}
	}

	/// <summary>
	/// Runs a piece of work on a thread of its own, reporting through its ExecContext. The work
	/// calls CheckCanceled at its steps; once CancelThreadAsync is asked for, that throws
	/// ThreadUserAbortedException.
	/// </summary>
	public class WorkerThread : Controller
	{
		private Thread mThread;
		private volatile bool mCancel;

		public WorkerThread(ThreadStart work)
		{
			ExecContext = new ExecContext();
			mThread = new Thread(work);
			mThread.IsBackground = true;
		}

		public void Start()
		{
			mThread.Start();
		}

		/// <summary>
		/// Asks the work to stop at its next step; returns at once.
		/// </summary>
		public void CancelThreadAsync()
		{
			mCancel = true;
		}

		public void CheckCanceled()
		{
			if (mCancel)
				throw new ThreadUserAbortedException();
		}
	}
}
