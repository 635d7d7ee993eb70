using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("WLMailPlugin")]
namespace EvtaTor
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;

    // Coclass interfaces: each carries the GUID of the default interface its class implements first.

    [ComImport, Guid("22BAF137-264C-464B-9D58-C83B3781DD4D"), CoClass(typeof(WLMailApiClass))]
    public interface WLMailApi : IWLMailApi, IWLMailApiEvents_Event
    {
    }

    [ComImport, Guid("22BAF140-264C-464B-9D58-C83B3781DD4D"), CoClass(typeof(ToolbarClass))]
    public interface Toolbar : IToolbar, IToolbarEvents_Event
    {
    }

    [ComImport, Guid("22BAF144-264C-464B-9D58-C83B3781DD4D"), CoClass(typeof(ToolbarButtonClass))]
    public interface ToolbarButton : IToolbarButton, IToolbarButtonEvents_Event
    {
    }

    [ComImport, Guid("22BAF168-264C-464B-9D58-C83B3781DD4D"), CoClass(typeof(MenuClass))]
    public interface Menu : IMenu, IMenuEvents_Event
    {
    }

    [ComImport, Guid("22BAF158-264C-464B-9D58-C83B3781DD4D"), CoClass(typeof(MenuItemClass))]
    public interface MenuItem : IMenuItem, IMenuItemEvents_Event
    {
    }

    [ComImport, Guid("22BAF15B-264C-464B-9D58-C83B3781DD4D"), CoClass(typeof(MsgWndClass))]
    public interface MsgWnd : IMsgWnd, IMsgWndEvents_Event
    {
    }

    // Event interfaces: one event per method of the source interface, routed to its provider.

    [ComEventInterface(typeof(IWLMailApiEvents), typeof(IWLMailApiEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IWLMailApiEvents_Event
    {
        event IWLMailApiEvents_OnToolbarButtonClickedEventHandler OnToolbarButtonClicked;
        event IWLMailApiEvents_OnMenuItemClickedEventHandler OnMenuItemClicked;
        event IWLMailApiEvents_OnFolderSelectionChangedEventHandler OnFolderSelectionChanged;
        event IWLMailApiEvents_OnMessageSelectionChangedEventHandler OnMessageSelectionChanged;
        event IWLMailApiEvents_OnCurrentMessageChangedEventHandler OnCurrentMessageChanged;
        event IWLMailApiEvents_OnMessageDownloadStartedEventHandler OnMessageDownloadStarted;
        event IWLMailApiEvents_OnMessageDownloadFinishedEventHandler OnMessageDownloadFinished;
        event IWLMailApiEvents_OnNewMessageInOutboxEventHandler OnNewMessageInOutbox;
        event IWLMailApiEvents_OnToolbarButtonMsgWndClickedEventHandler OnToolbarButtonMsgWndClicked;
        event IWLMailApiEvents_OnSendButtonMsgWndClickedEventHandler OnSendButtonMsgWndClicked;
        event IWLMailApiEvents_OnNewMsgWndEventHandler OnNewMsgWnd;
        event IWLMailApiEvents_OnMsgWndClosedEventHandler OnMsgWndClosed;
        event IWLMailApiEvents_OnDatabaseChangeEventHandler OnDatabaseChange;
        event IWLMailApiEvents_OnMsgWndMenuItemClickedEventHandler OnMsgWndMenuItemClicked;
    }

    [ComEventInterface(typeof(IToolbarEvents), typeof(IToolbarEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IToolbarEvents_Event
    {
        event IToolbarEvents_OnToolbarButtonClickedEventHandler OnToolbarButtonClicked;
        event IToolbarEvents_OnToolbarButtonMsgWndClickedEventHandler OnToolbarButtonMsgWndClicked;
    }

    [ComEventInterface(typeof(IToolbarButtonEvents), typeof(IToolbarButtonEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IToolbarButtonEvents_Event
    {
        event IToolbarButtonEvents_OnClickEventHandler OnClick;
        event IToolbarButtonEvents_OnMsgWndClickEventHandler OnMsgWndClick;
    }

    [ComEventInterface(typeof(IMenuEvents), typeof(IMenuEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IMenuEvents_Event
    {
        event IMenuEvents_OnItemClickedEventHandler OnItemClicked;
        event IMenuEvents_OnMsgWndItemClickedEventHandler OnMsgWndItemClicked;
    }

    [ComEventInterface(typeof(IMenuItemEvents), typeof(IMenuItemEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IMenuItemEvents_Event
    {
        event IMenuItemEvents_OnClickEventHandler OnClick;
        event IMenuItemEvents_OnMsgWndClickEventHandler OnMsgWndClick;
    }

    [ComEventInterface(typeof(IMsgWndEvents), typeof(IMsgWndEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IMsgWndEvents_Event
    {
        event IMsgWndEvents_OnToolbarButtonClickedEventHandler OnToolbarButtonClicked;
        event IMsgWndEvents_OnMenuItemClickedEventHandler OnMenuItemClicked;
        event IMsgWndEvents_OnCloseEventHandler OnClose;
    }

    // Coclass events, bound by the runtime like the classes' other extern members.

    public partial class WLMailApiClass
    {
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnToolbarButtonClickedEventHandler OnToolbarButtonClicked;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnMenuItemClickedEventHandler OnMenuItemClicked;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnFolderSelectionChangedEventHandler OnFolderSelectionChanged;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnMessageSelectionChangedEventHandler OnMessageSelectionChanged;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnCurrentMessageChangedEventHandler OnCurrentMessageChanged;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnMessageDownloadStartedEventHandler OnMessageDownloadStarted;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnMessageDownloadFinishedEventHandler OnMessageDownloadFinished;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnNewMessageInOutboxEventHandler OnNewMessageInOutbox;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnToolbarButtonMsgWndClickedEventHandler OnToolbarButtonMsgWndClicked;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnSendButtonMsgWndClickedEventHandler OnSendButtonMsgWndClicked;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnNewMsgWndEventHandler OnNewMsgWnd;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnMsgWndClosedEventHandler OnMsgWndClosed;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnDatabaseChangeEventHandler OnDatabaseChange;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiEvents_OnMsgWndMenuItemClickedEventHandler OnMsgWndMenuItemClicked;
    }

    public partial class ToolbarClass
    {
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IToolbarEvents_OnToolbarButtonClickedEventHandler OnToolbarButtonClicked;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IToolbarEvents_OnToolbarButtonMsgWndClickedEventHandler OnToolbarButtonMsgWndClicked;
    }

    public partial class ToolbarButtonClass
    {
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IToolbarButtonEvents_OnClickEventHandler OnClick;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IToolbarButtonEvents_OnMsgWndClickEventHandler OnMsgWndClick;
    }

    public partial class MenuClass
    {
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IMenuEvents_OnItemClickedEventHandler OnItemClicked;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IMenuEvents_OnMsgWndItemClickedEventHandler OnMsgWndItemClicked;
    }

    public partial class MenuItemClass
    {
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IMenuItemEvents_OnClickEventHandler OnClick;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IMenuItemEvents_OnMsgWndClickEventHandler OnMsgWndClick;
    }

    public partial class MsgWndClass
    {
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IMsgWndEvents_OnToolbarButtonClickedEventHandler OnToolbarButtonClicked;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IMsgWndEvents_OnMenuItemClickedEventHandler OnMenuItemClicked;
        [method: MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern event IMsgWndEvents_OnCloseEventHandler OnClose;
    }

    // The other half of each provider: Finalize, which Dispose calls, and the events of its
    // _Event interface, which forward to the existing add_/remove_ methods.

    internal sealed partial class IWLMailApiEvents_EventProvider
    {
        event IWLMailApiEvents_OnToolbarButtonClickedEventHandler IWLMailApiEvents_Event.OnToolbarButtonClicked
        {
            add { this.add_OnToolbarButtonClicked(value); }
            remove { this.remove_OnToolbarButtonClicked(value); }
        }

        event IWLMailApiEvents_OnMenuItemClickedEventHandler IWLMailApiEvents_Event.OnMenuItemClicked
        {
            add { this.add_OnMenuItemClicked(value); }
            remove { this.remove_OnMenuItemClicked(value); }
        }

        event IWLMailApiEvents_OnFolderSelectionChangedEventHandler IWLMailApiEvents_Event.OnFolderSelectionChanged
        {
            add { this.add_OnFolderSelectionChanged(value); }
            remove { this.remove_OnFolderSelectionChanged(value); }
        }

        event IWLMailApiEvents_OnMessageSelectionChangedEventHandler IWLMailApiEvents_Event.OnMessageSelectionChanged
        {
            add { this.add_OnMessageSelectionChanged(value); }
            remove { this.remove_OnMessageSelectionChanged(value); }
        }

        event IWLMailApiEvents_OnCurrentMessageChangedEventHandler IWLMailApiEvents_Event.OnCurrentMessageChanged
        {
            add { this.add_OnCurrentMessageChanged(value); }
            remove { this.remove_OnCurrentMessageChanged(value); }
        }

        event IWLMailApiEvents_OnMessageDownloadStartedEventHandler IWLMailApiEvents_Event.OnMessageDownloadStarted
        {
            add { this.add_OnMessageDownloadStarted(value); }
            remove { this.remove_OnMessageDownloadStarted(value); }
        }

        event IWLMailApiEvents_OnMessageDownloadFinishedEventHandler IWLMailApiEvents_Event.OnMessageDownloadFinished
        {
            add { this.add_OnMessageDownloadFinished(value); }
            remove { this.remove_OnMessageDownloadFinished(value); }
        }

        event IWLMailApiEvents_OnNewMessageInOutboxEventHandler IWLMailApiEvents_Event.OnNewMessageInOutbox
        {
            add { this.add_OnNewMessageInOutbox(value); }
            remove { this.remove_OnNewMessageInOutbox(value); }
        }

        event IWLMailApiEvents_OnToolbarButtonMsgWndClickedEventHandler IWLMailApiEvents_Event.OnToolbarButtonMsgWndClicked
        {
            add { this.add_OnToolbarButtonMsgWndClicked(value); }
            remove { this.remove_OnToolbarButtonMsgWndClicked(value); }
        }

        event IWLMailApiEvents_OnSendButtonMsgWndClickedEventHandler IWLMailApiEvents_Event.OnSendButtonMsgWndClicked
        {
            add { this.add_OnSendButtonMsgWndClicked(value); }
            remove { this.remove_OnSendButtonMsgWndClicked(value); }
        }

        event IWLMailApiEvents_OnNewMsgWndEventHandler IWLMailApiEvents_Event.OnNewMsgWnd
        {
            add { this.add_OnNewMsgWnd(value); }
            remove { this.remove_OnNewMsgWnd(value); }
        }

        event IWLMailApiEvents_OnMsgWndClosedEventHandler IWLMailApiEvents_Event.OnMsgWndClosed
        {
            add { this.add_OnMsgWndClosed(value); }
            remove { this.remove_OnMsgWndClosed(value); }
        }

        event IWLMailApiEvents_OnDatabaseChangeEventHandler IWLMailApiEvents_Event.OnDatabaseChange
        {
            add { this.add_OnDatabaseChange(value); }
            remove { this.remove_OnDatabaseChange(value); }
        }

        event IWLMailApiEvents_OnMsgWndMenuItemClickedEventHandler IWLMailApiEvents_Event.OnMsgWndMenuItemClicked
        {
            add { this.add_OnMsgWndMenuItemClicked(value); }
            remove { this.remove_OnMsgWndMenuItemClicked(value); }
        }

        public void Finalize()
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IWLMailApiEvents_SinkHelper helper = (IWLMailApiEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            index++;
                        }
                        while (index < count);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    internal sealed partial class IToolbarEvents_EventProvider
    {
        event IToolbarEvents_OnToolbarButtonClickedEventHandler IToolbarEvents_Event.OnToolbarButtonClicked
        {
            add { this.add_OnToolbarButtonClicked(value); }
            remove { this.remove_OnToolbarButtonClicked(value); }
        }

        event IToolbarEvents_OnToolbarButtonMsgWndClickedEventHandler IToolbarEvents_Event.OnToolbarButtonMsgWndClicked
        {
            add { this.add_OnToolbarButtonMsgWndClicked(value); }
            remove { this.remove_OnToolbarButtonMsgWndClicked(value); }
        }

        public void Finalize()
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IToolbarEvents_SinkHelper helper = (IToolbarEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            index++;
                        }
                        while (index < count);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    internal sealed partial class IToolbarButtonEvents_EventProvider
    {
        event IToolbarButtonEvents_OnClickEventHandler IToolbarButtonEvents_Event.OnClick
        {
            add { this.add_OnClick(value); }
            remove { this.remove_OnClick(value); }
        }

        event IToolbarButtonEvents_OnMsgWndClickEventHandler IToolbarButtonEvents_Event.OnMsgWndClick
        {
            add { this.add_OnMsgWndClick(value); }
            remove { this.remove_OnMsgWndClick(value); }
        }

        public void Finalize()
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IToolbarButtonEvents_SinkHelper helper = (IToolbarButtonEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            index++;
                        }
                        while (index < count);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    internal sealed partial class IMenuEvents_EventProvider
    {
        event IMenuEvents_OnItemClickedEventHandler IMenuEvents_Event.OnItemClicked
        {
            add { this.add_OnItemClicked(value); }
            remove { this.remove_OnItemClicked(value); }
        }

        event IMenuEvents_OnMsgWndItemClickedEventHandler IMenuEvents_Event.OnMsgWndItemClicked
        {
            add { this.add_OnMsgWndItemClicked(value); }
            remove { this.remove_OnMsgWndItemClicked(value); }
        }

        public void Finalize()
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IMenuEvents_SinkHelper helper = (IMenuEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            index++;
                        }
                        while (index < count);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    internal sealed partial class IMenuItemEvents_EventProvider
    {
        event IMenuItemEvents_OnClickEventHandler IMenuItemEvents_Event.OnClick
        {
            add { this.add_OnClick(value); }
            remove { this.remove_OnClick(value); }
        }

        event IMenuItemEvents_OnMsgWndClickEventHandler IMenuItemEvents_Event.OnMsgWndClick
        {
            add { this.add_OnMsgWndClick(value); }
            remove { this.remove_OnMsgWndClick(value); }
        }

        public void Finalize()
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IMenuItemEvents_SinkHelper helper = (IMenuItemEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            index++;
                        }
                        while (index < count);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    internal sealed partial class IMsgWndEvents_EventProvider
    {
        event IMsgWndEvents_OnToolbarButtonClickedEventHandler IMsgWndEvents_Event.OnToolbarButtonClicked
        {
            add { this.add_OnToolbarButtonClicked(value); }
            remove { this.remove_OnToolbarButtonClicked(value); }
        }

        event IMsgWndEvents_OnMenuItemClickedEventHandler IMsgWndEvents_Event.OnMenuItemClicked
        {
            add { this.add_OnMenuItemClicked(value); }
            remove { this.remove_OnMenuItemClicked(value); }
        }

        event IMsgWndEvents_OnCloseEventHandler IMsgWndEvents_Event.OnClose
        {
            add { this.add_OnClose(value); }
            remove { this.remove_OnClose(value); }
        }

        public void Finalize()
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IMsgWndEvents_SinkHelper helper = (IMsgWndEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            index++;
                        }
                        while (index < count);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
