/*
 * Bridges COM connection-point events to .NET delegates. The sink helper classes implement the
 * event interfaces and forward each incoming call to the delegate stored in the matching field,
 * doing nothing while that field is null. The event provider wraps the connection point container
 * given to its constructor and looks up the connection point when the first handler is added. Each
 * add creates its own sink, advises it and keeps it in a list with its cookie. Removing a handler
 * unadvises its sink, and removing the last one releases the connection point so that a later add
 * starts over; every add and remove locks on the provider instance.
 */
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
			// The null check lets a sink built for one event ignore calls for the other, since
			// each sink only ever has one delegate field set.
			if (m_OnClickDelegate != null)
				m_OnClickDelegate.Invoke();
			return ;
		}

		/// <summary />
		public void OnMsgWndClick(int msgWndId)
		{
			if (m_OnMsgWndClickDelegate != null)
				m_OnMsgWndClickDelegate.Invoke(msgWndId);
			return ;
		}

		/// <summary>
		/// Internal, so sinks are only created by the event provider, which sets the cookie and one
		/// delegate right after construction.
		/// </summary>
		internal IMenuItemEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_OnClickDelegate = null;
			m_OnMsgWndClickDelegate = null;
			return ;
		}
	}

	internal sealed partial class IMenuItemEvents_EventProvider : IMenuItemEvents_Event, IDisposable
	{
		/// <summary>
		/// Each handler gets its own sink and its own COM connection: adding the same handler twice
		/// advises twice and stores two entries.
		/// </summary>
		public void add_OnClick(IMenuItemEvents_OnClickEventHandler handler)
		{
			// Locks on the provider itself so that Init, Advise and the list update happen as one
			// step against concurrent add and remove calls.
			System.Threading.Monitor.Enter(this);
			try {
				// The connection point and the sink list are created lazily here and set back to
				// null when the last handler is removed, so both are null together whenever no
				// sink is advised.
				if (m_ConnectionPoint == null) 
					Init();
				IMenuItemEvents_SinkHelper helper = new IMenuItemEvents_SinkHelper();
				int cookie = 0;
				// Advise hands the sink to the COM source and returns the cookie; the cookie is
				// stored on the sink because Unadvise needs it later.
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				// Combining with the still-null field yields the handler itself, so the sink's
				// delegate compares equal to the handler that remove_OnClick is later given.
				helper.m_OnClickDelegate = (IMenuItemEvents_OnClickEventHandler)System.Delegate.Combine(helper.m_OnClickDelegate, handler);
				m_aEventSinkHelpers.Add(helper);
			} finally {
				System.Threading.Monitor.Exit(this);
			}
			return ;
		}

		/// <summary>
		/// Removes at most one sink, the first whose OnClick delegate equals the handler, so a
		/// handler added twice needs two removes.
		/// </summary>
		public void remove_OnClick(IMenuItemEvents_OnClickEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try {
				// A null list means nothing was ever added or everything was already removed, so
				// the call does nothing.
				if (m_aEventSinkHelpers != null) {
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (index < count) {
						do {
							IMenuItemEvents_SinkHelper helper = (IMenuItemEvents_SinkHelper)m_aEventSinkHelpers[index];
							// Sinks created for the other event have a null OnClick field and are
							// skipped here.
							if (helper.m_OnClickDelegate != null && helper.m_OnClickDelegate.Equals(handler)) {
								m_aEventSinkHelpers.RemoveAt(index);
								// The entry is taken out of the list before Unadvise is called, so
								// if Unadvise throws, the list no longer holds the sink.
								m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								// count is the size before RemoveAt, so a value of 1 means the
								// list is now empty; the connection point is then released and
								// both fields are cleared so the next add calls Init again.
								if (count <= 1) {
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						} while (index < count);
					}
				}
			} finally {
				System.Threading.Monitor.Exit(this);
			}
			return ;
		}

		/// <summary>
		/// Same steps as add_OnClick, but the new sink carries only the message window click
		/// delegate.
		/// </summary>
		public void add_OnMsgWndClick(IMenuItemEvents_OnMsgWndClickEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try {
				if (m_ConnectionPoint == null) 
					Init();
				IMenuItemEvents_SinkHelper helper = new IMenuItemEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_OnMsgWndClickDelegate = (IMenuItemEvents_OnMsgWndClickEventHandler)System.Delegate.Combine(helper.m_OnMsgWndClickDelegate, handler);
				m_aEventSinkHelpers.Add(helper);
			} finally {
				System.Threading.Monitor.Exit(this);
			}
			return ;
		}

		/// <summary>
		/// Mirrors remove_OnClick, matching on the message window click delegate instead; sinks
		/// created for OnClick are never removed here.
		/// </summary>
		public void remove_OnMsgWndClick(IMenuItemEvents_OnMsgWndClickEventHandler handler)
		{
			System.Threading.Monitor.Enter(this);
			try {
				if (m_aEventSinkHelpers != null) {
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					if (index < count) {
						do {
							IMenuItemEvents_SinkHelper helper = (IMenuItemEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (helper.m_OnMsgWndClickDelegate != null && helper.m_OnMsgWndClickDelegate.Equals(handler)) {
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								// For example, with two sinks in the list count is 2, so after
								// removing one the connection point is kept for the remaining
								// sink.
								if (count <= 1) {
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						} while (index < count);
					}
				}
			} finally {
				System.Threading.Monitor.Exit(this);
			}
			return ;
		}

		/// <summary>
		/// The cast throws if the object does not implement IConnectionPointContainer, so a bad
		/// source fails at construction, not at the first add.
		/// </summary>
		public IMenuItemEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
			return ;
		}

		/// <summary>
		/// Runs the class's Finalize directly and then suppresses finalization, so that cleanup
		/// does not run a second time from the garbage collector.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
			return ;
		}

		/// <summary>
		/// Called only with the lock held and only while the connection point is null.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint point = null;
			// This interface ID selects which event interface's connection point the container
			// returns.
			Guid iid = new Guid(new byte[] { 87, 241, 186, 34, 76, 38, 75, 70, 157, 88, 200, 59, 55, 129, 221, 77 });
			m_ConnectionPointContainer.FindConnectionPoint(ref iid, out point);
			m_ConnectionPoint = point;
			// A fresh list is created each time, which is why the list and the connection point
			// are always set or cleared together.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
			return ;
		}

		/// <summary>
		/// Set once in the constructor and kept for the provider's lifetime, so the connection
		/// point can be looked up again after the last handler is removed.
		/// </summary>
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
		public void OnToolbarButtonClicked(int toolbarId, int buttonId)
		{
			// As in the other sink, each method forwards its arguments unchanged and silently
			// drops the event when its delegate is null.
			if (m_OnToolbarButtonClickedDelegate != null)
				m_OnToolbarButtonClickedDelegate.Invoke(toolbarId, buttonId);
			return ;
		}

		/// <summary />
		public void OnMenuItemClicked(int menuIndex, int menuItemId)
		{
			if (m_OnMenuItemClickedDelegate != null)
				m_OnMenuItemClickedDelegate.Invoke(menuIndex, menuItemId);
			return ;
		}

		/// <summary />
		public void OnFolderSelectionChanged(int folderId)
		{
			if (m_OnFolderSelectionChangedDelegate != null)
				m_OnFolderSelectionChangedDelegate.Invoke(folderId);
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
		public void OnCurrentMessageChanged(int msgId)
		{
			if (m_OnCurrentMessageChangedDelegate != null)
				m_OnCurrentMessageChangedDelegate.Invoke(msgId);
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
		public void OnNewMessageInOutbox(int msgId)
		{
			if (m_OnNewMessageInOutboxDelegate != null)
				m_OnNewMessageInOutboxDelegate.Invoke(msgId);
			return ;
		}

		/// <summary />
		public void OnToolbarButtonMsgWndClicked(int toolbarId, int buttonId, int msgWndId)
		{
			if (m_OnToolbarButtonMsgWndClickedDelegate != null)
				m_OnToolbarButtonMsgWndClickedDelegate.Invoke(toolbarId, buttonId, msgWndId);
			return ;
		}

		/// <summary />
		public void OnSendButtonMsgWndClicked(int msgWndId)
		{
			if (m_OnSendButtonMsgWndClickedDelegate != null)
				m_OnSendButtonMsgWndClickedDelegate.Invoke(msgWndId);
			return ;
		}

		/// <summary />
		public void OnNewMsgWnd(int msgWndId)
		{
			if (m_OnNewMsgWndDelegate != null)
				m_OnNewMsgWndDelegate.Invoke(msgWndId);
			return ;
		}

		/// <summary />
		public void OnMsgWndClosed(int msgWndId, int isMainWindow)
		{
			if (m_OnMsgWndClosedDelegate != null)
				m_OnMsgWndClosedDelegate.Invoke(msgWndId, isMainWindow);
			return ;
		}

		/// <summary />
		public void OnDatabaseChange(tagDATABASE_TRANSACTION dt, int folderId, int objId, int newParentId)
		{
			// The transaction value and the three ids are passed through as received, with no
			// checks.
			if (m_OnDatabaseChangeDelegate != null)
				m_OnDatabaseChangeDelegate.Invoke(dt, folderId, objId, newParentId);
			return ;
		}

		/// <summary />
		public void OnMsgWndMenuItemClicked(int menuIndex, int menuItemId, int msgWndId)
		{
			if (m_OnMsgWndMenuItemClickedDelegate != null)
				m_OnMsgWndMenuItemClickedDelegate.Invoke(menuIndex, menuItemId, msgWndId);
			return ;
		}

		/// <summary>
		/// Only the cookie and one delegate field are meant to be set after construction; the other
		/// fields stay null, so their events are ignored by this sink.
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
