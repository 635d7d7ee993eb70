using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// A folder of the mail store. Its COM object is fetched by EntryID when needed and dropped by
	/// ReleaseOEObject. Reading Items, or adding an item event handler, loads the messages and keeps
	/// them up to date from the folder's events.
	/// </summary>
	[ComVisible(false)]
	public class ADXOEFolder : IDisposable
	{
		private ADXOEApplication application;
		private ADXOEFolders owner;
		private ADXOEFolders folders;
		private ADXOEItems items;
		private int entryID;
		private string name;
		private DefaultFolders type;
		private IOEFolder oeFolder;
		private IOEFolder oeEventsFolder;
		private IOEFolderEvents_EventProvider oeFolderEvents;
		private OBDELIX_OnItemAdd itemAdd;
		private OBDELIX_OnItemChange itemChange;
		private OBDELIX_OnItemRemove itemRemove;

		internal ADXOEFolder(ADXOEApplication application, ADXOEFolders owner, int entryID, string name, DefaultFolders type)
		{
			this.application = application;
			this.owner = owner;
			this.entryID = entryID;
			this.name = name;
			this.type = type;
			folders = new ADXOEFolders(application, this);
		}

		public void Dispose()
		{
			if (items != null)
			{
				items.Dispose();
				items = null;
			}
			folders.Dispose();
			if (oeFolderEvents != null)
			{
				oeFolderEvents.Dispose();
				oeFolderEvents = null;
				Marshal.ReleaseComObject(oeEventsFolder);
				oeEventsFolder = null;
			}
			ReleaseOEObject();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The folder's id in the store.
		/// </summary>
		public int EntryID
		{
			get {return entryID;}
		}

		public string Name
		{
			get {return name;}
		}

		/// <summary>
		/// The path from the top folder, as the folder list shows it: "\\Local Folders\Inbox".
		/// </summary>
		public string FolderPath
		{
			get
			{
				if (Parent == null)
					return "\\\\" + name;
				return Parent.FolderPath + "\\" + name;
			}
		}

		/// <summary>
		/// The folder holding this one; null for a top folder.
		/// </summary>
		public ADXOEFolder Parent
		{
			get {return owner == null ? null : owner.Parent;}
		}

		/// <summary>
		/// The collection holding this folder.
		/// </summary>
		public ADXOEFolders OwnerCollection
		{
			get {return owner;}
		}

		/// <summary>
		/// Which special folder this is; FolderCustom for the others.
		/// </summary>
		public DefaultFolders Type
		{
			get {return type;}
		}

		/// <summary>
		/// The subfolders.
		/// </summary>
		public ADXOEFolders Folders
		{
			get {return folders;}
		}

		/// <summary>
		/// The messages of the folder, read from the store the first time.
		/// </summary>
		public ADXOEItems Items
		{
			get
			{
				if (items == null)
				{
					items = new ADXOEItems(application, this);
					if (application.oeFolderManager != null)
					{
						items.Load(OEFolder);
						oeEventsFolder = application.oeFolderManager.GetFolder(entryID);
						oeFolderEvents = new IOEFolderEvents_EventProvider(oeEventsFolder);
						oeFolderEvents.OnNewMessage += new IOEFolderEvents_OnNewMessageEventHandler(OnNewMessage);
						oeFolderEvents.OnMessageDeleted += new IOEFolderEvents_OnMessageDeletedEventHandler(OnMessageDeleted);
						oeFolderEvents.OnMessageUnreadChange += new IOEFolderEvents_OnMessageUnreadChangeEventHandler(OnMessageUnreadChange);
					}
				}
				return items;
			}
		}

		[Description("Occurs when an item is added to the folder.")]
		public event OBDELIX_OnItemAdd ItemAdd
		{
			add {items = Items; itemAdd += value;}
			remove {itemAdd -= value;}
		}

		[Description("Occurs when an item of the folder changes.")]
		public event OBDELIX_OnItemChange ItemChange
		{
			add {items = Items; itemChange += value;}
			remove {itemChange -= value;}
		}

		[Description("Occurs when an item is removed from the folder.")]
		public event OBDELIX_OnItemRemove ItemRemove
		{
			add {items = Items; itemRemove += value;}
			remove {itemRemove -= value;}
		}

		internal IOEFolder OEFolder
		{
			get
			{
				if (oeFolder == null)
				{
					oeFolder = application.oeFolderManager.GetFolder(entryID);
				}
				return oeFolder;
			}
		}

		/// <summary>
		/// Releases the folder's COM object; OEFolder fetches it again when needed.
		/// </summary>
		public void ReleaseOEObject()
		{
			if (oeFolder != null)
			{
				Marshal.ReleaseComObject(oeFolder);
				oeFolder = null;
			}
		}

		internal void SetOwner(ADXOEFolders owner)
		{
			this.owner = owner;
		}

		internal void SetName(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Returns the folder's item for the message, adding it and raising ItemAdd when it is not
		/// there yet. Null when the store has no such message.
		/// </summary>
		internal ADXOEMailItem DoItemAdd(int msgId)
		{
			ADXOEMailItem item = Items.IndexOf(msgId);
			if (item == null)
			{
				IOEMessage message = OEFolder.GetMessage(msgId);
				if (message == null)
					return null;
				try {item = items.Add(message);}
				finally {Marshal.ReleaseComObject(message);}
				if (itemAdd != null)
				{
					try {itemAdd(this, item);}
					catch (Exception e) {application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
				}
			}
			return item;
		}

		internal void DoItemChange(ADXOEMailItem item)
		{
			if (itemChange != null)
			{
				try {itemChange(this, item);}
				catch (Exception e) {application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
			}
		}

		/// <summary>
		/// Raises ItemRemove, then drops the item from Items.
		/// </summary>
		internal void DoItemRemove(ADXOEMailItem item)
		{
			if (itemRemove != null)
			{
				try {itemRemove(this, item);}
				catch (Exception e) {application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
			}
			item.Dispose();
		}

		private void OnNewMessage(int msgId)
		{
			try {DoItemAdd(msgId);}
			catch (Exception e) {application.AddinModule.DoError(this, e);}
		}

		private void OnMessageDeleted(int msgId)
		{
			ADXOEMailItem item = items.IndexOf(msgId);
			if (item != null)
				DoItemRemove(item);
		}

		private void OnMessageUnreadChange(int msgId, int unread)
		{
			ADXOEMailItem item = items.IndexOf(msgId);
			if (item != null)
			{
				item.unread = unread != 0;
				DoItemChange(item);
			}
		}
	}

	/// <summary>
	/// The top folders of the store, or the subfolders of one folder. Positions are 1-based.
	/// FolderAdd, FolderChange and FolderRemove report the changes to the folders it holds.
	/// </summary>
	[ComVisible(false)]
	public class ADXOEFolders : System.Collections.ReadOnlyCollectionBase, IDisposable
	{
		private ADXOEApplication application;
		private ADXOEFolder parent;

		internal ADXOEFolders(ADXOEApplication application, ADXOEFolder parent)
		{
			this.application = application;
			this.parent = parent;
		}

		public void Dispose()
		{
			for (int i = Count; i >= 1; i--)
			{
				this[i].Dispose();
			}
			InnerList.Clear();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The folder holding these folders; null for the top folders.
		/// </summary>
		public ADXOEFolder Parent
		{
			get {return parent;}
		}

		public ADXOEFolder this[int index]
		{
			get {return (ADXOEFolder)InnerList[index - 1];}
		}

		/// <summary>
		/// Finds a folder by its EntryID among these folders and all their subfolders; null when none
		/// has it.
		/// </summary>
		public ADXOEFolder IndexOf(int entryID)
		{
			foreach (ADXOEFolder folder in InnerList)
			{
				if (folder.EntryID == entryID)
					return folder;
				ADXOEFolder found = folder.Folders.IndexOf(entryID);
				if (found != null)
					return found;
			}
			return null;
		}

		[Description("Occurs when a folder is added to the collection.")]
		public event OBDELIX_OnFolderAdd FolderAdd;
		[Description("Occurs when a folder of the collection changes.")]
		public event OBDELIX_OnFolderChange FolderChange;
		[Description("Occurs when a folder is removed from the collection.")]
		public event OBDELIX_OnFolderRemove FolderRemove;

		/// <summary>
		/// Adds the folder and its subtree as the store has them, then releases oeFolder. Returns
		/// null, adding nothing, for a missing or null folder, which ends a list of children.
		/// </summary>
		internal ADXOEFolder Load(IOEFolder oeFolder)
		{
			if (oeFolder == null)
				return null;
			try
			{
				if (oeFolder.IsNull() != 0)
					return null;
				DefaultFolders type = DefaultFolders.FolderCustom;
				if (oeFolder.IsInbox() != 0)
					type = DefaultFolders.FolderInbox;
				else if (oeFolder.IsOutbox() != 0)
					type = DefaultFolders.FolderOutbox;
				else if (oeFolder.IsSent() != 0)
					type = DefaultFolders.FolderSentMail;
				else if (oeFolder.IsDeleted() != 0)
					type = DefaultFolders.FolderDeletedItems;
				else if (oeFolder.IsDraft() != 0)
					type = DefaultFolders.FolderDrafts;
				ADXOEFolder folder = Add(new ADXOEFolder(application, this, oeFolder.GetID(), oeFolder.Name(), type));
				for (IOEFolder child = oeFolder.GetFirstChild(); folder.Folders.Load(child) != null; child = oeFolder.GetNextChild())
				{
				}
				return folder;
			}
			finally
			{
				Marshal.ReleaseComObject(oeFolder);
			}
		}

		internal ADXOEFolder Add(ADXOEFolder folder)
		{
			folder.SetOwner(this);
			InnerList.Add(folder);
			return folder;
		}

		/// <summary>
		/// The folder keeps its owner until it is added elsewhere, so FolderRemove handlers still
		/// see its path.
		/// </summary>
		internal void Remove(ADXOEFolder folder)
		{
			InnerList.Remove(folder);
		}

		internal void DoFolderAdd(ADXOEFolder folder)
		{
			if (FolderAdd != null)
			{
				try {FolderAdd(this, folder);}
				catch (Exception e) {application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
			}
		}

		internal void DoFolderChange(ADXOEFolder folder)
		{
			if (FolderChange != null)
			{
				try {FolderChange(this, folder);}
				catch (Exception e) {application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
			}
		}

		internal void DoFolderRemove(ADXOEFolder folder)
		{
			if (FolderRemove != null)
			{
				try {FolderRemove(this, folder);}
				catch (Exception e) {application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
			}
		}
	}
}
