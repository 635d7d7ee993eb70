// Stand-in for the mail client: its windows as Windows shows them to add-ins. Each has the class name
// of the client's window it stands for and hands its messages to the Win32 stand-in
// (Stubs.User32.Receive), so that add-ins' hooks and subclass procedures see them as in the client.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Stubs;

namespace MailHost
{
    /// <summary>
    /// A plain window of the client. It lays out its Arranged children through SetWindowPos, as the
    /// client does, so that a procedure that subclasses one of them can take room from it: the first
    /// takes the client area but the bottom share that the second one gets.
    /// </summary>
    internal class Pane : Control, IHostWindow
    {
        const uint SWP_NOZORDER = 4, SWP_NOACTIVATE = 0x10;

        internal Control[] Arranged = new Control[0];
        internal float BottomShare;

        internal Pane(string className, params Control[] children)
        {
            ClassName = className;
            Controls.AddRange(children);
        }

        public string ClassName { get; }
        protected override void WndProc(ref System.Windows.Forms.Message m) => User32.Receive(this, ref m);
        void IHostWindow.OwnWndProc(ref System.Windows.Forms.Message m) => base.WndProc(ref m);

        internal Pane Arrange(float bottomShare, params Control[] children)
        {
            Arranged = children;
            BottomShare = bottomShare;
            Controls.AddRange(children);
            return this;
        }

        // Mono gives a multiline text box its one-line height when its handle comes; lay it out again.
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            PerformLayout();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Size size = ClientSize;
            int bottom = Arranged.Length > 1 ? (int)(size.Height * BottomShare) : 0;
            for (int i = 0; i < Arranged.Length; i++)
                Place(Arranged[i], i == 0 ? new Rectangle(0, 0, size.Width, size.Height - bottom) : new Rectangle(0, size.Height - bottom, size.Width, bottom));
        }

        static void Place(Control c, Rectangle r)
        {
            if (c.IsHandleCreated)
                User32.SetWindowPos(c.Handle, IntPtr.Zero, r.X, r.Y, r.Width, r.Height, SWP_NOZORDER | SWP_NOACTIVATE);
            else
                c.Bounds = r;
        }

        /// <summary>Shows a window hidden so far, then the children of a pane, each through ShowWindow, so that they come as in the client: created, then shown.</summary>
        internal static void ShowAll(Control window)
        {
            User32.ShowWindow(window.Handle, 8);
            if (window is Pane)
                foreach (Control child in window.Controls)
                    ShowAll(child);
        }

        /// <summary>Hides a window and the children of a pane, to be shown with ShowAll.</summary>
        internal static Control Hidden(Control window)
        {
            window.Visible = false;
            if (window is Pane)
                foreach (Control child in window.Controls)
                    Hidden(child);
            return window;
        }
    }

    /// <summary>The message list.</summary>
    internal class MessageList : ListView, IHostWindow
    {
        public string ClassName => "Outlook Express Message List";
        protected override void WndProc(ref System.Windows.Forms.Message m) => User32.Receive(this, ref m);
        void IHostWindow.OwnWndProc(ref System.Windows.Forms.Message m) => base.WndProc(ref m);
    }

    /// <summary>The menu bar: it tells Windows when a menu opens (0x449, wParam 1) and closes (wParam 0).</summary>
    internal class MenuBar : MenuStrip, IHostWindow
    {
        const int TB_MENUMODE = 0x449;

        public MenuBar()
        {
            MenuActivate += (s, e) => User32.SendMessage(Handle, TB_MENUMODE, (IntPtr)1, IntPtr.Zero);
            MenuDeactivate += (s, e) => User32.SendMessage(Handle, TB_MENUMODE, IntPtr.Zero, IntPtr.Zero);
        }

        public string ClassName => "ToolbarWindow32";
        protected override void WndProc(ref System.Windows.Forms.Message m) => User32.Receive(this, ref m);
        void IHostWindow.OwnWndProc(ref System.Windows.Forms.Message m) => base.WndProc(ref m);
    }

    /// <summary>
    /// The folder tree. It answers the tree-view messages that add-ins send it: TVM_GETNEXTITEM for
    /// the selected item (TVGN_CARET) and an item's parent (TVGN_PARENT), and TVM_GETITEM for an
    /// item's text, in the TVITEM (x64 layout) that lParam points to.
    /// </summary>
    internal class FolderTree : TreeView, IHostWindow
    {
        const int TVM_GETNEXTITEM = 0x110A, TVM_GETITEM = 0x110C, TVGN_PARENT = 3, TVGN_CARET = 9, TVIF_TEXT = 1;

        // The items' handles, as Windows gives them: stable numbers, 1 up.
        readonly List<TreeNode> items = new List<TreeNode>();

        public string ClassName => "SysTreeView32";
        protected override void WndProc(ref System.Windows.Forms.Message m) => User32.Receive(this, ref m);

        void IHostWindow.OwnWndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == TVM_GETNEXTITEM)
            {
                TreeNode node = (int)m.WParam == TVGN_CARET ? SelectedNode : (int)m.WParam == TVGN_PARENT ? Item(m.LParam)?.Parent : null;
                m.Result = (IntPtr)ItemHandle(node);
            }
            else if (m.Msg == TVM_GETITEM)
            {
                TreeNode node = Item(Marshal.ReadIntPtr(m.LParam, 8));
                if (node != null && (Marshal.ReadInt32(m.LParam) & TVIF_TEXT) != 0)
                    Win32.WriteString(node.Text, Marshal.ReadIntPtr(m.LParam, 24), Marshal.ReadInt32(m.LParam, 32));
                m.Result = (IntPtr)(node != null ? 1 : 0);
            }
            else
                base.WndProc(ref m);
        }

        int ItemHandle(TreeNode node)
        {
            if (node == null)
                return 0;
            int i = items.IndexOf(node);
            if (i < 0)
            {
                items.Add(node);
                i = items.Count - 1;
            }
            return i + 1;
        }

        TreeNode Item(IntPtr handle)
        {
            int i = (int)handle - 1;
            return i >= 0 && i < items.Count && items[i].TreeView == this ? items[i] : null;
        }
    }
}
