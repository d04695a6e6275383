using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIEFileDownload event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIEFileDownloadEventArgs : EventArgs
    {
        private bool cancel;
        private bool activeDocument;

        /// <summary>
        /// The parameter order is activeDocument then cancel, which is the reverse of the field
        /// order. Both are bool, so swapped arguments would compile and silently mix them up.
        /// </summary>
        internal ADXIEFileDownloadEventArgs(bool activeDocument, bool cancel)
        {
            this.cancel = cancel;
            this.activeDocument = activeDocument;
        }

        /// <summary>
        /// True if this is an active document; otherwise, false.
        /// </summary>
        public bool ActiveDocument
        {
            get
            {
                return this.activeDocument;
            }
            // ActiveDocument is writable here, whereas the context flags in the other argument
            // classes are read-only.
            set
            {
                this.activeDocument = value;
            }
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
