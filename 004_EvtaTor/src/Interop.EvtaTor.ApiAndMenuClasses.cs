/*
 * Declares the .NET view of a set of COM types so managed code can drive a mail client's main
 * window, message windows, menus and toolbars, and receive its notifications. Every method is an
 * extern InternalCall with no managed body, so the runtime forwards each call to the COM object,
 * marshaling strings as BSTRs and object results as COM interfaces. IWLMailApi is the entry point
 * that hands out Menu, MsgWnd, Toolbar and MenuItem objects, which the menu, menu-item and
 * message-window classes then act on. IWLMailApiEvents and the matching delegates describe
 * callbacks that carry only integer IDs and flags rather than objects.
 */
using EvtaTor;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace EvtaTor
{
	/// <summary>
	/// The GUID must match the native interface exactly or the cast to it fails. There is no
	/// InterfaceType attribute, so the interface is treated as dual and called through its vtable
	/// in declaration order. Reordering, inserting or removing a member shifts every later slot and
	/// calls the wrong native method.
	/// </summary>
	[Guid("22BAF137-264C-464B-9D58-C83B3781DD4D")]
	[TypeLibType(4352)]
	[ComImport]
	public interface IWLMailApi
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetID();
		/// <summary>
		/// The returned COM interface is wrapped in a runtime callable wrapper typed as Menu; the
		/// index is passed through unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Menu GetMenu([In] int index);
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		MsgWnd GetMsgWnd([In] int msgWndId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Toolbar CreateToolbarInMsgWnd([In] tagWNDSTYLE wndStyle);
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		Toolbar GetDefaultToolbarInMsgWnd([In] tagWNDSTYLE wndStyle);
		/// <summary>
		/// GetNextMsgWndID takes no argument, so the iteration position lives inside the COM
		/// object. Call GetFirstMsgWndID before the Next calls, and don't interleave two walks over
		/// message windows.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetFirstMsgWndID();
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetNextMsgWndID();
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetActiveMsgWndID();
		/// <summary>
		/// All three arguments are plain 32-bit ints, including setForeground, so callers pass
		/// numeric values rather than a bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SendKey([In] int keyCode, [In] int controlCode, [In] int setForeground);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Toolbar CreateToolbar();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Toolbar GetDefaultToolbar();
		/// <summary>
		/// Same first/next pattern as the message-window IDs: the position is kept by the COM
		/// object between calls.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetFirstToolbarID();
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetNextToolbarID();
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		Toolbar GetToolbar([In] int toolbarId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RemoveAllToolbars();
		/// <summary>
		/// Menu item IDs are walked the same way, with the cursor held on the native side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetFirstMenuItemID();
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetNextMenuItemID();
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		MenuItem GetMenuItem([In] int itemId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RemoveAllMenuItems();
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SendAndReceiveMessages();
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SendMessage([In] int folderId, [In] int msgId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetMainWindow();
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetSelectedFolderID();
		/// <summary>
		/// Selected messages are enumerated with a first/next pair whose position is held by the
		/// COM object, like the other ID walks here.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetFirstSelectedMessageID();
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetNextSelectedMessageID();
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetCurrentMessageID();
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetSelectedMessageID([In] int msgId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddSelectedMessageID([In] int msgId);
		/// <summary>
		/// Returns an int rather than a bool, so test the result against zero.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int IsAnyMessageSelected();
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetSelectedFolderID([In] int selFolderId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OpenCurrentMessage();
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ComposeMessage();
		/// <summary>
		/// Unlike GetMenu, this also takes a window style, so the same index can name a menu in a
		/// different kind of message window.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		Menu GetMsgWndMenu([In] tagWNDSTYLE wndStyle, [In] int index);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		MenuItem GetMsgWndMenuItem([In] tagWNDSTYLE wndStyle, [In] int itemId);
	}
}
namespace EvtaTor
{
	/// <summary>
	/// This interface is IDispatch-only, so events are matched by DispId, not by slot order.
	/// Changing a DispId, not reordering members, is what breaks the binding to the native source.
	/// </summary>
	[TypeLibType(4096)]
	[Guid("22BAF139-264C-464B-9D58-C83B3781DD4D")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IWLMailApiEvents
	{
		/// <summary>
		/// DispIds run 1 to 14 without gaps. Each handler's parameter list must match what the
		/// source sends for that number.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void OnToolbarButtonClicked([In] int toolbarId, [In] int buttonId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void OnMenuItemClicked([In] int menuIndex, [In] int menuItemId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void OnFolderSelectionChanged([In] int folderId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void OnMessageSelectionChanged();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		void OnCurrentMessageChanged([In] int msgId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		void OnMessageDownloadStarted();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void OnMessageDownloadFinished();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		void OnNewMessageInOutbox([In] int msgId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		void OnToolbarButtonMsgWndClicked([In] int toolbarId, [In] int buttonId, [In] int msgWndId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		void OnSendButtonMsgWndClicked([In] int msgWndId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		void OnNewMsgWnd([In] int msgWndId);
		/// <summary>
		/// isMainWindow arrives as an int flag, not a bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		void OnMsgWndClosed([In] int msgWndId, [In] int isMainWindow);
		/// <summary>
		/// The transaction kind comes first as a tagDATABASE_TRANSACTION value, followed by three
		/// integer IDs.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(13)]
		void OnDatabaseChange([In] tagDATABASE_TRANSACTION dt, [In] int folderId, [In] int objId, [In] int newParentId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		void OnMsgWndMenuItemClicked([In] int menuIndex, [In] int menuItemId, [In] int msgWndId);
	}
}
namespace EvtaTor
{
	/// <summary>
	/// Each delegate mirrors one IWLMailApiEvents method parameter for parameter. ComVisible(false)
	/// keeps the delegates out of the COM type library.
	/// </summary>
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnCurrentMessageChangedEventHandler([In] int msgId);
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnDatabaseChangeEventHandler([In] tagDATABASE_TRANSACTION dt, [In] int folderId, [In] int objId, [In] int newParentId);
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnFolderSelectionChangedEventHandler([In] int folderId);
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnMenuItemClickedEventHandler([In] int menuIndex, [In] int menuItemId);
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnMessageDownloadFinishedEventHandler();
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnMessageDownloadStartedEventHandler();
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnMessageSelectionChangedEventHandler();
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnMsgWndClosedEventHandler([In] int msgWndId, [In] int isMainWindow);
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnMsgWndMenuItemClickedEventHandler([In] int menuIndex, [In] int menuItemId, [In] int msgWndId);
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnNewMessageInOutboxEventHandler([In] int msgId);
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnNewMsgWndEventHandler([In] int msgWndId);
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnSendButtonMsgWndClickedEventHandler([In] int msgWndId);
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnToolbarButtonClickedEventHandler([In] int toolbarId, [In] int buttonId);
	/// <summary>
	/// The last delegate matches DispId 9 and keeps the message window ID as its third argument.
	/// </summary>
	[ComVisible(false)]
	public delegate void IWLMailApiEvents_OnToolbarButtonMsgWndClickedEventHandler([In] int toolbarId, [In] int buttonId, [In] int msgWndId);
}
namespace EvtaTor
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("EvtaTor.IMenuEvents\0\0")]
	[TypeLibType(2)]
	[Guid("22BAF169-264C-464B-9D58-C83B3781DD4D")]
	[ComImport]
	public partial class MenuClass : IMenu, Menu, IMenuEvents_Event
	{
		/// <summary>
		/// ClassInterface None means no automatic class interface is generated, so members are
		/// reached through IMenu and Menu. ComSourceInterfaces lists IMenuEvents as the event
		/// source in a null-separated string ending in a double null.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int GetIndex();
		/// <summary>
		/// The name is marshaled as a BSTR, and the new item comes back as a MenuItem interface
		/// wrapper.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern MenuItem CreateItem([In] [MarshalAs(UnmanagedType.BStr)] string name);
		/// <summary>
		/// The item is placed relative to an existing entry named by the before string; subString
		/// is passed through as a plain int.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern MenuItem CreateItemBefore([In] [MarshalAs(UnmanagedType.BStr)] string name, [In] [MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern MenuItem CreateSeparator();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern MenuItem CreateSeparatorBefore([In] [MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);
		/// <summary>
		/// Placement here uses a numeric position instead of a name.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern MenuItem CreateItemAt([In] [MarshalAs(UnmanagedType.BStr)] string name, [In] int position);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern MenuItem CreateSeparatorAt([In] int position);
	}
}
namespace EvtaTor
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(2)]
	[Guid("22BAF159-264C-464B-9D58-C83B3781DD4D")]
	[ComSourceInterfaces("EvtaTor.IMenuItemEvents\0\0")]
	[ComImport]
	public partial class MenuItemClass : IMenuItem, MenuItem, IMenuItemEvents_Event
	{
		/// <summary>
		/// Implements IMenuItem and MenuItem and sources IMenuItemEvents. As in MenuClass, each
		/// member is virtual extern and forwarded to COM.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int GetID();
		/// <summary>
		/// The menu ID is passed explicitly, so the item is attached to that menu rather than to
		/// the object it was reached from.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Create([In] int menuId, [In] [MarshalAs(UnmanagedType.BStr)] string name);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Destroy();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CreateBefore([In] int menuId, [In] [MarshalAs(UnmanagedType.BStr)] string name, [In] [MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern MenuItem CreateSubItem([In] [MarshalAs(UnmanagedType.BStr)] string name);
		/// <summary>
		/// Enabled, checked and visible states all travel as int values, and the matching Is
		/// methods return int, so compare their results with zero.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetEnabled([In] int enabled);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern MenuItem CreateSeparator();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetCheck([In] int check);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetChecked([In] int @checked);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int IsChecked();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetVisible([In] int visible);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int IsVisible();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int IsEnabled();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetText([In] [MarshalAs(UnmanagedType.BStr)] string name);
		/// <summary>
		/// The returned BSTR is converted to a managed string, and the marshaler frees the native
		/// copy.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetText();
		/// <summary>
		/// Like CreateItemAt on MenuClass, this positions by index instead of by a name to insert
		/// before.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CreateAt([In] int menuId, [In] [MarshalAs(UnmanagedType.BStr)] string name, [In] int position);
	}
}
namespace EvtaTor
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(2)]
	[ComSourceInterfaces("EvtaTor.IMsgWndEvents\0\0")]
	[Guid("22BAF15C-264C-464B-9D58-C83B3781DD4D")]
	[ComImport]
	public partial class MsgWndClass : IMsgWnd, MsgWnd, IMsgWndEvents_Event
	{
		/// <summary>
		/// Gives access to one message window's recipients, subject, body, toolbars and menus, and
		/// sources IMsgWndEvents. Every accessor is a separate COM call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetTo();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetTo([In] [MarshalAs(UnmanagedType.BStr)] string address);
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern string GetCc();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetCc([In] [MarshalAs(UnmanagedType.BStr)] string address);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CancelSend();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetSubject();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetSubject([In] [MarshalAs(UnmanagedType.BStr)] string subject);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetBody();
		/// <summary>
		/// Returns the length as an int reported by the native side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int GetBodyLength();
		/// <summary>
		/// The body is declared ref but marked [In] only, so the marshaler sends the string in and
		/// doesn't copy any change back to the caller's variable.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetBody([In] [MarshalAs(UnmanagedType.BStr)] ref string body);
		/// <summary>
		/// Same ref-with-[In] marshaling as SetBody, so the native side receives the string but
		/// doesn't write back through it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetBodyHTML([In] [MarshalAs(UnmanagedType.BStr)] ref string body);
		/// <summary>
		/// Returns the same tagWNDSTYLE type that IWLMailApi takes when creating toolbars or
		/// fetching menus for a window style.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern tagWNDSTYLE GetWndStyle();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SendMail();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SendKey([In] int keyCode, [In] int controlCode, [In] int setForeground);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int GetID();
		/// <summary>
		/// Looks a toolbar up by position, while GetToolbar below looks it up by ID.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern Toolbar GetToolbarByIndex([In] int toolbarIndex);
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern Toolbar GetToolbar([In] int toolbarId);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern Menu GetMenu([In] int menuIdx);
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern MenuItem GetMenuItem([In] int itemId);
		/// <summary>
		/// The result is marshaled as IDispatch and typed as object, so callers must cast it or use
		/// late binding to reach the document.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object GetIHTMLDocument2();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetBcc();
		/// <summary>
		/// Like SetTo and SetCc, the address list is passed as a single BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetBcc([In] [MarshalAs(UnmanagedType.BStr)] string address);
	}
}
