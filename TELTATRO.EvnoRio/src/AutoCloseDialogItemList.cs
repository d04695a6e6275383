/*
 * Offers the auto-close choices for the vault as key/label pairs. Each key is a count of minutes
 * or "never", which is the form LansaTix.MillisecondsToNextAutoClose parses.
 */
using TELTATRO.CoreKit;
using TELTATRO.AppKit;

namespace TELTATRO.EvnoRio
{
	public class AutoCloseDialogItemList : DialogItemList
	{
		//==========================================================================================
		//	Constructors
		//==========================================================================================

		public AutoCloseDialogItemList(bool withDefault, bool withAsIs)
			: base(withDefault, withAsIs)
		{
			// The "never" key is matched by exact string in LansaTix and mapped to the longest
			// delay.
			this.Add("never", "never");
			this.Add("1", "1 minute");
			this.Add("5", "5 minutes");
			this.Add("10", "10 minutes");
			this.Add("30", "30 minutes");
			this.Add("60", "1 hour");
			this.Add("120", "2 hours");
			this.Add("480", "8 hours");
		}
	}
}
