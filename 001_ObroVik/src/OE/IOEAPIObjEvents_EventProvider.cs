/*
 * Connects .NET event subscriptions to a COM connection point on the container object passed to
 * the constructor. Adding a handler to any event looks up the connection point on first use, wraps
 * the delegate in a new sink helper, calls Advise with that helper and stores the returned cookie
 * on it. Removing a handler finds the first helper holding an equal delegate, unadvises its cookie
 * and, once no helper is left, releases the connection point so that the next add looks it up
 * again. All events share one connection point and one helper list, and every accessor and Dispose
 * lock on the provider instance itself. Dispose unadvises each remaining helper and releases the
 * point, and the finalizer reaches the same code.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace ObroVik.OE {
	/// <summary>
	/// This class manages the connection point events of the OE API object.
	 /// </summary>
	internal sealed class IOEAPIObjEvents_EventProvider : IOEAPIObjEvents_Event, IDisposable	{
		/// <summary>
		/// Null until the first handler is added and null again after the last one is removed; the
		/// add accessors test this field to decide whether Init must run before Advise.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Set once in the constructor and read only by Init, which asks it for the connection
		/// point.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per successful add across all events; each helper carries its
		/// Advise cookie and a delegate in the field for the event it was added through. Init
		/// creates it, and the remove accessors set it to null in the same step that clears
		/// m_ConnectionPoint.
		/// </summary>
		ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Set on the first Dispose call so that a later call, including the one from the
        /// finalizer, skips the unadvise work and only suppresses finalization.
        /// </summary>
        private bool disposed = false;

		/// <summary>
		/// The cast runs here, so a container that does not support IConnectionPointContainer fails
		/// at construction with InvalidCastException rather than at the first subscription; no
		/// connection point is looked up yet.
		/// </summary>
		public IOEAPIObjEvents_EventProvider(object container) {
			this.m_ConnectionPointContainer = (IConnectionPointContainer)(container);
		}

        /// <summary>
        /// Reaches Dispose on the finalizer thread when Dispose was not completed earlier, because
        /// a completed Dispose calls GC.SuppressFinalize; any sinks still advised are then
        /// unadvised here.
        /// </summary>
        ~IOEAPIObjEvents_EventProvider()
        {
            Dispose();
        }

        public void Dispose()
        {
            // The flag is set before the monitor is taken, so a repeated call finds it true and
            // falls through to SuppressFinalize without touching the connection point.
            if (!this.disposed)
            {
                this.disposed = true;
                // Takes the same monitor that the event accessors take through lock(this), so
                // disposal cannot interleave with an add or remove on another thread.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // A null point means nothing was ever added or the last handler was removed;
                    // in both cases the helper list may also be null, so it is only read inside
                    // this check.
                    if (m_ConnectionPoint != null)
                    {
                        // Unadvise all event sinks
                        int nCount = m_aEventSinkHelpers.Count;
                        // Walks the helpers in list order and cancels each cookie; the list itself
                        // is not emptied, because no further add or remove is expected after
                        // disposal.
                        for (int i = 0; i < nCount; i ++)
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            // Every helper in the list got its cookie from a successful Advise,
                            // since the add accessors list a helper only after Advise returns.
                            m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                        }
                        // Released only after every cookie has been unadvised, because each
                        // Unadvise call goes through this same interface.
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                    }
                }
                catch(Exception)
                {
                    // An exception from Unadvise or the release ends disposal here: helpers after
                    // the failing one stay advised, the finally block still exits the monitor, and
                    // SuppressFinalize below is not reached.
                    return;
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Reached when the unadvise work completed normally and on every call after the first.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Asks the container for the connection point of the event interface whose IID is built
        /// below, then starts an empty helper list. Called by an add accessor whenever
        /// m_ConnectionPoint is null, which covers both the first subscription and the first one
        /// after a remove released the point, so a fresh list replaces the null one.
        /// </summary>
        void Init() {
            IConnectionPoint iPoint = null;
            // The array must stay exactly sixteen bytes long, since the Guid(byte[]) constructor
            // throws ArgumentException for any other length; that constructor reads the first
            // three groups in little-endian order.
            byte[] byIID = {0x39, 0xF1, 0xBA, 0x12, 0x4C, 0x26, 0x4B, 0x46, 0x9D, 0x58, 0xC8, 0x3B, 
				              0x37, 0x81, 0xDD, 0x4C}; 

            Guid IID = new Guid(byIID); 
            // The ComTypes signature turns a failing HRESULT into a COMException, so a container
            // without this connection point stops Init here, before either field is assigned, and
            // the add accessor that called it throws with its lock released.
            m_ConnectionPointContainer.FindConnectionPoint(ref IID, out iPoint); 
            m_ConnectionPoint = (IConnectionPoint)(iPoint);
            m_aEventSinkHelpers = new ArrayList();
        }

		#region IOEAPIObjEvents_Event Members

        /// <summary>
        /// Each event in this region uses the same add and remove scheme and differs only in which
        /// delegate field of the sink helper it fills and compares. Because the point and the list
        /// are shared, a subscription to one event keeps the connection alive for all the others.
        /// </summary>
        public event IOEAPIObjEvents_OnCurrentMessageChangedEventHandler OnCurrentMessageChanged
        {
            add
            {
                // Serializes list and point changes with the other accessors and with Dispose,
                // which takes the same monitor.
                lock (this)
                {
                    // The first add after construction, or after a remove released the point, runs
                    // Init; later adds reuse the point already found.
                    if (m_ConnectionPoint == null)
                        Init();

                    // A new helper is made for every add, even for a delegate already added, so
                    // adding the same handler twice advises twice and the point holds two cookies
                    // for it.
                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    // If Advise throws, the exception leaves the accessor before the helper is
                    // listed, so the list keeps holding only helpers that own a cookie.
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    // The cookie is the only handle Unadvise accepts, so it is stored on the
                    // helper for the remove accessor and for Dispose.
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnCurrentMessageChangedDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    // A null list, before any add or after everything was removed, yields a count
                    // of zero, so removing a handler that was never added does nothing.
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    // The if around the do-while keeps the body from running on an empty list;
                    // together they behave as an ordinary while loop.
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            // Helpers added through other events leave this field null and are
                            // skipped. Delegate Equals matches the same target and method, so a
                            // new delegate built from the same method on the same object still
                            // finds the helper.
                            if (baSink.m_OnCurrentMessageChangedDelegate != null && baSink.m_OnCurrentMessageChangedDelegate.Equals(value))
                            {
                                // The helper leaves the list before Unadvise, so if Unadvise
                                // throws, the helper is already gone and the exception exits the
                                // accessor with the lock released.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                // nCount was read before RemoveAt, so a value of one means the
                                // list is now empty. With three helpers nCount is 3 and the point
                                // stays; with one helper nCount is 1 and the point is released.
                                if (nCount <= 1)
                                {
                                    // Both fields are cleared together so that the next add on any
                                    // event sees a null point and runs Init again.
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Only the first matching helper is removed; a handler added twice
                                // needs two removes before it stops being called.
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        /// <summary>
        /// Worked case for the shared list: an add here after one add on OnCurrentMessageChanged
        /// appends a second helper, so the list and the cookie count both become two on a single
        /// point.
        /// </summary>
        public event IOEAPIObjEvents_OnDatabaseChangeEventHandler OnDatabaseChange
        {
            add
            {
                lock (this)
                {
                    // When the first subscription a provider ever gets is to this event, Init runs
                    // here and the list it creates serves every other event too.
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnDatabaseChangeDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            // Worked case: the list holds A for OnCurrentMessageChanged and B for
                            // this event, so nCount is 2. At i = 0 A's field here is null and
                            // skipped; at i = 1 B matches, is removed and unadvised, and since
                            // nCount is 2 the point stays open for A.
                            if (baSink.m_OnDatabaseChangeDelegate != null && baSink.m_OnDatabaseChangeDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnFolderSelectionChangedEventHandler OnFolderSelectionChanged
        {
            add
            {
                lock (this)
                {
                    // If Init throws here, m_ConnectionPoint stays null, no helper is created, and
                    // the next add on any event repeats the lookup.
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnFolderSelectionChangedDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (baSink.m_OnFolderSelectionChangedDelegate != null && baSink.m_OnFolderSelectionChangedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                // After RemoveAt the remaining helpers shift down one slot, but
                                // the break below ends the loop, so the shifted indexes are never
                                // read.
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    // Once the list is null, every remove accessor reads a count
                                    // of zero and does nothing until a new add runs Init.
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnMenuItemClickedEventHandler OnMenuItemClicked
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    // The helper, not this provider, is the sink object passed to Advise, and the
                    // cookie returned here identifies that one advise among all helpers on the
                    // point.
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnMenuItemClickedDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            // A handler added through another event never matches here, even when
                            // it is the very same delegate object, because each helper stores it
                            // only in its own event's field.
                            if (baSink.m_OnMenuItemClickedDelegate != null && baSink.m_OnMenuItemClickedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnMessageDownloadFinishedEventHandler OnMessageDownloadFinished
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    // Two handlers on this event plus one on another event give three helpers and
                    // three cookies on the same point; nCount in a remove would then start at 3.
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnMessageDownloadFinishedDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            // Duplicate case: a handler added twice here yields two helpers; the
                            // first remove stops at the earlier one and leaves the later one
                            // advised until a second remove.
                            if (baSink.m_OnMessageDownloadFinishedDelegate != null && baSink.m_OnMessageDownloadFinishedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnMessageDownloadStartedEventHandler OnMessageDownloadStarted
        {
            add
            {
                lock (this)
                {
                    // As with every add, no check is made for an existing helper holding an equal
                    // delegate; each call costs one Advise on the shared point.
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnMessageDownloadStartedDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            // The null check on the field comes first, so Equals is called only on
                            // helpers created through this event and never on a null field.
                            if (baSink.m_OnMessageDownloadStartedDelegate != null && baSink.m_OnMessageDownloadStartedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnMessageSelectionChangedEventHandler OnMessageSelectionChanged
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnMessageSelectionChangedDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            // When no helper matches, the loop runs until i equals nCount, and the
                            // list, the cookies and the point are all left untouched.
                            if (baSink.m_OnMessageSelectionChangedDelegate != null && baSink.m_OnMessageSelectionChangedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnMsgWndClosedEventHandler OnMsgWndClosed
        {
            add
            {
                lock (this)
                {
                    // After the last handler of any event is removed, this null check sees the
                    // same state as a freshly constructed provider and starts over through Init.
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnMsgWndClosedDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (baSink.m_OnMsgWndClosedDelegate != null && baSink.m_OnMsgWndClosedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                // Worked case: if this event's handler is the only subscription,
                                // nCount is 1, the point is released here, and a later Dispose
                                // finds m_ConnectionPoint null and skips its loop.
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnMsgWndMenuItemClickedEventHandler OnMsgWndMenuItemClicked
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    // nCookie is overwritten by Advise through its out parameter; the zero
                    // assigned just before it is never stored on a helper.
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnMsgWndMenuItemClickedDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            // Matching is by delegate equality, not by helper identity or cookie,
                            // so the caller only needs to pass an equal delegate to undo an
                            // earlier add.
                            if (baSink.m_OnMsgWndMenuItemClickedDelegate != null && baSink.m_OnMsgWndMenuItemClickedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnNewMessageInOutboxEventHandler OnNewMessageInOutbox
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnNewMessageInOutboxDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (baSink.m_OnNewMessageInOutboxDelegate != null && baSink.m_OnNewMessageInOutboxDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                // Unadvise receives the cookie from the matching add only, so that
                                // one advise is cancelled while the cookies of the other helpers,
                                // for this or any other event, stay valid.
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnNewMsgWndEventHandler OnNewMsgWnd
        {
            add
            {
                lock (this)
                {
                    // Reuses the point found by whichever event subscribed first; the lookup runs
                    // again only after the last remove or on a new provider.
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnNewMsgWndDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            // Both operands are needed: Equals on a null field would throw, and
                            // skipping null fields is what keeps other events' helpers out of the
                            // match.
                            if (baSink.m_OnNewMsgWndDelegate != null && baSink.m_OnNewMsgWndDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnSendButtonMsgWndClickedEventHandler OnSendButtonMsgWndClicked
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnSendButtonMsgWndClickedDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (baSink.m_OnSendButtonMsgWndClickedDelegate != null && baSink.m_OnSendButtonMsgWndClickedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                // Releasing the point happens only when the removed helper was the
                                // last one in the list, whichever event that helper belonged to.
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnToolbarButtonClickedEventHandler OnToolbarButtonClicked
        {
            add
            {
                lock (this)
                {
                    // The add and the later remove must pass equal delegates; a lambda created
                    // twice from different code does not compare equal, and its helper stays
                    // advised.
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnToolbarButtonClickedDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (baSink.m_OnToolbarButtonClickedDelegate != null && baSink.m_OnToolbarButtonClickedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                if (nCount <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        

        public event IOEAPIObjEvents_OnToolbarButtonMsgWndClickedEventHandler OnToolbarButtonMsgWndClicked
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    IOEAPIObjEvents_SinkHelper baSink = new IOEAPIObjEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise(baSink, out nCookie);
                    baSink.m_dwCookie = nCookie;
                    baSink.m_OnToolbarButtonMsgWndClickedDelegate = value;
                    m_aEventSinkHelpers.Add(baSink);
                }
            }
            remove
            {
                lock (this)
                {    
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    int i = 0;
                    if (i < nCount)
                    {
                        do 
                        {
                            IOEAPIObjEvents_SinkHelper baSink = (IOEAPIObjEvents_SinkHelper)m_aEventSinkHelpers[i];
                            if (baSink.m_OnToolbarButtonMsgWndClickedDelegate != null && baSink.m_OnToolbarButtonMsgWndClickedDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(baSink.m_dwCookie);
                                if (nCount <= 1)
                                {
                                    // Releasing here ends the COM connection for every event
                                    // because all events share this one point; a later add on any
                                    // event reconnects through Init.
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            i ++;
                        } while (i < nCount);
                    }
                }
            }
        }
        
		#endregion
	}
}
