using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObroVik.OE
{
	/// <summary>
	/// The add-in module: the component the mail client loads. It waits for the client's API, then
	/// creates the application object and the toolbars and menus its container holds, and raises
	/// AddinInitialize and AddinStartupComplete. AddinBeginShutdown and AddinFinalize end its run.
	/// </summary>
	/// <remarks>
	/// Its designer is OEModuleDesigner, the root designer of a form designer host.
	/// </remarks>
	[ComVisible(true)]
	[ToolboxItem(false)]
	[Designer(typeof(OEModuleDesigner), typeof(IRootDesigner))]
	public class ADXOEAddinModule : Component, IDTExtensibility2
	{
		/// <summary>
		/// A message by its folder and its id in that folder.
		/// </summary>
		internal struct UNIQUE_ID
		{
			internal int folderId;
			internal int msgId;

			internal UNIQUE_ID(int folderId, int msgId)
			{
				this.folderId = folderId;
				this.msgId = msgId;
			}
		}

		/// <summary>
		/// The key under HKEY_CURRENT_USER where an add-in is registered for the client, one subkey
		/// per add-in named by its ProgID.
		/// </summary>
		private const string addinsKey = @"Software\ObroVik\OE\Addins\";

		private static ADXOEAddinModule currentInstance;
		private ADXOEApplication application;
		private ADXOEHostApp hostType;
		private ImageList images;
		private IntPtr lastActiveInspector = IntPtr.Zero;
		private IOEAPIInit oeAPIInit;
		private IOEInitEvents_EventProvider oeInitEvents;
		internal IOEAPIObj oeAPI;
		/// <summary>
		/// Messages to select again once the client reports them inserted; an item queues its new
		/// id here when it replaces a selected message with a copy.
		/// </summary>
		internal ArrayList selection = new ArrayList();

		public ADXOEAddinModule()
		{
			currentInstance = this;
			if (ExceptionManager.Instance == null)
			{
				ExceptionManager.Instance = new ADXXOEExceptionManager();
			}
			hostType = Globals.CompareOBDELIXStrings(Process.GetCurrentProcess().ProcessName, "WinMail") ? ADXOEHostApp.WindowsMail : ADXOEHostApp.OutlookExpress;
		}

		/// <summary>
		/// The module constructed last.
		/// </summary>
		internal static ADXOEAddinModule CurrentInstance
		{
			get {return currentInstance;}
		}

		/// <summary>
		/// Null until the client's API is initialized, and again after AddinFinalize.
		/// </summary>
		[Browsable(false)]
		public ADXOEApplication Application
		{
			get {return application;}
		}

		/// <summary>
		/// The client the add-in runs in, from the name of its process.
		/// </summary>
		[Browsable(false)]
		public ADXOEHostApp HostType
		{
			get {return hostType;}
		}

		[DefaultValue(null), Description("The images of the toolbar buttons.")]
		public ImageList Images
		{
			get {return images;}
			set {images = value;}
		}

		/// <summary>
		/// The handle of the inspector active last; IntPtr.Zero while the explorer is.
		/// </summary>
		internal IntPtr LastActiveInspector
		{
			get {return lastActiveInspector;}
			set {lastActiveInspector = value;}
		}

		[Description("Occurs when the add-in has connected to the client, before AddinStartupComplete.")]
		public event ADXOEEvents_EventHandler AddinInitialize;
		[Description("Occurs when the add-in has started.")]
		public event ADXOEEvents_EventHandler AddinStartupComplete;
		[Description("Occurs when the client begins to shut down.")]
		public event ADXOEEvents_EventHandler AddinBeginShutdown;
		[Description("Occurs before the add-in releases the client.")]
		public event ADXOEEvents_EventHandler AddinFinalize;
		[Description("Occurs when the add-in's code throws. Set Handled to keep the error dialog from showing.")]
		public event ADXOEError_EventHandler OnError;

		/// <summary>
		/// The container of the module's components: the designer's, or at run time the one the
		/// derived module holds in a field (components). Null when there is none.
		/// </summary>
		internal IContainer GetContainer()
		{
			if (Container != null)
				return Container;
			for (Type type = GetType(); type != typeof(ADXOEAddinModule); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(IContainer).IsAssignableFrom(field.FieldType) && field.GetValue(this) != null)
						return (IContainer)field.GetValue(this);
				}
			}
			return null;
		}

		/// <summary>
		/// Reports an error: OnError first, then, unless a handler set Handled, the error dialog.
		/// </summary>
		internal void DoError(object sender, Exception e)
		{
			ADXOEErrorEventArgs args = new ADXOEErrorEventArgs(e);
			if (OnError != null)
			{
				// A failing handler leaves the error unhandled; it is not reported itself.
				try {OnError(args);}
				catch {}
			}
			if (!args.Handled)
			{
				ExceptionManager.Instance.ShowError(sender, e);
			}
		}

		/// <summary>
		/// Creates the native toolbar of an explorer toolbar added at run time; does nothing before
		/// the client's API is initialized.
		/// </summary>
		internal void InternalAddToolbar(ADXOEExplorerToolbar toolbar)
		{
			if (oeAPI == null)
				return;
			SetControls(toolbar.Controls);
			toolbar.SetProperties(oeAPI.CreateToolbar());
		}

		/// <summary>
		/// Gives the controls, and their subcontrols, this module and its application.
		/// </summary>
		internal void SetControls(ADXOECustomControlCollection controls)
		{
			foreach (ADXOECustomControl control in controls)
			{
				control.AddinModule = this;
				control.Application = application;
				if (control is ADXOEToolbarButton)
					SetControls((control as ADXOEToolbarButton).Controls);
				else if (control is ADXOEMenuItem)
					SetControls((control as ADXOEMenuItem).Controls);
			}
		}

		#region IDTExtensibility2
		void IDTExtensibility2.OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
		{
			try
			{
				oeAPIInit = (IOEAPIInit)new OEAPIInitClass();
				oeInitEvents = new IOEInitEvents_EventProvider(oeAPIInit);
				oeInitEvents.OnInitOEAPI += new IOEInitEvents_OnInitOEAPIEventHandler(DoInitOEAPI);
				oeInitEvents.OnShutdownOEAPI += new IOEInitEvents_OnShutdownOEAPIEventHandler(DoShutdownOEAPI);
				// Loaded after the client started, the API is up already and no OnInitOEAPI comes.
				if (oeAPIInit.IsOEAPIActive() != 0)
					DoInitOEAPI();
			}
			catch (Exception e)
			{
				DoError(this, e);
			}
		}

		void IDTExtensibility2.OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
		{
			try
			{
				if (oeAPI != null)
				{
					oeAPI.RemoveAllToolbars();
					oeAPI.RemoveAllMenuItems();
				}
				DoShutdownOEAPI();
				if (oeInitEvents != null)
				{
					oeInitEvents.Dispose();
					oeInitEvents = null;
				}
				if (oeAPIInit != null)
				{
					Marshal.ReleaseComObject(oeAPIInit);
					oeAPIInit = null;
				}
			}
			catch (Exception e)
			{
				DoError(this, e);
			}
		}

		void IDTExtensibility2.OnAddInsUpdate(ref Array custom)
		{
		}

		/// <summary>
		/// AddinStartupComplete follows the API's initialization instead, which may come later.
		/// </summary>
		void IDTExtensibility2.OnStartupComplete(ref Array custom)
		{
		}

		void IDTExtensibility2.OnBeginShutdown(ref Array custom)
		{
			if (oeAPI != null)
				Raise(AddinBeginShutdown);
		}
		#endregion

		private void DoInitOEAPI()
		{
			if (oeAPI != null)
				return;
			try
			{
				oeAPI = (IOEAPIObj)new OEAPIObjClass();
				application = new ADXOEApplication(this);
				application.oeFolderManager = (IOEFolderManager)new OEFolderManagerClass();
				BuildBars();
				application.Connect();
				Raise(AddinInitialize);
				Raise(AddinStartupComplete);
			}
			catch (Exception e)
			{
				DoError(this, e);
			}
		}

		/// <summary>
		/// Raises AddinFinalize, then disposes the bars, the application and the API object. The
		/// client must not be called after its API shut down.
		/// </summary>
		private void DoShutdownOEAPI()
		{
			if (oeAPI == null)
				return;
			try
			{
				Raise(AddinFinalize);
				IContainer container = GetContainer();
				if (container != null)
				{
					for (int i = container.Components.Count - 1; i >= 0; i--)
					{
						if (container.Components[i] is ADXOECustomToolbar || container.Components[i] is ADXOECustomMenubar)
							container.Components[i].Dispose();
					}
				}
				application.Dispose();
				application = null;
				Marshal.ReleaseComObject(oeAPI);
			}
			catch (Exception e)
			{
				DoError(this, e);
			}
			finally
			{
				oeAPI = null;
				selection.Clear();
				lastActiveInspector = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Creates the native bars of the container's toolbars and menu bars. Top-level menu items
		/// stand for the client's menus by position; their subitems are added to those menus.
		/// </summary>
		private void BuildBars()
		{
			IContainer container = GetContainer();
			if (container == null)
				return;
			for (int i = 0; i < container.Components.Count; i++)
			{
				object component = container.Components[i];
				if (component is ADXOEExplorerToolbar)
				{
					application.toolbars.Add((ADXOEExplorerToolbar)component);
					InternalAddToolbar((ADXOEExplorerToolbar)component);
				}
				else if (component is ADXOEInspectorToolbar)
				{
					ADXOEInspectorToolbar toolbar = (ADXOEInspectorToolbar)component;
					toolbar.AddinModule = this;
					SetControls(toolbar.Controls);
					// The bar types have the window styles' values; no type means every window.
					toolbar.SetProperties(oeAPI.CreateToolbarInMsgWnd(toolbar.Type == InspectorBarType.Unspecified ? tagWNDSTYLE.OE_ALL_MSG_WND : (tagWNDSTYLE)toolbar.Type));
				}
				else if (component is ADXOEExplorerMenubar)
				{
					application.menubar = (ADXOEExplorerMenubar)component;
					SetMenus(application.menubar, -1);
				}
				else if (component is ADXOEInspectorMenubar)
				{
					ADXOEInspectorMenubar menubar = (ADXOEInspectorMenubar)component;
					// Read windows first: an item's first native item serves them, the second one
					// compose windows.
					if ((menubar.Type & InspectorBarType.MailRead) != 0)
						SetMenus(menubar, (int)tagWNDSTYLE.OE_MSG_DETAIL_WND);
					if ((menubar.Type & InspectorBarType.MailCompose) != 0)
						SetMenus(menubar, (int)tagWNDSTYLE.OE_MSG_SEND_WND);
				}
			}
		}

		/// <summary>
		/// wndStyle -1 means the main window's menus.
		/// </summary>
		private void SetMenus(ADXOECustomMenubar menubar, int wndStyle)
		{
			menubar.AddinModule = this;
			SetControls(menubar.Controls);
			for (int i = 0; i < menubar.Controls.Count; i++)
			{
				if (menubar.Controls[i].Controls.Count == 0)
					continue;
				IOEMenu menu = wndStyle == -1 ? oeAPI.GetMenu(i) : oeAPI.GetMsgWndMenu(wndStyle, i);
				if (menu != null)
				{
					menubar.SetProperties(menu, menubar.Controls[i].Controls);
					Marshal.ReleaseComObject(menu);
				}
			}
		}

		/// <summary>
		/// A handler's exception goes to DoError.
		/// </summary>
		private void Raise(ADXOEEvents_EventHandler handler)
		{
			if (handler != null)
			{
				try {handler(this, EventArgs.Empty);}
				catch (Exception e) {DoError(this, ADXOEExternalException.Wrap(e));}
			}
		}

		/// <summary>
		/// Registers the add-in for the client: called by the loader's registration for the derived
		/// module's type.
		/// </summary>
		[ComRegisterFunction]
		private static void AddinRegister(Type type)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(addinsKey + Marshal.GenerateProgIdForType(type)))
			{
				key.SetValue("CLSID", "{" + Marshal.GenerateGuidForType(type).ToString().ToUpper() + "}");
				key.SetValue("LoadBehavior", 3);
			}
		}

		[ComUnregisterFunction]
		private static void AddinUnregister(Type type)
		{
			Registry.CurrentUser.DeleteSubKeyTree(addinsKey + Marshal.GenerateProgIdForType(type), false);
		}
	}
}
