/*
 * Gathers the add-on's toolbar pieces: menu and help commands, search-engine entries, the
 * COM-visible IEModule that hosts the add-on, its embedded application, and a light-text-free
 * renderer with black text. Commands load their images by passing typeof(Resources) with an
 * "IxneTra/" key, or typeof(Editor) for the tree images. MenuSearchEngineCommand and
 * MenuWebHelpCommand fill their drop-downs in PostInit, after the base has set the item up.
 * IEModule sets the brand before base application setup, then adjusts the application, and
 * CreateApplication binds an IxneTraAddOnEmbeddedApplication to the module. The renderer recolours
 * arrows and text and paints its own drop-down button backgrounds.
 */
namespace AddOn.IxneTra
{
    /// <summary>
    /// Has no members; its type is the anchor handed to LoadImage and GetSharedIcon along with the
    /// resource keys used throughout the classes below.
    /// </summary>
    public class Resources
    {
    }
}

namespace AddOn.IxneTra
{
    using System;
    using TELTATRO.AppKit;
    using System.Drawing;

    [MenuCommandGroup]
    public class MenuIxneTraCaptureCommand : B3.CaptureEditorApi.MenuCaptureCommand
    {
        public override System.Windows.Forms.ToolStripItemDisplayStyle DisplayStyle
        {
            get
            {
                // ImageAndText makes the capture menu item show both its image and its caption.
                return System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            }
        }


        public override System.Drawing.Image Image
        {
            get
            {
                return LoadImage( typeof( AddOn.IxneTra.Resources ), "IxneTra/MenuToolbarCaptureCommand.Image" );
            }
        }
    }
}//namespace AddOn.IxneTra

namespace TELTATRO.AppKit
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Declared in the TELTATRO.AppKit namespace, yet its image is looked up through
    /// AddOn.IxneTra.Resources with a "IxneTra/" key like the add-on's other images.
    /// </summary>
    [MenuCommandGroup]
    public class MenuIxneTraToolsCommand : MenuToolsCommand
    {
        public override System.Windows.Forms.ToolStripItemDisplayStyle DisplayStyle
        {
            get
            {
                return System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            }
        }


        public override System.Drawing.Image Image
        {
            get
            {
                return LoadImage( typeof( AddOn.IxneTra.Resources ), "IxneTra/MenuToolbarToolsCommand.Image" );
            }
        }
    }


}//namespace TELTATRO.AppKit

namespace AddOn.IxneTra
{
    using TELTATRO.AppKit;

    [MenuCommandGroup]
    public class MenuSearchEngineCommand : MenuCommand
    {
        /// <summary>
        /// A fresh ToolsUseGoogleCommand is built on each read, so the drop-down button carries the
        /// same image as the first entry in its list.
        /// </summary>
        public override System.Drawing.Image Image
        {
            get
            {
                // return ToolsUseGoogleCommand Image
                return new ToolsUseGoogleCommand().Image;
            }
        }

        /// <summary>
        /// Runs base.PostInit first so the item is set up, then adds the four search entries; the
        /// order of the AddTo calls is the order they appear in the drop-down. When GetDropDown
        /// returns null, nothing is added and no error is raised.
        /// </summary>
        public override void PostInit(System.Windows.Forms.ToolStripItem item)
        {
            base.PostInit(item);

            // Read once, so every entry added below is wired to the same first responder.
            IResponder firstResponder = this.Router.FirstResponder;
            System.Windows.Forms.ToolStripDropDown dropDown = this.GetDropDown(item);
            if (dropDown != null)
            {
                new ToolsUseGoogleCommand().AddTo(firstResponder, dropDown);
                new ToolsUseYahooCommand().AddTo(firstResponder, dropDown);
                new ToolsUseMSNCommand().AddTo(firstResponder, dropDown);
                new ToolsUseWebHelpCommand().AddTo(firstResponder, dropDown);

            }//if
        }//PostInit(item)

    }//class MenuSearchEngineCommand


