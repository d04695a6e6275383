using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using Application = TELTATRO.AppKit.Application;

namespace TELTATRO.CheckForUpdatesKit
{
	/// <summary>
	/// One release in the update feed.
	/// </summary>
	public class UpdateInfo
	{
		public Version Version;
		public string Link;
		public string Notes;

		public override string ToString()
		{
			return "Version " + Version;
		}
	}

	/// <summary>
	/// Finds releases newer than the running application in the update feed: an XML file
	///   &lt;Updates&gt;&lt;Update Version="1.2.0.0" Link="download address"&gt;notes&lt;/Update&gt;...&lt;/Updates&gt;
	/// read from the address kept in the application's settings (Updates/FeedUrl under the
	/// registry root), by default the vendor's.
	/// </summary>
	public class CheckForUpdatesController
	{
		private const string DefaultFeedUrl = "http://www.vendor.example/updates/{0}.xml";
		private static readonly TimeSpan TimerPeriod = TimeSpan.FromDays(1);

		private string mRegistryRoot;
		private System.Threading.Timer mTimer;
		private Thread mThread;
		private volatile bool mShutdown;

		public event EventHandler NewUpdatesAvailable;

		public CheckForUpdatesController(string registryRoot)
		{
			mRegistryRoot = registryRoot;
		}

		/// <summary>
		/// On: the background check runs again every day.
		/// </summary>
		public bool EnableTimerChecks
		{
			set
			{
				if (mTimer != null)
					mTimer.Dispose();
				mTimer = value ? new System.Threading.Timer(delegate { BeginCheckForUpdates(null); }, null, TimerPeriod, TimerPeriod) : null;
			}
		}

		public IUrl FeedUrl
		{
			get
			{
				PropertyPath pp = new PropertyPath();
				pp.Add("CurrentUser");
				pp.Add("Software");
				pp.Add("AppDataLow");
				pp.Add("Software");
				pp.Add(GlobalVariables.Company);
				pp.Add(mRegistryRoot);
				return new Url(new Registry(pp).GetString("Updates/FeedUrl", string.Format(DefaultFeedUrl, mRegistryRoot)));
			}
		}

		/// <summary>
		/// The running application's version.
		/// </summary>
		public Version CurrentVersion
		{
			get { return Application.Shared.GetType().Assembly.GetName().Version; }
		}

		/// <summary>
		/// The releases newer than the running one, newest first. Throws when the feed can't be
		/// read.
		/// </summary>
		public List<UpdateInfo> GetNewUpdates()
		{
			XmlDocument feed = new XmlDocument();
			using (WebClient client = new WebClient())
				feed.LoadXml(client.DownloadString(FeedUrl.ToString()));
			List<UpdateInfo> updates = new List<UpdateInfo>();
			Version current = CurrentVersion;
			foreach (XmlElement e in feed.DocumentElement.SelectNodes("Update"))
			{
				UpdateInfo u = new UpdateInfo { Version = new Version(e.GetAttribute("Version")), Link = e.GetAttribute("Link"), Notes = e.InnerText.Trim() };
				if (u.Version > current)
					updates.Add(u);
			}
			updates.Sort(delegate(UpdateInfo a, UpdateInfo b) { return b.Version.CompareTo(a.Version); });
			return updates;
		}

		/// <summary>
		/// Checks on a thread of its own; NewUpdatesAvailable comes from that thread when there are
		/// newer releases. A feed that can't be read is left for the next check.
		/// </summary>
		public void BeginCheckForUpdates(Control owner)
		{
			if (mShutdown || (mThread != null && mThread.IsAlive))
				return;
			mThread = new Thread(delegate()
			{
				try
				{
					if (GetNewUpdates().Count > 0 && !mShutdown && NewUpdatesAvailable != null)
						NewUpdatesAvailable(this, EventArgs.Empty);
				}
				catch (Exception e)
				{
					ExecContext.Shared.LogException(e.Message);
				}
			});
			mThread.IsBackground = true;
			mThread.Start();
		}

