/*
 * Declares the COM interop surface for menu, toolbar button, toolbar and message-window event
 * sources, plus a menu interface whose methods create items and separators. Each sink helper
 * implements an outgoing dispatch interface and forwards every callback to the one delegate it
 * holds. Each event provider wraps a connection point container: the first add looks up the
 * connection point, then every add Advises a fresh sink and keeps it in a list, and every remove
 * Unadvises the first matching sink. When the last sink goes, the provider releases the connection
 * point. A provider's connection point and sink list are shared state, guarded by a Monitor lock
 * on the provider itself.
 */
namespace EvtaTor
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>
    /// Outgoing dispatch-only interface. Because it is InterfaceIsIDispatch, the source calls it
    /// through IDispatch.Invoke and picks each method by its DispId, not by its position.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("22BAF167-264C-464B-9D58-C83B3781DD4D")]
    public interface IMenuEvents
    {
        /// <summary>
        /// DispId 1 must equal the id the source passes to Invoke for this event, or the call never
        /// reaches OnItemClicked.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnItemClicked([In] int itemId);
        /// <summary>
        /// DispId 2 carries the menu item id together with a message window id.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnMsgWndItemClicked([In] int itemId, [In] int msgWndId);
    }

    /// <summary>
    /// Kept out of COM; its signature mirrors IMenuEvents.OnItemClicked so the sink can forward the
    /// id unchanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void IMenuEvents_OnItemClickedEventHandler([In] int itemId);

    /// <summary>
    /// Mirrors IMenuEvents.OnMsgWndItemClicked parameter for parameter.
    /// </summary>
    [ComVisible(false)]
    public delegate void IMenuEvents_OnMsgWndItemClickedEventHandler([In] int itemId, [In] int msgWndId);

    /// <summary>
    /// ClassInterfaceType.None means COM sees this object only through IMenuEvents. The provider
    /// creates one instance per subscribed handler.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IMenuEvents_SinkHelper : IMenuEvents
    {
        /// <summary>
        /// Cookie that Advise returned for this sink; remove passes it to Unadvise to detach
        /// exactly this sink.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// The provider sets only one of the two delegates on a helper, so the other stays null.
        /// </summary>
        public IMenuEvents_OnItemClickedEventHandler m_OnItemClickedDelegate;
        public IMenuEvents_OnMsgWndItemClickedEventHandler m_OnMsgWndItemClickedDelegate;

        /// <summary>
        /// The null check drops the call when this helper was created for the other event. It also
        /// drops calls that arrive after Advise but before the provider stores the delegate.
        /// </summary>
        public void OnItemClicked(int itemId)
        {
            if (this.m_OnItemClickedDelegate != null)
            {
                this.m_OnItemClickedDelegate(itemId);
            }
        }

        /// <summary>
        /// Same forwarding rule as OnItemClicked, for the two-argument event.
        /// </summary>
        public void OnMsgWndItemClicked(int itemId, int msgWndId)
        {
            if (this.m_OnMsgWndItemClickedDelegate != null)
            {
                this.m_OnMsgWndItemClickedDelegate(itemId, msgWndId);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly creates sinks; every field starts empty until
        /// the provider fills it after Advise.
        /// </summary>
        internal IMenuEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnItemClickedDelegate = null;
            this.m_OnMsgWndItemClickedDelegate = null;
        }
    }

    internal sealed partial class IMenuEvents_EventProvider : IMenuEvents_Event, IDisposable
    {
        /// <summary>
        /// Source object supplied at construction; used only in Init to look up the connection
        /// point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One entry per subscription. It is null before the first add and again after the last
        /// remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means "not connected"; each add uses that as the trigger to run Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// The cast throws InvalidCastException if the object is not a connection point container.
        /// No COM lookup happens until the first handler is added.
        /// </summary>
        public IMenuEvents_EventProvider(object connectionPointContainer)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) connectionPointContainer;
        }

        /// <summary>
        /// Adds a handler by creating and Advising its own sink. Adding the same delegate twice
        /// yields two sinks with two cookies, and the handler then runs twice per event.
        /// </summary>
        public void add_OnItemClicked(IMenuEvents_OnItemClickedEventHandler handler)
        {
            // Locks on the provider so adds and removes cannot interleave over the shared
            // connection point and list.
            Monitor.Enter(this);
            try
            {
                // Lazy connection. If Init throws, m_ConnectionPoint stays null and the next add
                // tries again.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IMenuEvents_SinkHelper element = new IMenuEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise runs before the sink is stored. If it throws, the sink is never added to
                // the list, so there is nothing to Unadvise later.
                this.m_ConnectionPoint.Advise(element, out pdwCookie);
                element.m_dwCookie = pdwCookie;
                element.m_OnItemClickedDelegate = handler;
                // Recorded only after a successful Advise, so every listed sink has a valid
                // cookie.
                this.m_aEventSinkHelpers.Add(element);
            }
            finally
            {
                // Released in finally, so a failing Init or Advise does not leave the provider
                // locked.
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnItemClicked, but the new sink carries only the message-window
        /// delegate.
        /// </summary>
        public void add_OnMsgWndItemClicked(IMenuEvents_OnMsgWndItemClickedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IMenuEvents_SinkHelper element = new IMenuEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(element, out pdwCookie);
                element.m_dwCookie = pdwCookie;
                element.m_OnMsgWndItemClickedDelegate = handler;
                this.m_aEventSinkHelpers.Add(element);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Asks the container for the connection point of the interface id built below, then starts
        /// an empty sink list. Init only runs while m_ConnectionPoint is null, which after the last
        /// remove also means the list is null, so no sinks are lost.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid riid = new Guid(new byte[] { 0x67, 0xf1, 0xba, 0x22, 0x4c, 0x26, 0x4b, 0x46, 0x9d, 0x58, 200, 0x3b, 0x37, 0x81, 0xdd, 0x4d });
            // FindConnectionPoint can throw if the container has no such point. In that case
            // neither field below is assigned.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Linear search for the first sink whose OnItemClicked delegate equals handler; at most
        /// one sink is removed per call. Example: with sinks [A, B, A], removing A detaches index 0
        /// and leaves [B, A].
        /// </summary>
        public void remove_OnItemClicked(IMenuEvents_OnItemClickedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // A null list means nothing was ever added, or everything was removed, so the call
                // does nothing.
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    // With an empty list the loop is skipped. This can only follow a failed Advise
                    // on the first add, because the last remove nulls the list.
                    if (0 < count)
                    {
                        do
                        {
                            IMenuEvents_SinkHelper helper = (IMenuEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            // Delegate.Equals matches on target and method. A null handler never
                            // matches a non-null delegate, so removing null changes nothing.
                            if (!((helper.m_OnItemClickedDelegate != null) && helper.m_OnItemClickedDelegate.Equals(handler)))
                            {
                                // Skips sinks created for the other event, whose OnItemClicked
                                // delegate is null.
                                index++;
                                continue;
                            }
                            // The sink leaves the list before Unadvise. If Unadvise throws, the
                            // sink is already out of the list.
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was read before RemoveAt, so count <= 1 means the list is now
                            // empty. Example: one subscription, count = 1, so the connection point
                            // is released; with count = 3 it stays.
                            if (count <= 1)
                            {
                                // Drops the runtime wrapper's reference to the connection point,
                                // so nothing holds it while no handlers remain; the next add runs
                                // Init again.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Stops after the first match, so a handler added twice needs two
                            // removes.
                            break;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Mirrors remove_OnItemClicked, but matches on the message-window delegate, so a sink
        /// created for the other event is never removed here.
        /// </summary>
        public void remove_OnMsgWndItemClicked(IMenuEvents_OnMsgWndItemClickedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IMenuEvents_SinkHelper helper = (IMenuEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            if (!((helper.m_OnMsgWndItemClickedDelegate != null) && helper.m_OnMsgWndItemClickedDelegate.Equals(handler)))
                            {
                                index++;
                                continue;
                            }
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// No InterfaceType attribute is given, so the runtime treats this as a dual interface. Calls
    /// bind by vtable slot, and the order of the declarations below must match the COM object's
    /// order.
    /// </summary>
    [ComImport, Guid("22BAF168-264C-464B-9D58-C83B3781DD4D"), TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
    public interface IMenu
    {
        /// <summary>
        /// The runtime supplies the body by marshaling the call to the COM object; the int comes
        /// back from it unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetIndex();
        /// <summary>
        /// The name crosses as a BSTR, and the result comes back as a COM interface pointer wrapped
        /// as MenuItem.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        MenuItem CreateItem([MarshalAs(UnmanagedType.BStr), In] string name);
        /// <summary>
        /// Takes the new name, a reference string and an int flag, all passed through to the COM
        /// object as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MenuItem CreateItemBefore([MarshalAs(UnmanagedType.BStr), In] string name, [MarshalAs(UnmanagedType.BStr), In] string before, [In] int subString);
        /// <summary>
        /// Takes no arguments and returns the created separator as a MenuItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MenuItem CreateSeparator();
        /// <summary>
        /// Separator counterpart of CreateItemBefore, with the same before string and int flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MenuItem CreateSeparatorBefore([MarshalAs(UnmanagedType.BStr), In] string before, [In] int subString);
        /// <summary>
        /// The position is passed through unchecked; any range rule is the COM object's.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MenuItem CreateItemAt([MarshalAs(UnmanagedType.BStr), In] string name, [In] int position);
        /// <summary>
        /// Separator counterpart of CreateItemAt.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MenuItem CreateSeparatorAt([In] int position);
    }

    /// <summary>
    /// Sink for toolbar button events. COM sees it only through IToolbarButtonEvents, and it holds
    /// one delegate per instance.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IToolbarButtonEvents_SinkHelper : IToolbarButtonEvents
    {
        /// <summary>
        /// Cookie from Advise, used when this sink is detached.
        /// </summary>
        public int m_dwCookie;
        public IToolbarButtonEvents_OnClickEventHandler m_OnClickDelegate;
        public IToolbarButtonEvents_OnMsgWndClickEventHandler m_OnMsgWndClickDelegate;

        /// <summary>
        /// Parameterless click. It is forwarded only when this sink was created for OnClick.
        /// </summary>
        public void OnClick()
        {
            if (this.m_OnClickDelegate != null)
            {
                this.m_OnClickDelegate();
            }
        }

        /// <summary>
        /// Forwards the message window id when this sink was created for OnMsgWndClick.
        /// </summary>
        public void OnMsgWndClick(int msgWndId)
        {
            if (this.m_OnMsgWndClickDelegate != null)
            {
                this.m_OnMsgWndClickDelegate(msgWndId);
            }
        }

        internal IToolbarButtonEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnClickDelegate = null;
            this.m_OnMsgWndClickDelegate = null;
        }
    }

    internal sealed partial class IToolbarButtonEvents_EventProvider : IToolbarButtonEvents_Event, IDisposable
    {
        /// <summary>
        /// Same lifecycle as the menu provider: the container is kept from construction, the list
        /// and connection point are null until the first add, and both return to null after the
        /// last remove.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        public IToolbarButtonEvents_EventProvider(object connectionPointContainer)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) connectionPointContainer;
        }

        /// <summary>
        /// Creates and Advises a new sink for this handler under the provider lock, running Init
        /// first when not connected.
        /// </summary>
        public void add_OnClick(IToolbarButtonEvents_OnClickEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IToolbarButtonEvents_SinkHelper element = new IToolbarButtonEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(element, out pdwCookie);
                element.m_dwCookie = pdwCookie;
                element.m_OnClickDelegate = handler;
                this.m_aEventSinkHelpers.Add(element);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same as add_OnClick, but stores the message-window click delegate.
        /// </summary>
        public void add_OnMsgWndClick(IToolbarButtonEvents_OnMsgWndClickEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IToolbarButtonEvents_SinkHelper element = new IToolbarButtonEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(element, out pdwCookie);
                element.m_dwCookie = pdwCookie;
                element.m_OnMsgWndClickDelegate = handler;
                this.m_aEventSinkHelpers.Add(element);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Same lookup as the menu provider's Init, but with this interface's own id, so each
        /// provider attaches to a separate connection point on the container.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid riid = new Guid(new byte[] { 0x56, 0xf1, 0xba, 0x22, 0x4c, 0x26, 0x4b, 0x46, 0x9d, 0x58, 200, 0x3b, 0x37, 0x81, 0xdd, 0x4d });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Detaches the first sink whose OnClick delegate equals handler. It releases the
        /// connection point only when that sink was the last one listed.
        /// </summary>
        public void remove_OnClick(IToolbarButtonEvents_OnClickEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IToolbarButtonEvents_SinkHelper helper = (IToolbarButtonEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            if (!((helper.m_OnClickDelegate != null) && helper.m_OnClickDelegate.Equals(handler)))
                            {
                                index++;
                                continue;
                            }
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Here too count predates the RemoveAt, so this branch runs when the
                            // removed sink was the only one.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search as remove_OnClick, keyed on the message-window click delegate.
        /// </summary>
        public void remove_OnMsgWndClick(IToolbarButtonEvents_OnMsgWndClickEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IToolbarButtonEvents_SinkHelper helper = (IToolbarButtonEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            if (!((helper.m_OnMsgWndClickDelegate != null) && helper.m_OnMsgWndClickDelegate.Equals(handler)))
                            {
                                index++;
                                continue;
                            }
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// Sink for whole-toolbar events. It passes through the button id, and for the second event
    /// also the message window id.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IToolbarEvents_SinkHelper : IToolbarEvents
    {
        /// <summary>
        /// Cookie identifying this sink's Advise, passed back on Unadvise.
        /// </summary>
        public int m_dwCookie;
        public IToolbarEvents_OnToolbarButtonClickedEventHandler m_OnToolbarButtonClickedDelegate;
        public IToolbarEvents_OnToolbarButtonMsgWndClickedEventHandler m_OnToolbarButtonMsgWndClickedDelegate;

        /// <summary>
        /// Forwards only when this sink was created for OnToolbarButtonClicked; otherwise the
        /// delegate is null and the call is dropped.
        /// </summary>
        public void OnToolbarButtonClicked(int buttonId)
        {
            if (this.m_OnToolbarButtonClickedDelegate != null)
            {
                this.m_OnToolbarButtonClickedDelegate(buttonId);
            }
        }

        /// <summary>
        /// Forwards both ids unchanged when the matching delegate is set.
        /// </summary>
        public void OnToolbarButtonMsgWndClicked(int buttonId, int msgWndId)
        {
            if (this.m_OnToolbarButtonMsgWndClickedDelegate != null)
            {
                this.m_OnToolbarButtonMsgWndClickedDelegate(buttonId, msgWndId);
            }
        }

        internal IToolbarEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnToolbarButtonClickedDelegate = null;
            this.m_OnToolbarButtonMsgWndClickedDelegate = null;
        }
    }

    internal sealed partial class IToolbarEvents_EventProvider : IToolbarEvents_Event, IDisposable
    {
        /// <summary>
        /// Connection state for toolbar events, guarded by locking the provider instance.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        public IToolbarEvents_EventProvider(object connectionPointContainer)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) connectionPointContainer;
        }

        /// <summary>
        /// One new Advised sink per call. The sink is listed only after Advise succeeds.
        /// </summary>
        public void add_OnToolbarButtonClicked(IToolbarEvents_OnToolbarButtonClickedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IToolbarEvents_SinkHelper element = new IToolbarEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(element, out pdwCookie);
                element.m_dwCookie = pdwCookie;
                element.m_OnToolbarButtonClickedDelegate = handler;
                this.m_aEventSinkHelpers.Add(element);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same as add_OnToolbarButtonClicked, storing the message-window delegate instead.
        /// </summary>
        public void add_OnToolbarButtonMsgWndClicked(IToolbarEvents_OnToolbarButtonMsgWndClickedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IToolbarEvents_SinkHelper element = new IToolbarEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(element, out pdwCookie);
                element.m_dwCookie = pdwCookie;
                element.m_OnToolbarButtonMsgWndClickedDelegate = handler;
                this.m_aEventSinkHelpers.Add(element);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Looks up the toolbar events connection point and starts an empty list. It runs only
        /// while not connected.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid riid = new Guid(new byte[] { 0x55, 0xf1, 0xba, 0x22, 0x4c, 0x26, 0x4b, 0x46, 0x9d, 0x58, 200, 0x3b, 0x37, 0x81, 0xdd, 0x4d });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Removes at most the first matching sink. With no match the index runs to count and
        /// nothing changes.
        /// </summary>
        public void remove_OnToolbarButtonClicked(IToolbarEvents_OnToolbarButtonClickedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IToolbarEvents_SinkHelper helper = (IToolbarEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            if (!((helper.m_OnToolbarButtonClickedDelegate != null) && helper.m_OnToolbarButtonClickedDelegate.Equals(handler)))
                            {
                                index++;
                                continue;
                            }
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // True only when the removed sink was the sole entry, so the
                            // connection point is released and the next add reconnects.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Mirrors remove_OnToolbarButtonClicked for the message-window variant.
        /// </summary>
        public void remove_OnToolbarButtonMsgWndClicked(IToolbarEvents_OnToolbarButtonMsgWndClickedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IToolbarEvents_SinkHelper helper = (IToolbarEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            if (!((helper.m_OnToolbarButtonMsgWndClickedDelegate != null) && helper.m_OnToolbarButtonMsgWndClickedDelegate.Equals(handler)))
                            {
                                index++;
                                continue;
                            }
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    internal sealed partial class IMsgWndEvents_EventProvider : IMsgWndEvents_Event, IDisposable
    {
        /// <summary>
        /// Provider for message-window events with three subscribable events. Each add sets exactly
        /// one of the sink's three delegate fields.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// The cast here fails if the object is not a connection point container; the lookup itself
        /// waits for the first add.
        /// </summary>
        public IMsgWndEvents_EventProvider(object connectionPointContainer)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) connectionPointContainer;
        }

        /// <summary>
        /// Advises a new message-window sink that carries only the close delegate.
        /// </summary>
        public void add_OnClose(IMsgWndEvents_OnCloseEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IMsgWndEvents_SinkHelper element = new IMsgWndEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(element, out pdwCookie);
                element.m_dwCookie = pdwCookie;
                element.m_OnCloseDelegate = handler;
                this.m_aEventSinkHelpers.Add(element);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnClose; the sink carries only the menu-item delegate.
        /// </summary>
        public void add_OnMenuItemClicked(IMsgWndEvents_OnMenuItemClickedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IMsgWndEvents_SinkHelper element = new IMsgWndEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(element, out pdwCookie);
                element.m_dwCookie = pdwCookie;
                element.m_OnMenuItemClickedDelegate = handler;
                this.m_aEventSinkHelpers.Add(element);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps again; the sink carries only the toolbar-button delegate.
        /// </summary>
        public void add_OnToolbarButtonClicked(IMsgWndEvents_OnToolbarButtonClickedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                IMsgWndEvents_SinkHelper element = new IMsgWndEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(element, out pdwCookie);
                element.m_dwCookie = pdwCookie;
                element.m_OnToolbarButtonClickedDelegate = handler;
                this.m_aEventSinkHelpers.Add(element);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses its own interface id. All three events of this provider share the one connection
        /// point and list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid riid = new Guid(new byte[] { 90, 0xf1, 0xba, 0x22, 0x4c, 0x26, 0x4b, 70, 0x9d, 0x58, 200, 0x3b, 0x37, 0x81, 0xdd, 0x4d });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Finds the first sink whose close delegate equals handler. Sinks for the other two events
        /// are skipped because that field is null on them.
        /// </summary>
        public void remove_OnClose(IMsgWndEvents_OnCloseEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IMsgWndEvents_SinkHelper helper = (IMsgWndEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            if (!((helper.m_OnCloseDelegate != null) && helper.m_OnCloseDelegate.Equals(handler)))
                            {
                                index++;
                                continue;
                            }
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Uses the count read before removal. Example: a close sink and a
                            // menu-item sink listed gives count = 2, so removing the close sink
                            // keeps the connection point for the other.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search and teardown rule as remove_OnClose, keyed on the menu-item delegate.
        /// </summary>
        public void remove_OnMenuItemClicked(IMsgWndEvents_OnMenuItemClickedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IMsgWndEvents_SinkHelper helper = (IMsgWndEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            if (!((helper.m_OnMenuItemClickedDelegate != null) && helper.m_OnMenuItemClickedDelegate.Equals(handler)))
                            {
                                index++;
                                continue;
                            }
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search and teardown rule, keyed on the toolbar-button delegate. Only when this was
        /// the last sink of any of the three kinds is the connection point released.
        /// </summary>
        public void remove_OnToolbarButtonClicked(IMsgWndEvents_OnToolbarButtonClickedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IMsgWndEvents_SinkHelper helper = (IMsgWndEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                            if (!((helper.m_OnToolbarButtonClickedDelegate != null) && helper.m_OnToolbarButtonClickedDelegate.Equals(handler)))
                            {
                                index++;
                                continue;
                            }
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
