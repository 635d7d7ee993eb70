/*
 * Connects .NET handlers to a COM connection point for the IWLMailApiEvents events interface and
 * forwards COM callbacks to delegates. Each add_ method locks the provider, calls Init on first
 * use to find the connection point, creates a sink helper, and calls Advise. It then stores the
 * returned cookie and the one delegate in that helper and appends the helper to a list shared by
 * all event kinds. Each remove_ method finds the first helper whose matching delegate equals the
 * handler, drops it from the list and unadvises its cookie. If that helper was the only entry, it
 * releases the connection point and nulls both fields, so a later add starts over through Init.
 * IMsgWndEvents_SinkHelper is a sink whose callbacks invoke whichever delegate has been stored in
 * it.
 */
using System; 
using System.Runtime.InteropServices; 
using System.Runtime.InteropServices.ComTypes; 
using System.Threading;
 
namespace EvtaTor
{ 
	#pragma warning disable 108
	internal sealed partial class IWLMailApiEvents_EventProvider : IWLMailApiEvents_Event, IDisposable 
	{ 
		/// <summary>
		/// Registers one handler; a new sink helper and a new COM subscription are created per
		/// call, so adding the same handler twice yields two helpers with two cookies.
		/// </summary>
		public void add_OnToolbarButtonClicked(IWLMailApiEvents_OnToolbarButtonClickedEventHandler handler) 
		{ 
			// Locks on the provider instance itself, so every add_ and remove_ accessor of every
			// event is serialized against the others and against Init.
			Monitor.Enter(this);
			try
			{
				// Null both before the first add and after a remove emptied the list, so the
				// connection point is found again lazily here.
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				// The helper carries just the one delegate assigned below, so helpers for
				// different events never share a handler field.
				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				// Advise hands the sink to the COM source and returns a cookie; if it throws, no
				// helper is added to the list and the finally block still releases the lock.
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				// The cookie is the only way to end this subscription later through Unadvise.
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnToolbarButtonClickedDelegate = handler;
				// Appended after Advise succeeds, so every listed helper holds a live cookie.
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Unsubscribes the first matching registration only; a handler added twice must be removed
		/// twice.
		/// </summary>
		public void remove_OnToolbarButtonClicked(IWLMailApiEvents_OnToolbarButtonClickedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				// Null when nothing was ever added or the last helper was already removed, so
				// removing an unknown handler is a silent no-op.
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				// Taken once before the loop; safe because the loop stops at the first removal and
				// never reads past the shrunk list.
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					// The list holds helpers for all events, so the null check skips helpers
					// registered for other events; Delegate.Equals matches on the same target and
					// method, not on reference identity.
					if ((sinkHelper.m_OnToolbarButtonClickedDelegate != null) && ((sinkHelper.m_OnToolbarButtonClickedDelegate.Equals(handler)) == true))
					{
						// Removed from the list before Unadvise is called on its cookie.
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						// count is the size before RemoveAt, so 1 means the list is now empty;
						// with two helpers (say one for this event and one for menu clicks) count
						// is 2 and the connection point is kept.
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							// Releases the runtime callable wrapper so the COM connection point is
							// not held, then nulls both fields to return to the uninitialized
							// state that add_ checks for.
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						// Stops after one match, which also keeps index and count from going stale
						// after RemoveAt.
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Same registration steps as the toolbar accessor, storing the handler in the helper's
		/// menu item field.
		/// </summary>
		public void add_OnMenuItemClicked(IWLMailApiEvents_OnMenuItemClickedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnMenuItemClickedDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Matches only helpers whose menu item delegate is set; other steps mirror the toolbar
		/// removal.
		/// </summary>
		public void remove_OnMenuItemClicked(IWLMailApiEvents_OnMenuItemClickedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnMenuItemClickedDelegate != null) && ((sinkHelper.m_OnMenuItemClickedDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers a folder selection handler with its own helper and cookie under the provider
		/// lock.
		/// </summary>
		public void add_OnFolderSelectionChanged(IWLMailApiEvents_OnFolderSelectionChangedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnFolderSelectionChangedDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Removes the first helper whose folder selection delegate equals the handler, releasing
		/// the connection point when it was the last helper.
		/// </summary>
		public void remove_OnFolderSelectionChanged(IWLMailApiEvents_OnFolderSelectionChangedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnFolderSelectionChangedDelegate != null) && ((sinkHelper.m_OnFolderSelectionChangedDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers a message selection handler; Init runs first if no connection point is held.
		/// </summary>
		public void add_OnMessageSelectionChanged(IWLMailApiEvents_OnMessageSelectionChangedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnMessageSelectionChangedDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Scans for the message selection delegate only; helpers set up for other events are
		/// skipped by the null check.
		/// </summary>
		public void remove_OnMessageSelectionChanged(IWLMailApiEvents_OnMessageSelectionChangedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnMessageSelectionChangedDelegate != null) && ((sinkHelper.m_OnMessageSelectionChangedDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers a current message handler with a fresh helper and cookie.
		/// </summary>
		public void add_OnCurrentMessageChanged(IWLMailApiEvents_OnCurrentMessageChangedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnCurrentMessageChangedDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Removes one current message registration; the shared list and connection point are
		/// dropped only when this was the sole helper.
		/// </summary>
		public void remove_OnCurrentMessageChanged(IWLMailApiEvents_OnCurrentMessageChangedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnCurrentMessageChangedDelegate != null) && ((sinkHelper.m_OnCurrentMessageChangedDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers a download started handler the same way as every other add_ accessor.
		/// </summary>
		public void add_OnMessageDownloadStarted(IWLMailApiEvents_OnMessageDownloadStartedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnMessageDownloadStartedDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Unadvises the first helper whose download started delegate equals the handler.
		/// </summary>
		public void remove_OnMessageDownloadStarted(IWLMailApiEvents_OnMessageDownloadStartedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnMessageDownloadStartedDelegate != null) && ((sinkHelper.m_OnMessageDownloadStartedDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers a download finished handler with its own helper and cookie.
		/// </summary>
		public void add_OnMessageDownloadFinished(IWLMailApiEvents_OnMessageDownloadFinishedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnMessageDownloadFinishedDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Removes one download finished registration; count is read before RemoveAt, as in the
		/// other removals.
		/// </summary>
		public void remove_OnMessageDownloadFinished(IWLMailApiEvents_OnMessageDownloadFinishedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnMessageDownloadFinishedDelegate != null) && ((sinkHelper.m_OnMessageDownloadFinishedDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers an outbox handler; the helper is added to the list only after Advise succeeds.
		/// </summary>
		public void add_OnNewMessageInOutbox(IWLMailApiEvents_OnNewMessageInOutboxEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnNewMessageInOutboxDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Removes the first helper whose outbox delegate equals the handler.
		/// </summary>
		public void remove_OnNewMessageInOutbox(IWLMailApiEvents_OnNewMessageInOutboxEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnNewMessageInOutboxDelegate != null) && ((sinkHelper.m_OnNewMessageInOutboxDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers a message window toolbar handler in the helper's matching field.
		/// </summary>
		public void add_OnToolbarButtonMsgWndClicked(IWLMailApiEvents_OnToolbarButtonMsgWndClickedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnToolbarButtonMsgWndClickedDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Removes one message window toolbar registration under the provider lock.
		/// </summary>
		public void remove_OnToolbarButtonMsgWndClicked(IWLMailApiEvents_OnToolbarButtonMsgWndClickedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnToolbarButtonMsgWndClickedDelegate != null) && ((sinkHelper.m_OnToolbarButtonMsgWndClickedDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers a send button handler with a fresh helper and cookie.
		/// </summary>
		public void add_OnSendButtonMsgWndClicked(IWLMailApiEvents_OnSendButtonMsgWndClickedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnSendButtonMsgWndClickedDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Unadvises the first helper whose send button delegate matches.
		/// </summary>
		public void remove_OnSendButtonMsgWndClicked(IWLMailApiEvents_OnSendButtonMsgWndClickedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnSendButtonMsgWndClickedDelegate != null) && ((sinkHelper.m_OnSendButtonMsgWndClickedDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers a new message window handler; the first add after a full removal re-runs Init.
		/// </summary>
		public void add_OnNewMsgWnd(IWLMailApiEvents_OnNewMsgWndEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnNewMsgWndDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Removes one new message window registration, releasing the connection point when the
		/// list had one entry.
		/// </summary>
		public void remove_OnNewMsgWnd(IWLMailApiEvents_OnNewMsgWndEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnNewMsgWndDelegate != null) && ((sinkHelper.m_OnNewMsgWndDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers a message window closed handler with its own subscription.
		/// </summary>
		public void add_OnMsgWndClosed(IWLMailApiEvents_OnMsgWndClosedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnMsgWndClosedDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Removes the first helper whose closed delegate equals the handler.
		/// </summary>
		public void remove_OnMsgWndClosed(IWLMailApiEvents_OnMsgWndClosedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnMsgWndClosedDelegate != null) && ((sinkHelper.m_OnMsgWndClosedDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers a database change handler under the provider lock.
		/// </summary>
		public void add_OnDatabaseChange(IWLMailApiEvents_OnDatabaseChangeEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnDatabaseChangeDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Removes one database change registration; unmatched handlers leave everything unchanged.
		/// </summary>
		public void remove_OnDatabaseChange(IWLMailApiEvents_OnDatabaseChangeEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnDatabaseChangeDelegate != null) && ((sinkHelper.m_OnDatabaseChangeDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Registers a message window menu item handler in the helper's matching field.
		/// </summary>
		public void add_OnMsgWndMenuItemClicked(IWLMailApiEvents_OnMsgWndMenuItemClickedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

				IWLMailApiEvents_SinkHelper sinkHelper = new IWLMailApiEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OnMsgWndMenuItemClickedDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Removes the first helper whose message window menu item delegate equals the handler, the
		/// last such accessor before Init.
		/// </summary>
		public void remove_OnMsgWndMenuItemClicked(IWLMailApiEvents_OnMsgWndMenuItemClickedEventHandler handler) 
		{ 
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null) 
					return;

				int index = 0;
				int count = m_aEventSinkHelpers.Count;
				while (index < count)
				{
					IWLMailApiEvents_SinkHelper sinkHelper = (IWLMailApiEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((sinkHelper.m_OnMsgWndMenuItemClickedDelegate != null) && ((sinkHelper.m_OnMsgWndMenuItemClickedDelegate.Equals(handler)) == true))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1) // if removing the last one in m_aEventSinkHelpers
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
					index++;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		} 
 
		/// <summary>
		/// Called only from add_ accessors while the lock is held and m_ConnectionPoint is null; it
		/// asks the container for the connection point of the events interface and starts a fresh
		/// helper list.
		/// </summary>
		private void Init() 
		{ 
			IConnectionPoint connectionPoint = null;

			// The interface IID is built from its numeric parts; FindConnectionPoint looks up the
			// outgoing interface by this exact value.
			Guid IID_IWLMailApiEvents = new Guid(0x22BAF139, 0x264C, 0x464B, 0x9D, 0x58, 0xC8, 0x3B, 0x37, 0x81, 0xDD, 0x4D); 
			// The ComTypes signature returns void, so a failing HRESULT surfaces as an exception;
			// then the list below is not created and both fields keep their previous null values.
			m_ConnectionPointContainer.FindConnectionPoint(ref IID_IWLMailApiEvents, out connectionPoint);
			m_ConnectionPoint = connectionPoint;

			// A new list each time, because the last remove_ set the field to null together with
			// the connection point.
			m_aEventSinkHelpers = new System.Collections.ArrayList(); 
		} 
 
		/// <summary>
		/// Only stores the container; no COM connection is made until the first handler is added.
		/// The cast throws InvalidCastException if the object does not expose
		/// IConnectionPointContainer.
		/// </summary>
		public IWLMailApiEvents_EventProvider(Object connectionPointContainer) 
		{ 
			m_ConnectionPointContainer = (IConnectionPointContainer) connectionPointContainer; 
		} 
 
		/// <summary>
		/// Runs the class's Finalize cleanup directly, then tells the garbage collector not to
		/// finalize this object so the cleanup is not repeated.
		/// </summary>
		public void Dispose() 
		{ 
			Finalize(); 
			System.GC.SuppressFinalize(this); 
		} 
 
		/// <summary>
		/// Source object that Init queries for the connection point; set once in the constructor.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer; 
		/// <summary>
		/// Holds every live sink helper across all event kinds; null whenever m_ConnectionPoint is
		/// null.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers; 
		/// <summary>
		/// Connection point obtained by Init and released when the last helper is removed.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint; 
 	} 
 
	/// <summary>
	/// ClassInterfaceType.None keeps a class interface from being generated, so COM sees this sink
	/// only through the events interface it implements; FHidden marks the type hidden from type
	/// browsers.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class IMsgWndEvents_SinkHelper : IMsgWndEvents 
	{ 
		/// <summary>
		/// Public so the code that subscribes the sink can assign the handler after creating the
		/// helper; null means this callback is ignored.
		/// </summary>
		public IMsgWndEvents_OnToolbarButtonClickedEventHandler m_OnToolbarButtonClickedDelegate = null;
		public IMsgWndEvents_OnMenuItemClickedEventHandler m_OnMenuItemClickedDelegate = null;
		public IMsgWndEvents_OnCloseEventHandler m_OnCloseDelegate = null;
		/// <summary>
		/// Holds the Advise cookie for this sink so the subscription can later be ended with
		/// Unadvise; 0 until assigned.
		/// </summary>
		public int m_dwCookie = 0; 
 
		/// <summary>
		/// Internal, so only code in this assembly can create sinks.
		/// </summary>
		internal IMsgWndEvents_SinkHelper() 
		{ 
		} 
 
		/// <summary>
		/// Passes both COM arguments through unchanged to the toolbar handler.
		/// </summary>
		public void OnToolbarButtonClicked(int pHwndMain, int ulButtonID) 
		{ 
			if(m_OnToolbarButtonClickedDelegate != null) 
			{ 
				m_OnToolbarButtonClickedDelegate(pHwndMain, ulButtonID); 
				return; 
			} 
		} 
 
		/// <summary>
		/// Passes the window value and menu ID through to the menu handler when one is set.
		/// </summary>
		public void OnMenuItemClicked(int pHwndMain, int ulMenuID) 
		{ 
			if(m_OnMenuItemClickedDelegate != null) 
			{ 
				m_OnMenuItemClickedDelegate(pHwndMain, ulMenuID); 
				return; 
			} 
		} 
 
		/// <summary>
		/// Passes the window value through to the close handler when one is set.
		/// </summary>
		public void OnClose(int pHwndMain) 
		{ 
			if(m_OnCloseDelegate != null) 
			{ 
				m_OnCloseDelegate(pHwndMain); 
				return; 
			} 
		}

	} 
	#pragma warning restore 108
}
