/*
 * Menu entry whose title says the vault holds no credit cards.
 */
using TELTATRO.CoreKit;

using TELTATRO.AppKit;

namespace TELTATRO.EvnoRio
{
	[MiscCommandGroup]
	public class ToolsLansaTixNoCreditCardsCommand : MenuCommand
	{
		public override string MenuTitle
		{
			get { return "There are no Credit Cards stored in the Vault"; }
		}
	}
}
