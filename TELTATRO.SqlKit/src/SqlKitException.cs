/*
 * Exception type thrown by this library for its own errors, such as not being connected.
 */
namespace TELTATRO.SqlKit
{
    using System;

    public class SqlKitException : Exception 
    {
        public SqlKitException(string msg) : base(msg)
        {
        }
    }
}
