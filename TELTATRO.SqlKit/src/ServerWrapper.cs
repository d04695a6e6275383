/*
 * Wraps one SQL Server connection and its SMO Server object: the settings properties are read by
 * Connect, which builds the ServerConnection. AttachServer then lazily builds the cached Server
 * that the database methods use. The static helpers merge instance names from registered servers,
 * local SMO enumeration and the registry into one StringDictionary. The Try* variants catch
 * exceptions, store them in ExecContext.LastException and report failure with null or false. When
 * LogEvents is set before Connect, connection events are written to the ExecContext log.
 */
namespace TELTATRO.SqlKit
{
    using System;
    using Microsoft.Data.SqlClient;
    using System.Data;
    using System.Text.RegularExpressions;
    using System.Collections;
    using TELTATRO.CoreKit;
    using Microsoft.SqlServer.Management.Common;
    using Microsoft.SqlServer.Management.Smo;
    using Microsoft.SqlServer.Management.RegisteredServers;
    using System.Collections.Specialized;
    using System.Text;

    public class ServerWrapper : Controller
    {
        protected ServerConnection mServerConnection;
        protected Server mServer;
        /// <summary>
        /// Defaults to integrated security; the user and password are only passed to the connection
        /// when this is false.
        /// </summary>
        bool mLoginSecure = true;
        string mPassword = "";
        string mServerName = @".\SQLEXPRESS";
        /// <summary>
        /// Passed to ServerConnection.ConnectTimeout by Connect.
        /// </summary>
        int mTimeout = 10;
        bool mLogEvents = false;
        string mUser = "";

        public ServerWrapper()
        {
        }

        public ServerWrapper(string servername)
        {
            mServerName = servername;
        }

        public ServerWrapper(ExecContext exe, string servername)
        {
            this.ExecContext = exe;
            mServerName = servername;
        }

        
        public Server Server
        {
            get { return mServer; }
        }

        public ServerConnection ServerConnection
        {
            get { return mServerConnection; }
        }

        public string ServerName
        {
            get { return mServerName; }
        }

        public bool LoginSecure
        {
            get { return mLoginSecure; }
            set { mLoginSecure = value; }
        }

        public bool LogEvents
        {
            get { return mLogEvents; }
            set { mLogEvents = value; }
        }

        public string Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }
       
        public int Timeout
        {
            get { return mTimeout; }
            set { mTimeout = value; }
        }

        public string User
        {
            get { return mUser; }
            set { mUser = value; }
        }

        private bool IsLocal
        {
            get
            {
                string MachineName = System.Environment.MachineName;
                Regex r = new Regex(string.Format(@"(\.|{0}(\.[\d\w]+\.?)*|localhost|127\.0\.0\.1)($|\\)", MachineName), RegexOptions.IgnoreCase | RegexOptions.Compiled);
                Match m = r.Match(ServerName);
                return m.Success;
            }
        }

        /// <summary>
        /// Returns one collected local instance name, or null when none were found.
        /// </summary>
        public static string GetLocalInstanceName()
        {
            StringDictionary sd = GetLocalInstanceNames();
            return GetLocalInstanceName(sd);
        }

        /// <summary>
        /// Returns the first key the dictionary's enumerator yields; StringDictionary keeps keys in
        /// a hash table and in lower case, so which name comes first is not the insertion order.
        /// </summary>
        public static string GetLocalInstanceName(StringDictionary sd)
        {
            if (sd.Count == 0) return null;

            IEnumerator ie = sd.Keys.GetEnumerator();
            if (ie.MoveNext())
            {
                return ie.Current as string;
            }
            return null;
        }

        /// <summary>
        /// The three sources fill one dictionary, and each checks ContainsKey before adding, so a
        /// name already found by an earlier source is skipped; the values are always null and only
        /// the keys matter.
        /// </summary>
        internal static StringDictionary GetLocalInstanceNames()
        {
            StringDictionary sdRet = new StringDictionary();
            GetRegisteredServers(sdRet);
            GetAvailableSqlServers(sdRet);
            GetServersFromRegistry(sdRet);
            return sdRet;
        }

