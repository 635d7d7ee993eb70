using System;
using System.Runtime.InteropServices;


namespace EvtaTor
{
	/// <summary />
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class IMenuItemEvents_SinkHelper : IMenuItemEvents
	{
		/// <summary />
		public IMenuItemEvents_OnClickEventHandler m_OnClickDelegate;

		/// <summary />
		public IMenuItemEvents_OnMsgWndClickEventHandler m_OnMsgWndClickDelegate;

		/// <summary />
		public int m_dwCookie;

		/// <summary />
		public void OnClick()
		{
			// The connection point calls every sink for every event, but a sink from
			// add_OnMsgWndClick has only the other delegate set, so this check makes that sink
			// ignore clicks.
			if (m_OnClickDelegate != null)
				m_OnClickDelegate.Invoke();
			return ;
		}

		/// <summary />
		public void OnMsgWndClick(int a)
		{
			if (m_OnMsgWndClickDelegate != null)
				m_OnMsgWndClickDelegate.Invoke(a);
			return ;
		}

		internal IMenuItemEvents_SinkHelper()
		{
			// The cookie stays 0 until Advise returns one; remove uses it to Unadvise.
			m_dwCookie = 0;
			m_OnClickDelegate = null;
			m_OnMsgWndClickDelegate = null;
			return ;
		}
	}

	internal sealed partial class IMenuItemEvents_EventProvider : IMenuItemEvents_Event, IDisposable
	{
		public void add_OnClick(IMenuItemEvents_OnClickEventHandler a)
		{
			// Holding this lock keeps Init, the sink list and the connection point consistent
			// while other threads add or remove handlers.
			System.Threading.Monitor.Enter(this);
			try {
				// The connection point is opened on the first subscription and again after the
				// last sink is removed.
				if (m_ConnectionPoint == null) 
					Init();
				// Each handler gets its own sink and its own Advise cookie, so adding the same
				// handler twice yields two sinks and two callbacks per click.
				IMenuItemEvents_SinkHelper b = new IMenuItemEvents_SinkHelper();
				int c = 0;
				// If Advise throws, the sink is never added to the list, so remove cannot later
				// Unadvise a cookie that was never issued.
				m_ConnectionPoint.Advise(b, out c);
				b.m_dwCookie = c;
				// The delegate is set after Advise; a callback arriving in between finds it null
				// and does nothing.
				b.m_OnClickDelegate = (IMenuItemEvents_OnClickEventHandler)System.Delegate.Combine(b.m_OnClickDelegate, a);
				m_aEventSinkHelpers.Add(b);
			} finally {
				System.Threading.Monitor.Exit(this);
			}
			return ;
		}

