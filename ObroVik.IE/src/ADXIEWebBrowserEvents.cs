/*
 * Declares the browser's event dispatch interface and a matching set of .NET events. The browser
 * calls a sink through IDispatch and picks the method by DispId, not by position, so the methods
 * can be listed alphabetically but each id must match the one the browser sends. The events
 * interface has one event for each sink method, under the same name. It is not COM-visible, so
 * only managed code uses it.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
    /// <summary>
    /// The browser's event interface (DWebBrowserEvents2). The browser calls a sink by dispatch id,
    /// so each method carries the id the browser uses for that event.
    /// </summary>
    [ComImport]
    [Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    internal interface ADXIEWebBrowserEvents
    {
        /// <summary>
        /// pDisp is the browser object of the window or frame that is navigating. url, flags,
        /// target frame, post data and headers arrive as VARIANTs by reference. The browser reads
        /// cancel back after the call, so a sink that sets it to true stops this navigation.
        /// </summary>
        [DispId(250)] void BeforeNavigate2([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url, [In] ref object flags, [In] ref object targetFrameName, [In] ref object postData, [In] ref object headers, [In, Out] ref bool cancel);
        [DispId(268)] void ClientToHostWindow([In, Out] ref int cx, [In, Out] ref int cy);
        [DispId(105)] void CommandStateChange([In] int command, [In] bool enable);
        /// <summary>
        /// This fires for each frame as well as for the top page, and pDisp tells which one
        /// finished.
        /// </summary>
        [DispId(259)] void DocumentComplete([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url);
        [DispId(106)] void DownloadBegin();
        [DispId(104)] void DownloadComplete();
        [DispId(270)] void FileDownload([In] bool activeDocument, [In, Out] ref bool cancel);
        [DispId(252)] void NavigateComplete2([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url);
        /// <summary>
        /// statusCode holds the failed request's status as a VARIANT. Setting cancel to true keeps
        /// the browser's own error page from showing.
        /// </summary>
        [DispId(271)] void NavigateError([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object url, [In] ref object frame, [In] ref object statusCode, [In, Out] ref bool cancel);
        /// <summary>
        /// ppDisp goes both in and out. A sink may hand back a browser object for the new window to
        /// open in, or set cancel to stop the window from opening.
        /// </summary>
        [DispId(251)] void NewWindow2([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool cancel);
        /// <summary>
        /// This is the same as NewWindow2, plus request flags, the URL of the page that asked and
        /// the URL requested, the last two passed as BSTRs.
        /// </summary>
        [DispId(273)] void NewWindow3([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool cancel, [In] uint dwFlags, [In, MarshalAs(UnmanagedType.BStr)] string bstrUrlContext, [In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        [DispId(258)] void OnFullScreen([In] bool fullScreen);
        [DispId(256)] void OnMenuBar([In] bool menuBar);
        [DispId(253)] void OnQuit();
        [DispId(257)] void OnStatusBar([In] bool statusBar);
        [DispId(260)] void OnTheaterMode([In] bool theaterMode);
        [DispId(255)] void OnToolBar([In] bool toolBar);
        [DispId(254)] void OnVisible([In] bool visible);
        [DispId(225)] void PrintTemplateInstantiation([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp);
        [DispId(226)] void PrintTemplateTeardown([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp);
        [DispId(272)] void PrivacyImpactedStateChange([In] bool bImpacted);
        [DispId(108)] void ProgressChange([In] int progress, [In] int progressMax);
        [DispId(112)] void PropertyChange([In, MarshalAs(UnmanagedType.BStr)] string szProperty);
        [DispId(269)] void SetSecureLockIcon([In] int secureLockIcon);
        [DispId(102)] void StatusTextChange([In, MarshalAs(UnmanagedType.BStr)] string text);
        [DispId(113)] void TitleChange([In, MarshalAs(UnmanagedType.BStr)] string text);
        [DispId(227)] void UpdatePageStatus([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In] ref object nPage, [In] ref object fDone);
        /// <summary>
        /// Setting cancel to true keeps the window from closing.
        /// </summary>
        [DispId(263)] void WindowClosing([In] bool isChildWindow, [In, Out] ref bool cancel);
        [DispId(267)] void WindowSetHeight([In] int height);
        [DispId(264)] void WindowSetLeft([In] int left);
        [DispId(262)] void WindowSetResizable([In] bool resizable);
        [DispId(265)] void WindowSetTop([In] int top);
        [DispId(266)] void WindowSetWidth([In] int width);
        [DispId(282)] void SetPhishingFilterStatus([In] int phishingFilterStatus);
        /// <summary>
        /// dwValidFlagsMask tells which bits of dwWindowStateFlags are meaningful. For example,
        /// with the ADXIEWindowState values, wsUserVisibleValid (0x10000) in the mask means the
        /// wsUserVisible bit (0x1) of the flags can be read.
        /// </summary>
        [DispId(283)] void WindowStateChanged([In] uint dwWindowStateFlags, [In] uint dwValidFlagsMask);
    }

    /// <summary>
    /// The browser events as .NET events; subscribing advises a sink for that event.
    /// </summary>
    [ComVisible(false)]
    internal interface ADXIEWebBrowserEvents_Event
    {
        /// <summary>
        /// Each event has the name of a sink method above. A BeforeNavigate2 handler, for example,
        /// stands for the call the browser makes through DispId 250.
        /// </summary>
        event ADXIEBeforeNavigate2EventHandler_Internal BeforeNavigate2;
        event ADXIEClientToHostWindowEventHandler_Internal ClientToHostWindow;
        event ADXIECommandStateChangeEventHandler_Internal CommandStateChange;
        event ADXIEDocumentCompleteEventHandler_Internal DocumentComplete;
        event ADXIEDownloadBeginEventHandler_Internal DownloadBegin;
        event ADXIEDownloadCompleteEventHandler_Internal DownloadComplete;
        event ADXIEFileDownloadEventHandler_Internal FileDownload;
        event ADXIENavigateComplete2EventHandler_Internal NavigateComplete2;
        event ADXIENavigateErrorEventHandler_Internal NavigateError;
        event ADXIENewWindow2EventHandler_Internal NewWindow2;
        event ADXIENewWindow3EventHandler_Internal NewWindow3;
        event ADXIEOnFullScreenEventHandler_Internal OnFullScreen;
        event ADXIEOnMenuBarEventHandler_Internal OnMenuBar;
        event ADXIEOnQuitEventHandler_Internal OnQuit;
        event ADXIEOnStatusBarEventHandler_Internal OnStatusBar;
        event ADXIEOnTheaterModeEventHandler_Internal OnTheaterMode;
        event ADXIEOnToolBarEventHandler_Internal OnToolBar;
        event ADXIEOnVisibleEventHandler_Internal OnVisible;
        event ADXIEPrintTemplateInstantiationEventHandler_Internal PrintTemplateInstantiation;
        event ADXIEPrintTemplateTeardownEventHandler_Internal PrintTemplateTeardown;
        event ADXIEPrivacyImpactedStateChangeEventHandler_Internal PrivacyImpactedStateChange;
        event ADXIEProgressChangeEventHandler_Internal ProgressChange;
        event ADXIEPropertyChangeEventHandler_Internal PropertyChange;
        event ADXIESetSecureLockIconEventHandler_Internal SetSecureLockIcon;
        event ADXIEStatusTextChangeEventHandler_Internal StatusTextChange;
        event ADXIETitleChangeEventHandler_Internal TitleChange;
        event ADXIEUpdatePageStatusEventHandler_Internal UpdatePageStatus;
        event ADXIEWindowClosingEventHandler_Internal WindowClosing;
        event ADXIEWindowSetHeightEventHandler_Internal WindowSetHeight;
        event ADXIEWindowSetLeftEventHandler_Internal WindowSetLeft;
        event ADXIEWindowSetResizableEventHandler_Internal WindowSetResizable;
        event ADXIEWindowSetTopEventHandler_Internal WindowSetTop;
        event ADXIEWindowSetWidthEventHandler_Internal WindowSetWidth;
        event ADXIESetPhishingFilterStatusEventHandler_Internal SetPhishingFilterStatus;
        event ADXIEWindowStateChangedEventHandler_Internal WindowStateChanged;
    }
}
