using TELTATRO.CoreKit;

namespace B3.IndexingSqlKit
{
	public class DatabaseImporter
	{
		/// <summary>
		/// The folder of the local search databases, in the user's data folder of the company.
		/// </summary>
		public static IUrl CacheFolder
		{
			get { return Url.CompanyUserApplicationDataPath.AddFolder("SearchCache"); }
		}
	}
}
