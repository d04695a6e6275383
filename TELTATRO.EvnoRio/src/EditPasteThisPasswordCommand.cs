using TELTATRO.AppKit;

namespace TELTATRO.EvnoRio
{
	/// <summary>
	/// Pastes the password itself, but shows it masked.
	/// </summary>
	public class EditPasteThisPasswordCommand : EditPasteThisCommand
	{
		public EditPasteThisPasswordCommand(string labelPrefix, string password)
			: base(labelPrefix, password)
		{
		}

		public override string MenuTitle
		{
			get { return LabelPrefix + "********"; }
		}
	}
}
