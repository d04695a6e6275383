using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
	public class StringList : List<string>
	{
		/// <summary>
		/// Removes every occurrence of the string.
		/// </summary>
		public int RemoveAll(string s)
		{
			return RemoveAll(delegate(string x) { return x == s; });
		}
	}
}
