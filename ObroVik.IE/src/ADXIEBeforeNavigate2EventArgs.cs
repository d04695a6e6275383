using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIEBeforeNavigate2 event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIEBeforeNavigate2EventArgs : EventArgs
	{ 
        private object pDisp;
        /// <summary>
        /// Url and PostData are typed object rather than string or byte array, so check the runtime
        /// type before casting either one.
        /// </summary>
        private object url;
        /// <summary>
        /// Flags is a plain int with no enumeration applied, so any value passes through unchecked.
        /// </summary>
        private int flags;
        private string targetFrameName;
        private object postData;
        private string headers;
        /// <summary>
        /// Starts at whatever the caller passes in, not always false.
        /// </summary>
        private bool cancel;

        /// <summary>
        /// Only PDisp lacks a setter. A handler can replace every other value, and later handlers
        /// see earlier changes because they share this one instance.
        /// </summary>
        internal ADXIEBeforeNavigate2EventArgs(object pDisp, object url, int flags, string targetFrameName, 
                                               object postData, string headers, bool cancel)
        {
            this.pDisp = pDisp;
            this.url = url;
            this.flags = flags;
            this.targetFrameName = targetFrameName;
            this.postData = postData;
            this.headers = headers;
            this.cancel = cancel;
        }

        /// <summary>
        /// Specifies the current document window.
        /// </summary>
        public object PDisp
        {
            get
            {
                return this.pDisp;
            }
        }

        /// <summary>
        /// Specifies the URL to which the web browser control is navigating.
        /// </summary>
        public object Url
        {
            get
            {
                return this.url;
            }
            set
            {
                this.url = value;
            }
        }

        /// <summary>
        /// Specifies the navigation attributes of the web browser control, as defined by the NavigationFlags enumeration.
        /// </summary>
        public int Flags
        {
            get
            {
                return this.flags;
            }
            set
            {
                this.flags = value;
            }
        }

        /// <summary>
        /// Specifies the frame in which to display the hyperlink (name of the frame).
        /// </summary>
        public string TargetFrameName
        {
            get
            {
                return this.targetFrameName;
            }
            set
            {
                this.targetFrameName = value;
            }
        }

        /// <summary>
        /// Specifies any POST data associated with the operation.
        /// </summary>
        public object PostData
        {
            get
            {
                return this.postData;
            }
            set
            {
                this.postData = value;
            }
        }

        /// <summary>
        /// Specifies additional HTTP headers. 
        /// </summary>
        public string Headers
        {
            get
            {
                return this.headers;
            }
            set
            {
                this.headers = value;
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
