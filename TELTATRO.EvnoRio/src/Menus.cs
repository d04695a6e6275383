/*
 * Builds the Vault menu tree. A top-level group with its own title, images and text-plus-image
 * style fills its drop-down with commands and nested groups. Each PostInit first lets the base set
 * up the item. Then, only when GetDropDown returns a drop-down, it creates command objects and
 * adds them against the router's current first responder. The Credit Cards and Forms groups repeat
 * this pattern for their own drop-downs.
 */
using TELTATRO.CoreKit;
using TELTATRO.AppKit;

namespace TELTATRO.EvnoRio
{
	///////////////////////
	/// MAIN MENU GROUP ///
	///////////////////////

	[MenuCommandGroup]
	public class MenuLansaTixCommand : MenuCommand
	{
		//================================================================================
		//	Shared
		//================================================================================

		// --------------------------------------------------------------------------------
		public override string MenuTitle
		{
			get { return "Vault"; }
		}

        // --------------------------------------------------------------------------------
		public override System.Windows.Forms.ToolStripItemDisplayStyle DisplayStyle
		{
			get { return System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText; }
		}

        // --------------------------------------------------------------------------------
		public override System.Drawing.Image Image
		{
			// The image is loaded by key from resources tied to the Resources type. The alternate
			// image uses a sibling key.
			get { return LoadImage(typeof(Resources), "LansaTix/MenuLansaTixCommand.Image"); }
		}

        // --------------------------------------------------------------------------------
		public override System.Drawing.Image AlternateImage
		{
			get { return LoadImage(typeof(Resources), "LansaTix/MenuLansaTixCommandAlternate.Image"); }
		}

		// --------------------------------------------------------------------------------
		public override void PostInit(System.Windows.Forms.ToolStripItem item)
		{
			base.PostInit(item);

			// The responder is read once, so every item added in this call is bound to the same
			// first responder.
			IResponder firstResponder = Router.FirstResponder;
			System.Windows.Forms.ToolStripDropDown dropDown = base.GetDropDown(item);
			// An item without a drop-down gets no children.
			if (dropDown != null)
			{
				// LansaTix
				new ToolsLansaTixOpenCommand().AddTo(firstResponder, dropDown);
				new ToolsLansaTixManageCommand().AddTo(firstResponder, dropDown);

				// The separator splits the open and manage commands from the category submenus
				// below.
				Command.AddSeparatorTo(dropDown);

				// These nested groups each build their own drop-down in their own PostInit.
				new MenuLansaTixCreditCardsCommand().AddTo(firstResponder, dropDown);
				new MenuLansaTixPasswordsCommand().AddTo(firstResponder, dropDown);
				new MenuLansaTixFormsCommand().AddTo(firstResponder, dropDown);
			}
		}
	}

	//////////////
	/// SUB-MENU
	//////////////

	[MenuCommandGroup]
	public class MenuLansaTixCreditCardsCommand : MenuCommand
	{
		//================================================================================
		//	Shared
		//================================================================================

		// --------------------------------------------------------------------------------
		public override string MenuTitle
		{
			get { return "Credit Cards"; }
		}

		// --------------------------------------------------------------------------------
		public override void PostInit(System.Windows.Forms.ToolStripItem item)
		{
			base.PostInit(item);

			IResponder firstResponder = Router.FirstResponder;
			System.Windows.Forms.ToolStripDropDown dropDown = base.GetDropDown(item);
			// The Credit Cards drop-down holds just the open command.
			if (dropDown != null)
				new ToolsLansaTixOpenCommand().AddTo(firstResponder, dropDown);
		}
	}

	[MenuCommandGroup]
	public class MenuLansaTixFormsCommand : MenuCommand
	{
		//================================================================================
		//	Shared
		//================================================================================

		// --------------------------------------------------------------------------------
		public override string MenuTitle
		{
			get { return "Forms"; }
		}

		// --------------------------------------------------------------------------------
		public override void PostInit(System.Windows.Forms.ToolStripItem item)
		{
			base.PostInit(item);

			IResponder firstResponder = Router.FirstResponder;
			System.Windows.Forms.ToolStripDropDown dropDown = base.GetDropDown(item);
			if (dropDown != null)
			{
				// The Forms drop-down gets the save command, then the load command.
				new ToolsLansaTixSaveFormCommand().AddTo(firstResponder, dropDown);
				new ToolsLansaTixLoadFormCommand().AddTo(firstResponder, dropDown);
			}
		}
	}
}
