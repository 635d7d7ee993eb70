/*
 * Exposes the COM events OnClose, OnMenuItemClicked and OnToolbarButtonClicked as .NET events. The
 * first subscription finds the connection point on the container through Init. Every added handler
 * gets its own sink helper, advised separately with its own cookie. Removing a handler unadvises
 * its helper, and once the last helper is gone the connection point is released and both fields
 * are cleared, so the next add runs Init again. All access happens under a lock on this instance.
 */
using System;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace ObroVik.OE
{
    internal sealed class IOEMsgWndEvents_EventProvider: IOEMsgWndEvents_Event, IDisposable {
        private bool disposed = false;
		/// <summary>
		/// Helpers for all three events share this one list; it is null before the first add and
		/// after the last remove, and whenever m_ConnectionPoint is null.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;		        
        private IConnectionPoint m_ConnectionPoint = null;
        private IConnectionPointContainer m_ConnectionPointContainer = null;

		public IOEMsgWndEvents_EventProvider(Object container) {
            // The cast throws InvalidCastException if the container does not implement
            // IConnectionPointContainer.
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

        public void Dispose() {
            // The flag is set before any work, so a repeated call skips the unadvise step and goes
            // straight to SuppressFinalize.
            if (!disposed) {
                disposed = true;
		        Monitor.Enter(this);
                try {
                    try {
                        if (m_ConnectionPoint != null) {
                            // Safe to read here because m_aEventSinkHelpers is set whenever
                            // m_ConnectionPoint is non-null.
                            int count = m_aEventSinkHelpers.Count;
                            int index = 0;
                            if (0 < count) {
                                do {
                                    IOEMsgWndEvents_SinkHelper helper = (IOEMsgWndEvents_SinkHelper)m_aEventSinkHelpers[index];
                                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    index++;
                                } while (index < count);
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                        }
                    } catch (Exception) {
                        // An exception from Unadvise or ReleaseComObject is swallowed, and the
                        // method returns before reaching SuppressFinalize.
                        return;
                    }
                } finally { Monitor.Exit(this); }
            }
            GC.SuppressFinalize(this);
        }

        private void Init() {
            IConnectionPoint point = null;

            //12baf15a-264c-464b-9d58-c83b3781dd4c
            byte[] iidBytes = { 90, 241, 186, 18, 76, 38, 75, 70, 157, 88, 200, 59, 55, 129, 221, 76 };
            // The Guid(byte[]) constructor takes the 16 bytes above as the interface ID that
            // FindConnectionPoint looks up.
            Guid iid = new Guid(iidBytes);
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out point);
            this.m_ConnectionPoint = point;
            // The list is created together with the connection point, which keeps the two fields
            // null or non-null together.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public event IOEMsgWndEvents_OnCloseEventHandler OnClose {
            add {
                Monitor.Enter(this);
                try {
                    if (m_ConnectionPoint == null) {
                        this.Init();
                    }
                    IOEMsgWndEvents_SinkHelper helper = new IOEMsgWndEvents_SinkHelper();
                    Int32 cookie = 0;
                    // Each subscription is advised on its own, so the source calls every helper,
                    // and each helper forwards only to the single delegate set on it.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnCloseDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                } finally { Monitor.Exit(this); }
            }
            remove {
                Monitor.Enter(this);
                try {
                    // When nothing was ever added, or everything has already been removed, the
                    // list is null and removal returns at once.
                    int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= count) { return; }
                    do {
                        IOEMsgWndEvents_SinkHelper helper = (IOEMsgWndEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // Helpers that were created for the other events have a null field here
                        // and are skipped; only the first helper with an equal delegate is
                        // removed, so a handler added twice needs two removes.
                        if (helper.m_OnCloseDelegate != null && helper.m_OnCloseDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count is taken before removal. When other helpers remain, the
                            // connection point is kept.
                            if (count > 1) { break; }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        index++;
                    }
                    while (index < count);
                } finally { Monitor.Exit(this); }
            }
        }
       
        /// <summary>
        /// Follows the same add and remove pattern as OnClose, using the menu-click delegate field
        /// on each helper.
        /// </summary>
        public event IOEMsgWndEvents_OnMenuItemClickedEventHandler OnMenuItemClicked {
            add {
                Monitor.Enter(this);
                try {
                    if (m_ConnectionPoint == null) {
                        this.Init();
                    }
                    IOEMsgWndEvents_SinkHelper helper = new IOEMsgWndEvents_SinkHelper();
                    Int32 cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnMenuItemClickedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                } finally { Monitor.Exit(this); }
            }
            remove {
                Monitor.Enter(this);
                try {
                    int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= count) { return; }
                    do {
                        IOEMsgWndEvents_SinkHelper helper = (IOEMsgWndEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (helper.m_OnMenuItemClickedDelegate != null && helper.m_OnMenuItemClickedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) { break; }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        index++;
                    }
                    while (index < count);
                } finally { Monitor.Exit(this); }
            }
        }
       
        /// <summary>
        /// Follows the same pattern again, using the toolbar-button delegate field; removal can
        /// still release the connection point shared by all three events.
        /// </summary>
        public event IOEMsgWndEvents_OnToolbarButtonClickedEventHandler OnToolbarButtonClicked {
            add {
                Monitor.Enter(this);
                try {
                    if (m_ConnectionPoint == null) {
                        this.Init();
                    }
                    IOEMsgWndEvents_SinkHelper helper = new IOEMsgWndEvents_SinkHelper();
                    Int32 cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_OnToolbarButtonClickedDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                } finally { Monitor.Exit(this); }
            }
            remove {
                Monitor.Enter(this);
                try {
                    int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 >= count) { return; }
                    do {
                        IOEMsgWndEvents_SinkHelper helper = (IOEMsgWndEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (helper.m_OnToolbarButtonClickedDelegate != null && helper.m_OnToolbarButtonClickedDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count > 1) { break; }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        index++;
                    }
                    while (index < count);
                } finally { Monitor.Exit(this); }
            }
        }
    }
}
