/*
 * Declares the commands of the Capture menu; each gives its menu title and some a tool tip. The
 * capture controller tells them apart by type: apart from Restore Last Capture, a command whose
 * type name begins with FileNewCapture is a capture kind, and that type name is stored as the last
 * kind, so renaming such a type leaves an already stored kind unmatched. The ViewToggle commands
 * each flip one capture setting.
 */
using TELTATRO.AppKit;

namespace B3.CaptureEditorApi
{
	/// <summary>
	/// The Capture menu; its owner fills it.
	/// </summary>
	[MenuCommandGroup]
	public class MenuCaptureCommand : MenuCommand
	{
		public override string MenuTitle { get { return "Capture"; } }
	}

	/// <summary>
	/// Enabled only while the controller has a preset window; the window's rectangle is copied,
	/// frame included.
	/// </summary>
	public class FileNewCaptureActiveWindowCommand : Command
	{
		public override string MenuTitle { get { return "Capture Window"; } }
		public override string ToolTipText { get { return "Captures the browser window with its frame"; } }
	}

	/// <summary>
	/// Enabled only while a preset page window is set; that window's rectangle is copied.
	/// </summary>
	public class FileNewCaptureActiveWindowWithoutFrameCommand : Command
	{
		public override string MenuTitle { get { return "Capture Web Page"; } }
		public override string ToolTipText { get { return "Captures the web page without the window's frame"; } }
	}

	/// <summary>
	/// Canceled by Escape or by a drag with no width or height.
	/// </summary>
	public class FileNewCaptureRegionCommand : Command
	{
		public override string MenuTitle { get { return "Capture Region"; } }
		public override string ToolTipText { get { return "Captures a region of the screen you drag out"; } }
	}

	/// <summary>
	/// Takes the primary screen's bounds, the kind that unmatched names also fall back to.
	/// </summary>
	public class FileNewCaptureFullScreenCommand : Command
	{
		public override string MenuTitle { get { return "Capture Full Screen"; } }
	}

	public class FileNewCaptureFullScreenWithoutTaskBarCommand : Command
	{
		public override string MenuTitle { get { return "Capture Screen without Task Bar"; } }
	}

	/// <summary>
	/// Replays the stored kind; disabled while none is stored.
	/// </summary>
	public class FileNewCaptureLastCommand : Command
	{
		public override string MenuTitle { get { return "Repeat Last Capture"; } }
	}

	/// <summary>
	/// Enabled only while the last saved file still exists.
	/// </summary>
	public class FileNewCaptureRestoreLastCommand : Command
	{
		public override string MenuTitle { get { return "Restore Last Capture"; } }
		public override string ToolTipText { get { return "Opens the last capture again"; } }
	}

	/// <summary>
	/// Waits 3000 ms before copying the screen instead of 300.
	/// </summary>
	public class ViewToggleDelayedCaptureCommand : Command
	{
		public override string MenuTitle { get { return "Delayed Capture"; } }
		public override string ToolTipText { get { return "Waits a few seconds before capturing"; } }
	}

	public class ViewToggleMagnifierCommand : Command
	{
		public override string MenuTitle { get { return "Magnifier"; } }
		public override string ToolTipText { get { return "Shows a magnified view near the pointer while you drag out a region"; } }
	}

	public class ViewToggleCaptureSoundEffectCommand : Command
	{
		public override string MenuTitle { get { return "Capture Sound"; } }
	}

	public class ViewToggleSendToClipboardOnCaptureCommand : Command
	{
		public override string MenuTitle { get { return "Send to Clipboard"; } }
		public override string ToolTipText { get { return "Copies each capture to the clipboard"; } }
	}

	public class MiscOpenCapturesFolderCommand : Command
	{
		public override string MenuTitle { get { return "Open Captures Folder"; } }
	}
}
