using System;
using System.Runtime.InteropServices;

// tlbimp emits Finalize as a plain method that Dispose calls; C# warns about the name.
#pragma warning disable 465

namespace SelviTia
{
    internal sealed partial class IFolderManagerEvents_EventProvider
    {
        event IFolderManagerEvents_OnFolderCreatedEventHandler IFolderManagerEvents_Event.OnFolderCreated
        {
            add { add_OnFolderCreated(value); }
            remove { remove_OnFolderCreated(value); }
        }
        event IFolderManagerEvents_OnFolderDeletedEventHandler IFolderManagerEvents_Event.OnFolderDeleted
        {
            add { add_OnFolderDeleted(value); }
            remove { remove_OnFolderDeleted(value); }
        }
        event IFolderManagerEvents_OnFolderRenamedEventHandler IFolderManagerEvents_Event.OnFolderRenamed
        {
            add { add_OnFolderRenamed(value); }
            remove { remove_OnFolderRenamed(value); }
        }
        event IFolderManagerEvents_OnFolderMovedEventHandler IFolderManagerEvents_Event.OnFolderMoved
        {
            add { add_OnFolderMoved(value); }
            remove { remove_OnFolderMoved(value); }
        }
        event IFolderManagerEvents_OnFolderUnreadChangedEventHandler IFolderManagerEvents_Event.OnFolderUnreadChanged
        {
            add { add_OnFolderUnreadChanged(value); }
            remove { remove_OnFolderUnreadChanged(value); }
        }
        event IFolderManagerEvents_OnNewMessageEventHandler IFolderManagerEvents_Event.OnNewMessage
        {
            add { add_OnNewMessage(value); }
            remove { remove_OnNewMessage(value); }
        }
        private void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderManagerEvents_SinkHelper sinkHelper = (IFolderManagerEvents_SinkHelper) m_aEventSinkHelpers[i];
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
    internal sealed partial class IMailAccountManagerEvents_EventProvider
    {
        private void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IMailAccountManagerEvents_SinkHelper sinkHelper = (IMailAccountManagerEvents_SinkHelper) m_aEventSinkHelpers[i];
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
    internal sealed partial class IFolderEvents_EventProvider
    {
        event IFolderEvents_OnNewMessageEventHandler IFolderEvents_Event.OnNewMessage
        {
            add { add_OnNewMessage(value); }
            remove { remove_OnNewMessage(value); }
        }
        event IFolderEvents_OnMessageDeletedEventHandler IFolderEvents_Event.OnMessageDeleted
        {
            add { add_OnMessageDeleted(value); }
            remove { remove_OnMessageDeleted(value); }
        }
        event IFolderEvents_OnDeletionEventHandler IFolderEvents_Event.OnDeletion
        {
            add { add_OnDeletion(value); }
            remove { remove_OnDeletion(value); }
        }
        event IFolderEvents_OnMessageUnreadChangeEventHandler IFolderEvents_Event.OnMessageUnreadChange
        {
            add { add_OnMessageUnreadChange(value); }
            remove { remove_OnMessageUnreadChange(value); }
        }
        private void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        IFolderEvents_SinkHelper sinkHelper = (IFolderEvents_SinkHelper) m_aEventSinkHelpers[i];
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
