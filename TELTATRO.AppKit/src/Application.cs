using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
	public enum ReleaseStatus
	{
		Beta,
		ReleaseCandidate,
		Release
	}

	/// <summary>
	/// The running application: its names, where it keeps its settings, and what it tells users.
	/// </summary>
	public abstract class Application
	{
		private static Application smShared;

		public static Application Shared
		{
			get { return smShared; }
			internal set { smShared = value; }
		}

		public virtual string RegistryRoot { get { return Title; } }
		public virtual string Company { get { return "TorbeTra Software"; } }
		public virtual ReleaseStatus ReleaseStatus { get { return ReleaseStatus.Release; } }
		public virtual string Title { get { return GetType().Name; } }

		public IUrl UserForumsUrl { get; set; }
		public IUrl DebugReportUrl { get; set; }
		public IUrl DownloadTrialUrl { get; set; }
		public Icon Icon { get; set; }
		public int SpreadTheWordMessageVersion { get; set; }
		public int SpreadTheWordDayCount { get; set; }
		public int SpreadTheWordLaunchCount { get; set; }
		public bool SpreadTheWordInTrialModeOnly { get; set; }
		public string SpreadTheWordMessage
		{
			get { return "Tell your friends and colleagues about " + Title + "!"; }
		}

		public string SpreadTheWordBodyMessage
		{
			get { return "If " + Title + " helps you, please tell others about it: send them a link to its home page, or mention it where people ask for help."; }
		}

		/// <summary>
		/// Fills the global variables, the user's data folder of the company and the company's
		/// shared settings (under AppDataLow, which a browser add-on may write).
		/// </summary>
		protected virtual void InitShared()
		{
			GlobalVariables.Company = Company;
			GlobalVariables.ProgramTitle = Title;
			GlobalVariables.IsVistaOrUp = Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
			Url.CompanyUserApplicationDataPath = new Url(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).AddFolder(Company);
			PropertyPath pp = new PropertyPath();
			pp.Add("CurrentUser");
			pp.Add("Software");
			pp.Add("AppDataLow");
			pp.Add("Software");
			pp.Add(Company);
			Registry.SharedTorbeTra = new Registry(pp);
		}

		protected virtual void RegisterFileExtensions()
		{
		}

		/// <summary>
		/// Starts as a guest of another program: no message loop of its own.
		/// </summary>
		protected void StartUpEmbedded()
		{
			Shared = this;
			InitShared();
			RegisterFileExtensions();
		}
	}

	public static class GlobalVariables
	{
		public static readonly Version SqlServerCompactVersionSP1 = new Version(3, 5, 1, 0);

		public static bool IsVistaOrUp { get; set; }
		public static string Company { get; set; }
		public static string ProgramTitle { get; set; }

		/// <summary>
		/// Set once SQL servers must not be used in this process.
		/// </summary>
		public static bool DisableAllSQLServers { get; set; }

		/// <summary>
		/// True when the SQL Server Compact provider can be loaded.
		/// </summary>
		public static bool CheckSqlServerCompactAvailable()
		{
			return GetSqlServerCompactVersion() != null;
		}

		/// <summary>
		/// The version of the SQL Server Compact provider, or null when there is none.
		/// </summary>
		public static Version GetSqlServerCompactVersion()
		{
			try
			{
				return Assembly.Load("System.Data.SqlServerCe").GetName().Version;
			}
			catch (IOException)
			{
				return null;
			}
		}
	}

	public class AppKitException : Exception
	{
		public AppKitException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// The keyboard shortcuts of commands, as the user set them up.
	/// </summary>
	public class CustomizedCommandDatabase
	{
		/// <summary>
		/// The user's shortcut for the command (kept by name under "HotKeys"), else the
		/// command's own; Keys.None means none.
		/// </summary>
		public System.Windows.Forms.Keys LookupShortcutKeys(Command command)
		{
			string keys = Registry.Shared == null ? null : Registry.Shared.GetString("HotKeys/" + command.GetType().FullName, null);
			return keys == null ? command.ShortcutKeys : (System.Windows.Forms.Keys)new System.Windows.Forms.KeysConverter().ConvertFromInvariantString(keys);
		}
	}

	/// <summary>
	/// The kit's editor; its type anchors the kit's own images.
	/// </summary>
	public class Editor
	{
	}
}