		public void remove_OnClick(IMenuItemEvents_OnClickEventHandler a)
		{
			System.Threading.Monitor.Enter(this);
			try {
				// The list is null before the first add and after the last remove, so removing
				// then is a no-op.
				if (m_aEventSinkHelpers != null) {
					// This count is taken before RemoveAt; 1 means the sink being removed was the
					// last one.
					int b = m_aEventSinkHelpers.Count;
					int c = 0;
					if (c < b) {
						do {
							IMenuItemEvents_SinkHelper d = (IMenuItemEvents_SinkHelper)m_aEventSinkHelpers[c];
							// Only the first sink whose delegate equals the handler is removed, so
							// a handler added twice needs two removes. An unknown handler changes
							// nothing.
							if (d.m_OnClickDelegate != null && d.m_OnClickDelegate.Equals(a)) {
								m_aEventSinkHelpers.RemoveAt(c);
								m_ConnectionPoint.Unadvise(d.m_dwCookie);
								if (b <= 1) {
									// With no sinks left, the connection point is released and
									// both fields are cleared, so the next add starts over through
									// Init.
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							c++;
						} while (c < b);
					}
				}
			} finally {
				System.Threading.Monitor.Exit(this);
			}
			return ;
		}

		/// <summary>
		/// The same per-handler sink and cookie scheme as add_OnClick, for message-window clicks.
		/// </summary>
		public void add_OnMsgWndClick(IMenuItemEvents_OnMsgWndClickEventHandler a)
		{
			System.Threading.Monitor.Enter(this);
			try {
				if (m_ConnectionPoint == null) 
					Init();
				IMenuItemEvents_SinkHelper b = new IMenuItemEvents_SinkHelper();
				int c = 0;
				m_ConnectionPoint.Advise(b, out c);
				b.m_dwCookie = c;
				b.m_OnMsgWndClickDelegate = (IMenuItemEvents_OnMsgWndClickEventHandler)System.Delegate.Combine(b.m_OnMsgWndClickDelegate, a);
				m_aEventSinkHelpers.Add(b);
			} finally {
				System.Threading.Monitor.Exit(this);
			}
			return ;
		}

		/// <summary>
		/// The same matching and teardown rules as remove_OnClick apply here.
		/// </summary>
		public void remove_OnMsgWndClick(IMenuItemEvents_OnMsgWndClickEventHandler a)
		{
			System.Threading.Monitor.Enter(this);
			try {
				if (m_aEventSinkHelpers != null) {
					int b = m_aEventSinkHelpers.Count;
					int c = 0;
					if (c < b) {
						do {
							IMenuItemEvents_SinkHelper d = (IMenuItemEvents_SinkHelper)m_aEventSinkHelpers[c];
							if (d.m_OnMsgWndClickDelegate != null && d.m_OnMsgWndClickDelegate.Equals(a)) {
								m_aEventSinkHelpers.RemoveAt(c);
								m_ConnectionPoint.Unadvise(d.m_dwCookie);
								if (b <= 1) {
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							c++;
						} while (c < b);
					}
				}
			} finally {
				System.Threading.Monitor.Exit(this);
			}
			return ;
		}

		public IMenuItemEvents_EventProvider(object a)
		{
			// This cast throws InvalidCastException if the object has no
			// IConnectionPointContainer. Nothing is advised until a handler is added.
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)a;
			return ;
		}

		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
			return ;
		}

		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint a = null;
			// These 16 bytes form the interface ID passed to FindConnectionPoint. It must name the
			// event interface the sinks implement, or Advise on the returned point would not reach
			// them.
			Guid b = new Guid(new byte[] { 87, 241, 186, 34, 76, 38, 75, 70, 157, 88, 200, 59, 55, 129, 221, 77 });
			m_ConnectionPointContainer.FindConnectionPoint(ref b, out a);
			m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)a;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
			return ;
		}

		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		private System.Collections.ArrayList m_aEventSinkHelpers;
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
	}

