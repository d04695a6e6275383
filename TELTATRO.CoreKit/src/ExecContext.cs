using System;
using System.Diagnostics;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// Where a piece of work reports: its last error, its log, its status text and its progress.
	/// Controllers share one context unless they are given their own.
	/// </summary>
	public class ExecContext
	{
		public delegate void IncProgressDelegate(int delta);
		public delegate void SetProgressDelegate(int value, int max);

		private static readonly ExecContext smShared = new ExecContext();

		private Exception mLastException;
		private string mStatus;

		public event IncProgressDelegate IncProgressEvent;
		public event SetProgressDelegate SetProgressEvent;

		public static ExecContext Shared
		{
			get { return smShared; }
		}

		public Exception LastException
		{
			get { return mLastException; }
			set { mLastException = value; }
		}

		public string Status
		{
			get { return mStatus; }
		}

		public void SetStatus(string status)
		{
			mStatus = status;
			Trace.WriteLine(status);
		}

		public void LogException(string message)
		{
			Trace.TraceError(message);
		}

		public void LogStandard(string message)
		{
			Trace.TraceInformation(message);
		}

		/// <summary>
		/// Raised on the thread that does the work.
		/// </summary>
		public void IncProgress(int delta)
		{
			IncProgressDelegate handler = IncProgressEvent;
			if (handler != null)
				handler(delta);
		}

		public void SetProgress(int value, int max)
		{
			SetProgressDelegate handler = SetProgressEvent;
			if (handler != null)
				handler(value, max);
		}
	}
}
