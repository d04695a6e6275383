using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIENavigateComplete2 event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIENavigateComplete2EventArgs : EventArgs
    { 
        private object pDisp;
        private string url;

        /// <summary>
        /// PDisp is fixed at construction while Url can be replaced. Here Url is a string, unlike
        /// the object-typed Url in ADXIEBeforeNavigate2EventArgs.
        /// </summary>
        internal ADXIENavigateComplete2EventArgs(object pDisp, string url)
        {
            this.pDisp = pDisp;
            this.url = url;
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
        /// Indicates the URL that was navigated to.
        /// </summary>
        public string Url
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
    }
}
