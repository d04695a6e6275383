/*
 * Menu command titled "Load Form Input", with a tooltip, that has only titles and constructors.
 */
using System.Windows.Forms;

using TELTATRO.CoreKit;

using TELTATRO.AppKit;
using TELTATRO.XmlKit;

namespace TELTATRO.EvnoRio
{
	[FormatCommandGroup]
	public class ToolsLansaTixLoadFormCommand : Command
	{
		public override string MenuTitle
		{
			get { return "Load Form Input"; }
		}

		public override string ToolTipText
		{
			get { return "Load the contents of a form you previously completed"; }
		}


		public ToolsLansaTixLoadFormCommand() : base()
		{
		}

		/// <summary>
		/// The argument is passed to the base Command unchanged.
		/// </summary>
		public ToolsLansaTixLoadFormCommand(object arg)
			: base(arg)
		{
		}
	}
}
