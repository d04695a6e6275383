using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIEError event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIEErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Handlers set this to true to mark the error as dealt with. It is the only value here
        /// they can change.
        /// </summary>
        private bool handled;
        private Exception error;

        /// <summary>
        /// Handled always starts false. The exception is stored as given, so a null argument stays
        /// null in OBDELIXError.
        /// </summary>
        internal ADXIEErrorEventArgs(Exception e)
        {
            this.handled = false;
            this.error = e;
        }

        /// <summary>
        /// True if the error was handled; otherwise, false.
        /// </summary>
        public bool Handled
        {
            get
            {
                return this.handled;
            }
            set
            {
                this.handled = value;
            }
        }

        /// <summary>
        /// Gets the underlying exception.
        /// </summary>
        /// <value>The underlying exception.</value>
        public System.Exception OBDELIXError
        {
            get
            {
                return this.error;
            }
        }
    }
}
