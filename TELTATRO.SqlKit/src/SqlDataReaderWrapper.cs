/*
 * Wraps a SqlDataReader so column reads on the current row return a default instead of throwing
 * when the column holds DBNull. The one-argument overloads fall back to DateTime.MinValue, 0 and
 * null; the caller positions the reader with Read before calling them.
 */
namespace TELTATRO.SqlKit
{
    using System;
    using Microsoft.Data.SqlClient;
    using System.Data;
    using TELTATRO.CoreKit;

    public class SqlDataReaderWrapper : Controller 
    {
        protected SqlDataReader mDataReader;

        public SqlDataReaderWrapper(SqlDataReader r)
	    {
            mDataReader = r;
        }

        public DateTime GetDateTime(int i)
        {
            return GetDateTime(i, DateTime.MinValue);
        }

        /// <summary>
        /// The column index i must be valid for the reader; a non-null value is returned as the
        /// reader's DateTime.
        /// </summary>
        public DateTime GetDateTime(int i, DateTime defValue)
        {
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
