namespace TELTATRO.CoreKit
{
	public static class Value
	{
		/// <summary>
		/// The number the text holds, or the default when it holds none.
		/// </summary>
		public static int GetIntValue(string s, int def)
		{
			int i;
			return int.TryParse(s, out i) ? i : def;
		}
	}
}
