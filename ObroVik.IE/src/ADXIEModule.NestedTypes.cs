/*
 * Nested helpers of ADXIEModule: a native window that turns keyboard and private messages into
 * calls on the module, a COM sink that forwards browser events to optional delegates, registry
 * code that writes and removes the COM class entries for a managed type, and two COM-visible
 * dispatchers that route menu and command clicks to the module registered for the calling thread.
 * Messages reach InternalMessaging.WndProc, which handles them under a lock shared with a
 * thread-pool timer callback; that timer reposts a removal message 50 ms after a request.
 * Registration builds ProgId and CLSID keys under rootKey and then calls
 * CallUserDefinedRegistrationMethod with true; unregistration calls it with false first and then
 * deletes the keys. The dispatchers only act when CurrentInstance holds a module under the current
 * Win32 thread ID.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Security;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace ObroVik.IE
{
	#region ADXIEModule
	
	public partial class ADXIEModule : System.ComponentModel.Component, IObjectWithSite, ADXIEWebBrowserEvents_Event
	{
		internal static nint focusWindow = IntPtr.Zero;
		/// <summary>
		/// Keyed by Win32 thread ID: both dispatchers look up their module with GetCurrentThreadId,
		/// so a module must be stored under its own thread's ID before their calls can reach it.
		/// </summary>
		public static SortedList CurrentInstance = new SortedList();
		/// <summary>
		/// Parent of every ProgId, CLSID and Component Categories key created or deleted below;
		/// UnregisterManagedType also reads rootKey.CurrentKey directly when deleting the ProgId
		/// tree.
		/// </summary>
		private static OBDELIXRegistry rootKey = null;
		private static string rootKeyName = string.Empty;

		/// <summary>
		/// Timer that carries two handle-sized values to OnTimedEventTicker: lpData1 is the window
		/// the message is posted to and lpData2 becomes its lParam.
		/// </summary>
		private class MyTimer : System.Timers.Timer
		{
			public nint lpData1 = IntPtr.Zero;
			public nint lpData2 = IntPtr.Zero;
		}

		#region InternalMessaging

		/// <summary>
		/// Native window whose procedure turns WM_KEYDOWN and private messages above WM_USER into
		/// calls on the owning module, on the thread that created the handle.
		/// </summary>
		internal class InternalMessaging
			: System.Windows.Forms.NativeWindow, IDisposable
		{
			private bool disposed = false;
			private ObroVik.IE.ADXIEModule module;
			/// <summary>
			/// Counts WM_OBDELIX_REMOVE_EVENT_TIMER requests since the last
			/// WM_OBDELIX_RESET_ITERATION_COUNTER; once it passes qtMaxIterations, further requests
			/// no longer arm the timer.
			/// </summary>
			private int qtIterations = 0;
			/// <summary>
			/// One counter per tab request kind (previous, next, activate); each is cleared when a
			/// request arrives with lParam 1 or when it passes qtMaxIterations.
			/// </summary>
			private int prevTabIterations;
			private int nextTabIterations;
			private int activateTabIterations;
			private ADXIEModule.MyTimer tmTicker;
			/// <summary>
			/// Shared limit of 100 for the remove-event counter and all three tab counters.
			/// </summary>
			private int qtMaxIterations = 100;

			public InternalMessaging(string Caption, ObroVik.IE.ADXIEModule module)
			{
				this.module = module;
				CreateParams cp = new CreateParams();
				cp.Caption = Caption;
				// The window only receives messages once CreateHandle has run, and the handle
				// belongs to the thread running this constructor.
				this.CreateHandle(cp);

				this.tmTicker = new ADXIEModule.MyTimer();
				// 50 ms between a WM_OBDELIX_REMOVE_EVENT_TIMER request and the repost. The timer
				// stays off until a request arms it.
				this.tmTicker.Interval = 50;
				this.tmTicker.Enabled = false;
				// Elapsed runs on a thread-pool thread, so OnTimedEventTicker posts a message
				// rather than calling the module directly.
				this.tmTicker.Elapsed += new System.Timers.ElapsedEventHandler(this.OnTimedEventTicker);
			}

			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// The disposed flag makes repeated calls harmless. DestroyHandle is skipped when no
			/// handle was created or it is already gone, and in the finalizer, whose thread does
			/// not own the window.
			/// </summary>
			private void Dispose(bool disposing)
			{
				if (!this.disposed)
				{
					this.disposed = true;
					// Stopping the timer first means no later Elapsed posts a message carrying
					// this window's handle while or after the handle is destroyed.
					this.tmTicker.Enabled = false;
					if (disposing && !Handle.Equals(IntPtr.Zero))
						this.DestroyHandle();
				}
			}

			~InternalMessaging()
			{
				this.Dispose(false);
			}

			/// <summary>
			/// System.Timers.Timer raises Elapsed on a thread-pool thread, not on this window's
			/// thread. Disabling first makes each arming fire once. The message is posted back to
			/// the window stored in lpData1, with this window's handle as wParam and lpData2 as
			/// lParam, both read under the lock the window procedure sets them under.
			/// </summary>
			private void OnTimedEventTicker(object source, System.Timers.ElapsedEventArgs e)
			{
				lock (this)
				{
					this.tmTicker.Enabled = false;
					Win32.PostMessage((source as ADXIEModule.MyTimer).lpData1, (uint)ADXIEMsgWParam.WM_OBDELIX_REMOVE_EVENT_TIMER, this.Handle, (source as ADXIEModule.MyTimer).lpData2);
				}
			}

			/// <summary>
			/// Every message, handled here or not, still reaches base.WndProc through the finally
			/// block, and any exception from module code is swallowed so it never leaves the window
			/// procedure. Only messages strictly greater than WM_USER reach the switch, so WM_USER
			/// itself goes only to the base.
			/// </summary>
			protected override void WndProc(ref Message m)
			{
				try
				{
					if (m.Msg == 0x0100) // WM_KEYDOWN
					{
						// The virtual-key code from wParam is passed on as an int.
						this.module.DoShortcutAction(m.WParam.ToInt32());
					}
					else if (m.Msg > Win32.WM_USER)
					{
						// Same lock as OnTimedEventTicker, so lpData1, lpData2 and the counters
						// are not changed while the timer callback reads them.
						lock (this)
						{
							switch (m.Msg)
							{
								case (int)ADXIEMsgWParam.WM_OBDELIX_LOAD_VIEWS:
									this.module.DoLoadBars();
									break;
								// Chooses the last argument of DoResetTabChangeRequest; wParam is
								// passed through unchanged. lParam 1 passes 1 and clears the
								// counter; otherwise the counter is checked against
								// qtMaxIterations. With no lParam of 1 seen, messages 1 to 100
								// each pass 0, and message 101 makes the counter 101 > 100, so -1
								// is passed and the counter restarts at 0.
								case (int)ADXIEMsgWParam.WM_OBDELIX_RESET_PREV_TAB_CHANGE_REQUEST:
									this.prevTabIterations++;
									int qtIterationsPrev = m.LParam.ToInt32();
									if (qtIterationsPrev == 1)
									{
										this.prevTabIterations = 0;
										this.module.DoResetTabChangeRequest((uint)ADXIEMsgWParam.WM_OBDELIX_RESET_PREV_TAB_CHANGE_REQUEST, m.WParam, qtIterationsPrev);
									}
									else if (this.prevTabIterations > qtMaxIterations)
									{
										this.prevTabIterations = 0;
										this.module.DoResetTabChangeRequest((uint)ADXIEMsgWParam.WM_OBDELIX_RESET_PREV_TAB_CHANGE_REQUEST, m.WParam, -1);
									}
									else
										module.DoResetTabChangeRequest((uint)ADXIEMsgWParam.WM_OBDELIX_RESET_PREV_TAB_CHANGE_REQUEST, m.WParam, 0);
									break;
								// Same rule as the previous-tab case but with its own counter, so
								// next-tab requests do not use up the previous-tab limit.
								case (int)ADXIEMsgWParam.WM_OBDELIX_RESET_NEXT_TAB_CHANGE_REQUEST:
									this.nextTabIterations++;
									int qtIterationsNext = m.LParam.ToInt32();
									if (qtIterationsNext == 1)
									{
										this.nextTabIterations = 0;
										this.module.DoResetTabChangeRequest((uint)ADXIEMsgWParam.WM_OBDELIX_RESET_NEXT_TAB_CHANGE_REQUEST, m.WParam, qtIterationsNext);
									}
									else if (this.nextTabIterations > qtMaxIterations)
									{
										this.nextTabIterations = 0;
										this.module.DoResetTabChangeRequest((uint)ADXIEMsgWParam.WM_OBDELIX_RESET_NEXT_TAB_CHANGE_REQUEST, m.WParam, -1);
									}
									else
										module.DoResetTabChangeRequest((uint)ADXIEMsgWParam.WM_OBDELIX_RESET_NEXT_TAB_CHANGE_REQUEST, m.WParam, 0);
									break;
								// Same rule again with a separate activation counter.
								case (int)ADXIEMsgWParam.WM_OBDELIX_ACTIVATE_TAB_CHANGE_REQUEST:
									this.activateTabIterations++;
									int qtIterationsActivation = m.LParam.ToInt32();
									if (qtIterationsActivation == 1)
									{
										this.activateTabIterations = 0;
										this.module.DoResetTabChangeRequest((uint)ADXIEMsgWParam.WM_OBDELIX_ACTIVATE_TAB_CHANGE_REQUEST, m.WParam, qtIterationsActivation);
									}
									else if (this.activateTabIterations > qtMaxIterations)
									{
										this.activateTabIterations = 0;
										this.module.DoResetTabChangeRequest((uint)ADXIEMsgWParam.WM_OBDELIX_ACTIVATE_TAB_CHANGE_REQUEST, m.WParam, -1);
									}
									else
										module.DoResetTabChangeRequest((uint)ADXIEMsgWParam.WM_OBDELIX_ACTIVATE_TAB_CHANGE_REQUEST, m.WParam, 0);
									break;
								case (int)ADXIEMsgWParam.WM_OBDELIX_REMOVE_EVENT_TIMER:
									// Only the first qtMaxIterations (100) requests arm the timer.
									// After that, requests are dropped until
									// WM_OBDELIX_RESET_ITERATION_COUNTER sets the count back to 0.
									this.qtIterations++;
									if (this.qtIterations <= qtMaxIterations)
									{
										// Each accepted request overwrites both values, so if
										// several arrive before the timer fires, the single post
										// it makes carries the last request's window and lParam.
										this.tmTicker.lpData1 = m.WParam;
										this.tmTicker.lpData2 = m.LParam;
										this.tmTicker.Enabled = true;
									}
									break;
								case (int)ADXIEMsgWParam.WM_OBDELIX_RESET_ITERATION_COUNTER:
									// Lets the next 100 remove-event requests arm the timer again.
									this.qtIterations = 0;
									break;
								case (int)ADXIEMsgWParam.WM_OBDELIX_TAB_MOVED:
									this.module.DoTabMoved();
									break;
								case (int)ADXIEMsgWParam.WM_OBDELIX_TAB_ACTIVATED:
									this.module.DoTabActivated();
									break;
								case (int)ADXIEMsgWParam.WM_OBDELIX_TAB_CREATED:
									this.module.DoTabCreated();
									break;
								case (int)ADXIEMsgWParam.WM_OBDELIX_CONSUME_TAB_CHANGE_EVENT:
									// wParam is narrowed to int and then reinterpreted as uint, so
									// its bit pattern is kept for values that fit in 32 bits.
									this.module.DoTabChange((uint)m.WParam.ToInt32());
									break;
								case (int)ADXIEMsgWParam.WM_OBDELIX_TAB_FIRST:
									this.module.DoTabFirst();
									break;
								case (int)ADXIEMsgWParam.WM_OBDELIX_TAB_LAST:
									this.module.DoTabLast();
									break;
								case (int)ADXIEMsgWParam.WM_OBDELIX_MOUSE_ACTIVATE:
									// Both parameters are passed as int values, unchanged.
									module.DoMouseActivate(m.WParam.ToInt32(), m.LParam.ToInt32());
									break;
								default:
									// Any other private message above WM_USER goes to
									// DoOnSendMessage as the whole Message, still under the lock.
									module.DoOnSendMessage(m);
									break;
							}
						}
					}
				}
				catch
				{
				}
				finally
				{
					base.WndProc(ref m);
				}
			}
		}

		#endregion InternalMessaging
		
		#region ADXIEWebBrowserEvents2_SinkHelper
		/// <summary>
		/// With ClassInterfaceType.None, COM sees only the implemented event interface, not a
		/// generated class interface.
		/// </summary>
		[ClassInterface(ClassInterfaceType.None)]
		internal sealed class ADXIEWebBrowserEvents2_SinkHelper 
			: ADXIEWebBrowserEvents
		{
			/// <summary>
			/// Each delegate field is optional: its event method calls it only when it is not null,
			/// so an unset field makes that event do nothing.
			/// </summary>
			public ADXIEBeforeNavigate2EventHandler_Internal	 m_BeforeNavigate2Delegate = null;
			public ADXIEClientToHostWindowEventHandler_Internal	 m_ClientToHostWindowDelegate = null;
			public ADXIECommandStateChangeEventHandler_Internal	 m_CommandStateChangeDelegate = null;
			public ADXIEDocumentCompleteEventHandler_Internal	 m_DocumentCompleteDelegate = null;
			public ADXIEDownloadBeginEventHandler_Internal	 m_DownloadBeginDelegate = null;
			public ADXIEDownloadCompleteEventHandler_Internal	 m_DownloadCompleteDelegate = null;
			public int				 m_dwCookie;
			public ADXIEFileDownloadEventHandler_Internal	 m_FileDownloadDelegate = null;
			public ADXIENavigateComplete2EventHandler_Internal	 m_NavigateComplete2Delegate = null;
			public ADXIENavigateErrorEventHandler_Internal	 m_NavigateErrorDelegate = null;
			public ADXIENewWindow2EventHandler_Internal	 m_NewWindow2Delegate = null;
			public ADXIENewWindow3EventHandler_Internal	 m_NewWindow3Delegate = null;
			public ADXIEOnFullScreenEventHandler_Internal	 m_OnFullScreenDelegate = null;
			public ADXIEOnMenuBarEventHandler_Internal	 m_OnMenuBarDelegate = null;
			public ADXIEOnQuitEventHandler_Internal	 m_OnQuitDelegate = null;
			public ADXIEOnStatusBarEventHandler_Internal	 m_OnStatusBarDelegate = null;
			public ADXIEOnTheaterModeEventHandler_Internal	 m_OnTheaterModeDelegate = null;
			public ADXIEOnToolBarEventHandler_Internal	 m_OnToolBarDelegate = null;
			public ADXIEOnVisibleEventHandler_Internal	 m_OnVisibleDelegate = null;
			public ADXIEPrintTemplateInstantiationEventHandler_Internal	 m_PrintTemplateInstantiationDelegate = null;
			public ADXIEPrintTemplateTeardownEventHandler_Internal	 m_PrintTemplateTeardownDelegate = null;
			public ADXIEPrivacyImpactedStateChangeEventHandler_Internal	 m_PrivacyImpactedStateChangeDelegate = null;
			public ADXIEProgressChangeEventHandler_Internal	 m_ProgressChangeDelegate = null;
			public ADXIEPropertyChangeEventHandler_Internal	 m_PropertyChangeDelegate = null;
			public ADXIESetSecureLockIconEventHandler_Internal	 m_SetSecureLockIconDelegate = null;
			public ADXIEStatusTextChangeEventHandler_Internal	 m_StatusTextChangeDelegate = null;
			public ADXIETitleChangeEventHandler_Internal	 m_TitleChangeDelegate = null;
			public ADXIEUpdatePageStatusEventHandler_Internal	 m_UpdatePageStatusDelegate = null;
			public ADXIEWindowClosingEventHandler_Internal	 m_WindowClosingDelegate = null;
			public ADXIEWindowSetHeightEventHandler_Internal	 m_WindowSetHeightDelegate = null;
			public ADXIEWindowSetLeftEventHandler_Internal	 m_WindowSetLeftDelegate = null;
			public ADXIEWindowSetResizableEventHandler_Internal	 m_WindowSetResizableDelegate = null;
			public ADXIEWindowSetTopEventHandler_Internal	 m_WindowSetTopDelegate = null;
			public ADXIEWindowSetWidthEventHandler_Internal	 m_WindowSetWidthDelegate = null;
			public ADXIESetPhishingFilterStatusEventHandler_Internal m_SetPhishingFilterStatusDelegate = null;
			public ADXIEWindowStateChangedEventHandler_Internal m_WindowStateChangedDelegate = null;

			internal ADXIEWebBrowserEvents2_SinkHelper()
			{
			}

			/// <summary>
			/// The ref parameters are handed to the delegate as the same refs, so a handler that
			/// sets cancel or rewrites url or headers changes the values the caller of
			/// BeforeNavigate2 sees.
			/// </summary>
			public void BeforeNavigate2(object pDisp, ref object url, ref object flags, ref object targetFrameName, ref object postData, ref object headers, ref bool cancel)
			{
				if (m_BeforeNavigate2Delegate != null)
				{
					m_BeforeNavigate2Delegate(pDisp, ref url, ref flags, ref targetFrameName, ref postData, ref headers, ref cancel);
				}
			}

			public void ClientToHostWindow(ref int cx, ref int cy)
			{
				if (m_ClientToHostWindowDelegate != null)
				{
					m_ClientToHostWindowDelegate(ref cx, ref cy);
				}
			}

			public void CommandStateChange(int command, bool enable)
			{
				if (m_CommandStateChangeDelegate != null)
				{
					m_CommandStateChangeDelegate(command, enable);
				}
			}

			public void DocumentComplete(object pDisp, ref object url)
			{
				if (m_DocumentCompleteDelegate != null)
				{
					m_DocumentCompleteDelegate(pDisp, ref url);
				}
			}

			public void DownloadBegin()
			{
				if (m_DownloadBeginDelegate != null)
				{
					m_DownloadBeginDelegate();
				}
			}

			public void DownloadComplete()
			{
				if (m_DownloadCompleteDelegate != null)
				{
					m_DownloadCompleteDelegate();
				}
			}

			/// <summary>
			/// A handler can set cancel through the ref; it stays as received when no delegate is
			/// set.
			/// </summary>
			public void FileDownload(bool activeDocument, ref bool cancel)
			{
				if (m_FileDownloadDelegate != null)
				{
					m_FileDownloadDelegate(activeDocument, ref cancel);
				}
			}

			public void NavigateComplete2(object pDisp, ref object url)
			{
				if (m_NavigateComplete2Delegate != null)
				{
					m_NavigateComplete2Delegate(pDisp, ref url);
				}
			}

			public void NavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
			{
				if (m_NavigateErrorDelegate != null)
				{
					m_NavigateErrorDelegate(pDisp, ref url, ref frame, ref statusCode, ref cancel);
				}
			}

			/// <summary>
			/// ppDisp and cancel are passed by ref, so a handler can supply a different object or
			/// cancel the new window.
			/// </summary>
			public void NewWindow2(ref object ppDisp, ref bool cancel)
			{
				if (m_NewWindow2Delegate != null)
				{
					m_NewWindow2Delegate(ref ppDisp, ref cancel);
				}
			}

			/// <summary>
			/// Same as NewWindow2, plus the flags and the two URL strings passed by value.
			/// </summary>
			public void NewWindow3(ref object ppDisp, ref bool cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
			{
				if (m_NewWindow3Delegate != null)
				{
					m_NewWindow3Delegate(ref ppDisp, ref cancel, dwFlags, bstrUrlContext, bstrUrl);
				}
			}

			public void OnFullScreen(bool fullScreen)
			{
				if (m_OnFullScreenDelegate != null)
				{
					m_OnFullScreenDelegate(fullScreen);
				}
			}

			public void OnMenuBar(bool menuBar)
			{
				if (m_OnMenuBarDelegate != null)
				{
					m_OnMenuBarDelegate(menuBar);
				}
			}

			public void OnQuit()
			{
				if (m_OnQuitDelegate != null)
				{
					m_OnQuitDelegate();
				}
			}

			public void OnStatusBar(bool statusBar)
			{
				if (m_OnStatusBarDelegate != null)
				{
					m_OnStatusBarDelegate(statusBar);
				}
			}

			public void OnTheaterMode(bool theaterMode)
			{
				if (m_OnTheaterModeDelegate != null)
				{
					m_OnTheaterModeDelegate(theaterMode);
				}
			}

			public void OnToolBar(bool toolBar)
			{
				if (m_OnToolBarDelegate != null)
				{
					m_OnToolBarDelegate(toolBar);
				}
			}

			public void OnVisible(bool visible)
			{
				if (m_OnVisibleDelegate != null)
				{
					m_OnVisibleDelegate(visible);
				}
			}

			public void PrintTemplateInstantiation(object pDisp)
			{
				if (m_PrintTemplateInstantiationDelegate != null)
				{
					m_PrintTemplateInstantiationDelegate(pDisp);
				}
			}

			public void PrintTemplateTeardown(object pDisp)
			{
				if (m_PrintTemplateTeardownDelegate != null)
				{
					m_PrintTemplateTeardownDelegate(pDisp);
				}
			}

			public void PrivacyImpactedStateChange(bool bImpacted)
			{
				if (m_PrivacyImpactedStateChangeDelegate != null)
				{
					m_PrivacyImpactedStateChangeDelegate(bImpacted);
				}
			}

			public void ProgressChange(int progress, int progressMax)
			{
				if (m_ProgressChangeDelegate != null)
				{
					m_ProgressChangeDelegate(progress, progressMax);
				}
			}

			public void PropertyChange(string szProperty)
			{
				if (m_PropertyChangeDelegate != null)
				{
					m_PropertyChangeDelegate(szProperty);
				}
			}

			public void SetSecureLockIcon(int secureLockIcon)
			{
				if (m_SetSecureLockIconDelegate != null)
				{
					m_SetSecureLockIconDelegate(secureLockIcon);
				}
			}

			public void StatusTextChange(string text)
			{
				if (m_StatusTextChangeDelegate != null)
				{
					m_StatusTextChangeDelegate(text);
				}
			}

			public void TitleChange(string text)
			{
				if (m_TitleChangeDelegate != null)
				{
					m_TitleChangeDelegate(text);
				}
			}

			public void UpdatePageStatus(object pDisp, ref object nPage, ref object fDone)
			{
				if (m_UpdatePageStatusDelegate != null)
				{
					m_UpdatePageStatusDelegate(pDisp, ref nPage, ref fDone);
				}
			}

			/// <summary>
			/// cancel is passed by ref, so a handler can keep the window open by setting it.
			/// </summary>
			public void WindowClosing(bool isChildWindow, ref bool cancel)
			{
				if (m_WindowClosingDelegate != null)
				{
					m_WindowClosingDelegate(isChildWindow, ref cancel);
				}
			}

			public void WindowSetHeight(int height)
			{
				if (m_WindowSetHeightDelegate != null)
				{
					m_WindowSetHeightDelegate(height);
				}
			}

			public void WindowSetLeft(int left)
			{
				if (m_WindowSetLeftDelegate != null)
				{
					m_WindowSetLeftDelegate(left);
				}
			}

			public void WindowSetResizable(bool resizable)
			{
				if (m_WindowSetResizableDelegate != null)
				{
					m_WindowSetResizableDelegate(resizable);
				}
			}

			public void WindowSetTop(int top)
			{
				if (m_WindowSetTopDelegate != null)
				{
					m_WindowSetTopDelegate(top);
				}
			}

			public void WindowSetWidth(int width)
			{
				if (m_WindowSetWidthDelegate != null)
				{
					m_WindowSetWidthDelegate(width);
				}
			}

            public void SetPhishingFilterStatus(int phishingFilterStatus)
            {
                if (this.m_SetPhishingFilterStatusDelegate != null)
                {
                    this.m_SetPhishingFilterStatusDelegate(phishingFilterStatus);
                }
            }

            /// <summary>
            /// Both flag words are forwarded unchanged; the handler decides which bits of the first
            /// are meaningful by the mask.
            /// </summary>
            public void WindowStateChanged(uint dwWindowStateFlags, uint dwValidFlagsMask)
            {
                if (this.m_WindowStateChangedDelegate != null)
                {
                    this.m_WindowStateChangedDelegate(dwWindowStateFlags, dwValidFlagsMask);
                }
            }
        }
		#endregion

		/// <summary>
		/// Marshal.GenerateProgIdForType returns the ProgIdAttribute value when present, else the
		/// type's full name; callers treat an empty result as "no ProgId" and skip the ProgId keys.
		/// </summary>
		private string GetProgIdForType(Type type)
		{
			return Marshal.GenerateProgIdForType(type);
		}

		/// <summary>
		/// Collects the assembly's full name, version, runtime version and code base, writes the
		/// COM keys, then calls the user registration method with true; returns true whenever no
		/// exception is thrown.
		/// </summary>
		bool RegisterType(Assembly assembly, Type t)
		{
			// Assembly information is in the 'InprocServer key' section
			string strAsmName = assembly.FullName;
            string strAsmVerName = assembly.GetName().Version.ToString();
            string strRuntimeVersion = assembly.ImageRuntimeVersion;
			string strAsmCodeBase = assembly.CodeBase;

			// This method builds the COM specific registry values
			RegisterManagedType(t, strAsmName, strAsmVerName, strAsmCodeBase, strRuntimeVersion);

			CallUserDefinedRegistrationMethod(t, true);
			return true;
		}

		/// <summary>
		/// Creates Component Categories\&lt;managed category GUID&gt; under rootKey and writes its
		/// "0" value; RegisterManagedType calls it for each registered type, so the value is
		/// rewritten each time.
		/// </summary>
		private void EnsureManagedCategoryExists()
		{
			// Inside section 'HKCR\Component Categories'
			using (OBDELIXRegistry hrk = OBDELIXRegistry.CreateSubKey(rootKey, ADXIEModule.strComponentCategorySubKey))
			{
				// CurrentKey is null when a key could not be created; each level checks it before
				// going deeper, so a failure quietly skips the rest.
				if (hrk.CurrentKey != null)
				{
					// Inside section 'HKCR\Component Categories\{62C8FE65-4EBB-45e7-B440-6E39B2CDBF29}'
					using (OBDELIXRegistry hrk2 = OBDELIXRegistry.CreateSubKey(hrk, ADXIEModule.strManagedCategoryGuid))
					{
						if (hrk2.CurrentKey != null)
						{
							// This subkey supplies a 'localized' description for this category. 
							// The value is a string that is all ASCII characters
							// Set the value with a culture invariant call to the default locale
							hrk2.CurrentKey.SetValue("0", ADXIEModule.strManagedCategoryDescription);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes HKCR-style entries under rootKey: ProgId\(default) and ProgId\CLSID, then
		/// CLSID\{clsid} with InprocServer32, an optional version subkey, ProgId and Implemented
		/// Categories. Each nested key is written only if its parent was created.
		/// </summary>
		private void RegisterManagedType(Type type, string strAsmName, string strAsmVersion, string strAsmCodeBase, string strRuntimeVersion)
		{
			// Specify class name and CLSID
			string strFullName = type.FullName ?? "";
			Guid clsId = Marshal.GenerateGuidForType(type);
			// Braced, upper-case form used for the key name, e.g. a Guid printing as
			// 0a1b2c3d-0000-0000-0000-00000000abcd becomes {0A1B2C3D-0000-0000-0000-00000000ABCD};
			// the invariant culture keeps letter casing independent of the current locale.
			string strClsId = "{" + clsId.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture) + "}";

			//             ..CLSID\{clsid}
			//             (default) = value (name of coclass)
			//             ..CLSID\{clsid}\ProgId
			//             (default) = value (progid)

			// Create ProgId Key
			string strProgId = GetProgIdForType(type);
			// An empty ProgId skips this key and the CLSID\{clsid}\ProgId key further down.
			if (strProgId != string.Empty)
			{
				// Inside 'HKCR' section...
				using (OBDELIXRegistry registryKeyProgId = OBDELIXRegistry.CreateSubKey(rootKey, strProgId))
				{
					if (registryKeyProgId.CurrentKey != null)
					{
						// An empty value name sets the key's default value.
						registryKeyProgId.CurrentKey.SetValue("", strFullName);

						// Inside 'HKCR\ProgId' section...
						using (OBDELIXRegistry registryKeyClsId = OBDELIXRegistry.CreateSubKey(registryKeyProgId, "CLSID"))
						{
							if (registryKeyClsId.CurrentKey != null)
							{
								registryKeyClsId.CurrentKey.SetValue("", strClsId);
							}
						}
					}
				}
			}

			//             ..CLSID\{clsid}\InprocServer32
			//             (default) = value (systemdir\mscoree.dll)
			//             ThreadingModel = Both
			//             Class = value (name of class)
			//             Assembly = value (fullname of class module)
			//             RuntimeVersion = value (Assembly Runtime Version)
			//             ..CLSID\{clsid}\InprocServer32\<version>
			//             Class = value (name of class)
			//             Assembly = value (fullname of class module)
			//             RuntimeVersion = value (Assembly Runtime Version)
			//             ..CLSID\{clsid}\ProgId
			//             (default) = value (progid)

			// Inside 'HKCR' section...
			using (OBDELIXRegistry registryKeyClsId = OBDELIXRegistry.CreateSubKey(rootKey, "CLSID"))
			{
				if (registryKeyClsId.CurrentKey != null)
				{
					// Create section ..CLSID\{clsid}
					using (OBDELIXRegistry clsidKey = OBDELIXRegistry.CreateSubKey(registryKeyClsId, strClsId))
					{
						if (clsidKey.CurrentKey != null)
						{
							// Set the default value of the key
							clsidKey.CurrentKey.SetValue("", strFullName);

							// Create section ..CLSID\{clsid}\InprocServer32
							using (OBDELIXRegistry registryKeyInproc = OBDELIXRegistry.CreateSubKey(clsidKey, "InprocServer32"))
							{
								if (registryKeyInproc.CurrentKey != null)
								{
									// In all CLR-based Component Object Model (COM) objects, the InprocServer32 subkey references mscoree.dll.
									// The default value for this key is the full path to the system directory\mscoree.dll
									// The value for the ThreadingModel named value provides the apartment threading model for the CCW. 
									registryKeyInproc.CurrentKey.SetValue("", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), ADXIEModule.strMsCorEEFileName));
									registryKeyInproc.CurrentKey.SetValue("ThreadingModel", ADXIEModule.strManagedTypeThreadingModel);
									registryKeyInproc.CurrentKey.SetValue("Class", type.FullName);
									registryKeyInproc.CurrentKey.SetValue("Assembly", strAsmName);
									registryKeyInproc.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);
									// The CodeBase value is written only when the assembly reports
									// a non-null code base, here and in the version subkey.
									if (strAsmCodeBase != null)
									{
										registryKeyInproc.CurrentKey.SetValue("CodeBase", strAsmCodeBase);
									}

									if (this.createVersionKey)
									{
										// Create section ..CLSID\{clsid}\InprocServer32\<version>
										using (OBDELIXRegistry registryKeyVersion = OBDELIXRegistry.CreateSubKey(registryKeyInproc, strAsmVersion))
										{
											if (registryKeyVersion.CurrentKey != null)
											{
												registryKeyVersion.CurrentKey.SetValue("Class", type.FullName);
												registryKeyVersion.CurrentKey.SetValue("Assembly", strAsmName);
												registryKeyVersion.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);
												if (strAsmCodeBase != null)
												{
													registryKeyVersion.CurrentKey.SetValue("CodeBase", strAsmCodeBase);
												}
											}
										}
									}

									// Create section ..CLSID\{clsid}\ProgId
									if (strProgId != string.Empty)
									{
										using (OBDELIXRegistry registryKeyProgId = OBDELIXRegistry.CreateSubKey(clsidKey, "ProgId"))
										{
											if (registryKeyProgId.CurrentKey != null)
											{
												registryKeyProgId.CurrentKey.SetValue("", strProgId);
											}
										}
									}

									// Create section ..CLSID\{clsid}\Implemented Categories\{62C8FE65-4EBB-45e7-B440-6E39B2CDBF29}
									using (OBDELIXRegistry registryKeyCategories = OBDELIXRegistry.CreateSubKey(clsidKey, "Implemented Categories"))
									{
										if (registryKeyCategories.CurrentKey != null)
										{
											using (OBDELIXRegistry registryKeyImplCategories = OBDELIXRegistry.CreateSubKey(registryKeyCategories, ADXIEModule.strManagedCategoryGuid))
											{
												if (registryKeyImplCategories.CurrentKey != null)
												{
													// ensures that 'HKCR\Component Categories\{62C8FE65-4EBB-45e7-B440-6E39B2CDBF29}' exists
													this.EnsureManagedCategoryExists();
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reverse order of RegisterType: the user method runs with false while the keys still
		/// exist, then the keys are deleted. Always returns true.
		/// </summary>
		public bool UnregisterType(Assembly assembly, Type t)
		{
			string strAsmVersion = assembly.GetName().Version.ToString();

			CallUserDefinedRegistrationMethod(t, false);

			UnregisterManagedType(t, strAsmVersion);

			return true;
		}

		/// <summary>
		/// Deletes the CLSID\{clsid} tree, then the ProgId tree. blnUnregistered starts true and is
		/// never changed, so both returns give true, and failed deletions are swallowed.
		/// </summary>
		private bool UnregisterManagedType(Type type, string strAsmVersion)
		{
			bool blnUnregistered = true;
			Guid clsId = Marshal.GenerateGuidForType(type);
			string strClsId = "{" + clsId.ToString().ToUpper() + "}";

			// Delete the CLSID\{clsid} subkey
			string strProgId = this.GetProgIdForType(type);
			// Opened writable because the subkey tree is deleted through this parent key.
			using (OBDELIXRegistry registryKeyClsId = OBDELIXRegistry.OpenSubKey(rootKey, "CLSID", true))
			{
				if (registryKeyClsId.CurrentKey != null)
				{
					using (OBDELIXRegistry registryKeyGuid = OBDELIXRegistry.OpenSubKey(registryKeyClsId, strClsId, true))
					{
						if (registryKeyGuid.CurrentKey != null)
						{
							try
							{
								// Deleted through the parent; registryKeyGuid is only used to
								// check that the key exists.
								registryKeyClsId.CurrentKey.DeleteSubKeyTree(strClsId);
							}
							catch
							{
							}
						}
					}
				}

				// Delete the ProgID subkey
				if (strProgId != string.Empty)
				{
					// Opened read-only just to test existence and disposed before the deletion
					// below; when the ProgId key is missing the method returns early.
					using (OBDELIXRegistry registryKeyProgId = OBDELIXRegistry.OpenSubKey(rootKey, strProgId, false))
					{
						if (registryKeyProgId.CurrentKey == null)
						{
							return blnUnregistered;
						}
					}

					try
					{
						// The ProgId tree lives directly under rootKey, so it is deleted through
						// rootKey's own key, which is checked for null first.
						if (rootKey.CurrentKey != null)
							rootKey.CurrentKey.DeleteSubKeyTree(strProgId);
					}
					catch
					{
					}
				}
			}

			return blnUnregistered;
		}
		
		#region ADXIEContextMenuCommandDispatcher
		
		/// <summary>
		/// The fixed Guid attribute gives this class a stable CLSID, which t.GUID returns in its
		/// registration functions.
		/// </summary>
		[ComVisible(true),
		DesignTimeVisible(false),
		ToolboxItem(false),
		Guid("F3370091-6392-4710-8D35-16D5EEFA63BB")]
		public class ADXIEContextMenuCommandDispatcher : System.ComponentModel.Component
		{
			private bool disposed = false;

			public ADXIEContextMenuCommandDispatcher(System.ComponentModel.IContainer container)
			{
				InitializeComponent();
			}
			public ADXIEContextMenuCommandDispatcher() 
			{
				InitializeComponent();
			}

			/// <summary>
			/// The flag keeps the suppress call to the first explicit dispose; base.Dispose runs on
			/// every call.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				if (disposing && !this.disposed)
				{
					this.disposed = true;
					GC.SuppressFinalize(this);
				}
				base.Dispose( disposing );
			}

			private void InitializeComponent()
			{
			}

			/// <summary>
			/// Shows an error dialog whose title carries the sender's full type name and whose
			/// details come from the exception.
			/// </summary>
			internal void DoError(object sender, Exception e)
			{
				string strMess = "An error occured in the code of ObroVik library. See 'Details' section to get more detailed information about the error.";
				OBDELIXExceptionManager.ShowDialog(string.Format("{0} error: the Browser extension has fired an exception. ", sender.GetType().FullName),
					strMess, e, MessageBoxButtons.OK, MessageBoxIcon.Error, OBDELIXExceptionManager.UserErrorDefaultButton.Default);
			}

			/// <summary>
			/// Finds the module stored for the calling thread, checks index against
			/// ContextMenu.Count, reads the window's "document" property by late binding and clicks
			/// that item with it. Nothing happens when no module is stored for this thread or index
			/// is out of range, e.g. index 3 with 3 items. Any exception, such as a window without
			/// a document property, goes to DoError.
			/// </summary>
			public void ExecuteMenuItem(object htmlWindow, int index)
			{
				try
				{
					int threadId = Win32.GetCurrentThreadId();
					if (ObroVik.IE.ADXIEModule.CurrentInstance != null && ObroVik.IE.ADXIEModule.CurrentInstance.ContainsKey(threadId))
					{
						// The as cast gives null for an entry that is not an ADXIEModule; the
						// Count access then throws and the error reaches DoError.
						ADXIEModule module = ObroVik.IE.ADXIEModule.CurrentInstance[threadId] as ADXIEModule;
						if (index >= 0 && index < module.ContextMenu.Count)
						{
							object htmlDocument = htmlWindow.GetType().InvokeMember("document", System.Reflection.BindingFlags.GetProperty, null, htmlWindow, null);
							ADXIEContextMenuCommandItem menu = (ADXIEContextMenuCommandItem)module.ContextMenu[index];
							menu.DoClick(htmlDocument);
						}
					}
				}
				catch (Exception ex)
				{
					this.DoError(this, ex);
				}
			}

			/// <summary>
			/// Called during COM registration of the type. "B" formats the GUID in braces, e.g.
			/// {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}. Any exception is swallowed, so registration
			/// carries on.
			/// </summary>
			[ComRegisterFunction]
			public static void RegisterIEContextMenuCommand(Type t)
			{
				bool native = false;
				string guid = t.GUID.ToString("B");
				try
				{
					using (OBDELIXRegistry registry = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + guid, false))
					{
						if (registry.CurrentKey != null)
							native = true;
					}
					
					// If CLSID\{guid} already exists under HKEY_CLASSES_ROOT it is written there;
					// otherwise the per-user key under Software\Classes\CLSID is used.
					if (native)
					{
						using (OBDELIXRegistry registry = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + guid, true))
						{
							// Both branches pass the same type, full name and fixed GUID string to
							// SetInprocServer; only the parent key differs.
							if (registry.CurrentKey != null)
								ADXIEModule.SetInprocServer(registry, t, t.FullName, "{184A2114-0FCB-4080-852C-F9C72581CBEA}");
						}
					}
					else
					{
						using (OBDELIXRegistry registry = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\" + guid, true))
						{
							if (registry.CurrentKey != null)
								ADXIEModule.SetInprocServer(registry, t, t.FullName, "{184A2114-0FCB-4080-852C-F9C72581CBEA}");
						}
					}
				}
				catch {}
			}

			/// <summary>
			/// Picks the key by the same rule as registration and removes only its "ObjectType"
			/// value; the CLSID key itself is left in place. Exceptions are swallowed.
			/// </summary>
			[ComUnregisterFunction]
			public static void UnregisterIEContextMenuCommand(Type t)
			{
				bool native = false;
				string guid = t.GUID.ToString("B");
				try
				{
					using (OBDELIXRegistry registry = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + guid, false))
					{
						if (registry.CurrentKey != null)
							native = true;
					}
					
					if (native)
					{
						using (OBDELIXRegistry registry = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + guid, true))
						{
							if (registry.CurrentKey != null)
								registry.CurrentKey.DeleteValue("ObjectType", false);
						}
					}
					else
					{
						using (OBDELIXRegistry registry = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\" + guid, true))
						{
							if (registry.CurrentKey != null)
								registry.CurrentKey.DeleteValue("ObjectType", false);
						}
					}
				}
				catch {}
			}
		}
		#endregion
	
		#region ADXIECommandDispatcher
		[ComVisible(true),
		DesignTimeVisible(false),
		ToolboxItem(false),
		Guid("2374AB4C-B356-4380-9328-C575EA3B3700")]
		public partial class ADXIECommandDispatcher : System.ComponentModel.Component
		{
			/// <summary>
			/// Guards Dispose so the suppress call runs once.
			/// </summary>
			private bool disposed;

			public ADXIECommandDispatcher(System.ComponentModel.IContainer container)
			{
				InitializeComponent();
			}
			public ADXIECommandDispatcher() 
			{
				InitializeComponent();
			}

			/// <summary>
			/// Same disposal pattern as ADXIEContextMenuCommandDispatcher: base.Dispose runs on
			/// every call.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				if (disposing && !this.disposed)
				{
					this.disposed = true;
					GC.SuppressFinalize(this);
				}
				base.Dispose( disposing );
			}

			private void InitializeComponent()
			{
			}

			/// <summary>
			/// Same dialog as the context-menu dispatcher, titled with the sender's full type name.
			/// </summary>
			internal void DoError(object sender, Exception e)
			{
				string strMess = "An error occured in the code of ObroVik library. See 'Details' section to get more detailed information about the error.";
				OBDELIXExceptionManager.ShowDialog(string.Format("{0} error: the Browser extension has fired an exception. ", sender.GetType().FullName),
					strMess, e, MessageBoxButtons.OK, MessageBoxIcon.Error, OBDELIXExceptionManager.UserErrorDefaultButton.Default);
			}

			/// <summary>
			/// Same path as ExecuteMenuItem but over module.Commands: thread lookup, index check
			/// against Commands.Count, late-bound "document" read, then DoClick; any exception goes
			/// to DoError.
			/// </summary>
			public void ExecuteCommand(object htmlWindow, int index)
			{
				try
				{
					int threadId = Win32.GetCurrentThreadId();
					if (ObroVik.IE.ADXIEModule.CurrentInstance != null && ObroVik.IE.ADXIEModule.CurrentInstance.ContainsKey(threadId))
					{
						// A non-ADXIEModule entry leaves module null, and the Count access then
						// throws into DoError.
						ADXIEModule module = ObroVik.IE.ADXIEModule.CurrentInstance[threadId] as ADXIEModule;
						if (index >= 0 && index < module.Commands.Count)
						{
							object htmlDocument = htmlWindow.GetType().InvokeMember("document", System.Reflection.BindingFlags.GetProperty, null, htmlWindow, null);
							ADXIECommandItem	command = (ADXIECommandItem)module.Commands[index];
							command.DoClick(htmlDocument);
						}
					}
				}
				catch (Exception ex)
				{
					this.DoError(this, ex);
				}
			}

			/// <summary>
			/// Same rule as the context-menu dispatcher: write to HKEY_CLASSES_ROOT\CLSID\{guid}
			/// when it exists, otherwise to the per-user classes key, swallowing any exception.
			/// </summary>
			[ComRegisterFunction]
			public static void RegisterIECommand(Type t)
			{
				bool native = false;
				string guid = t.GUID.ToString("B");
				try
				{
					using (OBDELIXRegistry registry = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + guid, false))
					{
						if (registry.CurrentKey != null)
							native = true;
					}
					
					// native is true only if the read-only open above found the key; it is then
					// reopened writable.
					if (native)
					{
						using (OBDELIXRegistry registry = OBDELIXRegistry.ClassesRoot.OpenKey(@"CLSID\" + guid, true))
						{
							if (registry.CurrentKey != null)
								ADXIEModule.SetInprocServer(registry, t, t.FullName, "{184A2114-0FCB-4080-852C-F9C72581CBEA}");
						}
					}
					else
					{
						using (OBDELIXRegistry registry = OBDELIXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\" + guid, true))
						{
							if (registry.CurrentKey != null)
								ADXIEModule.SetInprocServer(registry, t, t.FullName, "{184A2114-0FCB-4080-852C-F9C72581CBEA}");
						}
					}
				}
				catch {}
			}
		}
		#endregion	
	}
	
	#endregion ADXIEModule
}
