using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// The mail client as the add-in sees it: its main window (the explorer), its message windows
	/// (the inspectors), its folders and accounts. It turns the client's events into the events of
	/// these objects and of the ADXOEEvents components.
	/// </summary>
	[ComVisible(false)]
	public class ADXOEApplication : IDisposable
	{
		private ADXOEAddinModule module;
		private ADXOEExplorer explorer;
		private ADXOEInspectors inspectors;
		private ADXOEFolders folders;
		private ADXOEAccounts accounts;
		private IOEAPIObjEvents_EventProvider oeAPIEvents;
		private IOEFolderManagerEvents_EventProvider oeFolderManagerEvents;
		internal ADXOEExplorerMenubar menubar;
		internal ADXOEExplorerToolbars toolbars;
		internal IOEFolderManager oeFolderManager;

		/// <summary>
		/// Makes no call to the client; Connect does.
		/// </summary>
		internal ADXOEApplication(ADXOEAddinModule module)
		{
			this.module = module;
			explorer = new ADXOEExplorer(this);
			inspectors = new ADXOEInspectors(this);
			toolbars = new ADXOEExplorerToolbars(this);
		}

		public void Dispose()
		{
			if (oeAPIEvents != null)
			{
				oeAPIEvents.Dispose();
				oeAPIEvents = null;
			}
			if (oeFolderManagerEvents != null)
			{
				oeFolderManagerEvents.Dispose();
				oeFolderManagerEvents = null;
			}
			inspectors.Dispose();
			explorer.Dispose();
			toolbars.Dispose();
			if (folders != null)
			{
				folders.Dispose();
				folders = null;
			}
			if (accounts != null)
			{
				accounts.Dispose();
				accounts = null;
			}
			if (oeFolderManager != null)
			{
				Marshal.ReleaseComObject(oeFolderManager);
				oeFolderManager = null;
			}
			GC.SuppressFinalize(this);
		}

		public ADXOEAddinModule AddinModule
		{
			get {return module;}
		}

		/// <summary>
		/// The main window.
		/// </summary>
		public ADXOEExplorer ActiveExplorer
		{
			get {return explorer;}
		}

		/// <summary>
		/// The message window that was active last; null when none is.
		/// </summary>
		public ADXOEInspector ActiveInspector
		{
			get {return inspectors.ActiveInspector;}
		}

		public ADXOEInspectors Inspectors
		{
			get {return inspectors;}
		}

		/// <summary>
		/// The top folders of the store, read the first time they are asked for.
		/// </summary>
		public ADXOEFolders Folders
		{
			get
			{
				if (folders == null)
				{
					folders = new ADXOEFolders(this, null);
					if (oeFolderManager != null)
						folders.Load(oeFolderManager.GetFirstFolder());
				}
				return folders;
			}
		}

		/// <summary>
		/// The mail accounts, read the first time they are asked for.
		/// </summary>
		public ADXOEAccounts Accounts
		{
			get
			{
				if (accounts == null)
				{
					accounts = new ADXOEAccounts(this);
					accounts.Refresh();
				}
				return accounts;
			}
		}

		/// <summary>
		/// Subscribes to the client's events and reads the current selection.
		/// </summary>
		internal void Connect()
		{
			oeAPIEvents = new IOEAPIObjEvents_EventProvider(module.oeAPI);
			oeAPIEvents.OnMessageSelectionChanged += new IOEAPIObjEvents_OnMessageSelectionChangedEventHandler(OnMessageSelectionChanged);
			oeAPIEvents.OnFolderSelectionChanged += new IOEAPIObjEvents_OnFolderSelectionChangedEventHandler(OnFolderSelectionChanged);
			oeAPIEvents.OnNewMsgWnd += new IOEAPIObjEvents_OnNewMsgWndEventHandler(OnNewMsgWnd);
			oeAPIEvents.OnMsgWndClosed += new IOEAPIObjEvents_OnMsgWndClosedEventHandler(OnMsgWndClosed);
			oeAPIEvents.OnSendButtonMsgWndClicked += new IOEAPIObjEvents_OnSendButtonMsgWndClickedEventHandler(OnSendButtonMsgWndClicked);
			oeAPIEvents.OnToolbarButtonClicked += new IOEAPIObjEvents_OnToolbarButtonClickedEventHandler(OnToolbarButtonClicked);
			oeAPIEvents.OnMenuItemClicked += new IOEAPIObjEvents_OnMenuItemClickedEventHandler(OnMenuItemClicked);
			oeAPIEvents.OnToolbarButtonMsgWndClicked += new IOEAPIObjEvents_OnToolbarButtonMsgWndClickedEventHandler(OnToolbarButtonMsgWndClicked);
			oeAPIEvents.OnMsgWndMenuItemClicked += new IOEAPIObjEvents_OnMsgWndMenuItemClickedEventHandler(OnMsgWndMenuItemClicked);
			oeAPIEvents.OnDatabaseChange += new IOEAPIObjEvents_OnDatabaseChangeEventHandler(OnDatabaseChange);
			oeFolderManagerEvents = new IOEFolderManagerEvents_EventProvider(oeFolderManager);
			oeFolderManagerEvents.OnNewMessage += new IOEFolderManagerEvents_OnNewMessageEventHandler(OnNewMessage);
			oeFolderManager.ActivateGlobalNotification();
			explorer.Selection.Refresh();
		}

		/// <summary>
		/// Raises NewMail on every ADXOEEvents component of the add-in module.
		/// </summary>
		internal void DoNewMail(ADXOEMailItem item)
		{
			IContainer container = module.GetContainer();
			if (container != null)
			{
				for (int i = 0; i < container.Components.Count; i++)
				{
					if (container.Components[i] is ADXOEEvents)
						(container.Components[i] as ADXOEEvents).DoNewMail(this, item);
				}
			}
		}

		/// <summary>
		/// Makes the window active: msgWndId of an inspector, or 0 (or any other window) for the
		/// explorer. The window active before is deactivated first.
		/// </summary>
		internal void Activate(int msgWndId)
		{
			ADXOEInspector inspector = inspectors.IndexOf(msgWndId);
			IntPtr handle = inspector == null ? IntPtr.Zero : inspector.Handle;
			if (handle == module.LastActiveInspector)
				return;
			Deactivate();
			module.LastActiveInspector = handle;
			if (inspector != null)
				inspector.DoInspectorActivate();
			else
				explorer.DoExplorerActivate();
		}

		private void Deactivate()
		{
			ADXOEInspector inspector = inspectors.IndexOf(module.LastActiveInspector.ToInt32());
			if (inspector != null)
				inspector.DoInspectorDeactivate();
			else
				explorer.DoExplorerDeactivate();
		}

		private void OnMessageSelectionChanged()
		{
			try
			{
				Activate(0);
				explorer.Selection.Refresh();
				explorer.DoSelectionChange();
			}
			catch (Exception e) {module.DoError(this, e);}
		}

		private void OnFolderSelectionChanged(int folderId)
		{
			try
			{
				Activate(0);
				explorer.Selection.Refresh();
				explorer.DoFolderSwitch();
			}
			catch (Exception e) {module.DoError(this, e);}
		}

		/// <summary>
		/// A read or compose window becomes an inspector with copies of the inspector bars; other
		/// windows are left alone.
		/// </summary>
		private void OnNewMsgWnd(int msgWndId)
		{
			try
			{
				IOEMsgWnd window = module.oeAPI.GetMsgWnd(msgWndId);
				if (window == null)
					return;
				tagWNDSTYLE style = window.GetWndStyle();
				InspectorType type = InspectorType.None;
				if ((style & tagWNDSTYLE.OE_MSG_SEND_WND) != 0)
					type = InspectorType.MailCompose;
				else if ((style & tagWNDSTYLE.OE_MSG_DETAIL_WND) != 0)
					type = InspectorType.MailRead;
				if (type == InspectorType.None)
				{
					Marshal.ReleaseComObject(window);
					return;
				}
				Deactivate();
				ADXOEInspector inspector = inspectors.Add(window, type);
				inspector.Menubar.AddinModule = module;
				module.SetControls(inspector.Menubar.Controls);
				foreach (ADXOEInspectorToolbar toolbar in inspector.Toolbars)
					module.SetControls(toolbar.Controls);
				inspectors.DoNewInspector(inspector);
			}
			catch (Exception e) {module.DoError(this, e);}
		}

		private void OnMsgWndClosed(int msgWndId, int isMainWindow)
		{
			try
			{
				ADXOEInspector inspector = inspectors.IndexOf(msgWndId);
				if (inspector == null)
					return;
				bool active = inspector.Handle == module.LastActiveInspector;
				if (active)
					inspector.DoInspectorDeactivate();
				inspector.DoInspectorClose();
				inspector.Dispose();
				if (active)
				{
					module.LastActiveInspector = IntPtr.Zero;
					explorer.DoExplorerActivate();
				}
			}
			catch (Exception e) {module.DoError(this, e);}
		}

		private void OnSendButtonMsgWndClicked(int msgWndId)
		{
			try
			{
				Activate(msgWndId);
				ADXOEInspector inspector = inspectors.IndexOf(msgWndId);
				if (inspector != null)
					inspector.DoInspectorSend();
			}
			catch (Exception e) {module.DoError(this, e);}
		}

		/// <summary>
		/// The bars' own controls get the clicks from their button and item events; the client's
		/// click events only tell which window is in use.
		/// </summary>
		private void OnToolbarButtonClicked(int toolbarId, int buttonId)
		{
			try {Activate(0);}
			catch (Exception e) {module.DoError(this, e);}
		}

		private void OnMenuItemClicked(int menuIndex, int menuItemId)
		{
			try {Activate(0);}
			catch (Exception e) {module.DoError(this, e);}
		}

		private void OnToolbarButtonMsgWndClicked(int toolbarId, int buttonId, int msgWndId)
		{
			try {Activate(msgWndId);}
			catch (Exception e) {module.DoError(this, e);}
		}

		private void OnMsgWndMenuItemClicked(int menuIndex, int menuItemId, int msgWndId)
		{
			try {Activate(msgWndId);}
			catch (Exception e) {module.DoError(this, e);}
		}

		/// <summary>
		/// A new message is added to its folder's items and raised as NewMail.
		/// </summary>
		private void OnNewMessage(int folderId, int msgId)
		{
			try
			{
				ADXOEFolder folder = Folders.IndexOf(folderId);
				ADXOEMailItem item = folder == null ? null : folder.DoItemAdd(msgId);
				if (item != null)
					DoNewMail(item);
			}
			catch (Exception e) {module.DoError(this, e);}
		}

		/// <summary>
		/// Folder changes update the folders already read and raise the folder events. An inserted
		/// message that an item queued in the add-in module's selection is selected again.
		/// </summary>
		private void OnDatabaseChange(tagOE_DATABASE_TRANSACTION dt, int folderId, int msgId, int parentId)
		{
			try
			{
				if (dt == tagOE_DATABASE_TRANSACTION.OE_TR_INSERT_MESSAGE)
				{
					ADXOEAddinModule.UNIQUE_ID id = new ADXOEAddinModule.UNIQUE_ID(folderId, msgId);
					if (module.selection.Contains(id))
					{
						module.selection.Remove(id);
						module.oeAPI.AddSelectedMessageID(msgId);
					}
					return;
				}
				if (folders == null)
					return;
				ADXOEFolder folder = folders.IndexOf(folderId);
				ADXOEFolder parent = folders.IndexOf(parentId);
				ADXOEFolders owner = parent == null ? folders : parent.Folders;
				switch (dt)
				{
					case tagOE_DATABASE_TRANSACTION.OE_TR_INSERT_FOLDER:
						if (folder == null)
						{
							folder = owner.Load(oeFolderManager.GetFolder(folderId));
							if (folder != null)
								owner.DoFolderAdd(folder);
						}
						break;
					case tagOE_DATABASE_TRANSACTION.OE_TR_RENAME_FOLDER:
						if (folder != null)
						{
							IOEFolder oeFolder = oeFolderManager.GetFolder(folderId);
							folder.SetName(oeFolder.Name());
							Marshal.ReleaseComObject(oeFolder);
							folder.OwnerCollection.DoFolderChange(folder);
						}
						break;
					case tagOE_DATABASE_TRANSACTION.OE_TR_MOVE_FOLDER:
						if (folder != null)
						{
							ADXOEFolders from = folder.OwnerCollection;
							from.Remove(folder);
							from.DoFolderRemove(folder);
							owner.Add(folder);
							owner.DoFolderAdd(folder);
						}
						break;
					case tagOE_DATABASE_TRANSACTION.OE_TR_DELETE_FOLDER:
						if (folder != null)
						{
							ADXOEFolders from = folder.OwnerCollection;
							from.Remove(folder);
							from.DoFolderRemove(folder);
							folder.Dispose();
						}
						break;
				}
			}
			catch (Exception e) {module.DoError(this, e);}
		}
	}
}
