using TELTATRO.CoreKit;
using TELTATRO.AppKit;

namespace TELTATRO.EvnoRio
{
	[MenuCommandGroup]
	public class MenuLansaTixPasswordsCommand : MenuCommand
	{
		//================================================================================
		//	Shared
		//================================================================================

		// --------------------------------------------------------------------------------
		public override string MenuTitle
		{
			get { return "Passwords"; }
		}

		// --------------------------------------------------------------------------------
		/// <summary>
		/// The placeholder gives the menu a drop-down to open; the controller fills it with the
		/// vault's passwords as it opens.
		/// </summary>
		public override void PostInit(System.Windows.Forms.ToolStripItem item)
		{
			base.PostInit(item);

			IResponder firstResponder = Router.FirstResponder;
			System.Windows.Forms.ToolStripDropDown dropDown = base.GetDropDown(item);
			if (dropDown != null)
				new ToolsLansaTixOpenCommand().AddTo(firstResponder, dropDown);
		}
	}
}
