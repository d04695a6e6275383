using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIENavigateError event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIENavigateErrorEventArgs : EventArgs
	{
        private object pDisp;
        private string url;
        private string targetFrameName;
        /// <summary>
        /// The code is neither translated nor validated, so zero, negative or unknown values are
        /// exposed exactly as the caller passed them.
        /// </summary>
        private int statusCode;
        /// <summary>
        /// Starts at the caller's value rather than always false. This is the only value handlers
        /// can change here.
        /// </summary>
        private bool cancel;

        /// <summary>
        /// The frame argument becomes TargetFrameName. Only Cancel has a setter, so handlers cannot
        /// alter the URL, frame, status code or PDisp.
        /// </summary>
        internal ADXIENavigateErrorEventArgs(object pDisp, string url, string frame, int statusCode, bool cancel)
        {
            this.pDisp = pDisp;
            this.url = url;
            this.targetFrameName = frame;
            this.statusCode = statusCode;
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
        public string Url
        {
            get
            {
                return this.url;
            }
        }

        /// <summary>
        /// Specifies the frame in which to display the hyperlink (the name of the frame).
        /// </summary>
        public string TargetFrameName
        {
            get
            {
                return this.targetFrameName;
            }
        }

        /// <summary>
        /// Look in wininet.h for a list of navigation errors identified by these codes.
        /// </summary>
        public int StatusCode
        {
            get
            {
                return this.statusCode;
            }
        }

        /// <summary>
        /// If true, cancels the navigation operation.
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
