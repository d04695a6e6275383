/*
 * Declares managed views of COM interfaces for hosting and listening to an HTML document, plus
 * shell band and bind-context interfaces. The two dispatch interfaces are event sinks: the source
 * calls them through IDispatch, and each call is routed by the DispId on the method. Their member
 * order is therefore free, but each id must match what the source sends. The four IUnknown-based
 * interfaces are called through vtable slots in declaration order, so their methods must keep
 * their sequence. ComImport means no code lives here: calls reach a COM object, or a managed class
 * implementing the interface.
 */
namespace ObroVik.IE {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System;
    
    
    /// <summary>
    /// Event sink for a scriptlet bridge object. A class implementing this interface and connected
    /// as the sink receives calls through IDispatch::Invoke. Any event whose id is not listed here
    /// has no handler.
    /// </summary>
    [ComImport()]
    [Guid("A6D897FF-0A95-11D1-B0BA-006008166E11")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    internal interface IDWebBridgeEvents {
        
        /// <summary>
        /// The name arrives as a BSTR and eventData as a VARIANT (UnmanagedType.Struct). eventData
        /// can therefore hold any automation type, or be empty, and handlers must check its runtime
        /// type before using it.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onscriptletevent([In] [MarshalAs(UnmanagedType.BStr)] string name, [In] [MarshalAs(UnmanagedType.Struct)] object eventData);
        
        [DispId(-609)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onreadystatechange();
        
        /// <summary>
        /// PreserveSig makes the bool the method's real return value, handed back to the caller of
        /// Invoke rather than being wrapped as an HRESULT. An exception thrown here therefore
        /// surfaces to the event source as a failed Invoke, not as a normal return value.
        /// </summary>
        [DispId(-600)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onclick();
        
        [DispId(-601)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool ondblclick();
        
        /// <summary>
        /// The ids are listed as -602, -604 and -603, out of numeric order. Because dispatch
        /// matches by id and not by position, moving these members changes nothing, while editing
        /// an id silently disconnects that handler.
        /// </summary>
        [DispId(-602)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onkeydown();
        
        [DispId(-604)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onkeyup();
        
        [DispId(-603)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onkeypress();
        
        [DispId(-605)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmousedown();
        
        [DispId(-606)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmousemove();
        
        [DispId(-607)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmouseup();
    }
    
    /// <summary>
    /// Dispatch event sink with one handler per element event, each bound by its DispId. The ids
    /// fall into two groups: large negative values and small positive ones in the 1000s. Both
    /// groups work the same way, because only equality with the id the source sends matters.
    /// </summary>
    [ComImport()]
    [Guid("3050F2BD-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    internal interface HTMLOptionButtonElementEvents {
        
        /// <summary>
        /// Handlers declared to return bool pass that value back through Invoke, and the void ones
        /// return nothing. Changing a handler between bool and void changes the result the source
        /// receives, so the signature should stay as declared.
        /// </summary>
        [DispId(-2147418102)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onhelp();
        
        [DispId(-600)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onclick();
        
        [DispId(-601)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool ondblclick();
        
        [DispId(-603)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onkeypress();
        
        [DispId(-602)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onkeydown();
        
        [DispId(-604)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onkeyup();
        
        /// <summary>
        /// onmouseout and onmouseover carry neighbouring ids, -2147418103 and -2147418104. Keep
        /// each id with its own handler, since swapping them would send one event to the other's
        /// code.
        /// </summary>
        [DispId(-2147418103)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmouseout();
        
        [DispId(-2147418104)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmouseover();
        
        [DispId(-606)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmousemove();
        
        [DispId(-605)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmousedown();
        
        [DispId(-607)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmouseup();
        
        [DispId(-2147418100)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onselectstart();
        
        [DispId(-2147418095)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onfilterchange();
        
        [DispId(-2147418101)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool ondragstart();
        
        [DispId(-2147418108)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onbeforeupdate();
        
        [DispId(-2147418107)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onafterupdate();
        
        [DispId(-2147418099)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onerrorupdate();
        
        [DispId(-2147418106)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onrowexit();
        
        [DispId(-2147418105)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onrowenter();
        
        [DispId(-2147418098)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void ondatasetchanged();
        
        [DispId(-2147418097)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void ondataavailable();
        
        [DispId(-2147418096)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void ondatasetcomplete();
        
        [DispId(-2147418094)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onlosecapture();
        
        [DispId(-2147418093)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onpropertychange();
        
        /// <summary>
        /// One of the positive ids. These bind exactly like the negative ones, and the sign has no
        /// effect on dispatch.
        /// </summary>
        [DispId(1014)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onscroll();
        
        [DispId(-2147418111)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onfocus();
        
        [DispId(-2147418112)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onblur();
        
        [DispId(1016)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onresize();
        
        [DispId(-2147418092)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool ondrag();
        
        [DispId(-2147418091)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void ondragend();
        
        [DispId(-2147418090)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool ondragenter();
        
        [DispId(-2147418089)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool ondragover();
        
        [DispId(-2147418088)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void ondragleave();
        
        [DispId(-2147418087)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool ondrop();
        
        [DispId(-2147418083)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onbeforecut();
        
        [DispId(-2147418086)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool oncut();
        
        [DispId(-2147418082)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onbeforecopy();
        
        [DispId(-2147418085)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool oncopy();
        
        [DispId(-2147418081)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onbeforepaste();
        
        [DispId(-2147418084)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onpaste();
        
        [DispId(1023)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool oncontextmenu();
        
        [DispId(-2147418080)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onrowsdelete();
        
        [DispId(-2147418079)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onrowsinserted();
        
        [DispId(-2147418078)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void oncellchange();
        
        /// <summary>
        /// The same id, -609, and the same signature appear on IDWebBridgeEvents. A single public
        /// onreadystatechange method in a class implementing both interfaces therefore satisfies
        /// both.
        /// </summary>
        [DispId(-609)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onreadystatechange();
        
        [DispId(1027)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onbeforeeditfocus();
        
        [DispId(1030)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onlayoutcomplete();
        
        [DispId(1031)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onpage();
        
        [DispId(1034)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onbeforedeactivate();
        
        [DispId(1047)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onbeforeactivate();
        
        [DispId(1035)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmove();
        
        [DispId(1036)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool oncontrolselect();
        
        [DispId(1038)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onmovestart();
        
        [DispId(1039)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmoveend();
        
        [DispId(1040)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onresizestart();
        
        [DispId(1041)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onresizeend();
        
        [DispId(1042)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmouseenter();
        
        [DispId(1043)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onmouseleave();
        
        /// <summary>
        /// onmousewheel's id, 1033, sits between 1043 and 1044 in the list. This placement is
        /// harmless only because the interface is IDispatch-based.
        /// </summary>
        [DispId(1033)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onmousewheel();
        
        [DispId(1044)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onactivate();
        
        [DispId(1045)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void ondeactivate();
        
        [DispId(1048)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onfocusin();
        
        [DispId(1049)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onfocusout();
        
        [DispId(1001)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool onchange();
        
        [DispId(1006)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onselect();
        
        [DispId(1003)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onload();
        
        [DispId(1002)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onerror();
        
        /// <summary>
        /// Last handler, with id 1000. New handlers can be appended anywhere in this interface,
        /// provided their ids are unique within it.
        /// </summary>
        [DispId(1000)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void onabort();
    }
    
    /// <summary>
    /// IUnknown-based, so SetUIHandler is reached by vtable slot. It must stay the first declared
    /// member, directly after the IUnknown methods the runtime supplies.
    /// </summary>
    [Guid("3050F3F0-98B5-11CF-BB82-00AA00BDCE0B")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ICustomDoc {
        
        /// <summary>
        /// Hands the document an IDocHostUIHandler implementation, marshalled as a COM interface
        /// pointer. The document can then call back into that object, so it has to stay alive while
        /// the document uses it.
        /// </summary>
        void SetUIHandler([In] [MarshalAs(UnmanagedType.Interface)] IDocHostUIHandler pUIHandler);
    }
    
    /// <summary>
    /// Public, unlike the other interfaces here. The first five methods repeat base-interface
    /// members ahead of GetBandInfo, because .NET interop does not lay out inherited COM
    /// interfaces. Deleting or reordering any of them shifts every later slot.
    /// </summary>
    [Guid("EB0FE172-1A3A-11D0-89B3-00A0C90A90AC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    public interface IDeskBand {
        
        /// <summary>
        /// The window handle is returned through the out parameter. Without PreserveSig, a failing
        /// HRESULT from an implementation is raised as an exception, and no value comes back.
        /// </summary>
        void GetWindow([Out] out System.IntPtr hwnd);
        
        void ContextSensitiveHelp([In] bool enterMode);
        
        void ShowDW([In] bool show);
        
        /// <summary>
        /// The parameter is named reserved, and its value is passed straight through as an int.
        /// </summary>
        void CloseDW([In] int reserved);
        
        void ResizeBorderDW([In] System.IntPtr borderRectangle, [MarshalAs(UnmanagedType.IUnknown), In()] object toolbarSite, [In] bool reserved);
        
        /// <summary>
        /// The info struct is passed by ref with In and Out, so the caller's values go in and the
        /// implementation's changes come back in the same struct.
        /// </summary>
        void GetBandInfo([In] int bandID, [In] int viewMode, [In, Out] ref DESKBANDINFO info);
    }
    
    /// <summary>
    /// Vtable-based interface. ShowMessage must stay before ShowHelp, and ComAliasName only records
    /// the original type names without changing marshalling.
    /// </summary>
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("C4D244B0-D43E-11CF-893B-00AA00BDCE1A")]
    internal interface IDocHostShowUI {
        
        /// <summary>
        /// The three strings are marshalled as null-terminated UTF-16 (LPWStr). plResult is an out
        /// value the implementation must set before returning.
        /// </summary>
        void ShowMessage([In] [ComAliasName("MsHtmHstInterop.wireHWND")] ref _RemotableHandle hwnd, [MarshalAs(UnmanagedType.LPWStr), In()] string lpstrText, [MarshalAs(UnmanagedType.LPWStr), In()] string lpstrCaption, [In()] uint dwType, [MarshalAs(UnmanagedType.LPWStr), In()] string lpstrHelpFile, [In()] uint dwHelpContext, [Out(), ComAliasName("MsHtmHstInterop.LONG_PTR")] out int plResult);
        
        /// <summary>
        /// ptMouse is passed by value as a struct, and the handle by ref as _RemotableHandle.
        /// </summary>
        void ShowHelp([In] [ComAliasName("MsHtmHstInterop.wireHWND")] ref _RemotableHandle hwnd, [MarshalAs(UnmanagedType.LPWStr), In()] string pszHelpFile, [In()] uint uCommand, [In()] uint dwData, [In()] tagPOINT ptMouse, [MarshalAs(UnmanagedType.IDispatch), Out()] object pDispatchObjectHit);
    }
    
    /// <summary>
    /// Declared in this namespace, so inside ObroVik.IE the name IBindCtx resolves to this type
    /// rather than to ComTypes.IBindCtx. The C# lookup finds namespace members before types
    /// imported by using directives. IRunningObjectTable and IEnumString still come from ComTypes.
    /// </summary>
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("0000000E-0000-0000-C000-000000000046")]
    internal interface IBindCtx {
        
        void RegisterObjectBound([In, MarshalAs(UnmanagedType.IUnknown)] object punk);
        
        void RevokeObjectBound([In, MarshalAs(UnmanagedType.IUnknown)] object punk);
        
        void ReleaseBoundObjects();
        
        /// <summary>
        /// The bind options are exchanged as a tagBIND_OPTS2 struct by ref. The getter is In, Out
        /// so the implementation can fill the caller's struct.
        /// </summary>
        void RemoteSetBindOptions([In] ref tagBIND_OPTS2 pbindopts);
        
        void RemoteGetBindOptions([In, Out] ref tagBIND_OPTS2 pbindopts);
        
        /// <summary>
        /// Returns the running object table through an out interface reference. A failing HRESULT
        /// becomes an exception instead of a null result.
        /// </summary>
        void GetRunningObjectTable([MarshalAs(UnmanagedType.Interface)] out IRunningObjectTable pprot);
        
        void RegisterObjectParam([In, MarshalAs(UnmanagedType.LPWStr)] string pszKey, [In, MarshalAs(UnmanagedType.IUnknown)] object punk);
        
        /// <summary>
        /// Objects are stored and fetched under a string key sent as LPWStr. GetObjectParam returns
        /// the object registered under that key through ppunk.
        /// </summary>
        void GetObjectParam([In, MarshalAs(UnmanagedType.LPWStr)] string pszKey, [MarshalAs(UnmanagedType.IUnknown)] out object ppunk);
        
        void EnumObjectParam([MarshalAs(UnmanagedType.Interface)] out IEnumString ppenum);
        
        void RevokeObjectParam([In, MarshalAs(UnmanagedType.LPWStr)] string pszKey);
    }
}
