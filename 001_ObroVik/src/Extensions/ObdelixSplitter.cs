using System;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
    /// <summary>
    /// The bar between a region and the host's area; dragging it sizes the region.
    /// </summary>
    internal class ObdelixSplitter : ObdelixTheme
    {
        protected OBDELIXForm Owner;
        internal WindowsAPI.WINDOWPOS ScreenPos;
        private bool fDragging = false;
        private int fDragFrom;

        public ObdelixSplitter(OBDELIXForm owner) : base()
        {
            Owner = owner;
            Initialize(owner.fHostVersion, owner.fItemType, owner.fHostHandle);
        }

        internal IntPtr PositionInZOrder
        {
            get { return IntPtr.Zero; }
        }

        private bool Sideways
        {
            get { return Owner.ObdelixLayout == OBDELIXWindowLayout.Left || Owner.ObdelixLayout == OBDELIXWindowLayout.Right; }
        }

        /// <summary>
        /// Along the host's area, on the side that faces the region, SplitterSize deep.
        /// </summary>
        internal void RecalcScreenPosition()
        {
            Owner.AttachToHost(this);
            WindowsAPI.WINDOWPOS app = Owner.appWindow.ScreenPos;
            int depth = Owner.SplitterSize;
            ScreenPos = Owner.appWindow.MainPos;
            ScreenPos.hwnd = Handle;
            ScreenPos.hwndInsertAfter = PositionInZOrder;
            ScreenPos.flags = WindowsAPI.SWP_NOACTIVATE;
            switch (Owner.ObdelixLayout)
            {
                case OBDELIXWindowLayout.Left:
                    ScreenPos.x = app.x - depth;
                    ScreenPos.cx = depth;
                    break;
                case OBDELIXWindowLayout.Right:
                    ScreenPos.x = app.x + app.cx;
                    ScreenPos.cx = depth;
                    break;
                case OBDELIXWindowLayout.Top:
                    ScreenPos.y = app.y - depth;
                    ScreenPos.cy = depth;
                    break;
                case OBDELIXWindowLayout.Bottom:
                    ScreenPos.y = app.y + app.cy;
                    ScreenPos.cy = depth;
                    break;
                default:
                    ScreenPos.cx = 0;
                    ScreenPos.cy = 0;
                    break;
            }
            Cursor = Sideways ? Cursors.VSplit : Cursors.HSplit;
        }

        private int MouseAlongAxis()
        {
            return Sideways ? Control.MousePosition.X : Control.MousePosition.Y;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                fDragging = true;
                fDragFrom = MouseAlongAxis();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (fDragging)
            {
                fDragging = false;
                Owner.ResizeByUser(MouseAlongAxis() - fDragFrom);
            }
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawBackGround(e.Graphics, ClientRectangle, DrawMode.drwThemed);
        }
    }

    internal class ObdelixSplitterOL : ObdelixSplitter
    {
        public ObdelixSplitterOL(OBDELIXForm owner) : base(owner)
        {
        }
    }
}
