namespace TELTATRO.CoreKit
{
	/// <summary>
	/// Base of the classes that do work and report through an ExecContext; by default the
	/// shared one.
	/// </summary>
	public class Controller
	{
		private ExecContext mExecContext;

		public ExecContext ExecContext
		{
			get { return mExecContext ?? ExecContext.Shared; }
			set { mExecContext = value; }
		}
	}
}
