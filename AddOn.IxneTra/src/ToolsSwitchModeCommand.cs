/*
 * Supplies fixed menu title and tooltip text for a command tagged with the format command group
 * attribute.
 */
using TELTATRO.AppKit;
using TELTATRO.MshtmlKit;

namespace AddOn.IxneTra {
    [FormatCommandGroup]
	public class ToolsSwitchModeCommand : Command {

        public override string MenuTitle {
            get { return "TelroVel Mode"; }
        }

		public override string ToolTipText {
			get  {return "Enable TelroVel mode"; }
		}

	}

}
