using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TorbeTra.Tests
{
	/// <summary>
	/// Plays the user at modal dialogs: the top dialog gets the next step (one step a tick), after
	/// its texts are kept in Seen and Before has had its look.
	/// </summary>
	public class Answers : IDisposable
	{
		private System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer { Interval = 50 };
		private Queue<Action<Form>> mSteps;
		private Form mPending;

		public List<string> Seen = new List<string>();
		public Action<Form> Before;
		public Func<Form, bool> Which = delegate { return true; };

		public Answers(params DialogResult[] answers) : this(answers.Select(Reply).ToArray())
		{
		}

		public Answers(params Action<Form>[] steps)
		{
			mSteps = new Queue<Action<Form>>(steps);
			mTimer.Tick += delegate
			{
				Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible && x.DialogResult == DialogResult.None);
				if (f == null || f == mPending || mSteps.Count == 0 || !Which(f) || User.Busy)
					return;
				Seen.Add(f.Text + ": " + string.Join(" | ", Texts(f).ToArray()));
				if (Before != null)
					Before(f);
				Action<Form> step = mSteps.Dequeue();
				// The step runs from the message loop, not from this tick, so the dialogs it opens
				// can be answered too.
				mPending = f;
				f.BeginInvoke(new MethodInvoker(delegate
				{
					mPending = null;
					try
					{
						step(f);
					}
					catch (Exception e)
					{
						Seen.Add("step failed: " + e);
						f.DialogResult = DialogResult.Cancel;
					}
				}));
			};
			mTimer.Start();
		}

		public bool Done { get { return mSteps.Count == 0; } }

		public static Action<Form> Reply(DialogResult result)
		{
			return delegate(Form f) { f.DialogResult = result; };
		}

		/// <summary>
		/// Types into the named text boxes, then answers OK.
		/// </summary>
		public static Action<Form> Type(params string[] nameValuePairs)
		{
			return delegate(Form f)
			{
				for (int i = 0; i < nameValuePairs.Length; i += 2)
					Find<TextBox>(f, nameValuePairs[i]).Text = nameValuePairs[i + 1];
				f.DialogResult = DialogResult.OK;
			};
		}

		public static IEnumerable<string> Texts(Control c)
		{
			foreach (Control child in c.Controls)
			{
				if (child is Label && child.Text.Length > 0)
					yield return child.Text;
				foreach (string t in Texts(child))
					yield return t;
			}
		}

		public static T Find<T>(Control c, string name) where T : Control
		{
			return (T)c.Controls.Find(name, true)[0];
		}

		public void Dispose()
		{
			mTimer.Dispose();
		}
	}

	/// <summary>
	/// Real input through the X server (xdotool), as a user clicks and types: a control that is
	/// disabled doesn't take it. The input is given in its order from a thread of its own while the
	/// program's message loop goes on, so that it is handled as the user's is.
	/// </summary>
	public static class User
	{
		private static Task smInput = Task.FromResult(0);

		/// <summary>
		/// True while input is still being given.
		/// </summary>
		public static bool Busy { get { return !smInput.IsCompleted; } }

		public static void Click(Control c, Rectangle area)
		{
			Point p = c.PointToScreen(new Point(area.X + area.Width / 2, area.Y + area.Height / 2));
			Run("mousemove", p.X.ToString(), p.Y.ToString(), "click", "1");
		}

		public static void Click(Control c)
		{
			Click(c, c.ClientRectangle);
		}

		/// <summary>
		/// Types the text; a tab and a new line are the Tab and Return keys.
		/// </summary>
		public static void Type(string text)
		{
			foreach (string part in Regex.Split(text, "([\\t\\n])"))
			{
				if (part == "\t" || part == "\n")
					Key(part == "\t" ? "Tab" : "Return");
				else if (part.Length > 0)
					Run("type", "--delay", "40", part);
			}
		}

		public static void Key(string key)
		{
			Run("key", key);
		}

		private static void Run(params string[] args)
		{
			ProcessStartInfo start = new ProcessStartInfo("xdotool", string.Join(" ", args.Select(a => "'" + a + "'").ToArray())) { UseShellExecute = false };
			smInput = smInput.ContinueWith(delegate
			{
				using (Process p = Process.Start(start))
					p.WaitForExit();
				Thread.Sleep(100);
			});
		}
	}
}
