/*
 * Menu entry whose title says the vault holds no passwords.
 */
using TELTATRO.CoreKit;

using TELTATRO.AppKit;

namespace TELTATRO.EvnoRio
{
	[MiscCommandGroup]
	public class ToolsLansaTixNoPasswordsCommand : MenuCommand
	{
		public override string MenuTitle
		{
			get { return "There are no Passwords stored in the Vault"; }
		}
	}
}
