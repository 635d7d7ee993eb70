/*
 * Bridges COM connection-point events from a button object and a menu-item object to .NET events.
 * Each provider waits for the first handler to be added, then looks up the connection point on the
 * container it was given. It advises one sink helper per handler and keeps those helpers, with
 * their cookies, in a shared list. Removing a handler unadvises its sink, and removing the last
 * one releases the connection point so that a later add starts over. Dispose unadvises whatever
 * sinks remain, and every add, remove and dispose locks on the provider instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ObroVik.OE {
	sealed class IOEButtonEvents_EventProvider : IOEButtonEvents_Event, IDisposable
	{
		/// <summary>
		/// Set before unhooking, so a repeated call, including the one from the finalizer, skips
		/// the work.
		/// </summary>
		bool disposed;
		/// <summary>
		/// Holds one sink helper per added handler, each carrying the cookie from Advise. It is
		/// null until the first add and null again after the last remove.
		/// </summary>
		System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means not listening: add calls Init when it is null, and the last remove releases
		/// and clears it.
		/// </summary>
		IConnectionPoint m_ConnectionPoint;
		IConnectionPointContainer m_ConnectionPointContainer;

		public IOEButtonEvents_EventProvider(Object container)
		{
			// The cast fails at construction if container does not expose connection points.
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		/// <summary>
		/// Runs the same unhooking as Dispose when the provider is collected without being
		/// disposed.
		/// </summary>
		~IOEButtonEvents_EventProvider()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (!disposed)
			{
				disposed = true;
				System.Threading.Monitor.Enter(this);
				try
				{
		
					//unhook remaining clients
					if (m_ConnectionPoint != null) 
					{
						// Each stored cookie goes back to Unadvise so the source stops calling
						// that sink.
						int count = m_aEventSinkHelpers.Count;
						for (int index = 0; index < count; index++)
						{
							IOEButtonEvents_SinkHelper effect = (IOEButtonEvents_SinkHelper)m_aEventSinkHelpers[index];
							m_ConnectionPoint.Unadvise(effect.m_dwCookie);
						}
						// Releases the wrapper's reference only after every sink has been
						// unadvised.
						Marshal.ReleaseComObject(m_ConnectionPoint);
					}
				}
				catch (Exception)
				{
					// An exception while unhooking ends Dispose here, before GC.SuppressFinalize,
					// while the finally still exits the monitor.
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
		
			}
			GC.SuppressFinalize(this);
		}

		private void Init()
		{
			//find the connection point in the container object
			IConnectionPoint cp = null;
			// These bytes form the interface id of the event source passed to FindConnectionPoint;
			// the menu-item provider uses a different array.
			Byte[] iidstr= new Byte[] {0x56, 0xF1, 0xBA, 0x12, 0x4C, 0x26, 0x4B, 0x46, 0x9D, 0x58, 0xC8, 0x3B, 0x37, 0x81, 0xDD, 0x4C};
			Guid IID_IOEButtonEvents = new Guid(iidstr);
			// The interop declaration turns a failing HRESULT into an exception, which leaves
			// m_ConnectionPoint and the list unset.
			m_ConnectionPointContainer.FindConnectionPoint(ref IID_IOEButtonEvents, out cp);
			m_ConnectionPoint = cp;
			// The list is created only here, so it exists exactly while a connection point is
			// held.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		public event IOEButtonEvents_OnClickEventHandler OnClick 
		{ 
			add 
			{ 
				// Locking on the instance serializes adds, removes and Dispose on the same
				// provider.
				System.Threading.Monitor.Enter(this); 
				try {
					if ( m_ConnectionPoint == null) 
					{
						//start listening...
						Init();
					}
			
					//hook this client sink to the container
					IOEButtonEvents_SinkHelper eventSinkHelper = new IOEButtonEvents_SinkHelper();
					int cookie;
					// Each handler gets its own sink and its own Advise, so adding the same
					// delegate twice makes two subscriptions that need two removes.
					m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.m_dwCookie = cookie;
					eventSinkHelper.m_OnClickDelegate = value;
					m_aEventSinkHelpers.Add(eventSinkHelper);
				} finally {
					System.Threading.Monitor.Exit(this);
				}
			} 
			remove 
			{ 
				System.Threading.Monitor.Enter(this); 
				
				try 
				{
					//look for the server event sink in the list
					int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 >= count) return;
					do 
					{
						IOEButtonEvents_SinkHelper eventSinkHelper = (IOEButtonEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Sinks created for OnMsgWndClick leave this delegate null and are
						// skipped. Equals matches delegates with the same target and method.
						if (eventSinkHelper.m_OnClickDelegate != null && eventSinkHelper.m_OnClickDelegate.Equals(value)) 
						{
							//remove it
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							// count was taken before RemoveAt. With one OnClick handler, count is
							// 1, the list is now empty, and the connection point is let go; with
							// two sinks, count is 2 and the connection stays.
							if (count <= 1)
							{
								//let go of the connection point
								Marshal.ReleaseComObject(m_ConnectionPoint);
								// Clearing both fields makes the next add run Init and look up the
								// connection point again.
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}		

							break;
					
						}
						index++;
					} while (index < count);
				} 
				finally 
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Works like OnClick but fills m_OnMsgWndClickDelegate. Both events share one list and one
		/// connection point.
		/// </summary>
		public event IOEButtonEvents_OnMsgWndClickEventHandler OnMsgWndClick 
		{ 
			add 
			{ 
				System.Threading.Monitor.Enter(this); 
				try {
					if ( m_ConnectionPoint == null) 
					{
						//start listening...
						Init();
					}
			
					//hook this client sink to the container
					IOEButtonEvents_SinkHelper eventSinkHelper = new IOEButtonEvents_SinkHelper();
					int cookie;
					m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.m_dwCookie = cookie;
					// Only this delegate is set on the sink, so OnClick removal never matches it.
					eventSinkHelper.m_OnMsgWndClickDelegate = value;
					m_aEventSinkHelpers.Add(eventSinkHelper);
				} finally {
					System.Threading.Monitor.Exit(this);
				}
			} 
			remove 
			{ 
				System.Threading.Monitor.Enter(this); 
				
				try 
				{
					//look for the server event sink in the list
					int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 >= count) return;
					do 
					{
						IOEButtonEvents_SinkHelper eventSinkHelper = (IOEButtonEvents_SinkHelper)m_aEventSinkHelpers[index];
						// OnClick sinks have a null m_OnMsgWndClickDelegate and are passed over
						// here.
						if (eventSinkHelper.m_OnMsgWndClickDelegate != null && eventSinkHelper.m_OnMsgWndClickDelegate.Equals(value)) 
						{
							//remove it
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							// count includes sinks of both events. The connection point is
							// therefore released only when this removal empties the whole list.
							if (count <= 1)
							{
								//let go of the connection point
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}		

							break;
					
						}
						index++;
					} while (index < count);
				} 
				finally 
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
	}

	/// <summary>
	/// The menu-item counterpart follows the same lifecycle, with its own interface id, sink helper
	/// type and delegate types.
	/// </summary>
	sealed class IOEMenuItemEvents_EventProvider : IOEMenuItemEvents_Event, IDisposable
	{
		bool disposed;
		System.Collections.ArrayList m_aEventSinkHelpers;
		IConnectionPoint m_ConnectionPoint;
		IConnectionPointContainer m_ConnectionPointContainer;

		public IOEMenuItemEvents_EventProvider(Object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		~IOEMenuItemEvents_EventProvider()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (!disposed)
			{
				// Marked before taking the lock, as in the button provider, so a second call does
				// no unhooking.
				disposed = true;
				System.Threading.Monitor.Enter(this);
				try
				{
		
					//unhook remaining clients
					if (m_ConnectionPoint != null) 
					{
						int count = m_aEventSinkHelpers.Count;
						for (int index = 0; index < count; index++)
						{
							IOEMenuItemEvents_SinkHelper effect = (IOEMenuItemEvents_SinkHelper)m_aEventSinkHelpers[index];
							m_ConnectionPoint.Unadvise(effect.m_dwCookie);
						}
						// Released after all remaining cookies are unadvised, so no sink is left
						// advised on a released reference.
						Marshal.ReleaseComObject(m_ConnectionPoint);
					}
				}
				catch (Exception)
				{
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
		
			}
			GC.SuppressFinalize(this);
		}

		private void Init()
		{
			//find the connection point in the container object
			IConnectionPoint cp = null;
			// These bytes differ from the button provider's array, so this provider binds a
			// different connection point on the container.
			Byte[] iidstr= new Byte[] {0x57, 0xF1, 0xBA, 0x12, 0x4C, 0x26, 0x4B, 0x46, 0x9D, 0x58, 0xC8, 0x3B, 0x37, 0x81, 0xDD, 0x4C};
			Guid IID_IOEMenuItemEvents = new Guid(iidstr);
			m_ConnectionPointContainer.FindConnectionPoint(ref IID_IOEMenuItemEvents, out cp);
			m_ConnectionPoint = cp;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		public event IOEMenuItemEvents_OnClickEventHandler OnClick 
		{ 
			add 
			{ 
				System.Threading.Monitor.Enter(this); 
				try {
					if ( m_ConnectionPoint == null) 
					{
						//start listening...
						Init();
					}
			
					//hook this client sink to the container
					IOEMenuItemEvents_SinkHelper eventSinkHelper = new IOEMenuItemEvents_SinkHelper();
					int cookie;
					// Advise registers this sink alone, and its cookie is what remove and Dispose
					// later hand back.
					m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.m_dwCookie = cookie;
					eventSinkHelper.m_OnClickDelegate = value;
					m_aEventSinkHelpers.Add(eventSinkHelper);
				} finally {
					System.Threading.Monitor.Exit(this);
				}
			} 
			remove 
			{ 
				System.Threading.Monitor.Enter(this); 
				
				try 
				{
					//look for the server event sink in the list
					int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 >= count) return;
					do 
					{
						IOEMenuItemEvents_SinkHelper eventSinkHelper = (IOEMenuItemEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (eventSinkHelper.m_OnClickDelegate != null && eventSinkHelper.m_OnClickDelegate.Equals(value)) 
						{
							//remove it
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							// As in the button provider, a count of 1 before removal means this
							// was the last sink of either event.
							if (count <= 1)
							{
								//let go of the connection point
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}		

							break;
					
						}
						index++;
					} while (index < count);
				} 
				finally 
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		public event IOEMenuItemEvents_OnMsgWndClickEventHandler OnMsgWndClick 
		{ 
			add 
			{ 
				System.Threading.Monitor.Enter(this); 
				try {
					if ( m_ConnectionPoint == null) 
					{
						//start listening...
						Init();
					}
			
					//hook this client sink to the container
					IOEMenuItemEvents_SinkHelper eventSinkHelper = new IOEMenuItemEvents_SinkHelper();
					int cookie;
					m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.m_dwCookie = cookie;
					// The cookie is stored with the sink so a later remove or Dispose can unadvise
					// exactly this subscription.
					eventSinkHelper.m_OnMsgWndClickDelegate = value;
					m_aEventSinkHelpers.Add(eventSinkHelper);
				} finally {
					System.Threading.Monitor.Exit(this);
				}
			} 
			remove 
			{ 
				System.Threading.Monitor.Enter(this); 
				
				try 
				{
					//look for the server event sink in the list
					int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 >= count) return;
					do 
					{
						IOEMenuItemEvents_SinkHelper eventSinkHelper = (IOEMenuItemEvents_SinkHelper)m_aEventSinkHelpers[index];
						if (eventSinkHelper.m_OnMsgWndClickDelegate != null && eventSinkHelper.m_OnMsgWndClickDelegate.Equals(value)) 
						{
							//remove it
							m_aEventSinkHelpers.RemoveAt(index);
							// The sink was already taken out of the list above. If Unadvise
							// throws, the list no longer holds it, while the monitor is still
							// exited by the finally.
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (count <= 1)
							{
								//let go of the connection point
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}		

							break;
					
						}
						index++;
					} while (index < count);
				} 
				finally 
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}
	}
}
