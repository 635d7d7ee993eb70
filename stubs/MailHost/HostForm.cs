// Stand-in for the mail client and its plug-in API: the main window. It shows the store (folder
// tree, message list, preview pane) in the client's panes, carries the plug-ins' toolbars and menu
// items, loads the registered plug-ins, raises the API's events and answers typed commands.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using EvtaTor;
using Microsoft.Win32;
using MimeKit;
using Stubs;
using WLMailToolbarStub;

namespace MailHost
{
    public partial class HostForm : Form, IHostWindow
    {
        static readonly string HostDir = Path.GetDirectoryName(typeof(HostForm).Assembly.Location);

        readonly List<int> cookies = new List<int>();
        readonly List<WLMailApiInit> inits = new List<WLMailApiInit>();
        readonly List<WLMailApi> apis = new List<WLMailApi>();
        // What the plug-ins put on the window, and the top-level menus they asked for.
        readonly List<UiState> toolbars = new List<UiState>(), buttons = new List<UiState>(), items = new List<UiState>();
        readonly Dictionary<int, UiState> menus = new Dictionary<int, UiState>();
        int lastUiId;
        bool started;       // OnInit raised and OnShutdown not yet
        bool updating;      // the host is filling the controls in, so their events are its own

        readonly MenuStrip menuBar = new MenuBar();
        readonly TreeView tree = new FolderTree { Dock = DockStyle.Fill, HideSelection = false };
        readonly ListView list = new MessageList { View = View.Details, FullRowSelect = true, MultiSelect = true, HideSelection = false };
        readonly TextBox preview = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };
        Control panes;      // the message view, once the panes are shown

        public Store Store { get; }
        public List<object> Plugins { get; } = new List<object>();

        internal int SelectedFolder = -1;
        internal List<int> SelectedMessages = new List<int>();

        public HostForm(string storePath, string dataPath)
        {
            Store = new Store(storePath);
            Store.Changed += OnStoreChanged;

            Text = "MailHost (stand-in mail client)";
            ClientSize = new Size(900, 560);
            foreach (string column in new[] { "Id", "Subject", "From", "To" })
                list.Columns.Add(column, column == "Id" ? 50 : 250);
            foreach (string menu in new[] { "&File", "&Edit", "&View", "&Tools", "&Help" })
                menuBar.Items.Add(new ToolStripMenuItem(menu));
            ((ToolStripMenuItem)menuBar.Items[0]).DropDownItems.Add("E&xit", null, (s, e) => Close());
            // Docked last to first: the menu bar, the plug-ins' toolbars below it, the panes (ShowPanes).
            Controls.Add(menuBar);
            MainMenuStrip = menuBar;

            tree.AfterSelect += (s, e) =>
            {
                if (!updating && (int)e.Node.Tag != SelectedFolder)
                    SelectMail((int)e.Node.Tag, new List<int>());
            };
            list.SelectedIndexChanged += (s, e) =>
            {
                if (updating)
                    return;
                List<int> ids = list.SelectedItems.Cast<ListViewItem>().Select(i => (int)i.Tag).ToList();
                if (!ids.SequenceEqual(SelectedMessages))
                {
                    SelectedMessages = ids;
                    FireApi(a => a.OnMessageSelectionChanged());
                    FireOe(a => a.OnMessageSelectionChanged());
                }
            };

            SelectedFolder = Store.SpecialFolder("Inbox");
            RefreshView(true);

            Win32.Register();
            cookies.Add(ComRuntime.Register(typeof(MisaRix.WLMailApiInitClass), () => Add(inits, new WLMailApiInit())));
            cookies.Add(ComRuntime.Register(typeof(WLMailApiClass), () => Add(apis, new WLMailApi(this))));
            cookies.Add(ComRuntime.Register(typeof(SelviTia.FolderManagerClass), () => new FolderManager(Store)));
            cookies.Add(ComRuntime.Register(typeof(SelviTia.MailAccountManagerClass), () => new MailAccountManager()));
            RegisterOe();
            Backend.Register(dataPath);
            Backend.Restart += OnBackendRestart;
        }

