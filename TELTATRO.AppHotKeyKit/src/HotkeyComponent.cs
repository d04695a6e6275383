/*
 * Registers one system-wide key combination against its own hidden window and raises Pressed when
 * Windows reports it. Pressed can only fire after Register succeeds. Dispose unregisters first and
 * then destroys the window, so the hotkey is released while the handle is still valid.
 */
using System;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.AppHotKeyKit
{
	public class HotkeyComponent:IDisposable
	{
		protected Keys m_sKeys;
		protected bool mIsRegistered=false;
		protected DummyWindowWithEvent m_Window = new DummyWindowWithEvent();
		protected object mTag;

		public HotkeyComponent()
		{
			m_Window.ProcessMessage+=new MessageEventHandler(MessageEvent);
		}

		public void Dispose()
		{
			if(mIsRegistered) {
				Unregister();
			}
			try {
				m_Window.Dispose();
			} catch(InvalidCastException) {
				// Mono destroys only windows of controls; the window is left to the process.
			}
		}

		public bool IsRegistered 
		{
			get { return mIsRegistered;}
		}

		public int RegisterId
		{
			// Derived from the runtime type, so all instances of one type share this id; each
			// instance pairs it with its own window handle.
			get { return GetType().GetHashCode(); }
		}


		public object Tag
		{
			get { return mTag;}
			set { mTag=value;}
		}

		#region pressed event
		public event EventHandler Pressed;

		protected void MessageEvent(object sender, ref Message m, ref bool handled)
		{
			// 0x0312 is WM_HOTKEY, whose WParam holds the id given to RegisterHotKey; other
			// messages fall through to default processing.
			if(m.Msg==0x0312  &&  m.WParam.ToInt32()== RegisterId) {
				handled=true;
				if(Pressed!=null) {
					Pressed(this,EventArgs.Empty);
				}
			}
		}
		#endregion pressed event




		public void Register(Keys keys)
		{
			if(mIsRegistered) {
				Unregister();
			}
			// Modifier bits move out of keys into Win32 flags, leaving the bare virtual key, and k
			// keeps the original for the error text. For Control+Shift+F5, mods becomes 0x2|0x4 =
			// 0x6 and vk becomes Keys.F5.
			int mods=0;
			Keys k=keys;
			if((keys & Keys.Alt)==Keys.Alt) {
				mods |= (int) Modifiers.MOD_ALT;
				keys &= ~Keys.Alt;
			}
			if((keys & Keys.Shift)==Keys.Shift) {
				mods |= (int) Modifiers.MOD_SHIFT;
				keys &= ~Keys.Shift;
			}
			if((keys & Keys.Control)==Keys.Control) {
				mods |= (int) Modifiers.MOD_CONTROL;
				keys &= ~Keys.Control;
			}



			bool success=User32.RegisterHotKey(m_Window.Handle, RegisterId, mods, (int) keys);
			if(!success) {
				throw new AppKitException(string.Format(LocalizedStrings.Get(2, "Failed to register hotkey: {0}"), k.ToString()));
			}
			mIsRegistered=true;
		}

		public bool TryRegister(Keys key)
		{
			try {
				Register(key);
				return true;
			} catch(Exception) {
				return false;
			}
		}


		public bool Unregister()
		{
			if(!mIsRegistered) {
				return true;
			}
			bool success=User32.UnregisterHotKey(m_Window.Handle, RegisterId);
			// The flag is cleared only on success, so after a failed call the component still
			// counts as registered.
			if(success) {
				mIsRegistered=false;
			}
			return success;
		}

	}

}
