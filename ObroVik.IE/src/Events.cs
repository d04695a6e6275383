/*
 * Declares the public handler delegates that user code attaches to browser, toolbar, command and
 * shortcut events, plus enums that type some of their arguments. Simple notifications pass plain
 * values such as bool, int and string. Events whose internal signature has ref or cancel
 * parameters, such as BeforeNavigate2, NewWindow3 and WindowClosing, take a single event-args
 * object instead. The enums name secure lock icon levels, NewWindow3 flag bits and a native window
 * filter.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using HWND = System.IntPtr;

namespace ObroVik.IE
{
	/// <summary>
	/// Public handler types raised to user code. These carry converted types, such as string URLs
	/// and enum codes, instead of the raw ref VARIANT arguments.
	/// </summary>
	[ComVisible(false)]
    public delegate void ADXIEOnStatusBar_EventHandler(bool statusBar);

    [ComVisible(false)]
    public delegate void ADXIEOnMenuBar_EventHandler(bool menuBar);

    [ComVisible(false)]
    public delegate void ADXIEOnVisible_EventHandler(bool visible);

    [ComVisible(false)]
    public delegate void ADXIEOnTheaterMode_EventHandler(bool theaterMode);

    [ComVisible(false)]
    public delegate void ADXIEOnFullScreen_EventHandler(bool fullScreen);

    [ComVisible(false)]
    public delegate void ADXIEOnToolBar_EventHandler(bool toolBar);

    [ComVisible(false)]
    public delegate void ADXIEPropertyChange_EventHandler(string szProperty);

    /// <summary>
    /// url is a string here, where the internal delegate passes it as ref object.
    /// </summary>
    [ComVisible(false)]
    public delegate void ADXIEDocumentComplete_EventHandler(object pDisp, string url);

    [ComVisible(false)]
    public delegate void ADXIETitleChange_EventHandler(string text);

    [ComVisible(false)]
    public delegate void ADXIEStatusTextChange_EventHandler(string text);

    [ComVisible(false)]
    public delegate void ADXIEProgressChange_EventHandler(int progress, int progressMax);

    /// <summary>
    /// command is typed with ADXIECommandStateChangeConstants, which includes -1 for a general
    /// command update.
    /// </summary>
    [ComVisible(false)]
    public delegate void ADXIECommandStateChange_EventHandler(ADXIECommandStateChangeConstants command,
                                                                bool enable);

    [ComVisible(false)]
    public delegate void ADXIEDownloadBegin_EventHandler();

    [ComVisible(false)]
    public delegate void ADXIEDownloadComplete_EventHandler();

    /// <summary>
    /// Like the other args-based handlers below, it takes one object in place of the internal
    /// delegate's ref parameters.
    /// </summary>
    [ComVisible(false)]
    public delegate void ADXIEClientToHostWindow_EventHandler(ADXIEClientToHostWindowEventArgs e);

    [ComVisible(false)]
    public delegate void ADXIEFileDownload_EventHandler(ADXIEFileDownloadEventArgs e);

    [ComVisible(false)]
    public delegate void ADXIENavigateComplete2_EventHandler(ADXIENavigateComplete2EventArgs e);

    [ComVisible(false)]
    public delegate void ADXIENavigateError_EventHandler(ADXIENavigateErrorEventArgs e);

    [ComVisible(false)]
    public delegate void ADXIENewWindow2_EventHandler(ADXIENewWindow2EventArgs e);

    [ComVisible(false)]
    public delegate void ADXIENewWindow3_EventHandler(ADXIENewWindow3EventArgs e);

    [ComVisible(false)]
    public delegate void ADXIEPrintTemplateInstantiation_EventHandler(object pDisp);

    [ComVisible(false)]
    public delegate void ADXIEPrintTemplateTeardown_EventHandler(object pDisp);

    [ComVisible(false)]
    public delegate void ADXIEUpdatePageStatus_EventHandler(ADXIEUpdatePageStatusEventArgs e);

    [ComVisible(false)]
    public delegate void ADXIEPrivacyImpactedStateChange_EventHandler(bool bImpacted);

    [ComVisible(false)]
    public delegate void ADXIEOnQuit_EventHandler();

	/// <summary>
	/// The HTML document is typed as object, so the signature requires no particular document
	/// interface.
	/// </summary>
	[ComVisible(false)]
    public delegate void ADXIECommandClick_EventHandler(object sender, object htmlDoc);

    [ComVisible(false)]
    public delegate void ADXIEMenuItemClick_EventHandler(object sender, object htmlDoc);

    [ComVisible(false)]
    public delegate void ADXIESendMessage_EventHandler(ADXIESendMessageEventArgs e);

    /// <summary>
    /// DoAction in ADXIEKeyboardShortcut invokes this with the shortcut component itself as sender.
    /// </summary>
    [ComVisible(false)]
    public delegate void ADXIEKeyboardShortcut_EventHandler(object sender);

    [ComVisible(false)]
    public delegate void ADXIEBeforeNavigate2_EventHandler(ADXIEBeforeNavigate2EventArgs e);

    [ComVisible(false)]
    public delegate void ADXIEError_EventHandler(ADXIEErrorEventArgs e);

    [ComVisible(false)]
    public delegate void ADXIETabChanging_EventHandler(object sender);

    /// <summary>
    /// Unlike TabChanging, which carries only the sender, this adds a success flag.
    /// </summary>
    [ComVisible(false)]
    public delegate void ADXIETabChanged_EventHandler(object sender, bool success);

    [ComVisible(false)]
    public delegate void ADXIEBeforeShow_EventHandler(object sender, ADXIEBeforeShowEventArgs e);

    [ComVisible(false)]
    public delegate void ADXIEBeforeHide_EventHandler(object sender, ADXIEBeforeHideEventArgs e);

    /// <summary>
    /// threadId is passed as an Int32.
    /// </summary>
    [ComVisible(false)]
    public delegate void ADXIEConnect_EventHandler(object sender, Int32 threadId);

    /// <summary>
    /// Values are implicit and run from 0 (unsecure) to 6 (128-bit). Reordering the members changes
    /// their numbers.
    /// </summary>
    [ComVisible(false)]
    public enum ADXIESecureLockIconConstants
    {
        slcSecureLockIconUnsecure,
        slcSecureLockIconMixed,
        slcSecureLockIconSecureUnknownBits,
        /// <summary>
        /// Secure40Bit is 3 because it is the fourth member counting from zero.
        /// </summary>
        slcSecureLockIconSecure40Bit,
        slcSecureLockIconSecure56Bit,
        slcSecureLockIconSecureFortezza,
        slcSecureLockIconSecure128Bit,
    }

    /// <summary>
    /// Unlike the lock icon, the phishing filter status has no enum and stays an int.
    /// </summary>
    [ComVisible(false)]
    public delegate void ADXIESetPhishingFilterStatus_EventHandler(int phishingFilterStatus);

    /// <summary>
    /// The internal delegate delivers an int, which this signature types as the enum.
    /// </summary>
    [ComVisible(false)]
    public delegate void ADXIESetSecureLockIcon_EventHandler(ADXIESecureLockIconConstants secureLockIcon);

    /// <summary>
    /// Bit flags for the dwFlags argument of NewWindow3. Several can be set at once.
    /// </summary>
    [ComVisible(false), Flags]
    public enum ADXIENWMF : int
    {
        /// <summary>
        /// Each member is a distinct bit, so a dwFlags value of 0x0006 means nwfUserInited together
        /// with nwfFirstUserInited.
        /// </summary>
        nwfUnloading = 0x0001,
        nwfUserInited = 0x0002,
        nwfFirstUserInited = 0x0004,
        nwfOverrideKey = 0x0008,
        nwfShowHelp = 0x0010,
        nwfHtmlDialog = 0x0020,
        nwfFromProxy = 0x0040
    }

    /// <summary>
    /// Plain enumeration, not flags. The value nwfAll = 0 is the default.
    /// </summary>
    [ComVisible(false)]
    public enum ADXIENativeWindowsFilter
    {
        nwfAll = 0,
        nwfProcess = 1,
        nwfMainWindow = 2
    }

    /// <summary>
    /// Takes an args object where the internal delegate has isChildWindow and a ref cancel.
    /// </summary>
    [ComVisible(false)]
    public delegate void ADXIEWindowClosing_EventHandler(ADXIEWindowClosingEventArgs e);

    /// <summary>
    /// The window position and size setters keep the plain int or bool of their internal delegates.
    /// </summary>
    [ComVisible(false)]
    public delegate void ADXIEWindowSetHeight_EventHandler(int height);

    [ComVisible(false)]
    public delegate void ADXIEWindowSetLeft_EventHandler(int left);

    [ComVisible(false)]
    public delegate void ADXIEWindowSetResizable_EventHandler(bool resizable);

    [ComVisible(false)]
    public delegate void ADXIEWindowSetTop_EventHandler(int top);

    [ComVisible(false)]
    public delegate void ADXIEWindowSetWidth_EventHandler(int width);

    /// <summary>
    /// flags and validMask are ADXIEWindowState values here, where the internal delegate takes two
    /// uint words.
    /// </summary>
    [ComVisible(false)]
    public delegate void ADXIEWindowStateChanged_EventHandler(ADXIEWindowState flags, ADXIEWindowState validMask);
}
