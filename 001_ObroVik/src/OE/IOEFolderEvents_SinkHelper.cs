/*
 * Receives folder event callbacks through the IOEFolderEvents interface and passes each one to a
 * matching public delegate field, so callers subscribe by assigning those fields. Each callback
 * checks only its own field and does nothing when it is null, so events with no handler are
 * dropped.
 */
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
/// <summary>
///   Simple helper class that implements _OEFolderEvents dispinterface
///   Used to simplify event hookup mechanism
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
internal sealed class IOEFolderEvents_SinkHelper : ObroVik.OE.IOEFolderEvents
{
	/// <summary>
	/// Starts at zero, and none of the callback methods read or change it.
	/// </summary>
	public int m_dwCookie;
    public ObroVik.OE.IOEFolderEvents_OnDeletionEventHandler m_OnDeletionDelegate;
    public ObroVik.OE.IOEFolderEvents_OnMessageDeletedEventHandler m_OnMessageDeletedDelegate;
    public ObroVik.OE.IOEFolderEvents_OnMessageUnreadChangeEventHandler m_OnMessageUnreadChangeDelegate;
    public ObroVik.OE.IOEFolderEvents_OnNewMessageEventHandler m_OnNewMessageDelegate;

	internal IOEFolderEvents_SinkHelper()
	{
		m_dwCookie = 0;
		m_OnMessageUnreadChangeDelegate = null;
		m_OnDeletionDelegate = null;
		m_OnMessageDeletedDelegate = null;
		m_OnNewMessageDelegate = null;
	}

	public void OnDeletion()
	{
		if (m_OnDeletionDelegate != null)
		{
			m_OnDeletionDelegate();
		}
	}

	public void OnMessageDeleted(int messageId)
	{
		if (m_OnMessageDeletedDelegate != null)
		{
			m_OnMessageDeletedDelegate(messageId);
		}
	}

	/// <summary>
	/// Both arguments go to the delegate unchanged and in the same order.
	/// </summary>
	public void OnMessageUnreadChange(int messageId, int unread)
	{
		if (m_OnMessageUnreadChangeDelegate != null)
		{
			m_OnMessageUnreadChangeDelegate(messageId, unread);
		}
	}

	public void OnNewMessage(int messageId)
	{
		if (m_OnNewMessageDelegate != null)
		{
			m_OnNewMessageDelegate(messageId);
		}
	}
}

}
