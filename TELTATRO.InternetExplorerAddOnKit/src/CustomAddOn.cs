/*
 * Abstract add-on base. On startup it creates and starts one embedded application, but only when
 * none is shared yet, and then calls a hook for subclasses. It also supplies the toolbar type,
 * test links and about images.
 */
using System;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.InternetExplorerAddOnBaseKit;

namespace TELTATRO.InternetExplorerAddOnKit
{
	public abstract class CustomAddOn : CustomAddOnBase
	{
		UrlList mTestLinks = new UrlList();

		protected CustomAddOn()
		{
		}

		protected override void InitializeComponent()
		{
			base.InitializeComponent();
		}

		public UrlList TestLinks
		{
			get { return mTestLinks; }
		}

		public virtual IUrl AboutImageToolbarUrl
		{
			get { return null; }
		}

		/// <summary>
		/// Null here keeps the toolbar's about command disabled; override it to enable the command.
		/// </summary>
		public virtual IUrl AboutImageUrl
		{
			get { return null; }
		}

		public override String ToolBarType
		{
			get { return "TELTATRO.InternetExplorerAddOnKit.CustomIEToolbar"; }
		}

		protected override void Startup()
		{
			base.Startup();
			if (Application.Shared == null)
			{
				AddOnEmbeddedApplication app = CreateApplication();
				app.StartUp();
				InitializeApplication(app);
			}
		}

		protected virtual AddOnEmbeddedApplication CreateApplication()
		{
			return new AddOnEmbeddedApplication(this);
		}

		protected virtual void InitializeApplication(Application app) { }

        public abstract string RegistryRoot { get; }
	}
}
