/*
 * Wraps an exception raised by extension code in an internal exception with a fixed generic
 * message, keeping the original as InnerException.
 */
using System;

namespace ObroVik.IE
{
	internal class ADXIEExternalException : System.Exception
	{
		public ADXIEExternalException(string message, System.Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Passes the argument straight through as InnerException.
		/// </summary>
		public static ADXIEExternalException Wrap(System.Exception err)
		{
			return new ADXIEExternalException("An error has occured in the code of the extension.", err);
		}
	}
}
