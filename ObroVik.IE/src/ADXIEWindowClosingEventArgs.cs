using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIEWindowClosing event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIEWindowClosingEventArgs : EventArgs
    {
        private bool isChildWindow;
        private bool cancel;

        /// <summary>
        /// IsChildWindow is fixed at construction. Only Cancel can change, and the caller supplies
        /// its starting value.
        /// </summary>
        internal ADXIEWindowClosingEventArgs(bool isChildWindow, bool cancel)
        {
            this.isChildWindow = isChildWindow;
            this.cancel = cancel;
        }

        /// <summary>
        /// True if this object is a child window of the main browser window; otherwise, false.
        /// </summary>
        public bool IsChildWindow
        {
            get
            {
                return this.isChildWindow;
            }
        }

        /// <summary>
        /// True to cancel the close request; otherwise, false.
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
