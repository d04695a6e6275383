/*
 * Wraps a DbDataReader so each typed getter returns a caller-supplied default when the column
 * holds DBNull, and reads the value directly otherwise. The one-argument overloads forward to the
 * two-argument ones with DateTime.MinValue, 0 or null as the default.
 */
namespace TELTATRO.SqlKit
{
    using System;
    using System.Data.Common;
    using System.Data;
    using TELTATRO.CoreKit;

    /// <summary>
    /// Same null-to-default behaviour as SqlDataReaderWrapper, for any DbDataReader.
    /// </summary>
    public class DbDataReaderWrapper : Controller 
    {
        /// <summary>
        /// Set only by the constructor, which does no null check.
        /// </summary>
        protected DbDataReader mDataReader;

        public DbDataReaderWrapper(DbDataReader r)
	    {
            mDataReader = r;
        }

        public DateTime GetDateTime(int i)
        {
            return GetDateTime(i, DateTime.MinValue);
        }

        public DateTime GetDateTime(int i, DateTime defValue)
        {
            // The DBNull check must come before the typed read, because typed getters throw on
            // DBNull instead of returning a default.
            if (mDataReader.IsDBNull(i))
            {
                return defValue;
            }

            return mDataReader.GetDateTime(i);
        }

        public int GetInt(int i, int defValue )
        {
            if (mDataReader.IsDBNull(i))
            {
                return defValue;
            }

            return mDataReader.GetInt32(i);
        }

        public string GetString(int i, string defValue)
        {
            if (mDataReader.IsDBNull(i))
            {
                return defValue;
            }

            return mDataReader.GetString(i);
        }

        public string GetString(int i)
        {
            return GetString(i, null);
		}

        public int GetInt(int i)
        {
            return GetInt(i, 0);
        }
    }
}
