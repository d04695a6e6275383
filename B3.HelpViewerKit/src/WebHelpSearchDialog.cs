using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using B3.IndexingSqlKit;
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

	/// <summary>
	/// The query box, its search button, and a button that keeps the query among the box's
	/// choices.
	/// </summary>
	public class SearchTopBar : ToolStrip
	{
		public SearchTopBar()
		{
			ComboBox = new ToolStripComboBox { Width = 260, ToolTipText = "Words to find; * stands for any letters, ? for one" };
			SearchButton = new ToolStripButton("Search");
			FavoritesButton = new ToolStripButton("Keep");
			FavoritesButton.ToolTipText = "Keep this query among the choices";
			FavoritesButton.Click += delegate
			{
				if (ComboBox.Text.Length > 0 && !ComboBox.Items.Contains(ComboBox.Text))
					ComboBox.Items.Add(ComboBox.Text);
			};
			GripStyle = ToolStripGripStyle.Hidden;
			Items.AddRange(new ToolStripItem[] { ComboBox, SearchButton, FavoritesButton });
		}

		public ToolStripComboBox ComboBox { get; private set; }
		public ToolStripButton SearchButton { get; private set; }
		public ToolStripButton FavoritesButton { get; private set; }
	}

	/// <summary>
	/// Searches a help system and lists the topics found by title; choosing one (double-click or
	/// Enter) asks for its link to be opened.
	/// </summary>
	public class SearchPane : UserControl
	{
		private ListBox mHits = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

		public SearchPane()
		{
			TopBar = new SearchTopBar { Dock = DockStyle.Top };
			Controls.Add(mHits);
			Controls.Add(TopBar);
			TopBar.SearchButton.Click += delegate { Search(TopBar.ComboBox.Text); };
			TopBar.ComboBox.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter)
					Search(TopBar.ComboBox.Text);
			};
			mHits.DoubleClick += delegate { OpenSelected(); };
			mHits.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter)
					OpenSelected();
			};
		}

		public SearchTopBar TopBar { get; private set; }

		public LocalHelpSystem HelpSystem { get; set; }

		public ListBox Hits { get { return mHits; } }

		public event OpenLinkRequestEventHandler OpenLinkRequest;

		public void Search(string query)
		{
			TopBar.ComboBox.Text = query;
			mHits.Items.Clear();
			if (HelpSystem == null)
				return;
			List<TopicEntry> hits;
			try
			{
				hits = HelpSystem.Search(query);
			}
			catch (Exception e)
			{
				// A database that is gone (Clear Search Databases) is built again when the help
				// system is opened again.
				new UserAssistent(this).ReportException("Searching failed: " + e.Message);
				return;
			}
			foreach (TopicEntry hit in hits)
				mHits.Items.Add(hit);
			if (mHits.Items.Count > 0)
				mHits.SelectedIndex = 0;
		}

		private void OpenSelected()
		{
			TopicEntry hit = mHits.SelectedItem as TopicEntry;
			OpenLinkRequestEventHandler handler = OpenLinkRequest;
			if (hit != null && handler != null)
				handler(this, new OpenLinkEventArgs(new Url(hit.Url)));
		}
	}

	/// <summary>
	/// The search pane over the database of a help system; it searches for the start string as
	/// it opens.
	/// </summary>
	public class WebHelpSearchDialog : Dialog
	{
		public WebHelpSearchDialog()
		{
			SearchPane = new SearchPane { Dock = DockStyle.Fill };
			Controls.Add(SearchPane);
			ClientSize = new Size(420, 360);
			Text = "Search Help";
		}

		public SearchPane SearchPane { get; private set; }
		public RemoteHelpSystemController RemoteHelpSystemController { get; set; }
		public string StartString { get; set; }

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible)
				return;
			SearchPane.HelpSystem = RemoteHelpSystemController == null ? null : RemoteHelpSystemController.LocalHelpSystem;
			SearchPane.Search(StartString ?? "");
		}

		public void CloseDialog()
		{
			Close();
		}
	}
}