        public string ClassName => "Outlook Express Browser Class";
        protected override void WndProc(ref System.Windows.Forms.Message m) => User32.Receive(this, ref m);
        void IHostWindow.OwnWndProc(ref System.Windows.Forms.Message m) => base.WndProc(ref m);

        /// <summary>
        /// The client's panes, made and shown once the add-ins have started, so that their hooks see
        /// each one created and shown: the Outlook bar, the navigation pane (the folder tree above the
        /// contacts) and the message view (the message list above the preview pane).
        /// </summary>
        void ShowPanes()
        {
            if (panes != null)
                return;
            panes = new Pane("Outlook Express Message View").Arrange(0.4f, list, new Pane("ME_DocHost", preview));
            panes.Dock = DockStyle.Fill;
            var navigation = new Pane("Outlook Express Navigation Pane", new Pane("Outlook Express Pane Frame") { Dock = DockStyle.Fill }
                .Arrange(0.3f, new Pane("ThorTreeViewWndClass", tree), new Pane("Outlook Express Address Book Control"))) { Dock = DockStyle.Left, Width = 220 };
            var bar = new Pane("Outlook Express Outlook Bar").Arrange(0, new Pane("Outlook Express Outlook Bar Frame"));
            bar.Dock = DockStyle.Left;
            bar.Width = 60;
            foreach (Control pane in new[] { bar, navigation, new Splitter { Dock = DockStyle.Left }, panes })
            {
                Controls.Add(Pane.Hidden(pane));
                Controls.SetChildIndex(pane, 0);
                Pane.ShowAll(pane);
            }
        }

        static T Add<T>(List<T> live, T created)
        {
            live.Add(created);
            return created;
        }

        // An exception in a plug-in's handler must not take the host down.
        static void Guard(Action call)
        {
            try { call(); }
            catch (Exception e) { Console.Error.WriteLine("MailHost: plug-in event failed: " + e); }
        }

        void FireApi(Action<IWLMailApiEvents> call)
        {
            foreach (WLMailApi api in apis.ToArray())
                Guard(() => api.Points.Fire(call));
        }

        void FireInit(bool init)
        {
            if (started == init)
                return;
            started = init;
            foreach (WLMailApiInit o in inits.ToArray())
                Guard(() => o.Points.Fire<MisaRix.IWLMailApiInitEvents>(s => { if (init) s.OnInit(); else s.OnShutdown(); }));
            foreach (OeInit o in oeInits.ToArray())
                Guard(() => o.Points.Fire<ObroVik.OE.IOEInitEvents>(s => { if (init) s.OnInitOEAPI(); else s.OnShutdownOEAPI(); }));
        }

        /// <summary>Creates each plug-in registered under HKCU\Software\*\WLMailApi\Plugins, then raises OnInit.</summary>
        public void LoadPlugins()
        {
            using (RegistryKey software = Registry.CurrentUser.OpenSubKey("Software"))
                foreach (string vendor in software?.GetSubKeyNames() ?? new string[0])
                    using (RegistryKey key = software.OpenSubKey(vendor + @"\WLMailApi\Plugins"))
                        foreach (string name in key?.GetValueNames() ?? new string[0])
                        {
                            try
                            {
                                Type type = Assembly.LoadFrom(Path.Combine(HostDir, name + ".dll")).GetType((string)key.GetValue(name), true);
                                Plugins.Add(Activator.CreateInstance(type));
                            }
                            catch (Exception e)
                            {
                                Console.Error.WriteLine("MailHost: cannot create plug-in " + name + ": " + e);
                            }
                        }
            LoadAddins();
            FireInit(true);
            ShowPanes();
            User32.SetActiveWindow(Handle);
        }

