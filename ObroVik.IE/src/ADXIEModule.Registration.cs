/*
 * Links explicit interface events to a COM connection point and registers the module and its items
 * in the Windows registry. Each event subscription wraps its delegate in a new sink helper, adds
 * it to m_aEventSinkHelpers and, when m_ConnectionPoint is set, advises it there and keeps the
 * returned cookie for the later Unadvise. RegisterIEModuleInternal creates a throwaway module
 * instance and chooses per-machine or per-user registration. It sets the static rootKey and
 * rootKeyName, then registers commands, bars, toolbars and context menu items, and finally writes
 * the module's CLSID, InprocServer32 and Browser Helper Objects keys. Every registration failure
 * is swallowed, so partial registry state can remain.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using ObroVik.IE;

namespace ObroVik.IE
{
    public partial class ADXIEModule : System.ComponentModel.Component, IObjectWithSite, ADXIEWebBrowserEvents_Event
    {
        #region Event Helper Class

        // ADXIEWebBrowserEvents_Event
        event ADXIEUpdatePageStatusEventHandler_Internal ADXIEWebBrowserEvents_Event.UpdatePageStatus 
		{ 
			// Each subscription gets its own helper with only this delegate field set, so one
			// helper serves exactly one handler of one event. When m_aEventSinkHelpers is null the
			// handler is silently dropped. That includes the case after the last helper was
			// removed with a live connection point, because the remove accessor nulls the list.
			add 
			{
				if (m_aEventSinkHelpers != null)
				{
					// A fresh helper is created even when the same delegate is already subscribed,
					// so adding a handler twice produces two advised sinks and two calls per
					// event.
					ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					sinkHelper.m_UpdatePageStatusDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);

					// With no connection point yet, the helper is only stored; its cookie keeps
					// its default value and it receives no events from this accessor.
					if (m_ConnectionPoint != null) 
					{
						int cookie;
						// Advise hands the sink to the COM source and returns a cookie that
						// identifies this one connection; it must be kept so that Unadvise can
						// cancel exactly this sink.
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
					}
				}
			} 
			// Removes only the first helper whose UpdatePageStatus delegate equals the given
			// handler; helpers for other events are skipped because their field for this event is
			// null.
			remove 
			{
				if (m_aEventSinkHelpers != null)
				{
					// count is read once before the loop and is not updated after RemoveAt, which
					// is safe only because the loop breaks right after removing.
					int nIndex = 0, count = m_aEventSinkHelpers.Count;
					if (count > 0)
					{
						do
						{
                            ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[nIndex];
							// Delegate equality compares target and method, so a new delegate
							// built from the same method and instance matches the stored one.
							if (sinkHelper.m_UpdatePageStatusDelegate != null && sinkHelper.m_UpdatePageStatusDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(nIndex);
								// A helper that was added while no connection point existed was
								// never advised, so there is nothing to undo.
								if (m_ConnectionPoint == null)
									break;
								// The cookie must come from the same connection point that issued
								// it; after a helper is removed from the list, nothing else can
								// unadvise it.
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								// count is the size before removal, so count of one means the
								// helper just removed was the last. Releasing the COM connection
								// point and nulling both fields ends all event wiring, and later
								// adds become no-ops.
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							// No match for the handler means the loop runs to the end and nothing
							// changes, so removing an unknown handler is harmless.
							nIndex++;
						}while(nIndex < count);
					}
				}
			} 
		}

		// ADXIEWebBrowserEvents_Event
        event ADXIEWindowClosingEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowClosing
		{ 
			// Same scheme as UpdatePageStatus, but the delegate is stored in the helper's
			// WindowClosing field, which the remove accessor below matches on.
			add 
			{
				if (m_aEventSinkHelpers != null)
				{
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					sinkHelper.m_WindowClosingDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);

					if (m_ConnectionPoint != null) 
					{
						int cookie;
						// The cookie is stored per helper because each subscribed handler is a
						// separate connection on the same point.
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
					}
				}
			} 
			remove 
			{
				// Only helpers whose WindowClosing delegate equals the handler match; one call
				// removes at most one helper even if the handler was added twice.
				if (m_aEventSinkHelpers != null)
				{
					int nIndex = 0, count = m_aEventSinkHelpers.Count;
					if (count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[nIndex];
							if (sinkHelper.m_WindowClosingDelegate != null && sinkHelper.m_WindowClosingDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(nIndex);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								// Releasing the connection point here also stops every other
								// event, since all events share the one connection point and list.
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							nIndex++;
						}while(nIndex < count);
					}
				}
			} 
		}

		// ADXIEWebBrowserEvents_Event
        event ADXIEWindowSetHeightEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetHeight
		{ 
			// The WindowSetHeight subscription follows the same pattern; only
			// m_WindowSetHeightDelegate is set on the new helper.
			add 
			{
				if (m_aEventSinkHelpers != null)
				{
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					sinkHelper.m_WindowSetHeightDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);

					if (m_ConnectionPoint != null) 
					{
						int cookie;
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
					}
				}
			} 
			remove 
			{
				// Matching uses m_WindowSetHeightDelegate; a null check comes first because
				// helpers created for other events leave this field unset.
				if (m_aEventSinkHelpers != null)
				{
					int nIndex = 0, count = m_aEventSinkHelpers.Count;
					if (count > 0)
					{
						do
						{
                            ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[nIndex];
							if (sinkHelper.m_WindowSetHeightDelegate != null && sinkHelper.m_WindowSetHeightDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(nIndex);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							nIndex++;
						}while(nIndex < count);
					}
				}
			} 
		}

		// ADXIEWebBrowserEvents_Event
        event ADXIEWindowSetLeftEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetLeft
		{ 
			// The WindowSetLeft subscription stores its handler in m_WindowSetLeftDelegate of a
			// new, separately advised helper.
			add 
			{
				if (m_aEventSinkHelpers != null)
				{
                    ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					sinkHelper.m_WindowSetLeftDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);

					if (m_ConnectionPoint != null) 
					{
						int cookie;
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
					}
				}
			} 
			// Only one WindowSetLeft helper is removed per call. When that was the last helper
			// overall, the shared connection point is released as well.
			remove 
			{
				if (m_aEventSinkHelpers != null)
				{
					int nIndex = 0, count = m_aEventSinkHelpers.Count;
					if (count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[nIndex];
							if (sinkHelper.m_WindowSetLeftDelegate != null && sinkHelper.m_WindowSetLeftDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(nIndex);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							nIndex++;
						}while(nIndex < count);
					}
				}
			} 
		}

		// ADXIEWebBrowserEvents_Event
        event ADXIEWindowSetResizableEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetResizable
		{ 
			// The WindowSetResizable subscription stores its handler in
			// m_WindowSetResizableDelegate of a new helper.
			add 
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					sinkHelper.m_WindowSetResizableDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);

					if (m_ConnectionPoint != null) 
					{
						int cookie;
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
					}
				}
			} 
			// Searches for the first helper holding this WindowSetResizable handler, unadvises it,
			// and tears down the shared point if it was the last one.
			remove 
			{
				if (m_aEventSinkHelpers != null)
				{
					int nIndex = 0, count = m_aEventSinkHelpers.Count;
					if (count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[nIndex];
							if (sinkHelper.m_WindowSetResizableDelegate != null && sinkHelper.m_WindowSetResizableDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(nIndex);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							nIndex++;
						}while(nIndex < count);
					}
				}
			} 
		}

		// ADXIEWebBrowserEvents_Event
        event ADXIEWindowSetTopEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetTop
		{ 
			// The WindowSetTop subscription stores its handler in m_WindowSetTopDelegate of a new
			// helper.
			add 
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					sinkHelper.m_WindowSetTopDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);

					if (m_ConnectionPoint != null) 
					{
						int cookie;
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
					}
				}
			} 
			// Mirror of the add accessor: the matching WindowSetTop helper is removed from the
			// list before Unadvise, so the list no longer holds it even if Unadvise throws.
			remove 
			{
				if (m_aEventSinkHelpers != null)
				{
					int nIndex = 0, count = m_aEventSinkHelpers.Count;
					if (count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[nIndex];
							if (sinkHelper.m_WindowSetTopDelegate != null && sinkHelper.m_WindowSetTopDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(nIndex);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							nIndex++;
						}while(nIndex < count);
					}
				}
			} 
		}

		// ADXIEWebBrowserEvents_Event
        event ADXIEWindowSetWidthEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetWidth
		{ 
			// The WindowSetWidth subscription stores its handler in m_WindowSetWidthDelegate of a
			// new helper.
			add 
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					sinkHelper.m_WindowSetWidthDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);

					if (m_ConnectionPoint != null) 
					{
						int cookie;
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
					}
				}
			} 
			// Matches on m_WindowSetWidthDelegate; the count snapshot is the size before removal,
			// used for the last-helper check.
			remove 
			{
				if (m_aEventSinkHelpers != null)
				{
					int nIndex = 0, count = m_aEventSinkHelpers.Count;
					if (count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[nIndex];
							if (sinkHelper.m_WindowSetWidthDelegate != null && sinkHelper.m_WindowSetWidthDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(nIndex);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							nIndex++;
						}while(nIndex < count);
					}
				}
			} 
		}

		// ADXIEWebBrowserEvents_Event
        event ADXIESetPhishingFilterStatusEventHandler_Internal ADXIEWebBrowserEvents_Event.SetPhishingFilterStatus
		{ 
			// The SetPhishingFilterStatus subscription stores its handler in
			// m_SetPhishingFilterStatusDelegate of a new helper.
			add 
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					sinkHelper.m_SetPhishingFilterStatusDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);

					if (m_ConnectionPoint != null) 
					{
						int cookie;
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
					}
				}
			} 
			// Removes the first helper carrying this SetPhishingFilterStatus handler, with the
			// same last-helper teardown as the other events.
			remove 
			{
				if (m_aEventSinkHelpers != null)
				{
					int nIndex = 0, count = m_aEventSinkHelpers.Count;
					if (count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[nIndex];
                            if (sinkHelper.m_SetPhishingFilterStatusDelegate != null && sinkHelper.m_SetPhishingFilterStatusDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(nIndex);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							nIndex++;
						}while(nIndex < count);
					}
				}
			} 
		}

		// ADXIEWebBrowserEvents_Event
        event ADXIEWindowStateChangedEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowStateChanged
		{ 
			// The WindowStateChanged subscription stores its handler in
			// m_WindowStateChangedDelegate of a new helper.
			add 
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper sinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					sinkHelper.m_WindowStateChangedDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);

					if (m_ConnectionPoint != null) 
					{
						int cookie;
						m_ConnectionPoint.Advise(sinkHelper, out cookie);
						sinkHelper.m_dwCookie = cookie;
					}
				}
			} 
			// Removes the first helper carrying this WindowStateChanged handler; an empty or null
			// list leaves everything unchanged.
			remove 
			{
				if (m_aEventSinkHelpers != null)
				{
					int nIndex = 0, count = m_aEventSinkHelpers.Count;
					if (count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[nIndex];
							if (sinkHelper.m_WindowStateChangedDelegate != null && sinkHelper.m_WindowStateChangedDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(nIndex);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							nIndex++;
						}while(nIndex < count);
					}
				}
			} 
		}
        #endregion

		// registration
        public static void RegisterIEModuleInternal(Type t)
        {
			// The admin flag is passed to every item registration, so all entries of one module go
			// under the same hive.
			bool admin = false;
			ADXIEModule rootObject = null;
			// The "B" format yields the GUID in braces, as in
			// {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}, which is the form used in CLSID and Browser
			// Helper Objects key names.
			string moduleGuid = t.GUID.ToString("B");
            
			try
			{
				// The module is instantiated only to read its designer-built collections and
				// ModuleName. The type needs a public parameterless constructor, otherwise the
				// catch below ends registration silently.
				rootObject = (ADXIEModule)Activator.CreateInstance(t);
				// An existing CLSID entry in the machine's classes is taken as the sign of an
				// all-users registration (the classes root also shows the current user's). Without
				// it, the module is registered for the current user under Software\Classes.
				using (OBDELIXRegistry classID = OBDELIXRegistry.LocalMachine.OpenKey("Software\\Classes\\CLSID\\" + moduleGuid, false))
				{
					// The static rootKey and rootKeyName are set here, before any item is
					// registered, so the item registration methods can build their paths from
					// them.
					if (classID.CurrentKey != null)
					{
						// for all users
						admin = true;
						// In this branch the module is registered for all users.
						rootKeyName = "HKEY_CLASSES_ROOT\\";
						rootKey = OBDELIXRegistry.ClassesRoot;
					}
					else
					{
						// for current user
						rootKeyName = "HKEY_CURRENT_USER\\Software\\Classes\\";
						// This key is opened writable because per-user entries are created beneath
						// it.
						rootKey = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Classes", true);
					}
				}

				#region Commands
				// The position i is passed along because the generated command script refers to
				// the command by this index.
				if (rootObject.Commands.Count > 0)
				{
					for (int i = 0; i < rootObject.Commands.Count; i++) 
					{
						ADXIECommandItem item = rootObject.Commands[i];
						RegisterCommandItem(item, t, i, t.FullName, admin);
					}
				}
				#endregion

				#region Bars
				if (rootObject.Bars.Count > 0)
				{
					foreach (ADXIEBarItem item in rootObject.Bars)
					{
                        // A bar whose type name is empty or not found in the module's own assembly
                        // is skipped without error. GetType with false returns null instead of
                        // throwing.
                        if (!string.IsNullOrEmpty(item.BarType))
                        {
                            Type barType = t.Assembly.GetType(item.BarType, false);
                            if (barType != null)
                            {
                                // rootObject was created from t, so its runtime type name equals
                                // t.FullName used for commands.
                                RegisterBarItem(item, barType, rootObject.GetType().FullName, admin);
                            }
                        }
					}
				}
				#endregion

				#region ToolBars
				if (rootObject.ToolBars.Count > 0)
				{
					foreach (ADXIEToolBarItem item in rootObject.ToolBars)
					{
                        // Toolbars use the same rule as bars: the type must be resolvable from the
                        // module's assembly by its full name.
                        if (!string.IsNullOrEmpty(item.ToolBarType))
                        {
                            Type barType = t.Assembly.GetType(item.ToolBarType, false);
                            if (barType != null)
                            {
                                RegisterToolBarItem(item, barType, rootObject.GetType().FullName, admin);
                            }
                        }
					}
				}
				#endregion

				#region ContextMenu
				if (rootObject.ContextMenu.Count > 0)
				{
					for (int i = 0; i < rootObject.ContextMenu.Count; i++)
					{
						ADXIEContextMenuCommandItem item = rootObject.ContextMenu[i];
						// The context menu item's index is passed just as for commands.
						RegisterContextMenuCommandItem(item, t, i, t.FullName, admin);
					}
				}
				#endregion

                if (admin)
                {
					// This key is opened rather than created. The per-machine CLSID entry already
					// exists, which is how admin was chosen, so a missing key here just skips this
					// step.
					using (OBDELIXRegistry clsid = OBDELIXRegistry.ClassesRoot.OpenKey("CLSID\\" + moduleGuid, true))
					{
						if (clsid.CurrentKey != null)
						{
							clsid.CurrentKey.SetValue(string.Empty, rootObject.ModuleName);
							// The fixed GUID string is stored as the ObjectType value, and only
							// when SetInprocServer finds a loader DLL.
							SetInprocServer(clsid, t, rootObject.ModuleName, "{A3A5C6A6-288F-4eee-8634-2BA9D5A28002}");
						}
					}
					// The Browser Helper Objects entry is named by the module's CLSID under the
					// local machine.
					using (OBDELIXRegistry key = OBDELIXRegistry.LocalMachine.CreateKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\" + moduleGuid))
					{
						if (key.CurrentKey != null)
						{
						}
					}
                }
                else
                {
					// For the current user the CLSID key is only opened. If it does not exist
					// under HKCU Software\Classes, the default value and InprocServer32 are not
					// written.
					using (OBDELIXRegistry clsid = OBDELIXRegistry.CurrentUser.OpenKey("Software\\Classes\\CLSID\\" + moduleGuid, true))
					{
						if (clsid.CurrentKey != null)
						{
							clsid.CurrentKey.SetValue(string.Empty, rootObject.ModuleName);
							SetInprocServer(clsid, t, rootObject.ModuleName, "{A3A5C6A6-288F-4eee-8634-2BA9D5A28002}");
						}
					}
					// The Browser Helper Objects key is created under HKCU instead of HKLM for a
					// per-user registration.
					using (OBDELIXRegistry key = OBDELIXRegistry.CurrentUser.CreateKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\" + moduleGuid))
					{
						if (key.CurrentKey != null)
						{
						}
					}
                }
			}
			catch
			{
			}
			finally
			{
				// The instance is disposed whether or not registration succeeded; any exception
				// before this point is discarded by the empty catch.
				if (rootObject != null)
					rootObject.Dispose();
			}
        }

		/// <summary>
		/// Points the class's InprocServer32 at a loader DLL next to the add-in assembly, when one
		/// is found. key is an already-open CLSID key, and menuValue and objectType go onto that
		/// key.
		/// </summary>
		private static void SetInprocServer(OBDELIXRegistry key, Type t, string menuValue, string objectType)
		{
			// If InprocServer32 does not exist under the CLSID key, CurrentKey is null and nothing
			// is written.
			using (OBDELIXRegistry inprocServer32 = OBDELIXRegistry.OpenSubKey(key, "InprocServer32", true))
			{
				RegistryKey iEKey = inprocServer32.CurrentKey;
				if (iEKey != null)
				{
					bool bLoaderExisted = false;
					string clsIDdirectory = string.Empty;
					// An existing CodeBase value takes precedence over the assembly's own
					// location, so the loader is looked for in the folder that COM was told to
					// load from.
					clsIDdirectory = (string)iEKey.GetValue("CodeBase", string.Empty);
					if (clsIDdirectory == string.Empty)
						clsIDdirectory = t.Assembly.CodeBase;
					clsIDdirectory = clsIDdirectory.Replace("file:///", string.Empty);
					clsIDdirectory = System.IO.Path.GetDirectoryName(clsIDdirectory);
					// current directory
					string path = System.IO.Path.Combine(clsIDdirectory, "adxloader.dll");
					bLoaderExisted = System.IO.File.Exists(path);
					if (!bLoaderExisted)
					{
						// current directory, new name
						path = System.IO.Path.Combine(clsIDdirectory, "adxloader." + t.Assembly.GetName().Name + ".dll");
						bLoaderExisted = System.IO.File.Exists(path);
					}
					if (bLoaderExisted)
					{
                        // The default value of InprocServer32 becomes the loader's full path, so
                        // COM loads the loader DLL instead of the managed runtime directly.
                        iEKey.SetValue(string.Empty, path);
						string publicKeyToken = string.Empty;
						byte[] pkt = t.Assembly.GetName().GetPublicKeyToken();
						if (pkt != null)
						{
							for (int j = 0; j < pkt.GetLength(0); j++)
							{
								// Each token byte becomes two uppercase hex digits, so the bytes
								// 0x0A and 0xFF give "0AFF". An unsigned assembly yields an empty
								// token, and the value then carries only the name.
								publicKeyToken += string.Format("{0:X2}", pkt[j]);
							}
						}
                        if (publicKeyToken != string.Empty)
                        {
                            iEKey.SetValue("Assembly", t.Assembly.GetName().Name + ", PublicKeyToken=" + publicKeyToken);
                        }
                        else
                        {
                            iEKey.SetValue("Assembly", t.Assembly.GetName().Name);
                        }
						inprocServer32.CurrentKey.DeleteSubKey(t.Assembly.GetName().Version.ToString(4), false);
                        // The CLSID default value and ObjectType are written only in the loader
                        // branch; without a loader they are left as they were.
                        key.CurrentKey.SetValue(string.Empty, menuValue);
						key.CurrentKey.SetValue("ObjectType", objectType);
					}
					else
					{
						// Without a loader, the current default value is compared with
						// strMsCorEEFileName using the project's string helper. On a match it is
						// replaced by the same file name combined with the system folder path.
						string valData = (string)iEKey.GetValue(string.Empty, string.Empty);
						if (Globals.CompareOBDELIXStrings(valData, strMsCorEEFileName))
						{
                            iEKey.SetValue(string.Empty, System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.System), strMsCorEEFileName));
						}
					}
				}
			}
		}

        /// <summary>
        /// Writes one Internet Explorer extension entry for a command, including a generated script
        /// file and icon files next to the assembly. Any exception ends this command's registration
        /// silently and keeps the values already written.
        /// </summary>
        private static void RegisterCommandItem(ADXIECommandItem item, Type moduleType, int index, string moduleTypeName, bool admin)
        {
            try
            {
                // A command without a caption gets no registry entry at all.
                if (!string.IsNullOrEmpty(item.Caption))
                {
                    OBDELIXRegistry root = null;
                    string guid = item.CommandGuid;

                    if (admin)
                    {
                        root = OBDELIXRegistry.LocalMachine;
                    }
                    else
                    {
                        root = OBDELIXRegistry.CurrentUser;
                    }

                    // The key is named by the item's CommandGuid, so two commands with the same
                    // GUID overwrite each other's values.
                    using (OBDELIXRegistry key = OBDELIXRegistry.CreateSubKey(root, "SOFTWARE\\Microsoft\\Internet Explorer\\Extensions\\" + guid))
                    {
                        if (key.CurrentKey != null)
                        {
                            key.CurrentKey.SetValue(string.Empty, moduleTypeName);
                            // Button
                            if (item.ShowInToolbar)
                            {
                                key.CurrentKey.SetValue("ButtonText", item.Caption);
                            }
                            // Menu
                            if (item.ShowInMenu != ADXIECommandMenuType.cmtNone)
                            {
                                key.CurrentKey.SetValue("MenuText", item.Caption);
                            }
                            // This fixed CLSID value is written for every command, whatever it
                            // shows in.
                            key.CurrentKey.SetValue("CLSID", "{1FBA04EE-3024-11D2-8F1F-0000F87ABD16}");

                            #region Script
                            string fn = string.Empty;
                            Uri assemblyLocation = new Uri(moduleType.Assembly.CodeBase);
                            string moduleDir = System.IO.Path.GetDirectoryName(assemblyLocation.LocalPath);
                            bool isInterfaced = false;
                            // If the module declares a nested type called IECustomCommands, the
                            // script creates that type; otherwise it uses a type of that name in
                            // the module's namespace.
                            Type mctype = moduleType.GetNestedType("IECustomCommands");
                            if (mctype != null)
                            {
                                isInterfaced = true;
                            }
                            try
                            {
                                // The file name joins the module type name and the item's hash
                                // code, as in My.Addin.Module.12345.js. An existing file with that
                                // name is reused as is, so its embedded index is not rewritten.
                                fn = System.IO.Path.Combine(moduleDir, moduleTypeName + "." + item.GetHashCode() + ".js");
                                if (!System.IO.File.Exists(fn))
                                {
                                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fn, false))
                                    {
                                        sw.WriteLine("<SCRIPT LANGUAGE=\"JavaScript\" defer>");
                                        sw.WriteLine("  var parentwin = external.menuArguments;");
                                        sw.WriteLine("  var menuItemInstance;");
                                        if (isInterfaced)
                                        {
                                            // For a nested type the ProgID uses the '+' form of
                                            // the nested type's full name, such as
                                            // My.Addin.Module+IECustomCommands.
                                            sw.WriteLine("  menuItemInstance = new ActiveXObject(\"" + moduleTypeName + "+IECustomCommands\");");
                                        }
                                        else
                                        {
                                            sw.WriteLine("  menuItemInstance = new ActiveXObject(\"" + moduleType.Namespace + ".IECustomCommands\");");
                                        }
                                        // The command's position in the Commands collection is
                                        // baked into the script, so reordering commands only takes
                                        // effect once the old script file is gone.
                                        sw.WriteLine("  menuItemInstance.ExecuteCommand(parentwin, " + index + ");");
                                        sw.WriteLine("  menuItemInstance.Dispose();");
                                        sw.WriteLine("</SCRIPT>");
                                    }
                                }
                                // Script is set only when the file exists; a failed write is
                                // caught just below, and the command is then left without a Script
                                // value.
                                if (System.IO.File.Exists(fn))
                                {
                                    key.CurrentKey.SetValue("Script", "file://" + fn);
                                }
                            }
                            catch { }
                            #endregion

                            #region a little impossible Internet Explorer registration tricks
                            // Registry values here are the strings Yes and No, not booleans.
                            key.CurrentKey.SetValue("Default Visible", item.DefaultVisible ? "Yes" : "No");
                            if (item.ShowInMenu == ADXIECommandMenuType.cmtShowInHelpMenu)
                            {
                                key.CurrentKey.SetValue("MenuCustomize", "help");
                            }
                            if (!string.IsNullOrEmpty(item.HelpText))
                            {
                                key.CurrentKey.SetValue("MenuStatusBar", item.HelpText);
                            }
                            #endregion

                            #region Icons
                            // The icon folder is the same one computed for the script.
                            string icon = string.Empty;
                            assemblyLocation = new Uri(moduleType.Assembly.CodeBase);
                            moduleDir = System.IO.Path.GetDirectoryName(assemblyLocation.LocalPath);
                            // ActiveIcon
                            if (!string.IsNullOrEmpty(item.ActiveIcon))
                            {
                                string namespaceName = string.Empty;
                                // The icon name is split on dots: all parts but the last, each
                                // with a leading dot, are appended to the module's namespace as
                                // the resource base name, and the last part is the resource name.
                                // For example, "Resources.Icons.Go" in namespace My.Addin looks up
                                // "Go" in My.Addin.Resources.Icons.
                                string[] parts = item.ActiveIcon.Split(('.'));
                                for (int i1 = 0; i1 < parts.Length - 1; i1++)
                                {
                                    namespaceName += "." + parts[i1];
                                }

                                // A name without a dot yields an empty namespace part, so no icon
                                // is written.
                                if (!string.IsNullOrEmpty(namespaceName))
                                {
                                    System.Resources.ResourceManager rm = new System.Resources.ResourceManager(moduleType.Namespace + namespaceName, moduleType.Assembly);
                                    // A missing resource set throws here, outside the inner try,
                                    // and the outer catch then ends this command's registration,
                                    // including the inactive icon.
                                    Object obj = rm.GetObject(parts[parts.Length - 1]);
                                    if (obj is System.Drawing.Icon)
                                    {
                                        System.IO.FileStream is2 = null;
                                        Icon ico = obj as Icon;
                                        try
                                        {
                                            icon = System.IO.Path.Combine(moduleDir, moduleTypeName + "." + item.GetHashCode() + "(Active).ico");
                                            // An existing icon file is kept, and HotIcon still
                                            // points to it; only a missing file is written from
                                            // the resource.
                                            if (!System.IO.File.Exists(icon))
                                            {
                                                is2 = new System.IO.FileStream(icon, System.IO.FileMode.Create);
                                                ico.Save(is2);
                                            }
                                            key.CurrentKey.SetValue("HotIcon", icon);
                                        }
                                        catch
                                        { }
                                        finally
                                        {
                                            // The icon object is disposed in every case, and the
                                            // stream is flushed and closed only when this call
                                            // created it.
                                            ico.Dispose();
                                            if (is2 != null)
                                            {
                                                is2.Flush();
                                                is2.Close();
                                            }
                                        }
                                    }
                                }
                            }

                            // InactiveIcon
                            if (!string.IsNullOrEmpty(item.InactiveIcon))
                            {
                                string namespaceName = string.Empty;
                                // The inactive icon is parsed the same way as the active one but
                                // is saved with an (Inactive) suffix and stored as the Icon value.
                                string[] parts = item.InactiveIcon.Split(('.'));
                                for (int i1 = 0; i1 < parts.Length - 1; i1++)
                                {
                                    namespaceName += "." + parts[i1];
                                }
                                if (!string.IsNullOrEmpty(namespaceName))
                                {
                                    System.Resources.ResourceManager rm = new System.Resources.ResourceManager(moduleType.Namespace + namespaceName, moduleType.Assembly);
                                    Object obj = rm.GetObject(parts[parts.Length - 1]);
                                    if (obj is System.Drawing.Icon)
                                    {
                                        System.IO.FileStream is2 = null;
                                        Icon ico = obj as Icon;
                                        try
                                        {
                                            icon = System.IO.Path.Combine(moduleDir, moduleTypeName + "." + item.GetHashCode() + "(Inactive).ico");
                                            // As with the active icon, a file already present
                                            // under this name is not overwritten.
                                            if (!System.IO.File.Exists(icon))
                                            {
                                                is2 = new System.IO.FileStream(icon, System.IO.FileMode.Create);
                                                ico.Save(is2);
                                            }
                                            key.CurrentKey.SetValue("Icon", icon);
                                        }
                                        catch
                                        { }
                                        finally
                                        {
                                            // Cleanup matches the active-icon case: dispose the
                                            // icon, then flush and close the stream if one was
                                            // opened.
                                            ico.Dispose();
                                            if (is2 != null)
                                            {
                                                is2.Flush();
                                                is2.Close();
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch
            { }
        }
    }
}
