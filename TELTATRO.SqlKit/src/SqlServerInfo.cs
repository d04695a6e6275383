/*
 * Pairs a server name with where it was found and sorts by name. The enum distinguishes local from
 * network servers, with Unknown as the default value.
 */
namespace TELTATRO.SqlKit
{
    using System;

    public enum SqlServerLocation
    {
        Unknown,
        Local,
        Network
    }

    public struct SqlServerInfo : IComparable<SqlServerInfo>
    {
        string mServerName;
        SqlServerLocation mServerLocation;

        public string ServerName { get { return mServerName; } }
        public SqlServerLocation ServerLocation { get { return mServerLocation; } }

        public SqlServerInfo(string serverName, SqlServerLocation serverLocation)
        {
            mServerName = serverName;
            mServerLocation = serverLocation;
        }

        /// <summary>
        /// Orders by the culture-sensitive string comparison of the names; a default SqlServerInfo
        /// has a null name, so calling CompareTo on it throws.
        /// </summary>
        public int CompareTo(SqlServerInfo other)
        {
            return ServerName.CompareTo(other.ServerName);
        }
    }
}