        /// <summary>Raises OnShutdown, takes the plug-ins' toolbars and menu items off the window, raises OnInit.</summary>
        public void Restart()
        {
            bool wasStarted = started;
            FireInit(false);
            foreach (UiState toolbar in toolbars)
            {
                Controls.Remove(toolbar.Strip);
                toolbar.Strip.Dispose();
            }
            foreach (UiState item in items)
                item.Item.Owner?.Items.Remove(item.Item);
            toolbars.Clear();
            buttons.Clear();
            items.Clear();
            templates.Clear();
            templateButtons.Clear();
            templateMenus.Clear();
            templateItems.Clear();
            if (wasStarted)
                FireInit(true);
        }

        // The backend asks from inside a plug-in's call, so the restart waits until that returns.
        void OnBackendRestart()
        {
            if (IsHandleCreated)
                BeginInvoke((Action)Restart);
            else
                Restart();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel)
                StopAddins();
            if (!e.Cancel)
                FireInit(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopAddins();
                FireInit(false);
                Backend.Restart -= OnBackendRestart;
                foreach (int cookie in cookies)
                    ComRuntime.Revoke(cookie);
                cookies.Clear();
            }
            base.Dispose(disposing);
        }

        internal UiState AddToolbar()
        {
            var strip = new ToolStrip();
            Controls.Add(strip);
            Controls.SetChildIndex(strip, Controls.GetChildIndex(menuBar));
            return Add(toolbars, new UiState { Id = ++lastUiId, Strip = strip, Points = new ConnectionPoints(typeof(IToolbarEvents)) });
        }

        internal UiState AddButton(UiState toolbar, ToolStripItem item)
        {
            toolbar.Strip.Items.Add(item);
            var button = new UiState { Id = ++lastUiId, Item = item, Owner = toolbar, Points = new ConnectionPoints(typeof(IToolbarButtonEvents)) };
            item.Click += (s, e) => ClickButton(button);
            return Add(buttons, button);
        }

        internal UiState GetMenu(int index)
        {
            if (index < 0 || index >= menuBar.Items.Count)
                return null;
            UiState menu;
            if (!menus.TryGetValue(index, out menu))
                menus[index] = menu = new UiState { Id = index, Item = menuBar.Items[index], Points = new ConnectionPoints(typeof(IMenuEvents)) };
            return menu;
        }

        /// <summary>Adds item under a top-level menu or a menu item; null when the parent cannot hold items.</summary>
        internal UiState AddMenuItem(UiState parent, ToolStripItem item)
        {
            if (parent.MenuItem == null)
                return null;
            parent.MenuItem.DropDownItems.Add(item);
            var added = new UiState { Id = ++lastUiId, Item = item, Owner = parent.Owner ?? parent, Points = new ConnectionPoints(typeof(IMenuItemEvents)) };
            item.Click += (s, e) =>
            {
                if (!added.MenuItem.HasDropDownItems)
                    ClickItem(added);
            };
            return Add(items, added);
        }

        bool ClickButton(UiState button)
        {
            if (!button.Item.Enabled)
                return false;
            Guard(() => button.Points.Fire<IToolbarButtonEvents>(s => s.OnClick()));
            Guard(() => button.Owner.Points.Fire<IToolbarEvents>(s => s.OnToolbarButtonClicked(button.Id)));
            FireApi(a => a.OnToolbarButtonClicked(button.Owner.Id, button.Id));
            ClickOe(button);
            return true;
        }

        bool ClickItem(UiState item)
        {
            if (!item.Item.Enabled)
                return false;
            Guard(() => item.Owner.Points.Fire<IMenuEvents>(s => s.OnItemClicked(item.Id)));
            Guard(() => item.Points.Fire<IMenuItemEvents>(s => s.OnClick()));
            FireApi(a => a.OnMenuItemClicked(item.Owner.Id, item.Id));
            ClickOeItem(item);
            return true;
        }

        void OnStoreChanged(tagDATABASE_TRANSACTION dt, int folderId, int objId, int newParentId)
        {
            // As in the client, a change reaches the plug-ins through the message loop, after the
            // call that made it has returned.
            Action notify = () => FireApi(a => a.OnDatabaseChange(dt, folderId, objId, newParentId));
            if (IsHandleCreated)
                BeginInvoke(notify);
            else
                notify();
            Post(() => FireOeChange(dt, folderId, objId, newParentId));
            if (!Store.FolderExists(SelectedFolder))
                SelectedFolder = -1;
            List<int> kept = SelectedMessages.Where(id => Store.MessageExists(SelectedFolder, id)).ToList();
            bool lost = kept.Count != SelectedMessages.Count;
            SelectedMessages = kept;
            RefreshView(dt >= tagDATABASE_TRANSACTION.DALVEZA_TR_INSERT_FOLDER);
            if (lost)
                FireApi(a => a.OnMessageSelectionChanged());
            if (lost)
                FireOe(a => a.OnMessageSelectionChanged());
        }

        /// <summary>
        /// Selects a folder and messages in it, and raises the selection events. On a folder switch
        /// the message view is hidden and shown again for the new folder, as in the client; the
        /// folder already open only has its messages selected.
        /// </summary>
        void SelectMail(int folderId, List<int> messages)
        {
            bool switched = folderId != SelectedFolder;
            if (switched && panes != null)
                User32.ShowWindow(panes.Handle, 0);
            SelectedFolder = folderId;
            SelectedMessages = messages.Where(id => Store.MessageExists(folderId, id)).Distinct().ToList();
            RefreshView(false);
            if (switched && panes != null)
                User32.ShowWindow(panes.Handle, 8);
            if (switched)
                FireApi(a => a.OnFolderSelectionChanged(folderId));
            FireApi(a => a.OnMessageSelectionChanged());
            if (switched)
                FireOe(a => a.OnFolderSelectionChanged(folderId));
            FireOe(a => a.OnMessageSelectionChanged());
        }

        /// <summary>Shows the store and the selection; the folder tree is rebuilt when folders changed.</summary>
        void RefreshView(bool folders)
        {
            updating = true;
            try
            {
                if (folders)
                {
                    tree.BeginUpdate();
                    tree.Nodes.Clear();
                    tree.Nodes.Add(FolderNode(Store.RootId));
                    tree.ExpandAll();
                    tree.EndUpdate();
                }
                TreeNode selected = FindNode(tree.Nodes, SelectedFolder);
                if (tree.SelectedNode != selected)
                    tree.SelectedNode = selected;

                list.BeginUpdate();
                list.Items.Clear();
                if (Store.FolderExists(SelectedFolder))
                    foreach (int id in Store.Messages(SelectedFolder))
                    {
                        MimeMessage message = Store.Load(SelectedFolder, id);
                        var item = new ListViewItem(new[] { id.ToString(), message.Subject ?? "", message.From.ToString(), message.To.ToString() }) { Tag = id };
                        list.Items.Add(item).Selected = SelectedMessages.Contains(id);
                    }
                list.EndUpdate();
                MimeMessage shown = SelectedMessages.Count > 0 ? Store.Load(SelectedFolder, SelectedMessages[0]) : null;
                preview.Text = shown?.TextBody ?? shown?.HtmlBody ?? "";
            }
            finally
            {
                updating = false;
            }
        }

        TreeNode FolderNode(int id)
        {
            var node = new TreeNode(Store.FolderName(id)) { Tag = id };
            foreach (int child in Store.Children(id))
                node.Nodes.Add(FolderNode(child));
            return node;
        }

        static TreeNode FindNode(TreeNodeCollection nodes, int id)
        {
            foreach (TreeNode node in nodes)
            {
                TreeNode found = (int)node.Tag == id ? node : FindNode(node.Nodes, id);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Runs one typed command and answers one line.</summary>
        public string Execute(string command)
        {
            List<string> args = Split(command);
            if (args.Count == 0)
                return "";
            string rest = string.Join(" ", args.Skip(1));
            try
            {
                switch (args[0].ToLowerInvariant())
                {
                    case "deliver":
                    {
                        if (args.Count < 2)
                            return "usage: deliver <file.eml> [folder]";
                        int folder = args.Count > 2 ? Store.FindFolder(args[2]) : Store.SpecialFolder("Inbox");
                        if (folder == -1)
                            return "no folder " + (args.Count > 2 ? args[2] : "Inbox");
                        int id = Store.Deliver(Path.GetFullPath(args[1]), folder);
                        return "delivered " + id + " to " + Store.FolderName(folder);
                    }
                    case "select":
                    {
                        int folder = args.Count > 1 ? Store.FindFolder(args[1]) : -1;
                        if (folder == -1)
                            return "no folder " + (args.Count > 1 ? args[1] : "");
                        var ids = new List<int>();
                        foreach (string arg in args.Skip(2))
                        {
                            int id;
                            if (int.TryParse(arg, out id))
                                ids.Add(id);
                        }
                        SelectMail(folder, ids);
                        return ("selected " + Store.FolderName(folder) + ": " + string.Join(" ", SelectedMessages)).TrimEnd();
                    }
                    case "click":
                    {
                        // A button of the main window, else one of the message window opened last.
                        MsgWindow window = windows.LastOrDefault();
                        UiState button = Captioned(buttons, rest), copy = button == null ? Captioned(window?.Buttons, rest) : null;
                        if (button == null && copy == null)
                            return "no button " + rest;
                        return ((copy != null ? ClickWindowButton(window, copy) : ClickButton(button)) ? "clicked " : "disabled ") + rest;
                    }
                    case "menu":
                    {
                        UiState item = Captioned(items, rest) ?? Captioned(windows.LastOrDefault()?.Items, rest);
                        if (item == null)
                            return "no item " + rest;
                        return ((item.Window != null ? ClickWindowItem(item) : ClickItem(item)) ? "clicked " : "disabled ") + rest;
                    }
                    case "list":
                    {
                        int folder = args.Count > 1 ? Store.FindFolder(args[1]) : SelectedFolder != -1 ? SelectedFolder : Store.SpecialFolder("Inbox");
                        if (folder == -1)
                            return "no folder " + rest;
                        var text = new StringBuilder(Store.FolderName(folder) + ":");
                        List<int> ids = Store.Messages(folder);
                        for (int i = 0; i < ids.Count; i++)
                        {
                            MimeMessage message = Store.Load(folder, ids[i]);
                            MailboxAddress from = message.From.Mailboxes.FirstOrDefault();
                            text.Append(i == 0 ? " " : "; ").Append(ids[i]).Append(" \"").Append(message.Subject).Append("\" from ").Append(from?.Address ?? message.From.ToString());
                        }
                        return ids.Count == 0 ? text + " empty" : text.ToString().Replace('\r', ' ').Replace('\n', ' ');
                    }
                    case "compose":
                    case "open":
                    case "send":
                    case "close":
                        return ExecuteWindow(args[0].ToLowerInvariant());
                    case "quit":
                        if (IsHandleCreated)
                            BeginInvoke((Action)Close);
                        else
                            Close();
                        return "bye";
                    default:
                        return "unknown command " + args[0];
                }
            }
            catch (Exception e)
            {
                return "error " + e.Message.Replace('\r', ' ').Replace('\n', ' ');
            }
        }

        /// <summary>The button or menu item with this caption (any case), separators aside.</summary>
        static UiState Captioned(IEnumerable<UiState> states, string caption)
        {
            return states?.FirstOrDefault(s => !(s.Item is ToolStripSeparator) && string.Equals(s.Item.Text, caption, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Splits on spaces; double quotes group words.</summary>
        static List<string> Split(string command)
        {
            var args = new List<string>();
            var word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in (command ?? "") + " ")
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (c == ' ' && !quoted)
                {
                    if (any)
                        args.Add(word.ToString());
                    word.Clear();
                    any = false;
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }
            return args;
        }
    }
}
