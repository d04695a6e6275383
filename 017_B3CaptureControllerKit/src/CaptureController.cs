using System;
using TELTATRO.AppKit;

namespace B3.CaptureControllerKit
{
	/// <summary>
	/// Handles the capture commands for a responder.
	/// </summary>
	public class CaptureController : ResponderController, IResponderController, IDisposable
	{
		public CaptureController(IResponder r) : base(r)
		{
		}

		public bool CheckCaptureInstalled { get; set; }

		/// <summary>
		/// The window that window captures take.
		/// </summary>
		public IntPtr PresetWindow { get; set; }

		/// <summary>
		/// The page window that page captures take.
		/// </summary>
		public IntPtr PresetWebPage { get; set; }

		public bool OnCommand(CommandContext cc)
		{
			return false;
		}

		public void Dispose()
		{
		}
	}
}
