/*
 * Declares an empty public class in the kit's namespace.
 */
namespace TELTATRO.MshtmlKit
{
	public class Resources
	{
	}
}
