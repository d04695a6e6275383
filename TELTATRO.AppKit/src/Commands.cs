using System;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// The group attribute decides where a command is listed; these two are the Tools and Help
	/// menus themselves.
	/// </summary>
	[MenuCommandGroup]
	public class MenuToolsCommand : MenuCommand
	{
		public override string MenuTitle { get { return "Tools"; } }
	}

	[MenuCommandGroup]
	public class MenuHelpCommand : MenuCommand
	{
		public override string MenuTitle { get { return "Help"; } }
	}

	[HelpCommandGroup]
	public class HelpAboutCommand : Command
	{
		/// <summary>
		/// Built on each read, so it follows the program title.
		/// </summary>
		public override string MenuTitle { get { return "About " + GlobalVariables.ProgramTitle; } }
	}

	[HelpCommandGroup]
	public class HelpGotoTorbeTraCommand : Command
	{
		public override string MenuTitle { get { return "TorbeTra on the Web"; } }
		public override string ToolTipText { get { return "Go to the TorbeTra home page"; } }
	}

	[HelpCommandGroup]
	public class HelpGotoUserForumsCommand : Command
	{
		public override string MenuTitle { get { return "User Forums"; } }
	}

	[HelpCommandGroup]
	public class HelpContentsCommand : Command
	{
		public override string MenuTitle { get { return "Help Contents"; } }
	}

	[HelpCommandGroup]
	public class DebugReportBugCommand : Command
	{
		public override string MenuTitle { get { return "Report a Bug"; } }
	}

	[MiscCommandGroup]
	public class MiscCheckForUpdatesCommand : Command
	{
		public override string MenuTitle { get { return "Check for Updates..."; } }
	}

	[MiscCommandGroup]
	public class MiscSpreadTheWordCommand : Command
	{
		public override string MenuTitle { get { return "Spread the Word..."; } }
	}

	[MiscCommandGroup]
	public class MiscPurchaseMadwearCommand : Command
	{
		public override string MenuTitle { get { return "Purchase"; } }
	}

	[MiscCommandGroup]
	public class MiscNewsDocumentAvailableCommand : Command
	{
		public override string MenuTitle { get { return "News"; } }
		public override string ToolTipText { get { return "News are available"; } }
	}

	/// <summary>
	/// These page actions also belong to the Help group, not to a menu of their own.
	/// </summary>
	[HelpCommandGroup]
	public class HelpResetSearchHighlightingCommand : Command
	{
		public override string MenuTitle { get { return "Remove Search Highlighting"; } }
	}

	[HelpCommandGroup]
	public class HelpCollapseAllCommand : Command
	{
		public override string MenuTitle { get { return "Collapse All"; } }
	}

	[HelpCommandGroup]
	public class HelpExpandAllCommand : Command
	{
		public override string MenuTitle { get { return "Expand All"; } }
	}

	[HelpCommandGroup]
	public class HelpSyncTocCommand : Command
	{
		public override string MenuTitle { get { return "Sync TOC"; } }
	}

	[HelpCommandGroup]
	public class HelpCollapseAllTOCCommand : Command
	{
		public override string MenuTitle { get { return "Collapse TOC"; } }
	}

	[HelpCommandGroup]
	public class HelpExpandAllTOCCommand : Command
	{
		public override string MenuTitle { get { return "Expand TOC"; } }
	}

	/// <summary>
	/// Pastes its text into the page; the title shows the label and the text.
	/// </summary>
	public class EditPasteThisCommand : Command
	{
		private string mLabelPrefix;

		/// <summary>
		/// The text is the command's argument; the label only goes in front of it in the title.
		/// </summary>
		public EditPasteThisCommand(string labelPrefix, string text) : base(text)
		{
			mLabelPrefix = labelPrefix;
		}

		protected string LabelPrefix { get { return mLabelPrefix; } }

		/// <summary>
		/// For example, the prefix "Paste: " and the text "abc" give the title "Paste: abc".
		/// </summary>
		public override string MenuTitle { get { return mLabelPrefix + Argument; } }
	}

	/// <summary>
	/// Opens its location.
	/// </summary>
	public class FileOpenThisFileCommand : Command
	{
		/// <summary>
		/// The URL is the argument, and its ToString is the title.
		/// </summary>
		public FileOpenThisFileCommand(IUrl url) : base(url)
		{
		}

		public override string MenuTitle { get { return Argument.ToString(); } }
	}
}
