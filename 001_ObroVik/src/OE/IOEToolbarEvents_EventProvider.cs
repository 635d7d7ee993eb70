using System;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace ObroVik.OE {
	/// <summary>
	/// Same pattern as the message-window provider, but for toolbar events. One helper and one
	/// cookie exist per subscribed handler.
	/// </summary>
	[ComVisible(false)]
	internal sealed class IOEToolbarEvents_EventProvider: IOEToolbarEvents_Event, IDisposable {
        private bool disposed = false;
		private ArrayList m_aEventSinkHelpers;		        
        private IConnectionPoint m_ConnectionPoint = null;
		private IConnectionPointContainer m_ConnectionPointContainer = null;

		public IOEToolbarEvents_EventProvider(Object obj1) {
            m_ConnectionPointContainer = (IConnectionPointContainer)obj1;
		}

        /// <summary>
        /// Unlike the message-window provider, exceptions from Unadvise are not caught here. They
        /// propagate after the lock is released.
        /// </summary>
        public void Dispose() {
            if (!disposed) {
                disposed = true;
                Monitor.Enter(this);
                try {
                    if (m_ConnectionPoint != null) {
                        int num1 = m_aEventSinkHelpers.Count;
                        int num2 = 0;
                        if (0 < num1) {
                            do {
                                IOEToolbarEvents_SinkHelper helper1 = (IOEToolbarEvents_SinkHelper)m_aEventSinkHelpers[num2];
                                m_ConnectionPoint.Unadvise(helper1.m_dwCookie);
                                num2++;
                            } while (num2 < num1);
                        }
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                    }
                } finally { Monitor.Exit(this); }
            }
            GC.SuppressFinalize(this);
        }

		/// <summary>
		/// Runs on the first add, and again after the last handler has been removed. The GUID in
		/// the comment above is the toolbar event interface the array encodes.
		/// </summary>
		private void Init() {
            IConnectionPoint point1 = null;

            //716582f9-165a-4e7c-8e82-7d8431e8be44
            byte[] tmpArray0 = { 249, 130, 101, 113, 90, 22, 124, 78, 142, 130, 125, 132, 49, 232, 190, 68 };
            Guid guid1 = new Guid(tmpArray0);
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid1, out point1);
            this.m_ConnectionPoint = point1;
            this.m_aEventSinkHelpers = new ArrayList();
		}
        public event IOEToolbarEvents_OnButtonClickedEventHandler OnButtonClicked {
			add {
				Monitor.Enter(this);
				try {
					if (m_ConnectionPoint == null) {
						this.Init();
					}
                    IOEToolbarEvents_SinkHelper helper1 = new IOEToolbarEvents_SinkHelper();
					Int32 num1 = 0;
					m_ConnectionPoint.Advise(helper1, out num1);
					helper1.m_dwCookie = num1;
                    helper1.m_OnButtonClickedDelegate = value;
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
                        IOEToolbarEvents_SinkHelper helper1 = (IOEToolbarEvents_SinkHelper)m_aEventSinkHelpers[num2];
						if (helper1.m_OnButtonClickedDelegate != null && helper1.m_OnButtonClickedDelegate.Equals(value))
						{
							m_aEventSinkHelpers.RemoveAt(num2);
							m_ConnectionPoint.Unadvise(helper1.m_dwCookie);
                            // num1 counts the helpers before removal, so 1 means the list is now
                            // empty and the connection point can go.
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
		
		public event IOEToolbarEvents_OnButtonMsgWndClickedEventHandler OnButtonMsgWndClicked {
			add {
				Monitor.Enter(this);
				try {
					if (m_ConnectionPoint == null) {
						this.Init();
					}
                    IOEToolbarEvents_SinkHelper helper1 = new IOEToolbarEvents_SinkHelper();
					Int32 num1 = 0;
					m_ConnectionPoint.Advise(helper1, out num1);
					helper1.m_dwCookie = num1;
                    helper1.m_OnButtonMsgWndClickedDelegate = value;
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
                        IOEToolbarEvents_SinkHelper helper1 = (IOEToolbarEvents_SinkHelper)m_aEventSinkHelpers[num2];
						if (helper1.m_OnButtonMsgWndClickedDelegate != null && helper1.m_OnButtonMsgWndClickedDelegate.Equals(value))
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
