using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
	/// <summary>
	/// The segments of a settings path, first to last.
	/// </summary>
	public class PropertyPath : List<string>
	{
	}
}
