/*
 * Tests the SQL kit wrappers: a reader wrapper that returns type defaults or caller-given defaults
 * for null columns, a server wrapper that fails without a connection and records the failure in
 * its context, and local instance names built from the installed-instances registry value.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Reflection;
using Microsoft.Win32;
using TELTATRO.SqlKit;
using Xunit;

namespace TorbeTra.Tests
{
	public class SqlKitTests
	{
		[Fact]
		public void ReaderWrapperGivesDefaultsForNullsAndValuesOtherwise()
		{
			DataTable t = new DataTable();
			t.Columns.Add("d", typeof(DateTime));
			t.Columns.Add("i", typeof(int));
			t.Columns.Add("s", typeof(string));
			t.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value);
			t.Rows.Add(new DateTime(2020, 5, 6), 42, "abc");
			// The first row is all nulls and the second holds values, so each getter is checked on
			// both kinds of row.
			using (DataTableReader r = t.CreateDataReader())
			{
				DbDataReaderWrapper w = new DbDataReaderWrapper(r);
				Assert.True(r.Read());
				Assert.Equal(DateTime.MinValue, w.GetDateTime(0));
				Assert.Equal(0, w.GetInt(1));
				// A null int yields the caller's default when one is given, and 0 otherwise.
				Assert.Equal(7, w.GetInt(1, 7));
				Assert.Null(w.GetString(2));
				Assert.True(r.Read());
				Assert.Equal(new DateTime(2020, 5, 6), w.GetDateTime(0));
				Assert.Equal(42, w.GetInt(1));
				Assert.Equal("abc", w.GetString(2, "x"));
			}
		}

		[Fact]
		public void ConnectingToAMissingServerFailsIntoTheContext()
		{
			ServerWrapper server = new ServerWrapper(new TELTATRO.CoreKit.ExecContext(), @"localhost\NOSUCHINSTANCE");
			// Keeps the failed connection attempt to the missing instance short.
			server.Timeout = 1;
			// FindDatabase throws when no connection has been made, rather than connecting itself.
			SqlKitException e = Assert.Throws<SqlKitException>(() => server.FindDatabase("x"));
			Assert.Equal("Not connected", e.Message);

			Assert.False(server.TryConnect());
			Assert.NotNull(server.ExecContext.LastException);
		}

		[Fact]
		public void LocalInstanceNamesComeFromTheInstalledInstances()
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server"))
			{
				// Two instances: the default one maps to the bare machine name and the named one
				// to machine\instance, both in lower case.
				key.SetValue("InstalledInstances", new string[] { "MSSQLSERVER", "SQLEXPRESS" }, RegistryValueKind.MultiString);
			}
			string machine = Environment.MachineName.ToLowerInvariant();

			// The network enumeration that runs before it needs Windows (Mono lacks it).
			Assert.Throws<Microsoft.SqlServer.Management.Smo.FailedOperationException>(() => ServerWrapper.GetLocalInstanceName());
			StringDictionary names = new StringDictionary();
			typeof(ServerWrapper).GetMethod("GetServersFromRegistry", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { names });

			Assert.Equal(2, names.Count);
			Assert.True(names.ContainsKey(machine));
			Assert.True(names.ContainsKey(machine + @"\sqlexpress"));
			Assert.Contains(ServerWrapper.GetLocalInstanceName(names), new string[] { machine, machine + @"\sqlexpress" });
		}
	}
}
