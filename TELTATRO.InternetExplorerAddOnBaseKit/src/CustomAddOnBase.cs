using System;
using System.Windows.Forms;
using Microsoft.Win32;
using ObroVik.IE;
using TELTATRO.CoreKit;
using Interop.SHDocVw;

namespace TELTATRO.InternetExplorerAddOnBaseKit
{
	/// <summary>
	/// Defines a custom IE add-on module base
	/// </summary>
	public abstract class CustomAddOnBase : ADXIEModule
	{
		#region Fields

		ADXIEToolBarItem mIEToolbarItem;
		/// <summary>
		/// A static field, so one setting covers every module and toolbar in the process.
		/// </summary>
		static bool smDebug = false;
		System.ComponentModel.IContainer mComponents;

		#endregion fields

		#region API

		/// <summary>
		/// Returns the title of my Addon
		/// </summary>
		public abstract string Title { get; }

		/// <summary>
		/// Public accessor for Debug support.
		/// </summary>
		public static bool Debug
		{
			get { return (smDebug); }
			set { smDebug = value; }
		}

		/// <summary>
		/// Accessor to the IEObj.HTMLDocument property.
		/// </summary>
		public mshtml.HTMLDocument HTMLDocument
		{
			get { return (base.HTMLDocumentObj as mshtml.HTMLDocument); }
		}

		/// <summary>
		/// Accessor to the IE Object property.
		/// </summary>
		public Interop.SHDocVw.WebBrowser IEApp
		{
			get { return (base.IEObj as Interop.SHDocVw.WebBrowser); }
		}

		/// <summary>
		/// Returns an identifier string for my IE Toolbar object.
		/// </summary>
		public virtual string ToolBarType
		{
			get { return ("TELTATRO.InternetExplorerAddOnBaseKit.CustomIEToolbarBase"); }
		}

		/// <summary>
		/// Accessor to the ADXIEToolbarItem that was created for my toolbar.
		/// </summary>
		public ADXIEToolBarItem IEToolbarItem
		{
			get { return (mIEToolbarItem); }
		}

		/// <summary>
		/// Accessor to the IEToolbars object contained in my IEToolbarItem.
		/// </summary>
		public CustomIEToolbarBase MainIEToolbar
		{
			// Returns null until the toolbar object has been created, or if it is not a
			// CustomIEToolbarBase.
			get { return (mIEToolbarItem.ToolBarObj as CustomIEToolbarBase); }
		}

		#endregion API

		#region Constructors

		/// <summary>
		/// This runs in the base constructor, so the virtual Title and ToolBarType members are read
		/// before the derived constructor body has run.
		/// </summary>
		protected CustomAddOnBase()
			: base()
		{
			mComponents = new System.ComponentModel.Container();
			mIEToolbarItem = new ADXIEToolBarItem(mComponents);

			using (TELTATRO.CoreKit.Registry registry = new TELTATRO.CoreKit.Registry(Microsoft.Win32.Registry.CurrentUser))
			{
                // This per-user registry flag is read under HKCU.
                bool loadedOnce = registry.GetBool(@"Software\AppDataLow\Software\TorbeTra Software\IxneTra\LoadedOnce", false);
                // The toolbar is shown automatically only on the first run. After that the flag is
                // set, and the user controls whether it is visible.
                mIEToolbarItem.LoadAtStartup = !loadedOnce;
                if (!loadedOnce)
                {
                    // The flag is written only when it was absent or false, so later runs do not
                    // rewrite it.
                    registry.Set(@"Software\AppDataLow\Software\TorbeTra Software\IxneTra\LoadedOnce", true);
                }
			}
			mIEToolbarItem.MenuText = Title;
			mIEToolbarItem.Position = ADXIEToolBarPosition.BeforeTabs;
			// An empty title, so the menu text carries the name.
			mIEToolbarItem.Title = "";
			// This must name the toolbar class by its full name; the default is
			// CustomIEToolbarBase.
			mIEToolbarItem.ToolBarType = ToolBarType;
			this.ToolBars.Add(mIEToolbarItem);

			this.DocumentComplete += new ADXIEDocumentComplete_EventHandler(Handle_DocumentComplete);
			this.StatusTextChange += new ADXIEStatusTextChange_EventHandler(Handle_StatusTextChange);
			this.OnConnect += new ADXIEConnect_EventHandler(Handle_OnConnect);
		}

		/// <summary>
		/// Override to add your own initialization stuff.
		/// </summary>
		protected virtual void InitializeComponent()
		{
			this.ModuleName = Title;
		}

		#endregion constructors

		#region Overrides

		/// <summary>
		/// Part of designer support.
		/// </summary>
		public override System.ComponentModel.IContainer GetContainer()
		{
			// The constructor normally creates the container first; this only covers calls made
			// before then.
			if (mComponents == null)
			{
				mComponents = new System.ComponentModel.Container();
			}
			return (mComponents);
		}

		#endregion overrides

		#region Helper methods

		/// <summary>
		/// Shows a debugging prompt if the debug state is true.
		/// </summary>
		protected void DebugPrompt(string format, params string[] args)
		{
			// Nothing is shown unless Debug is true.
			if (!Debug) return;
			string msg = format;
			// Text with no arguments is not formatted, so braces in it stay as they are.
			if ((args != null) && (args.Length > 0))
			{
				msg = string.Format(format, args);
			}
			MessageBox.Show(msg, Title);
		}

		#endregion helper methods

		#region Overridables

		/// <summary>
		/// Perform any setup tasks in this method.
		/// </summary>
		protected virtual void Startup()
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

		#endregion overrideables

		#region Event handlers

		private void Handle_DocumentComplete(object pDisp, string url)
		{
			OnDocumentComplete(pDisp, url);
		}

		private void Handle_StatusTextChange(string text)
		{
			OnStatusTextChange(text);
		}

		private void Handle_OnConnect(object sender, int threadId)
		{
			// Startup runs before OnLoaded, so setup is done before the load hook sees the module.
			Startup();
			OnLoaded(threadId);
		}

		#endregion event handlers
	}
}
