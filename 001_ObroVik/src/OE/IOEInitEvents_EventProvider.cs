/*
 * Exposes a COM connection point as two .NET events. Each handler added to OnInitOEAPI or
 * OnShutdownOEAPI gets its own sink helper, which is advised on the connection point found through
 * the parent object, and the returned cookie is kept on that helper. Init creates the connection
 * point and helper list on the first add. They are torn down when the last helper is removed, or
 * when Dispose unadvises every helper still listed. Add, remove and Dispose all lock on the
 * instance, so the list and connection point change on one thread at a time.
 */
namespace ObroVik.OE
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;

    /// <summary>
    /// Summary description for delegating events.
    /// </summary>
    internal sealed class IOEInitEvents_EventProvider : IOEInitEvents_Event, IDisposable
    {
        #region Class Members
        private bool disposed = false;
        /// <summary>
        /// One helper per added handler, in add order, shared by both events. It is null before
        /// Init and again after the last helper is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value tells add that Init must run first; it is null again after the last remove.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        private IConnectionPointContainer m_ConnectionPointContainer;
        #endregion
	
        #region Constructor and Destructor

        public IOEInitEvents_EventProvider( Object objParent )
        {
            // Only a cast, so no COM call happens until a handler is added; a parent without
            // IConnectionPointContainer throws InvalidCastException here.
            m_ConnectionPointContainer = (IConnectionPointContainer) objParent;
        }
	
        ~IOEInitEvents_EventProvider()
        {
            Dispose();
        }
	
        public void Dispose()
        {
            if ( !disposed )
            {
                // Set before locking, so a second call, including the finalizer's, skips the
                // teardown.
                disposed = true;
                System.Threading.Monitor.Enter( this );
                try
                {
                    if ( m_ConnectionPoint != null )
                    {
                        // Helpers stay in the list; each cookie is unadvised, then the connection
                        // point is released once.
                        int nCount = m_aEventSinkHelpers.Count;
                        for ( int i = 0; i < nCount; ++ i )
                        {
                            IOEInitEvents_SinkHelper sinkHelper = (IOEInitEvents_SinkHelper) m_aEventSinkHelpers[ i ];
                            m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
                        }
                        Marshal.ReleaseComObject( m_ConnectionPoint );
                    }
                }
                catch( Exception )
                {
                    // just ignore this error
                    return;
                }
                finally
                {
                    System.Threading.Monitor.Exit( this );
                }
            }
            GC.SuppressFinalize( this );
        }
        #endregion
	
        #region Helper functions
        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            // These bytes form the interface identifier that FindConnectionPoint is asked for.
            byte[] bGUID = new byte[ 16 ] { 0x50, 0xF0, 0xBA, 0x12, 0x4C, 0x26, 0x4B, 0x46, 0x9D, 0x58, 0xC8, 0x3B, 0x37, 0x81, 0xDD, 0x4B };
            Guid CLSID_IOEInitEvents = new Guid( bGUID );
            // A failure is raised as an exception before the field is assigned, so
            // m_ConnectionPoint stays null and the next add calls Init again.
            m_ConnectionPointContainer.FindConnectionPoint( ref CLSID_IOEInitEvents, out tmpConnectionPoint );
            m_ConnectionPoint = tmpConnectionPoint;
            // A fresh list on every Init, since the last remove sets the old one to null.
            m_aEventSinkHelpers = new ArrayList();
	    }
        #endregion
	
        #region Implementation of IOEInitEvents
        public event IOEInitEvents_OnInitOEAPIEventHandler OnInitOEAPI
        {
            add
            {
                System.Threading.Monitor.Enter( this );
                try
                {
                    if ( m_ConnectionPoint == null )
                        Init();

                    // Each handler gets its own helper and its own Advise, so adding two handlers
                    // gives two distinct cookies.
                    IOEInitEvents_SinkHelper sinkHelper = new IOEInitEvents_SinkHelper();
                    int nCookie = 0;
                    // If Advise throws, the helper is never listed and the finally block still
                    // releases the lock.
                    m_ConnectionPoint.Advise( sinkHelper, out nCookie );
                    sinkHelper.m_dwCookie = nCookie;
                    sinkHelper.m_OnInitOEAPIDelegate = value;

                    m_aEventSinkHelpers.Add( sinkHelper );
                }
                finally
                {
                    System.Threading.Monitor.Exit( this );
                }
            }
            remove
            {
                System.Threading.Monitor.Enter( this );
                try
                {
                    // The list is null when nothing was added or everything was removed, so the
                    // loop does nothing.
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    for ( int i = 0; i < nCount; ++ i )
                    {
                        IOEInitEvents_SinkHelper sinkHelper = (IOEInitEvents_SinkHelper) m_aEventSinkHelpers[ i ];
                        if ( sinkHelper.m_OnInitOEAPIDelegate != null &&
                            sinkHelper.m_OnInitOEAPIDelegate.Equals( value ) )
                        {
                            // Only the first matching helper is removed before the break, so a
                            // handler added twice needs two removes.
                            m_aEventSinkHelpers.RemoveAt( i );
                            m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
                            // nCount is the count before RemoveAt, so 1 means the list is now
                            // empty. For example, one helper is removed, the connection point is
                            // released, and both fields are nulled so that the next add runs Init.
                            if ( nCount == 1 )
                            {
                                Marshal.ReleaseComObject( m_ConnectionPoint );
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit( this );
                }
            }
        }
        /// <summary>
        /// Works like OnInitOEAPI and shares the same list and connection point; only the delegate
        /// field on the helper differs.
        /// </summary>
        public event IOEInitEvents_OnShutdownOEAPIEventHandler OnShutdownOEAPI
        {
            add
            {
                System.Threading.Monitor.Enter( this );
                try
                {
                    if ( m_ConnectionPoint == null )
                        Init();

                    IOEInitEvents_SinkHelper sinkHelper = new IOEInitEvents_SinkHelper();
                    int nCookie = 0;
                    m_ConnectionPoint.Advise( sinkHelper, out nCookie );
                    sinkHelper.m_dwCookie = nCookie;
                    sinkHelper.m_OnShutdownOEAPIDelegate = value;

                    m_aEventSinkHelpers.Add( sinkHelper );
                }
                finally
                {
                    System.Threading.Monitor.Exit( this );
                }
            }
            remove
            {
                System.Threading.Monitor.Enter( this );
                try
                {
                    int nCount = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                    for ( int i = 0; i < nCount; ++ i )
                    {
                        IOEInitEvents_SinkHelper sinkHelper = (IOEInitEvents_SinkHelper) m_aEventSinkHelpers[ i ];
                        // Helpers added for OnInitOEAPI have this field null and are skipped.
                        if ( sinkHelper.m_OnShutdownOEAPIDelegate != null &&
                            sinkHelper.m_OnShutdownOEAPIDelegate.Equals( value ) )
                        {
                            m_aEventSinkHelpers.RemoveAt( i );
                            m_ConnectionPoint.Unadvise( sinkHelper.m_dwCookie );
                            // Because both events share the list, removing the last helper of
                            // either kind releases the connection point for both.
                            if ( nCount == 1 )
                            {
                                Marshal.ReleaseComObject( m_ConnectionPoint );
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit( this );
                }
            }
        }
        #endregion
    }
}
