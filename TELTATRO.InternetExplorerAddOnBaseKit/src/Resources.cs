/*
 * Declares an empty class with no state and only a default constructor.
 */
using Microsoft.Win32;

namespace TELTATRO.InternetExplorerAddOnBaseKit
{
	public class Resources
	{
		#region Constructors

		/// <summary>
		/// Does no work, so each instance carries no data.
		/// </summary>
		public Resources()
		{
		}

		#endregion constructors
	}
}
