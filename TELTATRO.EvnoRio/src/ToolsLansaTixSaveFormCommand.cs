/*
 * Declares the Save Form Input command with only its menu title and tooltip; its constructors pass
 * an optional argument straight to Command.
 */
using System.Windows.Forms;

using TELTATRO.CoreKit;

using TELTATRO.AppKit;
using TELTATRO.XmlKit;

namespace TELTATRO.EvnoRio
{
	[FormatCommandGroup]
	public class ToolsLansaTixSaveFormCommand : Command
	{
		public override string MenuTitle
		{
			get { return "Save Form Input"; }
		}

		public override string ToolTipText
		{
			get { return "Save the contents of this form"; }
		}


		public ToolsLansaTixSaveFormCommand() : base()
		{
		}

		public ToolsLansaTixSaveFormCommand(object arg)
			: base(arg)
		{
		}
	}
}
