#pragma warning disable 1591

using System;
using System.Windows.Forms;
using System.Drawing.Design;
using ObroVik.IE.WB;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ObroVik.IE {
	#region IHTMLWindowEvents2

	/// <summary>
	/// DispInterface IHTMLWindowEvents2.
	/// </summary>
	[ComImport]
	[Guid("3050F625-98B5-11CF-BB82-00AA00BDCE0B")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	internal interface IHTMLWindowEvents2 {
		/// <summary>
		/// Load.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1003)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onload([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Unload.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1008)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onunload([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Help.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418102)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onhelp([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Focus.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418111)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onfocus([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Blur.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418112)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onblur([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Error.
		/// </summary>
		/// <param name="description"></param>
		/// <param name="url"></param>
		/// <param name="line"></param>
		[DispId(1002)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onerror(
			[In, MarshalAs(UnmanagedType.BStr)]string description,
			[In, MarshalAs(UnmanagedType.BStr)]string url,
			[In]int line);

		/// <summary>
		/// Resize.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1016)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onresize([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Scroll.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1014)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onscroll([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// BeforeUnload.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1017)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onbeforeunload([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// BeforePrint.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1024)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onbeforeprint([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// AfterPrint.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1025)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onafterprint([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);
	}

	#endregion

	#region IHTMLTextContainerEvents2

	/// <summary>
	/// DispInterface IHTMLTextContainerEvents2.
	/// </summary>
	[ComImport]
	[Guid("3050f624-98b5-11cf-bb82-00aa00bdce0b")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	internal interface IHTMLTextContainerEvents2 {
		/// <summary>
		/// Help.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418102)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onhelp([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Click.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-600)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onclick([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// DblClick.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-601)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean ondblclick([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// KeyPress.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-603)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onkeypress([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// KeyDown.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-602)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onkeydown([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// KeyUp.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-604)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onkeyup([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// MouseOut.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418103)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onmouseout([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// MouseOver.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418104)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onmouseover([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// MouseMove.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-606)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onmousemove([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// MouseDown.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-605)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onmousedown([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// MouseUp.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-607)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onmouseup([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// SelectStart.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418100)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onselectstart([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// FilterChange.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418095)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onfilterchange([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// DragStart.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418101)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean ondragstart([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// BeforeUpdate.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418108)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onbeforeupdate([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// AfterUpdate.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418107)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onafterupdate([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// ErrorUpdate.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418099)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onerrorupdate([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// RowExit.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418106)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onrowexit([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// RowEnter.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418105)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onrowenter([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// DataSetChanged.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418098)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void ondatasetchanged([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// DataAvailable.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418097)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void ondataavailable([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// DataSetComplete.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418096)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void ondatasetcomplete([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// LoseCapture.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418094)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onlosecapture([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// PropertyChange.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418093)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onpropertychange([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Scroll.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1014)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onscroll([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Focus.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418111)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onfocus([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Blur.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418112)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onblur([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Resize.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1016)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onresize([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Drag.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418092)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean ondrag([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// DragEnd.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418091)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void ondragend([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// DragEnter.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418090)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean ondragenter([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// DragOver.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418089)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean ondragover([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// DragLeave.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418088)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void ondragleave([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Drop.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418087)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean ondrop([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// BeforeCut.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418083)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onbeforecut([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Cut.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418086)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean oncut([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// BeforeCopy.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418082)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onbeforecopy([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Copy.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418085)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean oncopy([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// BeforePaste.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418081)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onbeforepaste([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Paste.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418084)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onpaste([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// ContextMenu.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1023)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean oncontextmenu([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// RowsDelete.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418080)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onrowsdelete([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// RowsInserted.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418079)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onrowsinserted([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// CellChange.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-2147418078)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void oncellchange([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// ReadyStateChange.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(-609)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onreadystatechange([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// LayoutComplete.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1030)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onlayoutcomplete([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Page.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1031)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onpage([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// MouseEnter.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1042)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onmouseenter([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// MouseLeave.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1043)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onmouseleave([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Activate.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1044)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onactivate([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Deactivate.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1045)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void ondeactivate([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// BeforeDeactivate.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1034)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onbeforedeactivate([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// BeforeActivate.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1047)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onbeforeactivate([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// FocusIn.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1048)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onfocusin([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// FocusOut.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1049)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onfocusout([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Move.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1035)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onmove([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// ControlSelect.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1036)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean oncontrolselect([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// MoveStart.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1038)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onmovestart([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// MoveEnd.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1039)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onmoveend([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// ResizeStart.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1040)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onresizestart([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// ResizeEnd.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1041)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onresizeend([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// MouseWheel.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1033)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Boolean onmousewheel([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Change.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1001)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onchange([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);

		/// <summary>
		/// Select.
		/// </summary>
		/// <param name="pEvtObj">VARIANT</param>
		[DispId(1006)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		void onselect([In, MarshalAs(UnmanagedType.Interface)] object pEvtObj);
	}

	#endregion

	#region IHostDialogHelper

	/// <summary>
	/// Custom Interop Interface IHostDialogHelper.
	/// </summary>
	[ComImport]
	[Guid("53DEC138-A51E-11D2-861E-00C04FA35C89")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IHostDialogHelper {
		/// <summary>
		/// Custom Interop Method ShowHTMLDialog.
		/// </summary>
		/// <param name="hwndParent"></param>
		/// <param name="pmk"></param>
		/// <param name="pvarArgIn"></param>
		/// <param name="pchOptions"></param>
		/// <param name="pvarArgOut"></param>
		/// <param name="punkHost"></param>
		void ShowHTMLDialog(
			[ComAliasName("MsHtmHstInterop.wireHWND")] ref _RemotableHandle hwndParent,
			[MarshalAs(UnmanagedType.Interface)] IMoniker pmk,
			[MarshalAs(UnmanagedType.Struct)] ref object pvarArgIn,
			ref ushort pchOptions, [MarshalAs(UnmanagedType.Struct)] ref object pvarArgOut,
			[MarshalAs(UnmanagedType.IUnknown)] object punkHost);
	}

	#endregion

	#region IInputObject

	//To communicate keyboard and menu events from a host site to each of its child objects,
	//advanced hosts implement a client interface, IInputObjectSite, to the host site,
	//and objects implement an interface IInputObject.
	//When an outside agent sets the site of an object, calling IOleObject.SetClientSite,
	//the object must QueryInterface the site for an IInputObjectSite pointer
	//then call IInputObjectSite.OnFocusChangeIS with a pointer to itself as the pointer to the object
	//and TRUE for the fActivate parameter.
	//When the host receives this call, it must call IInputObject.UIActivateIO with fActivate=TRUE
	//to give the object keyboard focus and cause it to install its menus and so forth.

	/// <summary>
	/// To communicate keyboard and menu events from a host site to each of its child objects,
	/// advanced hosts implement a client interface, IInputObjectSite, to the host site,
	/// and objects implement an interface IInputObject.
	/// </summary>
	[ComImport]
	[Guid("68284faa-6a48-11d0-8c78-00c04fd918b4")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IInputObject {
		/// <summary>
		/// When an outside agent sets the site of an object, calling IOleObject.SetClientSite,
		/// the object must QueryInterface the site for an IInputObjectSite pointer
		/// then call IInputObjectSite.OnFocusChangeIS with a pointer to itself as the pointer to the object
		/// and TRUE for the fActivate parameter.
		/// When the host receives this call, it must call IInputObject.UIActivateIO with fActivate=TRUE
		/// to give the object keyboard focus and cause it to install its menus and so forth.
		/// </summary>
		/// <param name="activate"></param>
		/// <param name="msg"></param>
		void UIActivateIO(Int32 activate, ref MSG msg);

		/// <summary>
		/// IInputObject.HasFocusIO.
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 HasFocusIO();

		/// <summary>
		/// IInputObject.TranslateAcceleratorIO.
		/// </summary>
		/// <param name="msg"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		Int32 TranslateAcceleratorIO(ref MSG msg);
	}

	#endregion
}

#pragma warning restore 1591
