/*
 * Declares COM views of mail folders and of the manager that finds and changes them, each with a
 * dispatch event interface and the delegates used to subscribe. IOEFolderManager hands out
 * IOEFolder objects for the well-known folders, by id, or by walking every folder. An IOEFolder
 * then walks its child folders and messages, fetches a message by id, and reads or changes its own
 * state. Folder and message ids returned by one call are the arguments to others and to the event
 * handlers. Manager events report changes across folders, while per-folder events report changes
 * inside one folder.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ObroVik.OE {
  /// <summary>
  /// Bound by vtable slot like the other dual interfaces here, so members keep this order. A
  /// failing HRESULT throws a COMException instead of returning.
  /// </summary>
  [ComImport, Guid("12BAF0A1-264C-464B-9D58-C83B3781DD4B"),
   TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), ComVisible(false)]
  internal interface IOEFolder {
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetID();
    /// <summary>
    /// The child walk hands back IOEFolder objects rather than ids. GetNextChild takes no argument,
    /// so its position is kept inside this folder object.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEFolder GetFirstChild();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEFolder GetNextChild();
    /// <summary>
    /// Messages in this folder are walked with the same First/Next shape; GetMessage fetches one
    /// directly by an id from the walk or from an event.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEMessage GetFirstMessage();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEMessage GetNextMessage();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEMessage GetMessage(int msgId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEMessage CreateMessage([MarshalAs(UnmanagedType.BStr)] string msgSource, 
      [Optional]int status);
    /// <summary>
    /// The int returned here and by the other changing calls below is the method's retval. A
    /// failing HRESULT never reaches it but throws instead, so callers must handle both outcomes.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int DeleteMessage(int msgId, int permanent);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string Name();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int IsNull();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int MarkAsRead(int msgId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int MarkAsUnread(int msgId);
    /// <summary>
    /// These five checks pair with the manager's GetInboxFolder through GetDraftFolder getters;
    /// each answers with an int.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int IsInbox();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int IsOutbox();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int IsSent();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int IsDeleted();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int IsDraft();
    /// <summary>
    /// These act on this folder and take no folder id, where the manager's RenameFolder,
    /// MoveFolder, DeleteFolder and CreateFolder take one.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int Rename([MarshalAs(UnmanagedType.BStr)] string newName);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int Move(int newParentId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int Delete();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int CreateFolder([MarshalAs(UnmanagedType.BStr)] string Name);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetSubFolderCount();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetUnreadCount();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int GetMessageCount();
  };
  /// <summary>
  /// Dispatch source for per-folder changes. The folder fires by DispId 1 to 4, so those ids, not
  /// declaration order, must match.
  /// </summary>
  [ComImport, Guid("12BAF0A2-264C-464B-9D58-C83B3781DD4B"),
   TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
   ComVisible(false)]
  internal interface IOEFolderEvents {
    [DispId(1), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnNewMessage(int msgId);
    [DispId(2), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnMessageDeleted(int msgId);
    [DispId(3), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnDeletion();
    /// <summary>
    /// The unread state arrives as an int beside the message id.
    /// </summary>
    [DispId(4), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnMessageUnreadChange(int msgId, int unread);
  };
  /// <summary>
  /// Subscribing on a single folder's wrapper advises a sink through IOEFolderEvents_EventProvider,
  /// so handlers hear only that folder's events.
  /// </summary>
  [ComVisible(false), ComEventInterface(typeof(IOEFolderEvents), 
   typeof(IOEFolderEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
  internal interface IOEFolderEvents_Event {
    event IOEFolderEvents_OnDeletionEventHandler OnDeletion;
    event IOEFolderEvents_OnMessageDeletedEventHandler OnMessageDeleted;
    event IOEFolderEvents_OnMessageUnreadChangeEventHandler OnMessageUnreadChange;
    event IOEFolderEvents_OnNewMessageEventHandler OnNewMessage;
  }
  [ComVisible(false)]
  internal delegate void IOEFolderEvents_OnDeletionEventHandler();
  [ComVisible(false)]
  internal delegate void IOEFolderEvents_OnMessageDeletedEventHandler(int msgId);
  [ComVisible(false)]
  internal delegate void IOEFolderEvents_OnMessageUnreadChangeEventHandler(int msgId, int unread);
  [ComVisible(false)]
  internal delegate void IOEFolderEvents_OnNewMessageEventHandler(int msgId);
  /// <summary>
  /// Dual, vtable-bound interface; keep member order and expect a COMException on a failing
  /// HRESULT.
  /// </summary>
  [ComImport, Guid("12BAF0C9-264C-464B-9D58-C83B3781DD4B"),
   TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), ComVisible(false)]
  internal interface IOEFolderManager {
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void ActivateGlobalNotification();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEFolder GetInboxFolder();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEFolder GetOutboxFolder();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEFolder GetSentFolder();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEFolder GetDeletedFolder();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEFolder GetDraftFolder();
    /// <summary>
    /// Takes ids from IOEFolder.GetID, from the GetFirstFolder/GetNextFolder walk, or from manager
    /// event arguments such as OnFolderCreated.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEFolder GetFolder(int folderId);
    /// <summary>
    /// GetNextFolder takes no argument, so the position is kept in the manager object; call
    /// GetFirstFolder first, and note that concurrent walks on one manager share it.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEFolder GetFirstFolder();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEFolder GetNextFolder();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEFolder GetCurrentFolder();
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int RenameFolder(int folderId, [MarshalAs(UnmanagedType.BStr)] string newName);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int MoveFolder(int folderId, int newParentId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int DeleteFolder(int folderId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int CreateFolder(int parentFolderId, [MarshalAs(UnmanagedType.BStr)] string Name);
    /// <summary>
    /// Messages are addressed by source folder id plus message id, with the destination folder
    /// given separately.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int CopyMessage(int srcFolderId, int destFolderId, int msgId);
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    int MoveMessage(int srcFolderId, int destFolderId, int msgId);
  };
  /// <summary>
  /// Dispatch source for changes across all folders, fired by DispId 1 to 6.
  /// </summary>
  [ComImport, Guid("12BAF091-264C-464B-9D58-C83B3781DD4B"),
   TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
   ComVisible(false)]
  internal interface IOEFolderManagerEvents {
    [DispId(1), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnFolderCreated(int folderId);
    [DispId(2), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnFolderDeleted(int folderId);
    [DispId(3), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnFolderRenamed(int folderId);
    [DispId(4), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnFolderMoved(int folderId);
    [DispId(5), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnFolderUnreadChanged(int folderId);
    /// <summary>
    /// Unlike the per-folder OnNewMessage, this one carries the folder id, because the manager
    /// reports for every folder.
    /// </summary>
    [DispId(6), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnNewMessage(int folderId, int newMsgId);
  };
  /// <summary>
  /// Both this interface and IOEFolderEvents_Event declare an OnNewMessage event, but with
  /// different delegate types, so a handler written for one does not fit the other.
  /// </summary>
  [ComVisible(false), ComEventInterface(typeof(IOEFolderManagerEvents), 
   typeof(IOEFolderManagerEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
  internal interface IOEFolderManagerEvents_Event {
    event IOEFolderManagerEvents_OnFolderCreatedEventHandler OnFolderCreated;
    event IOEFolderManagerEvents_OnFolderDeletedEventHandler OnFolderDeleted;
    event IOEFolderManagerEvents_OnFolderMovedEventHandler OnFolderMoved;
    event IOEFolderManagerEvents_OnFolderRenamedEventHandler OnFolderRenamed;
    event IOEFolderManagerEvents_OnFolderUnreadChangedEventHandler OnFolderUnreadChanged;
    event IOEFolderManagerEvents_OnNewMessageEventHandler OnNewMessage;
  }
  [ComVisible(false)]
  internal delegate void IOEFolderManagerEvents_OnFolderCreatedEventHandler(int folderId);
  [ComVisible(false)]
  internal delegate void IOEFolderManagerEvents_OnFolderDeletedEventHandler(int folderId);
  [ComVisible(false)]
  internal delegate void IOEFolderManagerEvents_OnFolderMovedEventHandler(int folderId);
  [ComVisible(false)]
  internal delegate void IOEFolderManagerEvents_OnFolderRenamedEventHandler(int folderId);
  [ComVisible(false)]
  internal delegate void IOEFolderManagerEvents_OnFolderUnreadChangedEventHandler(int folderId);
  [ComVisible(false)]
  internal delegate void IOEFolderManagerEvents_OnNewMessageEventHandler(int folderId, int newMsgId);
}