		/// <summary>
		/// Checks while the user waits: says when the application is up to date, reports a
		/// failed check, or offers to view the new releases. Cancel while checking aborts the check;
		/// nothing reaches the closed dialog.
		/// </summary>
		public DialogResult RunCheckDialog(Control owner)
		{
			List<UpdateInfo> updates = null;
			Exception error = null;
			bool closed = false;
			using (CheckingDialog dlg = new CheckingDialog())
			{
				Thread worker = new Thread(delegate()
				{
					try
					{
						updates = GetNewUpdates();
					}
					catch (Exception e)
					{
						error = e;
					}
					lock (dlg)
					{
						if (!closed)
							dlg.BeginInvoke(new MethodInvoker(delegate { dlg.DialogResult = DialogResult.OK; }));
					}
				});
				worker.IsBackground = true;
				dlg.Shown += delegate { worker.Start(); };
				DialogResult r = dlg.Run(owner);
				lock (dlg)
					closed = true;
				if (r == DialogResult.Cancel)
				{
					worker.Abort();
					return DialogResult.Cancel;
				}
			}
			UserAssistent ua = new UserAssistent(owner);
			if (error != null)
			{
				ua.ReportException("Checking for updates failed: " + error.Message);
				return DialogResult.Abort;
			}
			if (updates.Count == 0)
			{
				ua.ConfirmOK(GlobalVariables.ProgramTitle + " is up to date.");
				return DialogResult.OK;
			}
			ua.Format("There are new update(s) available for {0}.\n\nDo you want to view them?", GlobalVariables.ProgramTitle);
			return ua.ConfirmYesNo() ? RunViewDialog(owner) : DialogResult.No;
		}

		/// <summary>
		/// Lists the new releases with their notes and download links.
		/// </summary>
		public DialogResult RunViewDialog(Control owner)
		{
			List<UpdateInfo> updates;
			try
			{
				updates = GetNewUpdates();
			}
			catch (Exception e)
			{
				new UserAssistent(owner).ReportException("Checking for updates failed: " + e.Message);
				return DialogResult.Abort;
			}
			using (ViewUpdatesDialog dlg = new ViewUpdatesDialog(updates))
				return dlg.Run(owner);
		}

		/// <summary>
		/// Stops the timer; a check still running tells no one.
		/// </summary>
		public void Shutdown()
		{
			mShutdown = true;
			EnableTimerChecks = false;
		}

		private class CheckingDialog : Dialog
		{
			public CheckingDialog()
			{
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(210, 50) };
				this.Controls.Add(new Label { AutoSize = true, Text = "Checking for updates...", Location = new Point(12, 12) });
				this.Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(12, 30), Width = 270, Height = 14 });
				this.Controls.Add(cancel);
				this.CancelButton = cancel;
				this.ClientSize = new Size(300, 80);
				this.Text = "Check for Updates";
			}
		}

		private class ViewUpdatesDialog : Dialog
		{
			public ViewUpdatesDialog(List<UpdateInfo> updates)
			{
				ListBox list = new ListBox { Name = "mUpdates", Location = new Point(12, 12), Size = new Size(150, 160) };
				TextBox notes = new TextBox { Name = "mNotes", Multiline = true, ReadOnly = true, Location = new Point(170, 12), Size = new Size(300, 136) };
				LinkLabel link = new LinkLabel { Name = "mLink", AutoSize = true, Location = new Point(170, 155) };
				Button close = new Button { Text = "Close", DialogResult = DialogResult.OK, Location = new Point(395, 180) };
				list.SelectedIndexChanged += delegate
				{
					UpdateInfo u = (UpdateInfo)list.SelectedItem;
					notes.Text = u.Notes;
					link.Text = u.Link;
				};
				link.LinkClicked += delegate
				{
					try
					{
						Process.Start(link.Text);
					}
					catch (Exception e)
					{
						UA.ReportException(e.Message);
					}
				};
				foreach (UpdateInfo u in updates)
					list.Items.Add(u);
				if (list.Items.Count > 0)
					list.SelectedIndex = 0;
				this.Controls.AddRange(new Control[] { list, notes, link, close });
				this.AcceptButton = close;
				this.ClientSize = new Size(482, 215);
				this.Text = "New Updates";
			}
		}
	}

	/// <summary>
	/// Says that there are new updates: OK views them, Retry reminds again in a day, Cancel
	/// closes.
	/// </summary>
	public class UpdatesAvailableDialog : Dialog
	{
		private Label mMessage = new Label { AutoSize = true, MaximumSize = new Size(380, 0), Location = new Point(12, 12) };

		public UpdatesAvailableDialog()
		{
			Button view = new Button { Text = "View", DialogResult = DialogResult.OK, Location = new Point(62, 90), Width = 100 };
			Button later = new Button { Text = "Remind Me Tomorrow", DialogResult = DialogResult.Retry, Location = new Point(168, 90), Width = 130 };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(304, 90), Width = 90 };
			this.Controls.AddRange(new Control[] { mMessage, view, later, cancel });
			this.AcceptButton = view;
			this.CancelButton = cancel;
			this.ClientSize = new Size(406, 125);
			this.Text = "Updates Available";
		}

		public string Message
		{
			get { return mMessage.Text; }
			set { mMessage.Text = value; }
		}

		public CheckForUpdatesController CheckForUpdatesController { get; set; }
	}
}
