using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIESendMessage event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIESendMessageEventArgs : EventArgs
    {
        private int message;
        /// <summary>
        /// WParam and LParam are raw pointer-sized values whose meaning depends on Message.
        /// </summary>
        private IntPtr wParam;
        private IntPtr lParam;

        /// <summary>
        /// All three values are fixed at construction and have no setters, so handlers can inspect
        /// the message but not alter it.
        /// </summary>
        internal ADXIESendMessageEventArgs(int message, IntPtr wParam, IntPtr lParam)
        {
            this.message = message;
            this.wParam = wParam;
            this.lParam = lParam;
        }

        /// <summary>
        /// Specifies the message.
        /// </summary>
        public int Message
        {
            get
            {
                return this.message;
            }
        }

        /// <summary>
        /// Specifies the first message parameter.
        /// </summary>
        public IntPtr WParam
        {
            get
            {
                return this.wParam;
            }
        }

        /// <summary>
        /// Specifies the second message parameter.
        /// </summary>
        public IntPtr LParam
        {
            get
            {
                return this.lParam;
            }
        }
    }
}
