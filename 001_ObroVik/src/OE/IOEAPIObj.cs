/*
 * Declares the managed view of a COM object that drives a mail client's message windows, menus,
 * toolbars, folder and message selection, sending and composing, plus the events it raises back.
 * IOEAPIObj is called through its vtable. IOEAPIObjEvents is the dispatch interface the object
 * calls back on. IOEAPIObjEvents_Event and its delegates let managed code subscribe with ordinary
 * += handlers, which the runtime connects through IOEAPIObjEvents_EventProvider. The integer ids
 * these methods return for message windows, toolbars, menu items, folders and messages are the
 * keys passed back into the getters and delivered as event arguments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ObroVik.OE {
  /// <summary>
  /// Dual interface with no InterfaceType attribute, so the runtime binds each call by vtable slot
  /// after the IDispatch methods. Declaration order must match the object's layout, and inserting
  /// or reordering a member shifts every later slot. Signatures are not preserved: a failing
  /// HRESULT surfaces as a COMException, and the declared return value is the method's COM retval.
  /// </summary>
  [ComImport, Guid("12BAF137-264C-464B-9D58-C83B3781DD4C"),
   TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), ComVisible(false)]
  internal interface IOEAPIObj {
    /// <summary>
    /// The runtime supplies the body of this and each member below through its COM interop stub;
    /// none has managed code behind it.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetID();
    /// <summary>
    /// Takes a position index, where GetMenuItem takes an item id. The returned interface pointer
    /// is wrapped in a runtime callable wrapper typed as IOEMenu, and a null pointer comes back as
    /// null.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEMenu GetMenu(int index);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEMsgWnd GetMsgWnd(int msgWndId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEToolbar CreateToolbarInMsgWnd(tagWNDSTYLE wndStyle);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEToolbar GetOEToolbarInMsgWnd(tagWNDSTYLE wndStyle);
    /// <summary>
    /// GetNextMsgWndID takes no argument, so the walk's position is held inside the COM object.
    /// Call GetFirstMsgWndID first, and note that two walks over message windows on the same object
    /// share that one position.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetFirstMsgWndID();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetNextMsgWndID();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetActiveMsgWndID();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void SendKey(int keyCode, int controlCode, int setForeground);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEToolbar CreateToolbar();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEToolbar GetOEToolbar();
    /// <summary>
    /// Same First/Next shape as the message-window walk; the ids it yields are those GetToolbar
    /// accepts and OnToolbarButtonClicked reports.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetFirstToolbarID();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetNextToolbarID();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEToolbar GetToolbar(int toolbarId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void RemoveAllToolbars();
    /// <summary>
    /// A third First/Next cursor, over menu item ids, which are the ids GetMenuItem accepts.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetFirstMenuItemID();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetNextMenuItemID();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEMenuItem GetMenuItem(int itemId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void RemoveAllMenuItems();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void SendAndReceiveMessages();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void SendMessage(int folderId, int msgId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetOEMainWindow();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetSelectedFolderID();
    /// <summary>
    /// The selected-message walk follows the same First/Next rule; its position lives in the
    /// object, so restart with GetFirstSelectedMessageID after the selection changes.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetFirstSelectedMessageID();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetNextSelectedMessageID();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetCurrentMessageID();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void SetSelectedMessageID(int msgId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void AddSelectedMessageID(int msgId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int IsAnyMessageSelected();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void SetSelectedFolderID(int selFolderId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OpenCurrentMessage();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void ComposeMessage();
    /// <summary>
    /// Here the window style is a plain int, unlike the tagWNDSTYLE taken by the message-window
    /// toolbar methods above.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEMenu GetMsgWndMenu(int wndStyle, int index);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEMenuItem GetMsgWndMenuItem(int wndStyle, int itemId);
  };
  /// <summary>
  /// Pure dispatch source interface. The object fires these through IDispatch::Invoke by DispId, so
  /// the ids must match the source's rather than the declaration order, and parameter types must
  /// agree with what Invoke delivers.
  /// </summary>
  [ComImport, Guid("12BAF139-264C-464B-9D58-C83B3781DD4C"),
   TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
   ComVisible(false)]
  internal interface IOEAPIObjEvents {
    /// <summary>
    /// OnToolbarButtonClicked and OnMenuItemClicked report clicks without a window id; their
    /// message-window counterparts at DispIds 9 and 14 add msgWndId.
    /// </summary>
    [DispId(1), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnToolbarButtonClicked(int toolbarId, int buttonId);
    [DispId(2), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnMenuItemClicked(int menuIndex, int menuItemId);
    [DispId(3), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnFolderSelectionChanged(int folderId);
    [DispId(4), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnMessageSelectionChanged();
    [DispId(5), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnCurrentMessageChanged(int msgId);
    [DispId(6), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnMessageDownloadStarted();
    [DispId(7), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnMessageDownloadFinished();
    [DispId(8), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnNewMessageInOutbox(int msgId);
    [DispId(9), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnToolbarButtonMsgWndClicked(int toolbarId, int buttonId, int msgWndId);
    [DispId(10), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnSendButtonMsgWndClicked(int msgWndId);
    [DispId(11), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnNewMsgWnd(int msgWndId);
    [DispId(12), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnMsgWndClosed(int msgWndId, int isMainWindow);
    /// <summary>
    /// Reports a change as a tagOE_DATABASE_TRANSACTION value together with the folder, message and
    /// parent ids it concerns.
    /// </summary>
    [DispId(13), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnDatabaseChange(tagOE_DATABASE_TRANSACTION dt, int folderId, int msgId, int parentId);
    [DispId(14), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnMsgWndMenuItemClicked(int menuIndex, int menuItemId, int msgWndId);
  };
  /// <summary>
  /// Casting the runtime callable wrapper to this interface and adding a handler makes the runtime
  /// pass the delegate to IOEAPIObjEvents_EventProvider. That provider advises a sink on the
  /// object's connection point for IOEAPIObjEvents and routes each DispId to the event of the same
  /// name.
  /// </summary>
  [ComVisible(false), ComEventInterface(typeof(IOEAPIObjEvents), 
   typeof(IOEAPIObjEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
  internal interface IOEAPIObjEvents_Event {
    event IOEAPIObjEvents_OnCurrentMessageChangedEventHandler OnCurrentMessageChanged;
    event IOEAPIObjEvents_OnDatabaseChangeEventHandler OnDatabaseChange;
    event IOEAPIObjEvents_OnFolderSelectionChangedEventHandler OnFolderSelectionChanged;
    event IOEAPIObjEvents_OnMenuItemClickedEventHandler OnMenuItemClicked;
    event IOEAPIObjEvents_OnMessageDownloadFinishedEventHandler OnMessageDownloadFinished;
    event IOEAPIObjEvents_OnMessageDownloadStartedEventHandler OnMessageDownloadStarted;
    event IOEAPIObjEvents_OnMessageSelectionChangedEventHandler OnMessageSelectionChanged;
    event IOEAPIObjEvents_OnMsgWndClosedEventHandler OnMsgWndClosed;
    event IOEAPIObjEvents_OnMsgWndMenuItemClickedEventHandler OnMsgWndMenuItemClicked;
    event IOEAPIObjEvents_OnNewMessageInOutboxEventHandler OnNewMessageInOutbox;
    event IOEAPIObjEvents_OnNewMsgWndEventHandler OnNewMsgWnd;
    event IOEAPIObjEvents_OnSendButtonMsgWndClickedEventHandler OnSendButtonMsgWndClicked;
    event IOEAPIObjEvents_OnToolbarButtonClickedEventHandler OnToolbarButtonClicked;
    event IOEAPIObjEvents_OnToolbarButtonMsgWndClickedEventHandler OnToolbarButtonMsgWndClicked;
  }
  /// <summary>
  /// Each delegate's parameters mirror the IOEAPIObjEvents method of the same name, so the provider
  /// can forward the callback's arguments unchanged.
  /// </summary>
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnCurrentMessageChangedEventHandler(int msgId);
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnDatabaseChangeEventHandler(tagOE_DATABASE_TRANSACTION dt, 
    int folderId, int msgId, int parentId);
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnFolderSelectionChangedEventHandler(int folderId);
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnMenuItemClickedEventHandler(int menuIndex, int menuItemId);
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnMessageDownloadFinishedEventHandler();
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnMessageDownloadStartedEventHandler();
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnMessageSelectionChangedEventHandler();
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnMsgWndClosedEventHandler(int msgWndId, int isMainWindow);
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnMsgWndMenuItemClickedEventHandler(int menuIndex, int menuItemId, int msgWndId);
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnNewMessageInOutboxEventHandler(int msgId);
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnNewMsgWndEventHandler(int msgWndId);
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnSendButtonMsgWndClickedEventHandler(int msgWndId);
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnToolbarButtonClickedEventHandler(int toolbarId, int buttonId);
  [ComVisible(false)]
  internal delegate void IOEAPIObjEvents_OnToolbarButtonMsgWndClickedEventHandler(int toolbarId, int buttonId, int msgWndId);
}
