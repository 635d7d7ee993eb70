/*
 * Bridges COM connection-point events to .NET events for six folder and message notifications.
 * Each handler added to an event gets its own sink helper object, which is advised on a connection
 * point and kept in a list together with its cookie. The connection point is fetched lazily by
 * Init from the container given to the constructor on the first add. Removing a handler unadvises
 * its helper, and removing the last one releases the connection point so that a later add fetches
 * it again. Dispose unadvises every remaining helper, and every add, remove and Dispose body locks
 * on the instance itself.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	internal sealed class IOEFolderManagerEvents_EventProvider: IOEFolderManagerEvents_Event,
						System.IDisposable
	{
		/// <summary>
		/// Set before the lock is taken, so a later Dispose call, including the one from the
		/// finalizer, skips the teardown.
		/// </summary>
		private bool disposed;
		/// <summary>
		/// Holds one helper per successful add, in add order; it is null before the first add and
		/// again after the last helper is removed.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null until the first add and again after the last remove, so the add accessors use it as
		/// the signal to call Init.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		public IOEFolderManagerEvents_EventProvider(System.Object container)
		{
			// The cast throws InvalidCastException when the object does not implement
			// IConnectionPointContainer, so a wrong container fails at construction rather than at
			// the first subscription.
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

		~IOEFolderManagerEvents_EventProvider()
		{
			Dispose();
		}
	
		public void Dispose()
        {
            if(!disposed)
            {
				disposed = true;				
				// Taken after the flag is set, so add and remove calls wait rather than run
				// against the helper list mid-teardown.
				System.Threading.Monitor.Enter(this);
				try
				{
					if(m_ConnectionPoint!=null)
					{
						// Whenever the connection point is non-null the list is too, because Init
						// sets both and the remove path nulls both together.
						int c = m_aEventSinkHelpers.Count;
						int i=0;
						if (0<c)
						{
							do
							{
								IOEFolderManagerEvents_SinkHelper helper = (IOEFolderManagerEvents_SinkHelper)m_aEventSinkHelpers[i];
								// Each cookie is the one Advise returned for that helper; the list
								// itself is left as it is.
								m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								i=i+1;
							}while(i<c);
						}
						// Released only after every helper has been unadvised from it.
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
					}
				}
				catch(System.Exception)
				{
					// Any exception from Unadvise or ReleaseComObject ends Dispose here; the
					// finally block still releases the lock, and GC.SuppressFinalize below is not
					// reached on this path.
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
            }
            
			System.GC.SuppressFinalize(this);
		}

		private void Init()
		{
           System.Runtime.InteropServices.ComTypes.IConnectionPoint point1 = null;
           // The Guid(byte[]) constructor needs exactly 16 bytes; the resulting value is the
           // interface ID requested from the container.
           byte[] b = {145,240,186,18,76,38,75,70,157,88,200,59,55,129,221,75};
           System.Guid IID_IOEFolderManagerEvents = new System.Guid(b);
          
           // Through the ComTypes signature a failing HRESULT surfaces as an exception, leaving
           // the connection point null and the list not created.
           m_ConnectionPointContainer.FindConnectionPoint(ref IID_IOEFolderManagerEvents, out point1);
           m_ConnectionPoint = point1;
		   // A fresh list is made on every Init, since the remove path drops the old one when it
		   // releases the point.
		   m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		// Event OnFolderCreated 
		public event IOEFolderManagerEvents_OnFolderCreatedEventHandler OnFolderCreated
		{		
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						// Only the first add after construction, or after the last removal,
						// fetches the connection point.
						Init();
					}

					// Each add creates its own helper, so adding the same delegate twice advises
					// two helpers with two cookies.
					IOEFolderManagerEvents_SinkHelper helper = new IOEFolderManagerEvents_SinkHelper();
					int cookie = 0;
					// If Advise throws, nothing is stored and the helper is not added to the list.
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					// Only this event's delegate field is set, so the remove accessors of the
					// other events, which test their own field for null, pass over this helper.
					helper.m_OnFolderCreatedDelegate = value;
					m_aEventSinkHelpers.Add(helper);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}

			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// The list is null before any add or after the last removal; the count is then
					// zero and nothing happens.
					int localCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					int i=0;
					if (0>=localCount)
						return;

					do
					{
						IOEFolderManagerEvents_SinkHelper helper = (IOEFolderManagerEvents_SinkHelper)m_aEventSinkHelpers[i];
						// Delegate Equals compares target and method, and only the first match is
						// removed: after two adds of one handler, one remove leaves one helper
						// advised.
						if((helper.m_OnFolderCreatedDelegate != null) && 
							(helper.m_OnFolderCreatedDelegate.Equals(value)))
						{
							// Removed from the list before Unadvise, so an exception from Unadvise
							// still leaves the helper out of the list.
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// localCount is the count before removal: with 3 helpers, 2 remain and
							// the point is kept; with 1, none remain and the point is released.
							if (localCount>1)
								break;

							System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							// Clearing both fields makes the next add of any event call Init
							// again.
							m_aEventSinkHelpers = null;
							break;
						}
						// Helpers belonging to other events, or to other delegates of this event,
						// are skipped.
						i=i+1;
					}while(i<localCount);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// Event OnFolderDeleted 
		public event IOEFolderManagerEvents_OnFolderDeletedEventHandler OnFolderDeleted
		{		
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}

					IOEFolderManagerEvents_SinkHelper helper = new IOEFolderManagerEvents_SinkHelper();
					int cookie = 0;
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					// Same add sequence as OnFolderCreated, but only the folder-deleted delegate
					// field is filled in.
					helper.m_OnFolderDeletedDelegate = value;
					m_aEventSinkHelpers.Add(helper);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}

			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					int localCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					int i=0;
					if (0>=localCount)
						return;

					do
					{
						IOEFolderManagerEvents_SinkHelper helper = (IOEFolderManagerEvents_SinkHelper)m_aEventSinkHelpers[i];
						// Matches only helpers created by this event's add accessor, because the
						// others leave this field unset.
						if((helper.m_OnFolderDeletedDelegate != null) && 
							(helper.m_OnFolderDeletedDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (localCount>1)
								break;

							System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
							break;
						}
						i=i+1;
					}while(i<localCount);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// Event OnFolderMoved 
		public event IOEFolderManagerEvents_OnFolderMovedEventHandler OnFolderMoved
		{		
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}

					IOEFolderManagerEvents_SinkHelper helper = new IOEFolderManagerEvents_SinkHelper();
					int cookie = 0;
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					// Same add sequence as the other events; the helper carries only the
					// folder-moved delegate.
					helper.m_OnFolderMovedDelegate = value;
					m_aEventSinkHelpers.Add(helper);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}

			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					int localCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					int i=0;
					if (0>=localCount)
						return;

					do
					{
						IOEFolderManagerEvents_SinkHelper helper = (IOEFolderManagerEvents_SinkHelper)m_aEventSinkHelpers[i];
						if((helper.m_OnFolderMovedDelegate != null) && 
							(helper.m_OnFolderMovedDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// The count before removal decides whether other helpers, from any of
							// the six events, still need the shared connection point.
							if (localCount>1)
								break;

							System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
							break;
						}
						i=i+1;
					}while(i<localCount);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// Event OnFolderRenamed 
		public event IOEFolderManagerEvents_OnFolderRenamedEventHandler OnFolderRenamed
		{		
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}

					IOEFolderManagerEvents_SinkHelper helper = new IOEFolderManagerEvents_SinkHelper();
					int cookie = 0;
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					// Only the folder-renamed delegate is stored, pairing this helper's cookie
					// with this one handler.
					helper.m_OnFolderRenamedDelegate = value;
					m_aEventSinkHelpers.Add(helper);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}

			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					int localCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					int i=0;
					if (0>=localCount)
						return;

					do
					{
						IOEFolderManagerEvents_SinkHelper helper = (IOEFolderManagerEvents_SinkHelper)m_aEventSinkHelpers[i];
						if((helper.m_OnFolderRenamedDelegate != null) && 
							(helper.m_OnFolderRenamedDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// Breaking here leaves the connection point and list in place for the
							// remaining helpers.
							if (localCount>1)
								break;

							System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
							break;
						}
						i=i+1;
					}while(i<localCount);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// Event OnFolderUnreadChanged 
		public event IOEFolderManagerEvents_OnFolderUnreadChangedEventHandler OnFolderUnreadChanged
		{		
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}

					IOEFolderManagerEvents_SinkHelper helper = new IOEFolderManagerEvents_SinkHelper();
					int cookie = 0;
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					// Only the unread-changed delegate is stored on the new helper.
					helper.m_OnFolderUnreadChangedDelegate = value;
					m_aEventSinkHelpers.Add(helper);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}

			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					int localCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					int i=0;
					if (0>=localCount)
						return;

					do
					{
						IOEFolderManagerEvents_SinkHelper helper = (IOEFolderManagerEvents_SinkHelper)m_aEventSinkHelpers[i];
						// The first helper holding an equal unread-changed delegate is removed,
						// and the search stops there.
						if((helper.m_OnFolderUnreadChangedDelegate != null) && 
							(helper.m_OnFolderUnreadChangedDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (localCount>1)
								break;

							System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
							break;
						}
						i=i+1;
					}while(i<localCount);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// Event OnNewMessage 
		public event IOEFolderManagerEvents_OnNewMessageEventHandler OnNewMessage
		{		
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}

					IOEFolderManagerEvents_SinkHelper helper = new IOEFolderManagerEvents_SinkHelper();
					int cookie = 0;
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					// Only the new-message delegate is stored on the new helper.
					helper.m_OnNewMessageDelegate = value;
					m_aEventSinkHelpers.Add(helper);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}

			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					int localCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
					int i=0;
					if (0>=localCount)
						return;

					do
					{
						IOEFolderManagerEvents_SinkHelper helper = (IOEFolderManagerEvents_SinkHelper)m_aEventSinkHelpers[i];
						if((helper.m_OnNewMessageDelegate != null) && 
							(helper.m_OnNewMessageDelegate.Equals(value)))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							if (localCount>1)
								break;

							// The last helper has gone, so the shared connection point is released
							// and the next add fetches it again.
							System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
							break;
						}
						i=i+1;
					}while(i<localCount);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

	}
}
