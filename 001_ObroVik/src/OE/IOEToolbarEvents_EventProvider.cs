/*
 * Exposes the COM toolbar events OnButtonClicked and OnButtonMsgWndClicked as .NET events,
 * following the same lifecycle as the message-window provider. The first add finds the connection
 * point, and every handler gets its own advised sink helper. Removing a handler unadvises it, and
 * removing the last helper of either kind releases the point so the next add starts over.
 */
using System;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace ObroVik.OE {
	/// <summary>
	/// ComVisible(false) keeps this provider class out of COM's view; only the sink helpers are
	/// handed to the COM source.
	/// </summary>
	[ComVisible(false)]
	internal sealed class IOEToolbarEvents_EventProvider: IOEToolbarEvents_Event, IDisposable {
        private bool disposed = false;
		private ArrayList m_aEventSinkHelpers;		        
        private IConnectionPoint m_ConnectionPoint = null;
		private IConnectionPointContainer m_ConnectionPointContainer = null;

		public IOEToolbarEvents_EventProvider(Object container) {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

        /// <summary>
        /// Unlike the message-window provider, there is no catch here, so an exception from
        /// Unadvise propagates after the lock is released and SuppressFinalize is not reached.
        /// </summary>
        public void Dispose() {
            if (!disposed) {
                disposed = true;
                Monitor.Enter(this);
                try {
                    if (m_ConnectionPoint != null) {
                        // Non-null whenever m_ConnectionPoint is set, because Init assigns both
                        // and the remove accessors clear both together.
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count) {
                            do {
                                IOEToolbarEvents_SinkHelper helper = (IOEToolbarEvents_SinkHelper)m_aEventSinkHelpers[index];
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                index++;
                            } while (index < count);
                        }
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                    }
                } finally { Monitor.Exit(this); }
            }
            GC.SuppressFinalize(this);
        }

		private void Init() {
            IConnectionPoint point = null;

            //716582f9-165a-4e7c-8e82-7d8431e8be44
            byte[] iidBytes = { 249, 130, 101, 113, 90, 22, 124, 78, 142, 130, 125, 132, 49, 232, 190, 68 };
            // The 16-byte array is taken as-is as the interface ID that FindConnectionPoint looks
            // up.
            Guid iid = new Guid(iidBytes);
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out point);
            this.m_ConnectionPoint = point;
            this.m_aEventSinkHelpers = new ArrayList();
		}
        public event IOEToolbarEvents_OnButtonClickedEventHandler OnButtonClicked {
			add {
				Monitor.Enter(this);
				try {
					if (m_ConnectionPoint == null) {
						this.Init();
					}
                    IOEToolbarEvents_SinkHelper helper = new IOEToolbarEvents_SinkHelper();
					Int32 cookie = 0;
					// Advise registers this helper separately, and its cookie is stored so the
					// helper can be unadvised on its own.
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
                    helper.m_OnButtonClickedDelegate = value;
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
                        IOEToolbarEvents_SinkHelper helper = (IOEToolbarEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Helpers added for OnButtonMsgWndClicked leave this field null and are
						// passed over; only the first equal delegate is removed per call.
						if (helper.m_OnButtonClickedDelegate != null && helper.m_OnButtonClickedDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count is taken before removal, so 1 means the list is now
                            // empty and the connection point can go.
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
		/// Mirrors OnButtonClicked but stores the delegate in the message-window field, sharing the
		/// same helper list and connection point.
		/// </summary>
		public event IOEToolbarEvents_OnButtonMsgWndClickedEventHandler OnButtonMsgWndClicked {
			add {
				Monitor.Enter(this);
				try {
					if (m_ConnectionPoint == null) {
						this.Init();
					}
                    IOEToolbarEvents_SinkHelper helper = new IOEToolbarEvents_SinkHelper();
					Int32 cookie = 0;
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
                    helper.m_OnButtonMsgWndClickedDelegate = value;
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
                        IOEToolbarEvents_SinkHelper helper = (IOEToolbarEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (helper.m_OnButtonMsgWndClickedDelegate != null && helper.m_OnButtonMsgWndClickedDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // As in OnButtonClicked, a count above 1 includes helpers of the other
                            // event, so the point stays while any of them remain.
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
