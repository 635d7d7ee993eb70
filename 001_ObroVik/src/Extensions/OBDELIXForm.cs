using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObroVik.Extensions
{
    /// <summary>
    /// A form shown as a region of a host window. It becomes a sibling of that window (the app
    /// window), subclasses it (AppWindow) and, whenever the host moves or sizes the window, takes
    /// its room on one side, or covers it in client layout. A second region of the same layout and
    /// item type joins the first one's container instead, which shows one form at a time under a
    /// header. The room's size and state are kept in the registry (ObdelixFormRegion).
    /// </summary>
    public class OBDELIXForm : Form
    {
        /// <summary>
        /// Region sizes are kept under this key of HKEY_CURRENT_USER, in a subkey per form class.
        /// </summary>
        internal const string RegionsRegistryKey = @"Software\ObroVik\Regions\";

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_CREATE = 0x0001;

        internal ObdelixFormRegion fFormRegion;
        internal ObdelixTheme fTheme;
        internal AppWindow fAppWindow;
        internal ObdelixContainer fContainerForm;
        internal ObdelixSplitter fSplitter;
        internal bool fIsClientLayout = false;
        internal OBDELIXWindowLayout fObdelixLayout = OBDELIXWindowLayout.Default;
        internal int fHostVersion;
        internal int fItemType;
        internal IntPtr fHostHandle = IntPtr.Zero;
        /// <summary>
        /// True while the form is shown in another region's container instead of subclassing the
        /// app window itself.
        /// </summary>
        internal bool fInjected = false;
        internal IntPtr fEmulateWindow = IntPtr.Zero;
        internal AppWindowProperty fAppWindowProperty;
        /// <summary>
        /// The form's place in the app window's parent, worked out by RecalcScreenPosition.
        /// </summary>
        internal WindowsAPI.WINDOWPOS ScreenPos;
        internal ObdelixFormParam FormParam;
        /// <summary>
        /// The room asked for: the width in a left or right layout, the height in a top or bottom
        /// one.
        /// </summary>
        internal int UserWidth;
        internal int UserHeight;
        private bool fSubclassed = false;

        public OBDELIXForm()
        {
        }

        #region Properties
        internal AppWindow appWindow
        {
            get { return fAppWindow; }
        }

        internal ObdelixContainer ContainerForm
        {
            get { return fContainerForm; }
        }

        internal ObdelixSplitter Splitter
        {
            get { return fSplitter; }
        }

        internal ObdelixFormRegion FormRegion
        {
            get { return fFormRegion; }
        }

        internal int ItemType
        {
            get { return fItemType; }
        }

        internal OBDELIXWindowLayout ObdelixLayout
        {
            get { return fObdelixLayout; }
        }

        internal bool IsClientLayout
        {
            get { return fIsClientLayout; }
        }

        internal IntPtr ObdelixHandle
        {
            get { return Handle; }
        }

        /// <summary>
        /// The container shows its header from this many forms on: one when the header is always
        /// shown, otherwise two.
        /// </summary>
        internal int MinFormOnContainerWhenShowHeader
        {
            get { return fAppWindowProperty.AlwaysShowHeader ? 1 : 2; }
        }

        /// <summary>
        /// Regions go on top of the app window's siblings (HWND_TOP).
        /// </summary>
        internal IntPtr PositionInZOrder
        {
            get { return IntPtr.Zero; }
        }

        /// <summary>
        /// The user may size the region (it has a splitter).
        /// </summary>
        internal bool EnableSize
        {
            get { return fAppWindowProperty.Splitter != Utils.spltOff && !fIsClientLayout; }
        }

        internal int SplitterSize
        {
            get
            {
                if (!EnableSize)
                    return 0;
                return fFormRegion.State == ObdelixRegionState.ssMinimize ? Utils.CollapsedSplitterSize : Utils.DefaultSplitterSize;
            }
        }

        /// <summary>
        /// The height of the container's header above the form, 0 while it is not shown.
        /// </summary>
        internal int HeaderSize
        {
            get
            {
                if (fContainerForm == null || fContainerForm.ListForm.Count < MinFormOnContainerWhenShowHeader)
                    return 0;
                return fContainerForm.Pane.HeaderHeight;
            }
        }
        #endregion

        #region Overridables
        /// <summary>
        /// Creates the helpers on first show, after the derived constructor has set the layout.
        /// </summary>
        internal virtual void CreateObdelixObjectInstances()
        {
            fFormRegion = new ObdelixFormRegion(this);
            fTheme = new ObdelixTheme();
            fAppWindow = new AppWindow(this);
            fContainerForm = new ObdelixContainer(this);
            fSplitter = new ObdelixSplitter(this);
        }

        /// <summary>
        /// A last correction of ScreenPos and appWindow.ScreenPos for a host; none here.
        /// </summary>
        internal virtual void OffsetFormPosition(OBDELIXWindowLayout layout)
        {
        }

        internal virtual void DrawBorder()
        {
            if (fTheme != null && IsHandleCreated)
                fTheme.DrawFrameAPI(Handle, Utils.BorderSize, DrawMode.drwThemed);
        }

        /// <summary>
        /// The focus came into the form (true) or left it.
        /// </summary>
        internal virtual void DoFocused(bool focused)
        {
        }

        /// <summary>
        /// Two values were posted to the form together (Utils.SendMessageCluster).
        /// </summary>
        internal virtual void DoPostMessageReceived(IntPtr wParam, IntPtr lParam)
        {
        }
        #endregion

        internal bool IsInspector()
        {
            switch ((ObdelixItemType)fItemType)
            {
                case ObdelixItemType.OlMailInspector:
                case ObdelixItemType.OlWordMailInspector:
                case ObdelixItemType.OlAppointmentInspector:
                case ObdelixItemType.OlTaskInspector:
                case ObdelixItemType.OlContactInspector:
                case ObdelixItemType.OlJournalInspector:
                case ObdelixItemType.OlReportInspector:
                case ObdelixItemType.OlDefaultInspector:
                case ObdelixItemType.OeMailInspector:
                    return true;
                default:
                    return false;
            }
        }

        #region Region size in the registry
        /// <summary>
        /// Names the region's values: item type and layout, e.g. "OeMail_Left".
        /// </summary>
        internal string ObdelixLayoutKey()
        {
            return ((ObdelixItemType)fItemType).ToString() + "_" + fObdelixLayout.ToString();
        }

        /// <summary>
        /// The form class's key, created when missing; the caller closes it.
        /// </summary>
        internal RegistryKey ObdelixRegistryKey()
        {
            return Registry.CurrentUser.CreateSubKey(RegionsRegistryKey + GetType().FullName);
        }

        /// <summary>
        /// Asks the subclasses of the app window for the size of their region of this layout; an
        /// answer of SubclassMessages.Reply fills region. Without an app window nobody is asked and
        /// the answer is 0.
        /// </summary>
        internal IntPtr SendMessageToAppWindowWithYourRegionSize(ref ObdelixRegionParam region)
        {
            if (fAppWindow == null || fAppWindow.Handle == IntPtr.Zero)
                return IntPtr.Zero;
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ObdelixRegionParam)));
            try
            {
                Marshal.StructureToPtr(region, ptr, false);
                IntPtr answer = WindowsAPI.SendMessage(fAppWindow.Handle, (int)SubclassMessages.msgGetRegionParam, ptr, (IntPtr)(int)fObdelixLayout);
                if ((int)answer == SubclassMessages.Reply)
                    region = (ObdelixRegionParam)Marshal.PtrToStructure(ptr, typeof(ObdelixRegionParam));
                return answer;
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }
        #endregion

        #region Showing in the host
        /// <summary>
        /// Takes the host's description of where to show the form.
        /// </summary>
        internal void ApplyAppWindowProperty(AppWindowProperty property)
        {
            fAppWindowProperty = property;
            fHostHandle = property.HostHandle;
            fItemType = property.ItemType;
            fHostVersion = property.HostVersion;
            fObdelixLayout = (OBDELIXWindowLayout)property.Layout;
            fIsClientLayout = fObdelixLayout == OBDELIXWindowLayout.Client;
            fEmulateWindow = property.EmulateWindowHandle;
        }

        internal void InitFormParamStructure()
        {
            FormParam.Caption = Text;
            FormParam.FormHandle = Handle;
            FormParam.AppHandle = fAppWindow.Handle;
            FormParam.NewWindowProc = fAppWindow.NewWindowProcPointer;
            FormParam.OldWindowProc = fAppWindow.OldWindowProc;
            FormParam.Layout = fObdelixLayout;
            FormParam.ItemType = fItemType;
            FormParam.List = IntPtr.Zero;
            FormParam.Count = 0;
            FormParam.MainPos = fAppWindow.MainPos;
        }

        /// <summary>
        /// Shows the form as a region of the app window of fAppWindowProperty.
        /// </summary>
        internal void ObdelixShow()
        {
            if (fAppWindow == null)
                CreateObdelixObjectInstances();
            IntPtr app = fAppWindowProperty.WindowHandle;
            fTheme.Initialize(fHostVersion, fItemType, fHostHandle);
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            fAppWindow.Handle = app;
            fAppWindow.Parent = WindowsAPI.GetParent(app);
            AttachToHost(this);

            // A region of this layout and item type already on the window takes the form into its
            // container and shows it there.
            InitFormParamStructure();
            IntPtr param = ObdelixMarshal.NewPtr(FormParam);
            try
            {
                if ((int)WindowsAPI.SendMessage(app, (int)SubclassMessages.msgAddForm, IntPtr.Zero, param) == SubclassMessages.Reply)
                {
                    // The region is laid out again with the container's header, then shows this form.
                    fInjected = true;
                    fAppWindow.ObdelixRefresh();
                    WindowsAPI.SendMessage(app, (int)SubclassMessages.msgSetActivate, IntPtr.Zero, param);
                    return;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(param);
            }

            // The size is asked before this form's own subclass is in place, so only other
            // regions answer.
            fFormRegion.Initialize();
            UserWidth = Width;
            UserHeight = Height;
            if (fFormRegion.Size > 0)
            {
                if (fObdelixLayout == OBDELIXWindowLayout.Left || fObdelixLayout == OBDELIXWindowLayout.Right)
                    UserWidth = fFormRegion.Size;
                else if (fObdelixLayout == OBDELIXWindowLayout.Top || fObdelixLayout == OBDELIXWindowLayout.Bottom)
                    UserHeight = fFormRegion.Size;
            }

            fAppWindow.MainPos = AppWindowArea(app);
            fAppWindow.ScreenPos = fAppWindow.MainPos;
            fAppWindow.SetCurrentProcToOldWindowProc();
            fAppWindow.SetNewWindowProc();
            fSubclassed = true;

            InitFormParamStructure();
            if (fContainerForm.ListForm.Count <= 0)
                fContainerForm.AddForm(FormParam);
            if (fContainerForm.ListForm.Count >= MinFormOnContainerWhenShowHeader)
            {
                fContainerForm.Pane.SetItemsList();
                fContainerForm.Pane.Show();
            }
            if (EnableSize)
            {
                AttachToHost(fSplitter);
                fSplitter.Show();
            }
            Visible = true;
            // The host window is moved onto its own area again, which lays out the regions.
            fAppWindow.ObdelixRefresh();
        }

        /// <summary>
        /// The whole area of the app window in its parent: known by a region already on it, or
        /// read from the window.
        /// </summary>
        private WindowsAPI.WINDOWPOS AppWindowArea(IntPtr app)
        {
            WindowsAPI.WINDOWPOS area = new WindowsAPI.WINDOWPOS();
            IntPtr ptr = ObdelixMarshal.NewPtr(area);
            try
            {
                if ((int)WindowsAPI.SendMessage(app, (int)SubclassMessages.msgGetAppWindowPos, IntPtr.Zero, ptr) == SubclassMessages.Reply)
                {
                    area = ObdelixMarshal.PtrToWINDOWPOS(ptr);
                }
                else
                {
                    WindowsAPI.RECT rect;
                    WindowsAPI.GetWindowRect(app, out rect);
                    WindowsAPI.POINT origin = new WindowsAPI.POINT();
                    origin.X = rect.Left;
                    origin.Y = rect.Top;
                    WindowsAPI.ScreenToClient(fAppWindow.Parent, ref origin);
                    area.x = origin.X;
                    area.y = origin.Y;
                    area.cx = rect.Width;
                    area.cy = rect.Height;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            area.hwnd = app;
            return area;
        }

        /// <summary>
        /// Makes the control a child of the app window's parent.
        /// </summary>
        internal void AttachToHost(Control control)
        {
            if (fAppWindow == null || fAppWindow.Parent == IntPtr.Zero)
                return;
            if (WindowsAPI.GetParent(control.Handle) != fAppWindow.Parent)
                WindowsAPI.SetParent(control.Handle, fAppWindow.Parent);
        }

        /// <summary>
        /// Splits appWindow.MainPos between the form (ScreenPos), its splitter and the host
        /// (appWindow.ScreenPos). In client layout the form covers the host's area.
        /// </summary>
        internal void RecalcScreenPosition()
        {
            WindowsAPI.WINDOWPOS main = fAppWindow.MainPos;
            bool sideways = fObdelixLayout == OBDELIXWindowLayout.Left || fObdelixLayout == OBDELIXWindowLayout.Right;
            int splitter = SplitterSize;
            int size = 0;
            if (fFormRegion.State != ObdelixRegionState.ssMinimize)
            {
                size = sideways ? UserWidth : UserHeight;
                int room = (sideways ? main.cx - Utils.MinAppWindowWidth : main.cy - Utils.MinAppWindowHeight) - splitter;
                size = Math.Max(0, Math.Min(size, room));
            }

            ScreenPos = main;
            ScreenPos.hwnd = Handle;
            ScreenPos.hwndInsertAfter = PositionInZOrder;
            ScreenPos.flags = WindowsAPI.SWP_NOACTIVATE;
            fAppWindow.ScreenPos = main;
            switch (fObdelixLayout)
            {
                case OBDELIXWindowLayout.Left:
                    ScreenPos.cx = size;
                    fAppWindow.ScreenPos.x += size + splitter;
                    fAppWindow.ScreenPos.cx -= size + splitter;
                    break;
                case OBDELIXWindowLayout.Right:
                    ScreenPos.x = main.x + main.cx - size;
                    ScreenPos.cx = size;
                    fAppWindow.ScreenPos.cx -= size + splitter;
                    break;
                case OBDELIXWindowLayout.Top:
                    ScreenPos.cy = size;
                    fAppWindow.ScreenPos.y += size + splitter;
                    fAppWindow.ScreenPos.cy -= size + splitter;
                    break;
                case OBDELIXWindowLayout.Bottom:
                    ScreenPos.y = main.y + main.cy - size;
                    ScreenPos.cy = size;
                    fAppWindow.ScreenPos.cy -= size + splitter;
                    break;
            }
            int header = Math.Min(HeaderSize, ScreenPos.cy);
            ScreenPos.y += header;
            ScreenPos.cy -= header;
            OffsetFormPosition(fObdelixLayout);
        }

        /// <summary>
        /// The splitter was dragged by delta pixels (towards the right or the bottom when
        /// positive): the region takes the new size, keeps it and is laid out again.
        /// </summary>
        internal void ResizeByUser(int delta)
        {
            switch (fObdelixLayout)
            {
                case OBDELIXWindowLayout.Left:
                    UserWidth = Math.Max(0, UserWidth + delta);
                    fFormRegion.Size = UserWidth;
                    break;
                case OBDELIXWindowLayout.Right:
                    UserWidth = Math.Max(0, UserWidth - delta);
                    fFormRegion.Size = UserWidth;
                    break;
                case OBDELIXWindowLayout.Top:
                    UserHeight = Math.Max(0, UserHeight + delta);
                    fFormRegion.Size = UserHeight;
                    break;
                case OBDELIXWindowLayout.Bottom:
                    UserHeight = Math.Max(0, UserHeight - delta);
                    fFormRegion.Size = UserHeight;
                    break;
                default:
                    return;
            }
            fFormRegion.Store(fFormRegion.Size, fFormRegion.State);
            fAppWindow.ObdelixRefresh();
        }

        /// <summary>
        /// Puts the form, its header and its splitter above their siblings.
        /// </summary>
        internal void ShowOnTop()
        {
            uint flags = WindowsAPI.SWP_NOMOVE | WindowsAPI.SWP_NOSIZE | WindowsAPI.SWP_NOACTIVATE;
            if (fSplitter != null && fSplitter.Visible)
                WindowsAPI.SetWindowPos(fSplitter.Handle, IntPtr.Zero, 0, 0, 0, 0, flags);
            if (fContainerForm != null && fContainerForm.Pane.Visible)
                WindowsAPI.SetWindowPos(fContainerForm.Pane.Handle, IntPtr.Zero, 0, 0, 0, 0, flags);
            WindowsAPI.SetWindowPos(Handle, IntPtr.Zero, 0, 0, 0, 0, flags);
        }

        /// <summary>
        /// Shows the container's form at index in this region, above the others.
        /// </summary>
        internal void ObdelixExtract(int index)
        {
            ObdelixFormParam param = (ObdelixFormParam)fContainerForm.ListForm[index];
            WindowsAPI.SetWindowPosAndRestoreStyle(param.FormHandle, IntPtr.Zero,
                ScreenPos.x, ScreenPos.y, ScreenPos.cx, ScreenPos.cy, WindowsAPI.SWP_NOACTIVATE);
            WindowsAPI.ShowWindow(param.FormHandle, WindowsAPI.SHOWWINDOW.SW_SHOWNA);
            fContainerForm.Pane.ActiveIndex = index;
            fContainerForm.Pane.TaskCaption = " " + param.Caption;
        }

        /// <summary>
        /// A child window was created in the app window: the regions stay above it.
        /// </summary>
        internal void DoAppWindowProcessWM_PARENTNOTIFY(IntPtr hwnd, int uMsg, IntPtr wParam, IntPtr lParam)
        {
            if (((int)wParam & 0xFFFF) == WM_CREATE)
                ShowOnTop();
        }

        /// <summary>
        /// Hides the form and gives its room back to the host.
        /// </summary>
        internal void HideByManager()
        {
            ReleaseHost();
            Hide();
        }

        /// <summary>
        /// Leaves the container that shows the form, or takes the subclass off the app window,
        /// keeps the region's size and lets the host have its whole area again.
        /// </summary>
        private void ReleaseHost()
        {
            if (fInjected)
            {
                fInjected = false;
                InitFormParamStructure();
                IntPtr param = ObdelixMarshal.NewPtr(FormParam);
                try
                {
                    WindowsAPI.SendMessage(fAppWindow.Handle, (int)SubclassMessages.msgDeleteForm, IntPtr.Zero, param);
                }
                finally
                {
                    Marshal.FreeHGlobal(param);
                }
                fAppWindow.ObdelixRefresh();
                return;
            }
            if (!fSubclassed)
                return;
            fSubclassed = false;
            if (fObdelixLayout == OBDELIXWindowLayout.Left || fObdelixLayout == OBDELIXWindowLayout.Right)
                fFormRegion.Store(UserWidth, fFormRegion.State);
            else if (fObdelixLayout == OBDELIXWindowLayout.Top || fObdelixLayout == OBDELIXWindowLayout.Bottom)
                fFormRegion.Store(UserHeight, fFormRegion.State);
            // The container's other forms leave it while this subclass still answers them, and this
            // one hides.
            fContainerForm.HideAllForm();
            fContainerForm.ListForm.Clear();
            // The top region on the window, this one or a later one, knows the whole area.
            WindowsAPI.WINDOWPOS main = AppWindowArea(fAppWindow.Handle);

            if (fAppWindow.CurrentProcEqualMyNewProc())
            {
                fAppWindow.RestoreOldWindowProc();
            }
            else
            {
                // A later subclass sits above this one: the procedure linked to this one skips to
                // the one below it.
                IntPtr mine = Marshal.AllocHGlobal(IntPtr.Size);
                IntPtr below = Marshal.AllocHGlobal(IntPtr.Size);
                try
                {
                    Marshal.WriteIntPtr(mine, fAppWindow.NewWindowProcPointer);
                    Marshal.WriteIntPtr(below, fAppWindow.OldWindowProc);
                    WindowsAPI.SendMessage(fAppWindow.Handle, (int)SubclassMessages.msgDelProc, mine, below);
                }
                finally
                {
                    Marshal.FreeHGlobal(mine);
                    Marshal.FreeHGlobal(below);
                }
            }
            fContainerForm.Pane.Hide();
            fSplitter.Hide();
            WindowsAPI.SetWindowPosAndRestoreStyle(fAppWindow.Handle, IntPtr.Zero, main.x, main.y, main.cx, main.cy,
                WindowsAPI.SWP_NOZORDER | WindowsAPI.SWP_NOACTIVATE);
        }
        #endregion

        #region Messages
        /// <summary>
        /// Hidden, the form gives its room back; shown again by the add-in, it takes its region
        /// of the same app window again.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!Visible)
                ReleaseHost();
            else if (!fSubclassed && !fInjected && fAppWindow != null && WindowsAPI.IsWindow(fAppWindow.Handle))
                ObdelixShow();
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Answers the commands of the hooks and of other regions (msgObdelixCommand) and the
        /// container's question for a client-layout form (msgExistServiceForm).
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Registered messages are numbered from 0xC000 on; no other message is looked up.
            if (m.Msg >= 0xC000)
            {
                if (m.Msg == (int)SubclassMessages.msgExistServiceForm)
                {
                    m.Result = (IntPtr)(IsClientLayout ? SubclassMessages.Reply : 0);
                    return;
                }
                if (m.Msg == (int)SubclassMessages.msgObdelixCommand)
                {
                    switch ((int)m.WParam)
                    {
                        case (int)ObdelixCommand.obdelixShortCut:
                            m.Result = (IntPtr)(PreProcessKey(m.LParam) ? SubclassMessages.Reply : 0);
                            return;
                        case (int)ObdelixCommand.obdelixKeyFilter:
                            // The hook asks the form that has the focus: its keys go to it.
                            m.Result = (IntPtr)(int)OBDELIXKeyFilterAction.SendToObdelixForm;
                            return;
                        case (int)ObdelixCommand.obdelixFormFocused:
                            DoFocused(m.LParam != IntPtr.Zero);
                            return;
                        case (int)ObdelixCommand.obdelixPostMessageCmd:
                            IntPtr wParam;
                            IntPtr lParam;
                            Utils.ReceiveMessageCluster(m, out wParam, out lParam);
                            DoPostMessageReceived(wParam, lParam);
                            return;
                        case (int)ObdelixCommand.obdelixHideForm:
                            HideByManager();
                            return;
                    }
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Gives a pressed key to the focused control's key preprocessing (shortcuts, mnemonics,
        /// dialog keys), as a Windows Forms message loop would; true when it was taken.
        /// </summary>
        private bool PreProcessKey(IntPtr keyInfo)
        {
            OBDELIXKeyInfo info = (OBDELIXKeyInfo)Marshal.PtrToStructure(keyInfo, typeof(OBDELIXKeyInfo));
            Control focused = Control.FromChildHandle(WindowsAPI.GetFocus());
            if (info.State != AuditKeyState.csPressed || focused == null)
                return false;
            Message key = Message.Create(focused.Handle, info.Alt ? WM_SYSKEYDOWN : WM_KEYDOWN, (IntPtr)info.KeyValue, IntPtr.Zero);
            return focused.PreProcessMessage(ref key);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (fAppWindow != null)
                    ReleaseHost();
                if (fSplitter != null)
                {
                    fSplitter.Dispose();
                    fSplitter = null;
                }
                if (fContainerForm != null)
                {
                    fContainerForm.Dispose();
                    fContainerForm = null;
                }
                if (fTheme != null)
                {
                    fTheme.Dispose();
                    fTheme = null;
                }
                if (fAppWindow != null)
                {
                    fAppWindow.Dispose();
                    fAppWindow = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
