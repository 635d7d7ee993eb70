using System;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace ObroVik.OE
{
    /// <summary>
    /// Bridges the COM connection point of a message window to .NET events. Each subscribed handler
    /// gets its own sink helper and its own Advise cookie, all guarded by locking on this instance.
    /// </summary>
    internal sealed class IOEMsgWndEvents_EventProvider: IOEMsgWndEvents_Event, IDisposable {
        private bool disposed = false;
		private ArrayList m_aEventSinkHelpers;		        
        private IConnectionPoint m_ConnectionPoint = null;
        private IConnectionPointContainer m_ConnectionPointContainer = null;

		/// <summary>
		/// The argument must implement IConnectionPointContainer or the cast throws here. No
		/// connection point is looked up until the first handler is added.
		/// </summary>
		public IOEMsgWndEvents_EventProvider(Object obj1) {
            m_ConnectionPointContainer = (IConnectionPointContainer)obj1;
		}

        public void Dispose() {
            if (!disposed) {
                disposed = true;
		        // The disposed flag is set before the lock is taken, so a second call skips the
		        // unadvise loop and goes straight to suppressing finalization.
		        Monitor.Enter(this);
                try {
                    try {
                        if (m_ConnectionPoint != null) {
                            int num1 = m_aEventSinkHelpers.Count;
                            int num2 = 0;
                            if (0 < num1) {
                                do {
                                    IOEMsgWndEvents_SinkHelper helper1 = (IOEMsgWndEvents_SinkHelper)m_aEventSinkHelpers[num2];
                                    // Every helper still in the list is unadvised with its own
                                    // cookie. The list itself is left in place afterwards.
                                    m_ConnectionPoint.Unadvise(helper1.m_dwCookie);
                                    num2++;
                                } while (num2 < num1);
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                        }
                    } catch (Exception) {
                        // Any COM failure during teardown ends Dispose early, so
                        // GC.SuppressFinalize is not reached on that path.
                        return;
                    }
                } finally { Monitor.Exit(this); }
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Looks up the connection point for the message-window event interface and starts an empty
        /// helper list. It runs lazily from the first add.
        /// </summary>
        private void Init() {
            IConnectionPoint point1 = null;

            //12baf15a-264c-464b-9d58-c83b3781dd4c
            byte[] tmpArray0 = { 90, 241, 186, 18, 76, 38, 75, 70, 157, 88, 200, 59, 55, 129, 221, 76 };
            // The comment above gives the GUID this byte array yields, with Guid's byte-array
            // field ordering.
            Guid guid1 = new Guid(tmpArray0);
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid1, out point1);
            this.m_ConnectionPoint = point1;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public event IOEMsgWndEvents_OnCloseEventHandler OnClose {
            add {
                Monitor.Enter(this);
                try {
                    // The connection point is null both before the first subscription and after
                    // the last handler is removed, so subscribing again re-initializes.
                    if (m_ConnectionPoint == null) {
                        this.Init();
                    }
                    IOEMsgWndEvents_SinkHelper helper1 = new IOEMsgWndEvents_SinkHelper();
                    Int32 num1 = 0;
                    // Advise is called before the delegate is assigned, so the client may hold the
                    // sink briefly while its handler is still null. The helper ignores calls in
                    // that state.
                    m_ConnectionPoint.Advise(helper1, out num1);
                    helper1.m_dwCookie = num1;
                    helper1.m_OnCloseDelegate = value;
                    m_aEventSinkHelpers.Add((Object)helper1);
                } finally { Monitor.Exit(this); }
            }
            remove {
                Monitor.Enter(this);
                try {
                    int num1 = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int num2 = 0;
                    if (0 >= num1) { return; }
                    do {
                        IOEMsgWndEvents_SinkHelper helper1 = (IOEMsgWndEvents_SinkHelper)m_aEventSinkHelpers[num2];
                        // Only the first helper whose delegate equals the value is removed, so a
                        // handler added twice needs two removes.
                        if (helper1.m_OnCloseDelegate != null && helper1.m_OnCloseDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(num2);
                            m_ConnectionPoint.Unadvise(helper1.m_dwCookie);
                            // num1 is the count before removal. When other helpers remain, the
                            // connection point is kept.
                            if (num1 > 1) { break; }
                            // The last helper is gone, so the connection point is released and
                            // both fields return to their uninitialized state.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        num2++;
                    }
                    while (num2 < num1);
                } finally { Monitor.Exit(this); }
            }
        }
       
        public event IOEMsgWndEvents_OnMenuItemClickedEventHandler OnMenuItemClicked {
            add {
                Monitor.Enter(this);
                try {
                    if (m_ConnectionPoint == null) {
                        this.Init();
                    }
                    IOEMsgWndEvents_SinkHelper helper1 = new IOEMsgWndEvents_SinkHelper();
                    Int32 num1 = 0;
                    m_ConnectionPoint.Advise(helper1, out num1);
                    helper1.m_dwCookie = num1;
                    helper1.m_OnMenuItemClickedDelegate = value;
                    m_aEventSinkHelpers.Add((Object)helper1);
                } finally { Monitor.Exit(this); }
            }
            remove {
                Monitor.Enter(this);
                try {
                    int num1 = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int num2 = 0;
                    if (0 >= num1) { return; }
                    do {
                        IOEMsgWndEvents_SinkHelper helper1 = (IOEMsgWndEvents_SinkHelper)m_aEventSinkHelpers[num2];
                        if (helper1.m_OnMenuItemClickedDelegate != null && helper1.m_OnMenuItemClickedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(num2);
                            m_ConnectionPoint.Unadvise(helper1.m_dwCookie);
                            if (num1 > 1) { break; }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        num2++;
                    }
                    while (num2 < num1);
                } finally { Monitor.Exit(this); }
            }
        }
       
        public event IOEMsgWndEvents_OnToolbarButtonClickedEventHandler OnToolbarButtonClicked {
            add {
                Monitor.Enter(this);
                try {
                    if (m_ConnectionPoint == null) {
                        this.Init();
                    }
                    IOEMsgWndEvents_SinkHelper helper1 = new IOEMsgWndEvents_SinkHelper();
                    Int32 num1 = 0;
                    m_ConnectionPoint.Advise(helper1, out num1);
                    helper1.m_dwCookie = num1;
                    helper1.m_OnToolbarButtonClickedDelegate = value;
                    m_aEventSinkHelpers.Add((Object)helper1);
                } finally { Monitor.Exit(this); }
            }
            remove {
                Monitor.Enter(this);
                try {
                    int num1 = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int num2 = 0;
                    if (0 >= num1) { return; }
                    do {
                        IOEMsgWndEvents_SinkHelper helper1 = (IOEMsgWndEvents_SinkHelper)m_aEventSinkHelpers[num2];
                        if (helper1.m_OnToolbarButtonClickedDelegate != null && helper1.m_OnToolbarButtonClickedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(num2);
                            m_ConnectionPoint.Unadvise(helper1.m_dwCookie);
                            if (num1 > 1) { break; }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        num2++;
                    }
                    while (num2 < num1);
                } finally { Monitor.Exit(this); }
            }
        }
    }
}
