/*
 * Empty resources holder with only a parameterless constructor.
 */
using System.Windows.Forms;

namespace TELTATRO.InternetExplorerAddOnKit
{
	public class Resources
	{
		public Resources() { }
	}
}
