/*
 * Wraps the Win32 calls for global hotkeys and atoms, and provides a hidden native window whose
 * messages go to an event before default processing. A handler that sets Handled to true keeps the
 * message from reaching the base window procedure.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace TELTATRO.AppHotKeyKit
{
	/// <summary>
	/// Values match the Win32 MOD_* flags passed as fsModifiers to RegisterHotKey; they can be
	/// OR-ed together.
	/// </summary>
	public enum Modifiers
	{
		MOD_ALT = 0x1,
		MOD_CONTROL = 0x2,
		MOD_SHIFT = 0x4,
		MOD_WIN = 0x8
	}


	public class User32
	{
		[DllImport("user32.dll")]
		public static extern bool RegisterHotKey(
			IntPtr hWnd,
			int id,
			int fsModifiers,
			int vk
		);

		[DllImport("user32.dll")]
		public static extern bool UnregisterHotKey(
			IntPtr hWnd,
			int id
		);
	}


	public class Kernel32
	{
		[DllImport("kernel32.dll")]
		public static extern Int32 GlobalAddAtom(
			string Name
		);

		[DllImport("kernel32.dll")]
		public static extern Int32 GlobalDeleteAtom(
			Int32 atom
		);

		[DllImport("kernel32.dll")]
		public static extern IntPtr GlobalLock(
			IntPtr hMem
		);

		[DllImport("kernel32.dll")]
		public static extern bool GlobalUnlock(
			IntPtr hMem
		);
	}


	public delegate void MessageEventHandler(object Sender, ref Message msg, ref bool Handled);

	public class NativeWindowWithEvent:NativeWindow
	{
		public event MessageEventHandler ProcessMessage;

		protected override void WndProc(ref Message m)
		{
	
			// Default processing runs when no handler is attached or when the handlers leave
			// handled false.
			if(ProcessMessage!=null) {
				bool handled=false;
				ProcessMessage(this,ref m, ref handled);
				if( ! handled) {
					base.WndProc(ref m);
				}
			} else { base.WndProc(ref m); }
			

		}
	}

	public class DummyWindowWithEvent:NativeWindowWithEvent,IDisposable
	{
		public DummyWindowWithEvent()
		{
			// A default CreateParams with an empty caption gives a window that serves only as a
			// message target for hotkey notifications.
			CreateParams p = new CreateParams();
			p.Caption = "";
			CreateHandle(p);
		}

		public void Dispose()
		{
			if(this.Handle!=IntPtr.Zero) {
				DestroyHandle();
			}
		}
	}

}
