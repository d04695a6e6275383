/*
 * Connects handlers for web browser events to a COM connection point, one sink helper object per
 * subscription. Every add accessor puts its handler into a new helper's field for that event,
 * appends the helper to the shared m_aEventSinkHelpers list and advises it on m_ConnectionPoint,
 * keeping the returned cookie on the helper. Every remove accessor finds the first helper whose
 * field for that event equals the handler, drops it from the list and unadvises it by its cookie.
 * When the helper removed was the only one in the list, the connection point is released and both
 * shared fields are set to null. The list and the connection point must be set before handlers are
 * attached; the add accessors do nothing while the list is null.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.IE
{
	public partial class ADXIEModule : Component, IObjectWithSite, ADXIEWebBrowserEvents_Event
	{
		/// <summary>
		/// An explicit interface implementation, so this event can be reached only through an
		/// ADXIEWebBrowserEvents_Event reference. Its add and remove accessors set the pattern that
		/// each later event here repeats, each with its own delegate field on the helper.
		/// </summary>
		event ADXIENavigateComplete2EventHandler_Internal ADXIEWebBrowserEvents_Event.NavigateComplete2
		{
			add
			{
				// While the list is null the subscription is dropped without an error. That is the
				// state before setup, and again after the last helper has been removed and the
				// connection point released.
				if (m_aEventSinkHelpers != null)
				{
					// A fresh helper is made for every add, even for a handler that was added
					// before. Two adds of one handler give two helpers, two advises and two
					// cookies.
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					// Only this one delegate field is set on the helper; its fields for the other
					// events stay as the constructor left them.
					oSinkHelper.m_NavigateComplete2Delegate = value;
					// The list keeps the helper reachable, so that remove can find it again by its
					// delegate and get back its cookie.
					m_aEventSinkHelpers.Add(oSinkHelper);
					// With no connection point the helper is only listed. It is not connected, and
					// it gets no browser calls from this add.
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						// Advise attaches the helper as a sink on the connection point. The cookie
						// it returns is the key that Unadvise needs later, so it is kept on the
						// helper itself rather than in a separate table.
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				// A null list means nothing is subscribed, so removing a handler does nothing.
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					// The count is read once, before any removal. Below it still holds the old
					// size, which is why the release test compares it with 1 instead of testing
					// for an empty list.
					int nCount = m_aEventSinkHelpers.Count;
					// A do-while runs its body before its test, so without this guard an empty
					// list would be indexed at position 0.
					if (nCount > 0)
					{
						do
						{
							// The explicit cast assumes that every item in the shared list is a
							// sink helper.
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							// The match is on this event's field only. Helpers made for other
							// events do not hold this handler there and are passed over. Delegate
							// equality means the same method on the same target, so a new delegate
							// built from the same instance method still matches.
							if ((oSinkHelper.m_NavigateComplete2Delegate != null) &&
								(oSinkHelper.m_NavigateComplete2Delegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								// With no connection point there is nothing to unadvise or
								// release. The helper leaves the list, but the list is not set to
								// null even if it is now empty.
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								// Because nCount is the size before removal, this holds only when
								// the helper just removed was the last one for any event, not just
								// for this one. Example: helpers for NavigateComplete2 and
								// TitleChange give nCount 2, so removing either keeps the
								// connection point.
								if (nCount <= 1)
								{
									// The runtime callable wrapper is released, and then both
									// shared fields are set to null. From here on, every add
									// accessor here ignores new handlers until the list is
									// assigned again.
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// NavigateError handlers go into the helper's NavigateError field. They share the list and
		/// the connection point with the other events, so they count toward the release test in
		/// every remove accessor.
		/// </summary>
		event ADXIENavigateErrorEventHandler_Internal ADXIEWebBrowserEvents_Event.NavigateError
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_NavigateErrorDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_NavigateErrorDelegate != null) &&
								(oSinkHelper.m_NavigateErrorDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								// This runs only after the helper has already left the list. From
								// here on the browser stops calling this NavigateError handler
								// through that cookie.
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// NewWindow2 uses the same one-helper-per-handler scheme, with the handler in the helper's
		/// NewWindow2 field.
		/// </summary>
		event ADXIENewWindow2EventHandler_Internal ADXIEWebBrowserEvents_Event.NewWindow2
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_NewWindow2Delegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						// Each NewWindow2 subscription gets its own cookie. Unadvising one handler
						// leaves the connections of the other helpers in place.
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_NewWindow2Delegate != null) &&
								(oSinkHelper.m_NewWindow2Delegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								// Example: if a NewWindow2 helper is the only entry, nCount is 1,
								// so the connection point is released and later adds for any event
								// are ignored.
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// NewWindow3 follows the same pattern, with the handler kept in the helper's NewWindow3
		/// field.
		/// </summary>
		event ADXIENewWindow3EventHandler_Internal ADXIEWebBrowserEvents_Event.NewWindow3
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					// A NewWindow3 helper has only this field assigned here, so one helper never
					// carries handlers for two events.
					oSinkHelper.m_NewWindow3Delegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							// Helpers made for NewWindow2 do not hold this NewWindow3 handler in
							// this field, so the two events cannot remove each other's handlers.
							if ((oSinkHelper.m_NewWindow3Delegate != null) &&
								(oSinkHelper.m_NewWindow3Delegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// OnFullScreen handlers are wrapped, advised and removed the same way.
		/// </summary>
		event ADXIEOnFullScreenEventHandler_Internal ADXIEWebBrowserEvents_Event.OnFullScreen
		{
			add
			{
				// Adding an OnFullScreen handler after the last helper was removed does nothing,
				// because that removal set the list to null.
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_OnFullScreenDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							// A handler that was never added to OnFullScreen matches nothing here,
							// so removing it is a no-op.
							if ((oSinkHelper.m_OnFullScreenDelegate != null) &&
								(oSinkHelper.m_OnFullScreenDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// OnMenuBar handlers use the helper's OnMenuBar field in the same scheme.
		/// </summary>
		event ADXIEOnMenuBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnMenuBar
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_OnMenuBarDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						// The cookie is written only after Advise returns, so a helper advised
						// here always carries the cookie that this connection point issued for it.
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_OnMenuBarDelegate != null) &&
								(oSinkHelper.m_OnMenuBarDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								// The release happens only when the list held just this one
								// helper. Otherwise the connection point stays for the remaining
								// helpers.
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// OnQuit handlers follow the same add and remove steps, with the handler in the helper's
		/// OnQuit field.
		/// </summary>
		event ADXIEOnQuitEventHandler_Internal ADXIEWebBrowserEvents_Event.OnQuit
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					// The helper holds the OnQuit handler, which is the handler that remove later
					// compares by equality.
					oSinkHelper.m_OnQuitDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_OnQuitDelegate != null) &&
								(oSinkHelper.m_OnQuitDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								// When the connection point is already gone, the OnQuit helper is
								// still taken out of the list. It was not advised in that state,
								// so there is nothing to undo.
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// OnStatusBar handlers are handled the same way, through the helper's OnStatusBar field.
		/// </summary>
		event ADXIEOnStatusBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnStatusBar
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_OnStatusBarDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_OnStatusBarDelegate != null) &&
								(oSinkHelper.m_OnStatusBarDelegate.Equals(value)))
							{
								// The list shrinks by one here. Any later helpers move down one
								// index, which does not matter because the loop stops next.
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// OnTheaterMode handlers use the helper's OnTheaterMode field in the same pattern.
		/// </summary>
		event ADXIEOnTheaterModeEventHandler_Internal ADXIEWebBrowserEvents_Event.OnTheaterMode
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_OnTheaterModeDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						// Advise is called only when the connection point exists. Otherwise this
						// helper stays unconnected.
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_OnTheaterModeDelegate != null) &&
								(oSinkHelper.m_OnTheaterModeDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								// Example: with helpers for OnTheaterMode and OnQuit, nCount is 2
								// when OnTheaterMode is removed, so the OnQuit helper stays
								// connected.
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// OnToolBar handlers follow the same scheme, stored in the helper's OnToolBar field.
		/// </summary>
		event ADXIEOnToolBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnToolBar
		{
			add
			{
				// The null check on the list comes first, so no helper is created while
				// subscriptions are being ignored.
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_OnToolBarDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_OnToolBarDelegate != null) &&
								(oSinkHelper.m_OnToolBarDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								// The stored cookie identifies this helper's own connection, so
								// the other helpers keep receiving calls after this one is
								// unadvised.
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// OnVisible handlers are wrapped in the helper's OnVisible field the same way.
		/// </summary>
		event ADXIEOnVisibleEventHandler_Internal ADXIEWebBrowserEvents_Event.OnVisible
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_OnVisibleDelegate = value;
					// The list is shared across all events, so each OnVisible subscription raises
					// the count that decides when the connection point is released.
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							// The null check comes before Equals, so helpers whose OnVisible field
							// is null are skipped without a call on a null reference.
							if ((oSinkHelper.m_OnVisibleDelegate != null) &&
								(oSinkHelper.m_OnVisibleDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// PrintTemplateInstantiation handlers use the helper's PrintTemplateInstantiation field in
		/// the same scheme.
		/// </summary>
		event ADXIEPrintTemplateInstantiationEventHandler_Internal ADXIEWebBrowserEvents_Event.PrintTemplateInstantiation
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_PrintTemplateInstantiationDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						// As for the other events, the returned cookie is kept so that this
						// PrintTemplateInstantiation helper can be disconnected by itself later.
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_PrintTemplateInstantiationDelegate != null) &&
								(oSinkHelper.m_PrintTemplateInstantiationDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									// When the last helper of any kind is removed, the wrapper is
									// released here and both shared fields become null.
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// PrintTemplateTeardown handlers follow the same pattern, through the helper's
		/// PrintTemplateTeardown field.
		/// </summary>
		event ADXIEPrintTemplateTeardownEventHandler_Internal ADXIEWebBrowserEvents_Event.PrintTemplateTeardown
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					// Only the PrintTemplateTeardown field is set, so the separate
					// PrintTemplateInstantiation field stays unassigned on this helper.
					oSinkHelper.m_PrintTemplateTeardownDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_PrintTemplateTeardownDelegate != null) &&
								(oSinkHelper.m_PrintTemplateTeardownDelegate.Equals(value)))
							{
								// At most one PrintTemplateTeardown helper is removed per call,
								// even if the same handler was added several times.
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// PrivacyImpactedStateChange handlers are stored in the helper's field for that event and
		/// handled the same way.
		/// </summary>
		event ADXIEPrivacyImpactedStateChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.PrivacyImpactedStateChange
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_PrivacyImpactedStateChangeDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					// The count covers helpers for every event, not just
					// PrivacyImpactedStateChange, so the loop checks all of them.
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_PrivacyImpactedStateChangeDelegate != null) &&
								(oSinkHelper.m_PrivacyImpactedStateChangeDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									// Setting the list to null here means that later
									// PrivacyImpactedStateChange adds, and adds for any other
									// event, are ignored.
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// ProgressChange handlers follow the same scheme, through the helper's ProgressChange
		/// field.
		/// </summary>
		event ADXIEProgressChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.ProgressChange
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_ProgressChangeDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						// Each ProgressChange handler is advised on its own, so that removing it
						// later affects only its own connection.
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							// Example: with helpers for ProgressChange, PropertyChange and
							// TitleChange, removing the ProgressChange handler matches at index 0,
							// so only one comparison runs before the removal.
							if ((oSinkHelper.m_ProgressChangeDelegate != null) &&
								(oSinkHelper.m_ProgressChangeDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// PropertyChange handlers use the helper's PropertyChange field in the same pattern.
		/// </summary>
		event ADXIEPropertyChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.PropertyChange
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					// Only the PropertyChange field is assigned, so this helper's ProgressChange
					// field stays unassigned even though the names are alike.
					oSinkHelper.m_PropertyChangeDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_PropertyChangeDelegate != null) &&
								(oSinkHelper.m_PropertyChangeDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								// With no connection point, this break ends the removal with the
								// helper out of the list and nothing released.
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// SetSecureLockIcon handlers are wrapped and connected the same way, through the helper's
		/// SetSecureLockIcon field.
		/// </summary>
		event ADXIESetSecureLockIconEventHandler_Internal ADXIEWebBrowserEvents_Event.SetSecureLockIcon
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_SetSecureLockIconDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					// If there is no connection point yet, the SetSecureLockIcon helper is only
					// stored and will not receive events from this add.
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_SetSecureLockIconDelegate != null) &&
								(oSinkHelper.m_SetSecureLockIconDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								// The connection point is released only if this SetSecureLockIcon
								// helper was the single entry in the shared list.
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// StatusTextChange handlers follow the same scheme, through the helper's StatusTextChange
		/// field.
		/// </summary>
		event ADXIEStatusTextChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.StatusTextChange
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_StatusTextChangeDelegate = value;
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						// The cookie is stored on the StatusTextChange helper right after Advise,
						// ready for the matching Unadvise.
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							// Because delegates are compared by equality, removing a different
							// delegate to the same handler method and target still takes out this
							// StatusTextChange helper.
							if ((oSinkHelper.m_StatusTextChangeDelegate != null) &&
								(oSinkHelper.m_StatusTextChangeDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
		/// <summary>
		/// TitleChange handlers use the helper's TitleChange field. Like every other event here,
		/// they share the one list and connection point.
		/// </summary>
		event ADXIETitleChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.TitleChange
		{
			add
			{
				if (m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper oSinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
					oSinkHelper.m_TitleChangeDelegate = value;
					// The TitleChange helper is appended at the end of the list, so a remove for
					// it walks past any helpers added earlier.
					m_aEventSinkHelpers.Add(oSinkHelper);
					if (m_ConnectionPoint != null)
					{
						int nConnectionCookie;
						m_ConnectionPoint.Advise(oSinkHelper, out nConnectionCookie);
						oSinkHelper.m_dwCookie = nConnectionCookie;
					}
				}
			}
			remove
			{
				if (m_aEventSinkHelpers != null)
				{
					int I = 0;
					int nCount = m_aEventSinkHelpers.Count;
					if (nCount > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper oSinkHelper =
								(ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[I];
							if ((oSinkHelper.m_TitleChangeDelegate != null) &&
								(oSinkHelper.m_TitleChangeDelegate.Equals(value)))
							{
								m_aEventSinkHelpers.RemoveAt(I);
								if (m_ConnectionPoint == null)
									break;
								// The TitleChange helper's own cookie is used here, so only its
								// connection is dropped from the connection point.
								m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
								if (nCount <= 1)
								{
									// If TitleChange was the last subscription of any kind, the
									// connection point is released here, and adds are ignored
									// while the list is null.
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
						while (++I < nCount);
					}
				}
			}
		}
	}
}
