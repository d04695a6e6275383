using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TorbeTra.Tests
{
	/// <summary>
	/// Plays the user at modal dialogs: each dialog that opens gets the next answer, after the
	/// test has had its look (its texts are kept in Seen) and its say (Before).
	/// </summary>
	public class Answers : IDisposable
	{
		private Timer mTimer = new Timer { Interval = 50 };
		private Queue<DialogResult> mAnswers;
		private HashSet<Form> mDone = new HashSet<Form>();

		public List<string> Seen = new List<string>();
		public Action<Form> Before;
		public Func<Form, bool> Which = delegate { return true; };

		public Answers(params DialogResult[] answers)
		{
			mAnswers = new Queue<DialogResult>(answers);
			mTimer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (!f.Modal || !f.Visible || mDone.Contains(f) || mAnswers.Count == 0 || !Which(f))
						continue;
					mDone.Add(f);
					Seen.Add(f.Text + ": " + string.Join(" | ", Texts(f).ToArray()));
					if (Before != null)
						Before(f);
					f.DialogResult = mAnswers.Dequeue();
				}
			};
			mTimer.Start();
		}

		public bool Done { get { return mAnswers.Count == 0; } }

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
}
