// Stand-in for the mail client and its add-in API (001's IOE* interfaces): the window's part. It
// loads the registered add-ins and connects them, raises that API's events on the same store and
// window as the plug-in API's, and keeps the message windows and their add-in toolbars.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvtaTor;
using Microsoft.Win32;
using MimeKit;
using ObroVik.OE;
using Stubs;
using tagWNDSTYLE = ObroVik.OE.tagWNDSTYLE;

namespace MailHost
{
    public partial class HostForm
    {
        /// <summary>The account's address: the sender of the mail sent from a compose window.</summary>
        internal const string Account = "me@example.org";

        readonly List<OeInit> oeInits = new List<OeInit>();
        readonly List<OeApi> oeApis = new List<OeApi>();
        readonly List<FolderManager> oeFolderManagers = new List<FolderManager>();
        readonly Dictionary<int, ConnectionPoints> folderPoints = new Dictionary<int, ConnectionPoints>();
        // Message-window toolbars and their buttons: each message window shows a copy of them.
        readonly List<UiState> templates = new List<UiState>(), templateButtons = new List<UiState>();
        // Message-window menus (one per style and index, on no window) and the items added to them:
        // each message window of that style shows a copy of them.
        readonly List<UiState> templateMenus = new List<UiState>(), templateItems = new List<UiState>();
        readonly List<MsgWindow> windows = new List<MsgWindow>();
        Array custom = new object[0];

        /// <summary>The add-ins connected, in the order they were loaded.</summary>
        public List<object> Addins { get; } = new List<object>();

        internal bool Started => started;

        void RegisterOe()
        {
            cookies.Add(ComRuntime.Register(typeof(OEAPIInitClass), () => Add(oeInits, new OeInit(this))));
            cookies.Add(ComRuntime.Register(typeof(OEAPIObjClass), () => Add(oeApis, new OeApi(this))));
            cookies.Add(ComRuntime.Register(typeof(OEFolderManagerClass), () => Add(oeFolderManagers, new FolderManager(Store) { Host = this })));
            Store.Delivered += (folderId, msgId) => Post(() => FireFolderManagers(s => s.OnNewMessage(folderId, msgId)));
        }

        /// <summary>Runs the call now when the window has no handle yet, else after the current call returns.</summary>
        void Post(Action call)
        {
            if (IsHandleCreated)
                BeginInvoke(call);
            else
                call();
        }

