using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	/// <summary>
	/// An EventArgs object that provides data for the ADXIEClientToHostWindow event.
	/// </summary>
    [ComVisible(false)]
	public class ADXIEClientToHostWindowEventArgs : EventArgs
    {
        private int cx;
        private int cy;

        /// <summary>
        /// Both sizes are stored as given with no range check, so zero or negative values pass
        /// through. A handler may overwrite either one.
        /// </summary>
        internal ADXIEClientToHostWindowEventArgs(int cx, int cy)
        {
            this.cx = cx;
            this.cy = cy;
        }

        /// <summary>
        /// Specifies the requested width.
        /// </summary>
        public int Cx
        {
            get
            {
                return this.cx;
            }
            set
            {
                this.cx = value;
            }
        }

        /// <summary>
        /// Specifies the requested height.
        /// </summary>
        public int Cy
        {
            get
            {
                return this.cy;
            }
            set
            {
                this.cy = value;
            }
        }
    }
}