    [MenuCommandGroup]
    public class MenuWebHelpCommand : MenuCommand
    {
        public override System.Windows.Forms.ToolStripItemDisplayStyle DisplayStyle
        {
            get
            {
                return System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            }
        }

        public override System.Drawing.Image Image
        {
            get
            {
                return LoadImage( typeof( Resources ), "IxneTra/MenuWebHelpCommand.Image" );
            }
        }
        public override string MenuTitle
        {
            get
            {
                return "WebHelp";
            }
        }

        /// <summary>
        /// Fills the drop-down in three groups split by separators: highlight reset, then collapse
        /// and expand within the topic, then table-of-contents sync, collapse and expand.
        /// </summary>
        public override void PostInit(System.Windows.Forms.ToolStripItem item)
        {
            base.PostInit(item);

            IResponder firstResponder = this.Router.FirstResponder;
            System.Windows.Forms.ToolStripDropDown dropDown = this.GetDropDown(item);
            if (dropDown != null)
            {
                new HelpIxneTraResetSearchHighlightingCommand().AddTo(firstResponder, dropDown);
                Command.AddSeparatorTo(dropDown);
                new HelpIxneTraCollapseAllCommand().AddTo(firstResponder, dropDown);
                new HelpIxneTraExpandAllCommand().AddTo(firstResponder, dropDown);
                Command.AddSeparatorTo(dropDown);
                new HelpSyncTocCommand().AddTo(firstResponder, dropDown);
                new HelpCollapseAllTOCCommand().AddTo(firstResponder, dropDown);
                new HelpExpandAllTOCCommand().AddTo(firstResponder, dropDown);

            }//if
        }//PostInit(item)

    }//class MenuWebHelpCommand

}// namespace AddOn.IxneTra

namespace AddOn.IxneTra
{
    using System;
    using TELTATRO.AppKit;

    [HelpCommandGroup]
    public class HelpIxneTraResetSearchHighlightingCommand : HelpResetSearchHighlightingCommand
    {
        /// <summary>
        /// Only the caption changes; all other members come from
        /// HelpResetSearchHighlightingCommand.
        /// </summary>
        public override string MenuTitle
        {
            get
            {
                return "Remove Search Highlighting";
            }
        }
    }

    [HelpCommandGroup]
    public class HelpIxneTraCollapseAllCommand : HelpCollapseAllCommand
    {
        /// <summary>
        /// Image comes through typeof(Editor) with a key lacking the "IxneTra/" prefix, unlike the
        /// add-on's own images.
        /// </summary>
        public override System.Drawing.Image Image
        {
            get
            {
                return LoadImage( typeof( Editor ), "TreeCollapseAllCommand.Image" );
            }
        }
        /// <summary>
        /// The "in Topic" wording sets this entry apart from the TOC collapse and expand entries
        /// that follow it after the separator in MenuWebHelpCommand.
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return "Collapse all in Topic";
            }
        }
    }

    [HelpCommandGroup]
    public class HelpIxneTraExpandAllCommand : HelpExpandAllCommand
    {
        public override string ToolTipText
        {
            get
            {
                return "Expand all in Topic";
            }
        }
        public override System.Drawing.Image Image
        {
            get
            {
                // Mirrors the collapse command: the image is loaded through typeof(Editor) with a
                // key that has no "IxneTra/" prefix.
                return LoadImage( typeof( Editor ), "TreeExpandAllCommand.Image" );
            }
        }
    }

}// namespace AddOn.IxneTra


namespace AddOn.IxneTra
{
    using System;

    using TELTATRO.AppKit;
    using TELTATRO.InternetExplorerAddOnKit;

