// Stand-in for the Windows API that the add-on calls (user32, kernel32, oleacc), answered from Mono's
// WinForms windows: messages go to a window's own procedure through Mono's message queue, the window tree
// is the control tree, a thread keyboard hook is a message filter of that thread. There is no UxTheme
// library, other hook kinds can't be set, windows can't be subclassed, and MSAA finds no objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ObroVik.IE
{
	public static class Win32
	{
		public const int WM_USER = 0x0400;
		public const int VK_LSHIFT = 0xA0;
		public const int VK_RSHIFT = 0xA1;
		public const int VK_LCONTROL = 0xA2;
		public const int VK_RCONTROL = 0xA3;
		public const int VK_LMENU = 0xA4;
		public const int VK_RMENU = 0xA5;

		private const int E_FAIL = unchecked((int)0x80004005);
		private static readonly Type smXplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
		private static readonly Type smMsg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
		private static readonly Dictionary<int, KeyboardHook> smHooks = new Dictionary<int, KeyboardHook>();
		private static int smNextHook = 1;

		public enum HookType : int
		{
			WH_KEYBOARD = 2,
			WH_GETMESSAGE = 3,
			WH_MOUSE = 7,
			WH_CALLWNDPROCRET = 12
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		public delegate int KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam);
		public delegate int MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam);
		public delegate int CallWndRetHookProc(int nCode, IntPtr wParam, IntPtr lParam);
		public delegate void SendAsyncProc(int hwnd, uint uMsg, uint dwData, int lResult);
		public delegate int WndProc(IntPtr hwnd, uint msg, uint wParam, int lParam);
		public delegate bool EnumWindowsProc(IntPtr hwnd, IntPtr lParam);

		/// <summary>
		/// No library is found; only UxTheme is asked for.
		/// </summary>
		public static IntPtr LoadLibrary(string name)
		{
			return IntPtr.Zero;
		}

		public static IntPtr GetProcAddress(IntPtr module, string name)
		{
			return IntPtr.Zero;
		}

		public static bool FreeLibrary(IntPtr module)
		{
			return false;
		}

		public static int GetCurrentThreadId()
		{
			return Thread.CurrentThread.ManagedThreadId;
		}

		/// <summary>
		/// The thread whose message queue the window belongs to, or 0.
		/// </summary>
		public static int GetWindowThreadProcessId(IntPtr hWnd, IntPtr lpdwProcessId)
		{
			Type hwndType = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd");
			object hwnd = hwndType.GetMethod("ObjectFromHandle", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, new object[] { hWnd });
			if (hwnd == null)
				return 0;
			object queue = hwndType.GetProperty("Queue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(hwnd, null);
			Thread thread = queue == null ? null : (Thread)queue.GetType().GetProperty("Thread", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(queue, null);
			return thread == null ? 0 : thread.ManagedThreadId;
		}

		/// <summary>
		/// A key counts as down (0xFF80) while the matching modifier is held.
		/// </summary>
		public static short GetKeyState(int vk)
		{
			Keys held = Control.ModifierKeys;
			bool down = ((vk == VK_LCONTROL || vk == VK_RCONTROL) && (held & Keys.Control) != 0)
				|| ((vk == VK_LSHIFT || vk == VK_RSHIFT) && (held & Keys.Shift) != 0)
				|| ((vk == VK_LMENU || vk == VK_RMENU) && (held & Keys.Alt) != 0);
			return down ? unchecked((short)0xFF80) : (short)0;
		}

		/// <summary>
		/// A keyboard hook calls the procedure for every key message of the calling thread before
		/// it is dispatched; a nonzero answer swallows the key. Other hook kinds can't be set (0).
		/// </summary>
		public static int SetWindowsHookEx(int idHook, KeyboardHookProc lpfn, IntPtr hMod, int dwThreadId)
		{
			if (idHook != (int)HookType.WH_KEYBOARD || dwThreadId != GetCurrentThreadId())
				return 0;
			KeyboardHook hook = new KeyboardHook(lpfn, dwThreadId);
			lock (smHooks)
			{
				smHooks[smNextHook] = hook;
				Application.AddMessageFilter(hook);
				return smNextHook++;
			}
		}

		public static int SetWindowsHookEx(int idHook, MouseHookProc lpfn, IntPtr hMod, int dwThreadId)
		{
			return 0;
		}

		public static int SetWindowsHookEx(int idHook, CallWndRetHookProc lpfn, IntPtr hMod, int dwThreadId)
		{
			return 0;
		}

		public static bool UnhookWindowsHookEx(int hhk)
		{
			lock (smHooks)
			{
				KeyboardHook hook;
				if (!smHooks.TryGetValue(hhk, out hook))
					return false;
				smHooks.Remove(hhk);
				Application.RemoveMessageFilter(hook);
				return true;
			}
		}

		/// <summary>
		/// Each stand-in hook is the only one of its chain.
		/// </summary>
		public static int CallNextHookEx(int hhk, int nCode, IntPtr wParam, IntPtr lParam)
		{
			return 0;
		}

		public static int PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
		{
			return (bool)Xplat("PostMessage", hWnd, Enum.ToObject(smMsg, (int)msg), wParam, lParam) ? 1 : 0;
		}

		public static int SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam)
		{
			return ((IntPtr)Xplat("SendMessage", hWnd, Enum.ToObject(smMsg, (int)Msg), new IntPtr(wParam), new IntPtr(lParam))).ToInt32();
		}

		/// <summary>
		/// Delivers the message, then calls back with its result.
		/// </summary>
		public static bool SendMessageCallback(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam, SendAsyncProc callback, uint dwData)
		{
			int result = ((IntPtr)Xplat("SendMessage", hWnd, Enum.ToObject(smMsg, (int)msg), wParam, lParam)).ToInt32();
			if (callback != null)
				callback(hWnd.ToInt32(), msg, dwData, result);
			return true;
		}

		/// <summary>
		/// Windows can't be subclassed here: the old procedure is reported as none (0).
		/// </summary>
		public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr newLong)
		{
			return IntPtr.Zero;
		}

		/// <summary>
		/// The window's own procedure handles the message.
		/// </summary>
		public static int CallWindowProc(IntPtr prev, IntPtr hWnd, uint msg, uint wParam, int lParam)
		{
			return SendMessage(hWnd, msg, (int)wParam, lParam);
		}

		public static IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
		{
			Control child = Control.FromHandle(hWndChild);
			IntPtr old = child.Parent == null ? IntPtr.Zero : child.Parent.Handle;
			child.Parent = Control.FromHandle(hWndNewParent);
			return old;
		}

		/// <summary>
		/// Calls the procedure for every window below the parent, depth first, until it answers
		/// false.
		/// </summary>
		public static bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam)
		{
			Control parent = Control.FromHandle(hWndParent);
			return parent == null || EnumChildren(parent, lpEnumFunc, lParam);
		}

		public static int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount)
		{
			Control c = Control.FromHandle(hWnd);
			if (c == null)
				return 0;
			CreateParams cp = (CreateParams)typeof(Control).GetProperty("CreateParams", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c, null);
			string name = cp.ClassName ?? "";
			lpClassName.Length = 0;
			lpClassName.Append(name.Length < nMaxCount ? name : name.Substring(0, nMaxCount - 1));
			return lpClassName.Length;
		}

		public static int IsWindowVisible(IntPtr hWnd)
		{
			Control c = Control.FromHandle(hWnd);
			return c != null && c.Visible ? 1 : 0;
		}

		/// <summary>
		/// The window's rectangle in screen coordinates; a top-level window has no frame here, since
		/// no window manager draws one.
		/// </summary>
		public static bool GetWindowRect(IntPtr hWnd, out RECT rect)
		{
			rect = new RECT();
			Control c = Control.FromHandle(hWnd);
			if (c == null)
				return false;
			System.Drawing.Rectangle r = c.Parent == null ? c.RectangleToScreen(c.ClientRectangle) : c.Parent.RectangleToScreen(c.Bounds);
			rect.left = r.Left;
			rect.top = r.Top;
			rect.right = r.Right;
			rect.bottom = r.Bottom;
			return true;
		}

		public static int AccessibleObjectFromWindow(IntPtr hwnd, int dwObjectID, ref Guid riid, [MarshalAs(UnmanagedType.Interface)] ref Accessibility.IAccessible ppv)
		{
			ppv = null;
			return E_FAIL;
		}

		public static int AccessibleChildren(Accessibility.IAccessible paccContainer, int iChildStart, int cChildren, [In, Out] object[] rgvarChildren, out int pcObtained)
		{
			pcObtained = 0;
			return E_FAIL;
		}

		private static bool EnumChildren(Control parent, EnumWindowsProc proc, IntPtr lParam)
		{
			foreach (Control c in parent.Controls)
			{
				if (!c.IsHandleCreated)
					continue;
				if (!proc(c.Handle, lParam) || !EnumChildren(c, proc, lParam))
					return false;
			}
			return true;
		}

		private static object Xplat(string method, params object[] args)
		{
			Type[] types = new Type[args.Length];
			for (int i = 0; i < args.Length; i++)
				types[i] = args[i].GetType();
			return smXplatUI.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, types, null).Invoke(null, args);
		}

		/// <summary>
		/// Calls a keyboard hook procedure for the key messages of one thread.
		/// </summary>
		private class KeyboardHook : IMessageFilter
		{
			private KeyboardHookProc mProc;
			private int mThreadId;
			private HashSet<int> mDown = new HashSet<int>();

			public KeyboardHook(KeyboardHookProc proc, int threadId)
			{
				mProc = proc;
				mThreadId = threadId;
			}

			public bool PreFilterMessage(ref Message m)
			{
				const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;
				if ((m.Msg != WM_KEYDOWN && m.Msg != WM_KEYUP && m.Msg != WM_SYSKEYDOWN && m.Msg != WM_SYSKEYUP) || GetCurrentThreadId() != mThreadId)
					return false;
				// Bit 30 tells that the key was down before, bit 31 that it goes up. Mono sets bit 30 on
				// every key-down, so the keys that are down are kept here: only a repeat has it.
				bool up = m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYUP;
				int key = m.WParam.ToInt32();
				int bits = up ? unchecked((int)0xC0000000) : (mDown.Add(key) ? 0 : 0x40000000);
				if (up)
					mDown.Remove(key);
				IntPtr lParam = new IntPtr((m.LParam.ToInt32() & 0x3FFFFFFF) | bits);
				return mProc(0, m.WParam, lParam) != 0;
			}
		}
	}
}