        /// <summary>
        /// Creates each add-in listed under HKCU\Software\*\OE\Addins (a subkey per ProgID, with its
        /// CLSID and LoadBehavior; bit 2 loads it at start) from the class its CLSID names under
        /// HKCU\Software\Classes\CLSID\{clsid}\InprocServer32 (Class, Assembly, CodeBase), and calls its
        /// OnConnection. The API's init event follows.
        /// </summary>
        void LoadAddins()
        {
            using (RegistryKey software = Registry.CurrentUser.OpenSubKey("Software"))
                foreach (string vendor in software?.GetSubKeyNames() ?? new string[0])
                    using (RegistryKey list = software.OpenSubKey(vendor + @"\OE\Addins"))
                        foreach (string progId in list?.GetSubKeyNames() ?? new string[0])
                            using (RegistryKey addin = list.OpenSubKey(progId))
                            {
                                if ((Convert.ToInt32(addin.GetValue("LoadBehavior", 0)) & 2) == 0)
                                    continue;
                                try
                                {
                                    using (RegistryKey server = Registry.CurrentUser.OpenSubKey(@"Software\Classes\CLSID\" + addin.GetValue("CLSID") + @"\InprocServer32"))
                                    {
                                        string codeBase = (string)server.GetValue("CodeBase");
                                        Assembly assembly = codeBase != null ? Assembly.LoadFrom(new Uri(codeBase).LocalPath) : Assembly.Load((string)server.GetValue("Assembly"));
                                        var connect = (IDTExtensibility2)Activator.CreateInstance(assembly.GetType((string)server.GetValue("Class"), true));
                                        connect.OnConnection(null, ext_ConnectMode.ext_cm_Startup, null, ref custom);
                                        Addins.Add(connect);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Console.Error.WriteLine("MailHost: cannot load add-in " + progId + ": " + e);
                                }
                            }
        }

        /// <summary>
        /// Closing: the message windows close, then each add-in hears OnBeginShutdown and
        /// OnDisconnection while the API is still up. The API's shutdown event follows.
        /// </summary>
        void StopAddins()
        {
            foreach (MsgWindow window in windows.ToArray())
                window.Close();
            foreach (IDTExtensibility2 addin in Addins)
                Guard(() => addin.OnBeginShutdown(ref custom));
            foreach (IDTExtensibility2 addin in Addins)
                Guard(() => addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom));
            Addins.Clear();
        }

        void FireOe(Action<IOEAPIObjEvents> call)
        {
            foreach (OeApi api in oeApis.ToArray())
                Guard(() => api.Points.Fire(call));
        }

        void FireFolderManagers(Action<IOEFolderManagerEvents> call)
        {
            foreach (FolderManager manager in oeFolderManagers.ToArray())
                Guard(() => manager.Points.Fire(call));
        }

        /// <summary>The IOEFolderEvents connection points of a folder, shared by all its folder objects.</summary>
        internal ConnectionPoints FolderPoints(int folderId)
        {
            ConnectionPoints points;
            if (!folderPoints.TryGetValue(folderId, out points))
                folderPoints[folderId] = points = new ConnectionPoints(typeof(IOEFolderEvents));
            return points;
        }

        /// <summary>A change of the store, as the API's database change and the folder and folder manager events.</summary>
        void FireOeChange(tagDATABASE_TRANSACTION dt, int folderId, int objId, int parentId)
        {
            FireOe(a => a.OnDatabaseChange((tagOE_DATABASE_TRANSACTION)dt, folderId, objId, parentId));
            ConnectionPoints folder = FolderPoints(folderId);
            switch (dt)
            {
                case tagDATABASE_TRANSACTION.DALVEZA_TR_INSERT_MESSAGE:
                    Guard(() => folder.Fire<IOEFolderEvents>(s => s.OnNewMessage(objId)));
                    break;
                case tagDATABASE_TRANSACTION.DALVEZA_TR_DELETE_MESSAGE:
                    Guard(() => folder.Fire<IOEFolderEvents>(s => s.OnMessageDeleted(objId)));
                    break;
                case tagDATABASE_TRANSACTION.DALVEZA_TR_READ_MESSAGE:
                case tagDATABASE_TRANSACTION.DALVEZA_TR_UNREAD_MESSAGE:
                    Guard(() => folder.Fire<IOEFolderEvents>(s => s.OnMessageUnreadChange(objId, dt == tagDATABASE_TRANSACTION.DALVEZA_TR_UNREAD_MESSAGE ? 1 : 0)));
                    FireFolderManagers(s => s.OnFolderUnreadChanged(folderId));
                    break;
                case tagDATABASE_TRANSACTION.DALVEZA_TR_INSERT_FOLDER:
                    FireFolderManagers(s => s.OnFolderCreated(folderId));
                    break;
                case tagDATABASE_TRANSACTION.DALVEZA_TR_RENAME_FOLDER:
                    FireFolderManagers(s => s.OnFolderRenamed(folderId));
                    break;
                case tagDATABASE_TRANSACTION.DALVEZA_TR_MOVE_FOLDER:
                    FireFolderManagers(s => s.OnFolderMoved(folderId));
                    break;
                case tagDATABASE_TRANSACTION.DALVEZA_TR_DELETE_FOLDER:
                    Guard(() => folder.Fire<IOEFolderEvents>(s => s.OnDeletion()));
                    FireFolderManagers(s => s.OnFolderDeleted(folderId));
                    break;
            }
        }

        /// <summary>A click on a button that 001's API made, in the main window.</summary>
        void ClickOe(UiState button)
        {
            if (button.OePoints == null)
                return;
            Guard(() => button.OePoints.Fire<IOEButtonEvents>(s => s.OnClick()));
            Guard(() => button.Owner.OePoints.Fire<IOEToolbarEvents>(s => s.OnButtonClicked(button.Id)));
            FireOe(a => a.OnToolbarButtonClicked(button.Owner.Id, button.Id));
        }

        void ClickOeItem(UiState item)
        {
            if (item.OePoints == null)
                return;
            Guard(() => item.Owner.OePoints?.Fire<IOEMenuEvents>(s => s.OnItemClicked(item.Id)));
            Guard(() => item.OePoints.Fire<IOEMenuItemEvents>(s => s.OnClick()));
            FireOe(a => a.OnMenuItemClicked(item.Owner.Id, item.Id));
        }

        /// <summary>A click on a message window's copy of a message-window toolbar's button.</summary>
        bool ClickWindowButton(MsgWindow window, UiState button)
        {
            if (!button.Item.Enabled)
                return false;
            Guard(() => button.OePoints.Fire<IOEButtonEvents>(s => s.OnMsgWndClick(window.Id)));
            Guard(() => button.Owner.OePoints.Fire<IOEToolbarEvents>(s => s.OnButtonMsgWndClicked(button.Id, window.Id)));
            Guard(() => window.Points.Fire<IOEMsgWndEvents>(s => s.OnToolbarButtonClicked(button.Owner.Id, button.Id)));
            FireOe(a => a.OnToolbarButtonMsgWndClicked(button.Owner.Id, button.Id, window.Id));
            return true;
        }

        /// <summary>A click on an item of a message window's menu.</summary>
        bool ClickWindowItem(UiState item)
        {
            if (!item.Item.Enabled)
                return false;
            MsgWindow window = item.Window;
            Guard(() => item.Owner.OePoints.Fire<IOEMenuEvents>(s => s.OnMsgWndItemClicked(item.Id, window.Id)));
            Guard(() => item.OePoints.Fire<IOEMenuItemEvents>(s => s.OnMsgWndClick(window.Id)));
            Guard(() => window.Points.Fire<IOEMsgWndEvents>(s => s.OnMenuItemClicked(item.Owner.Id, item.Id)));
            FireOe(a => a.OnMsgWndMenuItemClicked(item.Owner.Id, item.Id, window.Id));
            return true;
        }

        /// <summary>A toolbar of 001's API: on the main window, or (style given) for the message windows.</summary>
        internal UiState AddOeToolbar(tagWNDSTYLE style)
        {
            UiState toolbar = style == tagWNDSTYLE.OE_MSG_INVALID ? AddToolbar() : Add(templates, new UiState { Id = ++lastUiId, Strip = new ToolStrip(), Style = style });
            toolbar.OePoints = new ConnectionPoints(typeof(IOEToolbarEvents));
            return toolbar;
        }

        internal UiState AddOeButton(UiState toolbar, ToolStripItem item)
        {
            UiState button;
            if (templates.Contains(toolbar))
            {
                toolbar.Strip.Items.Add(item);
                button = Add(templateButtons, new UiState { Id = ++lastUiId, Item = item, Owner = toolbar });
            }
            else
                button = AddButton(toolbar, item);
            button.OePoints = new ConnectionPoints(typeof(IOEButtonEvents));
            return button;
        }

        /// <summary>A top-level menu, as 001's API serves it; null when there is none at that index.</summary>
        internal UiState GetOeMenu(int index)
        {
            UiState menu = GetMenu(index);
            if (menu != null && menu.OePoints == null)
                menu.OePoints = new ConnectionPoints(typeof(IOEMenuEvents));
            return menu;
        }

        /// <summary>The menu at that index of the message windows of a style; null when there is none.</summary>
        internal UiState GetOeMsgWndMenu(tagWNDSTYLE style, int index)
        {
            if (index < 0 || index >= MsgWindow.MenuNames.Length)
                return null;
            return templateMenus.FirstOrDefault(m => m.Style == style && m.Id == index)
                ?? Add(templateMenus, new UiState { Id = index, Item = new ToolStripMenuItem(MsgWindow.MenuNames[index]), Style = style, OePoints = new ConnectionPoints(typeof(IOEMenuEvents)) });
        }

        internal UiState FindOeMsgWndItem(tagWNDSTYLE style, int itemId) => templateItems.FirstOrDefault(i => (i.Style & style) != 0 && i.Id == itemId);

        /// <summary>Adds item under a menu or a menu item: of the main window, of a message window, or of the message windows of a style.</summary>
        internal UiState AddOeMenuItem(UiState parent, ToolStripItem item)
        {
            if (parent.MenuItem == null)
                return null;
            UiState added;
            if (parent.Window != null)
                added = AddWindowItem(parent.Window, parent, item, ++lastUiId);
            else if (parent.Style != tagWNDSTYLE.OE_MSG_INVALID)
            {
                parent.MenuItem.DropDownItems.Add(item);
                added = Add(templateItems, new UiState { Id = ++lastUiId, Item = item, Owner = parent.Owner ?? parent, Style = parent.Style });
            }
            else
                added = AddMenuItem(parent, item);
            added.OePoints = new ConnectionPoints(typeof(IOEMenuItemEvents));
            return added;
        }

        UiState AddWindowItem(MsgWindow window, UiState parent, ToolStripItem item, int id)
        {
            parent.MenuItem.DropDownItems.Add(item);
            var added = new UiState { Id = id, Item = item, Owner = parent.Owner ?? parent, Window = window };
            item.Click += (s, e) =>
            {
                if (!added.MenuItem.HasDropDownItems)
                    ClickWindowItem(added);
            };
            return Add(window.Items, added);
        }

        /// <summary>Copies the items under a message-window menu, at any depth, into a window's menu.</summary>
        void CopyItems(MsgWindow window, ToolStripMenuItem from, UiState to)
        {
            foreach (ToolStripItem source in from.DropDownItems)
            {
                UiState template = templateItems.First(i => i.Item == source);
                var menuItem = source as ToolStripMenuItem;
                ToolStripItem item = menuItem == null ? (ToolStripItem)new ToolStripSeparator() : new ToolStripMenuItem(source.Text) { Checked = menuItem.Checked, CheckOnClick = menuItem.CheckOnClick };
                item.Enabled = source.Enabled;
                item.Available = source.Available;
                UiState copy = AddWindowItem(window, to, item, template.Id);
                copy.OePoints = template.OePoints;
                if (menuItem != null)
                    CopyItems(window, menuItem, copy);
            }
        }

        /// <summary>The button with this id on the toolbar, or on a message window's copy of it.</summary>
        internal UiState FindButton(UiState toolbar, int buttonId)
        {
            return buttons.Concat(templateButtons).Concat(windows.SelectMany(w => w.Buttons)).FirstOrDefault(b => b.Owner == toolbar && b.Id == buttonId);
        }

        /// <summary>Takes a toolbar, a button or a menu item off the window.</summary>
        internal void RemoveUi(UiState state)
        {
            if (state.Strip != null)
            {
                Controls.Remove(state.Strip);
                state.Strip.Dispose();
            }
            else
                state.Item.Owner?.Items.Remove(state.Item);
            toolbars.Remove(state);
            templates.Remove(state);
            buttons.RemoveAll(b => b == state || b.Owner == state);
            templateButtons.RemoveAll(b => b == state || b.Owner == state);
            items.Remove(state);
            templateItems.Remove(state);
            state.Window?.Items.Remove(state);
        }

        internal MsgWindow FindWindow(int id) => windows.FirstOrDefault(w => w.Id == id);

        /// <summary>
        /// Opens a read window on a stored message, or a compose window (message null), with copies
        /// of the message-window toolbars and menu items made for its style, and raises OnNewMsgWnd.
        /// </summary>
        internal MsgWindow OpenWindow(tagWNDSTYLE style, MimeMessage message)
        {
            var window = new MsgWindow(style, message);
            window.SendClicked += () => Send(window);
            foreach (UiState template in templates.Where(t => (t.Style & style) != 0))
            {
                var copy = new UiState { Id = template.Id, Strip = new ToolStrip { Visible = template.Strip.Visible }, OePoints = template.OePoints, Style = template.Style };
                foreach (UiState source in templateButtons.Where(b => b.Owner == template))
                {
                    ToolStripItem item = source.Item is ToolStripSeparator ? (ToolStripItem)new ToolStripSeparator() : new ToolStripButton(source.Item.Text) { Checked = ((ToolStripButton)source.Item).Checked, CheckOnClick = ((ToolStripButton)source.Item).CheckOnClick };
                    item.Enabled = source.Item.Enabled;
                    item.Available = source.Item.Available;
                    copy.Strip.Items.Add(item);
                    var button = new UiState { Id = source.Id, Item = item, Owner = copy, OePoints = source.OePoints };
                    item.Click += (s, e) => ClickWindowButton(window, button);
                    window.Buttons.Add(button);
                }
                window.Toolbars.Add(copy);
                window.Controls.Add(copy.Strip);
            }
            for (int i = 0; i < window.MenuBar.Items.Count; i++)
            {
                var menu = new UiState { Id = i, Item = window.MenuBar.Items[i], OePoints = new ConnectionPoints(typeof(IOEMenuEvents)), Window = window };
                window.Menus.Add(menu);
                foreach (UiState template in templateMenus.Where(t => t.Id == i && (t.Style & style) != 0))
                    CopyItems(window, template.MenuItem, menu);
            }
            window.Controls.Add(window.MenuBar);
            window.FormClosed += (s, e) =>
            {
                windows.Remove(window);
                User32.SetActiveWindow(Handle);
                Guard(() => window.Points.Fire<IOEMsgWndEvents>(x => x.OnClose(0)));
                FireOe(a => a.OnMsgWndClosed(window.Id, 0));
            };
            windows.Add(window);
            window.Show();
            User32.SetActiveWindow(window.Handle);
            FireOe(a => a.OnNewMsgWnd(window.Id));
            return window;
        }

        /// <summary>Opens a read window on the first selected message; null when none is selected.</summary>
        internal MsgWindow OpenCurrent()
        {
            return SelectedMessages.Count == 0 ? null : OpenWindow(tagWNDSTYLE.OE_MSG_DETAIL_WND, Store.Load(SelectedFolder, SelectedMessages[0]));
        }

        /// <summary>
        /// Send in a compose window: OnSendButtonMsgWndClicked, then, unless an add-in called
        /// CancelSend, the message goes to the Outbox and the window closes. False when cancelled.
        /// </summary>
        internal bool Send(MsgWindow window)
        {
            if (window.Style != tagWNDSTYLE.OE_MSG_SEND_WND || window.IsDisposed)
                return false;
            window.Cancelled = false;
            FireOe(a => a.OnSendButtonMsgWndClicked(window.Id));
            if (window.Cancelled)
                return false;
            Queue(window.Compose());
            Post(window.Close);
            return true;
        }

        /// <summary>Puts a message in the Outbox, where it waits to be sent; answers its id.</summary>
        internal int Queue(MimeMessage message)
        {
            int outbox = Store.SpecialFolder("Outbox");
            int id = Store.NewId();
            Store.Save(outbox, id, message);
            Post(() => FireOe(a => a.OnNewMessageInOutbox(id)));
            return id;
        }

        /// <summary>Selects messages in the selected folder and raises the message selection event.</summary>
        internal void SelectMessages(IEnumerable<int> ids)
        {
            SelectedMessages = ids.Where(id => Store.MessageExists(SelectedFolder, id)).Distinct().ToList();
            RefreshView(false);
            FireApi(a => a.OnMessageSelectionChanged());
            FireOe(a => a.OnMessageSelectionChanged());
        }

        internal void SelectFolder(int folderId)
        {
            if (Store.FolderExists(folderId))
                SelectMail(folderId, new List<int>());
        }

        /// <summary>The typed commands on message windows: compose, open, send and close (the last one opened).</summary>
        string ExecuteWindow(string command)
        {
            MsgWindow window = command == "send" ? windows.LastOrDefault(w => w.Style == tagWNDSTYLE.OE_MSG_SEND_WND) : windows.LastOrDefault();
            switch (command)
            {
                case "compose":
                    return "opened window " + OpenWindow(tagWNDSTYLE.OE_MSG_SEND_WND, null).Id;
                case "open":
                    window = OpenCurrent();
                    return window == null ? "no message selected" : "opened window " + window.Id;
                case "send":
                    if (window == null)
                        return "no compose window";
                    return (Send(window) ? "sent window " : "cancelled window ") + window.Id;
                default:
                    if (window == null)
                        return "no window";
                    window.Close();
                    return "closed window " + window.Id;
            }
        }
    }
}