    /// <summary>
    /// The four ToolsUse commands differ only in image key, caption and tooltip; none of them
    /// overrides anything beyond these three properties.
    /// </summary>
    [FormatCommandGroup]
    public class ToolsUseGoogleCommand : Command
    {
        public override System.Drawing.Image Image
        {
            get
            {
                return LoadImage( typeof( Resources ), "IxneTra/ToolsUseGoogleCommand.Image" );
            }
        }

        public override string MenuTitle
        {
            get
            {
                return "Google";
            }//prop
        }

        public override string ToolTipText
        {
            get
            {
                return "Use Google for searches";
            }//prop
        }
    }//class ToolsUseGoogleCommand

    [FormatCommandGroup]
    public class ToolsUseMSNCommand : Command
    {
        public override System.Drawing.Image Image
        {
            get
            {
                return LoadImage( typeof( Resources ), "IxneTra/ToolsUseMSNCommand.Image" );
            }
        }

        public override string MenuTitle
        {
            get
            {
                return "MSN";
            }//prop
        }


        public override string ToolTipText
        {
            get
            {
                return "Use MSN for searches";
            }//prop
        }
    }///class ToolsUseMSNCommand



    [FormatCommandGroup]
    public class ToolsUseYahooCommand : Command
    {
        public override System.Drawing.Image Image
        {
            get
            {
                return LoadImage( typeof( Resources ), "IxneTra/ToolsUseYahooCommand.Image" );
            }
        }

        public override string MenuTitle
        {
            get
            {
                return "Yahoo!";
            }//prop
        }

        public override string ToolTipText
        {
            get
            {
                return "Use Yahoo! for searches";
            }//prop
        }
    }///class ToolsUseYahooCommand

    [FormatCommandGroup]
    public class ToolsUseWebHelpCommand : Command
    {
        public override System.Drawing.Image Image
        {
            get
            {
                // Reuses MenuWebHelpCommand's image key, so this entry and the WebHelp menu show
                // the same picture.
                return LoadImage( typeof( Resources ), "IxneTra/MenuWebHelpCommand.Image" );
            }
        }
        public override string MenuTitle
        {
            get
            {
                return "WebHelp";
            }
        }
        public override string ToolTipText
        {
            get
            {
                return "Search the current help system";
            }
        }
    }//class ToolsUseWebHelpCommand

    /// <summary>
    /// Has no Image override, so its picture is whatever Command supplies.
    /// </summary>
    [FormatCommandGroup]
    public class ToolsGotoBackgroundImagesCommand : Command
    {
        public override string MenuTitle
        {
            get
            {
                return "Desktop Backgrounds";
            }
        }
        public override string ToolTipText
        {
            get
            {
                return "Browse to the TorbeTra Backgrounds page";
            }
        }
    }//class ToolsGotoBackgroundImagesCommand

    /// <summary>
    /// Tagged with ToolsCommandGroup, unlike the FormatCommandGroup commands above it.
    /// </summary>
    [ToolsCommandGroup]
    public class ToolsClearDatabasesCommand : Command
    {
        public override string MenuTitle
        {
            get
            {
                return "Clear Search Databases";
            }
        }
        public override string ToolTipText
        {
            get
            {
                return "Deletes all search databases stored on your disk";
            }
        }
    }//class ToolsClearDatabasesCommand

}// namespace AddOn.IxneTra

namespace AddOn.IxneTra
{
    using System;
    using System.Runtime.InteropServices;
    using ObroVik.IE;
    using System.Windows.Forms;
    using System.Drawing;
    using B3.CoreKit;
    using TELTATRO.CoreKit;
    using TELTATRO.AppKit;
    using TELTATRO.InternetExplorerAddOnKit;

    /// <summary>
    /// The Guid attribute fixes the COM class identity under which the module is registered;
    /// changing it registers the module as a different class.
    /// </summary>
    [
      Guid( "07DCE946-FE53-49FC-8F80-5D33F53172D9" ),
      ComVisible( true )
    ]
    public class IEModule : CustomAddOn
    {
        /// <summary>
        /// Differs from the root returned by IxneTraCustomAddOn, although Title and ToolBarType
        /// match.
        /// </summary>
        public override string RegistryRoot
        {
            get
            {
                return "IxneTra";
            }//get
        }//prop

