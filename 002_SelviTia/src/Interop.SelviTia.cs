/*
 * Connects .NET delegates to COM connection-point events for three event sources. Each provider
 * wraps an object that implements IConnectionPointContainer. The first handler added looks up one
 * connection point by a fixed interface id and creates a list of sink helpers. Every add_ call
 * creates a new sink helper, registers it with Advise, stores the returned cookie and the handler
 * in it, and appends it to the list. Every remove_ call finds the first sink holding an equal
 * handler, drops it from the list and calls Unadvise with its cookie; removing a provider's last
 * sink releases the connection point and resets both fields to null, so a later add starts over
 * with Init.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

#pragma warning disable 1591

namespace SelviTia
{
    internal sealed partial class IFolderManagerEvents_EventProvider : IFolderManagerEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Set only by the constructor, and queried by Init for the connection point; it is never
        /// released here.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper for each handler registered on any event of this provider, so its
        /// Count is the total number of live Advise registrations. It is null before the first add
        /// and again after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Shared by every event kind of this provider. Null means no connection is open, and each
        /// add_ method uses that as the signal to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Looks up the connection point for this provider's interface id and starts an empty sink
        /// list. It is called only under the instance lock and only while m_ConnectionPoint is
        /// null, so it runs once for each time the connection is opened.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmp = null;
            // This fixed 16-byte interface id chooses which of the container's connection points
            // to use. Each provider here passes a different id.
            System.Guid iid = new System.Guid(new byte[] { 145, 240, 186, 34, 76, 38, 75, 70, 157, 88, 200, 59, 55, 129, 221, 76 });
            // The interop signature takes the id by ref; tmp receives the connection point that
            // was found.
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out tmp);
            m_ConnectionPoint = (IConnectionPoint) tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// Each call opens a separate Advise registration, even for a handler that is already
        /// registered. Adding handler h twice gives two sinks with two cookies, so h has to be
        /// removed twice.
        /// </summary>
        public void add_OnFolderCreated(IFolderManagerEvents_OnFolderCreatedEventHandler value)
        {
            // Locking on the instance puts every add and remove of this provider in sequence,
            // because they all change the same connection point and list.
            System.Threading.Monitor.Enter(this);
            try
            {
                // The first add of any event kind opens the connection; later adds reuse it.
                if (m_ConnectionPoint == null) Init();
                IFolderManagerEvents_SinkHelper sinkHelper = new IFolderManagerEvents_SinkHelper();
                int cookie = 0;
                // Advise hands the sink to the COM source and returns a cookie. If Advise throws,
                // the sink never enters the list, and the finally block still releases the lock.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                // The cookie stays on the sink because Unadvise needs it to cancel exactly this
                // registration and no other.
                sinkHelper.m_dwCookie = cookie;
                // Only this event's delegate field is set on the sink; the other fields stay null.
                // That is how the remove_ methods tell apart sinks made for different events.
                sinkHelper.m_OnFolderCreatedDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes at most one registration: the first sink, in the order added, whose
        /// OnFolderCreated delegate equals value. Delegate equality compares target and method, so
        /// an equal but separately created delegate also matches. A null value, or a handler that
        /// was never added, matches nothing and leaves the state unchanged.
        /// </summary>
        public void remove_OnFolderCreated(IFolderManagerEvents_OnFolderCreatedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // The list is null before any add and after the last removal, so a remove then
                // does nothing.
                if (m_aEventSinkHelpers != null)
                {
                    // cnt is taken before removal and counts sinks of all event kinds. It equals 1
                    // only when the sink found is the provider's very last one.
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderManagerEvents_SinkHelper sinkHelper = (IFolderManagerEvents_SinkHelper) m_aEventSinkHelpers[i];
                        // The null check skips sinks that were registered through a different add_
                        // method.
                        if (sinkHelper.m_OnFolderCreatedDelegate != null && sinkHelper.m_OnFolderCreatedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise tells the source to stop calling this sink, using the
                            // cookie saved when it was added.
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // For example, with one OnFolderCreated sink and one OnNewMessage
                            // sink, cnt is 2 when either is removed, so the connection stays open.
                            // Removing the one that remains then sees cnt 1 and closes the
                            // connection.
                            if (cnt == 1)
                            {
                                // ReleaseComObject drops the wrapper's reference to the connection
                                // point. Clearing both fields lets the next add call Init again,
                                // with a fresh list.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // RemoveAt shifts later entries down, so the scan stops here, right
                            // after the single removal.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same registration steps as the other add_ methods; the handler goes in the sink's
        /// folder-deleted field.
        /// </summary>
        public void add_OnFolderDeleted(IFolderManagerEvents_OnFolderDeletedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // If an earlier remove closed the connection, this opens it again.
                if (m_ConnectionPoint == null) Init();
                IFolderManagerEvents_SinkHelper sinkHelper = new IFolderManagerEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnFolderDeletedDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Matches only sinks whose OnFolderDeleted delegate is set. A sink created by another add_
        /// method has this field null and is passed over.
        /// </summary>
        public void remove_OnFolderDeleted(IFolderManagerEvents_OnFolderDeletedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderManagerEvents_SinkHelper sinkHelper = (IFolderManagerEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_OnFolderDeletedDelegate != null && sinkHelper.m_OnFolderDeletedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Registers one more sink for folder-renamed notifications on the shared connection point.
        /// </summary>
        public void add_OnFolderRenamed(IFolderManagerEvents_OnFolderRenamedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) Init();
                IFolderManagerEvents_SinkHelper sinkHelper = new IFolderManagerEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnFolderRenamedDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Example: with sinks [Created h1, Renamed h2, Renamed h2], removing h2 here matches index
        /// 1 and unadvises that sink's cookie. Because cnt is 3, the connection stays open and the
        /// second h2 sink keeps receiving calls.
        /// </summary>
        public void remove_OnFolderRenamed(IFolderManagerEvents_OnFolderRenamedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderManagerEvents_SinkHelper sinkHelper = (IFolderManagerEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_OnFolderRenamedDelegate != null && sinkHelper.m_OnFolderRenamedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Each handler for folder moves gets its own sink and cookie, even if an equal handler is
        /// already registered.
        /// </summary>
        public void add_OnFolderMoved(IFolderManagerEvents_OnFolderMovedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) Init();
                IFolderManagerEvents_SinkHelper sinkHelper = new IFolderManagerEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnFolderMovedDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// The finally block releases the lock even if Unadvise or ReleaseComObject throws.
        /// </summary>
        public void remove_OnFolderMoved(IFolderManagerEvents_OnFolderMovedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderManagerEvents_SinkHelper sinkHelper = (IFolderManagerEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_OnFolderMovedDelegate != null && sinkHelper.m_OnFolderMovedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// The handler is stored only in the sink's unread-changed field, which is what
        /// remove_OnFolderUnreadChanged matches on.
        /// </summary>
        public void add_OnFolderUnreadChanged(IFolderManagerEvents_OnFolderUnreadChangedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) Init();
                IFolderManagerEvents_SinkHelper sinkHelper = new IFolderManagerEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnFolderUnreadChangedDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// The connection is closed only when the sink removed here is the last one of any kind in
        /// this provider.
        /// </summary>
        public void remove_OnFolderUnreadChanged(IFolderManagerEvents_OnFolderUnreadChangedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderManagerEvents_SinkHelper sinkHelper = (IFolderManagerEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_OnFolderUnreadChangedDelegate != null && sinkHelper.m_OnFolderUnreadChangedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// This provider's OnNewMessage is tracked apart from IFolderEvents_EventProvider's event
        /// of the same name; each provider keeps its own list and connection point.
        /// </summary>
        public void add_OnNewMessage(IFolderManagerEvents_OnNewMessageEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) Init();
                IFolderManagerEvents_SinkHelper sinkHelper = new IFolderManagerEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnNewMessageDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Scans only this provider's list. A handler registered through the folder provider's
        /// OnNewMessage is not found here.
        /// </summary>
        public void remove_OnNewMessage(IFolderManagerEvents_OnNewMessageEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderManagerEvents_SinkHelper sinkHelper = (IFolderManagerEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_OnNewMessageDelegate != null && sinkHelper.m_OnNewMessageDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Only stores the container. No COM call happens until the first add, so a provider that
        /// never gets a handler never opens a connection point. The cast throws
        /// InvalidCastException if the object does not support IConnectionPointContainer.
        /// </summary>
        public IFolderManagerEvents_EventProvider(Object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }
        /// <summary>
        /// Calls the provider's Finalize method, then tells the garbage collector not to run this
        /// object's finalizer.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
    internal sealed partial class IMailAccountManagerEvents_EventProvider : IMailAccountManagerEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Queried by Init; this provider uses the same lazy-open and close-on-last-remove pattern
        /// as the one above.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink per registered handler; null until Init runs.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null while no connection is open, which is the state Init checks for.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Looks up this provider's connection point and starts an empty sink list. It must run
        /// before anything calls Advise or adds to the list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmp = null;
            // This provider's own interface id, which differs from the ids used by the two folder
            // providers.
            System.Guid iid = new System.Guid(new byte[] { 40, 118, 63, 48, 218, 145, 130, 71, 152, 59, 111, 209, 183, 189, 231, 106 });
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out tmp);
            m_ConnectionPoint = (IConnectionPoint) tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// Stores the container without any COM call. The cast fails at once if the object lacks
        /// IConnectionPointContainer.
        /// </summary>
        public IMailAccountManagerEvents_EventProvider(Object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }
        /// <summary>
        /// Runs Finalize and then suppresses finalization, so the finalizer does not run again
        /// later.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
    internal sealed partial class IFolderEvents_EventProvider : IFolderEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Source object passed to the constructor; Init asks it for the folder event connection
        /// point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds IFolderEvents_SinkHelper instances only, one for each handler added through this
        /// provider.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Shared by the four event kinds below, and opened by whichever add_ method runs first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Same lookup as the other providers, but it uses this provider's own id and starts a
        /// separate list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmp = null;
            // A fixed interface id, distinct from the folder manager provider's id.
            System.Guid iid = new System.Guid(new byte[] { 162, 240, 186, 34, 76, 38, 75, 70, 157, 88, 200, 59, 55, 129, 221, 76 });
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out tmp);
            m_ConnectionPoint = (IConnectionPoint) tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// Registers a new-message handler on the folder's connection point; the sink type here is
        /// IFolderEvents_SinkHelper.
        /// </summary>
        public void add_OnNewMessage(IFolderEvents_OnNewMessageEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) Init();
                IFolderEvents_SinkHelper sinkHelper = new IFolderEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnNewMessageDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Only sinks with the new-message field set can match. Other event kinds' sinks are
        /// skipped but still count toward cnt.
        /// </summary>
        public void remove_OnNewMessage(IFolderEvents_OnNewMessageEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderEvents_SinkHelper sinkHelper = (IFolderEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_OnNewMessageDelegate != null && sinkHelper.m_OnNewMessageDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Stores the handler in the sink's message-deleted field after Advise returns the cookie.
        /// </summary>
        public void add_OnMessageDeleted(IFolderEvents_OnMessageDeletedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) Init();
                IFolderEvents_SinkHelper sinkHelper = new IFolderEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnMessageDeletedDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes the first matching message-deleted sink. If it was the provider's last sink, the
        /// connection point is released.
        /// </summary>
        public void remove_OnMessageDeleted(IFolderEvents_OnMessageDeletedEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderEvents_SinkHelper sinkHelper = (IFolderEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_OnMessageDeletedDelegate != null && sinkHelper.m_OnMessageDeletedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// A deletion handler gets its own sink and Advise registration.
        /// </summary>
        public void add_OnDeletion(IFolderEvents_OnDeletionEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) Init();
                IFolderEvents_SinkHelper sinkHelper = new IFolderEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnDeletionDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// If the list is null because nothing was added, or everything was already removed, this
        /// returns without any COM call.
        /// </summary>
        public void remove_OnDeletion(IFolderEvents_OnDeletionEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderEvents_SinkHelper sinkHelper = (IFolderEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_OnDeletionDelegate != null && sinkHelper.m_OnDeletionDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// The unread-change handler is stored on a fresh sink, which is appended to the shared
        /// list.
        /// </summary>
        public void add_OnMessageUnreadChange(IFolderEvents_OnMessageUnreadChangeEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null) Init();
                IFolderEvents_SinkHelper sinkHelper = new IFolderEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnMessageUnreadChangeDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// After this removes the last sink of any kind, the next add on this provider calls Init
        /// again.
        /// </summary>
        public void remove_OnMessageUnreadChange(IFolderEvents_OnMessageUnreadChangeEventHandler value)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderEvents_SinkHelper sinkHelper = (IFolderEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_OnMessageUnreadChangeDelegate != null && sinkHelper.m_OnMessageUnreadChangeDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// The folder source is kept for later; the connection point is looked up only when the
        /// first handler is added.
        /// </summary>
        public IFolderEvents_EventProvider(Object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }
        /// <summary>
        /// Calls Finalize, then SuppressFinalize, so the garbage collector does not finalize this
        /// object a second time.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
