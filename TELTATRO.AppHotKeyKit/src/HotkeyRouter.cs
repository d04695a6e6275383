/*
 * Maps commands to hotkeys by giving each registered command its own HotkeyComponent, tagged with
 * the command. When that key is pressed, the command is invoked through the responder. Shortcut
 * keys come from the command itself or from a CustomizedCommandDatabase. The Try methods turn
 * failures into false, and the UI variant also reports the failure to the user.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.AppHotKeyKit
{
	public class HotkeyRouter:Controller, IDisposable
	{
		List<HotkeyComponent> mHotkeys=new List<HotkeyComponent>();
		IResponder mResponder;

		public HotkeyRouter(IResponder resp)
		{
			mResponder=resp;
		}

		public void Dispose()
		{
			foreach(HotkeyComponent hk in mHotkeys) {
				hk.Dispose();
			}
			mHotkeys.Clear();
		}

		public void RegisterCommand(Command cmd)
		{
			RegisterCommand(cmd, cmd.ShortcutKeys);
		}

		public void UnregisterCommand(Type cmdType)
		{
			// Iterates over a copy so the list can change. Only the first component whose tag has
			// exactly cmdType is removed, so subclasses do not match.
			foreach(HotkeyComponent hk in mHotkeys.ToArray()) {
				if(hk.Tag is Command && hk.Tag.GetType()==cmdType) {
					hk.Dispose();
					mHotkeys.Remove(hk);
					break;
				}
			}
		}

		public void RegisterCommand(Command cmd, Keys keys)
		{
			// Each command gets its own component and hidden window. If Register throws, the
			// component is disposed, never added, and no Pressed handler is attached.
			HotkeyComponent hk = new HotkeyComponent();
			hk.Tag=cmd;
			try {
				hk.Register(keys);
			} catch {
				hk.Dispose();
				throw;
			}
			mHotkeys.Add(hk);
			hk.Pressed+=new EventHandler(hk_Pressed);
		}

		public bool TryRegisterCommand(CustomizedCommandDatabase db, Command cmd)
		{
			// Cleared first so LastException holds only an error from this call. Keys.None means
			// no shortcut is assigned, which counts as success without registering.
			ExecContext.LastException=null;
			try {
				Keys keys=db.LookupShortcutKeys(cmd);
				if(keys==Keys.None) {
					return true;
				}
				RegisterCommand(cmd, keys);
				return true;
			}catch(Exception e) {
				ExecContext.LastException=e;
				return false;
			}
		}

		public bool TryRegisterCommandWithUI(CustomizedCommandDatabase db, Command cmd)
		{
			if(TryRegisterCommand(db, cmd)) {
				return true;
			}
			// The keys are looked up again here only to name the shortcut in the message.
			Keys keys=db.LookupShortcutKeys(cmd);
			string shortcutTitle=(new KeysConverter()).ConvertToString(keys);
			UserAssistent ua = new UserAssistent();
			ua.Format(LocalizedStrings.Get(1, "Failed to register the hotkey:\n\n\t{0} = {1}\n\nProbably already registered by another application.\n\nUse the menu option \"Tools\\Configure Hot Keys...\" to change the assigned shortcut."), cmd.MenuTitle, shortcutTitle);
			ua.ReportException();
			return false;
		}

		private void hk_Pressed(object sender, EventArgs e)
		{
			// The sender is the component that raised Pressed, and its Tag is the command set in
			// RegisterCommand.
			HotkeyComponent hk = (HotkeyComponent) sender;
			Command cmd=(Command) hk.Tag;
			CommandRouter.TryInvoke(mResponder, this, cmd);
		}
	}





	abstract class LocalizedStrings:StringManager
	{
		public static string Get(int id, string s)
		{
			// Each lookup passes this type with the numeric id and the fallback text given by the
			// caller.
			return Get(typeof(LocalizedStrings), id, s);
		}

		public static string GetSL(int id, string s)
		{
			return GetSL(typeof(LocalizedStrings), id, s);
		}
	}
}