        static private void GetAvailableSqlServers(System.Collections.Specialized.StringDictionary serverNames)
        {
          
            // The true argument limits enumeration to instances on the local machine.
            DataTable dt = SmoApplication.EnumAvailableSqlServers(true);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow rw in dt.Rows)
                {
                    if (!serverNames.ContainsKey((string)rw["Name"]))
                    {
                        serverNames.Add((string)rw["Name"], null);
                    }
                }
            }
        }

        static private void GetServersFromRegistry(System.Collections.Specialized.StringDictionary serverNames)
        {
            using (ReadOnlyRegistry rk = new ReadOnlyRegistry(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SQL Server"))
            {
                string[] ary = rk.GetSystemStringArray(@"InstalledInstances");
                if (ary != null)
                {
                    foreach (string val in ary)
                    {
                        string serverName = "";
                        // The default instance is stored as MSSQLSERVER and is addressed by the
                        // bare machine name; a named instance "SQLEXPRESS" on host "HOST" becomes
                        // "HOST\SQLEXPRESS".
                        if (val == "MSSQLSERVER")
                        {
                            serverName = System.Environment.MachineName;
                        }
                        else
                        {
                            serverName = System.Environment.MachineName + @"\" + val;
                        }
                        if (!serverNames.ContainsKey(serverName))
                        {
                            serverNames.Add(serverName, null);
                        }
                    }
                }
            }
        }

        static private void GetRegisteredServers(StringDictionary serverNames)
        {
            RegisteredServer[] ary = RegisteredServersStore.LocalFileStore.DatabaseEngineServerGroup.GetDescendantRegisteredServers().ToArray();
            string serverName;
            foreach (RegisteredServer rss in ary)
            {
                // Rewrites local aliases to the machine name so they deduplicate against the other
                // sources, for example ".\SQLEXPRESS" becomes "HOST\SQLEXPRESS"; names that end up
                // empty are skipped.
                serverName = rss.Name.Replace(".", System.Environment.MachineName).Replace("(local)", System.Environment.MachineName).Replace("localhost", System.Environment.MachineName);
                if (!serverNames.ContainsKey(serverName) && serverName.Length > 0)
                {
                    serverNames.Add(serverName, null);
                }
            }
        }

        /// <summary>
        /// Builds the Server once from the current connection and caches it; a later Connect
        /// creates a new ServerConnection but does not replace this cached Server.
        /// </summary>
        public Server AttachServer()
        {
            if (mServer == null)
            {
                mServer = new Server(mServerConnection);
            }

            return mServer;
        }

        public Database CreateDatabase(string name)
        {
            // Defaults: the C:\Databases folder and four data files.
            return CreateDatabase(name, @"C:\Databases");
        }

        public Database CreateDatabase(string name, string masterDBPath)
        {
            return CreateDatabase(name, masterDBPath, 4);
        }

        /// <summary>
        /// Creates the database with a PRIMARY file group holding name.mdf, a SECONDARY group
        /// holding dataFileCount - 1 .ndf files when dataFileCount is above 1, and a log file, all
        /// placed in one folder.
        /// </summary>
        public Database CreateDatabase(string name, string masterDBPath, int dataFileCount)
        {

            // For a remote server the caller's path is replaced by the server's own master
            // database folder, since a local path would mean nothing there.
            if (!IsLocal)
            {
                masterDBPath = AttachServer().Information.MasterDBPath;
            } else if ( string.IsNullOrEmpty(masterDBPath) ) 
            {
                masterDBPath = @"C:\Databases\";
            }

            Url pth = new Url(masterDBPath);
            // Local only: a SqlKitTemp folder is made on the same drive letter as the target;
            // existing contents of the target are copied into it with the source files deleted,
            // the target is deleted, and the temp folder is then moved to the target path, so the
            // target exists when the files are added.
            if (IsLocal)
            {
                // Takes the first character of the file system path as the drive letter, so the
                // path must start with one.
                char c = pth.ToFileSystemPath()[0];
                Url tmps = new Url(c + @":\SqlKitTemp");
                FileSystem.Shared.CreateDirectory(tmps);
                if (pth.DoesDirectoryExist())
                {
                    FileSystem.Shared.CopyContents(FileCopy.Overwrite, pth, tmps, "*.*", null, FileTreeOperation.Recursive, FolderCopy.CreateFolders, ReadOnlyAction.None, PostCopyAction.DeleteSource);
                    FileSystem.Shared.DeleteFolder(pth, true);
                }
                else if (!pth.ToFolder().DoesDirectoryExist())
                {
                    FileSystem.Shared.CreateDirectory(pth.ToFolder());
                }

                FileSystem.Shared.MoveFile(tmps, pth); 

            }
           
            AttachServer();

            Database db = new Database(mServer, name);

            FileGroup fg = new FileGroup(db, "PRIMARY");

            string fn = pth.AddFile(name + ".mdf").ToFileSystemPath();
            DataFile dtf = new DataFile(fg, name, fn);
            dtf.GrowthType = FileGrowthType.KB;
            fg.Files.Add(dtf);        
            db.FileGroups.Add(fg);

            // With dataFileCount 4 and name "Sales" this adds Sales_Data1.ndf, Sales_Data2.ndf and
            // Sales_Data3.ndf to SECONDARY; a count of 0 or 1 adds no secondary group.
            if (dataFileCount > 1)
            {
                fg = new FileGroup(db, "SECONDARY");
                for (int i = 1; i < dataFileCount; i++)
                {
                    string fn2 = string.Format("{0}_Data{1}", name, i.ToString());
                    fn = pth.AddFile(fn2 + ".ndf").ToFileSystemPath();
                    dtf = new DataFile(fg, fn2, fn);
                    dtf.GrowthType = FileGrowthType.KB;
                    fg.Files.Add(dtf);
               
                }
                db.FileGroups.Add(fg);
            }

            fn = pth.AddFile(name + "_Log.ldf").ToFileSystemPath();
            LogFile lf = new LogFile(db, name + "_Log", fn);
            lf.GrowthType = FileGrowthType.KB;
            db.LogFiles.Add(lf);

            // Nothing is created on the server until this call; the SMO objects above only
            // describe the files.
            db.Create();
            return db;
        }

        /// <summary>
        /// Throws when Connect has not run; returns null when the lookup throws, otherwise whatever
        /// the Databases indexer returns for the name.
        /// </summary>
        public Database FindDatabase(string name)
        {
            if (mServerConnection == null)
            {
                throw new SqlKitException(Strings.Get(27, "Not connected"));
            }

            AttachServer();
             
            try
            {
                return mServer.Databases[name];
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Returns null instead of throwing and leaves the exception in ExecContext.LastException.
        /// </summary>
        public Microsoft.SqlServer.Management.Smo.Server TryAttachServer()
        {
            try
            {
                AttachServer();
            }
            catch (Exception e)
            {
                this.ExecContext.LastException = e;
                return null;
            }

            return mServer;
        }

        /// <summary>
        /// Uses the default folder and file count of CreateDatabase(name).
        /// </summary>
        public Database TryCreateDatabase(string name)
        {
            Database db = null;
            try
            {
                db = CreateDatabase(name);
            }
            catch (Exception e)
            {
                this.ExecContext.LastException = e;
                return null;
            }

            return db;
        }

        public void DropDatabase(string name)
        {
            // Doubling ] keeps the name inside the bracket quotes; a null name becomes an empty
            // name.
            string quotedName = (name ?? string.Empty).Replace("]", "]]");
            StringBuilder sb = new StringBuilder();
            // Switching to single user with immediate rollback ends other sessions on the
            // database, so the DROP is not blocked by open connections.
            sb.AppendFormat(@"ALTER DATABASE [{0}] SET  SINGLE_USER WITH ROLLBACK IMMEDIATE", quotedName);
            sb.AppendLine();
            sb.AppendFormat(@"ALTER DATABASE [{0}] SET  SINGLE_USER ", quotedName);
            sb.AppendLine();
            sb.AppendFormat("DROP DATABASE [{0}]", quotedName);
            string s = sb.ToString();
              // Opens a separate connection from the ServerConnection's connection string, so
              // Connect must have been called first.
              using (SqlConnection connection = new SqlConnection(this.ServerConnection.ConnectionString))
            {
                connection.Open();
                using(SqlCommand c = new SqlCommand(s,connection))
                {
                    c.ExecuteNonQuery();
                }
            }

        }

        public void DropDatabaseIfExists(string name)
        {
            // FindDatabase throws when not connected, so this also requires Connect first.
            if (FindDatabase(name) == null)
            {
                return;
            }

            DropDatabase(name);

        }

        /// <summary>
        /// Handlers below are attached by Connect only when LogEvents is true; server and info
        /// messages go to the exception log, state changes and statements to the standard log.
        /// </summary>
        void OnServerMessage(Object sender, ServerMessageEventArgs args)
        {
            SqlError se = args.Error;
            string s = string.Format(Strings.Get(34, "SQL: {0} has received a severity {1}, state {2} error number {3}\non line {4} of procedure {5} on server {6}:\n{7}"),
                se.Source,
                se.Class,
                se.State,
                se.Number,
                se.LineNumber,
                se.Procedure,
                se.Server,
                se.Message);

            ExecContext.LogException(s);
        }

        void OnSqlInfoMessage(Object sender, SqlInfoMessageEventArgs args)
        {
            foreach (SqlError se in args.Errors)
            {
                string s = string.Format(Strings.Get(35, "SQL: {0} has received a severity {1}, state {2} error number {3}\n on line {4} of procedure {5} on server {6}:\n{7}"),
                 se.Source,
                 se.Class,
                 se.State,
                 se.Number,
                 se.LineNumber,
                 se.Procedure,
                 se.Server,
                 se.Message);

                ExecContext.LogException(s);
            }

        }

        void OnStateChange(Object sender, StateChangeEventArgs args)
        {
            string s = string.Format(Strings.Get(36, "SQL: State changed from {0} to {1} "), args.OriginalState.ToString(), args.CurrentState.ToString());
            ExecContext.LogStandard(s);
        }

        void OnStatementExecuted(Object sender, StatementEventArgs args)
        {
            string s = string.Format(Strings.Get(37, "SQL: State changed: {0}"), args.SqlStatement);
            ExecContext.LogStandard(s);
        }

        /// <summary>
        /// Each call builds a new ServerConnection from the current settings, so settings changed
        /// later only apply on the next Connect.
        /// </summary>
        public void Connect()
        {
            mServerConnection = new ServerConnection();

            mServerConnection.ServerInstance = mServerName;
            // Statements are both executed and captured by the connection.
            mServerConnection.SqlExecutionModes = SqlExecutionModes.CaptureSql | SqlExecutionModes.ExecuteSql;
            mServerConnection.ConnectTimeout = mTimeout;
 
            mServerConnection.LoginSecure = mLoginSecure;

            if (!mLoginSecure)
            {
                mServerConnection.LoginSecure = false;
                mServerConnection.Login = mUser;
                mServerConnection.Password = mPassword; 
            } else
            {
                mServerConnection.LoginSecure = true;
            }

          
            // Event handlers are attached only here, so LogEvents must be set before Connect to
            // have any effect.
            if (mLogEvents)
            {
           
                mServerConnection.InfoMessage += new SqlInfoMessageEventHandler(OnSqlInfoMessage);
                mServerConnection.ServerMessage += new ServerMessageEventHandler(OnServerMessage);
                mServerConnection.SqlConnectionObject.StateChange += new StateChangeEventHandler(OnStateChange);
                mServerConnection.StatementExecuted += new StatementEventHandler(OnStatementExecuted);
            }
             
            mServerConnection.Connect();
        }

        public bool TryConnect()
        {
            try
            {
                Connect();
            }
            catch (Exception e)
            {
                this.ExecContext.LastException = e;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both accessors throw when not connected.
        /// </summary>
        public bool UserInstancesEnabled
        {
            get
            {
                bool b = false;
                if (mServerConnection == null)
                {
                    throw new SqlKitException(  Strings.Get(7, "Not connected"));
                }

                string s = "sp_configure 'user instances enabled'";
                // Reads only the first row and looks for the run_value column; the option counts
                // as enabled only when that value is 1, and false is returned when no row comes
                // back.
                using ( SqlDataReader r = mServerConnection.ExecuteReader(s)) {
                    if (r.Read())
                    {
                        for (int i = 0; i < r.FieldCount; i++)
                        {
                            if (r.GetName(i) == "run_value")
                            {
                                b = r.GetInt32(i) == 1;
                            }
                        }
                    }
                  
                }
                return b;
            }
            set
            {
                if (mServerConnection == null)
                {
                    throw new SqlKitException(  Strings.Get(8, "Not connected"));
                }

                string s = string.Format("sp_configure 'user instances enabled', {0}", (value ? "1" : "0"));
                mServerConnection.ExecuteNonQuery(s);
                // RECONFIGURE applies the new configured value so it becomes the running value.
                mServerConnection.ExecuteNonQuery("RECONFIGURE");
            }
        }
    }
}
