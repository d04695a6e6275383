/*
 * Hooks the window messages of a browser frame's main thread so that tab-related requests can be
 * carried out on that thread through accessibility calls. ConnectToMainWindow finds the tab band
 * and its DirectUIHWND child, installs a thread hook, and sends itself a connect message; the hook
 * receives it on the frame's thread and replaces the window procedures there. Later requests
 * arrive as private messages whose lParam points to a block that starts with an AppDomain id. Each
 * handler acts only when that id equals its own, then posts a reply or forwards the message. Each
 * Disconnect method frees one delegate handle, and when none remain the instance removes itself
 * from CurrentInstance and disposes.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;

namespace ObroVik.IE
{
	/// <summary>
	///   Contains the functionality needed to hook the main threads' window procedures.
	/// </summary>
	internal class MainThreadWindows : IDisposable
	{
		/// <summary>
		///   Class creates a timer that will notify us after a specified amount of time.
		/// </summary>
		public class MyTimer : System.Timers.Timer {}

		/// <summary>
		/// Keyed by the frame handle as an int (see the Disconnect methods); the same object is the
		/// lock taken by every handler, so handler bodies for all instances run one at a time.
		/// </summary>
		public static readonly SortedList CurrentInstance = new SortedList();

		/// <summary>
		/// Standard Win32 values: the hook type, the window-procedure slot for SetWindowLong, the
		/// client object id, and the page-tab and push-button accessible roles.
		/// </summary>
		private const int WH_CALLWNDPROCRET = 12;
		private const int GWL_WNDPROC = -4;
		private const int OBJID_CLIENT = -4;
		private const int ROLE_SYSTEM_PAGETAB = 37;
		private const int ROLE_SYSTEM_PUSHBUTTON = 43;

		private const uint WM_MOUSEACTIVATE = 0x21;
		private const uint WM_NCDESTROY = 0x82;
		private const uint WM_LBUTTONDOWN = 0x201;
		private const uint WM_RBUTTONDOWN = 0x204;
		private const uint WM_PARENTNOTIFY = 0x210;

		/// <summary>
		/// Private message identifiers above WM_USER (0x400). Reply posts reuse the request's
		/// identifier, so whoever receives a reply tells it apart by this value.
		/// </summary>
		private const uint WM_CLICKTAB = 11783;
		private const uint WM_FINDQUICKTABS = 11785;
		private const uint WM_EXECUTEQUICKTABS = 11786;
		private const uint WM_CLICKACTIVETAB = 11787;
		private const uint WM_FINDACTIVETAB = 11788;
		private const uint WM_LOCATETABNAMER = 11789;
		private const uint WM_LOCATETABNAME = 11790;
		private const uint WM_REFRESHQUICKTABS = 11792;
		private const uint WM_MAINWNDCLICK = 11796;
		private const uint WM_CONNECTPARENTTABBAND2 = 11797;
		private const uint WM_CONNECTPARENTTABBAND = 11798;
		private const uint WM_PRESSCTRLT = 18209;
		private const uint WM_PRESSCTRLS = 18212;
		private const uint WM_PRESSCTRLSSHIFT = 18213;

		/// <summary>
		///   True if the Dispose method is called
		/// </summary>
		private bool disposed;

		/// <summary>
		/// Filled in by ConnectToMainWindow and the quick tabs search; IntPtr.Zero means the window
		/// has not been found yet, and several handlers test for that.
		/// </summary>
		public IntPtr hwndParent = IntPtr.Zero;
		public IntPtr hwndTabBand = IntPtr.Zero;
		public IntPtr hwndIEFrame = IntPtr.Zero;
		public IntPtr hwndQuickTabs = IntPtr.Zero;
		/// <summary>
		/// Set only once the windows needed for the chosen mode were found; until then every call
		/// to ConnectToMainWindow repeats the full setup.
		/// </summary>
		public bool connected;
		/// <summary>
		/// Previous window procedures returned by SetWindowLong; the subclass procedures forward
		/// every message to them and put them back on WM_NCDESTROY.
		/// </summary>
		public IntPtr oldParentWndProc = IntPtr.Zero;
		public IntPtr oldTabBandWndProc = IntPtr.Zero;
		/// <summary>
		/// Delegates whose function pointers are installed as window procedures; the matching
		/// GCHandles keep them alive while native code can call them.
		/// </summary>
		public Win32.WndProc newParentWndProc;
		public Win32.WndProc newTabBandWndProc;
		/// <summary>
		/// Accessible object of the quick tabs push button, found by ExecuteQuickTabsButton or
		/// FindQuickTabsButton and pressed again once the view is found.
		/// </summary>
		public Accessibility.IAccessible accQTabs;
		/// <summary>
		/// Drives the retry loop of WM_EXECUTEQUICKTABS; it is enabled only by that handler and
		/// disables itself on each tick.
		/// </summary>
		public MyTimer timer;
		/// <summary>
		/// Counts retries of the quick tabs search. With a maximum of 100 and the 50 ms timer, the
		/// search gives up after about 100 retries, roughly five seconds plus message time.
		/// </summary>
		public int qtIterations = 0;
		public int qtMaxIterations = 100;
		/// <summary>
		/// Id of the AppDomain that connected; messages whose block carries another id are passed
		/// on untouched.
		/// </summary>
		private int domainID;
		private Win32.CallWndRetHookProc wndProc;
		private int currentWndHook;
		private int mainThreadId;
		/// <summary>
		/// Eight-byte unmanaged block passed as lParam: offset 0 holds domainID and offset 4 the
		/// nativeHandle that handlers read as the reply window.
		/// </summary>
		public IntPtr lpSubClassID = IntPtr.Zero;
		/// <summary>
		/// GetFunctionPointerForDelegate does not keep a delegate alive, so these handles pin it
		/// against collection until the subclass is removed.
		/// </summary>
		private GCHandle newParentWndProcHandle;
		private GCHandle newTabBandWndProcHandle;

		public MainThreadWindows()
		{
			// Allocated here and freed only in Dispose, so the block lives as long as the
			// instance.
			lpSubClassID = Marshal.AllocHGlobal(8);
			timer = new MyTimer();
			// A 50 ms interval sets the delay between quick tabs retries; the timer stays off
			// until a search needs it.
			timer.Interval = 50;
			timer.Enabled = false;
			timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
		}
		~MainThreadWindows()
		{
			// Finalizer path: it frees the unmanaged block but leaves the timer alone.
			Dispose(false);
		}

		/// <summary>
		///   Releases all resources used
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		///   Overrides the default Dispose method.
		/// </summary>
		/// <param name="disposing">
		///   Whether the object is being disposed
		/// </param>
		private void Dispose(bool disposing)
		{
			// The flag makes a second Dispose a no-op, so the block is never freed twice.
			if(!(disposed))
			{
				disposed = true; 
				// The timer is touched only on an explicit Dispose, since during finalization
				// other managed objects may already have been finalized.
				if(disposing)
					timer.Enabled = false;
				// The block is freed on both the explicit and the finalizer path.
				Marshal.FreeHGlobal(lpSubClassID);
			}
		}
		
		/// <summary>
		///   Disconnect the hook for the ParentWndProc
		/// </summary>
		private void DisconnectParent()
		{
			// Called from ParentWndProc on WM_NCDESTROY after the old procedure has been put back,
			// so freeing the handle no longer leaves a live pointer to the delegate.
			if(newParentWndProcHandle.IsAllocated)
			{
				newParentWndProcHandle.Free();
			}

			// Teardown happens only after the last of the four handles is released; the other
			// three Disconnect methods repeat this test with their own handle left out.
			if(!newTabBandWndProcHandle.IsAllocated && !newMainWndProcHandle.IsAllocated && !wndProcHookHandle.IsAllocated)
			{
				// The entry is keyed by the frame handle as an int, the same key the lock users
				// share.
				CurrentInstance.Remove(hwndIEFrame.ToInt32());
				Dispose();
			}
		}

		/// <summary>
		///   Disconnect the hook for the TabBandWndProc
		/// </summary>
		private void DisconnectTabBand()
		{
			if(newTabBandWndProcHandle.IsAllocated)
			{
				newTabBandWndProcHandle.Free();
			}

			if(!newParentWndProcHandle.IsAllocated && !newMainWndProcHandle.IsAllocated && !wndProcHookHandle.IsAllocated)
			{
				CurrentInstance.Remove(hwndIEFrame.ToInt32());
				Dispose();
			}
		}

		/// <summary>
		///   Disconnect the hook for the MainWndProc
		/// </summary>
		private void DisconnectMain()
		{
			if(newMainWndProcHandle.IsAllocated)
			{
				newMainWndProcHandle.Free();
			}

			if(!newTabBandWndProcHandle.IsAllocated && !newParentWndProcHandle.IsAllocated && !wndProcHookHandle.IsAllocated)
			{
				CurrentInstance.Remove(hwndIEFrame.ToInt32());
				Dispose();
			}
		}

		/// <summary>
		///   Disconnect the hook for the main thread hook
		/// </summary>
		private void DisconnectMainHook()
		{
			if(wndProcHookHandle.IsAllocated)
			{
				wndProcHookHandle.Free();
			}

			if(!newTabBandWndProcHandle.IsAllocated && !newParentWndProcHandle.IsAllocated && !newMainWndProcHandle.IsAllocated)
			{
				CurrentInstance.Remove(hwndIEFrame.ToInt32());
				Dispose();
			}
		}

		/// <summary>
		///   Represents the method that handles the Elapsed event of a Timer.
		/// </summary>
		/// <param name="source">The source of the event.</param>
		/// <param name="e">a System.Timers.ElapsedEventArgs that contains the event data.</param>
		private void OnTimedEvent(object source, ElapsedEventArgs e)
		{
			// Elapsed runs on a thread-pool thread, so the tick only disables the timer and posts
			// back to the parent window; the search itself runs in ParentWndProc on the window's
			// thread.
			timer.Enabled = false;
			// Reuses the block at lpSubClassID, so the retry carries this instance's domain id and
			// passes the domain check.
			Win32.PostMessage(hwndParent, WM_EXECUTEQUICKTABS, IntPtr.Zero, lpSubClassID);
		}

		/// <summary>
		///   Connects to the main window handler.
		/// </summary>
		/// <param name="hwnd">A handle to the main window</param>
		/// <param name="nativeHandle">A handle that is passed on with the quick tabs search</param>
		/// <param name="tabbedBrowsing">True if tabbed browsing is enabled</param>
		/// <param name="quickTabs">True if the quick tabs window is used</param>
		/// <returns>The handle to the parent window inside the tab band</returns>
		public IntPtr ConnectToMainWindow(IntPtr hwnd, int nativeHandle, bool tabbedBrowsing, bool quickTabs)
		{
			// First call: record the frame, install the hook and look for the tab band windows.
			// Later calls only start a quick tabs search.
			if(!(connected))
			{
				hwndIEFrame = hwnd;
				// Written to offset 0 of the block, where every handler reads it back to confirm a
				// message belongs to this AppDomain.
				domainID = AppDomain.CurrentDomain.Id;

				//write app domain
				Marshal.WriteInt32(lpSubClassID, domainID);

				// The hook delegate is pinned through wndProcHookHandle so the native hook never
				// calls into a collected delegate.
				wndProc = new Win32.CallWndRetHookProc(MainWndHookProc);
				wndProcHookHandle = GCHandle.Alloc(wndProc);
				mainThreadId = Win32.GetWindowThreadProcessId(hwndIEFrame, IntPtr.Zero);
				// A thread hook on the frame's thread, so MainWndHookProc sees each message after
				// a window procedure on that thread has processed it.
				currentWndHook = Win32.SetWindowsHookEx(WH_CALLWNDPROCRET, wndProc, IntPtr.Zero, mainThreadId);

				if(tabbedBrowsing)
				{
					// EnumChildWindows walks all descendants; returning false stops at the first
					// window whose class matches "TabBandClass".
					Win32.EnumChildWindows(hwndIEFrame, delegate(IntPtr hWndEnum, IntPtr param)
					{
						StringBuilder wString = new StringBuilder(256);
						Win32.GetClassName(hWndEnum, wString, wString.Capacity);
						if(Globals.CompareOBDELIXStrings(wString.ToString(), "TabBandClass"))
						{
							hwndTabBand = hWndEnum;
							return false;
						}
						return true;
					}, IntPtr.Zero);

					if(hwndTabBand != IntPtr.Zero)
					{
						// In quick tabs mode the DirectUIHWND under the tab band is also needed,
						// and both windows are subclassed; otherwise only the tab band is.
						if(quickTabs)
						{
							Win32.EnumChildWindows(hwndTabBand, delegate(IntPtr hWndEnum, IntPtr param)
							{
								StringBuilder wString = new StringBuilder(256);
								Win32.GetClassName(hWndEnum, wString, wString.Capacity);
								if(Globals.CompareOBDELIXStrings(wString.ToString(), "DirectUIHWND"))
								{
									hwndParent = hWndEnum;
									return false;
								}
								return true;
							}, IntPtr.Zero);

							// If the DirectUIHWND is missing, connected stays false and nothing is
							// subclassed, so the next call runs the setup again.
							if(hwndTabBand != IntPtr.Zero && hwndParent != IntPtr.Zero)
							{
								connected = true;
								// SendMessage is synchronous: it returns only after the frame's
								// thread has handled the message, so the subclassing in
								// MainWndHookProc is done before this method returns.
								Win32.SendMessage(hwndIEFrame, WM_CONNECTPARENTTABBAND2, 0, lpSubClassID.ToInt32());
							}
						}
						else
						{
							// Without quick tabs, only the tab band is subclassed, through
							// WM_CONNECTPARENTTABBAND.
							connected = true;
							Win32.SendMessage(hwndIEFrame, WM_CONNECTPARENTTABBAND, 0, lpSubClassID.ToInt32());
						}
					}
				}
				else
					connected = true;
			}
			else if(quickTabs)
			{
				// A search is started only while neither the quick tabs window nor its button is
				// known, so repeated calls do not start more searches.
				if(hwndQuickTabs == IntPtr.Zero && accQTabs == null)
				{
					// The native handle goes into the second slot; the handlers read it as the
					// window that receives their replies.
					Marshal.WriteInt32(new IntPtr(lpSubClassID.ToInt32() + 4), nativeHandle);
					Win32.PostMessage(hwndParent, WM_FINDQUICKTABS, IntPtr.Zero, lpSubClassID);
				}
			}

			// IntPtr.Zero unless the DirectUIHWND under the tab band was found.
			return hwndParent;
		}

		/// <summary>
		///   Disconnect from the Main Handler
		/// </summary>
		public void Disconnect()
		{
			// Puts back only the parent window's procedure; the tab band procedure and the hook
			// stay in place until their own WM_NCDESTROY handling runs.
			if(connected)
			{
				connected = false;
				Win32.SetWindowLong(hwndParent, GWL_WNDPROC, oldParentWndProc);
			}
		}

		/// <summary>
		///   Hook procedure that subclasses the tab band windows in the main thread.
		/// </summary>
		/// <param name="nCode">The hook code</param>
		/// <param name="wParam">first hook parameter</param>
		/// <param name="lParam">pointer to the message structure</param>
		/// <returns>The return value is the result of the message processing and depends on the message sent.</returns>
		public int MainWndHookProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
			// Negative codes must go straight to CallNextHookEx, following the hook convention.
			if(nCode < 0)
				return Win32.CallNextHookEx(currentWndHook, nCode, wParam, lParam);

			// lParam points to a CWPRETSTRUCT whose fields lResult, lParam, wParam, message and
			// hwnd each take four bytes here, so offset 12 is the message and offset 4 its lParam.
			uint msg = (uint)Marshal.ReadInt32(new IntPtr(lParam.ToInt32() + 12));

			// WM_NCDESTROY removes the thread hook and releases its delegate handle.
			// WM_PARENTNOTIFY and WM_MOUSEACTIVATE skip all checks and go on to the next hook.
			if(msg == WM_NCDESTROY)
			{
				if(currentWndHook != 0) 
				{
					Win32.UnhookWindowsHookEx(currentWndHook);
					DisconnectMainHook ();
				}
			}
			else if(msg != WM_PARENTNOTIFY && msg != WM_MOUSEACTIVATE)
			{
				if(msg == WM_CONNECTPARENTTABBAND2)
				{
					// The message's lParam is the block pointer that ConnectToMainWindow sent, and
					// its first int is the sender's domain id.
					int ptrFirstParam = Marshal.ReadInt32(new IntPtr(lParam.ToInt32() + 4));
					int domain = Marshal.ReadInt32(new IntPtr(ptrFirstParam));

					// A mismatch means another AppDomain's instance sent the message; it falls
					// through to CallNextHookEx so that instance's hook can handle it.
					if(domainID == domain)
					{
						// The tab band is subclassed first and then the parent window; each
						// delegate is pinned before its pointer is handed to SetWindowLong.
						newTabBandWndProc = new Win32.WndProc(TabBandWndProc);
						newTabBandWndProcHandle = GCHandle.Alloc(newTabBandWndProc);
						oldTabBandWndProc = Win32.SetWindowLong(hwndTabBand, GWL_WNDPROC, Marshal.GetFunctionPointerForDelegate(newTabBandWndProc));

						newParentWndProc = new Win32.WndProc(ParentWndProc);
						newParentWndProcHandle = GCHandle.Alloc(newParentWndProc);
						oldParentWndProc = Win32.SetWindowLong(hwndParent, GWL_WNDPROC, Marshal.GetFunctionPointerForDelegate(newParentWndProc));

						// Returning without CallNextHookEx means later hooks do not see a connect
						// message that has already been handled.
						return 1;
					}
				}
				else if(msg == WM_CONNECTPARENTTABBAND)
				{
					int ptrFirstParam = Marshal.ReadInt32(new IntPtr(lParam.ToInt32() + 4));
					int domain = Marshal.ReadInt32(new IntPtr(ptrFirstParam));

					if(domainID == domain)
					{
						// Same as the branch above, but only the tab band is subclassed.
						newTabBandWndProc = new Win32.WndProc(TabBandWndProc);
						newTabBandWndProcHandle = GCHandle.Alloc(newTabBandWndProc);
						oldTabBandWndProc = Win32.SetWindowLong(hwndTabBand, GWL_WNDPROC, Marshal.GetFunctionPointerForDelegate(newTabBandWndProc));

						return 1;
					}
				}
			}
			// All other messages, and connect messages for another domain, continue down the hook
			// chain.
			return Win32.CallNextHookEx(currentWndHook, nCode, wParam, lParam);
		}

		/// <summary>
		///   Represents the method that handles the main ie control thread messages.
		/// </summary>
		/// <param name="hwnd">Handle to window</param>
		/// <param name="msg">Message ID</param>
		/// <param name="wParam">first Message parameter</param>
		/// <param name="lParam">second Message parameter</param>
		/// <returns>The return value is the result of the message processing and depends on the message sent.</returns>
		public int ParentWndProc(IntPtr hwnd, uint msg, uint wParam, int lParam)
		{
			// WM_CLICKTAB: wParam points to a Unicode tab name, and the first page tab whose name
			// matches it is activated.
			if(msg == WM_CLICKTAB)
			{
				// The reply is 1 (found) unless the accessible object was obtained and no tab
				// matched. With no quick tabs window or no name, no search runs and the reply
				// stays 1.
				int found = 1;
				lock(CurrentInstance)
				{
					// The block at lParam holds the domain id at offset 0 and the reply window
					// handle at offset 4.
					int domain = Marshal.ReadInt32(new IntPtr(lParam));
					if(domainID == domain)
					{
						if(hwndQuickTabs != IntPtr.Zero && wParam != 0)
						{	
							Accessibility.IAccessible accTab = null;
							try
							{
								string tabName = Marshal.PtrToStringUni(new IntPtr(wParam));
								Win32.AccessibleObjectFromWindow(hwndQuickTabs, OBJID_CLIENT, ref ExplorerGUIDs.IID_IAccessible, ref accTab);

								if(accTab != null)
								{
									// Set to 0 only once a search can actually run; a match sets
									// it back to 1.
									found = 0;
									int cChildren = accTab.accChildCount;
									object[] rgvarChildren = new object[cChildren];
									int pcObtained;
									// AccessibleChildren fills the array; pcObtained is not read,
									// so unused slots stay null and OfType drops them.
									Win32.AccessibleChildren(accTab, 0, cChildren, rgvarChildren, out pcObtained);
									// The children array is filled by AccessibleChildren; entries
									// that are not IAccessible, such as child ids of simple
									// elements, are skipped.
									foreach(Accessibility.IAccessible child in rgvarChildren.OfType<Accessibility.IAccessible>())
									{
										if(child != null)
										{
											object role =  child.get_accRole(0);
											// get_accRole returns a boxed int, so Equals compares
											// it with the role constant by value.
											if(role.Equals(ROLE_SYSTEM_PAGETAB))
											{
												string name = child.get_accName(0);
												if(Globals.CompareOBDELIXStrings(name, tabName))
												{
													found = 1;
													child.accDoDefaultAction(0);
													break;
												}
											}
										}
									}
								}
							}
							catch{}
						}

						//PostMessage
						int replyWindow = Marshal.ReadInt32(new IntPtr(lParam + 4));
						// The reply carries the same identifier, the original name pointer in
						// wParam and the found flag in lParam. The result is PostMessage's, so no
						// reply goes through the old procedure.
						return Win32.PostMessage(new IntPtr(replyWindow), WM_CLICKTAB, new IntPtr(wParam), new IntPtr(found));
					}
				}
			}
			else if(msg == WM_LOCATETABNAME)
			{
				// WM_LOCATETABNAME scans forward and activates the page tab just before the match.
				// With tabs A, B, C and name B, tab A is pressed.
				int found = 1;
				lock(CurrentInstance)
				{
					int domain = Marshal.ReadInt32(new IntPtr(lParam));
					if(domainID == domain)
					{
						if(hwndQuickTabs != IntPtr.Zero && wParam != 0)
						{	
							Accessibility.IAccessible accTab = null;
							try
							{
								string tabName = Marshal.PtrToStringUni(new IntPtr(wParam));
								Win32.AccessibleObjectFromWindow(hwndQuickTabs, OBJID_CLIENT, ref ExplorerGUIDs.IID_IAccessible, ref accTab);

								if(accTab != null)
								{
									Accessibility.IAccessible accTabHighlighted = null;
									found = 0;
									int cChildren = accTab.accChildCount;
									object[] rgvarChildren = new object[cChildren];
									int pcObtained;
									Win32.AccessibleChildren(accTab, 0, cChildren, rgvarChildren, out pcObtained);
									foreach(Accessibility.IAccessible child in rgvarChildren.OfType<Accessibility.IAccessible>())
									{
										if(child != null)
										{
											object role =  child.get_accRole(0);
											if(role.Equals(ROLE_SYSTEM_PAGETAB))
											{
												string name = child.get_accName(0);
												if(Globals.CompareOBDELIXStrings(name, tabName))
												{
													found = 1;
													// If the match is the first page tab there is none
													// before it, so found is 1 but nothing is activated.
													if(accTabHighlighted == null)
														break;
													accTabHighlighted.accDoDefaultAction(0);
													break;
												}
												else
												{
													// Tracks the most recent non-matching page tab,
													// which becomes the one pressed if the next page tab
													// matches.
													accTabHighlighted = child;
												}
											}
										}
									}
								}
							}
							catch{}
						}

						//PostMessage
						int replyWindow = Marshal.ReadInt32(new IntPtr(lParam + 4));
						return Win32.PostMessage(new IntPtr(replyWindow), WM_LOCATETABNAME, new IntPtr(wParam), new IntPtr(found));
					}
				}
			}
			else if(msg == WM_LOCATETABNAMER)
			{
				// WM_LOCATETABNAMER does the same scan from the end, so it activates the tab after
				// the match. With tabs A, B, C and name B, tab C is pressed.
				int found = 1;
				lock(CurrentInstance)
				{
					int domain = Marshal.ReadInt32(new IntPtr(lParam));
					if(domainID == domain)
					{
						if(hwndQuickTabs != IntPtr.Zero && wParam != 0)
						{	
							Accessibility.IAccessible accTab = null;
							try
							{
								string tabName = Marshal.PtrToStringUni(new IntPtr(wParam));
								Win32.AccessibleObjectFromWindow(hwndQuickTabs, OBJID_CLIENT, ref ExplorerGUIDs.IID_IAccessible, ref accTab);

								if(accTab != null)
								{
									Accessibility.IAccessible accTabHighlighted = null;
									found = 0;
									int cChildren = accTab.accChildCount;
									object[] rgvarChildren = new object[cChildren];
									int pcObtained;
									Win32.AccessibleChildren(accTab, 0, cChildren, rgvarChildren, out pcObtained);
									// Walks the whole array from the end, including slots that
									// AccessibleChildren left unfilled.
									for(int i=rgvarChildren.Length-1 ; i>=0 ; i--)
									{
										// The as cast turns null slots and non-IAccessible entries
										// into null, and the check below skips them.
										Accessibility.IAccessible child = rgvarChildren[i] as Accessibility.IAccessible;

										if(child != null)
										{
											object role =  child.get_accRole(0);
											if(role.Equals(ROLE_SYSTEM_PAGETAB))
											{
												string name = child.get_accName(0);
												if(Globals.CompareOBDELIXStrings(name, tabName))
												{
													found = 1;
													if(accTabHighlighted == null)
														break;
													accTabHighlighted.accDoDefaultAction(0);
													break;
												}
												else
												{
													accTabHighlighted = child;
												}
											}
										}
									}
								}
							}
							catch{}
						}

						//PostMessage
						int replyWindow = Marshal.ReadInt32(new IntPtr(lParam + 4));
						return Win32.PostMessage(new IntPtr(replyWindow), WM_LOCATETABNAMER, new IntPtr(wParam), new IntPtr(found));
					}
				}
			}
			else if(msg == WM_CLICKACTIVETAB)
			{
				// Despite the message name, this presses the first page tab in the child order.
				lock(CurrentInstance)
				{
					int domain = Marshal.ReadInt32(new IntPtr(lParam));
					if(domainID == domain)
					{
						if(hwndQuickTabs != IntPtr.Zero)
						{	
							Accessibility.IAccessible accTab = null;
							try
							{
								Win32.AccessibleObjectFromWindow(hwndQuickTabs, OBJID_CLIENT, ref ExplorerGUIDs.IID_IAccessible, ref accTab);

								if(accTab != null)
								{
									int cChildren = accTab.accChildCount;
									object[] rgvarChildren = new object[cChildren];
									int pcObtained;
									Win32.AccessibleChildren(accTab, 0, cChildren, rgvarChildren, out pcObtained);
									foreach(Accessibility.IAccessible child in rgvarChildren.OfType<Accessibility.IAccessible>())
									{
										if(child != null)
										{
											object role =  child.get_accRole(0);
											if(role.Equals(ROLE_SYSTEM_PAGETAB))
											{
												child.accDoDefaultAction(0);
												break;
											}
										}
									}
								}
							}
							catch{}
						}

						// Returns 0 without forwarding and posts no reply, unlike the name-based
						// handlers.
						return 0;
					}
				}
			}
			else if(msg == WM_FINDACTIVETAB)
			{
				lock(CurrentInstance)
				{
					int domain = Marshal.ReadInt32(new IntPtr(lParam));
					if(domainID == domain)
					{
						if(hwndQuickTabs != IntPtr.Zero)
						{	
							Accessibility.IAccessible accTab = null;
							try
							{
								Win32.AccessibleObjectFromWindow(hwndQuickTabs, OBJID_CLIENT, ref ExplorerGUIDs.IID_IAccessible, ref accTab);

								if(accTab != null)
								{
									// Ends holding the last page tab in the child order, which is
									// then pressed.
									Accessibility.IAccessible accTabActive = null;
									int cChildren = accTab.accChildCount;
									object[] rgvarChildren = new object[cChildren];
									int pcObtained;
									Win32.AccessibleChildren(accTab, 0, cChildren, rgvarChildren, out pcObtained);
									foreach(Accessibility.IAccessible child in rgvarChildren.OfType<Accessibility.IAccessible>())
									{
										if(child != null)
										{
											object role =  child.get_accRole(0);
											if(role.Equals(ROLE_SYSTEM_PAGETAB))
											{
												accTabActive = child;
											}
										}
									}

									if(accTabActive != null)
										accTabActive.accDoDefaultAction(0);
								}
							}
							catch{}
						}

						return 0;
					}
				}
			}
			else if(msg == WM_REFRESHQUICKTABS)
			{
				lock(CurrentInstance)
				{
					int domain = Marshal.ReadInt32(new IntPtr(lParam));
					if(domainID == domain)
					{
						if(hwndQuickTabs != IntPtr.Zero)
						{
							// Passes true, so the quick tabs button is pressed twice.
							ExecuteQuickTabsButton(hwnd, true);
						}
						return 0;
					}
				}
			}
			else if(msg == WM_FINDQUICKTABS)
			{
				lock(CurrentInstance)
				{
					int domain = Marshal.ReadInt32(new IntPtr(lParam));
					if(domainID == domain)
					{
						IntPtr hwndQuickTabsClient = IntPtr.Zero;
						// First finds the descendant with class "Quick Tabs", then its
						// DirectUIHWND child, which becomes hwndQuickTabs.
						Win32.EnumChildWindows(hwndIEFrame, delegate(IntPtr hWndEnum, IntPtr param)
						{
							StringBuilder wString = new StringBuilder(256);
							Win32.GetClassName(hWndEnum, wString, wString.Capacity);
							if(Globals.CompareOBDELIXStrings(wString.ToString(), "Quick Tabs"))
							{
								hwndQuickTabsClient = hWndEnum;
								return false;
							}
							return true;
						}, IntPtr.Zero);

						if(hwndQuickTabsClient != IntPtr.Zero)
						{
							Win32.EnumChildWindows(hwndQuickTabsClient, delegate(IntPtr hWndEnum, IntPtr param)
							{
								StringBuilder wString = new StringBuilder(256);
								Win32.GetClassName(hWndEnum, wString, wString.Capacity);
								if(Globals.CompareOBDELIXStrings(wString.ToString(), "DirectUIHWND"))
								{
									hwndQuickTabs = hWndEnum;
									return false;
								}
								return true;
							}, IntPtr.Zero);
						}

						// The quick tabs view is not open yet: the button is pressed once to open
						// it and a retry is posted, so the search continues through
						// WM_EXECUTEQUICKTABS, which closes the view again once it is found.
						if(hwndQuickTabs == IntPtr.Zero)
						{
							qtIterations = 0;
							ExecuteQuickTabsButton(hwnd, false);
							return Win32.PostMessage(hwnd, WM_EXECUTEQUICKTABS, new IntPtr(wParam), new IntPtr(lParam));
						}

						// The view is already open: only the button is recorded in accQTabs,
						// without pressing it.
						qtIterations = 0;
						FindQuickTabsButton(hwnd);
						return 0;
					}
				}
			}
			else if(msg == WM_EXECUTEQUICKTABS)
			{
				lock(CurrentInstance)
				{
					int domain = Marshal.ReadInt32(new IntPtr(lParam));
					if(domainID == domain)
					{
						IntPtr hwndQuickTabsClient = IntPtr.Zero;
						if(hwndQuickTabs == IntPtr.Zero)
						{
							// Each retry counts up; after qtMaxIterations retries the timer is no
							// longer enabled and the search stops silently.
							qtIterations++;
							if(qtIterations <= qtMaxIterations)
							{
								Win32.EnumChildWindows(hwndIEFrame, delegate(IntPtr hWndEnum, IntPtr param)
								{
									StringBuilder wString = new StringBuilder(256);
									Win32.GetClassName(hWndEnum, wString, wString.Capacity);
									if(Globals.CompareOBDELIXStrings(wString.ToString(), "Quick Tabs"))
									{
										hwndQuickTabsClient = hWndEnum;
										return false;
									}
									return true;
								}, IntPtr.Zero);

								if(hwndQuickTabsClient != IntPtr.Zero)
								{
									Win32.EnumChildWindows(hwndQuickTabsClient, delegate(IntPtr hWndEnum, IntPtr param)
									{
										StringBuilder wString = new StringBuilder(256);
										Win32.GetClassName(hWndEnum, wString, wString.Capacity);
										if(Globals.CompareOBDELIXStrings(wString.ToString(), "DirectUIHWND"))
										{
											hwndQuickTabs = hWndEnum;
											return false;
										}
										return true;
									}, IntPtr.Zero);
								
									if(hwndQuickTabs != IntPtr.Zero)
									{
										// The button is pressed again only if it was found and the
										// view is visible, which closes the view opened by
										// WM_FINDQUICKTABS.
										if(accQTabs != null && Win32.IsWindowVisible(hwndQuickTabs) == 1)
										{
											accQTabs.accDoDefaultAction(0);
										}
										qtIterations = 0;
										return 0;
									}
								}

								//requery, during tabbed browsing after navigating
								//the quick tabs window may not be visible yet
								timer.Enabled = true;
							}
						}
						// Also reached when hwndQuickTabs is already known, so late timer ticks do
						// nothing.
						return 0;
					}
				}
			}
			else if(msg == WM_NCDESTROY)
			{
				lock(CurrentInstance)
				{
					// The old procedure goes back first so the window stops calling the delegate
					// before DisconnectParent frees its handle.
					Win32.SetWindowLong(hwnd, GWL_WNDPROC, oldParentWndProc);
					DisconnectParent();
				}
			}

			// Messages for other domains and unhandled messages reach the previous procedure.
			// oldParentWndProc is still set after WM_NCDESTROY, so that message is forwarded too.
			return Win32.CallWindowProc (oldParentWndProc, hwnd, msg, wParam, lParam);
		}
		
		/// <summary>
		///   Represents the method that handles the messages from the window that contains the tab activation button.
		/// </summary>
		/// <param name="hwnd">Handle to window</param>
		/// <param name="msg">Message ID</param>
		/// <param name="wParam">first Message parameter</param>
		/// <param name="lParam">second Message parameter</param>
		/// <returns>The return value is the result of the message processing and depends on the message sent.</returns>
		public int TabBandWndProc(IntPtr hwnd, uint msg, uint wParam, int lParam)
		{
			// Each key message is forwarded to the first ADXIEModule on the same frame whose
			// IsTabActive returns true, and the original procedure still receives it afterwards.
			if(msg == WM_PRESSCTRLSSHIFT)
			{
				lock(ADXIEModule.CurrentInstance)
				{
					for(int i=0; i<ADXIEModule.CurrentInstance.Count; i++)
					{
						// GetValueList returns the values in key order, so "first" means the
						// module with the lowest key that matches.
						ADXIEModule myAddin = ADXIEModule.CurrentInstance.GetValueList()[i] as ADXIEModule;
						if(myAddin.MainWindowHandle.Equals(this.hwndIEFrame) && myAddin.IsTabActive())
						{
							Win32.PostMessage(myAddin.NativeWindowHandle, WM_PRESSCTRLSSHIFT, IntPtr.Zero, IntPtr.Zero);
							break;
						}
					}
				}
			}
			else if(msg == WM_PRESSCTRLS)
			{
				lock(ADXIEModule.CurrentInstance)
				{
					for(int i=0; i<ADXIEModule.CurrentInstance.Count; i++)
					{
						ADXIEModule myAddin = ADXIEModule.CurrentInstance.GetValueList()[i] as ADXIEModule;
						if(myAddin.MainWindowHandle.Equals(this.hwndIEFrame) && myAddin.IsTabActive())
						{
							Win32.PostMessage(myAddin.NativeWindowHandle, WM_PRESSCTRLS, IntPtr.Zero, IntPtr.Zero);
							break;
						}
					}
				}
			}
			else if(msg == WM_PRESSCTRLT)
			{
				lock(ADXIEModule.CurrentInstance)
				{
					for(int i=0; i<ADXIEModule.CurrentInstance.Count; i++)
					{
						ADXIEModule myAddin = ADXIEModule.CurrentInstance.GetValueList()[i] as ADXIEModule;
						if(myAddin.MainWindowHandle.Equals(this.hwndIEFrame) && myAddin.IsTabActive())
						{
							Win32.PostMessage(myAddin.NativeWindowHandle, WM_PRESSCTRLT, IntPtr.Zero, IntPtr.Zero);
							break;
						}
					}
				}
			}
			else if(msg == WM_NCDESTROY)
			{
				lock(CurrentInstance)
				{
					// Same order as in ParentWndProc: restore, then release the handle, then
					// forward the message below.
					Win32.SetWindowLong(hwnd, GWL_WNDPROC, oldTabBandWndProc);
					DisconnectTabBand() ;
				}
			}
			return Win32.CallWindowProc(oldTabBandWndProc, hwnd, msg, wParam, lParam);
		}

		/// <summary>
		///   Represents the method that handles the main ie control thread messages.
		/// </summary>
		/// <param name="hwnd">Handle to window</param>
		/// <param name="msg">Message ID</param>
		/// <param name="wParam">first Message parameter</param>
		/// <param name="lParam">second Message parameter</param>
		/// <returns>The return value is the result of the message processing and depends on the message sent.</returns>
		public int MainWndProc(IntPtr hwnd, uint msg, uint wParam, int lParam)
		{
			// On a left or right mouse-down reported through WM_PARENTNOTIFY, the click position
			// goes to the active module on this frame as WM_MAINWNDCLICK.
			if(msg == WM_PARENTNOTIFY)
			{
				if(wParam == WM_LBUTTONDOWN || wParam == WM_RBUTTONDOWN)
				{
					// lParam packs x in the low word and y in the high word. For 0x00C80064, x is
					// 100 and y is 200; the shift keeps the sign of y.
					int x = lParam & 0xFFFF;
					int y = lParam >> 16;
					lock(CurrentInstance)
					{
						for(int i=0; i<ADXIEModule.CurrentInstance.Count; i++)
						{
							ADXIEModule myAddin =  ADXIEModule.CurrentInstance.GetValueList()[i] as ADXIEModule;
							if(myAddin.MainWindowHandle.Equals(this.hwndIEFrame))
							{
								if(myAddin.IsTabActive())
								{
									Win32.PostMessage(myAddin.NativeWindowHandle, WM_MAINWNDCLICK, new IntPtr(x), new IntPtr(y));
									break;
								}
							}
						}
					}
				}
			}
			else if(msg == WM_NCDESTROY)
			{
				lock(CurrentInstance)
				{
					// Uses oldMainWndProc, the field declared at the end of the class.
					Win32.SetWindowLong(hwnd, GWL_WNDPROC, oldMainWndProc);
					DisconnectMain();
				}
			}

			// Every message, including the reported clicks, still reaches the previous procedure.
			return Win32.CallWindowProc (oldMainWndProc, hwnd, msg, wParam, lParam);
		}

		/// <summary>
		///   Executes the button to activate the Quick Tabs bar
		/// </summary>
		/// <param name="hwnd">Handle to window</param>
		/// <param name="refresh">Indicates whether or not to deactivate and reactivate the Quick Tabs bar</param>
		private void ExecuteQuickTabsButton(IntPtr hwnd, bool refresh)
		{
			// Finds the first push button under hwnd whose accessible name contains "Quick Tabs",
			// stores it in accQTabs and presses it once, or twice when refresh is true. Any
			// exception ends the search silently.
			Accessibility.IAccessible accParent = null;
			try
			{
				Win32.AccessibleObjectFromWindow(hwnd, OBJID_CLIENT, ref ExplorerGUIDs.IID_IAccessible, ref accParent);
				if(accParent != null)
				{
					int cChildren = accParent.accChildCount;
					object[] rgvarChildren = new object[cChildren];
					int pcObtained;
					Win32.AccessibleChildren(accParent, 0, cChildren, rgvarChildren, out pcObtained);
					foreach(Accessibility.IAccessible child in rgvarChildren.OfType<Accessibility.IAccessible>())
					{
						if(child != null)
						{
							object role =  child.get_accRole(0);
							if(role.Equals(ROLE_SYSTEM_PUSHBUTTON))
							{
								string name = child.get_accName(0);
								// IndexOf(string) uses a culture-sensitive comparison, and a null
								// name throws, which the catch below swallows.
								if(name.IndexOf("Quick Tabs") >= 0)
								{
									accQTabs = child;
									accQTabs.accDoDefaultAction(0);
									if(!refresh)
										break;
									// The second press follows at once, so the view is closed and
									// reopened in one call.
									accQTabs.accDoDefaultAction(0);
									break;
								}
							}
						}
					}
				}
			}
			catch{}
		}

		/// <summary>
		///   Finds the button to activate the Quick Tabs bar
		/// </summary>
		/// <param name="hwnd">Handle to window</param>
		private void FindQuickTabsButton(IntPtr hwnd)
		{
			// Same search as ExecuteQuickTabsButton, but it only records the button and never
			// presses it.
			Accessibility.IAccessible accParent = null;
			try
			{
				Win32.AccessibleObjectFromWindow(hwnd, OBJID_CLIENT, ref ExplorerGUIDs.IID_IAccessible, ref accParent);
				if(accParent != null)
				{
					int cChildren = accParent.accChildCount;
					object[] rgvarChildren = new object[cChildren];
					int pcObtained;
					Win32.AccessibleChildren(accParent, 0, cChildren, rgvarChildren, out pcObtained);
					foreach(Accessibility.IAccessible child in rgvarChildren.OfType<Accessibility.IAccessible>())
					{
						if(child != null)
						{
							object role =  child.get_accRole(0);
							if(role.Equals(ROLE_SYSTEM_PUSHBUTTON))
							{
								string name = child.get_accName(0);
								if(name.IndexOf("Quick Tabs") >= 0)
								{
									accQTabs = child;
									break;
								}
							}
						}
					}
				}
			}
			catch{}
		}
	
		/// <summary>
		/// Together with the two handles above, these are the four handles every Disconnect method
		/// checks before the instance removes itself.
		/// </summary>
		private GCHandle newMainWndProcHandle;
		private GCHandle wndProcHookHandle;
		/// <summary>
		/// Previous procedure used by MainWndProc for forwarding and restored by it on
		/// WM_NCDESTROY.
		/// </summary>
		public IntPtr oldMainWndProc = IntPtr.Zero;
	}
}
