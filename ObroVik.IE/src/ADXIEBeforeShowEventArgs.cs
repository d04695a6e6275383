using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIEBeforeShow event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIEBeforeShowEventArgs : EventArgs
    {
        private bool cancel;

        /// <summary>
        /// The caller supplies the starting Cancel value. Every handler shares this instance, so
        /// the last value written wins.
        /// </summary>
        internal ADXIEBeforeShowEventArgs(bool cancel)
        {
            this.cancel = cancel;
        }

        /// <summary>
        /// Specifies whether to cancel the operation.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return this.cancel;
            }
            set
            {
                this.cancel = value;
            }
        }
    }
}
