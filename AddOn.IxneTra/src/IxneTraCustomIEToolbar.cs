/*
 * Adds an Internet Explorer toolbar that offers web or local help searches, screen-capture menus
 * and commands that drive frame-based help pages. On each completed page, OnDocumentComplete
 * checks the frames, asks the page script for a search file and starts a
 * RemoteHelpSystemController, either directly or from a BackgroundWorker, to build a local search
 * database whose progress feeds a toolbar progress bar. Commands pass through OnCommand, which
 * first presets the capture windows and then dispatches by command type to handlers that either
 * refresh UI state (cc.InUpdate) or act. The collapse, expand, sync and reset handlers rely on
 * FindHelpSystemType having set mTopicFrame and mTOCFrame, which happens when the web-help menu
 * drops down or a search link is opened. The quick-search phrase and the history generation
 * counter are static, and the history list lives in the shared registry, so every toolbar instance
 * in the process sees the same search state.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Xml;

using System.Runtime.InteropServices;

using mshtml;

using B3.CoreKit;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.InternetExplorerAddOnKit;

using TELTATRO.MshtmlKit;

using B3.HelpViewerKit;
using B3.IndexingSqlKit;

using B3.CaptureEditorApi;
using B3.CaptureControllerKit;

using TELTATRO.EvnoRio;

namespace AddOn.IxneTra
{
	//=========================================================
	// class IxneTraCustomIEToolbar (2007.09.21)
	//=========================================================
	[ComVisible(true)]
	[Guid("8642050E-37FA-4383-AD41-37DA18CC512F")]
	public class IxneTraCustomIEToolbar : CustomIEToolbar
	{
		#region Fields

		/// <summary>
		/// Text of the quick-search box, shared by every toolbar instance in the process; each UI
		/// update copies it back into mQuickSearch, so a change made in one window or a history
		/// clear shows up in all of them.
		/// </summary>
		private static string smQuickSearchPhrase = "";
		/// <summary>
		/// Generation counter for the search history: AddSearchPhraseToHistory and the
		/// clear-history command raise it, and OnHelpQuickSearchCommand reloads the registry list
		/// whenever a command's ChangeCount differs from it.
		/// </summary>
		private static int smSearchChangeCount		= 1;

		/// <summary>
		/// Guards mRemoteHelpSystemController and mLastDatabaseLocation, which are read and
		/// replaced both on the toolbar thread and inside mWorker's DoWork.
		/// </summary>
		private object							mDatabaseLocker = new object();
		/// <summary>
		/// Looks for a search cache file off the UI thread; OnDocumentComplete replaces it each
		/// time a new URL completes.
		/// </summary>
		private System.ComponentModel.BackgroundWorker mWorker			= null;

		/// <summary>
		/// URL of the page that last asked GenerateDatabase for a database; DoWork compares it with
		/// the current URL to tell whether a running download belongs to another page.
		/// </summary>
		private string							mLastDatabaseLocation = null;
		/// <summary>
		/// Limits the SQL Server Compact prompts to one per page; OnDocumentComplete clears it when
		/// the document URL differs from mCurrentUrl.
		/// </summary>
		private bool							mSqlPromptedOnThisPage = false;

		CaptureController						mCaptureController = null;
		/// <summary>
		/// Created in InitializeToolStrip and hidden; OnHelpDownloadRemoteProgressCommand shows it
		/// only while the download worker runs and its value is nonzero.
		/// </summary>
		private ToolStripProgressBar			mDatabaseProgressBar = null;
	    /// <summary>
	    /// Null when the page is not a recognised help layout; set by FindHelpSystemType and used
	    /// to enable and route the help commands.
	    /// </summary>
	    private HelpSystemType?					mHelpSystemType = null;
		/// <summary>
		/// Handle of the "Internet Explorer_Server" child window found in OnDocumentComplete;
		/// OnCommand passes it to the capture controller as the preset web page.
		/// </summary>
		private IntPtr							mInnerWindow = IntPtr.Zero;
		private LansaTixController				mLansaTixController = null;
		private ToolStripComboBox				mQuickSearch = null;
		private ToolStripItemResizer			mQuickSearchResizer = null;
		private RemoteHelpSystemController		mRemoteHelpSystemController = null;
		/// <summary>
		/// Created on the first local search and reused afterwards, so its OpenLinkRequest handler
		/// is attached only once.
		/// </summary>
		private WebHelpSearchDialog				mSearchDialog = null;
		private ToolStripItem					mSearchEngineSelector = null;
		/// <summary>
		/// Set when a download completes and cleared when the user clicks the status item, so the
		/// final database status shows only until it is acknowledged.
		/// </summary>
		private bool							mShowDatabaseMessage = false;
		/// <summary>
		/// Content frame found by FindHelpSystemType; null when no layout matched or the layout has
		/// no such frame.
		/// </summary>
		private IHTMLWindow2					mTopicFrame = null;
		/// <summary>
		/// Contents-tree frame found by FindHelpSystemType; the TOC commands return false when it
		/// is null.
		/// </summary>
		private IHTMLWindow2					mTOCFrame = null;
		/// <summary>
		/// Engine actually in use; it may hold WebHelp, which the SearchEngine setter never writes
		/// to the registry.
		/// </summary>
		private WebSearchEngine					mSearchEngine = WebSearchEngine.Google;
        /// <summary>
        /// URL of the last page fully processed by OnDocumentComplete; repeated completion events
        /// for the same URL stop before the worker and window setup.
        /// </summary>
        private string							mCurrentUrl;

		#endregion

		#region Methods

		/// <summary>
		/// Handler for the controller's IncProgressEvent: it moves the bar forward by d, so with
		/// Value 40 and d 5 the bar shows 45; PerformStep stops at Maximum.
		/// </summary>
		private void exe_IncProgressEvent(int d)
		{
			this.mDatabaseProgressBar.Step = d;
			this.mDatabaseProgressBar.PerformStep();
		}

		/// <summary>
		/// Maximum is set before Value because a WinForms progress bar rejects a value above its
		/// current maximum; with the old maximum 100, setting v 150 first would throw before max
		/// 200 arrived.
		/// </summary>
		private void exe_SetProgressEvent(int v, int max)
		{
			this.mDatabaseProgressBar.Maximum = max;
			this.mDatabaseProgressBar.Value = v;
		}

		/// <summary>
		/// Raised by the controller when its download ends: it lets the status item show its final
		/// message, and it switches to the local WebHelp engine only if DatabaseReady finds a
		/// finished, error-free database.
		/// </summary>
		private void mRemoteHelpSystemController_DownloadComplete(object sender, EventArgs e)
		{
			this.mShowDatabaseMessage = true;
			if (this.DatabaseReady)
				this.SearchEngine = WebSearchEngine.WebHelp;
		}

		/// <summary>
		/// Runs for each completed document. It checks that the DOM is readable, lets the base
		/// class run, decides whether the page is a multi-frame help page, starts database
		/// generation from a script-supplied search file or from a background search for a cache
		/// file, records the browser's inner window and marks the DOM with
		/// TorbeTraToolbarInstalled.
		/// </summary>
		public override void OnDocumentComplete(object pDisp, string url)
		{
			if (this.IEApp == null) return;
			if (this.HTMLDocument == null) return;
			// Any exception while probing the document ends the handler for this event, before the
			// base class or any state change runs.
			try
			{
				string doc = ((DispHTMLDocument)this.HTMLDocument).url;
				if (doc == null || doc == "") return;
				if (((DispHTMLDocument)this.HTMLDocument).parentWindow == null) return;
				if (((DispHTMLDocument)this.HTMLDocument).parentWindow.frames.length < 0) return;
			}
			catch
			{
				// tests caused sometimes IE7 exceptions
				return;
			}

			// The base class runs only after the document has been found readable.
			base.OnDocumentComplete(pDisp, url);
			// Compared before mCurrentUrl is updated below, so a new page can again show the SQL
			// Server Compact prompt.
			if (((DispHTMLDocument)this.HTMLDocument).url != this.mCurrentUrl)
			{
				this.mSqlPromptedOnThisPage = false;
			}

			// get the path of the current html page
			IUrl url1 = new Url(((DispHTMLDocument)this.HTMLDocument).url);
			// Folder that serves as the base for the search files; a URL that already names a
			// folder is used as it is.
			IUrl urlFolder = url1.IsFolderPath ? url1 : url1.ToFolder();
			
			// test if it's a help system with possibly generated help search file 
			bool isHelpSystem = ((DispHTMLDocument)this.HTMLDocument).parentWindow.frames.length > 1 
				&& (url1.IsFolderPath || url1.HasExtensionIn("htm;html"));

			// Set only when the page script names a search file; a non-null value skips the
			// background cache-file search below.
			IUrl searchCacheIndexFile = null;			
			if (isHelpSystem)
			{
				// now get the help search file name saved in the currently opened top help page
				string xmlFilePath = null;
				// The script copies the page global gSubsystemFile into a body expando named
				// mcReturn, which is then read back; if the script fails or the read throws,
				// xmlFilePath stays null and no database is started from it.
				try
				{
					// on IE6, this line sometimes caused exceptions - let's catch it
					((DispHTMLDocument)this.HTMLDocument).parentWindow.execScript("if(typeof gSubsystemFile != 'undefined') { document.body.mcReturn = gSubsystemFile; }", null);
					xmlFilePath = (string)((DispHTMLDocument)this.HTMLDocument).body.getAttribute("mcReturn", 0);
				}
				catch (Exception)
				{
				}

				// if we have a local search database, then import it now
				if (xmlFilePath != null)
				{
					// The value from the page is resolved against the page's folder.
					searchCacheIndexFile = urlFolder.AddFile(xmlFilePath);
					// This runs on every completion event, including repeats for the same URL;
					// GenerateDatabase returns early when its controller already has this source.
					this.GenerateDatabase(searchCacheIndexFile);
				}
			}

			// don't generate the search database more than once for the same page
			if (((DispHTMLDocument)this.HTMLDocument).url == this.mCurrentUrl)
				return;

			// Recorded before the worker starts, so later completion events for the same page
			// return at the check above.
			this.mCurrentUrl = ((DispHTMLDocument)this.HTMLDocument).url;

			// replace the possibly running worker thread with a new one
			if (this.mWorker != null)
			{
				// Dropping the old worker here means each new URL gets its own worker below.
				this.mWorker.Dispose();
				this.mWorker = null;
			}

			// The worker is needed only when the page script gave no search file.
			if (searchCacheIndexFile == null)
			{
				// if we have an help system, then check for a WebHelp search database
				if (isHelpSystem)
				{
					// generate the download url containing the hidden search index
					this.mWorker = new BackgroundWorker();
					// DoWork runs on a thread-pool thread. It looks for the cache file in the page
					// folder and, failing that, in the folder above the "wwhelp/wwhimpl/js/html/"
					// part of the path.
					this.mWorker.DoWork += delegate(Object sender, DoWorkEventArgs e)
					{
						IUrl f = this.FindSearchCacheFile(urlFolder);

						// maybe one directory level up
						if (f == null)
						{
							string path = urlFolder.ToString();
							// For a folder ".../doc/wwhelp/wwhimpl/js/html/" the index points at
							// "wwhelp", so the second search runs in ".../doc/".
							int index = path.IndexOf("wwhelp/wwhimpl/js/html/");
							if (index != -1)
							{
								f = this.FindSearchCacheFile(new Url(path.Substring(0, index)));
							}
						}

						// found local search cache file: the database is begun on the toolbar's
						// thread, where its progress is shown
						if (f != null)
						{
							// GenerateDatabase is sent back to the toolbar's thread with
							// BeginInvoke; the worker does not wait for it.
							this.BeginInvoke(new MethodInvoker(delegate { this.GenerateDatabase(f); }));
						}
						else
						{
							// With no cache file found, a controller started for a different page
							// is disposed, which ends its download; one started for this same URL
							// is kept.
							lock (this.mDatabaseLocker)
							{
								if (this.mRemoteHelpSystemController != null && this.mLastDatabaseLocation != ((DispHTMLDocument)this.HTMLDocument).url)
								{
									// stops the download - so no search db can be created
									this.mRemoteHelpSystemController.Dispose();
									this.mRemoteHelpSystemController = null;
								}
							}
						}
					};
					this.mWorker.RunWorkerAsync();
				}
			}

			// Pages that are not help pages drop any controller, so a database never stays
			// attached once the browser leaves help content.
			lock (this.mDatabaseLocker)
			{
				if (!isHelpSystem && this.mRemoteHelpSystemController != null)
				{
					this.mRemoteHelpSystemController.Dispose();
					this.mRemoteHelpSystemController = null;
				}
			}

			// Walks the windows under the browser's main handle and keeps the first one whose
			// class is "Internet Explorer_Server"; if none is found, mInnerWindow becomes
			// IntPtr.Zero.
			IntPtr internetExplorerServerHWND = IntPtr.Zero;
			WindowProxyCollection windowProxyCollection = new WindowProxyCollection(new IntPtr(this.IEApp.HWND));
			WindowProxy internetExplorerServerWindowProxy = windowProxyCollection.Find(delegate(WindowProxy p)
			{
				return p.WindowClass == "Internet Explorer_Server";
			});
			if (internetExplorerServerWindowProxy != null)
				internetExplorerServerHWND = internetExplorerServerWindowProxy.hWnd;
			this.mInnerWindow = internetExplorerServerHWND;
			this.mLansaTixController.Document = this.HTMLDocument;

			// help systems like RoboHelp set DOM elements only
			// within the frames's HTML DOM so one can't detect the mToolbar usage
			for (int i = 0; i < ((DispHTMLDocument)this.HTMLDocument).frames.length; ++i)
			{
				object index = new IntPtr(i);
				IHTMLWindow2 frame = ((DispHTMLDocument)this.HTMLDocument).frames.item(ref index) as IHTMLWindow2;
				try
				{
					frame.document.body.setAttribute("TorbeTraToolbarInstalled", true, 0);
				}
				catch
				{
				}
			}

			// The top document body is marked too, with its errors ignored in the same way.
			try
			{
				((DispHTMLDocument)this.HTMLDocument).body.setAttribute("TorbeTraToolbarInstalled", true, 0);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Holds mDatabaseLocker for the whole setup. It records the current page as the database
		/// location, requires a usable SQL Server Compact, keeps an existing controller for the
		/// same source URL, and otherwise replaces it, resets the progress bar, starts the download
		/// and attaches the progress handlers.
		/// </summary>
		private void GenerateDatabase(IUrl helpsystem)
		{
			lock(mDatabaseLocker)
			{
				// Recorded even when SQL Server Compact turns out to be unavailable, so the DoWork
				// check treats this page as the owner of any existing download.
				this.mLastDatabaseLocation = ((DispHTMLDocument)this.HTMLDocument).url;
				if (!CheckHelpSystemSQLServerCompactAvailability())
				{
					return;
				}
				if (this.mRemoteHelpSystemController != null)
				{
					// Same source: the running download or finished database is kept, so reloading
					// the same help page does not start over.
					if (this.mRemoteHelpSystemController.SourceUrl.Equals(helpsystem))
						return;
					this.mRemoteHelpSystemController.Dispose();
					this.mRemoteHelpSystemController = null;
				}
				this.mRemoteHelpSystemController = new RemoteHelpSystemController(helpsystem);
				this.mRemoteHelpSystemController.DownloadComplete += new EventHandler(this.mRemoteHelpSystemController_DownloadComplete);
				// Value 0 makes the status item read "Gathering search data..." and keeps the bar
				// hidden until the first progress event.
				this.mDatabaseProgressBar.Value = 0;
				this.mRemoteHelpSystemController.BeginDownload();
				// connect to contextes events
				ExecContext exc = this.mRemoteHelpSystemController.Worker.ExecContext;
				exc.IncProgressEvent += new ExecContext.IncProgressDelegate(exe_IncProgressEvent);
				exc.SetProgressEvent += new ExecContext.SetProgressDelegate(exe_SetProgressEvent);
			}
		}

		/// <summary>
		/// Returns true only when SQL servers are not disabled, SQL Server Compact is installed,
		/// and its version is at least SqlServerCompactVersionSP1. Every other path returns false,
		/// at most once per page after offering an install; a confirmed install sets
		/// DisableAllSQLServers, so later calls return false at the first check.
		/// </summary>
		public bool CheckHelpSystemSQLServerCompactAvailability()
		{
			if (GlobalVariables.DisableAllSQLServers) return false;

			if (GlobalVariables.CheckSqlServerCompactAvailable())
			{
				if (GlobalVariables.GetSqlServerCompactVersion() < GlobalVariables.SqlServerCompactVersionSP1)
				{
					// if the sql compact version is old then only notify once per document
					// because it's not important and it annoys especially oin forced updates
					if (!this.mSqlPromptedOnThisPage)
					{
						// UA.Format builds the text that the dialog below reads back from
						// UA.Message.
						this.UA.Format("A newer version of Microsoft SQL Server Compact is required to perform faster searches in this help system.{0}{0}Do you want to install it?{0}{0}Click yes to launch the Windows Installer.", Environment.NewLine);					
						this.mSqlPromptedOnThisPage = true;
						// The install runs only if the user answers yes and
						// TryInstallSqlServerCompact succeeds; the ShowOnceDialog key is the same
						// one used in the not-installed branch below.
						if (ShowOnceDialog.RunYesNoDialog(this.UA.Owner, this.UA.Message, "HelpSystemSqlCompact") && this.UA.TryInstallSqlServerCompact())
						{
							this.UA.ConfirmOK("Please restart Internet Explorer to complete the installation");
							GlobalVariables.DisableAllSQLServers = true;
						}
					}
					return false;
				}
				return true;
			}
			// Not installed: the prompt below appears at most once per page.
			if (this.mSqlPromptedOnThisPage) return false;

			string message = string.Format("The help system can be searched faster and you can use wildcards if you install Microsoft SQL Server Compact.\n\nDo you want to install it?\n\nClick yes to launch the Windows Installer", GlobalVariables.ProgramTitle);
			this.UA.Format(message);
			this.mSqlPromptedOnThisPage = true;

			// if the user said NO to SQL Compact - so stop here
			if (ShowOnceDialog.RunYesNoDialog(this.UA.Owner, this.UA.Message, "HelpSystemSqlCompact") && this.UA.TryInstallSqlServerCompact())
			{
				this.UA.ConfirmOK("Please restart Internet Explorer to complete the installation");
				GlobalVariables.DisableAllSQLServers = true;
			}
			return false;
		}

		/// <summary>
		/// In Normal mode it uses the add-on's own about image; in any other mode it uses a fixed
		/// resource bitmap.
		/// </summary>
		private IUrl AboutImageUrl
		{
			get
			{
				if (this.Mode == IxneTraMode.Normal)
					return base.CustomAddOn.AboutImageUrl;
				else
					return new Url("resources:Images/AboutIxneTraTelroVel.bmp");
			}
		}

		/// <summary>
		/// True only when a controller exists, recorded no exception, has no Worker left (the same
		/// test the status command uses to tell a finished build from a running one) and produced a
		/// LocalHelpSystem.
		/// </summary>
		private bool DatabaseReady
		{
			get
			{
				return mRemoteHelpSystemController != null 
					&& mRemoteHelpSystemController.SavedException == null
					&& mRemoteHelpSystemController.Worker == null
					&& mRemoteHelpSystemController.LocalHelpSystem != null;
			}
		}

		protected override IUrl HelpContentsUrl
		{
			get
			{
				return new Url("http://register.vendor.example/HelpSystems/Toolbar/V1/Default.htm");
			}
		}

		/// <summary>
		/// Stored in the shared registry under "IxneTraMode" with Normal as the default; UpdateUI
		/// reads it on each call to choose the renderer, so a change shows up at the next UI
		/// update.
		/// </summary>
		public IxneTraMode Mode
		{
			get
			{
				return (IxneTraMode)Registry.Shared.GetEnum("IxneTraMode", IxneTraMode.Normal);
			}
			set
			{
				Registry.Shared.Set("IxneTraMode", value.ToString());
			}
		}

		/// <summary>
		/// The getter prefers the registry value, except while WebHelp is selected and the database
		/// is ready. Example: the registry holds Google and mSearchEngine is WebHelp; with a ready
		/// database WebHelp is returned, and once the database is gone the next read falls back to
		/// Google.
		/// </summary>
		public WebSearchEngine SearchEngine
		{
			get
			{
				WebSearchEngine engine = (WebSearchEngine)Registry.Shared.GetEnum("SearchEngine", WebSearchEngine.Google);
				if (this.mSearchEngine != WebSearchEngine.WebHelp || !this.DatabaseReady)
					this.mSearchEngine = engine;
				return this.mSearchEngine;
			}
			// WebHelp is kept only in memory because it depends on the current page's database;
			// the other engines are saved so they survive restarts and are seen by every instance.
			private set
			{
				this.mSearchEngine = value;
				if (value != WebSearchEngine.WebHelp)
					Registry.Shared.Set("SearchEngine", value.ToString());
			}
		}

		/// <summary>
		/// Flag in the shared registry under "SqlCompactPrompted", false when it was never written.
		/// </summary>
		public bool SqlCompactPrompted
		{
			get
			{
				return Registry.Shared.GetBool("SqlCompactPrompted", false);
			}
			set
			{
				Registry.Shared.Set("SqlCompactPrompted", value);
			}
		}

		public override string Title
		{
			get
			{
				return "TorbeTra Toolbar";
			}
		}

		#endregion

		#region Construction and Destruction

		public IxneTraCustomIEToolbar()
		{
			this.InitializeComponent();
		}

		public IxneTraCustomIEToolbar(int mode) : base(mode)
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Disposes the controller, search dialog and worker only when disposing is true, then lets
		/// the base class release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.mRemoteHelpSystemController != null)
					this.mRemoteHelpSystemController.Dispose();
				if (this.mSearchDialog != null)
					this.mSearchDialog.Dispose();
				if (this.mWorker != null)
				{
					this.mWorker.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#endregion

		#region HelpViewerKit Overrides

		public override void OnLoaded(int threadId)
		{
			// create the capture and safety controller before the base sets up the strip, since
			// a second toolbar's setup runs at once and its commands ask them
			this.mCaptureController = new CaptureController(this);
			this.mCaptureController.CheckCaptureInstalled = false;
			this.ResponderControllers.Add(this.mCaptureController);

			this.mLansaTixController = new LansaTixController(this);
			this.ResponderControllers.Add(this.mLansaTixController);

			base.OnLoaded(threadId);
		}

		/// <summary>
		/// Refreshes the resizer width each time, then switches renderer and font only when the
		/// current renderer does not match Mode. In Normal mode a TelroVel renderer is replaced by
		/// a CustomToolStripProfessionalRenderer with a regular font, and the next call returns
		/// early because the renderer is no longer of the TelroVel type; the other mode works the
		/// same way with a bold font and a renderer that draws the background.
		/// </summary>
		public override void UpdateUI()
		{
			base.UpdateUI();
			this.mQuickSearchResizer.UpdateTargetWidth();
			if (this.Mode == IxneTraMode.Normal)
			{
				if (this.ToolStrip.Renderer is TelroVelToolbarProfessionalRenderer == false)
					return;
				// A new Font is built from the current one, so only the style changes and family
				// and size are kept.
				this.ToolStrip.Font = new Font(this.ToolStrip.Font, FontStyle.Regular);
				CustomToolStripProfessionalRenderer renderer = new CustomToolStripProfessionalRenderer();
				renderer.EnableRenderToolStripBackground = false;
				this.mQuickSearchResizer.Image = ExternalImageManager.Shared.GetImage(new Url("resources:/Images/ToolStripItemResizer.bmp"));
				renderer.EnableRenderToolStripBorder = false;
				renderer.EnableRoundBorder = false;
				this.ToolStrip.Renderer = renderer;
			}
			else
			{
				if (this.ToolStrip.Renderer is TelroVelToolbarProfessionalRenderer)
					return;
				this.ToolStrip.Font = new Font(this.ToolStrip.Font, FontStyle.Bold);
				TelroVelToolbarProfessionalRenderer renderer = new TelroVelToolbarProfessionalRenderer();
				renderer.EnableRenderToolStripBackground = true;
				this.mQuickSearchResizer.Image = ExternalImageManager.Shared.GetImage(new Url("resources:/Images/TelroVelToolStripItemResizer.bmp"));
				renderer.EnableRenderToolStripBorder = false;
				renderer.EnableRoundBorder = false;
				this.ToolStrip.Renderer = renderer;
			}
		}

		protected override void CreateToolStrip()
		{
			base.CreateToolStrip();
		}

		/// <summary>
		/// Builds the strip from left to right in the order the items are added: the home command,
		/// engine selector, quick search box, search button and its resizer, the menus, the
		/// progress status with its bar, and the right-aligned about button.
		/// </summary>
		protected override void InitializeToolStrip()
		{
			(new IxneTraHelpGotoTorbeTraCommand()).AddTo(this, this.ToolStrip);

			this.mSearchEngineSelector = new MenuSearchEngineCommand().AddTo(this, this.ToolStrip);
			this.mQuickSearch = (ToolStripComboBox)new HelpQuickSearchCommand().AddTo(this, this.ToolStrip);
			// Every edit is copied into the shared static phrase, which the UI updates then push
			// into the other instances' boxes.
			this.mQuickSearch.TextChanged += delegate(object sender, EventArgs e)
			{
				ToolStripComboBox comboBox = (ToolStripComboBox)sender;
				smQuickSearchPhrase = comboBox.Text;
			};
			this.mQuickSearch.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.mQuickSearch.AutoCompleteMode = AutoCompleteMode.Suggest;
			new HelpDoSearchCommand().AddTo(this, this.ToolStrip);
			// The resizer is built after the quick search box and the search button have been
			// added, and PostInit is called only once every item is on the strip.
			this.mQuickSearchResizer = new ToolStripItemResizer(this.mQuickSearch, new HelpQuickSearchCommand());
			this.ToolStrip.Items.Add(this.mQuickSearchResizer);
			(new MenuWebHelpCommand()).AddTo(this, this.ToolStrip);

			(new MenuLansaTixCommand()).AddTo(this, this.ToolStrip);

			// create capture menu

			ToolStripItem captureMenu = new MenuIxneTraCaptureCommand().AddTo(this, this.ToolStrip);
			// The capture commands below are added to this menu's drop-down, not to the strip; the
			// separators split them into groups.
			ToolStripDropDown captureDropDown = Command.GetDropDownItem(captureMenu);
			

			new FileNewCaptureActiveWindowCommand().AddTo(this, captureDropDown);
			new FileNewCaptureActiveWindowWithoutFrameCommand().AddTo(this, captureDropDown);
			Command.AddSeparatorTo(captureDropDown);
			new FileNewCaptureRegionCommand().AddTo(this, captureDropDown);
			Command.AddSeparatorTo(captureDropDown);
			new FileNewCaptureFullScreenCommand().AddTo(this, captureDropDown);
			new FileNewCaptureFullScreenWithoutTaskBarCommand().AddTo(this, captureDropDown);
			Command.AddSeparatorTo(captureDropDown);
			new FileNewCaptureLastCommand().AddTo(this, captureDropDown);
			new FileNewCaptureRestoreLastCommand().AddTo(this, captureDropDown);
			Command.AddSeparatorTo(captureDropDown);
			new ViewToggleDelayedCaptureCommand().AddTo(this, captureDropDown);
			new ViewToggleMagnifierCommand().AddTo(this, captureDropDown);
			new ViewToggleCaptureSoundEffectCommand().AddTo(this, captureDropDown);
			new ViewToggleSendToClipboardOnCaptureCommand().AddTo(this, captureDropDown);
			Command.AddSeparatorTo(captureDropDown);
			new MiscOpenCapturesFolderCommand().AddTo(this, captureDropDown);
			// add tools menu

			ToolStripItem toolsMenu = new MenuIxneTraToolsCommand().AddTo(this, this.ToolStrip);
			ToolStripDropDown toolsDropDown = Command.GetDropDownItem(toolsMenu);
			new MiscCheckForUpdatesCommand().AddTo(this, toolsDropDown);
			new MiscSpreadTheWordCommand().AddTo(this, toolsDropDown);
			Command.AddSeparatorTo(toolsDropDown);
			new ToolsSwitchModeCommand().AddTo(this, toolsDropDown);
			new ToolsGotoBackgroundImagesCommand().AddTo(this, toolsDropDown);
			new MiscPurchaseMadwearCommand().AddTo(this, toolsDropDown);
			Command.AddSeparatorTo(toolsDropDown);
			new ViewSearchClearHistoryCommand().AddTo(this, toolsDropDown);
			new ToolsClearDatabasesCommand().AddTo(this, toolsDropDown);
			Command.AddSeparatorTo(toolsDropDown);

			// The help menu is nested inside the tools drop-down rather than placed on the strip.
			ToolStripItem helpMenu = new MenuHelpCommand().AddTo(this, toolsDropDown);
			ToolStripDropDown helpDropDown = Command.GetDropDownItem(helpMenu);
			new HelpContentsCommand().AddTo(this, helpDropDown);
			new HelpGotoUserForumsCommand().AddTo(this, helpDropDown);
			new DebugReportBugCommand().AddTo(this, helpDropDown);

			// help search progress bar

			new HelpDownloadRemoteProgressCommand().AddTo(this, this.ToolStrip);
			// AutoSize is switched off so the fixed height of 10 is kept.
			this.mDatabaseProgressBar = new ToolStripProgressBar();
			this.mDatabaseProgressBar.Visible = false;
			// 2010.09.21
			this.mDatabaseProgressBar.AutoSize = false;
			this.mDatabaseProgressBar.Height = 10;
			this.ToolStrip.Items.Add(this.mDatabaseProgressBar);

			// add about button

			ToolStripItem aboutItem = new IxneTraHelpAboutCommand().AddTo(this, this.ToolStrip);
			// Right alignment places the about button at the far end of the strip.
			aboutItem.Alignment = ToolStripItemAlignment.Right;

			// Runs last so that every item is already on the strip when the resizer finishes its
			// setup.
			this.mQuickSearchResizer.PostInit();
		}

		#region Commands

		/// <summary>
		/// The EPublisher layout has no topic collapse or expand; these report that nothing was
		/// done.
		/// </summary>
		private bool TryEPublisherCollapseAll() { return false;	}
		private bool TryEPublisherExpandAll() { return false; }

		/// <summary>
		/// Finds the first anchor whose href contains a call such as "javascript:fC(550)" to reach
		/// the TOC document, then walks that document and clicks every anchor that matches. Returns
		/// false when no such anchor exists.
		/// </summary>
		private bool TryEPublisherCollapseAllTOC()
		{
			//<a href="javascript:fC(550);" onmouseover="MouseMove(1, '550')" onmouseout="MouseMove(0, '550')"> 
			Regex r = new Regex("javascript:fC\\([0-9]+\\)");
			IHTMLElement e = new HtmlDocumentWrapper(this.HTMLDocument).FindElementByAttributeValue("href", r);

			if (e == null)
				return false;
	
			// The clicks happen in the second callback passed to MapDOMNodes, with -1 as the last
			// argument; the expand version below uses the first callback with 1.
			new HtmlDocumentWrapper((HTMLDocument)e.document).MapDOMNodes(delegate(IHTMLDOMNode node)
			{
				return;
			},
			delegate(IHTMLDOMNode node)
			{
				HTMLAnchorElement a = node as HTMLAnchorElement;
				if (a != null && a.href != null && r.IsMatch(a.href)) {
					a.click();
				}
				return;
			}, -1);
		
			return true;
		}

		private bool TryEPublisherExpandAllTOC()
		{
			//<a href="javascript:fE(321);" onmouseover="MouseMove(1, '321')" onmouseout="MouseMove(0, '321')"> 
			Regex r = new Regex("javascript:fE\\([0-9]+\\)");
			IHTMLElement e = new HtmlDocumentWrapper(this.HTMLDocument).FindElementByAttributeValue("href", r);

			if (e == null)
				return false;
	
			new HtmlDocumentWrapper((HTMLDocument)e.document).MapDOMNodes(delegate(IHTMLDOMNode node)
			{
				HTMLAnchorElement a = node as HTMLAnchorElement;
				if (a != null && a.href != null && r.IsMatch(a.href)) {
					a.click();
				}
			},
			delegate(IHTMLDOMNode node)
			{
				return;
			}, 1);
		
			return true;
		}

		/// <summary>
		/// The typeof guard makes the script do nothing when WWHFrame is missing; false is returned
		/// only when execScript itself throws.
		/// </summary>
		private bool TryEPublisherSyncTOC()
		{
			try
			{
				this.HTMLDocument.parentWindow.execScript("if(typeof WWHFrame != 'undefined'){ WWHFrame.WWHControls.fSyncTOC(); }", "javascript");
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Assigning the document its own URL reloads the topic, and the reload brings back the
		/// page without the highlighting.
		/// </summary>
		private bool TryEPublisherResetSearchHighlighting()
		{
			if (this.mTopicFrame != null) 
			{
				// simple reload will reset to original html
				this.mTopicFrame.document.url = this.mTopicFrame.document.url;
				return true;
			} 
			return false;	
		}

		/// <summary>
		/// Clicks every glossterm anchor whose next sibling is an element that is still shown, so
		/// clicking hides it; the expand version clicks only those whose sibling is hidden.
		/// </summary>
		private bool TryRobohelpCollapseAll()
		{
			if (this.mTopicFrame != null) 
			{
				HTMLDocument topicDoc = (HTMLDocument)this.mTopicFrame.document;
				foreach(HTMLAnchorElement a in topicDoc.getElementsByTagName("A"))
				{
					if (HtmlDocumentWrapper.GetAttributeValue(a, "class") == "glossterm") 
					{
						if (a.nextSibling is IHTMLElement && ((IHTMLElement)a.nextSibling).style.display != "none") 
						{
							a.click();
						}
					}
				}
				return true;
			}
			return false;	
		}

		private bool TryRobohelpExpandAll()
		{
			if (this.mTopicFrame != null) 
			{
				HTMLDocument topicDoc = (HTMLDocument)this.mTopicFrame.document;
				foreach(HTMLAnchorElement a in topicDoc.getElementsByTagName("A"))
				{
					if (HtmlDocumentWrapper.GetAttributeValue(a, "class") == "glossterm") 
					{
						if (a.nextSibling is IHTMLElement && ((IHTMLElement)a.nextSibling).style.display == "none") 
						{
							a.click();
						}
					}
				}
				return true;
			}
			return false;	
		}

		/// <summary>
		/// For each DIV of class "parent", finds its child container, either the next sibling
		/// itself or the first matching DIV inside it, and clicks the parent's first anchor if that
		/// container is shown. A null display counts as closed here, while RoboExpandAllTOC treats
		/// null as closed and opens it.
		/// </summary>
		private bool TryRobohelpCollapseAllTOC()
		{
			if (this.mTOCFrame != null) 
			{
				HTMLDocument tocDoc = (HTMLDocument)this.mTOCFrame.document;
				foreach(HTMLDivElement click in tocDoc.getElementsByTagName("DIV"))
				{
					if (HtmlDocumentWrapper.GetAttributeValue(click, "class") == "parent") 
					{
						IHTMLDOMNode next = click.nextSibling;
						if (!this.RoboIsTOCChild(click, next) && next is IHTMLElement2) 
						{
							foreach(HTMLDivElement div in ((IHTMLElement2)next).getElementsByTagName("DIV"))
							{
								if (this.RoboIsTOCChild(click, div)) 
								{
									next = (IHTMLDOMNode)div;
									break;
								}
							}
						}

						if (this.RoboIsTOCChild(click, next) && ((IHTMLElement)next).style.display != null && ((IHTMLElement)next).style.display != "none")
						{
							foreach(HTMLAnchorElement a in click.getElementsByTagName("A"))
							{
								a.click();
								break;
							}
						}
					}
				}
				return true;
			}
			return false;	
		}

		/// <summary>
		/// Starts the recursive expansion at the TOC body.
		/// </summary>
		private bool TryRobohelpExpandAllTOC()
		{
			if (this.mTOCFrame != null) 
			{
				this.RoboExpandAllTOC(this.mTOCFrame.document.body as IHTMLDOMNode);
				return true;
			}
			return false;	
		}

		/// <summary>
		/// Clicks the "btntoc" anchor in the frame with id "toolbar" first, if present, then clicks
		/// the first TOC anchor whose href matches the topic URL under EqualsPlain. Returns true
		/// once both frames are known, whether or not a match was found.
		/// </summary>
		private bool TryRobohelpSyncTOC()
		{
			HtmlDocumentWrapper document = new HtmlDocumentWrapper(this.HTMLDocument);

			if (this.mTopicFrame != null && this.mTOCFrame !=  null) 
			{
				IHTMLWindow2 toolbarFrame = document.FindFrameById("toolbar");
				if (toolbarFrame != null)
				{
					HTMLDocument doc = (HTMLDocument)toolbarFrame.document;
					HTMLAnchorElement a = doc.getElementById("btntoc") as HTMLAnchorElement;
					if (a != null)
						a.click();
				}
				HTMLDocument tocDoc = (HTMLDocument)this.mTOCFrame.document;
				IUrl url = new Url(this.mTopicFrame.document.url);
				foreach(HTMLAnchorElement a in tocDoc.getElementsByTagName("A"))
				{					
					if (url.EqualsPlain(new Url(a.href))) 
					{
						a.click();
						break;
					}
				}
				return true;
			}
			return false;	
		}

		/// <summary>
		/// Unwraps each FONT element that has a background colour by putting its first child in its
		/// place.
		/// </summary>
		private bool TryRobohelpResetSearchHighlighting()
		{
			if (this.mTopicFrame != null) 
			{
				HTMLDocument topicDoc = (HTMLDocument)this.mTopicFrame.document;
				foreach(HTMLFontElement span in topicDoc.getElementsByTagName("FONT"))
				{
					if (span.style.backgroundColor != null && span.firstChild != null)
						span.replaceNode(span.firstChild);
				}
				return true;
			}
			return false;	
		}

		/// <summary>
		/// Recursive: for each direct child of class "parent", it finds the matching child
		/// container as in the collapse method, opens it by clicking the parent's first anchor when
		/// its display is null or "none", and then descends into it, so nested books open to their
		/// full depth.
		/// </summary>
		private void RoboExpandAllTOC(IHTMLDOMNode root)
		{
			foreach(IHTMLDOMNode click in (IHTMLDOMChildrenCollection)root.childNodes)
			{
				if (HtmlDocumentWrapper.GetAttributeValue(click, "class") == "parent") 
				{
					IHTMLDOMNode next = click.nextSibling;
					if (!this.RoboIsTOCChild(click, next) && next is IHTMLElement2) 
					{
						foreach(HTMLDivElement div in ((IHTMLElement2)next).getElementsByTagName("DIV"))
						{
							if (this.RoboIsTOCChild(click, div)) 
							{
								next = (IHTMLDOMNode)div;
								break;
							}
						}
					}

					if (this.RoboIsTOCChild(click, next)) 
					{
						if (((IHTMLElement)next).style.display == null || ((IHTMLElement)next).style.display == "none")
						{
							foreach(HTMLAnchorElement a in ((IHTMLElement2)click).getElementsByTagName("A"))
							{
								a.click();
								break;
							}
						}
						this.RoboExpandAllTOC(next);
					}
				}
			}
		}

		/// <summary>
		/// A node is the child of a parent when its class is "child" and the ID parts before the
		/// last 'P' of the parent and the last 'C' of the child are equal; for example "b12P" and
		/// "b12C" both give "b12" and match.
		/// </summary>
		private bool RoboIsTOCChild(object parent, object child)
		{
			string pid = HtmlDocumentWrapper.GetAttributeValue(parent, "ID");
			string cid = HtmlDocumentWrapper.GetAttributeValue(child, "ID");

			return HtmlDocumentWrapper.GetAttributeValue(child, "class") == "child" 
				&& pid != null && cid != null
				&& pid.Substring(0, pid.LastIndexOf('P')) == cid.Substring(0, cid.LastIndexOf('C'));
		}
	
		/// <summary>
		/// Closes three kinds of expandable content in the topic: drop-down bodies through their
		/// hotspot anchors, expanding blocks through their head element, and togglers through the
		/// elements they target. Each is clicked only when its content is shown; the expand version
		/// mirrors this with hidden content.
		/// </summary>
		private bool TryFlareCollapseAll()
		{
			if (this.mTopicFrame != null) 
			{
				IHTMLDocument3 topicDoc = (IHTMLDocument3)this.mTopicFrame.document;

				HtmlDocumentWrapper doc = new HtmlDocumentWrapper((HTMLDocument)topicDoc);
				foreach(IHTMLElement drop in doc.FindAllElementsByAttributeValue("class", new Regex("^MCDropDownBody$")))
				{
					if (drop.style.display != "none") 
					{
						string id = HtmlDocumentWrapper.GetAttributeValue(drop, "id");
						HTMLAnchorElement a;
						// The hotspot id is derived from the body id: "MCDropDownBody3" loses its
						// "MCDropDownBody" prefix and becomes "MCDropDownHotSpot3".
						if (id != null && HtmlDocumentWrapper.IsTag(a = topicDoc.getElementById("MCDropDownHotSpot" + id.Remove(0, "MCDropDownBody".Length)) as HTMLAnchorElement, "a")) 
						{
							a.click();
						}
					}
				}

				foreach(IHTMLElement exp in doc.FindAllElementsByAttributeValue("class", new Regex("^MCExpanding$")))
				{
					// The head and body are taken from the block's direct children; when a class
					// appears twice, the last element wins.
					IHTMLElementCollection c;
					if ((c = exp.children as IHTMLElementCollection) != null) 
					{
						IHTMLElement head = null, body = null;
						foreach(IHTMLElement e in c) 
						{
							if (HtmlDocumentWrapper.GetAttributeValue(e, "class") == "MCExpandingHead") 
							{
								head = e;
							} 
							else if (HtmlDocumentWrapper.GetAttributeValue(e, "class") == "MCExpandingBody") 
							{
								body = e;
							}
						}
						if (head != null && body != null && body.style.display != "none") 
						{
							head.click();
						}
					}
				}

				foreach(IHTMLElement tog in doc.FindAllElementsByAttributeValue("class", new Regex("^MCToggler$"))) 
				{
					// TorbeTra:targets holds target names separated by ';'; each name must match a
					// TorbeTra:targetName exactly, and the break stops after the first shown
					// element, so each target name leads to at most one click of the toggler.
					string t = HtmlDocumentWrapper.GetAttributeValue(tog, "TorbeTra:targets");
					if (t != null)
					{
						foreach(string target in t.Split(';'))
						{
							foreach(IHTMLElement trg in doc.FindAllElementsByAttributeValue("TorbeTra:targetName", new Regex(string.Format("^{0}$", target)))) 
							{
								if (trg.style.display != "none") 
								{
									tog.click();
									break;
								}
							}
						}
					}
				}

				return true;
			}
			return false;	
		}

		private bool TryFlareExpandAll()
		{
			if (this.mTopicFrame != null) 
			{
				IHTMLDocument3 topicDoc = (IHTMLDocument3)this.mTopicFrame.document;

				HtmlDocumentWrapper doc = new HtmlDocumentWrapper((HTMLDocument)topicDoc);
				foreach(IHTMLElement drop in doc.FindAllElementsByAttributeValue("class", new Regex("^MCDropDownBody$")))
				{
					if (drop.style.display == "none") 
					{
						string id = HtmlDocumentWrapper.GetAttributeValue(drop, "id");
						HTMLAnchorElement a;
						if (id != null && HtmlDocumentWrapper.IsTag(a = topicDoc.getElementById("MCDropDownHotSpot" + id.Remove(0, "MCDropDownBody".Length)) as HTMLAnchorElement, "a")) 
						{
							a.click();
						}
					}
				}

				foreach(IHTMLElement exp in doc.FindAllElementsByAttributeValue("class", new Regex("^MCExpanding$")))
				{
					IHTMLElementCollection c;
					if ((c = exp.children as IHTMLElementCollection) != null) 
					{
						IHTMLElement head = null, body = null;
						foreach(IHTMLElement e in c) 
						{
							if (HtmlDocumentWrapper.GetAttributeValue(e, "class") == "MCExpandingHead") 
							{
								head = e;
							} 
							else if (HtmlDocumentWrapper.GetAttributeValue(e, "class") == "MCExpandingBody") 
							{
								body = e;
							}
						}
						if (head != null && body != null && body.style.display == "none") 
						{
							head.click();
						}
					}
				}

				foreach(IHTMLElement tog in doc.FindAllElementsByAttributeValue("class", new Regex("^MCToggler$"))) 
				{
					string t = HtmlDocumentWrapper.GetAttributeValue(tog, "TorbeTra:targets");
					if (t != null)
					{
						foreach(string target in t.Split(';'))
						{
							foreach(IHTMLElement trg in doc.FindAllElementsByAttributeValue("TorbeTra:targetName", new Regex(string.Format("^{0}$", target)))) 
							{
								if (trg.style.display == "none") 
								{
									tog.click();
									break;
								}
							}
						}
					}
				}

				return true;
			}
			return false;	
		}

		/// <summary>
		/// An anchor whose TorbeTra:className is "TocEntry_TocEntry" is treated as a book when its
		/// parent element contains any DIV; that parent is then closed with FlareCloseTOCBook.
		/// </summary>
		private bool TryFlareCollapseAllTOC()
		{
			if (this.mTOCFrame != null) 
			{
				IHTMLDocument3 tocDoc = (IHTMLDocument3)this.mTOCFrame.document;
				foreach(HTMLAnchorElement a in tocDoc.getElementsByTagName("A"))
				{
					if (HtmlDocumentWrapper.GetAttributeValue(a, "TorbeTra:className") == "TocEntry_TocEntry") 
					{
						// if this is a book give it a try
						if (((IHTMLElement2)a.parentElement).getElementsByTagName("DIV").length > 0) 
						{
							this.FlareCloseTOCBook(a.parentNode);
						}
					}
				}

				return true;
			}
			return false;	
		}

		/// <summary>
		/// Same book test as the collapse method, but each book is opened with FlareOpenTOCBook.
		/// </summary>
		private bool TryFlareExpandAllTOC()
		{
			if (this.mTOCFrame != null) 
			{
				IHTMLDocument3 tocDoc = (IHTMLDocument3)this.mTOCFrame.document;
				
				foreach(HTMLAnchorElement a in tocDoc.getElementsByTagName("A"))
				{
					if (HtmlDocumentWrapper.GetAttributeValue(a, "TorbeTra:className") == "TocEntry_TocEntry") 
					{
						// if this is a book give it a try
						if (((IHTMLElement2)a.parentElement).getElementsByTagName("DIV").length > 0) 
						{
							this.FlareOpenTOCBook(a.parentNode);
						}
					}
				}

				return true;
			}
			return false;	
		}

		/// <summary>
		/// Finds the first TOC anchor that has an href and matches the topic URL, opens every
		/// enclosing DIV starting at the anchor's grandparent and going up while the node is a div,
		/// then clicks the anchor.
		/// </summary>
		private bool TryFlareSyncTOC()
		{
			if (this.mTopicFrame != null && this.mTOCFrame !=  null) 
			{
				IUrl url = new Url(this.mTopicFrame.document.url);
				IHTMLDocument3 tocDoc = (IHTMLDocument3)this.mTOCFrame.document;

				// collapse and expand HTML elements like Flare does in onclick handlers
				foreach (HTMLAnchorElement a in tocDoc.getElementsByTagName("A"))
				{
					string href = HtmlDocumentWrapper.GetAttributeValue(a, "href");
					if (href != null && url.EqualsPlain(new Url(a.href))) 
					{
						// open TOC if it's closed
						if (a.parentNode != null) 
						{
							// start from the first parent - the book container
							for (IHTMLDOMNode n = a.parentNode.parentNode; HtmlDocumentWrapper.IsTag(n, "div");
								n = n.parentNode) 
							{
								this.FlareOpenTOCBook(n);
							}
						}
						a.click();
						break;
					}
				}

				return true;
			}
			return false;	
		}
		
		/// <summary>
		/// Removes each "highlight" span: a span with one child node is replaced by that child, one
		/// with more is replaced by its second child (item 1), and an empty span is left in place.
		/// </summary>
		private bool TryFlareResetSearchHighlighting()
		{
			if (this.mTopicFrame != null) 
			{
				IHTMLDocument3 topicDoc = (IHTMLDocument3)this.mTopicFrame.document;
				foreach(HTMLSpanElement span in topicDoc.getElementsByTagName("SPAN"))
				{
					if (HtmlDocumentWrapper.GetAttributeValue(span, "class") == "highlight") 
					{
						IHTMLDOMChildrenCollection c = (IHTMLDOMChildrenCollection)span.childNodes;
						if (c.length == 1) 
						{
							span.replaceNode(span.firstChild);
						} 
						else if (c.length > 1) 
						{
							span.replaceNode((IHTMLDOMNode)c.item(1));
						}
					}
				}
				return true;
			}
			return false;	
		}

		/// <summary>
		/// Shows every direct div child of the book with display "block", then swaps the book's
		/// first image unless TorbeTra:state already says "open". The state attribute keeps
		/// repeated opens from swapping the image back.
		/// </summary>
		private void FlareOpenTOCBook(IHTMLDOMNode book)
		{
			foreach(IHTMLDOMNode child in (IHTMLDOMChildrenCollection)book.childNodes)
			{
				HTMLDivElement div = child as HTMLDivElement;
				if (HtmlDocumentWrapper.IsTag(div, "div"))
				{
					div.style.display = "block";
				}
			}
			// find a close and open image swap
			if (book.firstChild != null)
			{
				HTMLImg img = book.firstChild.firstChild as HTMLImg;
				if (HtmlDocumentWrapper.IsTag(img, "img"))
				{
					string state = HtmlDocumentWrapper.GetAttributeValue(img, "TorbeTra:state");
					if (state == null || state == "close")
					{
						this.FlareImgSwap(img);
						img.setAttribute("TorbeTra:state", "open", 0);
					}
				}
			}
		}

		/// <summary>
		/// Hides every direct div child, and swaps the image only when TorbeTra:state is "open"; an
		/// image this code never opened keeps its picture.
		/// </summary>
		private void FlareCloseTOCBook(IHTMLDOMNode book)
		{
			foreach(IHTMLDOMNode child in (IHTMLDOMChildrenCollection)book.childNodes)
			{
				HTMLDivElement div = child as HTMLDivElement;
				if (HtmlDocumentWrapper.IsTag(div, "div"))
				{
					div.style.display = "none";
				}
			}
			// find a close and open image swap
			if (book.firstChild != null)
			{
				HTMLImg img = book.firstChild.firstChild as HTMLImg;
				if (HtmlDocumentWrapper.IsTag(img, "img"))
				{
					if (HtmlDocumentWrapper.GetAttributeValue(img, "TorbeTra:state") == "open")
					{
						this.FlareImgSwap(img);
						img.setAttribute("TorbeTra:state", "close", 0);
					}
				}
			}
		}

		/// <summary>
		/// Exchanges the image source with its alternate source, taken from TorbeTra:altsrc2 or
		/// else TorbeTra:altsrc. For example, src "closed.gif" with altsrc "open.gif" becomes src
		/// "open.gif" with altsrc2 "closed.gif", and the next swap turns it back. Nothing changes
		/// if either value is missing.
		/// </summary>
		private void FlareImgSwap(HTMLImg img)
		{
			// swap <img> elements src and alt
			string src = HtmlDocumentWrapper.GetAttributeValue(img, "src");
			string alt = HtmlDocumentWrapper.GetAttributeValue(img, "TorbeTra:altsrc2");
			if (alt == null) 
			{
				alt = HtmlDocumentWrapper.GetAttributeValue(img, "TorbeTra:altsrc");
			}
			if (alt != null && src != null) 
			{
				img.setAttribute("src", alt, 0);
				img.setAttribute("TorbeTra:altsrc2", src, 0);
			}
		}

		private bool TryAuthorItCollapseAll() { return false; }
		private bool TryAuthorItExpandAll() { return false; }

		/// <summary>
		/// Reloads "toc.htm" from the folder of the current TOC page, which brings back the tree in
		/// its first state; ".../help/toc5.htm" becomes ".../help/toc.htm". The larger of the two
		/// separator indexes covers both '/' and '\\', and a URL with neither gives just "toc.htm".
		/// </summary>
		private bool TryAuthorItCollapseAllTOC()
		{
			if (this.mTOCFrame != null) 
			{
				string url = this.mTOCFrame.document.url;
				this.mTOCFrame.document.url = url.Substring(0, Math.Max(url.LastIndexOf('/'), url.LastIndexOf('\\')) + 1) + "toc.htm";
				return true;
			}
			return false;	
		}
		private bool TryAuthorItExpandAllTOC() { return false; }

		/// <summary>
		/// First clicks any element whose alt text contains "Book Contents". Otherwise it finds the
		/// first TOC anchor that matches the topic URL, opens each hidden enclosing span by
		/// clicking the earlier sibling whose id is "p" plus the span id without its first
		/// character ("s12" leads to "p12"), and clicks the anchor. Returns true when both frames
		/// exist, even without a match.
		/// </summary>
		private bool TryAuthorItSyncTOC()
		{
			HtmlDocumentWrapper document = new HtmlDocumentWrapper(this.HTMLDocument);
			IHTMLElement e = document.FindElementByAttributeValue("alt", new Regex("Book Contents"));
			if (e != null)
			{
				e.click();
				return true;
			}

			if (this.mTopicFrame == null || this.mTOCFrame == null) return false;
			IUrl url = new Url(this.mTopicFrame.document.url);
			foreach(HTMLAnchorElement a in ((HTMLDocument)this.mTOCFrame.document).getElementsByTagName("A"))
			{					
				if (url.EqualsPlain(new Url(a.href))) 
				{
					// let's ensure the right images in order to expand contents correctly
					for(HTMLSpanElement span = a.parentElement as HTMLSpanElement; span != null; span = span.parentElement as HTMLSpanElement)
					{
						// look for a hidden span
						if (span.style.display == "none") 
						{
							// find the ID of this span
							string id = HtmlDocumentWrapper.GetAttributeValue(span, "id");
							if (id == null) break;
							
							// remove the 's' prefix
							id = id.Substring(1, id.Length - 1);
							
							// go back to the previous pibling until we have a pXX
							// with the expandign prefix and an image node
							for (IHTMLDOMNode n = span.previousSibling; n != null; n = n.previousSibling) 
							{
								if (HtmlDocumentWrapper.GetAttributeValue(n, "id") == "p" + id)
								{
									((IHTMLElement)n).click();
									break;
								}
							}
						}
					}
					a.click();
					break;
				}
			}
			return true;	
		}

		/// <summary>
		/// Only a topic URL containing "type=search" is reloaded, with everything from '?' on
		/// removed, for example ".../t.htm?type=search&amp;x=1" becomes ".../t.htm"; other URLs
		/// return false.
		/// </summary>
		private bool TryAuthorItResetSearchHighlighting() 
		{
			if (this.mTopicFrame != null) 
			{
				string url = this.mTopicFrame.document.url;
				if (url.Contains("type=search")) 
				{
					this.mTopicFrame.document.url = url.Remove(url.IndexOf('?'));
					return true;
				}
			}
			
			return false;	
		}

		/// <summary>
		/// Reads each anchor's onclick for a d2hInlineExpand or d2hInlineDropdown call and takes
		/// the quoted element id, so "return d2hInlineExpand(event, 'x1')" gives "x1"; the anchor
		/// is clicked only if that element exists and is shown. The expand version clicks when it
		/// is hidden.
		/// </summary>
		private bool TryDocToHelpCollapseAll()
		{
			if (this.mTopicFrame != null) 
			{
				Regex searchForExpand = new Regex(@"return d2hInlineExpand\(event, '([^']+)'\)");
				Regex searchForDropdown = new Regex(@"return d2hInlineDropdown\(event, '([^']+)'\)");
				HTMLDocument topicDoc = (HTMLDocument)this.mTopicFrame.document;
				foreach(HTMLAnchorElement a in topicDoc.getElementsByTagName("A"))
				{
					string onclick = HtmlDocumentWrapper.GetAttributeValue(a, "onclick");
					if (onclick != null)
					{
						Match m = searchForExpand.Match(onclick);
						// it should be hidden
						if (m.Success) 
						{
							IHTMLElement e = topicDoc.getElementById(m.Groups[1].Value);
							if (e != null && e.style.display != "none") 
							{
								a.click();
							}
						} 
						else
						{
							m = searchForDropdown.Match(onclick);
							if (m.Success) 
							{
								IHTMLElement e = topicDoc.getElementById(m.Groups[1].Value);
								if (e != null && e.style.display != "none") 
								{
									a.click();
								}
							}
						}
					}
				}
				return true;
			}
			
			return false;	
		}
		private bool TryDocToHelpExpandAll()
		{
			if (this.mTopicFrame != null) 
			{
				Regex searchForExpand = new Regex(@"return d2hInlineExpand\(event, '([^']+)'\)");
				Regex searchForDropdown = new Regex(@"return d2hInlineDropdown\(event, '([^']+)'\)");
				HTMLDocument topicDoc = (HTMLDocument)this.mTopicFrame.document;
				foreach(HTMLAnchorElement a in topicDoc.getElementsByTagName("A"))
				{
					string onclick = HtmlDocumentWrapper.GetAttributeValue(a, "onclick");
					if (onclick != null)
					{
						Match m = searchForExpand.Match(onclick);
						// it should be hidden
						if (m.Success) 
						{
							IHTMLElement e = topicDoc.getElementById(m.Groups[1].Value);
							if (e != null && e.style.display == "none") 
							{
								a.click();
							}
						} 
						else
						{
							m = searchForDropdown.Match(onclick);
							if (m.Success) 
							{
								IHTMLElement e = topicDoc.getElementById(m.Groups[1].Value);
								if (e != null && e.style.display == "none") 
								{
									a.click();
								}
							}
						}
					}
				}
				return true;
			}
			return false;	
		}

		/// <summary>
		/// A DIV of class "toc" is a branch of the tree; its toggle image is read from
		/// previousSibling.firstChild.firstChild and clicked while the branch is shown, or while
		/// hidden in the expand version.
		/// </summary>
		private bool TryDocToHelpCollapseAllTOC()
		{
			if (this.mTOCFrame != null) 
			{
				IHTMLElementCollection divs = ((HTMLDocument)this.mTOCFrame.document).getElementsByTagName("DIV");
				foreach(HTMLDivElement e in divs)
				{
					if (HtmlDocumentWrapper.GetAttributeValue(e, "class") == "toc" && e.style.display != "none") 
					{
						if (e.previousSibling != null && e.previousSibling.firstChild != null) 
						{
							HTMLImg img = e.previousSibling.firstChild.firstChild as HTMLImg;
							if (img != null) 
							{
								img.click();
							}

						}
					}
				}
				return true;
			}
			return false;	
		}

		private bool TryDocToHelpExpandAllTOC()
		{
			if (this.mTOCFrame != null) 
			{
				IHTMLElementCollection divs = ((HTMLDocument)this.mTOCFrame.document).getElementsByTagName("DIV");
				foreach(HTMLDivElement e in divs)
				{
					if (HtmlDocumentWrapper.GetAttributeValue(e, "class") == "toc" && e.style.display == "none") 
					{
						if (e.previousSibling != null && e.previousSibling.firstChild != null) 
						{
							HTMLImg img = e.previousSibling.firstChild.firstChild as HTMLImg;
							if (img != null) 
							{
								img.click();
							}

						}
					}
				}
				return true;
			}
			return false;	
		}

		/// <summary>
		/// For the first TOC anchor that matches the topic URL, it walks the enclosing DIVs from
		/// the anchor's grandparent upward and clicks the toggle image of each hidden one, so the
		/// entry becomes visible; the loop stops at the first ancestor that is not a DIV.
		/// </summary>
		private bool TryDocToHelpSyncTOC()
		{
			if (this.mTopicFrame != null && this.mTOCFrame !=  null) 
			{
				IUrl url = new Url(this.mTopicFrame.document.url);
				foreach (HTMLAnchorElement a in ((HTMLDocument)this.mTOCFrame.document).getElementsByTagName("A"))
				{					
					if (url.EqualsPlain(new Url(a.href))) 
					{
						// first maybe open all arent structures
						for (HTMLDivElement d = a.parentElement.parentElement as HTMLDivElement; d != null
							; d = d.parentElement as HTMLDivElement) 
						{
							if (d.style.display == "none" && d.previousSibling != null && d.previousSibling.firstChild != null) 
							{
								HTMLImg img = d.previousSibling.firstChild.firstChild as HTMLImg;
								if (img != null) 
								{
									img.click();
								}
							}
						}
						break;
					}
				}
				return true;
			}
			return false;	
		}

		/// <summary>
		/// Same reload approach as the EPublisher reset: reassigning the URL brings back the page
		/// without highlighting.
		/// </summary>
		private bool TryDocToHelpResetSearchHighlighting()
		{
			if (this.mTopicFrame != null) 
			{
				this.mTopicFrame.document.url = this.mTopicFrame.document.url;
				return true;
			} 
			return false;	
		}

		/// <summary>
		/// Sets the capture window presets on every call, updates included, so a capture started by
		/// any command uses the current browser windows. Commands are then matched by type in
		/// order, the first match handles them, and anything unmatched goes to the base class.
		/// </summary>
		public override bool OnCommand(CommandContext cc)
		{
			// setup the capture

			this.mCaptureController.PresetWindow = new IntPtr(this.IEApp.HWND);
			this.mCaptureController.PresetWebPage = this.mInnerWindow;

			// handle commands

			if (cc.Command is FileOpenThisFileCommand) return OnFileOpenThisFileCommand(cc);
			if (cc.Command is HelpSearchCommand) return OnHelpSearchCommand(cc);
			if (cc.Command is MenuSearchEngineCommand) return OnMenuSearchEngineCommand(cc);
			if (cc.Command is ToolsUseGoogleCommand) return OnToolsUseGoogleCommand(cc);
			if (cc.Command is ToolsUseYahooCommand) return OnToolsUseYahooCommand(cc);
			if (cc.Command is ToolsUseMSNCommand) return OnToolsUseMSNCommand(cc);
			if (cc.Command is ToolsUseWebHelpCommand) return OnToolsUseWebHelpCommand(cc);
			
			if (cc.Command is HelpQuickSearchCommand) return OnHelpQuickSearchCommand(cc);
			if (cc.Command is HelpDoSearchCommand) return OnHelpDoSearchCommand(cc);
			if (cc.Command is HelpDownloadRemoteProgressCommand) return OnHelpDownloadRemoteProgressCommand(cc);
			if (cc.Command is HelpCollapseAllCommand) return OnHelpCollapseAllCommand(cc);
			if (cc.Command is HelpExpandAllCommand) return OnHelpExpandAllCommand(cc);
			if (cc.Command is HelpResetSearchHighlightingCommand) return OnHelpResetSearchHighlightingCommand(cc);
			if (cc.Command is HelpSyncTocCommand) return OnHelpSyncTocCommand(cc);
			if (cc.Command is HelpCollapseAllTOCCommand) return OnHelpCollapseAllTOCCommand(cc);
			if (cc.Command is HelpExpandAllTOCCommand) return OnHelpExpandAllTOCCommand(cc);

			if (cc.Command is ToolsSwitchModeCommand) return OnToolsSwitchModeCommand(cc);
			if (cc.Command is MenuSearchEngineCommand) return OnMenuSearchEngineCommand(cc);
			if (cc.Command is ToolsGotoBackgroundImagesCommand) return OnToolsGotoBackgroundImagesCommand(cc);
			if (cc.Command is ViewSearchClearHistoryCommand) return OnViewSearchClearHistoryCommand(cc);
			if (cc.Command is ToolsClearDatabasesCommand) return OnToolsClearDatabasesCommand(cc);
			if (cc.Command is MenuWebHelpCommand) return OnMenuWebHelpCommand(cc);
			return base.OnCommand(cc);
		}

		/// <summary>
		/// During updates the command is enabled when an about image exists, and its icon follows
		/// Mode; running it shows the about dialog with that image.
		/// </summary>
		protected override bool OnHelpAboutCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = this.AboutImageUrl != null;
				if (this.Mode == IxneTraMode.Normal)
					cc.Image = cc.Command.Image;
				else
					cc.Image = cc.Command.AlternateImage;
				return true;
			}

			using(AboutDialog d = new AboutDialog())
				d.Run(this, this.AboutImageUrl);
			return false;
		}

		// switch between normal grey and blackish toolbar mode
		protected virtual bool OnToolsSwitchModeCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = true;
				if (this.Mode == IxneTraMode.Normal)
					cc.Checked = false;
				else if (this.Mode == IxneTraMode.TelroVel)
					cc.Checked = true;
				return true;
			}

			if (this.Mode == IxneTraMode.Normal)
				this.Mode = IxneTraMode.TelroVel;
			else
				this.Mode = IxneTraMode.Normal;
			return true;
		}

		protected override bool OnHelpGotoTorbeTraCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				if (this.Mode == IxneTraMode.Normal)
					cc.Image = cc.Command.Image;
				else
					cc.Image = cc.Command.AlternateImage;
			}
			return base.OnHelpGotoTorbeTraCommand(cc);
		}

		/// <summary>
		/// Shows the current engine by borrowing the image and tooltip of a temporary command for
		/// it; the default branch covers WebHelp.
		/// </summary>
		protected virtual bool OnMenuSearchEngineCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = true;
				Command c;
				switch(this.SearchEngine) 
				{
					case WebSearchEngine.Google:
						c = new ToolsUseGoogleCommand();
						break;
					case WebSearchEngine.Yahoo:
						c = new ToolsUseYahooCommand();
						break;
					case WebSearchEngine.MSN:
						c = new ToolsUseMSNCommand();
						break;
					default:
						c = new ToolsUseWebHelpCommand();
						break;
				}
				cc.Image = c.Image;
				cc.ToolTipText = c.ToolTipText;
				return true;
			}
			return true;
		}

		protected virtual bool OnToolsUseGoogleCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = true;
				return true;
			}
			
			this.SearchEngine = WebSearchEngine.Google; 
			return true;
		}

		protected virtual bool OnToolsUseYahooCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = true;
				return true;
			}
			
			this.SearchEngine = WebSearchEngine.Yahoo; 
			return true;
		}

		protected virtual bool OnToolsUseMSNCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = true;
				return true;
			}
			
			this.SearchEngine = WebSearchEngine.MSN; 
			return true;
		}

		/// <summary>
		/// The WebHelp choice is shown and enabled only while DatabaseReady is true.
		/// </summary>
		protected virtual bool OnToolsUseWebHelpCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = cc.Visible = this.DatabaseReady;
				return true;
			}

			this.SearchEngine = WebSearchEngine.WebHelp; 
			return true;
		}

		/// <summary>
		/// During updates it pushes the shared phrase into the box and reloads the history from the
		/// registry when the generation counter moved; running it records the argument in the
		/// history and starts the search.
		/// </summary>
		protected virtual bool OnHelpQuickSearchCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = true;
				// remote update in case the history was cleared
				if (this.mQuickSearch.Text != smQuickSearchPhrase)
				{
					this.mQuickSearch.Text = smQuickSearchPhrase;
				}			
				if (cc.Command.ChangeCount != smSearchChangeCount)
				{
					cc.Items = Registry.Shared.GetStringList("SearchPhrases");
					cc.Command.ChangeCount = smSearchChangeCount;
				}
				return true;
			}

			this.AddSearchPhraseToHistory((string)cc.Argument);
			this.StartSearch((string)cc.Argument);
			return true;
		}

		/// <summary>
		/// Keeps a most-recent-first history of at most 20 phrases: the phrase is removed wherever
		/// it was, the list is cut to 19 and the phrase goes to the front. With 20 old entries and
		/// a new phrase, one entry is dropped and the list is 20 long again; an existing phrase
		/// just moves to the front. Null or empty phrases are ignored.
		/// </summary>
		private void AddSearchPhraseToHistory(string phrase)
		{
			if (string.IsNullOrEmpty(phrase))
				return;
			// for immediate update from history list
			smQuickSearchPhrase = phrase;	
			smSearchChangeCount++;
			StringList a = Registry.Shared.GetStringList("SearchPhrases");
			a.RemoveAll(phrase);
			if (a.Count > 19) 
				a.RemoveRange(19, a.Count - 19);
			a.Insert(0, phrase);
			Registry.Shared.SetList("SearchPhrases", a);
		}
		
		/// <summary>
		/// Enabled only when a layout and its topic frame are known; the action uses the reset
		/// method that matches mHelpSystemType.
		/// </summary>
		protected virtual bool OnHelpResetSearchHighlightingCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = this.mHelpSystemType != null 
					&& this.mTopicFrame != null;
				return true;
			}

			// for search result highlighting OpenLink can use the whole HTTP request
			// but not here directly because of jscript hightlighting functions have 
			// to be used
			
			if (this.mHelpSystemType == HelpSystemType.Flare) 
			{
				this.TryFlareResetSearchHighlighting();
			} 
			else if (this.mHelpSystemType == HelpSystemType.Robohelp)
			{
				this.TryRobohelpResetSearchHighlighting();
			}
			else if (this.mHelpSystemType == HelpSystemType.AuthorIt)
			{
				this.TryAuthorItResetSearchHighlighting();
			} 
			else if (this.mHelpSystemType == HelpSystemType.DocToHelp)
			{
				this.TryDocToHelpResetSearchHighlighting();
			} 
			else if (this.mHelpSystemType == HelpSystemType.EPublisher)
			{
				this.TryEPublisherResetSearchHighlighting();
			} 
			return true;
		}

		/// <summary>
		/// Starts a search with no phrase, which leaves the query empty in the web engine URLs and
		/// in the dialog.
		/// </summary>
		protected virtual bool OnHelpSearchCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = this.HTMLDocument != null;
				return true;
			}

			this.StartSearch(null);
			return true;
		}

		/// <summary>
		/// Routes to the sync method for the detected layout and does nothing when none was
		/// detected.
		/// </summary>
		protected virtual bool OnHelpSyncTocCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = this.mHelpSystemType != null;
				return true;
			}

			if (this.mHelpSystemType == HelpSystemType.Flare) 
			{
				this.TryFlareSyncTOC();
			} 
			else if (this.mHelpSystemType == HelpSystemType.Robohelp)
			{
				this.TryRobohelpSyncTOC();
			}
			else if (this.mHelpSystemType == HelpSystemType.AuthorIt)
			{
				this.TryAuthorItSyncTOC();
			} 
			else if (this.mHelpSystemType == HelpSystemType.DocToHelp)
			{
				this.TryDocToHelpSyncTOC();
			} 
			else if (this.mHelpSystemType == HelpSystemType.EPublisher)
			{
				this.TryEPublisherSyncTOC();
			} 
			return true;
		}

		/// <summary>
		/// Enabled only when the command carries an IUrl argument, which is then opened in the
		/// browser.
		/// </summary>
		protected virtual bool OnFileOpenThisFileCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = cc.Argument is IUrl;
				return true;
			}
			base.Navigate((IUrl)cc.Argument);
			return true;
		}

		/// <summary>
		/// Runs the quick-search path with the box text as its argument, so the phrase is added to
		/// the history too.
		/// </summary>
		protected virtual bool OnHelpDoSearchCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = true; 
				return true;
			}

			cc.Argument = this.mQuickSearch.Text;
			this.OnHelpQuickSearchCommand(cc);
			return true;
		}

		/// <summary>
		/// During updates it shows the database state: while the worker runs, the caption depends
		/// on whether progress has started; once it is done, it shows cancelled, failed or ready,
		/// but only while mShowDatabaseMessage is set. Running it offers to cancel a build that is
		/// still going, or otherwise hides the message and reports any saved error other than a
		/// user abort.
		/// </summary>
		protected virtual bool OnHelpDownloadRemoteProgressCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				// doesn't matter if there is a database, because search dialog is also available
				// after clicking in another page
				cc.Enabled = true;
				if (this.mRemoteHelpSystemController != null) 
				{
					if (this.mRemoteHelpSystemController.Worker != null) 
					{
						// Progress that is still at zero means data is still being gathered, so
						// the bar stays hidden until the first progress event.
						bool downloading = this.mDatabaseProgressBar.Value != 0;
						cc.Visible = true;
						this.mDatabaseProgressBar.Visible = downloading;
						if (downloading)
						{
							cc.Caption = "Creating search database...";
						}
						else 
						{
							cc.Caption = "Gathering search data...";
						}
						cc.ToolTipText = "Creating search database for this WebHelp";
					} 
					else 
					{
						this.mDatabaseProgressBar.Visible = false;
						if (this.mRemoteHelpSystemController.SavedException is ThreadUserAbortedException)
						{
							cc.Visible = this.mShowDatabaseMessage;
							cc.Caption = "Database creation canceled";
							cc.ToolTipText = "Search database creation canceled";
						} 
						else if (this.mRemoteHelpSystemController.SavedException != null || this.mRemoteHelpSystemController.LocalHelpSystem == null) 
						{
							cc.Visible = this.mShowDatabaseMessage;
							cc.Caption = "Database creation failed";
						}
						else
						{
							cc.Caption = "Search database ready";
							cc.ToolTipText = "Search database ready";
							cc.Visible = this.mShowDatabaseMessage;
						}
					}
				} 
				else 
				{
					cc.Visible = false;
					this.mDatabaseProgressBar.Visible = false;
				}
				return true;
			}

			if (this.mRemoteHelpSystemController.Worker != null) 
			{
				this.UA.Format("Do you want to abort building the local search database?");
				if (this.UA.ConfirmYesNo())
				{
					this.mRemoteHelpSystemController.Worker.CancelThreadAsync();
				}
			} 
			else 
			{
				this.mShowDatabaseMessage = false;
				if (this.mRemoteHelpSystemController != null && this.mRemoteHelpSystemController.SavedException != null && !(this.mRemoteHelpSystemController.SavedException is ThreadUserAbortedException)) 
				{
					this.UA.ReportException(this.mRemoteHelpSystemController.SavedException.Message);
				}
			}
			return true;
		}

		/// <summary>
		/// Enabled only for the Flare, Robohelp and DocToHelp layouts, whose collapse methods act;
		/// the routing for the other layouts reaches methods that return false.
		/// </summary>
		protected virtual bool OnHelpCollapseAllCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = this.mHelpSystemType == HelpSystemType.Flare
					|| this.mHelpSystemType == HelpSystemType.Robohelp 
					|| this.mHelpSystemType == HelpSystemType.DocToHelp;
				return true;
			}
			if (this.mHelpSystemType == HelpSystemType.Flare)
			{
				this.TryFlareCollapseAll();
			} 
			else if (this.mHelpSystemType == HelpSystemType.Robohelp)
			{
				this.TryRobohelpCollapseAll();
			} 
			else if (this.mHelpSystemType == HelpSystemType.AuthorIt)
			{
				this.TryAuthorItCollapseAll();
			} 
			else if (this.mHelpSystemType == HelpSystemType.DocToHelp)
			{
				this.TryDocToHelpCollapseAll();
			} 
			else if (this.mHelpSystemType == HelpSystemType.EPublisher)
			{
				this.TryEPublisherCollapseAll();
			} 
			return true;
		}

		protected virtual bool OnHelpExpandAllCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = this.mHelpSystemType == HelpSystemType.Flare
					|| this.mHelpSystemType == HelpSystemType.Robohelp 
					|| this.mHelpSystemType == HelpSystemType.DocToHelp;
				return true;
			}
			if (this.mHelpSystemType == HelpSystemType.Flare)
			{
				this.TryFlareExpandAll();
			} 
			else if (this.mHelpSystemType == HelpSystemType.Robohelp)
			{
				this.TryRobohelpExpandAll();
			} 
			else if (this.mHelpSystemType == HelpSystemType.AuthorIt)
			{
				this.TryAuthorItExpandAll();
			} 
			else if (this.mHelpSystemType == HelpSystemType.DocToHelp)
			{
				this.TryDocToHelpExpandAll();
			} 
			else if (this.mHelpSystemType == HelpSystemType.EPublisher)
			{
				this.TryEPublisherExpandAll();
			} 
			return true;
		}

		protected virtual bool OnHelpCollapseAllTOCCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = this.mHelpSystemType != null;
				return true;
			}
			if (this.mHelpSystemType == HelpSystemType.Flare)
			{
				this.TryFlareCollapseAllTOC();
			} 
			else if (this.mHelpSystemType == HelpSystemType.Robohelp)
			{
				this.TryRobohelpCollapseAllTOC();
			} 
			else if (this.mHelpSystemType == HelpSystemType.AuthorIt)
			{
				this.TryAuthorItCollapseAllTOC();
			} 
			else if (this.mHelpSystemType == HelpSystemType.DocToHelp)
			{
				this.TryDocToHelpCollapseAllTOC();
			} 
			else if (this.mHelpSystemType == HelpSystemType.EPublisher)
			{
				this.TryEPublisherCollapseAllTOC();
			} 
			return true;
		}

		/// <summary>
		/// Disabled for AuthorIt, whose expand method only returns false.
		/// </summary>
		protected virtual bool OnHelpExpandAllTOCCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = this.mHelpSystemType != null 
					&& this.mHelpSystemType != HelpSystemType.AuthorIt;
				return true;
			}
			if (this.mHelpSystemType == HelpSystemType.Flare)
			{
				this.TryFlareExpandAllTOC();
			} 
			else if (this.mHelpSystemType == HelpSystemType.Robohelp)
			{
				this.TryRobohelpExpandAllTOC();
			} 
			else if (this.mHelpSystemType == HelpSystemType.AuthorIt)
			{
				this.TryAuthorItExpandAllTOC();
			} 
			else if (this.mHelpSystemType == HelpSystemType.DocToHelp)
			{
				this.TryDocToHelpExpandAllTOC();
			} 
			else if (this.mHelpSystemType == HelpSystemType.EPublisher)
			{
				this.TryEPublisherExpandAllTOC();
			} 
			return true;
		}

		/// <summary>
		/// Opens a fixed page of desktop backgrounds in the browser.
		/// </summary>
		protected virtual bool OnToolsGotoBackgroundImagesCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = true; 
				return true;
			}

			this.Navigate(new Url("http://www.vendor.example/downloads/desktopbackgrounds.aspx"));
			return true;
		}

		/// <summary>
		/// Raising the counter makes every instance reload the now empty list at its next update,
		/// and clearing the shared phrase empties every search box.
		/// </summary>
		protected virtual bool OnViewSearchClearHistoryCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = true;
				return true;
			}
			
			// generation counter
			smSearchChangeCount++;
			
			// remove saved registry list
			Registry.Shared.SetList("SearchPhrases", new StringList());
			
			// clear shared edit text
			smQuickSearchPhrase = "";
			return true;
		}

		/// <summary>
		/// The web engines navigate to their query URL with q inserted by string.Format, without
		/// encoding. WebHelp opens the search dialog only while DatabaseReady is true and otherwise
		/// does nothing. The dialog is created once, while its controller and start string are set
		/// again on each search.
		/// </summary>
		private void StartSearch(string q)
		{
			if (this.SearchEngine == WebSearchEngine.Google)
			{
				this.Navigate(new Url(string.Format("http://www.google.com/search?q={0}", q)));
				return;
			} 
			if (this.SearchEngine == WebSearchEngine.Yahoo)
			{
				this.Navigate(new Url(string.Format("http://search.yahoo.com/search?p={0}", q)));
				return;
			} 
			if (this.SearchEngine == WebSearchEngine.MSN)
			{
				this.Navigate(new Url(string.Format("http://search.msn.com/results.aspx?q={0}", q)));
				return;
			}

			// 2.0.12.6 - open dialog if not available
			if (this.DatabaseReady) 
			{
				if (this.mSearchDialog == null) 
				{
					this.mSearchDialog = new WebHelpSearchDialog();
					// hide favorites button
					this.mSearchDialog.SearchPane.TopBar.FavoritesButton.Visible = false;
					this.mSearchDialog.SearchPane.OpenLinkRequest += new OpenLinkRequestEventHandler(this.OnOpenLinkRequest);
				}
				this.mSearchDialog.RemoteHelpSystemController = this.mRemoteHelpSystemController;
				this.mSearchDialog.StartString = q;
				this.mSearchDialog.Run(this);
			}
		}

		// handle requests from the webhelp search dialog
		private void OnOpenLinkRequest(object sender, OpenLinkEventArgs e)
		{
			// with this structure one can clear the query string and use the dialog for several input
			this.AddSearchPhraseToHistory(this.mSearchDialog.SearchPane.TopBar.ComboBox.Text);
			if (this.HTMLDocument != null) 
			{
				mHelpSystemType = this.FindHelpSystemType();

				if (this.mTopicFrame != null)
				{
					this.mTopicFrame.navigate(e.Url.ToString());
				} else {
					this.HTMLDocument.parentWindow.navigate(e.Url.ToString());
				}
			}
			this.mSearchDialog.CloseDialog();
		}

		/// <summary>
		/// Enabled only when the cache folder exists; deleting it removes all stored databases, and
		/// any error is ignored.
		/// </summary>
		protected virtual bool OnToolsClearDatabasesCommand(CommandContext cc)
		{
			if (cc.InUpdate) 
			{
				cc.Enabled = DatabaseImporter.CacheFolder.DoesDirectoryExist();
				return true;
			}
			try 
			{
				FileSystem.Shared.DeleteFolder(DatabaseImporter.CacheFolder);
			}
			catch (Exception)
			{
			}
			return true;
		}

		/// <summary>
		/// Detection runs when the web-help menu drops down, so its commands see the current frames
		/// when they are updated and run.
		/// </summary>
		protected virtual bool OnMenuWebHelpCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = this.HTMLDocument != null;
				if (cc.DroppingDown)
				{
					this.mHelpSystemType = this.FindHelpSystemType();
				}
				return true;
			}
			return true;
		}

		/// <summary>
		/// Tries known frame name and id pairs in a fixed order and returns the first layout for
		/// which both a topic and a TOC frame are found, so a page that has "body" and "toc" frames
		/// counts as Flare whatever else it has. EPublisher is recognised from a URL that contains
		/// both "wwhelp" and "wwhimpl", without needing a TOC frame. Returns null when nothing
		/// matches. The frame fields are left holding the results of the last attempt.
		/// </summary>
		private HelpSystemType? FindHelpSystemType()
		{			
			HtmlDocumentWrapper doc = new HtmlDocumentWrapper(this.HTMLDocument);
				
			this.mTopicFrame = doc.FindFrameByName("body");
			this.mTOCFrame = doc.FindFrameById("toc");
			if (this.mTopicFrame != null && this.mTOCFrame != null)
			{
				return HelpSystemType.Flare;
			}

			// The ?? chains accept the first id or name that exists, so several Robohelp frame
			// names lead to the same layout.
			this.mTopicFrame = doc.FindFrameById("topic") ?? doc.FindFrameByName("bsscright");
			this.mTOCFrame = doc.FindFrameById("tocIFrame") ?? doc.FindFrameById("TocIFrame") 
				?? doc.FindFrameByName("Navigation") ?? doc.FindFrameByName("toclist");
			if (this.mTopicFrame != null && this.mTOCFrame != null)
			{
				return HelpSystemType.Robohelp;
			}
			
			this.mTopicFrame = doc.FindFrameByName("BODY");
			this.mTOCFrame = doc.FindFrameByName("TOC");
			if (this.mTopicFrame != null && this.mTOCFrame != null)
			{
				return HelpSystemType.AuthorIt;
			}

			this.mTopicFrame = doc.FindFrameById("right");
			this.mTOCFrame = doc.FindFrameById("left");
			if (this.mTopicFrame != null && this.mTOCFrame != null)
			{
				return HelpSystemType.DocToHelp;
			}

			// 3.1.0.2
			this.mTopicFrame = doc.FindFrameByName("WWHDocumentFrame");
			if (this.HTMLDocument.url.Contains("wwhelp") && this.HTMLDocument.url.Contains("wwhimpl"))
			{
				return HelpSystemType.EPublisher;
			}
			
			return null;
		}		
		#endregion

		#region Private

		public enum IxneTraMode
		{
			Normal,
			TelroVel
		}

		public enum HelpSystemType
		{
			Flare,
			Robohelp,
			AuthorIt,
			DocToHelp,
			EPublisher
		}

		public enum WebSearchEngine
		{
			Google,
			Yahoo,
			MSN,
			WebHelp
		}

		/// <summary>
		/// Returns the URL of "TorbeTraSearchCache.xml" in the folder only when the file exists and
		/// loads completely as XML; a missing or unreadable file gives null. XmlResolver is set to
		/// null so loading does not fetch external resources.
		/// </summary>
		private IUrl FindSearchCacheFile(IUrl folderPath)
		{
			IUrl url = folderPath.AddFile("TorbeTraSearchCache.xml");
			if (!url.DoesFileExist()) 
				return null;
			
			// 2010.09.08 - there may be bom characters that the Xml  doc can't read
			// so let's test reading up to end
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			try 
			{ 
				doc.Load(url.ToString());
				return url;
			} 
			catch 
			{
				return null;
			}
		}
		
		#endregion

#endregion
	}
}
