using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using TELTATRO.CoreKit;

namespace B3.IndexingSqlKit
{
	/// <summary>
	/// A topic of a help system: where it is, its title and its text.
	/// </summary>
	public class TopicEntry
	{
		public string Url;
		public string Title;
		public string Text;

		public override string ToString()
		{
			return Title;
		}
	}

	/// <summary>
	/// A local search database of a help system's topics, kept with SQL Server Compact in the
	/// cache folder. A topic's words are stored lower-case between spaces, so that a search word
	/// matches whole words.
	/// </summary>
	public class DatabaseImporter
	{
		private IUrl mDatabase;

		public DatabaseImporter(IUrl database)
		{
			mDatabase = database;
		}

		/// <summary>
		/// The folder of the local search databases, in the user's data folder of the company.
		/// </summary>
		public static IUrl CacheFolder
		{
			get { return Url.CompanyUserApplicationDataPath.AddFolder("SearchCache"); }
		}

		private string ConnectionString
		{
			get { return "Data Source=" + mDatabase.ToFileSystemPath(); }
		}

		/// <summary>
		/// Creates the database anew, with no topics.
		/// </summary>
		public void Create()
		{
			string file = mDatabase.ToFileSystemPath();
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			if (File.Exists(file))
				File.Delete(file);
			using (SqlCeEngine engine = new SqlCeEngine(ConnectionString))
				engine.CreateDatabase();
			using (SqlCeConnection connection = new SqlCeConnection(ConnectionString))
			{
				connection.Open();
				using (SqlCeCommand command = connection.CreateCommand())
				{
					command.CommandText = "CREATE TABLE Topics (Url NVARCHAR(1000), Title NVARCHAR(500), Words NTEXT)";
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Adds the topics in one transaction; the callback runs after each.
		/// </summary>
		public void Import(IList<TopicEntry> topics, Action imported)
		{
			using (SqlCeConnection connection = new SqlCeConnection(ConnectionString))
			{
				connection.Open();
				using (SqlCeTransaction transaction = connection.BeginTransaction())
				using (SqlCeCommand command = connection.CreateCommand())
				{
					command.CommandText = "INSERT INTO Topics (Url, Title, Words) VALUES (@url, @title, @words)";
					command.Parameters.AddWithValue("@url", "");
					command.Parameters.AddWithValue("@title", "");
					command.Parameters.AddWithValue("@words", "");
					foreach (TopicEntry topic in topics)
					{
						command.Parameters["@url"].Value = topic.Url;
						command.Parameters["@title"].Value = topic.Title;
						command.Parameters["@words"].Value = " " + string.Join(" ", Words(topic.Title + " " + topic.Text)) + " ";
						command.ExecuteNonQuery();
						imported();
					}
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// The topics that have every word of the query, by title. In a word, * stands for any
		/// letters and ? for one.
		/// </summary>
		public List<TopicEntry> Search(string query)
		{
			List<TopicEntry> hits = new List<TopicEntry>();
			string[] words = Regex.Split((query ?? "").Trim().ToLowerInvariant(), @"\s+");
			if (words.Length == 0 || words[0].Length == 0)
				return hits;
			// LIKE's % and _ also take the spaces between words: a hit must have each query word in one word.
			Regex[] inWord = Array.ConvertAll(words, w => new Regex(" " + Regex.Escape(w).Replace(@"\*", @"\S*").Replace(@"\?", @"\S") + " "));
			using (SqlCeConnection connection = new SqlCeConnection(ConnectionString))
			{
				connection.Open();
				using (SqlCeCommand command = connection.CreateCommand())
				{
					StringBuilder sql = new StringBuilder("SELECT Url, Title, Words FROM Topics WHERE 1 = 1");
					for (int i = 0; i < words.Length; i++)
					{
						sql.Append(" AND Words LIKE @w" + i + " ESCAPE '\\'");
						string pattern = words[i].Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace('*', '%').Replace('?', '_');
						command.Parameters.AddWithValue("@w" + i, "% " + pattern + " %");
					}
					command.CommandText = sql.Append(" ORDER BY Title").ToString();
					using (SqlCeDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
							if (Array.TrueForAll(inWord, r => r.IsMatch(reader.GetString(2))))
								hits.Add(new TopicEntry { Url = reader.GetString(0), Title = reader.GetString(1) });
					}
				}
			}
			return hits;
		}

		private static string[] Words(string text)
		{
			return Regex.Split(text.ToLowerInvariant().Trim(), @"[^\p{L}\p{N}]+");
		}
	}
}
