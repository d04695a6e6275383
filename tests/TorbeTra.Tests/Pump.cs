using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorbeTra.Tests
{
	/// <summary>
	/// Runs the thread's message loop until the condition holds (or fails after the time).
	/// </summary>
	public static class Pump
	{
		public static void Until(Func<bool> condition, int milliseconds = 5000, bool allowTimeout = false)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (allowTimeout && watch.ElapsedMilliseconds >= milliseconds)
					return;
				Assert.True(watch.ElapsedMilliseconds < milliseconds, "timed out waiting");
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}
	}
}
