using System;
using System.Windows.Forms;
using System.Drawing;
using TELTATRO.InternetExplorerAddOnBaseKit;

namespace TELTATRO.InternetExplorerAddOnBaseKit
{
	public class CustomIEToolbarBase : ObroVik.IE.ADXIEToolbar
	{
		#region Fields

		System.ComponentModel.IContainer mComponents;
		System.Windows.Forms.Timer mFakeIdleTimer;

		#endregion fields

		#region API

		public bool Debug
		{
			get { return (CustomAddOnBase.Debug); }
		}

		/// <summary>
		/// Returns the title of my Addon
		/// </summary>
		public virtual string Title
		{
			get { return ("Generic Toolbar"); }
		}

		#endregion API

		#region Constructors

		public CustomIEToolbarBase()
			: base()
		{
		}

		/// <summary>
		/// The mode value is passed unchanged to the ObroVik toolbar base.
		/// </summary>
		public CustomIEToolbarBase(int mode)
			: base(mode)
		{
		}

		protected override void Dispose(bool disposing)
		{
			// The timer exists only after InitializeComponent has run, so it may still be null
			// here.
			if (mFakeIdleTimer != null)
			{
				mFakeIdleTimer.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion constructors

		#region Overridable methods

		/// <summary>
		/// Create the desired buttons by calling AddInToolStripItem()
		/// </summary>
		protected virtual void CreateToolStrip()
		{
			//	abstract stub
		}

		/// <summary>
		/// Default Component Initializer
		/// </summary>
		protected virtual void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomIEToolbarBase));

			this.SuspendLayout();

			this.mFakeIdleTimer = new System.Windows.Forms.Timer();
			this.mFakeIdleTimer.Interval = 100;
			this.mFakeIdleTimer.Tick += new EventHandler(mFakeIdleTimer_Tick);
			// 
			// CustomIEToolbarBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "CustomIEToolbarBase";
			this.Size = new System.Drawing.Size(300, 24);

			this.DocumentComplete += new ObroVik.IE.ADXIEDocumentComplete_EventHandler(Handle_DocumentComplete);
			this.StatusTextChange += new ObroVik.IE.ADXIEStatusTextChange_EventHandler(Handle_StatusTextChange);
			this.OnConnect += new ObroVik.IE.ADXIEConnect_EventHandler(Handle_OnConnect);

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Fires every 100 ms once OnConnect has started the timer, and calls OnFakeIdle on the UI
		/// thread.
		/// </summary>
		private void mFakeIdleTimer_Tick(object sender, System.EventArgs e)
		{
			OnFakeIdle();
		}

		/// <summary>
		/// Override for periodic background work; keep it short, because it runs on the UI thread
		/// ten times a second.
		/// </summary>
		public virtual void OnFakeIdle()
		{
		}

		#endregion overridable methods

		#region Event handlers

		private void Handle_DocumentComplete(object pDisp, string url)
		{
			// The derived handler runs first, so the UI refresh below sees any state it changed.
			OnDocumentComplete(pDisp, url);

			InitiateUpdateUI();
		}

		/// <summary>
		/// The order matters: the tool strip is built before OnLoaded so overrides can reach its
		/// items. The idle timer starts last so ticks never arrive before setup.
		/// </summary>
		private void Handle_OnConnect(object sender, int threadId)
		{
			// startup
			CreateToolStrip();

			// loaded
			OnLoaded(threadId);

			// finally
			mFakeIdleTimer.Start();

			InitiateUpdateUI();
		}

		private void Handle_StatusTextChange(string text)
		{
			OnStatusTextChange(text);
		}

		#endregion event handlers

		#region Interface

		/// <summary>
		/// InitiateUpdateUI() can be called whenever some state information has changed which may affect
		/// the way in which the object needs to interact with user.  Usually, this affects the disabled or
		/// enabled state of interface objects, such as buttons, menu items, and toolstrip items.
		/// </summary>
		protected virtual void InitiateUpdateUI()
		{
			//	abstract stub
		}

		/// <summary>
		/// Called when a document is done loading.
		/// </summary>
		public virtual void OnDocumentComplete(object pDisp, string url)
		{
			//	abstract stub
		}

		/// <summary>
		/// Called when the addOn is loaded at runtime.
		/// </summary>
		public virtual void OnLoaded(int threadId)
		{
			//	abstract stub
		}

		/// <summary>
		/// Called when Internet Explorer sets its status text.
		/// </summary>
		public virtual void OnStatusTextChange(string text)
		{
			//	abstract stub
		}

		#endregion interface

		#region Overrides

		/// <summary>
		/// Override of ObroVik.IE.ADXIEModule.GetContainer()
		/// </summary>
		public override System.ComponentModel.IContainer GetContainer()
		{
			// Created lazily, because the designer may ask for the container before any other
			// setup.
			if (mComponents == null)
			{
				mComponents = new System.ComponentModel.Container();
			}
			return (mComponents);
		}

		#endregion overrides

		#region Helper properties

		/// <summary>
		/// returns the HTML Document.  try/catch happens here, because if the document hasn't been 
		/// loaded yet, then when we ask the IE object for the document, a COM exception is thrown.
		/// </summary>
		public mshtml.HTMLDocument HTMLDocument
		{
			get
			{
				// Reading the document before it has loaded throws a COM exception; callers get
				// null instead.
				try
				{
					return (base.HTMLDocumentObj as mshtml.HTMLDocument);
				}
				catch (Exception)
				{
					return (null);
				}
			}
		}

		/// <summary>
		/// A handy accessor to the IEObj property.
		/// </summary>
		public Interop.SHDocVw.WebBrowser IEApp
		{
			get { return (base.IEObj as Interop.SHDocVw.WebBrowser); }
		}

		#endregion helper properties

		#region Helper methods

		protected void DebugPrompt(string format, params string[] args)
		{
			// Nothing is shown and nothing is formatted unless the shared static debug flag is
			// set.
			if (!Debug) return;
			string msg = format;
			// Without arguments the format is shown as is, so literal braces in the text do not
			// make string.Format throw.
			if ((args != null) && (args.Length > 0))
			{
				msg = string.Format(format, args);
			}
			MessageBox.Show(msg, Title);
		}

		#endregion helper methods
	};
}
