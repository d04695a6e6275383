using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	/// <summary>
	/// Tells the user things and asks questions, in a message window over its owner.
	/// </summary>
	public class UserAssistent
	{
		private static int smOpenCount;
		private Control mOwner;
		private string mMessage;

		public UserAssistent()
		{
		}

		public UserAssistent(Control owner)
		{
			mOwner = owner;
		}

		/// <summary>
		/// How many message windows are open now.
		/// </summary>
		public static int CurrentMessageBoxOpenCount
		{
			get { return smOpenCount; }
		}

		public IWin32Window Owner { get { return mOwner; } }

		public string Message { get { return mMessage; } }

		/// <summary>
		/// Sets the message; without arguments the text is taken as it is.
		/// </summary>
		public void Format(string format, params object[] args)
		{
			mMessage = args.Length == 0 ? format : string.Format(format, args);
		}

		/// <summary>
		/// Reports the message with the error the shared context holds.
		/// </summary>
		public void ReportException()
		{
			Exception e = ExecContext.Shared.LastException;
			Show(e == null ? mMessage : mMessage + Environment.NewLine + Environment.NewLine + e.Message, MessageBoxButtons.OK);
		}

		public void ReportException(string message)
		{
			mMessage = message;
			Show(message, MessageBoxButtons.OK);
		}

		public void ConfirmOK(string message)
		{
			mMessage = message;
			Show(message, MessageBoxButtons.OK);
		}

		/// <summary>
		/// Asks the message; true for Yes.
		/// </summary>
		public bool ConfirmYesNo()
		{
			return Show(mMessage, MessageBoxButtons.YesNo) == DialogResult.Yes;
		}

		/// <summary>
		/// Runs the SQL Server Compact installer that ships beside the application and waits for
		/// it; true when it installed.
		/// </summary>
		public bool TryInstallSqlServerCompact()
		{
			try
			{
				string installer = Path.Combine(Path.GetDirectoryName(typeof(UserAssistent).Assembly.Location), "SSCERuntime-ENU.msi");
				using (Process p = Process.Start("msiexec", "/i \"" + installer + "\""))
				{
					p.WaitForExit();
					return p.ExitCode == 0;
				}
			}
			catch (Exception e)
			{
				ReportException("Microsoft SQL Server Compact could not be installed: " + e.Message);
				return false;
			}
		}

		private DialogResult Show(string text, MessageBoxButtons buttons)
		{
			smOpenCount++;
			try
			{
				using (MessageDialog dlg = new MessageDialog(text, buttons))
					return mOwner == null ? dlg.ShowDialog() : dlg.ShowDialog(mOwner);
			}
			finally
			{
				smOpenCount--;
			}
		}

		/// <summary>
		/// The message window: the text and its buttons.
		/// </summary>
		private class MessageDialog : Form
		{
			public MessageDialog(string text, MessageBoxButtons buttons)
			{
				FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Padding = new Padding(8) };
				panel.Controls.Add(new Label { AutoSize = true, MaximumSize = new Size(480, 0), Text = text });
				FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true };
				if (buttons == MessageBoxButtons.YesNo)
				{
					row.Controls.Add(new Button { Text = "Yes", DialogResult = DialogResult.Yes });
					row.Controls.Add(new Button { Text = "No", DialogResult = DialogResult.No });
				}
				else
					row.Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK });
				panel.Controls.Add(row);
				this.Controls.Add(panel);
				this.AutoSize = true;
				this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				this.StartPosition = FormStartPosition.CenterParent;
				this.ShowInTaskbar = false;
				this.Text = GlobalVariables.ProgramTitle ?? "";
			}
		}
	}
}
