// Stand-in for SQL Server Compact (System.Data.SqlServerCe 3.5.1.0), which exists only for Windows: the
// members the search database kit calls, handing on to SQLite through Mono's Mono.Data.Sqlite. A
// connection string names the database file with "Data Source=".
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeException : Exception
	{
		public SqlCeException(string message, Exception inner) : base(message, inner)
		{
		}
	}

	/// <summary>
	/// Creates database files.
	/// </summary>
	public class SqlCeEngine : IDisposable
	{
		private string mConnectionString;

		public SqlCeEngine(string connectionString)
		{
			mConnectionString = connectionString;
		}

		/// <summary>
		/// Creates the database file; it must not exist yet.
		/// </summary>
		public void CreateDatabase()
		{
			string file = new SqliteConnectionStringBuilder(mConnectionString).DataSource;
			if (File.Exists(file))
				throw new SqlCeException("The database file already exists: " + file, null);
			SqliteConnection.CreateFile(file);
		}

		public void Dispose()
		{
		}
	}

	public class SqlCeConnection : IDisposable
	{
		private SqliteConnection mConnection;

		public SqlCeConnection(string connectionString)
		{
			mConnection = new SqliteConnection(connectionString);
		}

		/// <summary>
		/// Opens the database file; one that is gone is an error, as SQL Server Compact creates
		/// files only through SqlCeEngine.
		/// </summary>
		public void Open()
		{
			string file = new SqliteConnectionStringBuilder(mConnection.ConnectionString).DataSource;
			if (!File.Exists(file))
				throw new SqlCeException("The database file cannot be found: " + file, null);
			mConnection.Open();
		}

		public SqlCeTransaction BeginTransaction()
		{
			return new SqlCeTransaction(mConnection.BeginTransaction());
		}

		public SqlCeCommand CreateCommand()
		{
			return new SqlCeCommand(mConnection.CreateCommand());
		}

		public void Dispose()
		{
			mConnection.Dispose();
		}
	}

	public class SqlCeTransaction : IDisposable
	{
		private SqliteTransaction mTransaction;

		internal SqlCeTransaction(SqliteTransaction transaction)
		{
			mTransaction = transaction;
		}

		public void Commit()
		{
			mTransaction.Commit();
		}

		public void Dispose()
		{
			mTransaction.Dispose();
		}
	}

	public class SqlCeCommand : IDisposable
	{
		private SqliteCommand mCommand;

		internal SqlCeCommand(SqliteCommand command)
		{
			mCommand = command;
		}

		/// <summary>
		/// Command text goes to SQLite unchanged, so it must be SQL that SQLite understands; SQL
		/// Server Compact syntax such as SELECT TOP n fails here.
		/// </summary>
		public string CommandText
		{
			get { return mCommand.CommandText; }
			set { mCommand.CommandText = value; }
		}

		public SqlCeParameterCollection Parameters
		{
			get { return new SqlCeParameterCollection(mCommand.Parameters); }
		}

		public int ExecuteNonQuery()
		{
			return mCommand.ExecuteNonQuery();
		}

		public SqlCeDataReader ExecuteReader()
		{
			return new SqlCeDataReader(mCommand.ExecuteReader());
		}

		public void Dispose()
		{
			mCommand.Dispose();
		}
	}

	public class SqlCeParameterCollection
	{
		private SqliteParameterCollection mParameters;

		internal SqlCeParameterCollection(SqliteParameterCollection parameters)
		{
			mParameters = parameters;
		}

		public SqlCeParameter this[string name]
		{
			get { return new SqlCeParameter(mParameters[name]); }
		}

		public SqlCeParameter AddWithValue(string name, object value)
		{
			return new SqlCeParameter(mParameters.AddWithValue(name, value));
		}
	}

	public class SqlCeParameter
	{
		private SqliteParameter mParameter;

		internal SqlCeParameter(SqliteParameter parameter)
		{
			mParameter = parameter;
		}

		public object Value
		{
			get { return mParameter.Value; }
			set { mParameter.Value = value; }
		}
	}

	public class SqlCeDataReader : IDisposable
	{
		private SqliteDataReader mReader;

		internal SqlCeDataReader(SqliteDataReader reader)
		{
			mReader = reader;
		}

		public bool Read()
		{
			return mReader.Read();
		}

		public string GetString(int i)
		{
			return mReader.GetString(i);
		}

		public void Dispose()
		{
			mReader.Dispose();
		}
	}
}
