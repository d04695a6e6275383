using System;
using System.Collections.Generic;
using System.Text;
using ObroVik.IE;

namespace B3.CoreKit
{
	/// <summary>
	/// A window, by its handle and window class.
	/// </summary>
	public class WindowProxy
	{
		private IntPtr mHandle;
		private string mWindowClass;

		public WindowProxy(IntPtr hWnd)
		{
			mHandle = hWnd;
			StringBuilder name = new StringBuilder(256);
			Win32.GetClassName(hWnd, name, name.Capacity);
			mWindowClass = name.ToString();
		}

		public IntPtr hWnd { get { return mHandle; } }

		public string WindowClass { get { return mWindowClass; } }
	}

	/// <summary>
	/// Every window below a parent window, at any depth, in the order the system lists them.
	/// </summary>
	public class WindowProxyCollection : List<WindowProxy>
	{
		public WindowProxyCollection(IntPtr parentHwnd)
		{
			Win32.EnumChildWindows(parentHwnd, delegate(IntPtr hWnd, IntPtr lParam)
			{
				Add(new WindowProxy(hWnd));
				return true;
			}, IntPtr.Zero);
		}
	}
}
