using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
    /// <summary>
    /// The header of a container: it sits above the region, shows the caption of the form shown,
    /// and its buttons step back and forth through the container's forms, list them in a menu
    /// (ListControl) and, when the region has one, close the form shown.
    /// </summary>
    internal class ObdelixContainerPane : ObdelixTaskPane
    {
        protected ObdelixContainer fContainer;
        /// <summary>
        /// One item per form of the container, in the container's order.
        /// </summary>
        internal ContextMenu ListControl = new ContextMenu();
        internal WindowsAPI.WINDOWPOS ScreenPos;
        /// <summary>
        /// The index of the form shown in the container's list.
        /// </summary>
        internal int ActiveIndex = 0;

        public ObdelixContainerPane(ObdelixContainer container) : base()
        {
            fContainer = container;
            OBDELIXForm owner = container.Owner;
            Initialize(owner.fHostVersion, owner.fItemType, owner.fHostHandle);
            foreach (ObdelixTaskPaneButton button in new ObdelixTaskPaneButton[] { fBackButton, fNextButton, fMenuButton, fCloseButton })
            {
                button.BtnChangeStateEvent += new BtnChangeStateEvent_EventHandler(ButtonState);
                button.BtnMouseClick += new BtnMouseClick_EventHandler(ButtonClick);
            }
        }

        protected override ObdelixPaneButton PaneButtons
        {
            get
            {
                if (fContainer.Owner != null && Property.CloseButton)
                    return base.PaneButtons | ObdelixPaneButton.pbClose;
                return base.PaneButtons;
            }
        }

        /// <summary>
        /// How the owner is shown in the host.
        /// </summary>
        private AppWindowProperty Property
        {
            get { return fContainer.Owner.fAppWindowProperty; }
        }

        internal IntPtr PositionInZOrder
        {
            get { return IntPtr.Zero; }
        }

        /// <summary>
        /// Rebuilds the menu from the container's list and shows the caption of the form shown.
        /// </summary>
        internal void SetItemsList()
        {
            ListControl.MenuItems.Clear();
            foreach (ObdelixFormParam param in fContainer.ListForm)
                ListControl.MenuItems.Add(new MenuItem(param.Caption, new EventHandler(MenuItemClick)));
            if (ActiveIndex >= fContainer.ListForm.Count)
                ActiveIndex = 0;
            if (fContainer.ListForm.Count > 0)
                TaskCaption = " " + ((ObdelixFormParam)fContainer.ListForm[ActiveIndex]).Caption;
        }

        /// <summary>
        /// The header takes the height of the owner's HeaderSize above the owner's ScreenPos.
        /// </summary>
        internal void RecalcScreenPosition()
        {
            OBDELIXForm owner = fContainer.Owner;
            owner.AttachToHost(this);
            ScreenPos = owner.ScreenPos;
            ScreenPos.hwnd = Handle;
            ScreenPos.hwndInsertAfter = PositionInZOrder;
            ScreenPos.cy = owner.HeaderSize;
            ScreenPos.y -= ScreenPos.cy;
        }

        private void Activate(int index)
        {
            fContainer.Owner.FormRegion.State = ObdelixRegionState.ssNormal;
            fContainer.Owner.ObdelixExtract(index);
        }

        private void MenuItemClick(object sender, EventArgs e)
        {
            Activate(((MenuItem)sender).Index);
        }

        private void ButtonState(object sender, ObdelixPaneButton pb, ref bool Enabled)
        {
            Enabled = pb == ObdelixPaneButton.pbClose || pb == ObdelixPaneButton.pbMenu || fContainer.ListForm.Count > 1;
        }

        private void ButtonClick(object sender, ObdelixPaneButton pb)
        {
            int count = fContainer.ListForm.Count;
            if (count <= 0)
                return;
            switch (pb)
            {
                case ObdelixPaneButton.pbBack:
                    Activate((ActiveIndex + count - 1) % count);
                    break;
                case ObdelixPaneButton.pbNext:
                    Activate((ActiveIndex + 1) % count);
                    break;
                case ObdelixPaneButton.pbMenu:
                    Rectangle bounds = ((ObdelixTaskPaneButton)sender).BoundsRect;
                    ListControl.Show(this, new Point(bounds.Left, bounds.Bottom));
                    break;
                case ObdelixPaneButton.pbClose:
                    // The receiver window passes the click to the forms manager.
                    WindowsAPI.PostMessage(Property.ReceiverHandle, (int)SubclassMessages.msgObdelixCloseButtonClick,
                        ((ObdelixFormParam)fContainer.ListForm[ActiveIndex]).FormHandle, IntPtr.Zero);
                    break;
            }
        }
    }

    internal class ObdelixContainerPaneOL : ObdelixContainerPane
    {
        public ObdelixContainerPaneOL(ObdelixContainer container) : base(container)
        {
        }
    }

    internal class ObdelixContainerPaneOLService : ObdelixContainerPane
    {
        public ObdelixContainerPaneOLService(ObdelixContainer container) : base(container)
        {
        }
    }

    internal class ObdelixContainerPaneOE : ObdelixContainerPane
    {
        public ObdelixContainerPaneOE(ObdelixContainer container) : base(container)
        {
        }
    }

    internal class ObdelixContainerPaneXL : ObdelixContainerPane
    {
        public ObdelixContainerPaneXL(ObdelixContainer container) : base(container)
        {
        }
    }

    internal class ObdelixContainerPaneWD : ObdelixContainerPane
    {
        public ObdelixContainerPaneWD(ObdelixContainer container) : base(container)
        {
        }
    }
}
