using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIENewWindow3 event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIENewWindow3EventArgs : EventArgs
    {
        private object ppDisp;
        private bool cancel;
        /// <summary>
        /// This value may combine several ADXIENWMF members, so test individual bits instead of
        /// comparing the whole value for equality.
        /// </summary>
        private ADXIENWMF dwFlags;
        private string bstrUrlContext;
        private string bstrUrl;

        /// <summary>
        /// Only PDisp and Cancel can be changed, while Flags, UrlContext and Url stay read-only.
        /// The constructor's argument names keep their bstr and dw prefixes, which the properties
        /// drop.
        /// </summary>
        internal ADXIENewWindow3EventArgs(object ppDisp, bool cancel, ADXIENWMF dwFlags, string bstrUrlContext, string bstrUrl)
        {
            // When the original value was null, cancelling means setting PDisp to null as well as
            // Cancel to true, as with ADXIENewWindow2EventArgs.
            this.ppDisp = ppDisp;
            this.cancel = cancel;
            this.dwFlags = dwFlags;
            this.bstrUrlContext = bstrUrlContext;
            this.bstrUrl = bstrUrl;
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

        /// <summary>
        /// The possible combinations of ADXIENWMF enumeration values that specify 
        /// how to open the new window, whether it is a result of user action or script, 
        /// and what features the window should have.
        /// </summary>
        public ADXIENWMF Flags
        {
            get
            {
                return this.dwFlags;
            }
        }

        /// <summary>
        /// The URL of the document containing the new hyperlink that triggered the event.
        /// </summary>
        public string UrlContext
        {
            get
            {
                return this.bstrUrlContext;
            }
        }

        /// <summary>
        /// The URL of the resource being requested in the new window.
        /// </summary>
        public string Url
        {
            get
            {
                return this.bstrUrl;
            }
        }
    }
}
