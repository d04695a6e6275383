/*
 * Drives the vault menu on a test toolbar started by the add-on kit tests: setup with password
 * rules, opening with retries, closing and auto-close, editing stored entries in a tabbed dialog,
 * pasting them into a page field, and saving and restoring form input inside a frame. Dialogs
 * shown during a click are handled, in order, by the steps given to Answers, whose Seen list
 * records what each dialog showed. Each test starts from a closed vault with any existing vault
 * file reset, and disposes the kit afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using mshtml;
using TELTATRO.AppKit;
using TELTATRO.EvnoRio;
using Xunit;

namespace TorbeTra.Tests
{
	public class VaultTests : IDisposable
	{
		private AddOnKitTests mKit = new AddOnKitTests();
		private TestKitToolbar mToolbar;

		/// <summary>
		/// Closes the shared vault and resets its file if one exists, so every test begins without
		/// a vault whatever ran before it.
		/// </summary>
		public VaultTests()
		{
			mToolbar = mKit.Start();
			LansaTix.Shared.Close();
			if (LansaTix.Shared.SourceUrl.DoesFileExist())
				LansaTix.Shared.Reset();
		}

		public void Dispose()
		{
			mKit.Dispose();
		}

		/// <summary>
		/// Walks the vault menu by an index path: each step opens the current drop-down, takes the
		/// item at that index and hides the drop-down again. VaultItem(5, 0) is the first item of
		/// the sixth submenu, and an empty path returns the vault menu item itself.
		/// </summary>
		private ToolStripItem VaultItem(params int[] path)
		{
			ToolStripItem item = mToolbar.Item<MenuLansaTixCommand>();
			foreach (int i in path)
			{
				ToolStripDropDownItem menu = (ToolStripDropDownItem)item;
				menu.ShowDropDown();
				item = menu.DropDownItems[i];
				menu.HideDropDown();
			}
			return item;
		}

		private void Click(ToolStripItem item, Answers answers)
		{
			item.PerformClick();
			// Fails the test if any of the scripted steps was left unused, listing what each
			// dialog showed.
			Assert.True(answers.Done, "unanswered: " + string.Join(" / ", answers.Seen.ToArray()));
		}

		private void Load(string page)
		{
			string url = new Uri(MshtmlKitTests.DataPath(page)).AbsoluteUri;
			mKit.Browse(url);
		}

		[Fact]
		public void SetupRefusesPoorPasswordsAndCreatesAnEncryptedVault()
		{
			using (Answers answers = new Answers(
				Answers.Type("mPassword", "", "mConfirmPassword", ""), Answers.Reply(DialogResult.OK),
				Answers.Type("mPassword", "abc"), Answers.Reply(DialogResult.OK),
				Answers.Type("mPassword", "ab cd"), Answers.Reply(DialogResult.OK),
				Answers.Type("mPassword", "abcd1", "mConfirmPassword", "abcd2"), Answers.Reply(DialogResult.OK),
				Answers.Type("mPassword", "abcd1", "mConfirmPassword", "abcd1")))
			{
				Assert.Equal("Setup Vault", VaultItem(0).Text);
				Click(VaultItem(0), answers);
				// The odd entries of Seen are the error dialogs after each refused attempt: empty,
				// too short, containing a space, and mismatched.
				Assert.Contains("You have to enter a password", answers.Seen[1]);
				Assert.Contains("at least 4 alphanumeric characters", answers.Seen[3]);
				Assert.Contains("at least 4 alphanumeric characters", answers.Seen[5]);
				Assert.Contains("did not match", answers.Seen[7]);
			}
			Assert.True(LansaTix.Shared.IsOpen);
			string file = LansaTix.Shared.SourceUrl.ToFileSystemPath();
			// The file on disk must not contain this string in plain text, which the test takes as
			// the sign that the vault is encrypted.
			Assert.DoesNotContain("TorbeTraLansaTix", File.ReadAllText(file));
			Assert.Equal("Close Vault", VaultItem(0).Text);
		}

		[Fact]
		public void OpenAsksAgainAfterAWrongPasswordThenClosesAndAutoCloses()
		{
			LansaTix.Shared.Setup("abcd1");
			LansaTix.Shared.Close();
			using (Answers answers = new Answers(Answers.Type("mPassword", "wrong"), Answers.Reply(DialogResult.OK), Answers.Type("mPassword", "abcd1")))
			{
				Click(VaultItem(0), answers);
				// After the refused password the open dialog comes back, and its title is the text
				// before the colon.
				Assert.Equal("Open Vault", answers.Seen[2].Split(':')[0]);
			}
			Assert.True(LansaTix.Shared.IsOpen);

			VaultItem(0).PerformClick();
			Assert.False(LansaTix.Shared.IsOpen);

			// With AutoClose set to "1", the vault must close by itself within the 70-second wait
			// below.
			LansaTix.Shared.AutoClose = "1";
			using (Answers answers = new Answers(Answers.Type("mPassword", "abcd1")))
				Click(VaultItem(0), answers);
			Assert.True(LansaTix.Shared.IsOpen);
			Pump.Until(() => !LansaTix.Shared.IsOpen, 70000);
		}

		[Fact]
		public void ManagedEntriesAreSavedOnOkAndPastedFromTheMenus()
		{
			LansaTix.Shared.Setup("abcd1");
			Load("vault/form.htm");
			VaultItem(5, 0).PerformClick();
			// Saving the page's form gives one form entry, which the manager dialog below then
			// deletes.
			Assert.Single(LansaTix.Shared.FormsRoot.ChildNodes);

			// The user's clicks and keys on the pages: a disabled page would take none of them.
			using (Answers answers = new Answers(
				f => User.Click(Tabs(f), Tabs(f).GetTabRect(1)),
				f => { User.Click(Grid(f, 1), Grid(f, 1).GetCellDisplayRectangle(0, 0, false)); User.Type("example.org\tann\ts3cret\n"); },
				f => User.Click(Tabs(f), Tabs(f).GetTabRect(2)),
				f => { User.Click(Grid(f, 2), Grid(f, 2).GetCellDisplayRectangle(0, 0, false)); User.Type("Visa card\t\t4111\t12/30\tAnn\t123\n"); },
				f => User.Click(Tabs(f), Tabs(f).GetTabRect(3)),
				f => { User.Click(Grid(f, 3), Grid(f, 3).GetCellDisplayRectangle(0, 0, false)); User.Key("Delete"); },
				f => User.Click(Tabs(f), Tabs(f).GetTabRect(0)),
				f => User.Click(Combo(f, 0)),
				f => User.Click(Combo(f, 0), new System.Drawing.Rectangle(0, Combo(f, 0).Height, Combo(f, 0).Width, Combo(f, 0).ItemHeight)),
				f => User.Click(Find<Button>(f, "OK"))))
				Click(VaultItem(1), answers);
			Assert.Equal(int.MaxValue, LansaTix.Shared.MillisecondsToNextAutoClose);

			// Edits made before Cancel are discarded, so the saved user stays "ann" after the
			// vault is reopened.
			using (Answers answers = new Answers(
				f => User.Click(Tabs(f), Tabs(f).GetTabRect(1)),
				f => { User.Click(Grid(f, 1), Grid(f, 1).GetCellDisplayRectangle(1, 0, false)); User.Type("bob\n"); },
				f => User.Click(Find<Button>(f, "Cancel"))))
				Click(VaultItem(1), answers);

			LansaTix.Shared.Close();
			// Reopening from disk shows what OK saved: one password, one card and no forms.
			Assert.True(LansaTix.Shared.Open("abcd1"));
			Assert.Equal("example.org", LansaTix.Shared.PasswordsRoot.ChildNodes.Cast<System.Xml.XmlNode>().Single().Attributes["Site"].Value);
			Assert.Equal("4111", LansaTix.Shared.CreditCardsRoot.ChildNodes.Cast<System.Xml.XmlNode>().Single().Attributes["CardNumber"].Value);
			Assert.Empty(LansaTix.Shared.FormsRoot.ChildNodes);

			ToolStripDropDownItem site = (ToolStripDropDownItem)VaultItem(4, 0);
			Assert.Equal("Site: example.org", site.Text);
			Assert.Equal(new string[] { "User: ann", "Password: ********" }, site.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
			TextBox pw = mKit.PageField("pw");
			pw.Focus();
			// The password item pastes the stored password into the focused page field, whose Tag
			// holds the page's input element.
			site.DropDownItems[1].PerformClick();
			Assert.Equal("s3cret", ((HTMLInputElement)pw.Tag).value);

			ToolStripDropDownItem card = (ToolStripDropDownItem)VaultItem(3, 0);
			pw.Text = "";
			// Card items paste their value into the same focused field.
			card.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Card Number: 4111").PerformClick();
			Assert.Equal("4111", ((HTMLInputElement)pw.Tag).value);
		}

		private static TabControl Tabs(Form f)
		{
			return f.Controls.OfType<TabControl>().Single();
		}

		private static DataGridView Grid(Form f, int tab)
		{
			return Find<DataGridView>(Tabs(f).TabPages[tab]);
		}

		private static ComboBox Combo(Form f, int tab)
		{
			return Find<ComboBox>(Tabs(f).TabPages[tab]);
		}

		/// <summary>
		/// Depth-first search for the first control of type T, with exactly the given text when
		/// text is not null; returns null if none matches.
		/// </summary>
		private static T Find<T>(Control c, string text = null) where T : Control
		{
			foreach (Control child in c.Controls)
			{
				if (child is T && (text == null || child.Text == text))
					return (T)child;
				T found = Find<T>(child, text);
				if (found != null)
					return found;
			}
			return null;
		}

		[Fact]
		public void FormInputIsSavedAndLoadedAgainInAFrame()
		{
			LansaTix.Shared.Setup("abcd1");
			Load("vault/frames.htm");
			// The second frame holds the form, and its inputs are taken in document order.
			HTMLDocumentClass form = mKit.Window.Frames[1].Document;
			HTMLInputElement[] inputs = form.getElementsByTagName("input").Cast<HTMLInputElement>().ToArray();
			inputs[1].value = "pw1";
			inputs[2].@checked = true;
			inputs[3].@checked = false;
			inputs[4].@checked = true;
			((HTMLSelectElement)form.getElementsByTagName("select").Cast<object>().Single()).selectedIndex = 2;

			VaultItem(5, 0).PerformClick();
			// The saved XML must not contain "token", and the entry records five fields and
			// today's date.
			Assert.DoesNotContain("token", LansaTix.Shared.FormsRoot.OuterXml);
			Assert.Equal("5", LansaTix.Shared.FormsRoot.FirstChild.Attributes["entries"].Value);
			Assert.Equal(DateTime.Today, System.Xml.XmlConvert.ToDateTime(LansaTix.Shared.FormsRoot.FirstChild.Attributes["date"].Value, System.Xml.XmlDateTimeSerializationMode.Local).Date);

			inputs[0].value = "changed";
			inputs[1].value = "";
			inputs[2].@checked = false;
			inputs[4].@checked = false;
			inputs[3].@checked = true;
			((HTMLSelectElement)form.getElementsByTagName("select").Cast<object>().Single()).selectedIndex = 0;

			// Loading the saved entry restores the first two text values, the checkboxes and the
			// select index, undoing the later changes.
			VaultItem(5, 1).PerformClick();
			Assert.Equal(new string[] { "ann", "pw1" }, new string[] { inputs[0].value, inputs[1].value });
			Assert.True(inputs[2].@checked);
			Assert.True(inputs[4].@checked);
			Assert.Equal(2, ((HTMLSelectElement)form.getElementsByTagName("select").Cast<object>().Single()).selectedIndex);
		}
	}
}
