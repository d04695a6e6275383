/*
 * A browser toolbar band that acts as a command responder. The constructors register it with
 * CommandRouter for UI updates, and Dispose unregisters it. After loading, InitialSetup builds the
 * tool strip, refreshes command state, may show the spread-the-word dialog and starts timed update
 * checks. OnCommand first offers each command to the responder controllers, then dispatches by
 * command type. Each handler only sets enabled or visible state in update mode and performs its
 * action otherwise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.CheckForUpdatesKit;
using TELTATRO.InternetExplorerAddOnBaseKit;
using mshtml;
using SHDocVw;
using Application = TELTATRO.AppKit.Application;

namespace TELTATRO.InternetExplorerAddOnKit
{
	public class CustomIEToolbar : CustomIEToolbarBase, IResponder
	{
		/// <summary>
		/// Static, so one lock is shared by every toolbar in the process; InitialSetup,
		/// InitiateUpdateUI and OnFakeIdle all hold it while touching CommandRouter.
		/// </summary>
		static Object smLock = new Object();

		CustomToolStrip mToolstrip;
		UserAssistent mUA;
		CheckForUpdatesController mCheckForUpdatesController;

		public CustomIEToolbar()
			: base()
		{
			CommandRouter.StartUpdate(this);
		}

		public CustomIEToolbar(int mode)
			: base(mode)
		{
			CommandRouter.StartUpdate(this);
		}

		protected override void Dispose(Boolean disposing)
		{
			// The band is unregistered first so no UI update reaches it while the update
			// controller and any disposable responder controllers are torn down, and only then
			// does the base dispose.
			CommandRouter.StopUpdate(this);

			if (mCheckForUpdatesController != null)
			{
				mCheckForUpdatesController.Shutdown();
				mCheckForUpdatesController = null;
			}

			foreach (IResponderController rc in mResponderControllers)
			{
				if (rc is IDisposable)
					(rc as IDisposable).Dispose();
			}

			base.Dispose(disposing);
		}

		public CustomAddOn CustomAddOn
		{
			// The cast of a null Application.Shared yields null, so this throws
			// NullReferenceException before the application exists, and InvalidCastException if
			// Shared is another application type.
			get { return EmbeddedApplication.AddOn; }
		}

		public AddOnEmbeddedApplication EmbeddedApplication
		{
			get { return (AddOnEmbeddedApplication)Application.Shared; }
		}

		public CustomToolStrip ToolStrip
		{
			get { return mToolstrip; }
		}

		public UserAssistent UA
		{
			get { return this.mUA; }
		}

		protected override void CreateToolStrip()
		{
			mUA = new UserAssistent(this);

			mToolstrip = new CustomToolStrip();
			mToolstrip.Location = new System.Drawing.Point(0, 0);
			mToolstrip.Name = "mToolstrip";
			mToolstrip.TabIndex = 0;
			mToolstrip.Dock = DockStyle.Fill;
			mToolstrip.GripStyle = ToolStripGripStyle.Hidden;
			// Rounded border, strip border and background painting are all turned off on this
			// renderer.
			CustomToolStripProfessionalRenderer cr = new CustomToolStripProfessionalRenderer();
			cr.EnableRoundBorder = false;
			cr.EnableRenderToolStripBorder = false;
			cr.EnableRenderToolStripBackground = false;
			mToolstrip.Renderer = cr;
			this.Controls.Add(mToolstrip);
		}

		void InitialSetup()
		{
			// Items must exist before UpdateUI so it has states to set. The update controller
			// needs Application.Shared.RegistryRoot, so this must run after the application
			// exists.
			lock (smLock)
			{
				MainInitializeToolStrip();
				CommandRouter.UpdateUI(null);
				SpreadTheWordDialog.TryRunDialog(this);
				mCheckForUpdatesController = new CheckForUpdatesController(Application.Shared.RegistryRoot);
				mCheckForUpdatesController.NewUpdatesAvailable += new EventHandler(mCheckForUpdatesController_NewUpdatesAvailable);
				mCheckForUpdatesController.EnableTimerChecks = true;
				mCheckForUpdatesController.BeginCheckForUpdates(this);
			}
		}

		protected override void InitiateUpdateUI()
		{
			base.InitiateUpdateUI();
			lock (smLock)
			{
				CommandRouter.UpdateUI(null);
			}
		}

		void mCheckForUpdatesController_NewUpdatesAvailable(object sender, EventArgs e)
		{
			// Re-posts to the control's own thread with BeginInvoke, because the dialog is shown
			// from there and the event need not arrive on it.
			BeginInvoke(new MethodInvoker(NewUpdatesAvailable));
		}

		void NewUpdatesAvailable()
		{
			// The default of DateTime.MinValue means no postponement and the dialog shows. After
			// Retry stores now plus one day, any notice within that day returns here.
			DateTime nextCheck = Registry.Shared.GetDateTime("NextUpdateCheck", DateTime.MinValue);
			if (nextCheck > DateTime.Now)
				return;

			String message = String.Format("There are new update(s) available for {0}.\n\nDo you want to view them?", GlobalVariables.ProgramTitle);

			using (UpdatesAvailableDialog uad = new UpdatesAvailableDialog())
			{
				uad.Message = message;
				uad.CheckForUpdatesController = mCheckForUpdatesController;

				DialogResult dr = uad.Run(this);
				if (dr == DialogResult.Retry)
				{
					// TimeSpan(1, 0, 0, 0) is one day.
					DateTime next = DateTime.Now.Add(new TimeSpan(1, 0, 0, 0));
					Registry.Shared.Set("NextUpdateCheck", next);
					return;
				}
				else if (dr == DialogResult.OK)
				{
					dr = mCheckForUpdatesController.RunViewDialog(this);
					if (dr == DialogResult.Cancel)
						return;
				}
			}
		}

		public override void OnFakeIdle()
		{
			lock (smLock)
			{
				CommandRouter.UpdateUINow(this);
			}
		}

		/// <summary>
		/// When no shared application exists, setup is queued to the message loop instead of
		/// running now, because InitialSetup reads Application.Shared.
		/// </summary>
		public override void OnLoaded(int threadId)
		{
			// Got loaded
			// If we have an existing app, then its already been set up
			if (Application.Shared == null)
				BeginInvoke(new MethodInvoker(InitialSetup));
			else
				InitialSetup();
		}

		public void Navigate(IUrl path)
		{
			// Flags, post data and headers are passed as null and the target frame as a boxed
			// IntPtr.Zero. The path must be non-null because ToString is called on it.
			object oFlags = null;
			object oTargetFrameName = System.IntPtr.Zero;
			object oPostData = null;
			object oHeaders = null;
			IEApp.Navigate(path.ToString(), ref oFlags, ref oTargetFrameName, ref oPostData, ref oHeaders);
		}

		protected virtual bool OnDebugReportBugCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = Application.Shared.DebugReportUrl != null;
				return true;
			}

			Navigate(Application.Shared.DebugReportUrl);
			return true;
		}

		protected virtual bool OnHelpAboutCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = CustomAddOn.AboutImageUrl != null;
				ToolStripButton b = cc.Sender as ToolStripButton;
				// The toolbar image is loaded once, only when the button is a ToolStripButton
				// still without an image.
				if (b != null && b.Image == null && CustomAddOn.AboutImageToolbarUrl != null)
				{
					System.Drawing.Image image = ExternalImageManager.Shared.GetImage(CustomAddOn.AboutImageToolbarUrl);
					b.Image = image;
					b.DisplayStyle = ToolStripItemDisplayStyle.Image;
				}
				return true;
			}

			using (AboutDialog dlg = new AboutDialog())
			{
				dlg.Run(this, CustomAddOn.AboutImageUrl);
			}
			return false;
		}

		protected virtual IUrl HelpContentsUrl
		{
			get { return new Url("http://www.vendor.example/support/"); }
		}

		protected virtual bool OnHelpContentsCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = true;
				cc.ToolTipText = "Go to the Help Page";
				return true;
			}

			Navigate(HelpContentsUrl);

			return true;
		}

		protected virtual bool OnHelpGotoTorbeTraCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = (IEApp != null);
				return true;
			}


			IUrl url = new Url("http://www.vendor.example");

			Navigate(url);

			return true;
		}

		protected virtual bool OnHelpGotoUserForumsCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = Application.Shared.UserForumsUrl != null;
				return true;
			}


			Navigate(Application.Shared.UserForumsUrl);

			return true;
		}

		protected Boolean OnMiscCheckForUpdatesCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = true;
				return true;
			}

			DialogResult r = mCheckForUpdatesController.RunCheckDialog(this);
			if (r == DialogResult.Cancel)
			{
				cc.Aborted = true;
				return true;
			}

			return true;
		}

		protected Boolean OnMiscNewsDocumentAvailableCommand(CommandContext cc)
		{
			// Both values default to -1, so the item stays hidden until a version is recorded. For
			// example, available 5 and last displayed 3 shows the item, and clicking stores 5,
			// which hides it at the next update.
			Int32 lastDisplayed = Registry.SharedTorbeTra.GetInt("News/LastDisplayed", -1);
			Int32 availableVersion = Registry.SharedTorbeTra.GetInt("News/AvailableVersion", -1);

			if (cc.InUpdate)
			{
				cc.Enabled = true;
				cc.Visible = availableVersion > lastDisplayed;
				// Animation starts once per context while visible. Each tick alternates the text
				// colour between black and black lightened by 0.20.
				if (cc.AnimationTimer == null && cc.Visible)
				{
					Boolean over = false;
					MethodInvoker mi = delegate
					{
						HLSColor c = new HLSColor(Color.Black);
						c.Lighter(0.20F);
						if (over)
							cc.SenderItem.ForeColor = c.ToColor();
						else
							cc.SenderItem.ForeColor = Color.Black;
						over = !over;
					};

					cc.StartAnimate(2000, mi);
				}
				return true;
			}

			// With no stored link this navigates to a Url built from the empty default.
			String availableLink = Registry.SharedTorbeTra.GetString("News/AvailableLink", "");
			Navigate(new Url(availableLink));
			Registry.SharedTorbeTra.Set("News/LastDisplayed", availableVersion);

			return true;
		}

		protected virtual Boolean OnMiscSpreadTheWordCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				// Enabled only when the message version is positive.
				cc.Enabled = Application.Shared.SpreadTheWordMessageVersion > 0;
				return true;
			}

			using (SpreadTheWordDialog dlg = new SpreadTheWordDialog())
			{
				dlg.Message = Application.Shared.SpreadTheWordMessage;
				dlg.BodyMessage = Application.Shared.SpreadTheWordBodyMessage;
				dlg.Run(this);
			}

			return true;
		}

		protected virtual Boolean OnMiscPurchaseMadwearCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = true;
				return true;
			}


			Url url = new Url("http://www.vendor.example/store/c-13-madwear.aspx");

			Navigate(url);

			return true;
		}

		#region IResponder Members

		#region Responder Controllers
		/// <summary>
		/// Consulted in insertion order before this class's own handlers, and disposed in Dispose
		/// when they implement IDisposable.
		/// </summary>
		List<IResponderController> mResponderControllers = new List<IResponderController>();

		protected IList<IResponderController> ResponderControllers
		{
			get { return mResponderControllers; }
		}

		#endregion

		public virtual Boolean OnCommand(CommandContext cc)
		{
			Boolean result;

			foreach (IResponderController rc in mResponderControllers)
			{
				// The first controller returning true ends dispatch, so it overrides any handler
				// below.
				result = rc.OnCommand(cc);
				if (result)
					return result;
			}

			// The "is" test also matches subclasses, so a command derived from an earlier type
			// goes to the earlier handler.
			if (cc.Command is EditPasteThisCommand)
				return OnEditPasteThisCommand(cc);
			else if (cc.Command is MiscSpreadTheWordCommand)
				return OnMiscSpreadTheWordCommand(cc);
			else if (cc.Command is MiscNewsDocumentAvailableCommand)
				return OnMiscNewsDocumentAvailableCommand(cc);
			else if (cc.Command is MiscCheckForUpdatesCommand)
				return OnMiscCheckForUpdatesCommand(cc);
			else if (cc.Command is HelpGotoTorbeTraCommand)
				return OnHelpGotoTorbeTraCommand(cc);
			else if (cc.Command is HelpAboutCommand)
				return OnHelpAboutCommand(cc);
			else if (cc.Command is HelpGotoUserForumsCommand)
				return OnHelpGotoUserForumsCommand(cc);
			else if (cc.Command is DebugReportBugCommand)
				return OnDebugReportBugCommand(cc);
			else if (cc.Command is HelpContentsCommand)
				return OnHelpContentsCommand(cc);
			else if (cc.Command is MiscPurchaseMadwearCommand)
				return OnMiscPurchaseMadwearCommand(cc);
			// False marks the command as not handled here.
			return false;
		}

		protected void MainInitializeToolStrip()
		{
			InitializeToolStrip();
			AddTestLinks();
		}

		protected virtual void InitializeToolStrip()
		{
			Command.AddLabelTo(mToolstrip, Title);
		}

		protected virtual void AddTestLinks()
		{
			// With no test links no menu is added.
			if (CustomAddOn.TestLinks.Count == 0)
				return;

			ToolStripItem tsi = new MenuGenericCommand("Test Links").AddTo(this, mToolstrip);
			ToolStripDropDown tr = Command.GetDropDownItem(tsi);

			foreach (IUrl uri in CustomAddOn.TestLinks)
			{
				new FileOpenThisFileCommand(uri).AddTo(this, tr);
			}
		}

		protected virtual Boolean OnEditPasteThisCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = (this.HTMLDocument != null);
				return true;
			}

			Object nullobj = null;
			// Argument must be a String or the cast throws. It replaces the clipboard contents,
			// then the browser's paste runs on them.
			Clipboard.SetText((String)cc.Argument);
			IEApp.ExecWB(OLECMDID.OLECMDID_PASTE, OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref nullobj, ref nullobj);

			return false;
		}

		public virtual IResponder GetFirstResponder()
		{
			return CommandRouter.GetCurrentResponder(this);
		}

		public virtual IResponder GetNextResponder()
		{
			// The next responder is looked up from the parent control.
			return CommandRouter.FindResponder(Parent);
		}

		public virtual void SelectPrimary()
		{
			Select();
		}

		public virtual void UpdateUI()
		{
			// Requires CreateToolStrip to have run, or mToolstrip is null.
			mToolstrip.UpdateUI();
		}

		#endregion
	}
}
