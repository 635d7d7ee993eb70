using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// Bridges the folder's COM connection point to .NET events. Every handler added gets its own
	/// sink helper and its own Advise cookie, so one handler can be unadvised without touching the
	/// others.
	/// </summary>
	internal sealed class IOEFolderEvents_EventProvider: IOEFolderEvents_Event,
						System.IDisposable
	{
		private bool disposed;
		private System.Collections.ArrayList m_aEventSinkHelpers;
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		public IOEFolderEvents_EventProvider(System.Object container)
		{
			// Only the container is kept here; the connection point is looked up on the first add.
			// The cast throws if the object does not implement IConnectionPointContainer.
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

		/// <summary>
		/// Runs Dispose so that advisories still open when the provider is collected get unadvised.
		/// </summary>
		~IOEFolderEvents_EventProvider()
		{
			Dispose();
		}
	
		public void Dispose()
        {
            if(!disposed)
            {
				// The flag is set before any work, so a second call, including the one from the
				// finalizer, does no teardown.
				disposed = true;				
				System.Threading.Monitor.Enter(this);
				try
				{
					if(m_ConnectionPoint!=null)
					{
						int c = m_aEventSinkHelpers.Count;
						int i=0;
						if (0<c)
						{
							do
							{
								IOEFolderEvents_SinkHelper helper = (IOEFolderEvents_SinkHelper)m_aEventSinkHelpers[i];
								// Every cookie is unadvised before the connection point is
								// released, so the source drops its references to the helpers.
								m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								i=i+1;
							}while(i<c);
						}
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
					}
				}
				catch(System.Exception)
				{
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
           byte[] b = {162,240,186,18,76,38,75,70,157,88,200,59,55,129,221,75};
           System.Guid IID_IOEFolderEvents = new System.Guid(b);
          
           m_ConnectionPointContainer.FindConnectionPoint(ref IID_IOEFolderEvents, out point1);
           m_ConnectionPoint = point1;
		   // Init runs again after the last handler is removed, and then starts with a new empty
		   // list.
		   m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		// Event OnDeletion 
		public event IOEFolderEvents_OnDeletionEventHandler OnDeletion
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

					IOEFolderEvents_SinkHelper helper = new IOEFolderEvents_SinkHelper();
					int cookie = 0;
					// Advise runs before the helper is stored, so a failing Advise leaves no entry
					// that Dispose or remove would try to unadvise.
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					// Adding the same handler twice makes two helpers with two cookies, and each
					// remove takes out only one of them.
					helper.m_OnDeletionDelegate = value;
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
					// With no helpers, removing does nothing. A handler that was never added also
					// leaves the list untouched.
					if (0>=localCount)
						return;

					do
					{
						IOEFolderEvents_SinkHelper helper = (IOEFolderEvents_SinkHelper)m_aEventSinkHelpers[i];
						if((helper.m_OnDeletionDelegate != null) && 
							(helper.m_OnDeletionDelegate.Equals(value)))
						{
							// The entry leaves the list before Unadvise, so if Unadvise throws,
							// Dispose will not try that cookie again.
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(helper.m_dwCookie);
							// localCount is the count before removal and covers the helpers of all
							// four events. With 3 helpers, removing one leaves 2 and keeps the
							// connection. With 1, the connection point is released and the next
							// add calls Init.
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

		// Event OnMessageDeleted 
		public event IOEFolderEvents_OnMessageDeletedEventHandler OnMessageDeleted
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

					IOEFolderEvents_SinkHelper helper = new IOEFolderEvents_SinkHelper();
					int cookie = 0;
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					helper.m_OnMessageDeletedDelegate = value;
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
						IOEFolderEvents_SinkHelper helper = (IOEFolderEvents_SinkHelper)m_aEventSinkHelpers[i];
						if((helper.m_OnMessageDeletedDelegate != null) && 
							(helper.m_OnMessageDeletedDelegate.Equals(value)))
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

		// Event OnMessageUnreadChange 
		public event IOEFolderEvents_OnMessageUnreadChangeEventHandler OnMessageUnreadChange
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

					IOEFolderEvents_SinkHelper helper = new IOEFolderEvents_SinkHelper();
					int cookie = 0;
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
					helper.m_OnMessageUnreadChangeDelegate = value;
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
						IOEFolderEvents_SinkHelper helper = (IOEFolderEvents_SinkHelper)m_aEventSinkHelpers[i];
						if((helper.m_OnMessageUnreadChangeDelegate != null) && 
							(helper.m_OnMessageUnreadChangeDelegate.Equals(value)))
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
		public event IOEFolderEvents_OnNewMessageEventHandler OnNewMessage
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

					IOEFolderEvents_SinkHelper helper = new IOEFolderEvents_SinkHelper();
					int cookie = 0;
					m_ConnectionPoint.Advise(helper, out cookie);
					helper.m_dwCookie = cookie;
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
						IOEFolderEvents_SinkHelper helper = (IOEFolderEvents_SinkHelper)m_aEventSinkHelpers[i];
						if((helper.m_OnNewMessageDelegate != null) && 
							(helper.m_OnNewMessageDelegate.Equals(value)))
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

	}
}
