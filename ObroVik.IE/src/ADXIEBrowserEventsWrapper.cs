/*
 * Declares internal delegate types whose signatures mirror the browser's COM event methods, one
 * per event, with marshaling attributes on each parameter. Object parameters marked IDispatch
 * carry browser or frame objects, strings marked BStr carry COM strings, and ref parameters marked
 * In and Out let a handler write a value back, such as a cancel flag or a size. Events.cs declares
 * the public handler types for the same events, with converted arguments in place of these raw
 * shapes.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObroVik.IE
{
    /// <summary>
    /// Internal delegates that mirror the COM browser-event signatures. Ref object parameters carry
    /// VARIANT arguments, and ref bool cancel lets a handler veto the action by setting it to true.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEBeforeNavigate2EventHandler_Internal(
                            [In, MarshalAs(UnmanagedType.IDispatch)] object pDisp,
                            [In] ref Object url,
                            [In] ref Object flags,
                            [In] ref Object targetFrameName,
                            [In] ref Object postData,
                            [In] ref Object headers,
                            [In] [Out] ref bool cancel
                            );
    /// <summary>
    /// Both cx and cy are marked In and Out, so when marshaled a handler's new width or height goes
    /// back to the caller; for example, changing cx from 800 to 1024 returns 1024.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEClientToHostWindowEventHandler_Internal([In, Out] ref int cx,
                                [In, Out] ref int cy
                                );
    /// <summary>
    /// command is a raw int here, while the public counterpart types it as
    /// ADXIECommandStateChangeConstants.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIECommandStateChangeEventHandler_Internal(
                                [In] int command,
                                [In] bool enable
                                );
    /// <summary>
    /// url is ref but marked only In, so when marshaled a change made by the handler is not copied
    /// back to the caller.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEDocumentCompleteEventHandler_Internal([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp,
                                [In] ref object url
                                );
    /// <summary>
    /// Download start and end notifications carry no arguments at all.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEDownloadBeginEventHandler_Internal();
    [ComVisible(false)]
    internal delegate void ADXIEDownloadCompleteEventHandler_Internal();
    /// <summary>
    /// bActiveDocument is input only, while cancel is In and Out so a handler's true can flow back.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEFileDownloadEventHandler_Internal([In] bool bActiveDocument,
                                [In, Out] ref bool cancel
                                );
    /// <summary>
    /// Same pDisp and url shape as DocumentComplete, but the public counterpart wraps them in an
    /// args object.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIENavigateComplete2EventHandler_Internal(
                                [In, MarshalAs(UnmanagedType.IDispatch)] object pDisp,
                                [In] ref Object url
                                );
    /// <summary>
    /// statusCode arrives as a VARIANT through ref object rather than as an int, and only cancel is
    /// marked to flow back.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIENavigateErrorEventHandler_Internal(
                                [In, MarshalAs(UnmanagedType.IDispatch)] object pDisp,
                                [In] ref object url,
                                [In] ref object frame,
                                [In] ref object statusCode,
                                [In, Out] ref bool cancel
                                );
    /// <summary>
    /// ppDisp is in/out: a handler may replace it with the object that should host the new window.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIENewWindow2EventHandler_Internal(
                                [In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp,
                                [In, Out] ref bool cancel
                                );
    /// <summary>
    /// The cancel flag is marshaled as a VARIANT_BOOL. dwFlags carries values that line up with the
    /// ADXIENWMF flags.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIENewWindow3EventHandler_Internal(
                                [In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp,
                                [In, Out] ref bool cancel, // VARIANT_BOOL
                                [In] uint dwFlags,
                                [In, MarshalAs(UnmanagedType.BStr)] string bstrUrlContext,
                                [In, MarshalAs(UnmanagedType.BStr)] string bstrUrl
                                );
    /// <summary>
    /// This and the following single-bool delegates report the new on or off state of one browser
    /// feature.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEOnFullScreenEventHandler_Internal([In] bool fullScreen);
    [ComVisible(false)]
    internal delegate void ADXIEOnMenuBarEventHandler_Internal([In] bool menuBar);
    [ComVisible(false)]
    internal delegate void ADXIEOnQuitEventHandler_Internal();
    [ComVisible(false)]
    internal delegate void ADXIEOnStatusBarEventHandler_Internal([In] bool statusBar);
    [ComVisible(false)]
    internal delegate void ADXIEOnTheaterModeEventHandler_Internal([In] bool theaterMode);
    [ComVisible(false)]
    internal delegate void ADXIEOnToolBarEventHandler_Internal([In] bool toolBar);
    [ComVisible(false)]
    internal delegate void ADXIEOnVisibleEventHandler_Internal([In] bool visible);
    /// <summary>
    /// Print template creation and teardown pass only the IDispatch object involved.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEPrintTemplateInstantiationEventHandler_Internal(
                                [In, MarshalAs(UnmanagedType.IDispatch)] object pDisp
                                );
    [ComVisible(false)]
    internal delegate void ADXIEPrintTemplateTeardownEventHandler_Internal(
                                [In, MarshalAs(UnmanagedType.IDispatch)] object pDisp
                                );
    [ComVisible(false)]
    internal delegate void ADXIEPrivacyImpactedStateChangeEventHandler_Internal([In] bool bImpacted);
    /// <summary>
    /// progressMax is the total against which progress is measured.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEProgressChangeEventHandler_Internal([In] int progress,
                                [In] int progressMax
                                );
    /// <summary>
    /// The changed property's name arrives as a BSTR marshaled to a string.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEPropertyChangeEventHandler_Internal([In, MarshalAs(UnmanagedType.BStr)] string szProperty);
    /// <summary>
    /// Phishing filter status stays a plain int, as it does in its public counterpart.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIESetPhishingFilterStatusEventHandler_Internal([In] int phishingFilterStatus);
    /// <summary>
    /// secureLockIcon is an int here; the public handler takes ADXIESecureLockIconConstants
    /// instead.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIESetSecureLockIconEventHandler_Internal([In] int secureLockIcon);
    [ComVisible(false)]
    internal delegate void ADXIEStatusTextChangeEventHandler_Internal(
                                [In, MarshalAs(UnmanagedType.BStr)] string text
                                );
    [ComVisible(false)]
    internal delegate void ADXIETitleChangeEventHandler_Internal([In, MarshalAs(UnmanagedType.BStr)] string text);
    /// <summary>
    /// nPage and fDone are VARIANTs passed by ref and marked only In, so when marshaled the handler
    /// can read them but its changes are not returned.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEUpdatePageStatusEventHandler_Internal([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp,
                                [In] ref object nPage,
                                [In] ref object fDone
                                );
    /// <summary>
    /// isChildWindow is input only; cancel is In and Out, matching the veto pattern of the other
    /// cancellable events.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEWindowClosingEventHandler_Internal([In] bool isChildWindow, [In, Out] ref bool cancel);
    /// <summary>
    /// The set-position and set-size notifications pass one int each, and the resizable one passes
    /// a bool.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEWindowSetHeightEventHandler_Internal([In] int height);
    [ComVisible(false)]
    internal delegate void ADXIEWindowSetLeftEventHandler_Internal([In] int left);
    [ComVisible(false)]
    internal delegate void ADXIEWindowSetResizableEventHandler_Internal([In] bool resizable);
    [ComVisible(false)]
    internal delegate void ADXIEWindowSetTopEventHandler_Internal([In] int top);
    [ComVisible(false)]
    internal delegate void ADXIEWindowSetWidthEventHandler_Internal([In] int width);
    /// <summary>
    /// Both arguments are unsigned flags words; the public counterpart types them as
    /// ADXIEWindowState.
    /// </summary>
    [ComVisible(false)]
    internal delegate void ADXIEWindowStateChangedEventHandler_Internal([In] uint dwWindowStateFlags, [In] uint dwValidFlagsMask);
}