	/// <summary />
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class IWLMailApiEvents_SinkHelper : IWLMailApiEvents
	{
		/// <summary />
		public IWLMailApiEvents_OnToolbarButtonClickedEventHandler m_OnToolbarButtonClickedDelegate;

		/// <summary />
		public IWLMailApiEvents_OnMenuItemClickedEventHandler m_OnMenuItemClickedDelegate;

		/// <summary />
		public IWLMailApiEvents_OnFolderSelectionChangedEventHandler m_OnFolderSelectionChangedDelegate;

		/// <summary />
		public IWLMailApiEvents_OnMessageSelectionChangedEventHandler m_OnMessageSelectionChangedDelegate;

		/// <summary />
		public IWLMailApiEvents_OnCurrentMessageChangedEventHandler m_OnCurrentMessageChangedDelegate;

		/// <summary />
		public IWLMailApiEvents_OnMessageDownloadStartedEventHandler m_OnMessageDownloadStartedDelegate;

		/// <summary />
		public IWLMailApiEvents_OnMessageDownloadFinishedEventHandler m_OnMessageDownloadFinishedDelegate;

		/// <summary />
		public IWLMailApiEvents_OnNewMessageInOutboxEventHandler m_OnNewMessageInOutboxDelegate;

		/// <summary />
		public IWLMailApiEvents_OnToolbarButtonMsgWndClickedEventHandler m_OnToolbarButtonMsgWndClickedDelegate;

		/// <summary />
		public IWLMailApiEvents_OnSendButtonMsgWndClickedEventHandler m_OnSendButtonMsgWndClickedDelegate;

		/// <summary />
		public IWLMailApiEvents_OnNewMsgWndEventHandler m_OnNewMsgWndDelegate;

		/// <summary />
		public IWLMailApiEvents_OnMsgWndClosedEventHandler m_OnMsgWndClosedDelegate;

		/// <summary />
		public IWLMailApiEvents_OnDatabaseChangeEventHandler m_OnDatabaseChangeDelegate;

		/// <summary />
		public IWLMailApiEvents_OnMsgWndMenuItemClickedEventHandler m_OnMsgWndMenuItemClickedDelegate;

		/// <summary />
		public int m_dwCookie;

		/// <summary />
		public void OnToolbarButtonClicked(int a, int b)
		{
			// Every sink is called for every event, but only the delegate set when the sink was
			// created is non-null, so the other handlers here are skipped.
			if (m_OnToolbarButtonClickedDelegate != null)
				m_OnToolbarButtonClickedDelegate.Invoke(a, b);
			return ;
		}

		/// <summary />
		public void OnMenuItemClicked(int a, int b)
		{
			if (m_OnMenuItemClickedDelegate != null)
				m_OnMenuItemClickedDelegate.Invoke(a, b);
			return ;
		}

		/// <summary />
		public void OnFolderSelectionChanged(int a)
		{
			if (m_OnFolderSelectionChangedDelegate != null)
				m_OnFolderSelectionChangedDelegate.Invoke(a);
			return ;
		}

		/// <summary />
		public void OnMessageSelectionChanged()
		{
			if (m_OnMessageSelectionChangedDelegate != null)
				m_OnMessageSelectionChangedDelegate.Invoke();
			return ;
		}

		/// <summary />
		public void OnCurrentMessageChanged(int a)
		{
			if (m_OnCurrentMessageChangedDelegate != null)
				m_OnCurrentMessageChangedDelegate.Invoke(a);
			return ;
		}

		/// <summary />
		public void OnMessageDownloadStarted()
		{
			if (m_OnMessageDownloadStartedDelegate != null)
				m_OnMessageDownloadStartedDelegate.Invoke();
			return ;
		}

		/// <summary />
		public void OnMessageDownloadFinished()
		{
			if (m_OnMessageDownloadFinishedDelegate != null)
				m_OnMessageDownloadFinishedDelegate.Invoke();
			return ;
		}

		/// <summary />
		public void OnNewMessageInOutbox(int a)
		{
			if (m_OnNewMessageInOutboxDelegate != null)
				m_OnNewMessageInOutboxDelegate.Invoke(a);
			return ;
		}

		/// <summary />
		public void OnToolbarButtonMsgWndClicked(int a, int b, int c)
		{
			if (m_OnToolbarButtonMsgWndClickedDelegate != null)
				m_OnToolbarButtonMsgWndClickedDelegate.Invoke(a, b, c);
			return ;
		}

		/// <summary />
		public void OnSendButtonMsgWndClicked(int a)
		{
			if (m_OnSendButtonMsgWndClickedDelegate != null)
				m_OnSendButtonMsgWndClickedDelegate.Invoke(a);
			return ;
		}

		/// <summary />
		public void OnNewMsgWnd(int a)
		{
			if (m_OnNewMsgWndDelegate != null)
				m_OnNewMsgWndDelegate.Invoke(a);
			return ;
		}

		/// <summary />
		public void OnMsgWndClosed(int a, int b)
		{
			if (m_OnMsgWndClosedDelegate != null)
				m_OnMsgWndClosedDelegate.Invoke(a, b);
			return ;
		}

		/// <summary />
		public void OnDatabaseChange(tagDATABASE_TRANSACTION a, int b, int c, int d)
		{
			if (m_OnDatabaseChangeDelegate != null)
				m_OnDatabaseChangeDelegate.Invoke(a, b, c, d);
			return ;
		}

		/// <summary />
		public void OnMsgWndMenuItemClicked(int a, int b, int c)
		{
			if (m_OnMsgWndMenuItemClickedDelegate != null)
				m_OnMsgWndMenuItemClickedDelegate.Invoke(a, b, c);
			return ;
		}

		/// <summary>
		/// The constructor is internal, so sinks are made inside this assembly with no handler set.
		/// </summary>
		internal IWLMailApiEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnToolbarButtonClickedDelegate = null;
			m_OnMenuItemClickedDelegate = null;
			m_OnFolderSelectionChangedDelegate = null;
			m_OnMessageSelectionChangedDelegate = null;
			m_OnCurrentMessageChangedDelegate = null;
			m_OnMessageDownloadStartedDelegate = null;
			m_OnMessageDownloadFinishedDelegate = null;
			m_OnNewMessageInOutboxDelegate = null;
			m_OnToolbarButtonMsgWndClickedDelegate = null;
			m_OnSendButtonMsgWndClickedDelegate = null;
			m_OnNewMsgWndDelegate = null;
			m_OnMsgWndClosedDelegate = null;
			m_OnDatabaseChangeDelegate = null;
			m_OnMsgWndMenuItemClickedDelegate = null;
			return ;
		}
	}

}
