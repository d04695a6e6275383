using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIEUpdatePageStatus event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIEUpdatePageStatusEventArgs : EventArgs
    {
        private object pDisp;
        private object nPage;
        private object fDone;

        /// <summary>
        /// All three values are untyped objects passed through as given. Check the runtime type
        /// before reading NPage as a number or Done as a flag.
        /// </summary>
        internal ADXIEUpdatePageStatusEventArgs(object pDisp, object nPage, object fDone)
        {
            this.pDisp = pDisp;
            this.nPage = nPage;
            this.fDone = fDone;
        }

        /// <summary>
        /// Indicates the object for which the event applies—that is, DSP points to the object's IDispatch interface.
        /// </summary>
        public object PDisp
        {
            get
            {
                return this.pDisp;
            }
        }

        /// <summary>
        /// Specifies the current document page, or -1 if the page cannot be determined or is not applicable.
        /// </summary>
        public object NPage
        {
            // A value of -1 means the page is unknown or not applicable, so check for it before
            // using NPage as a page number.
            get
            {
                return this.nPage;
            }
            set
            {
                this.nPage = value;
            }
        }

        /// <summary>
        /// Specifies whether the printing operation is complete.
        /// </summary>
        public object Done
        {
            get
            {
                return this.fDone;
            }
            set
            {
                this.fDone = value;
            }
        }
    }
}