        public override string Title
        {
            get
            {
                return "TorbeTra Toolbar";
            }//get
        }//prop

        /// <summary>
        /// A type name held as a string; renaming or moving IxneTraCustomIEToolbar does not update
        /// it.
        /// </summary>
        public override string ToolBarType
        {
            get
            {
                return "AddOn.IxneTra.IxneTraCustomIEToolbar";
            }//get
        }//prop



        /// <summary>
        /// AboutImageToolbarUrl points at the small bitmap and AboutImageUrl at the full-size one,
        /// both through the resources: scheme.
        /// </summary>
        public override IUrl AboutImageToolbarUrl
        {
            get
            {
                return new Url( "resources:Images/AboutIxneTraSmall.bmp" );
            }//get				
        }//prop

        public override IUrl AboutImageUrl
        {
            get
            {
                return new Url( "resources:Images/AboutIxneTra.bmp" );
            }//get				
        }//prop

        public IEModule()
        {
            this.InitializeComponent();
        }//constr

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
        }//fcn


        /// <summary>
        /// Order matters here. Branding.Name is assigned before base.InitializeApplication, so the
        /// brand is already in place while the base runs. The settings after the base call are
        /// applied last, so they replace anything the base assigns to the same properties.
        /// </summary>
        protected override void InitializeApplication(TELTATRO.AppKit.Application app)
        {
            Branding.Name = B3.CoreKit.Brand.AddOnIxneTra;

            base.InitializeApplication(app);

            // Spread-the-word settings: message version 1, a count of 5 days, 0 launches, and not
            // limited to trial mode.
            app.SpreadTheWordMessageVersion = 1;
            app.SpreadTheWordDayCount = 5;
            app.SpreadTheWordLaunchCount = 0;
            app.SpreadTheWordInTrialModeOnly = false;

            // The icon comes through the same typeof(Resources) anchor as the command images,
            // under the key Application.Icon.
            app.Icon = ApplicationResources.Shared.GetSharedIcon(typeof(Resources), "Application.Icon");

            // The trial download and bug-report addresses are fixed here rather than read from
            // settings.
            app.DownloadTrialUrl = new Url("http://www.toolbar-vendor.example/downloads/toolbar.aspx");
            app.DebugReportUrl = new Url("https://www.toolbar-vendor.example/bugs/submit.aspx?p=Toolbar&v=1.0");
        }//fcn

        /// <summary>
        /// Passes this module to the embedded application, whose constructor hands it straight to
        /// the AddOnEmbeddedApplication base.
        /// </summary>
        protected override AddOnEmbeddedApplication CreateApplication()
        {
            return new IxneTraAddOnEmbeddedApplication(this);
        }

        /// <summary>
        /// Behaves like IxneTraCustomAddOn.OnStatusTextChange, but casts HTMLDocument once for the
        /// read and again for the write.
        /// </summary>
        public override void OnStatusTextChange(string text)
        {
            if (text.StartsWith("mcsearch:"))
            {
                String searchRequest = ((mshtml.DispHTMLDocument)this.HTMLDocument).body.getAttribute("mcArgument", 0) as String;
                ((mshtml.DispHTMLDocument)this.HTMLDocument).body.setAttribute("mcResult", "return value = " + searchRequest, 0);
            }
        }//fcn


        /// <summary>
        /// Empty nested types; they only expose the ObroVik command dispatchers to COM as
        /// part of this module.
        /// </summary>
        [
          ComVisible( true )
        ]
        public class IECustomContextMenuCommands : ADXIEModule.ADXIEContextMenuCommandDispatcher
        {
        }//class IECustomContextMenuCommands



