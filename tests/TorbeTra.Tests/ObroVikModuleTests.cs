/*
 * Tests the browser add-on module base in three ways. Registering a module type writes class,
 * helper-object, toolbar, command and context-menu keys under the current user, and unregistering
 * removes them. Siting a module on a browser double connects it once and forwards each browser
 * event to every subscribed handler until it is unsited, while tracking the module per thread.
 * Finalizing a sited module's window must not throw. The browser double plays the connection
 * point, calling advised sinks through reflection by event name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;
using ObroVik.IE;
using Xunit;

namespace TorbeTra.Tests
{
	[Guid("5E1A7A3C-0C6B-4C63-9B0E-6D2E8D9A0001"), ComVisible(true)]
	public class TestToolbar : ADXIEToolbar
	{
	}

	/// <summary>
	/// A module as an add-on declares one: a toolbar, a command and a context-menu item.
	/// </summary>
	[Guid("5E1A7A3C-0C6B-4C63-9B0E-6D2E8D9A0002"), ComVisible(true)]
	public class TestModule : ADXIEModule
	{
		public ADXIECommandItem Command = new ADXIECommandItem();

		/// <summary>
		/// Declares one item of each kind; the registration test reads their titles, type names and
		/// GUID back from the registry.
		/// </summary>
		public TestModule()
		{
			ModuleName = "Test Add-on";
			ADXIEToolBarItem toolbar = new ADXIEToolBarItem();
			toolbar.ToolBarType = typeof(TestToolbar).FullName;
			toolbar.Title = "Test Toolbar";
			ToolBars.Add(toolbar);
			Command.Caption = "Test Command";
			Command.CommandGuid = "{5E1A7A3C-0C6B-4C63-9B0E-6D2E8D9A0003}";
			Commands.Add(Command);
			ADXIEContextMenuCommandItem menu = new ADXIEContextMenuCommandItem();
			menu.Caption = "Test Menu Item";
			// Registration stores this setting as a one-byte binary Contexts value.
			menu.Contexts = ADXIEMenuContexts.mcAnchor;
			ContextMenu.Add(menu);
		}
	}

	/// <summary>
	/// A browser with a connection point for its events: advised sinks are called by event name,
	/// as IDispatch would call them.
	/// </summary>
	public class BrowserDouble : IConnectionPointContainer, IConnectionPoint
	{
		/// <summary>
		/// Advised sinks keyed by the cookie that Advise hands back; the map is empty again once
		/// every sink has been unadvised.
		/// </summary>
		public Dictionary<int, object> Sinks = new Dictionary<int, object>();
		private int mNextCookie = 1;

		public void Fire(string name, params object[] args)
		{
			// Iterates over a copy, so a handler that unadvises during the event cannot break the
			// enumeration. Each sink needs a public method with exactly the event's name and
			// matching parameters, or the call fails.
			foreach (object sink in new List<object>(Sinks.Values))
				sink.GetType().GetMethod(name).Invoke(sink, args);
		}

		/// <summary>
		/// Answers only for this one interface GUID, returning itself as the point; any other GUID
		/// gets null.
		/// </summary>
		public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { ppCP = riid == new Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D") ? this : null; }
		public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
		public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
		public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }
		/// <summary>
		/// Cookies start at 1 and rise on every Advise, so no two sinks ever share one, even after
		/// an Unadvise.
		/// </summary>
		public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = mNextCookie++; Sinks[pdwCookie] = pUnkSink; }
		public void Unadvise(int dwCookie) { Sinks.Remove(dwCookie); }
		public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
	}

	public class ObroVikModuleTests
	{
		/// <summary>
		/// The module and toolbar class GUIDs from their Guid attributes, in lower case, used as
		/// key and value names.
		/// </summary>
		private const string Clsid = "{5e1a7a3c-0c6b-4c63-9b0e-6d2e8d9a0002}";
		private const string ToolbarClsid = "{5e1a7a3c-0c6b-4c63-9b0e-6d2e8d9a0001}";
		private const string IE = @"Software\Microsoft\Internet Explorer\";

		[Fact]
		public void RegistrationWritesTheBrowsersKeysAndUnregistrationRemovesThem()
		{
			// What regasm writes for the class before it calls the registration function.
			using (RegistryKey inproc = Registry.CurrentUser.CreateSubKey(@"Software\Classes\CLSID\" + Clsid + @"\InprocServer32"))
				inproc.SetValue("CodeBase", typeof(TestModule).Assembly.CodeBase);

			// Invoked directly with the type, as regasm would invoke it after writing the class
			// key above.
			ADXIEModule.RegisterIEModuleInternal(typeof(TestModule));

			Assert.Equal("Test Add-on", Registry.GetValue(@"HKEY_CURRENT_USER\Software\Classes\CLSID\" + Clsid, "", null));
			Assert.NotNull(Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\" + Clsid));
			// The value is named by the toolbar's class GUID but holds the module's type name, not
			// the toolbar's.
			Assert.Equal(typeof(TestModule).FullName, Registry.GetValue(@"HKEY_CURRENT_USER\" + IE + "Toolbar", ToolbarClsid, null));
			string command = @"HKEY_CURRENT_USER\" + IE + @"Extensions\{5E1A7A3C-0C6B-4C63-9B0E-6D2E8D9A0003}";
			Assert.Equal("Test Command", Registry.GetValue(command, "ButtonText", null));
			Assert.Equal("{1FBA04EE-3024-11D2-8F1F-0000F87ABD16}", Registry.GetValue(command, "CLSID", null));
			// The command's Script value is a URI to a file on disk whose script calls back into
			// ExecuteCommand.
			Assert.Contains("ExecuteCommand(parentwin, 0)", System.IO.File.ReadAllText(new Uri((string)Registry.GetValue(command, "Script", null)).LocalPath));
			string menu = @"HKEY_CURRENT_USER\" + IE + @"MenuExt\Test Menu Item";
			Assert.Equal(new byte[] { 0x20 }, Registry.GetValue(menu, "Contexts", null));
			Assert.Equal(typeof(TestModule).FullName, Registry.GetValue(menu, "ModuleType", null));

			ADXIEModule.UnregisterIEModuleInternal(typeof(TestModule));

			Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\" + Clsid));
			Assert.Null(Registry.GetValue(@"HKEY_CURRENT_USER\" + IE + "Toolbar", ToolbarClsid, null));
			Assert.Null(Registry.CurrentUser.OpenSubKey(IE + @"Extensions\{5E1A7A3C-0C6B-4C63-9B0E-6D2E8D9A0003}"));
			Assert.Null(Registry.CurrentUser.OpenSubKey(IE + @"MenuExt\Test Menu Item"));

			// A class key without a CodeBase, as for an assembly in the global cache.
			ADXIEModule.RegisterIEModuleInternal(typeof(TestModule));
			using (RegistryKey inproc = Registry.CurrentUser.OpenSubKey(@"Software\Classes\CLSID\" + Clsid + @"\InprocServer32", true))
				inproc.DeleteValue("CodeBase", false);
			ADXIEModule.UnregisterIEModuleInternal(typeof(TestModule));
			Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\" + Clsid));
			Assert.Null(Registry.GetValue(@"HKEY_CURRENT_USER\" + IE + "Toolbar", ToolbarClsid, null));
		}

		[Fact]
		public void ASitedModuleConnectsOnceAndPassesEachEventOnceUntilUnsited()
		{
			TestModule module = new TestModule();
			List<string> seen = new List<string>();
			List<int> connects = new List<int>();
			// A handler let go before the module is sited.
			ADXIEStatusTextChange_EventHandler gone = delegate(string text) { seen.Add("gone " + text); };
			module.StatusTextChange += gone;
			module.StatusTextChange -= gone;
			module.OnConnect += delegate(object sender, int threadId) { connects.Add(threadId); };
			module.DocumentComplete += delegate(object pDisp, string url) { seen.Add("doc1 " + url); };
			module.DocumentComplete += delegate(object pDisp, string url) { seen.Add("doc2 " + url); };
			module.StatusTextChange += delegate(string text) { seen.Add("status " + text); };
			BrowserDouble browser = new BrowserDouble();

			((IObjectWithSite)module).SetSite(browser);
			object url = "file:///page.htm";
			browser.Fire("DocumentComplete", browser, url);
			browser.Fire("StatusTextChange", "hello");

			Assert.Equal(new int[] { Win32.GetCurrentThreadId() }, connects.ToArray());
			// Each handler still subscribed runs once per event, in subscription order; the one
			// removed before siting never runs.
			Assert.Equal(new string[] { "doc1 file:///page.htm", "doc2 file:///page.htm", "status hello" }, seen.ToArray());
			Assert.Same(module, ADXIEModule.CurrentInstance[Win32.GetCurrentThreadId()]);
			Assert.NotEqual(IntPtr.Zero, module.NativeWindowHandle);

			((IObjectWithSite)module).SetSite(null);
			browser.Fire("StatusTextChange", "late");

			// Unsiting unadvises the module, so the late event reaches no handler; it also clears
			// the per-thread entry and the window handle.
			Assert.Equal(3, seen.Count);
			Assert.Empty(browser.Sinks);
			Assert.False(ADXIEModule.CurrentInstance.ContainsKey(Win32.GetCurrentThreadId()));
			Assert.Equal(IntPtr.Zero, module.NativeWindowHandle);
			module.Dispose();
		}

		[Fact]
		public void TheFinalizerOfAModulesWindowLeavesItQuietly()
		{
			TestModule module = new TestModule();
			((IObjectWithSite)module).SetSite(new BrowserDouble());
			// What the finalizer thread does for a module let go while sited: on Mono an exception
			// there ends the process.
			object window = typeof(ADXIEModule).GetField("nativeWindow", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(module);
			window.GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, null);
			((IObjectWithSite)module).SetSite(null);
			module.Dispose();
		}
	}
}
