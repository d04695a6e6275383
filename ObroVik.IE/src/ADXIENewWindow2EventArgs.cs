using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIENewWindow2 event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIENewWindow2EventArgs : EventArgs
    {
        private object ppDisp;
        private bool cancel;

        /// <summary>
        /// The field ppDisp is exposed as PDisp, and handlers can change both it and Cancel. When
        /// the original value was null, cancelling means setting PDisp to null as well as Cancel to
        /// true.
        /// </summary>
        internal ADXIENewWindow2EventArgs(object ppDisp, bool cancel)
        {
            this.ppDisp = ppDisp;
            this.cancel = cancel;
        }

        /// <summary>
        ///Pointer to the object's IDispatch interface. If this parameter is not NULL, 
        ///it points to an IWebBrowser2 interface on which the event occurred; that is, 
        ///the destination for the new window. If the parameter is NULL, the event 
        ///occurred on an IWebBrowser interface that does not support an IDispatch interface.
        ///If this parameter was NULL, to cancel the operation, set the ppDisp parameter to NULL and set Cancel to true.
        /// </summary>
        public object PDisp
        {
            get
            {
                return this.ppDisp;
            }
            set
            {
                this.ppDisp = value;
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