        [
          ComVisible( true )
        ]
        public class IECustomCommands : ADXIEModule.ADXIECommandDispatcher
        {
        }//class

        #region COMDeveloper generated util functions (DO NOT TOUCH THOSE CODE LINES)

        /// <summary>
        /// ComRegisterFunction makes COM registration call this method with the registered type,
        /// which is passed on to ADXIEModule.RegisterIEModuleInternal.
        /// </summary>
        [
          ComRegisterFunction()
        ]
        public static void RegisterIEModule( Type t )
        {
            ADXIEModule.RegisterIEModuleInternal( t );
        }

        /// <summary>
        /// The counterpart called on COM unregistration, with the same type.
        /// </summary>
        [
          ComUnregisterFunction()
        ]
        public static void UnregisterIEModule( Type t )
        {
            ADXIEModule.UnregisterIEModuleInternal( t );
        }

        #endregion

    }//class IEModule

}//namespace AddOn.IxneTra

namespace AddOn.IxneTra
{
    using TELTATRO.AppKit;

    /// <summary>
    /// Because this derives from HelpAboutCommand, both renderers skip the button background for
    /// items whose Tag holds it.
    /// </summary>
    [HelpCommandGroup]
    public class IxneTraHelpAboutCommand : HelpAboutCommand
    {
        public override System.Drawing.Image Image
        {
            get
            {
                return LoadImage( typeof( Resources ), "IxneTra/IxneTraHelpAboutCommand.Image" );
            }
        }
        public override System.Drawing.Image AlternateImage
        {
            get
            {
                return LoadImage( typeof( Resources ), "IxneTra/IxneTraHelpAboutCommandAlternate.Image" );
            }
        }
    }
}
namespace AddOn.IxneTra
{
    using TELTATRO.AppKit;
    using B3.CoreKit;
    using TELTATRO.CoreKit;
    using TELTATRO.InternetExplorerAddOnKit;

    public class IxneTraAddOnEmbeddedApplication : TELTATRO.InternetExplorerAddOnKit.AddOnEmbeddedApplication
    {
        public override ReleaseStatus ReleaseStatus
        {
            get
            {
                // Fixed at ReleaseCandidate; anything reading ReleaseStatus from this application
                // gets that value.
                return ReleaseStatus.ReleaseCandidate;
            }
        }

        public IxneTraAddOnEmbeddedApplication(CustomAddOn addOn)
            : base(addOn)
        {
        }

        protected override void InitShared()
        {
            base.InitShared();
        }
    }

}
namespace AddOn.IxneTra
{
    using TELTATRO.AppKit;
    using TELTATRO.InternetExplorerAddOnKit;

    [HelpCommandGroup()]
    public class IxneTraHelpGotoTorbeTraCommand : TELTATRO.AppKit.HelpGotoTorbeTraCommand
    {
        public override System.Drawing.Image Image
        {
            get
            {
                // The normal and alternate images both replace the base command's images with
                // IxneTra/ToolsToolbar keys under typeof(Resources).
                return LoadImage( typeof( AddOn.IxneTra.Resources ), "IxneTra/ToolsToolbarGotoTorbeTraCommand.Image" );
            }
        }
        public override System.Drawing.Image AlternateImage
        {
            get
            {
                return LoadImage( typeof( AddOn.IxneTra.Resources ), "IxneTra/ToolsToolbarGotoTorbeTraCommandAlternate.Image" );
            }
        }
    }

}
namespace AddOn.IxneTra
{
    using System;
    using B3.CoreKit;
    using TELTATRO.CoreKit;
    using TELTATRO.AppKit;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Black text and arrows, with custom gradients only for drop-down buttons that are pressed or
    /// hovered.
    /// </summary>
    public class TorbeTraToolbarProfessionalRenderer : CustomToolStripProfessionalRenderer
    {
        /// <summary>
        /// The colour is set on the event args before the base draws the arrow with it: black when
        /// enabled, gray when disabled.
        /// </summary>
        protected override void OnRenderArrow( ToolStripArrowRenderEventArgs e )
        {
            if ( e.Item.Enabled )
            {
                e.ArrowColor = Color.Black;
            }//if
            else
            {
                e.ArrowColor = Color.Gray;
            }//else

            base.OnRenderArrow( e );

        }//fcn OnRenderArrow

