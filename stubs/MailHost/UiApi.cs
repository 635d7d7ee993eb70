// Stand-in for the mail client and its plug-in API: the window's side of the API (the objects of
// EvtaTor). The objects handed out are thin and new on each call; what they stand for (a toolbar,
// a button, a menu, a menu item, with its connection points) is a UiState the host keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using EvtaTor;
using Stubs;

namespace MailHost
{
    /// <summary>A toolbar (Strip), a button, a top-level menu or a menu item (Item) on the window.</summary>
    internal sealed class UiState
    {
        public int Id;                  // a menu's Id is its index on the menu bar
        public ToolStrip Strip;
        public ToolStripItem Item;
        public UiState Owner;           // a button's toolbar; an item's top-level menu
        public ConnectionPoints Points;
        public ConnectionPoints OePoints;       // the events of 001's API, on what that API made
        public ObroVik.OE.tagWNDSTYLE Style;    // the windows a message-window toolbar or menu is shown in
        public MsgWindow Window;        // the message window a menu or menu item is on
        public ObroVik.OE.IPictureDisp Picture, PictureMouseOver;  // a button's pictures, as 001's API gave them

        public ToolStripMenuItem MenuItem => Item as ToolStripMenuItem;
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class WLMailApi : IWLMailApi, IConnectionPointContainer
    {
        static int lastId;

        readonly HostForm host;
        readonly int id = ++lastId;
        internal readonly ConnectionPoints Points = new ConnectionPoints(typeof(IWLMailApiEvents));
        // The selection as it was at GetFirstSelectedMessageID, and the cursor over it.
        List<int> selection;
        int next;

        internal WLMailApi(HostForm host) { this.host = host; }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Points.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { Points.EnumConnectionPoints(out ppEnum); }

        public int GetID() => id;

        public EvtaTor.Menu GetMenu(int index)
        {
            UiState menu = host.GetMenu(index);
            return menu == null ? null : ComRuntime.Wrap<EvtaTor.Menu>(new Menu(host, menu));
        }

        public MsgWnd GetMsgWnd(int msgWndId) => throw new NotImplementedException();
        public EvtaTor.Toolbar CreateToolbarInMsgWnd(tagWNDSTYLE wndStyle) => throw new NotImplementedException();
        public EvtaTor.Toolbar GetDefaultToolbarInMsgWnd(tagWNDSTYLE wndStyle) => throw new NotImplementedException();
        public int GetFirstMsgWndID() => throw new NotImplementedException();
        public int GetNextMsgWndID() => throw new NotImplementedException();
        public int GetActiveMsgWndID() => throw new NotImplementedException();
        public void SendKey(int keyCode, int controlCode, int setForeground) => throw new NotImplementedException();
        public EvtaTor.Toolbar CreateToolbar() => ComRuntime.Wrap<EvtaTor.Toolbar>(new Toolbar(host, host.AddToolbar()));
        public EvtaTor.Toolbar GetDefaultToolbar() => throw new NotImplementedException();
        public int GetFirstToolbarID() => throw new NotImplementedException();
        public int GetNextToolbarID() => throw new NotImplementedException();
        public EvtaTor.Toolbar GetToolbar(int toolbarId) => throw new NotImplementedException();
        public void RemoveAllToolbars() => throw new NotImplementedException();
        public int GetFirstMenuItemID() => throw new NotImplementedException();
        public int GetNextMenuItemID() => throw new NotImplementedException();
        public EvtaTor.MenuItem GetMenuItem(int itemId) => throw new NotImplementedException();
        public void RemoveAllMenuItems() => throw new NotImplementedException();
        public void SendAndReceiveMessages() => throw new NotImplementedException();
        public void SendMessage(int folderId, int msgId) => throw new NotImplementedException();
        public int GetMainWindow() => throw new NotImplementedException();
        public int GetSelectedFolderID() => host.SelectedFolder;

        public int GetFirstSelectedMessageID()
        {
            selection = host.SelectedMessages.ToList();
            next = 0;
            return GetNextSelectedMessageID();
        }

        public int GetNextSelectedMessageID() => selection != null && next < selection.Count ? selection[next++] : -1;
        public int GetCurrentMessageID() => throw new NotImplementedException();
        public void SetSelectedMessageID(int msgId) => throw new NotImplementedException();
        public void AddSelectedMessageID(int msgId) => throw new NotImplementedException();
        public int IsAnyMessageSelected() => host.SelectedMessages.Count > 0 ? 1 : 0;
        public void SetSelectedFolderID(int selFolderId) => throw new NotImplementedException();
        public void OpenCurrentMessage() => throw new NotImplementedException();
        public void ComposeMessage() => throw new NotImplementedException();
        public EvtaTor.Menu GetMsgWndMenu(tagWNDSTYLE wndStyle, int index) => throw new NotImplementedException();
        public EvtaTor.MenuItem GetMsgWndMenuItem(tagWNDSTYLE wndStyle, int itemId) => throw new NotImplementedException();
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class Toolbar : IToolbar, IConnectionPointContainer
    {
        readonly HostForm host;
        readonly UiState state;

        internal Toolbar(HostForm host, UiState state) { this.host = host; this.state = state; }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { state.Points.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { state.Points.EnumConnectionPoints(out ppEnum); }

        EvtaTor.ToolbarButton Add(ToolStripItem item) => ComRuntime.Wrap<EvtaTor.ToolbarButton>(new ToolbarButton(host.AddButton(state, item)));

        public void SetShown(int show) { state.Strip.Visible = show != 0; }

        public EvtaTor.ToolbarButton CreateButton(string name, string bmpNormal, string bmpMouseOver)
        {
            var button = new ToolStripButton(name);
            if (!string.IsNullOrEmpty(bmpNormal) && System.IO.File.Exists(bmpNormal))
                button.Image = System.Drawing.Image.FromFile(bmpNormal);
            return Add(button);
        }

        public EvtaTor.ToolbarButton CreateSeparator() => Add(new ToolStripSeparator());
        public int GetID() => state.Id;
        public void Create(int oeapiId) => throw new NotImplementedException();
        public void CreateInMsgWnd(tagWNDSTYLE wndStyle, int oeapiId) => throw new NotImplementedException();
        public void Destroy() => throw new NotImplementedException();
        public void SetLargeButtons(int largeBtns) => throw new NotImplementedException();
        public int GetFirstButtonID() => throw new NotImplementedException();
        public int GetNextButtonID() => throw new NotImplementedException();
        public EvtaTor.ToolbarButton GetButton(int buttonId) => throw new NotImplementedException();
        public EvtaTor.ToolbarButton GetButtonByIndex(int index) => throw new NotImplementedException();
        public int GetHandle() => throw new NotImplementedException();
        public void SetMaxTextRows(int rows) => throw new NotImplementedException();
        public void EnableTooltips(int bEnable) => throw new NotImplementedException();
        public void SetMaskColor(int color) => throw new NotImplementedException();
        public int GetMaskColor() => throw new NotImplementedException();
        public int SetPictureSize(int cx, int cy) => throw new NotImplementedException();
        public int GetPictureSize(out int cx, out int cy) => throw new NotImplementedException();
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class ToolbarButton : IToolbarButton, IConnectionPointContainer
    {
        readonly UiState state;

        internal ToolbarButton(UiState state) { this.state = state; }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { state.Points.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { state.Points.EnumConnectionPoints(out ppEnum); }

        public void Create(int toolbarId, string name, string bmpNormal, string bmpMouseOver) => throw new NotImplementedException();
        public void CreateSeparator(int toolbarId) => throw new NotImplementedException();
        public void Destroy() => throw new NotImplementedException();
        public EvtaTor.ToolbarButton CreateSubButton(string name, string bmpNormal, string bmpMouseOver) => throw new NotImplementedException();
        public int GetID() => state.Id;
        public void SetEnabled(int enabled) { state.Item.Enabled = enabled != 0; }
        public void SetShown(int show) { state.Item.Available = show != 0; }
        public void SetName(string name) { state.Item.Text = name; }
        public void SetImageNormal(string bmpNormal) => throw new NotImplementedException();
        public void SetImageMouseOver(string bmp) => throw new NotImplementedException();
        public int GetFirstSubButtonID() => throw new NotImplementedException();
        public int GetNextSubButtonID() => throw new NotImplementedException();
        public EvtaTor.ToolbarButton GetSubButtonByIndex(int index) => throw new NotImplementedException();
        public int IsSeparator() => state.Item is ToolStripSeparator ? 1 : 0;
        public void SetPopupStyle(int popup) => throw new NotImplementedException();
        public void SetCheckStyle(int check) => throw new NotImplementedException();

        public void SetChecked(int @checked)
        {
            var button = state.Item as ToolStripButton;
            if (button != null)
                button.Checked = @checked != 0;
        }

        public int IsChecked() => (state.Item as ToolStripButton)?.Checked == true ? 1 : 0;
        public void SetTooltip(string tooltip) => throw new NotImplementedException();
        public int IsVisible() => state.Item.Available ? 1 : 0;
        public int IsEnabled() => state.Item.Enabled ? 1 : 0;
        public string GetName() => state.Item.Text ?? "";
        public EvtaTor.ToolbarButton CreateSubSeparator() => throw new NotImplementedException();
        public void SetPicture(stdole.IPictureDisp normal) => throw new NotImplementedException();
        public void SetPictureMouseOver(stdole.IPictureDisp over) => throw new NotImplementedException();
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class Menu : IMenu, IConnectionPointContainer
    {
        readonly HostForm host;
        readonly UiState state;

        internal Menu(HostForm host, UiState state) { this.host = host; this.state = state; }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { state.Points.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { state.Points.EnumConnectionPoints(out ppEnum); }

        public int GetIndex() => state.Id;
        public EvtaTor.MenuItem CreateItem(string name) => MenuItem.Add(host, state, new ToolStripMenuItem(name));
        public EvtaTor.MenuItem CreateItemBefore(string name, string before, int subString) => throw new NotImplementedException();
        public EvtaTor.MenuItem CreateSeparator() => MenuItem.Add(host, state, new ToolStripSeparator());
        public EvtaTor.MenuItem CreateSeparatorBefore(string before, int subString) => throw new NotImplementedException();
        public EvtaTor.MenuItem CreateItemAt(string name, int position) => throw new NotImplementedException();
        public EvtaTor.MenuItem CreateSeparatorAt(int position) => throw new NotImplementedException();
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class MenuItem : IMenuItem, IConnectionPointContainer
    {
        readonly HostForm host;
        readonly UiState state;

        MenuItem(HostForm host, UiState state) { this.host = host; this.state = state; }

        internal static EvtaTor.MenuItem Add(HostForm host, UiState parent, ToolStripItem item)
        {
            UiState added = host.AddMenuItem(parent, item);
            return added == null ? null : ComRuntime.Wrap<EvtaTor.MenuItem>(new MenuItem(host, added));
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { state.Points.FindConnectionPoint(ref riid, out ppCP); }
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { state.Points.EnumConnectionPoints(out ppEnum); }

        public int GetID() => state.Id;
        public void Create(int menuId, string name) => throw new NotImplementedException();
        public void Destroy() => throw new NotImplementedException();
        public void CreateBefore(int menuId, string name, string before, int subString) => throw new NotImplementedException();
        public EvtaTor.MenuItem CreateSubItem(string name) => Add(host, state, new ToolStripMenuItem(name));
        public void SetEnabled(int enabled) { state.Item.Enabled = enabled != 0; }
        public EvtaTor.MenuItem CreateSeparator() => Add(host, state, new ToolStripSeparator());
        public void SetCheck(int check) { SetChecked(check); }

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
}
