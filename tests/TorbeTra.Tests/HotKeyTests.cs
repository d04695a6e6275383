/*
 * Checks that a command's shortcut keys become a global hotkey that runs the command, and that a
 * second router claiming the same keys is refused. The refusal is expected to reach the router's
 * execution context and to appear in exactly one dialog naming the command, its keys and the error
 * message.
 */
using System.Windows.Forms;
using TELTATRO.AppHotKeyKit;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using Xunit;

namespace TorbeTra.Tests
{
	public class TestHotCommand : Command
	{
		public override string MenuTitle { get { return "Quick Capture"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.Alt | Keys.T; } }
	}

	public class HotKeyTests
	{
		[Fact]
		public void AHotKeyRunsItsCommandAndIsNotHadTwice()
		{
			ChildResponder responder = new ChildResponder();
			using (HotkeyRouter router = new HotkeyRouter(responder))
			{
				Assert.True(router.TryRegisterCommand(new CustomizedCommandDatabase(), new TestHotCommand()));
				User.Key("ctrl+alt+t");
				Pump.Until(() => responder.Asked.Contains("TestHotCommand run"));

				// This router registers while the first one still holds Ctrl+Alt+T, so it must be
				// refused.
				HotkeyRouter second = new HotkeyRouter(null);
				using (Answers answers = new Answers(DialogResult.OK))
				{
					Assert.False(second.TryRegisterCommandWithUI(new CustomizedCommandDatabase(), new TestHotCommand()));
					Assert.NotNull(second.ExecContext.LastException);
					string shown = Assert.Single(answers.Seen);
					Assert.Contains("Failed to register the hotkey:", shown);
					Assert.Contains("Quick Capture = Ctrl+Alt+T", shown);
					Assert.Contains(second.ExecContext.LastException.Message, shown);
				}
			}
		}
	}
}