        /// <summary>
        /// Items whose Tag is a HelpAboutCommand get no button background at all; every other
        /// button keeps the base look.
        /// </summary>
        protected override void OnRenderButtonBackground( ToolStripItemRenderEventArgs e )
        {
            if ( e.Item.Tag is HelpAboutCommand )
            {
                return;
            }//if

            base.OnRenderButtonBackground( e );

        }//fcn OnRenderButtonBackground       


        /// <summary>
        /// The search-engine drop-down button gets no background in any state, pressed or hovered
        /// included.
        /// </summary>
        protected override void OnRenderDropDownButtonBackground( ToolStripItemRenderEventArgs e )
        {
            if ( e.Item.Tag is MenuSearchEngineCommand )
            {
                return;
            }//if

            // Pressed shades from (53,51,53) at the top to (91,91,91) at the bottom, and hovered
            // from (58,58,58) to (53,51,53). Pressed is tested first, so a pressed item that is
            // also selected gets the pressed gradient.
            if ( e.Item.Pressed )
            {
                Graphics graphics = e.Graphics;
                Rectangle r = e.Item.Bounds;

                Color color1 = Color.FromArgb( 53, 51, 53 );
                Color color2 = Color.FromArgb( 91, 91, 91 );

                using ( Brush brush = new LinearGradientBrush( r, color1, color2, LinearGradientMode.Vertical ) )
                {
                    // The fill covers the whole current clip region, not only the rectangle the
                    // gradient is laid out on.
                    using ( Region clip = graphics.Clip )
                        graphics.FillRegion( brush, clip );

                }

            }//if
            else if ( e.Item.Selected )
            {
                Graphics graphics = e.Graphics;
                Rectangle r = e.Item.Bounds;

                Color color1 = Color.FromArgb( 58, 58, 58 );
                Color color2 = Color.FromArgb( 53, 51, 53 );

                using ( Brush brush = new LinearGradientBrush( r, color1, color2, LinearGradientMode.Vertical ) )
                {
                    using ( Region clip = graphics.Clip )
                        graphics.FillRegion( brush, clip );

                }

            }//if
            else
            {
                base.OnRenderDropDownButtonBackground( e );
            }//else

        }//fcn OnRenderDropDownButtonBackground

        /// <summary>
        /// Left empty, so no image margin strip is painted down the side of drop-down menus.
        /// </summary>
        protected override void OnRenderImageMargin( ToolStripRenderEventArgs e )
        {
        }//fcn OnRenderImageMargin

        /// <summary>
        /// Every item's text is forced to black before the base draws it, whatever colour the item
        /// sets.
        /// </summary>
        protected override void OnRenderItemText( ToolStripItemTextRenderEventArgs e )
        {
            e.TextColor = Color.Black;
            base.OnRenderItemText( e );
        }

        protected override void OnRenderToolStripBackground( ToolStripRenderEventArgs e )
        {
            // Both branches end in the base call. The only difference is that, without round
            // borders, drawing is first clipped to AffectedBounds.
            if ( this.EnableRenderToolStripBackground )
            {
                if ( !this.EnableRoundBorder )
                {
                    e.Graphics.SetClip( e.AffectedBounds );
                }//if

                base.OnRenderToolStripBackground( e );
            }//if
            else
            {
                base.OnRenderToolStripBackground( e );
            }//else

        }//fcn OnRenderToolStripBackground

    }//class TorbeTraToolbarProfessionalRenderer

}// namespace AddOn.IxneTra
