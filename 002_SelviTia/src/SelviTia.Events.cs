[assembly: global::System.Runtime.CompilerServices.InternalsVisibleTo("WLMailPlugin")]

namespace SelviTia
{
	[global::System.Runtime.InteropServices.Guid("303F7628-91DA-4782-983B-6FD1B7BDE76A")]
	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.InterfaceType((short)2)]
	[global::System.Runtime.InteropServices.TypeLibType((short)0x1000)]
	public interface IMailAccountManagerEvents
	{
	}

	[global::System.Runtime.InteropServices.ComEventInterface(typeof(IFolderEvents), typeof(IFolderEvents_EventProvider))]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	[global::System.Runtime.InteropServices.TypeLibType((short)16)]
	public interface IFolderEvents_Event
	{
		event IFolderEvents_OnNewMessageEventHandler OnNewMessage;

		event IFolderEvents_OnMessageDeletedEventHandler OnMessageDeleted;

		event IFolderEvents_OnDeletionEventHandler OnDeletion;

		event IFolderEvents_OnMessageUnreadChangeEventHandler OnMessageUnreadChange;
	}

	[global::System.Runtime.InteropServices.ComEventInterface(typeof(IFolderManagerEvents), typeof(IFolderManagerEvents_EventProvider))]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	[global::System.Runtime.InteropServices.TypeLibType((short)16)]
	public interface IFolderManagerEvents_Event
	{
		event IFolderManagerEvents_OnFolderCreatedEventHandler OnFolderCreated;

		event IFolderManagerEvents_OnFolderDeletedEventHandler OnFolderDeleted;

		event IFolderManagerEvents_OnFolderRenamedEventHandler OnFolderRenamed;

		event IFolderManagerEvents_OnFolderMovedEventHandler OnFolderMoved;

		event IFolderManagerEvents_OnFolderUnreadChangedEventHandler OnFolderUnreadChanged;

		event IFolderManagerEvents_OnNewMessageEventHandler OnNewMessage;
	}

	[global::System.Runtime.InteropServices.ComEventInterface(typeof(IMailAccountManagerEvents), typeof(IMailAccountManagerEvents_EventProvider))]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	[global::System.Runtime.InteropServices.TypeLibType((short)16)]
	public interface IMailAccountManagerEvents_Event
	{
	}

	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.Guid("22BAF0B5-264C-464B-9D58-C83B3781DD4C")]
	[global::System.Runtime.InteropServices.CoClass(typeof(MessageClass))]
	public interface Message : IMessage
	{
	}

	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.Guid("22BAF0A1-264C-464B-9D58-C83B3781DD4C")]
	[global::System.Runtime.InteropServices.CoClass(typeof(FolderClass))]
	public interface Folder : IFolder, IFolderEvents_Event
	{
	}

	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.Guid("22BAF0C9-264C-464B-9D58-C83B3781DD4C")]
	[global::System.Runtime.InteropServices.CoClass(typeof(FolderManagerClass))]
	public interface FolderManager : IFolderManager, IFolderManagerEvents_Event
	{
	}

	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.Guid("A034BF83-71D8-476D-AEA0-1F1411B4DAE4")]
	[global::System.Runtime.InteropServices.CoClass(typeof(MailAccountClass))]
	public interface MailAccount : IMailAccount
	{
	}

	[global::System.Runtime.InteropServices.ComImport]
	[global::System.Runtime.InteropServices.Guid("87AE7288-3756-446B-8B65-F9A33808B9D6")]
	[global::System.Runtime.InteropServices.CoClass(typeof(MailAccountManagerClass))]
	public interface MailAccountManager : IMailAccountManager, IMailAccountManagerEvents_Event
	{
	}

	public partial class FolderManagerClass
	{
		public virtual extern event IFolderManagerEvents_OnFolderCreatedEventHandler OnFolderCreated;

		public virtual extern event IFolderManagerEvents_OnFolderDeletedEventHandler OnFolderDeleted;

		public virtual extern event IFolderManagerEvents_OnFolderRenamedEventHandler OnFolderRenamed;

		public virtual extern event IFolderManagerEvents_OnFolderMovedEventHandler OnFolderMoved;

		public virtual extern event IFolderManagerEvents_OnFolderUnreadChangedEventHandler OnFolderUnreadChanged;

		public virtual extern event IFolderManagerEvents_OnNewMessageEventHandler OnNewMessage;
	}

	public partial class FolderClass
	{
		public virtual extern event IFolderEvents_OnNewMessageEventHandler OnNewMessage;

		public virtual extern event IFolderEvents_OnMessageDeletedEventHandler OnMessageDeleted;

		public virtual extern event IFolderEvents_OnDeletionEventHandler OnDeletion;

		public virtual extern event IFolderEvents_OnMessageUnreadChangeEventHandler OnMessageUnreadChange;
	}
}
