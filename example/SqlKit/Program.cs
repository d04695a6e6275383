using System;
using Microsoft.SqlServer.Management.Smo;
using TELTATRO.SqlKit;

namespace SqlKit
{
	static class Program
	{
		/// <summary>
		/// Asks the kit for the local instance, then connects to the server named on the command line
		/// (default .\SQLEXPRESS) and lists its databases, or prints the kit's error.
		/// </summary>
		static int Main(string[] args)
		{
			try
			{
				Console.WriteLine("Local instance: " + (ServerWrapper.GetLocalInstanceName() ?? "none"));
			}
			catch (Exception e)
			{
				Console.WriteLine("Local instance: not found:");
				for (Exception x = e; x != null; x = x.InnerException)
					Console.WriteLine("  " + x.GetType().Name + ": " + x.Message);
			}
			ServerWrapper server = args.Length > 0 ? new ServerWrapper(args[0]) : new ServerWrapper();
			Server found = server.TryConnect() ? server.TryAttachServer() : null;
			if (found == null)
			{
				Console.WriteLine("Cannot connect to " + server.ServerName + ": " + server.ExecContext.LastException.Message);
				return 1;
			}
			Console.WriteLine(server.ServerName + ": SQL Server " + found.VersionString);
			foreach (Database db in found.Databases)
				Console.WriteLine("  database " + db.Name);
			return 0;
		}
	}
}
