/*
 * Bridges COM event callbacks to .NET delegates for a set of event interfaces. Each sink helper
 * implements one COM event interface, holds one delegate per callback, and forwards each incoming
 * call to its delegate when that delegate is set. A sink's cookie field holds the connection id
 * needed to detach it later. IOEMenuEvents_EventProvider shows the full path: adding a handler
 * lazily finds the connection point, attaches a new sink and records it in a list, and removing or
 * disposing detaches sinks by cookie and releases the connection point once none remain. All list
 * and connection changes in the provider happen under a lock on the provider itself.
 */
namespace ObroVik.OE
{
  /// <summary>
  /// Receives calls on the IOEAPIObjEvents interface and passes each one, with its arguments
  /// unchanged, to the matching delegate field. ClassInterfaceType.None means COM sees this class
  /// only through the interfaces it implements, and the FHidden flag hides it from type-library
  /// browsers. A callback whose delegate is null is ignored, so a sink can carry any subset of
  /// handlers.
  /// </summary>
  [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
  [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
  internal sealed class IOEAPIObjEvents_SinkHelper : IOEAPIObjEvents
  {
    /// <summary>
    /// Connection id returned by Advise. It stays 0 until the sink is attached, and the same value
    /// must be passed to Unadvise to detach this sink.
    /// </summary>
    public int m_dwCookie;

    /// <summary>
    /// One public delegate field per callback method. Each is null until assigned, and the callback
    /// of the same name reads it on every call.
    /// </summary>
    public IOEAPIObjEvents_OnCurrentMessageChangedEventHandler m_OnCurrentMessageChangedDelegate;

    public IOEAPIObjEvents_OnDatabaseChangeEventHandler m_OnDatabaseChangeDelegate;

    public IOEAPIObjEvents_OnFolderSelectionChangedEventHandler m_OnFolderSelectionChangedDelegate;

    public IOEAPIObjEvents_OnMenuItemClickedEventHandler m_OnMenuItemClickedDelegate;

    public IOEAPIObjEvents_OnMessageDownloadFinishedEventHandler m_OnMessageDownloadFinishedDelegate;

    public IOEAPIObjEvents_OnMessageDownloadStartedEventHandler m_OnMessageDownloadStartedDelegate;

    public IOEAPIObjEvents_OnMessageSelectionChangedEventHandler m_OnMessageSelectionChangedDelegate;

    public IOEAPIObjEvents_OnMsgWndClosedEventHandler m_OnMsgWndClosedDelegate;

    public IOEAPIObjEvents_OnMsgWndMenuItemClickedEventHandler m_OnMsgWndMenuItemClickedDelegate;

    public IOEAPIObjEvents_OnNewMessageInOutboxEventHandler m_OnNewMessageInOutboxDelegate;

    public IOEAPIObjEvents_OnNewMsgWndEventHandler m_OnNewMsgWndDelegate;

    public IOEAPIObjEvents_OnSendButtonMsgWndClickedEventHandler m_OnSendButtonMsgWndClickedDelegate;

    public IOEAPIObjEvents_OnToolbarButtonClickedEventHandler m_OnToolbarButtonClickedDelegate;

    public IOEAPIObjEvents_OnToolbarButtonMsgWndClickedEventHandler m_OnToolbarButtonMsgWndClickedDelegate;

    internal IOEAPIObjEvents_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnMsgWndMenuItemClickedDelegate = null;
      this.m_OnDatabaseChangeDelegate = null;
      this.m_OnMsgWndClosedDelegate = null;
      this.m_OnNewMsgWndDelegate = null;
      this.m_OnSendButtonMsgWndClickedDelegate = null;
      this.m_OnToolbarButtonMsgWndClickedDelegate = null;
      this.m_OnNewMessageInOutboxDelegate = null;
      this.m_OnMessageDownloadFinishedDelegate = null;
      this.m_OnMessageDownloadStartedDelegate = null;
      this.m_OnCurrentMessageChangedDelegate = null;
      this.m_OnMessageSelectionChangedDelegate = null;
      this.m_OnFolderSelectionChangedDelegate = null;
      this.m_OnMenuItemClickedDelegate = null;
      this.m_OnToolbarButtonClickedDelegate = null;
    }

    /// <summary>
    /// Copies the field into a local before testing it, so a concurrent write of null between the
    /// test and the call cannot cause a NullReferenceException. Every forwarding method in this
    /// document follows the same pattern.
    /// </summary>
    public void OnCurrentMessageChanged(int messageId)
    {
      IOEAPIObjEvents_OnCurrentMessageChangedEventHandler iOEAPIObjEvents_OnCurrentMessageChangedEventHandler = this.m_OnCurrentMessageChangedDelegate;
      if (iOEAPIObjEvents_OnCurrentMessageChangedEventHandler != null)
      {
        iOEAPIObjEvents_OnCurrentMessageChangedEventHandler(messageId);
      }
    }

    /// <summary>
    /// Passes the transaction kind and the three ids through in the order received; nothing is
    /// checked or translated here.
    /// </summary>
    public void OnDatabaseChange(tagOE_DATABASE_TRANSACTION transaction, int folderId, int objectId, int newParentId)
    {
      IOEAPIObjEvents_OnDatabaseChangeEventHandler iOEAPIObjEvents_OnDatabaseChangeEventHandler = this.m_OnDatabaseChangeDelegate;
      if (iOEAPIObjEvents_OnDatabaseChangeEventHandler != null)
      {
        iOEAPIObjEvents_OnDatabaseChangeEventHandler(transaction, folderId, objectId, newParentId);
      }
    }

    public void OnFolderSelectionChanged(int folderId)
    {
      IOEAPIObjEvents_OnFolderSelectionChangedEventHandler iOEAPIObjEvents_OnFolderSelectionChangedEventHandler = this.m_OnFolderSelectionChangedDelegate;
      if (iOEAPIObjEvents_OnFolderSelectionChangedEventHandler != null)
      {
        iOEAPIObjEvents_OnFolderSelectionChangedEventHandler(folderId);
      }
    }

    public void OnMenuItemClicked(int menuIndex, int menuItemId)
    {
      IOEAPIObjEvents_OnMenuItemClickedEventHandler iOEAPIObjEvents_OnMenuItemClickedEventHandler = this.m_OnMenuItemClickedDelegate;
      if (iOEAPIObjEvents_OnMenuItemClickedEventHandler != null)
      {
        iOEAPIObjEvents_OnMenuItemClickedEventHandler(menuIndex, menuItemId);
      }
    }

    /// <summary>
    /// Parameterless callbacks such as this one only signal that something happened; the handler
    /// has to query for any details.
    /// </summary>
    public void OnMessageDownloadFinished()
    {
      IOEAPIObjEvents_OnMessageDownloadFinishedEventHandler iOEAPIObjEvents_OnMessageDownloadFinishedEventHandler = this.m_OnMessageDownloadFinishedDelegate;
      if (iOEAPIObjEvents_OnMessageDownloadFinishedEventHandler != null)
      {
        iOEAPIObjEvents_OnMessageDownloadFinishedEventHandler();
      }
    }

    public void OnMessageDownloadStarted()
    {
      IOEAPIObjEvents_OnMessageDownloadStartedEventHandler iOEAPIObjEvents_OnMessageDownloadStartedEventHandler = this.m_OnMessageDownloadStartedDelegate;
      if (iOEAPIObjEvents_OnMessageDownloadStartedEventHandler != null)
      {
        iOEAPIObjEvents_OnMessageDownloadStartedEventHandler();
      }
    }

    public void OnMessageSelectionChanged()
    {
      IOEAPIObjEvents_OnMessageSelectionChangedEventHandler iOEAPIObjEvents_OnMessageSelectionChangedEventHandler = this.m_OnMessageSelectionChangedDelegate;
      if (iOEAPIObjEvents_OnMessageSelectionChangedEventHandler != null)
      {
        iOEAPIObjEvents_OnMessageSelectionChangedEventHandler();
      }
    }

    /// <summary>
    /// isMainWindow arrives as an int, not a bool, and is handed on as that raw int, so handlers
    /// must interpret the value themselves.
    /// </summary>
    public void OnMsgWndClosed(int msgWndId, int isMainWindow)
    {
      IOEAPIObjEvents_OnMsgWndClosedEventHandler iOEAPIObjEvents_OnMsgWndClosedEventHandler = this.m_OnMsgWndClosedDelegate;
      if (iOEAPIObjEvents_OnMsgWndClosedEventHandler != null)
      {
        iOEAPIObjEvents_OnMsgWndClosedEventHandler(msgWndId, isMainWindow);
      }
    }

    public void OnMsgWndMenuItemClicked(int menuIndex, int menuItemId, int msgWndId)
    {
      IOEAPIObjEvents_OnMsgWndMenuItemClickedEventHandler iOEAPIObjEvents_OnMsgWndMenuItemClickedEventHandler = this.m_OnMsgWndMenuItemClickedDelegate;
      if (iOEAPIObjEvents_OnMsgWndMenuItemClickedEventHandler != null)
      {
        iOEAPIObjEvents_OnMsgWndMenuItemClickedEventHandler(menuIndex, menuItemId, msgWndId);
      }
    }

    public void OnNewMessageInOutbox(int messageId)
    {
      IOEAPIObjEvents_OnNewMessageInOutboxEventHandler iOEAPIObjEvents_OnNewMessageInOutboxEventHandler = this.m_OnNewMessageInOutboxDelegate;
      if (iOEAPIObjEvents_OnNewMessageInOutboxEventHandler != null)
      {
        iOEAPIObjEvents_OnNewMessageInOutboxEventHandler(messageId);
      }
    }

    public void OnNewMsgWnd(int msgWndId)
    {
      IOEAPIObjEvents_OnNewMsgWndEventHandler iOEAPIObjEvents_OnNewMsgWndEventHandler = this.m_OnNewMsgWndDelegate;
      if (iOEAPIObjEvents_OnNewMsgWndEventHandler != null)
      {
        iOEAPIObjEvents_OnNewMsgWndEventHandler(msgWndId);
      }
    }

    public void OnSendButtonMsgWndClicked(int msgWndId)
    {
      IOEAPIObjEvents_OnSendButtonMsgWndClickedEventHandler iOEAPIObjEvents_OnSendButtonMsgWndClickedEventHandler = this.m_OnSendButtonMsgWndClickedDelegate;
      if (iOEAPIObjEvents_OnSendButtonMsgWndClickedEventHandler != null)
      {
        iOEAPIObjEvents_OnSendButtonMsgWndClickedEventHandler(msgWndId);
      }
    }

    public void OnToolbarButtonClicked(int toolbarId, int buttonId)
    {
      IOEAPIObjEvents_OnToolbarButtonClickedEventHandler iOEAPIObjEvents_OnToolbarButtonClickedEventHandler = this.m_OnToolbarButtonClickedDelegate;
      if (iOEAPIObjEvents_OnToolbarButtonClickedEventHandler != null)
      {
        iOEAPIObjEvents_OnToolbarButtonClickedEventHandler(toolbarId, buttonId);
      }
    }

    /// <summary>
    /// Has the same three-argument shape as OnMsgWndMenuItemClicked: two ids plus the message
    /// window id.
    /// </summary>
    public void OnToolbarButtonMsgWndClicked(int toolbarId, int buttonId, int msgWndId)
    {
      IOEAPIObjEvents_OnToolbarButtonMsgWndClickedEventHandler iOEAPIObjEvents_OnToolbarButtonMsgWndClickedEventHandler = this.m_OnToolbarButtonMsgWndClickedDelegate;
      if (iOEAPIObjEvents_OnToolbarButtonMsgWndClickedEventHandler != null)
      {
        iOEAPIObjEvents_OnToolbarButtonMsgWndClickedEventHandler(toolbarId, buttonId, msgWndId);
      }
    }
  }

  /// <summary>
  /// Sink for IOEButtonEvents with two callbacks: a plain click and a click that carries a message
  /// window id. It follows the same null-check forwarding as the sink above.
  /// </summary>
  [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
  [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
  internal sealed class IOEButtonEvents_SinkHelper : IOEButtonEvents
  {
    /// <summary>
    /// Holds the Advise cookie for this sink, and stays 0 until the sink is attached.
    /// </summary>
    public int m_dwCookie;

    public IOEButtonEvents_OnClickEventHandler m_OnClickDelegate;

    public IOEButtonEvents_OnMsgWndClickEventHandler m_OnMsgWndClickDelegate;

    internal IOEButtonEvents_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnMsgWndClickDelegate = null;
      this.m_OnClickDelegate = null;
    }

    public void OnClick()
    {
      IOEButtonEvents_OnClickEventHandler iOEButtonEvents_OnClickEventHandler = this.m_OnClickDelegate;
      if (iOEButtonEvents_OnClickEventHandler != null)
      {
        iOEButtonEvents_OnClickEventHandler();
      }
    }

    /// <summary>
    /// Forwards msgWndId unchanged; if only m_OnClickDelegate is set, this call does nothing.
    /// </summary>
    public void OnMsgWndClick(int msgWndId)
    {
      IOEButtonEvents_OnMsgWndClickEventHandler iOEButtonEvents_OnMsgWndClickEventHandler = this.m_OnMsgWndClickDelegate;
      if (iOEButtonEvents_OnMsgWndClickEventHandler != null)
      {
        iOEButtonEvents_OnMsgWndClickEventHandler(msgWndId);
      }
    }
  }

  /// <summary>
  /// Exposes the IOEMenuEvents callbacks as .NET events. Each add creates its own sink and its own
  /// Advise connection, so three handlers mean three cookies and three separate COM callbacks per
  /// event.
  /// </summary>
  internal sealed class IOEMenuEvents_EventProvider : IOEMenuEvents_Event, global::System.IDisposable
  {
    /// <summary>
    /// Set at the start of the first Dispose call so that later calls skip the unadvise work.
    /// </summary>
    private bool disposed;
    /// <summary>
    /// Every sink currently advised on m_ConnectionPoint. It is created by Init and reset to null
    /// when the last sink is removed.
    /// </summary>
    private global::System.Collections.ArrayList m_aEventSinkHelpers;
    /// <summary>
    /// Null until the first add, and null again after the last remove. When it is non-null, Init
    /// has run, so m_aEventSinkHelpers is also non-null.
    /// </summary>
    private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
    private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

    /// <summary>
    /// Only stores the container; no connection is made until a handler is added. The cast throws
    /// InvalidCastException if container does not implement IConnectionPointContainer.
    /// </summary>
    public IOEMenuEvents_EventProvider(object container)
    {
      this.m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
    }

    /// <summary>
    /// Detaches every sink still in the list and releases the connection point. It takes the same
    /// lock as add and remove so it cannot run in the middle of one.
    /// </summary>
    public void Dispose()
    {
      if (!this.disposed)
      {
        this.disposed = true;
        global::System.Threading.Monitor.Enter(this);
        try
        {
          // A null connection point means no handler was ever added or all were removed, so there
          // are no cookies to unadvise.
          if (this.m_ConnectionPoint != null)
          {
            int count = this.m_aEventSinkHelpers.Count;
            for (int i = 0; i < count; i++)
            {
              IOEMenuEvents_SinkHelper sinkHelper = (IOEMenuEvents_SinkHelper)this.m_aEventSinkHelpers[i];
              this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
            }
            // Drops the runtime callable wrapper's reference so the COM source can release its
            // side of the connection without waiting for garbage collection.
            global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
          }
        }
        catch (global::System.Exception)
        {
          return;
        }
        finally
        {
          global::System.Threading.Monitor.Exit(this);
        }
      }
      // Dispose does the cleanup itself, so the finalizer does not need to run.
      global::System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Looks up the connection point for the event interface and starts an empty sink list. add
    /// calls it whenever m_ConnectionPoint is null, so after a full remove cycle the next add
    /// reconnects from scratch.
    /// </summary>
    private void Init()
    {
      global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
      // These sixteen bytes form the interface id passed to FindConnectionPoint to select the
      // outgoing interface that sinks must implement.
      byte[] iidBytes = new byte[]{103, 241, 186, 18, 76, 38, 75, 70, 157, 88, 200, 59, 55, 129, 221, 76};
      global::System.Guid iid = new global::System.Guid(iidBytes);
      this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out connectionPoint);
      this.m_ConnectionPoint = connectionPoint;
      // A new list on every Init, so sinks from an earlier, released connection are never mixed
      // with new ones.
      this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
    }

    /// <summary>
    /// Adding a handler attaches a new sink; removing one detaches the first sink whose delegate
    /// equals it.
    /// </summary>
    public event IOEMenuEvents_OnItemClickedEventHandler OnItemClicked
    {
      add
      {
        global::System.Threading.Monitor.Enter(this);
        try
        {
          // First add, or first add after the last remove: connect lazily.
          if (this.m_ConnectionPoint == null)
          {
            this.Init();
          }
          IOEMenuEvents_SinkHelper sinkHelper = new IOEMenuEvents_SinkHelper();
          int cookie = 0;
          // Advise hands the sink to the COM source and returns the cookie; if it throws, the sink
          // is neither stored nor given the delegate.
          this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
          sinkHelper.m_dwCookie = cookie;
          // The delegate is set after Advise, so a callback arriving in between finds a null field
          // and is ignored by the sink.
          sinkHelper.m_OnItemClickedDelegate = value;
          this.m_aEventSinkHelpers.Add(sinkHelper);
        }
        finally
        {
          global::System.Threading.Monitor.Exit(this);
        }
      }
      remove
      {
        global::System.Threading.Monitor.Enter(this);
        try
        {
          // The list is null when no handler was ever added or after the last one was removed.
          if (this.m_aEventSinkHelpers == null)
          {
            return;
          }
          // count is read before RemoveAt, so count == 1 below means the list held this one sink
          // and is now empty.
          int count = this.m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            IOEMenuEvents_SinkHelper sinkHelper = (IOEMenuEvents_SinkHelper)this.m_aEventSinkHelpers[i];
            // Delegate Equals compares target and method, so removing a newly built delegate for
            // the same method on the same object still matches. Sinks created by
            // OnMsgWndItemClicked have this field null and are skipped.
            if (sinkHelper.m_OnItemClickedDelegate != null && sinkHelper.m_OnItemClickedDelegate.Equals(value))
            {
              // The sink is taken out of the list before Unadvise, so if Unadvise throws, the list
              // no longer holds that sink.
              this.m_aEventSinkHelpers.RemoveAt(i);
              this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              // Example: with two handlers, the first remove sees count 2 and keeps the
              // connection; the second sees count 1, so the connection point is released.
              if (count == 1)
              {
                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
                // After the last removal the list is null; a remove arriving before the next add
                // finds no list and does nothing.
                this.m_aEventSinkHelpers = null;
              }
              // Only the first match is removed, so a delegate added twice needs two removes.
              break;
            }
          }
        }
        finally
        {
          global::System.Threading.Monitor.Exit(this);
        }
      }
    }

    /// <summary>
    /// Mirrors OnItemClicked, but fills m_OnMsgWndItemClickedDelegate. Both events share one
    /// connection point and one sink list, so the last remove of either event releases the
    /// connection.
    /// </summary>
    public event IOEMenuEvents_OnMsgWndItemClickedEventHandler OnMsgWndItemClicked
    {
      add
      {
        global::System.Threading.Monitor.Enter(this);
        try
        {
          if (this.m_ConnectionPoint == null)
          {
            this.Init();
          }
          // This sink gets only the message-window delegate, so its OnItemClicked callback does
          // nothing.
          IOEMenuEvents_SinkHelper sinkHelper = new IOEMenuEvents_SinkHelper();
          int cookie = 0;
          this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
          sinkHelper.m_dwCookie = cookie;
          sinkHelper.m_OnMsgWndItemClickedDelegate = value;
          this.m_aEventSinkHelpers.Add(sinkHelper);
        }
        finally
        {
          global::System.Threading.Monitor.Exit(this);
        }
      }
      remove
      {
        global::System.Threading.Monitor.Enter(this);
        try
        {
          if (this.m_aEventSinkHelpers == null)
          {
            return;
          }
          int count = this.m_aEventSinkHelpers.Count;
          for (int i = 0; i < count; i++)
          {
            IOEMenuEvents_SinkHelper sinkHelper = (IOEMenuEvents_SinkHelper)this.m_aEventSinkHelpers[i];
            if (sinkHelper.m_OnMsgWndItemClickedDelegate != null && sinkHelper.m_OnMsgWndItemClickedDelegate.Equals(value))
            {
              this.m_aEventSinkHelpers.RemoveAt(i);
              this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
              if (count == 1)
              {
                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
              }
              break;
            }
          }
        }
        finally
        {
          global::System.Threading.Monitor.Exit(this);
        }
      }
    }
  }

  /// <summary>
  /// Sink for IOEMenuEvents, created only by IOEMenuEvents_EventProvider. Each instance has exactly
  /// one of its two delegates set, so only one of its callbacks ever does anything.
  /// </summary>
  [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
  [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
  internal sealed class IOEMenuEvents_SinkHelper : IOEMenuEvents
  {
    /// <summary>
    /// Cookie from the provider's Advise call, read back by remove and Dispose to detach this sink.
    /// </summary>
    public int m_dwCookie;
    public IOEMenuEvents_OnItemClickedEventHandler m_OnItemClickedDelegate;
    public IOEMenuEvents_OnMsgWndItemClickedEventHandler m_OnMsgWndItemClickedDelegate;

    internal IOEMenuEvents_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnMsgWndItemClickedDelegate = null;
      this.m_OnItemClickedDelegate = null;
    }

    /// <summary>
    /// Reached through every advised sink; only sinks added via OnItemClicked have this delegate
    /// set.
    /// </summary>
    public void OnItemClicked(int itemId)
    {
      IOEMenuEvents_OnItemClickedEventHandler iOEMenuEvents_OnItemClickedEventHandler = this.m_OnItemClickedDelegate;
      if (iOEMenuEvents_OnItemClickedEventHandler != null)
      {
        iOEMenuEvents_OnItemClickedEventHandler(itemId);
      }
    }

    /// <summary>
    /// Forwards the item id and the message window id in the order received.
    /// </summary>
    public void OnMsgWndItemClicked(int itemId, int msgWndId)
    {
      IOEMenuEvents_OnMsgWndItemClickedEventHandler iOEMenuEvents_OnMsgWndItemClickedEventHandler = this.m_OnMsgWndItemClickedDelegate;
      if (iOEMenuEvents_OnMsgWndItemClickedEventHandler != null)
      {
        iOEMenuEvents_OnMsgWndItemClickedEventHandler(itemId, msgWndId);
      }
    }
  }

  /// <summary>
  /// Sink for IOEMenuItemEvents with a plain click and a message-window click, forwarded the same
  /// way as in IOEButtonEvents_SinkHelper.
  /// </summary>
  [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
  [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
  internal sealed class IOEMenuItemEvents_SinkHelper : IOEMenuItemEvents
  {
    /// <summary>
    /// Advise cookie for this sink, 0 until it is attached.
    /// </summary>
    public int m_dwCookie;

    public IOEMenuItemEvents_OnClickEventHandler m_OnClickDelegate;

    public IOEMenuItemEvents_OnMsgWndClickEventHandler m_OnMsgWndClickDelegate;

    internal IOEMenuItemEvents_SinkHelper()
    {
      this.m_dwCookie = 0;
      this.m_OnMsgWndClickDelegate = null;
      this.m_OnClickDelegate = null;
    }

    public void OnClick()
    {
      IOEMenuItemEvents_OnClickEventHandler iOEMenuItemEvents_OnClickEventHandler = this.m_OnClickDelegate;
      if (iOEMenuItemEvents_OnClickEventHandler != null)
      {
        iOEMenuItemEvents_OnClickEventHandler();
      }
    }

    /// <summary>
    /// Passes msgWndId through; with no message-window delegate set the call is dropped.
    /// </summary>
    public void OnMsgWndClick(int msgWndId)
    {
      IOEMenuItemEvents_OnMsgWndClickEventHandler iOEMenuItemEvents_OnMsgWndClickEventHandler = this.m_OnMsgWndClickDelegate;
      if (iOEMenuItemEvents_OnMsgWndClickEventHandler != null)
      {
        iOEMenuItemEvents_OnMsgWndClickEventHandler(msgWndId);
      }
    }
  }
}
