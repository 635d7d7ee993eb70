#pragma warning disable CS1591
#pragma warning disable CS0108
#pragma warning disable CS0114
namespace SelviTia
{
	/// <summary>
	/// COM finds this interface by the IID in the Guid attribute, so changing it makes casts and
	/// QueryInterface calls on the wrapped object fail. TypeLibType 0x1100 combines the
	/// Dispatchable and OleAutomation flags. With no InterfaceType attribute the interface is
	/// treated as dual, so each method binds to a vtable slot by declaration order, and reordering
	/// or inserting members shifts every later call onto the wrong native method.
	/// </summary>
	[global::System.Runtime.InteropServices.Guid("A034BF83-71D8-476D-AEA0-1F1411B4DAE4")]
	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.TypeLibType((short)0x1100)]
	public interface IMailAccount
	{
		/// <summary>
		/// PreserveSig is not set, so the native HRESULT is checked by the marshaller and a failure
		/// is thrown as COMException; the int seen here is the method's retval, not a status code.
		/// </summary>
		int GetAccountId();

		/// <summary>
		/// The returned BSTR is copied into a managed string and the native copy is freed by the
		/// marshaller; a null BSTR comes back as null, so callers should not assume a non-null
		/// name.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		string GetAccountName();
	}

	/// <summary>
	/// A separate IID from IMailAccount. None of the four getters takes an argument, so
	/// GetNextAccount receives no position from the caller; whatever sequence it follows after
	/// GetFirstAccount is kept by the object behind the interface, which makes the order of calls
	/// on one instance matter.
	/// </summary>
	[global::System.Runtime.InteropServices.Guid("87AE7288-3756-446B-8B65-F9A33808B9D6")]
	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.TypeLibType((short)0x1100)]
	public interface IMailAccountManager
	{
		/// <summary>
		/// Interface marshalling wraps the returned pointer in a runtime callable wrapper typed as
		/// MailAccount; a null pointer arrives as a null reference, so check the result before
		/// calling on it.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		MailAccount GetFirstAccount();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		MailAccount GetNextAccount();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		MailAccount GetCurrentAccount();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		MailAccount GetDefaultAccount();
	}

	/// <summary>
	/// Mixes two kinds of members: lookups that return Folder wrappers and id-based operations that
	/// return an int. Being dual like the others, the order of all sixteen methods below must stay
	/// exactly as declared.
	/// </summary>
	[global::System.Runtime.InteropServices.Guid("22BAF0C9-264C-464B-9D58-C83B3781DD4C")]
	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.TypeLibType((short)0x1100)]
	public interface IFolderManager
	{
		void ActivateGlobalNotification();

		/// <summary>
		/// [In] on an int only states the direction; the id is passed by value and never written
		/// back.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetInboxFolder([global::System.Runtime.InteropServices.In] int accountId);

		/// <summary>
		/// Unlike the Inbox, Sent, Deleted, Draft and Junk getters, this one takes no accountId, so
		/// a caller cannot pick an account through this call.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetOutboxFolder();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetSentFolder([global::System.Runtime.InteropServices.In] int accountId);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetDeletedFolder([global::System.Runtime.InteropServices.In] int accountId);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetDraftFolder([global::System.Runtime.InteropServices.In] int accountId);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetJunkFolder([global::System.Runtime.InteropServices.In] int accountId);

		/// <summary>
		/// Takes a folder id, not an account id; both are plain int, so passing one where the other
		/// belongs compiles and only fails, or returns the wrong folder, at run time.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetFolder([global::System.Runtime.InteropServices.In] int folderId);

		/// <summary>
		/// GetFirstFolder, GetNextFolder and GetCurrentFolder take no arguments, so the position
		/// they walk is held by the object, in the same way as the account getters of
		/// IMailAccountManager.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetFirstFolder();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetNextFolder();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetCurrentFolder();

		/// <summary>
		/// newName is marshalled as a BSTR that the marshaller allocates for the call and frees
		/// after it returns; a null string goes across as a null BSTR.
		/// </summary>
		int RenameFolder([global::System.Runtime.InteropServices.In] int folderId, [global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string newName);

		int MoveFolder([global::System.Runtime.InteropServices.In] int folderId, [global::System.Runtime.InteropServices.In] int newParentId);

		int DeleteFolder([global::System.Runtime.InteropServices.In] int folderId);

		/// <summary>
		/// Takes the parent id first and the name second, the reverse of how RenameFolder orders id
		/// and string.
		/// </summary>
		int CreateFolder([global::System.Runtime.InteropServices.In] int parentFolderId, [global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string name);

		/// <summary>
		/// All three arguments are int and come in source, destination, message order; swapping the
		/// two folder ids compiles and copies the wrong way.
		/// </summary>
		int CopyMessage([global::System.Runtime.InteropServices.In] int srcFolderId, [global::System.Runtime.InteropServices.In] int destFolderId, [global::System.Runtime.InteropServices.In] int msgId);

		int MoveMessage([global::System.Runtime.InteropServices.In] int srcFolderId, [global::System.Runtime.InteropServices.In] int destFolderId, [global::System.Runtime.InteropServices.In] int msgId);
	}

	/// <summary>
	/// IID differs from IFolderManager's only in its first group, so copying attributes between
	/// declarations needs care. Children and messages are walked with argument-free first and next
	/// calls, with position kept by the object as for folders and accounts.
	/// </summary>
	[global::System.Runtime.InteropServices.Guid("22BAF0A1-264C-464B-9D58-C83B3781DD4C")]
	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.TypeLibType((short)0x1100)]
	public interface IFolder
	{
		/// <summary>
		/// Returns the id this folder is known by; it is the kind of value
		/// IFolderManager.GetFolder, MoveFolder and DeleteFolder take as folderId.
		/// </summary>
		int GetID();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetFirstChild();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Folder GetNextChild();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Message GetFirstMessage();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Message GetNextMessage();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Message GetMessage([global::System.Runtime.InteropServices.In] int msgId);

		/// <summary>
		/// status has a C# default of 0, so callers that omit it pass 0. The default is taken from
		/// the static type at the call site, so it must stay equal to the one on
		/// FolderClass.CreateMessage.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		Message CreateMessage([global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string msgSource, [global::System.Runtime.InteropServices.In] int status = 0);

		/// <summary>
		/// permanent is a four-byte int, not bool; the caller picks the value and nothing here
		/// converts it.
		/// </summary>
		int DeleteMessage([global::System.Runtime.InteropServices.In] int msgId, [global::System.Runtime.InteropServices.In] int permanent);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		string GetName();

		/// <summary>
		/// These predicates return int, not bool, and no mapping to true or false happens in this
		/// declaration, so callers compare the value themselves.
		/// </summary>
		int IsNull();

		int MarkAsRead([global::System.Runtime.InteropServices.In] int msgId);

		int MarkAsUnread([global::System.Runtime.InteropServices.In] int msgId);

		/// <summary>
		/// Returns a raw int; no constants or enum for its values are declared here.
		/// </summary>
		int GetSpecialFolderType();

		int IsInbox();

		int IsOutbox();

		int IsSent();

		int IsDeleted();

		int IsDraft();

		int IsJunk();

		/// <summary>
		/// Acts on this folder with no id, unlike IFolderManager.RenameFolder, which names the
		/// folder by id; both take the new name as a BSTR.
		/// </summary>
		int Rename([global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string newName);

		/// <summary>
		/// Only the destination parent id is passed; the folder being moved is this one.
		/// </summary>
		int Move([global::System.Runtime.InteropServices.In] int newParentId);

		int Delete();

		int CreateFolder([global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string name);

		int GetSubFolderCount();

		int GetUnreadCount();

		int GetMessageCount();
	}

	/// <summary>
	/// InterfaceType 2 makes this a pure IDispatch source interface, so events arrive through
	/// Invoke by DispId and slot order does not matter, but every DispId must match the number the
	/// source fires. TypeLibType 0x1000 is the Dispatchable flag alone.
	/// </summary>
	[global::System.Runtime.InteropServices.Guid("22BAF0A2-264C-464B-9D58-C83B3781DD4C")]
	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.InterfaceType((short)2)]
	[global::System.Runtime.InteropServices.TypeLibType((short)0x1000)]
	public interface IFolderEvents
	{
		/// <summary>
		/// DispId 1 is the number the source fires for a new message; renumbering any DispId here
		/// silently routes events to the wrong handler or drops them.
		/// </summary>
		[global::System.Runtime.InteropServices.DispId(1)]
		void OnNewMessage([global::System.Runtime.InteropServices.In] int msgId);

		[global::System.Runtime.InteropServices.DispId(2)]
		void OnMessageDeleted([global::System.Runtime.InteropServices.In] int msgId);

		[global::System.Runtime.InteropServices.DispId(3)]
		void OnDeletion();

		/// <summary>
		/// unread is a plain int, with no conversion to bool.
		/// </summary>
		[global::System.Runtime.InteropServices.DispId(4)]
		void OnMessageUnreadChange([global::System.Runtime.InteropServices.In] int msgId, [global::System.Runtime.InteropServices.In] int unread);
	}

	/// <summary>
	/// Same IDispatch pattern as IFolderEvents, with six events keyed by DispIds 1 through 6.
	/// </summary>
	[global::System.Runtime.InteropServices.Guid("22BAF091-264C-464B-9D58-C83B3781DD4C")]
	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.InterfaceType((short)2)]
	[global::System.Runtime.InteropServices.TypeLibType((short)0x1000)]
	public interface IFolderManagerEvents
	{
		[global::System.Runtime.InteropServices.DispId(1)]
		void OnFolderCreated([global::System.Runtime.InteropServices.In] int folderId);

		[global::System.Runtime.InteropServices.DispId(2)]
		void OnFolderDeleted([global::System.Runtime.InteropServices.In] int folderId);

		[global::System.Runtime.InteropServices.DispId(3)]
		void OnFolderRenamed([global::System.Runtime.InteropServices.In] int folderId);

		[global::System.Runtime.InteropServices.DispId(4)]
		void OnFolderMoved([global::System.Runtime.InteropServices.In] int folderId);

		[global::System.Runtime.InteropServices.DispId(5)]
		void OnFolderUnreadChanged([global::System.Runtime.InteropServices.In] int folderId);

		/// <summary>
		/// Shares its name with IFolderEvents.OnNewMessage but takes the folder id as well as the
		/// message id and is fired as DispId 6, so the two cannot be swapped.
		/// </summary>
		[global::System.Runtime.InteropServices.DispId(6)]
		void OnNewMessage([global::System.Runtime.InteropServices.In] int folderId, [global::System.Runtime.InteropServices.In] int newMsgId);
	}

	/// <summary>
	/// ComVisible(false) keeps this delegate out of anything exported to COM. Each delegate repeats
	/// the parameter list of one event method exactly, so a handler bound through it receives the
	/// same arguments the source fires.
	/// </summary>
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public delegate void IFolderEvents_OnNewMessageEventHandler([global::System.Runtime.InteropServices.In] int msgId);

	[global::System.Runtime.InteropServices.ComVisible(false)]
	public delegate void IFolderEvents_OnMessageDeletedEventHandler([global::System.Runtime.InteropServices.In] int msgId);

	[global::System.Runtime.InteropServices.ComVisible(false)]
	public delegate void IFolderEvents_OnDeletionEventHandler();

	[global::System.Runtime.InteropServices.ComVisible(false)]
	public delegate void IFolderEvents_OnMessageUnreadChangeEventHandler([global::System.Runtime.InteropServices.In] int msgId, [global::System.Runtime.InteropServices.In] int unread);

	/// <summary>
	/// Delegates for the manager events start here, one per IFolderManagerEvents method.
	/// </summary>
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public delegate void IFolderManagerEvents_OnFolderCreatedEventHandler([global::System.Runtime.InteropServices.In] int folderId);

	[global::System.Runtime.InteropServices.ComVisible(false)]
	public delegate void IFolderManagerEvents_OnFolderDeletedEventHandler([global::System.Runtime.InteropServices.In] int folderId);

	[global::System.Runtime.InteropServices.ComVisible(false)]
	public delegate void IFolderManagerEvents_OnFolderRenamedEventHandler([global::System.Runtime.InteropServices.In] int folderId);

	[global::System.Runtime.InteropServices.ComVisible(false)]
	public delegate void IFolderManagerEvents_OnFolderMovedEventHandler([global::System.Runtime.InteropServices.In] int folderId);

	[global::System.Runtime.InteropServices.ComVisible(false)]
	public delegate void IFolderManagerEvents_OnFolderUnreadChangedEventHandler([global::System.Runtime.InteropServices.In] int folderId);

	/// <summary>
	/// Two ints, in the same order as IFolderManagerEvents.OnNewMessage: folder id first, then the
	/// new message id.
	/// </summary>
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public delegate void IFolderManagerEvents_OnNewMessageEventHandler([global::System.Runtime.InteropServices.In] int folderId, [global::System.Runtime.InteropServices.In] int newMsgId);

	[global::System.Runtime.InteropServices.Guid("22BAF0A5-264C-464B-9D58-C83B3781DD4C")]
	[global::System.Runtime.InteropServices.ClassInterface((short)0)]
	[global::System.Runtime.InteropServices.TypeLibType((short)2)]
	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.ComSourceInterfaces("SelviTia.IFolderManagerEvents\0\0")]
	public partial class FolderManagerClass : IFolderManager, FolderManager, IFolderManagerEvents_Event
	{
		/// <summary>
		/// FolderManagerClass is ComImport with ClassInterface 0, meaning no class interface is
		/// generated, and its ComSourceInterfaces string lists IFolderManagerEvents with the double
		/// null that ends that list. Each member is extern with InternalCall, so the runtime
		/// forwards the call to the COM object through the matching IFolderManager slot.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern void ActivateGlobalNotification();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern Folder GetInboxFolder([global::System.Runtime.InteropServices.In] int accountId);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern Folder GetOutboxFolder();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern Folder GetSentFolder([global::System.Runtime.InteropServices.In] int accountId);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern Folder GetDeletedFolder([global::System.Runtime.InteropServices.In] int accountId);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern Folder GetDraftFolder([global::System.Runtime.InteropServices.In] int accountId);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern Folder GetJunkFolder([global::System.Runtime.InteropServices.In] int accountId);

		/// <summary>
		/// Same folder id rule as on the interface: passing an account id here also compiles.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern Folder GetFolder([global::System.Runtime.InteropServices.In] int folderId);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern Folder GetFirstFolder();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern Folder GetNextFolder();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern Folder GetCurrentFolder();

		/// <summary>
		/// Redeclares RenameFolder with the same BSTR marshalling as the interface; the attributes
		/// must agree with IFolderManager, or calls through the class and through the interface
		/// marshal differently.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern int RenameFolder([global::System.Runtime.InteropServices.In] int folderId, [global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string newName);

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern int MoveFolder([global::System.Runtime.InteropServices.In] int folderId, [global::System.Runtime.InteropServices.In] int newParentId);

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern int DeleteFolder([global::System.Runtime.InteropServices.In] int folderId);

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern int CreateFolder([global::System.Runtime.InteropServices.In] int parentFolderId, [global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string name);

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern int CopyMessage([global::System.Runtime.InteropServices.In] int srcFolderId, [global::System.Runtime.InteropServices.In] int destFolderId, [global::System.Runtime.InteropServices.In] int msgId);

		/// <summary>
		/// Last of the sixteen members, in the same order as IFolderManager.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern int MoveMessage([global::System.Runtime.InteropServices.In] int srcFolderId, [global::System.Runtime.InteropServices.In] int destFolderId, [global::System.Runtime.InteropServices.In] int msgId);
	}

	[global::System.Runtime.InteropServices.Guid("22BAF070-264C-464B-9D58-C83B3781DD4C")]
	[global::System.Runtime.InteropServices.ClassInterface((short)0)]
	[global::System.Runtime.InteropServices.TypeLibType((short)2)]
	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.ComSourceInterfaces("SelviTia.IFolderEvents\0\0")]
	public partial class FolderClass : IFolder, Folder, IFolderEvents_Event
	{
		/// <summary>
		/// FolderClass follows the same pattern as FolderManagerClass, but for IFolder, with
		/// IFolderEvents as its event source.
		/// </summary>
		public virtual extern int GetID();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		public virtual extern Folder GetFirstChild();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		public virtual extern Folder GetNextChild();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		public virtual extern Message GetFirstMessage();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		public virtual extern Message GetNextMessage();

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		public virtual extern Message GetMessage([global::System.Runtime.InteropServices.In] int msgId);

		/// <summary>
		/// The default for status is repeated from IFolder.CreateMessage; a caller holding a
		/// FolderClass reference gets this default and one holding IFolder gets that one, so they
		/// must stay equal.
		/// </summary>
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
		public virtual extern Message CreateMessage([global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string msgSource, [global::System.Runtime.InteropServices.In] int status = 0);

		/// <summary>
		/// permanent stays an int here too, matching the interface slot.
		/// </summary>
		public virtual extern int DeleteMessage([global::System.Runtime.InteropServices.In] int msgId, [global::System.Runtime.InteropServices.In] int permanent);

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
		public virtual extern string GetName();

		public virtual extern int IsNull();

		public virtual extern int MarkAsRead([global::System.Runtime.InteropServices.In] int msgId);

		public virtual extern int MarkAsUnread([global::System.Runtime.InteropServices.In] int msgId);

		public virtual extern int GetSpecialFolderType();

		public virtual extern int IsInbox();

		public virtual extern int IsOutbox();

		public virtual extern int IsSent();

		public virtual extern int IsDeleted();

		public virtual extern int IsDraft();

		public virtual extern int IsJunk();

		public virtual extern int Rename([global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string newName);

		/// <summary>
		/// The folder being moved is this instance; only the new parent id is passed.
		/// </summary>
		public virtual extern int Move([global::System.Runtime.InteropServices.In] int newParentId);

		public virtual extern int Delete();

		public virtual extern int CreateFolder([global::System.Runtime.InteropServices.In] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string name);

		public virtual extern int GetSubFolderCount();

		public virtual extern int GetUnreadCount();

		/// <summary>
		/// Like GetSubFolderCount and GetUnreadCount, the count comes back as an int with no range
		/// check here.
		/// </summary>
		public virtual extern int GetMessageCount();
	}
}
#pragma warning restore CS1591
#pragma warning restore CS0108
#pragma warning restore CS0114
