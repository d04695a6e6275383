using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace ObroVik.IE
{
	/// <summary>
	/// ObroVik IE Bar Item component containing the bar's properties.
	/// </summary>
	/// <exclude/>
	[System.Runtime.InteropServices.ComVisible(false)]
	[DesignTimeVisibleAttribute(false)]
	[DesignerAttribute(typeof(Designers.ADXIEBarItemDesigner))]
	[ToolboxItem(false)] 
	public sealed class ADXIEBarItem : Component
	{
		private bool disposed = false;
		private ADXIEBarCollection collection = null;
		private ADXIEModule module = null;
		private ADXIEBar barObj = null;

		private bool loadAtStartup = false;

		private string title = string.Empty;
		/// <summary>
		/// A value of -1 means no size restriction. The MinSize and MaxSize setters keep both
		/// fields at -1 or above.
		/// </summary>
		private int minSize = -1;
		private int maxSize = -1;
		/// <summary>
		/// The default integral size is 1 by 1. No property shown here exposes or changes it.
		/// </summary>
		private System.Drawing.Size integralSize = new System.Drawing.Size(1, 1);
		private string helpText = string.Empty;
		private string menuText = string.Empty;
		private ADXIEDockPosition dockPosition = ADXIEDockPosition.Vertical;

		private bool addToolButton = true;
		private bool toolButtonDefaultVisible = true;
		private string toolButtonActiveIcon = string.Empty;
		private string toolButtonInactiveIcon = string.Empty;
		private string barType = string.Empty;

		#region Construction/Destruction
		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="container">The container that contains this component.</param>
		public ADXIEBarItem(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// The constructor.
		/// </summary>
		public ADXIEBarItem()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Release resources associated with this object.
		/// </summary>
		/// <param name="disposing">
		/// Flag indicating whether managed resources should be released.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The disposed flag makes a second Dispose call skip the collection removal, so
				// the item is removed from its collection at most once.
				if (!this.disposed)
				{
					this.disposed = true;

					// An item that was never added to a collection, or was detached with a null
					// collection, is disposed without touching any collection.
					if (this.collection != null)
						this.collection.Remove(this);
				}
			}
			// The base Dispose always runs, whether or not this item was already disposed and
			// whether disposing is true or false.
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{

		}

		/// <summary>
		/// The type name of the bar.
		/// </summary>
		[DefaultValueAttribute("")]
		[CategoryAttribute("ObroVik IE Bar")]
		[RefreshPropertiesAttribute(RefreshProperties.Repaint)]
		[BrowsableAttribute(true)]
		[TypeConverterAttribute(typeof(Converters.ADXIEForCheckingPurposesConverter))]
		[EditorAttribute(typeof(Designers.Editors.ADXIEItemTypeEditor), typeof(UITypeEditor))]
		[DescriptionAttribute("REQUIRED. The type name of the bar.")]
		public string BarType
		{
			// Every property accessor locks on this instance, so a getter never runs while a
			// setter on the same item holds the lock. Each accessor takes the lock on its own, so
			// reading several properties in a row does not give a consistent snapshot.
			get { lock (this) { return this.barType; } }
			set { lock (this) { this.barType = value; } }
		}

		/// <summary>
		/// The resource name of an icon for the toolbar button associated with the bar.
		/// </summary>
		[DescriptionAttribute("REQUIRED. The resource name of an icon for the toolbar button associated with the bar.")]
		[DefaultValueAttribute("")]
		[CategoryAttribute("ObroVik IE Bar")]
		[EditorAttribute(typeof(OBDELIXIconEditor), typeof(UITypeEditor))]
		[BrowsableAttribute(true)]
		public string ToolButtonActiveIcon
		{
			get { lock (this) { return this.toolButtonActiveIcon; } }
			set { lock (this) { this.toolButtonActiveIcon = value; } }
		}

		/// <summary>
		/// The resource name of an icon for the toolbar button associated with the bar.
		/// </summary>
		[EditorAttribute(typeof(OBDELIXIconEditor), typeof(UITypeEditor))]
		[DescriptionAttribute("REQUIRED. The resource name of an icon for the toolbar button associated with the bar.")]
		[DefaultValueAttribute("")]
		[CategoryAttribute("ObroVik IE Bar")]
		[BrowsableAttribute(true)]
		public string ToolButtonInactiveIcon
		{
			get { lock (this) { return this.toolButtonInactiveIcon; } }
			set { lock (this) { this.toolButtonInactiveIcon = value; } }
		}

		/// <summary>
		/// Returns or sets the help string which is shown in the status bar when the user selects the menu item associated with the bar.
		/// </summary>
		[BrowsableAttribute(true)]
		[DefaultValueAttribute("")]
		[DescriptionAttribute("Returns or sets the help string which is shown in the status bar when the user selects the menu item associated with the bar.")]
		[CategoryAttribute("ObroVik IE Bar")]
		public string HelpText
		{
			get { lock (this) { return this.helpText; } }
			set { lock (this) { this.helpText = value; } }
		}

		/// <summary>
		/// The text for the toolbar button associated with the bar.
		/// </summary>
		[BrowsableAttribute(true)]
		[CategoryAttribute("ObroVik IE Bar")]
		[DescriptionAttribute("REQUIRED. The text for the toolbar button associated with the bar.")]
		[DefaultValueAttribute("")]
		public string MenuText
		{
			get { lock (this) { return this.menuText; } }
			set
			{
				lock (this)
				{
					// A null or empty value is ignored rather than stored, so once set, the menu
					// text can never be cleared back to empty. For example, after setting "Notes",
					// assigning "" leaves "Notes" in place.
					if (!string.IsNullOrEmpty(value))
						this.menuText = value;
				}
			}
		}

		/// <summary>
		/// The initial docking position of the bar.
		/// </summary>
		[DescriptionAttribute("The initial docking position of the bar.")]
		[CategoryAttribute("ObroVik IE Bar")]
		[BrowsableAttribute(true)]
		[DefaultValueAttribute(ADXIEDockPosition.Vertical)]
		public ADXIEDockPosition DockPosition
		{
			get { lock (this) { return this.dockPosition; } }
			set { lock (this) { this.dockPosition = value; } }
		}

		/// <summary>
		/// The title of the bar.
		/// </summary>
		[CategoryAttribute("ObroVik IE Bar")]
		[DefaultValueAttribute("")]
		[DescriptionAttribute("REQUIRED. The title of the bar.")]
		[BrowsableAttribute(true)]
		public string Title
		{
			get { lock (this) { return this.title; } }
			set { lock (this) { this.title = value; } }
		}

		/// <summary>
		/// The minimal size of the bar. For ADXIEDockPosition.Vertical, this property restricts the bar width. For ADXIEDockPosition.Horizontal, this property restricts the bar height. When property value is -1, there is no restriction.
		/// </summary>
		[DefaultValueAttribute(-1)]
		[DescriptionAttribute("The minimal size of the bar. For ADXIEDockPosition.Vertical, this property restricts the bar width. For ADXIEDockPosition.Horizontal, this property restricts the bar height. When property value is -1, there is no restriction.")]
		[BrowsableAttribute(true)]
		[CategoryAttribute("ObroVik IE Bar")]
		public int MinSize
		{
			get { lock (this) { return this.minSize; } }
			set
			{
				lock (this)
				{
					this.minSize = value;
					// Any value below -1 is clamped to -1, the value meaning no restriction. For
					// example, -5 is stored as -1, while 0 and larger values are stored as given.
					// The clamp is applied after the assignment but inside the lock, so readers
					// never see the unclamped value.
					if (this.minSize < -1)
						this.minSize = -1;
				}
			}
		}

		/// <summary>
		/// The maximal size of the bar. For ADXIEDockPosition.Vertical, this property restricts the bar width. For ADXIEDockPosition.Horizontal, this property restricts the bar height. When property value is -1, there is no restriction.
		/// </summary>
		[CategoryAttribute("ObroVik IE Bar")]
		[BrowsableAttribute(true)]
		[DefaultValueAttribute(-1)]
		[DescriptionAttribute("The maximal size of the bar. For ADXIEDockPosition.Vertical, this property restricts the bar width. For ADXIEDockPosition.Horizontal, this property restricts the bar height. When property value is -1, there is no restriction.")]
		public int MaxSize
		{
			get { lock (this) { return this.maxSize; } }
			set
			{
				lock (this)
				{
					this.maxSize = value;
					// This clamps the same way as MinSize: values below -1 become -1. No check is
					// made that MaxSize is at least MinSize, so a maximum of 10 and a minimum of
					// 50 are both accepted.
					if (this.maxSize < -1)
						this.maxSize = -1;
				}
			}
		}

		/// <summary>
		/// If true, the bar is shown when IE starts. If false, the user has to click on the toolbar button associated with the bar (the AddToolButton property is true) or use the View | Explorer Bar | %BarTitle% menu item in IE.
		/// </summary>
		[BrowsableAttribute(true)]
		[DescriptionAttribute("If true, the bar is shown when IE starts. If false, the user has to click on the toolbar button associated with the bar (the AddToolButton property is true) or use the View | Explorer Bar | %BarTitle% menu item in IE.")]
		[CategoryAttribute("ObroVik IE Bar")]
		[DefaultValueAttribute(false)]
		public bool LoadAtStartup
		{
			get { lock (this) { return this.loadAtStartup; } }
			set { lock (this) { this.loadAtStartup = value; } }
		}

		/// <summary>
		/// If true (default), the toolbar button associated with the bar is shown. If false, the user can show or hide the bar using the View | Explorer Bar | %BarTitle% menu item in IE.
		/// </summary>
		[BrowsableAttribute(true)]
		[DefaultValueAttribute(true)]
		[CategoryAttribute("ObroVik IE Bar")]
		[DescriptionAttribute("If true (default), the toolbar button associated with the bar is shown. If false, the user can show or hide the bar using the View | Explorer Bar | %BarTitle% menu item in IE.")]
		public bool AddToolButton
		{
			get { lock (this) { return this.addToolButton; } }
			set { lock (this) { this.addToolButton = value; } }
		}

		/// <summary>
		/// If true (default), the toolbar button associated with the bar is shown. If false, the user can show or hide the toolbar button associated with the bar using the Customize Command Bar | Add Or Remove Commands context menu item.
		/// </summary>
		[BrowsableAttribute(true)]
		[DefaultValueAttribute(true)]
		[CategoryAttribute("ObroVik IE Bar")]
		[DescriptionAttribute("If true (default), the toolbar button associated with the bar is shown. If false, the user can show or hide the toolbar button associated with the bar using the Customize Command Bar | Add Or Remove Commands context menu item.")]
		public bool ToolButtonDefaultVisible
		{
			get { lock (this) { return this.toolButtonDefaultVisible; } }
			set { lock (this) { this.toolButtonDefaultVisible = value; } }
		}

		#region internal
		/// <summary>
		/// Hidden from the property grid because it is runtime state set through SetBarObj, not a
		/// design-time setting.
		/// </summary>
		[BrowsableAttribute(false)]
		public ADXIEBar BarObj
		{
			get { lock (this) { return this.barObj; } }
		}

		/// <summary>
		/// Hidden from the property grid. The value is set only through SetCollection and is
		/// cleared from the collection's side by Dispose calling Remove.
		/// </summary>
		[BrowsableAttribute(false)]
		public ADXIEBarCollection Collection
		{
			get { lock (this) { return this.collection; } }
		}

		/// <summary>
		/// Unlike the public accessors, this method takes no lock. A null collection clears the
		/// collection reference but leaves the previously assigned module in place.
		/// </summary>
		internal void SetCollection(ADXIEBarCollection collection)
		{
			this.collection = collection;
			// The module is taken from the collection's Owner at the moment of assignment. A later
			// change to that owner is not reflected here unless SetCollection is called again.
			if (null != collection)
				this.module = collection.Owner;
		}

		/// <summary>
		/// This stores the live bar object that the read-only BarObj property returns. It takes no
		/// lock and accepts null, so callers can detach the bar by passing null.
		/// </summary>
		internal void SetBarObj(ADXIEBar bar)
		{
			this.barObj = bar;
		}

		#endregion
	}
}
