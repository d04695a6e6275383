/*
 * Declares the help viewer's search commands, grouped by the help command group attribute; only
 * the quick search builds a toolbar item of its own.
 */
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace B3.HelpViewerKit
{
	/// <summary>
	/// The quick search box: a combo box of earlier phrases; Enter searches for the text.
	/// </summary>
	[HelpCommandGroup]
	public class HelpQuickSearchCommand : Command
	{
		public override string MenuTitle { get { return "Search"; } }
		public override string ToolTipText { get { return "Type a phrase and press Enter to search"; } }

		/// <summary>
		/// Replaces the default item with a combo box; Enter passes the box's current text to
		/// Invoke, so the search runs on whatever was typed or picked.
		/// </summary>
		protected override ToolStripItem CreateItem(bool inDropDown)
		{
			ToolStripComboBox combo = new ToolStripComboBox();
			combo.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter)
				{
					e.Handled = true;
					Invoke(combo, combo.Text);
				}
			};
			return combo;
		}
	}

	[HelpCommandGroup]
	public class HelpDoSearchCommand : Command
	{
		public override string MenuTitle { get { return "Go"; } }
		public override string ToolTipText { get { return "Search for the phrase"; } }
	}

	[HelpCommandGroup]
	public class HelpSearchCommand : Command
	{
		public override string MenuTitle { get { return "Search Help..."; } }
	}

	/// <summary>
	/// Shows how the search database of the help system comes along.
	/// </summary>
	[HelpCommandGroup]
	public class HelpDownloadRemoteProgressCommand : Command
	{
		public override string MenuTitle { get { return "Search database"; } }
		/// <summary>
		/// Shows the item as text only, with no image.
		/// </summary>
		public override ToolStripItemDisplayStyle DisplayStyle { get { return ToolStripItemDisplayStyle.Text; } }
	}

	[HelpCommandGroup]
	public class ViewSearchClearHistoryCommand : Command
	{
		public override string MenuTitle { get { return "Clear Search History"; } }
		public override string ToolTipText { get { return "Forgets the phrases you searched for"; } }
	}
}
