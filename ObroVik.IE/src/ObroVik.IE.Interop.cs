using System;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
    /// <summary>
    /// The browser hands itself to a Browser Helper Object, and a band site to a band, through
    /// SetSite; null is passed before the object is released.
    /// </summary>
    [ComImport]
    [Guid("FC4801A3-2BA9-11CF-A229-00AA003D7352")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectWithSite
    {
        [PreserveSig]
        int SetSite([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkSite);

        [PreserveSig]
        int GetSite(ref Guid riid, out IntPtr ppvSite);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINTL
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// What a band tells its site about itself: sizes, title and mode.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DESKBANDINFO
    {
        public uint dwMask;
        public POINTL ptMinSize;
        public POINTL ptMaxSize;
        public POINTL ptIntegral;
        public POINTL ptActual;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string wszTitle;
        public uint dwModeFlags;
        public int crBkgnd;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct tagPOINT
    {
        public int x;
        public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MSG
    {
        public IntPtr hwnd;
        public uint message;
        public IntPtr wParam;
        public IntPtr lParam;
        public uint time;
        public tagPOINT pt;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct __MIDL_IWinTypes_0009
    {
        [FieldOffset(0)]
        public int hInproc;
        [FieldOffset(0)]
        public int hRemote;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _RemotableHandle
    {
        public int fContext;
        public __MIDL_IWinTypes_0009 u;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct tagBIND_OPTS2
    {
        public uint cbStruct;
        public uint grfFlags;
        public uint grfMode;
        public uint dwTickCountDeadline;
        public uint dwTrackFlags;
        public uint dwClassContext;
        public uint locale;
        public IntPtr pServerInfo;
    }

    /// <summary>
    /// The document's UI handler; no member is called by this library.
    /// </summary>
    [ComImport]
    [Guid("BD3F23C0-D43E-11CF-893B-00AA00BDCE1A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDocHostUIHandler
    {
    }

    /// <summary>
    /// Window state flags of the WindowStateChanged browser event.
    /// </summary>
    [Flags]
    public enum ADXIEWindowState : int
    {
        wsUserVisible = 0x1,
        wsEnabled = 0x2,
        wsUserVisibleValid = 0x10000,
        wsEnabledValid = 0x20000
    }

    public static class ExplorerGUIDs
    {
        /// <summary>
        /// A field, since callers pass it by reference.
        /// </summary>
        public static Guid IID_IAccessible = new Guid("618736E0-3C3D-11CF-810C-00AA00389B71");
    }
}

namespace ObroVik.IE.WB
{
    /// <summary>
    /// A moniker handed to the HTML dialog helper; no member is called by this library.
    /// </summary>
    [ComImport]
    [Guid("0000000F-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMoniker
    {
    }
}

namespace ObroVik.IE
{
    /// <summary>
    /// A band site's window, the one the band's window becomes a child of.
    /// </summary>
    [ComImport]
    [Guid("00000114-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleWindow
    {
        void GetWindow(out IntPtr phwnd);
        void ContextSensitiveHelp(bool fEnterMode);
    }

    /// <summary>
    /// COM's service provider: a band site hands out the browser it belongs to.
    /// </summary>
    [ComImport]
    [Guid("6D5140C1-7436-11CE-8034-00AA006009FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleServiceProvider
    {
        [PreserveSig]
        int QueryService(ref Guid guidService, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvObject);
    }
}
