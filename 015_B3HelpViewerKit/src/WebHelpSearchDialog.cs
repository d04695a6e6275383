using System;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace B3.HelpViewerKit
{
	public class OpenLinkEventArgs : EventArgs
	{
		public OpenLinkEventArgs(IUrl url)
		{
			Url = url;
		}

		public IUrl Url { get; private set; }
	}

	public delegate void OpenLinkRequestEventHandler(object sender, OpenLinkEventArgs e);

	public class SearchTopBar : ToolStrip
	{
		public ToolStripComboBox ComboBox { get; private set; }
		public ToolStripButton FavoritesButton { get; private set; }
	}

	public class SearchPane : UserControl
	{
		public SearchTopBar TopBar { get; private set; }
		public event OpenLinkRequestEventHandler OpenLinkRequest;
	}

	public class WebHelpSearchDialog : Dialog
	{
		public SearchPane SearchPane { get; private set; }
		public RemoteHelpSystemController RemoteHelpSystemController { get; set; }
		public string StartString { get; set; }

		public void CloseDialog()
		{
			Close();
		}
	}
}
