/*
 * Receives folder manager event callbacks through the IOEFolderManagerEvents interface and passes
 * each one to the matching public delegate field. A caller subscribes by assigning a delegate to a
 * field. Each callback tests only its own field, so any mix of handlers can be set. An event whose
 * field is still null is ignored.
 */
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
/// <summary>
///   Simple helper class that implements _OEFolderManagerEvents dispinterface
///   Used to simplify event hookup mechanism
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
internal sealed class IOEFolderManagerEvents_SinkHelper : ObroVik.OE.IOEFolderManagerEvents
{
	/// <summary>
	/// Starts at zero, and none of the callback methods read or change it.
	/// </summary>
	public int m_dwCookie;
    public ObroVik.OE.IOEFolderManagerEvents_OnFolderCreatedEventHandler m_OnFolderCreatedDelegate;
    public ObroVik.OE.IOEFolderManagerEvents_OnFolderDeletedEventHandler m_OnFolderDeletedDelegate;
    public ObroVik.OE.IOEFolderManagerEvents_OnFolderMovedEventHandler m_OnFolderMovedDelegate;
    public ObroVik.OE.IOEFolderManagerEvents_OnFolderRenamedEventHandler m_OnFolderRenamedDelegate;
    public ObroVik.OE.IOEFolderManagerEvents_OnFolderUnreadChangedEventHandler m_OnFolderUnreadChangedDelegate;
    public ObroVik.OE.IOEFolderManagerEvents_OnNewMessageEventHandler m_OnNewMessageDelegate;

	/// <summary>
	/// A fresh sink has every delegate null, so it forwards no events until fields are assigned.
	/// </summary>
	internal IOEFolderManagerEvents_SinkHelper()
	{
		m_dwCookie = 0;
		m_OnNewMessageDelegate = null;
		m_OnFolderUnreadChangedDelegate = null;
		m_OnFolderMovedDelegate = null;
		m_OnFolderRenamedDelegate = null;
		m_OnFolderDeletedDelegate = null;
		m_OnFolderCreatedDelegate = null;
	}

	public void OnFolderCreated(int folderId)
	{
		if (m_OnFolderCreatedDelegate != null)
		{
			m_OnFolderCreatedDelegate(folderId);
		}
	}

	public void OnFolderDeleted(int folderId)
	{
		if (m_OnFolderDeletedDelegate != null)
		{
			m_OnFolderDeletedDelegate(folderId);
		}
	}

	public void OnFolderMoved(int folderId)
	{
		if (m_OnFolderMovedDelegate != null)
		{
			m_OnFolderMovedDelegate(folderId);
		}
	}

	public void OnFolderRenamed(int folderId)
	{
		if (m_OnFolderRenamedDelegate != null)
		{
			m_OnFolderRenamedDelegate(folderId);
		}
	}

	public void OnFolderUnreadChanged(int folderId)
	{
		if (m_OnFolderUnreadChangedDelegate != null)
		{
			m_OnFolderUnreadChangedDelegate(folderId);
		}
	}

	/// <summary>
	/// Unlike the folder-only callbacks above, this one passes two ids to its delegate: the folder
	/// id first, then the message id.
	/// </summary>
	public void OnNewMessage(int folderId, int messageId)
	{
		if (m_OnNewMessageDelegate != null)
		{
			m_OnNewMessageDelegate(folderId, messageId);
		}
	}
}

}
