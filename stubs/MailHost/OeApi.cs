// Stand-in for the mail client and its add-in API (001's IOE* interfaces): the window's side. The
// objects handed out are thin and new on each call, like those of UiApi.cs; what they stand for (a
// toolbar, a button, a menu, a menu item, a message window) is kept by the host. The members
// nothing calls throw NotImplementedException.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using ObroVik.OE;
using Stubs;

namespace MailHost
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class OeInit : IOEAPIInit, IConnectionPointContainer
    {
        readonly HostForm host;
        internal readonly ConnectionPoints Points = new ConnectionPoints(typeof(IOEInitEvents));

        internal OeInit(HostForm host) { this.host = host; }

        /// <summary>Up between the host's init and shutdown events.</summary>
        public int IsOEAPIActive() => host.Started ? 1 : 0;
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Points.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { Points.EnumConnectionPoints(out ppEnum); }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class OeApi : IOEAPIObj, IConnectionPointContainer
    {
        static int lastId;

        internal readonly HostForm Host;
        readonly int id = ++lastId;
        internal readonly ConnectionPoints Points = new ConnectionPoints(typeof(IOEAPIObjEvents));
        // What this API object put on the windows, for RemoveAllToolbars and RemoveAllMenuItems.
        internal readonly List<UiState> Toolbars = new List<UiState>(), Items = new List<UiState>();
        // The selection as it was at GetFirstSelectedMessageID, and the cursor over it.
        List<int> selection;
        int next;

        internal OeApi(HostForm host) { Host = host; }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Points.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { Points.EnumConnectionPoints(out ppEnum); }

        public int GetID() => id;

        public IOEMenu GetMenu(int index)
        {
            UiState menu = Host.GetOeMenu(index);
            return menu == null ? null : ComRuntime.Wrap<IOEMenu>(new OeMenu(this, menu));
        }

        public IOEMsgWnd GetMsgWnd(int msgWndId)
        {
            MsgWindow window = Host.FindWindow(msgWndId);
            return window == null ? null : ComRuntime.Wrap<IOEMsgWnd>(new OeMsgWnd(this, window));
        }

        public IOEToolbar CreateToolbarInMsgWnd(tagWNDSTYLE wndStyle) => ComRuntime.Wrap<IOEToolbar>(new OeToolbar(this, Made(Toolbars, Host.AddOeToolbar(wndStyle))));
        public IOEToolbar GetOEToolbarInMsgWnd(tagWNDSTYLE wndStyle) => throw new NotImplementedException();
        public int GetFirstMsgWndID() => throw new NotImplementedException();
        public int GetNextMsgWndID() => throw new NotImplementedException();
        public int GetActiveMsgWndID() => throw new NotImplementedException();
        public void SendKey(int keyCode, int controlCode, int setForeground) => throw new NotImplementedException();
        public IOEToolbar CreateToolbar() => ComRuntime.Wrap<IOEToolbar>(new OeToolbar(this, Made(Toolbars, Host.AddOeToolbar(tagWNDSTYLE.OE_MSG_INVALID))));
        public IOEToolbar GetOEToolbar() => throw new NotImplementedException();
        public int GetFirstToolbarID() => throw new NotImplementedException();
        public int GetNextToolbarID() => throw new NotImplementedException();
        public IOEToolbar GetToolbar(int toolbarId) => throw new NotImplementedException();

        public void RemoveAllToolbars()
        {
            foreach (UiState toolbar in Toolbars)
                Host.RemoveUi(toolbar);
            Toolbars.Clear();
        }

        public int GetFirstMenuItemID() => throw new NotImplementedException();
        public int GetNextMenuItemID() => throw new NotImplementedException();
        public IOEMenuItem GetMenuItem(int itemId) => throw new NotImplementedException();

        public void RemoveAllMenuItems()
        {
            foreach (UiState item in Items)
                Host.RemoveUi(item);
            Items.Clear();
        }

        public void SendAndReceiveMessages() => throw new NotImplementedException();

        /// <summary>Sends a stored message: a copy goes to the Outbox; the message stays where it is.</summary>
        public void SendMessage(int folderId, int msgId)
        {
            if (Host.Store.MessageExists(folderId, msgId))
                Host.Queue(Host.Store.Load(folderId, msgId));
        }

        public int GetOEMainWindow() => unchecked((int)Host.Handle.ToInt64());
        public int GetSelectedFolderID() => Host.SelectedFolder;

        public int GetFirstSelectedMessageID()
        {
            selection = Host.SelectedMessages.ToList();
            next = 0;
            return GetNextSelectedMessageID();
        }

        public int GetNextSelectedMessageID() => selection != null && next < selection.Count ? selection[next++] : -1;
        public int GetCurrentMessageID() => Host.SelectedMessages.Count > 0 ? Host.SelectedMessages[0] : -1;

        /// <summary>Selects only this message of the selected folder; -1 clears the selection.</summary>
        public void SetSelectedMessageID(int msgId) { Host.SelectMessages(new[] { msgId }); }
        public void AddSelectedMessageID(int msgId) { Host.SelectMessages(Host.SelectedMessages.Concat(new[] { msgId })); }
        public int IsAnyMessageSelected() => Host.SelectedMessages.Count > 0 ? 1 : 0;
        public void SetSelectedFolderID(int selFolderId) { Host.SelectFolder(selFolderId); }
        public void OpenCurrentMessage() { Host.OpenCurrent(); }
        public void ComposeMessage() { Host.OpenWindow(tagWNDSTYLE.OE_MSG_SEND_WND, null); }

        /// <summary>The menu at that index of the message windows of that style; what is added to it shows in each of them.</summary>
        public IOEMenu GetMsgWndMenu(int wndStyle, int index)
        {
            UiState menu = Host.GetOeMsgWndMenu((tagWNDSTYLE)wndStyle, index);
            return menu == null ? null : ComRuntime.Wrap<IOEMenu>(new OeMenu(this, menu));
        }

        public IOEMenuItem GetMsgWndMenuItem(int wndStyle, int itemId) => OeMenuItem.Wrap(this, Host.FindOeMsgWndItem((tagWNDSTYLE)wndStyle, itemId));

        internal static UiState Made(List<UiState> made, UiState state)
        {
            if (state != null)
                made.Add(state);
            return state;
        }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class OeToolbar : IOEToolbar, IConnectionPointContainer
    {
        readonly OeApi api;
        readonly UiState state;

        internal OeToolbar(OeApi api, UiState state) { this.api = api; this.state = state; }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { state.OePoints.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { state.OePoints.EnumConnectionPoints(out ppEnum); }

        IOEButton Add(ToolStripItem item) => ComRuntime.Wrap<IOEButton>(new OeButton(api, api.Host.AddOeButton(state, item)));

        public void SetShown(int show) { state.Strip.Visible = show != 0; }
        public IOEButton CreateButton(string name, string bmpNormal, string bmpMouseOver) => Add(new ToolStripButton(name));
        public IOEButton CreateSeparator() => Add(new ToolStripSeparator());
        public int GetID() => state.Id;
        public void Create(int oeapiId) => throw new NotImplementedException();
        public void CreateInMsgWnd(tagWNDSTYLE wndStyle, int oeapiId) => throw new NotImplementedException();
        public void Destroy() { api.Host.RemoveUi(state); }

        /// <summary>The buttons here have one size: their text sits beside the image.</summary>
        public void SetLargeButtons(int largeBtns) { }

        public int GetFirstButtonID() => throw new NotImplementedException();
        public int GetNextButtonID() => throw new NotImplementedException();

        public IOEButton GetButton(int buttonId)
        {
            UiState button = api.Host.FindButton(state, buttonId);
            return button == null ? null : ComRuntime.Wrap<IOEButton>(new OeButton(api, button));
        }

        public IOEButton GetButtonByIndex(int index) => throw new NotImplementedException();
        public int GetHandle() => unchecked((int)state.Strip.Handle.ToInt64());
        public void SetMaxTextRows(int rows) => throw new NotImplementedException();
        public void EnableTooltips(int bEnable) { state.Strip.ShowItemToolTips = bEnable != 0; }
        public void SetMaskColor(int color) => throw new NotImplementedException();
        public int GetMaskColor() => throw new NotImplementedException();

        public int SetPictureSize(int cx, int cy)
        {
            state.Strip.ImageScalingSize = new System.Drawing.Size(cx, cy);
            return 1;
        }

        public int GetPictureSize(out int cx, out int cy) => throw new NotImplementedException();
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class OeButton : IOEButton, IConnectionPointContainer
    {
        readonly OeApi api;
        readonly UiState state;

        internal OeButton(OeApi api, UiState state) { this.api = api; this.state = state; }

        ToolStripButton Button => state.Item as ToolStripButton;

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { state.OePoints.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { state.OePoints.EnumConnectionPoints(out ppEnum); }

        public void Create(int toolbarId, string name, string bmpNormal, string bmpMouseOver) => throw new NotImplementedException();
        public void CreateSeparator(int toolbarId) => throw new NotImplementedException();
        public void Destroy() { api.Host.RemoveUi(state); }
        public IOEButton CreateSubButton(string name, string bmpNormal, string bmpMouseOver) => throw new NotImplementedException();
        public int GetID() => state.Id;
        public void SetEnabled(int enabled) { state.Item.Enabled = enabled != 0; }
        public void SetShown(int show) { state.Item.Available = show != 0; }
        public void SetName(string name) { state.Item.Text = name; }
        public void SetImageNormal(string bmpNormal) => throw new NotImplementedException();
        public void SetImageMouseOver(string bmp) => throw new NotImplementedException();
        public int GetFirstSubButtonID() => throw new NotImplementedException();
        public int GetNextSubButtonID() => throw new NotImplementedException();
        public IOEButton GetSubButtonByIndex(int index) => throw new NotImplementedException();
        public int IsSeparator() => state.Item is ToolStripSeparator ? 1 : 0;
        public void SetPopupStyle(int popup) => throw new NotImplementedException();

        /// <summary>A check-style button changes its check state when clicked.</summary>
        public void SetCheckStyle(int check)
        {
            if (Button != null)
                Button.CheckOnClick = check != 0;
        }

        public void SetChecked(int @checked)
        {
            if (Button != null)
                Button.Checked = @checked != 0;
        }

        public int IsChecked() => Button?.Checked == true ? 1 : 0;
        public void SetTooltip(string tooltip) { state.Item.ToolTipText = tooltip; }
        public int IsVisible() => state.Item.Available ? 1 : 0;
        public int IsEnabled() => state.Item.Enabled ? 1 : 0;
        public string GetName() => state.Item.Text ?? "";
        public IOEButton CreateSubSeparator() => throw new NotImplementedException();
        /// <summary>The pictures are kept; their bitmap handles come from another library's memory and are not drawn.</summary>
        public void SetPicture(ObroVik.OE.IPictureDisp normal) { state.Picture = normal; }
        public void SetPictureMouseOver(ObroVik.OE.IPictureDisp over) { state.PictureMouseOver = over; }
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class OeMenu : IOEMenu, IConnectionPointContainer
    {
        readonly OeApi api;
        readonly UiState state;

        internal OeMenu(OeApi api, UiState state) { this.api = api; this.state = state; }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { state.OePoints.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { state.OePoints.EnumConnectionPoints(out ppEnum); }

        public int GetIndex() => state.Id;
        public IOEMenuItem CreateItem(string name) => OeMenuItem.Add(api, state, new ToolStripMenuItem(name), -1);
        public IOEMenuItem CreateItemBefore(string name, string before, int subString) => throw new NotImplementedException();
        public IOEMenuItem CreateSeparator() => OeMenuItem.Add(api, state, new ToolStripSeparator(), -1);
        public IOEMenuItem CreateSeparatorBefore(string before, int subString) => throw new NotImplementedException();
        public IOEMenuItem CreateItemAt(string name, int position) => OeMenuItem.Add(api, state, new ToolStripMenuItem(name), position);
        public IOEMenuItem CreateSeparatorAt(int position) => OeMenuItem.Add(api, state, new ToolStripSeparator(), position);
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class OeMenuItem : IOEMenuItem, IConnectionPointContainer
    {
        readonly OeApi api;
        readonly UiState state;

        OeMenuItem(OeApi api, UiState state) { this.api = api; this.state = state; }

        internal static IOEMenuItem Wrap(OeApi api, UiState item) => item == null ? null : ComRuntime.Wrap<IOEMenuItem>(new OeMenuItem(api, item));

        /// <summary>Adds item under a menu or a menu item, at position (0-based) or, with -1, at the end.</summary>
        internal static IOEMenuItem Add(OeApi api, UiState parent, ToolStripItem item, int position)
        {
            UiState added = OeApi.Made(api.Items, api.Host.AddOeMenuItem(parent, item));
            if (added != null && position >= 0)
            {
                ToolStripItemCollection siblings = parent.MenuItem.DropDownItems;
                siblings.Remove(item);
                siblings.Insert(Math.Min(position, siblings.Count), item);
            }
            return Wrap(api, added);
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { state.OePoints.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { state.OePoints.EnumConnectionPoints(out ppEnum); }

        public int GetID() => state.Id;
        public void Create(int menuId, string name) => throw new NotImplementedException();
        public void Destroy() { api.Host.RemoveUi(state); }
        public void CreateBefore(int menuId, string name, string before, int subString) => throw new NotImplementedException();
        public IOEMenuItem CreateSubItem(string name) => Add(api, state, new ToolStripMenuItem(name), -1);
        public void SetEnabled(int enabled) { state.Item.Enabled = enabled != 0; }
        public IOEMenuItem CreateSeparator() => Add(api, state, new ToolStripSeparator(), -1);

        /// <summary>A check-style item changes its check state when clicked.</summary>
        public void SetCheck(int check)
        {
            if (state.MenuItem != null)
                state.MenuItem.CheckOnClick = check != 0;
        }

        public void SetChecked(int @checked)
        {
            if (state.MenuItem != null)
                state.MenuItem.Checked = @checked != 0;
        }

        public int IsChecked() => state.MenuItem?.Checked == true ? 1 : 0;
        public void SetVisible(int visible) { state.Item.Available = visible != 0; }
        public int IsVisible() => state.Item.Available ? 1 : 0;
        public int IsEnabled() => state.Item.Enabled ? 1 : 0;
        public void SetText(string name) { state.Item.Text = name; }
        public string GetText() => state.Item.Text ?? "";
        public void CreateAt(int menuId, string name, int position) => throw new NotImplementedException();
    }

    /// <summary>A message window, read or compose.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class OeMsgWnd : IOEMsgWnd, IConnectionPointContainer
    {
        readonly OeApi api;
        readonly MsgWindow window;

        internal OeMsgWnd(OeApi api, MsgWindow window) { this.api = api; this.window = window; }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { window.Points.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { window.Points.EnumConnectionPoints(out ppEnum); }

        public string GetTo() => window.To.Text;
        public void SetTo(string address) { window.To.Text = address; }
        public string GetCc() => window.Cc.Text;
        public void SetCc(string address) { window.Cc.Text = address; }

        /// <summary>Called while OnSendButtonMsgWndClicked is handled, it keeps the message from being sent.</summary>
        public void CancelSend() { window.Cancelled = true; }

        public string GetSubject() => window.Subject.Text;
        public void SetSubject(string subject) { window.Subject.Text = subject; }
        public string GetBody() => window.Body.Text;
        public int GetBodyLength() => window.Body.Text.Length;

        public void SetBody(ref string body)
        {
            window.Body.Text = body;
            window.Html = false;
        }

        public void SetBodyHTML(ref string body)
        {
            window.Body.Text = body;
            window.Html = true;
        }

        public tagWNDSTYLE GetWndStyle() => window.Style;

        /// <summary>Presses Send, as the user does.</summary>
        public void SendMail() { api.Host.Send(window); }

        public void SendKey(int keyCode, int controlCode, int setForeground) => throw new NotImplementedException();
        public int GetID() => window.Id;
        public IOEToolbar GetToolbarByIndex(int toolbarIdx) => throw new NotImplementedException();

        public IOEToolbar GetToolbar(int toolbarId)
        {
            UiState toolbar = window.Toolbars.FirstOrDefault(t => t.Id == toolbarId);
            return toolbar == null ? null : ComRuntime.Wrap<IOEToolbar>(new OeToolbar(api, toolbar));
        }

        public IOEMenu GetMenu(int menuIdx)
        {
            UiState menu = window.Menus.ElementAtOrDefault(menuIdx);
            return menu == null ? null : ComRuntime.Wrap<IOEMenu>(new OeMenu(api, menu));
        }

        public IOEMenuItem GetMenuItem(int itemId) => OeMenuItem.Wrap(api, window.Items.FirstOrDefault(i => i.Id == itemId));

        /// <summary>A plain document holding the body as HTML (HtmlDocument.cs).</summary>
        public object GetIHTMLDocument2() => new HtmlDocument(window.HtmlBody);

        public string GetBcc() => throw new NotImplementedException();
        public void SetBcc(string address) => throw new NotImplementedException();
    }
}
