using System;
using System.Threading;

namespace ObroVik.Extensions
{
  /// <summary>
  /// The base class for registered custom window messages.
  /// </summary>
  internal abstract class CustomWindowMessage : IDisposable
  {
    /// <summary>
    /// Handle of receiver window
    /// </summary>
    private IntPtr _receiverHandle = IntPtr.Zero;

    private string _messageName = string.Empty;
    private Int32 _messageID;

    #region constructor
    /// <summary>
    /// GetMessageName is called here, before the derived constructor body runs. Overrides must not
    /// depend on fields that constructor sets.
    /// </summary>
    public CustomWindowMessage(IntPtr receiverHandle)
    {
      _receiverHandle = receiverHandle;
      RegisterMessage(this.GetMessageName());
    }
    #endregion

    #region Abstract methods
    /// <summary>
    /// Returns message name for registration
    /// </summary>
    /// <returns>Message name</returns>
    abstract protected string GetMessageName();
    /// <summary>
    /// For message processing
    /// Derived class have to implement this method
    /// </summary>
    public abstract IntPtr ProcessMessage(IntPtr wParam, IntPtr lParam);
    #endregion

    #region IDisposable
    public virtual void Dispose()
    {
      GC.SuppressFinalize(this);
    }
    #endregion

    /// <summary>
    /// When set, the receiver window disposes this object and removes it from its list during the
    /// next registered message it dispatches.
    /// </summary>
    public bool StopProcess;

    #region properties
    /// <summary>
    /// Message Name (WM_ADXXXXX)
    /// </summary>
    public string MessageName
    {
      get
      {
        return _messageName;
      }
    }
    /// <summary>
    /// Registered message ID
    /// </summary>
    public Int32 MessageID
    {
      get
      {
        return _messageID;
      }
    }
    #endregion

    #region private methods
    private void RegisterMessage(string messageName)
    {
      _messageName = messageName;
      // The receiver window matches incoming message numbers against this ID to pick the handler.
      _messageID = (Int32)WindowsAPI.OBDELIXRegisterWindowMessage(_messageName);
    }
    #endregion

    #region public methods
    /// <summary>
    /// Synchronously sends Custome Message
    /// </summary>
    /// <param name="wParam">First Argument</param>
    /// <param name="lParam">Second Argument</param>
    /// <returns>IntPtr (processing result)</returns>
    public IntPtr SendMessage(IntPtr wParam, IntPtr lParam, Mutex hMutexForCheckingBeforeProcessing)
    {
      // A zero receiver handle throws before any logging, waiting or sending.
      if (_receiverHandle == IntPtr.Zero)
      {
        throw (new Exception(this.GetType().Name + ". ReceiverHandle shoud be define."));
      }
      // When a check mutex is given, the call is logged and waited on before the message is sent.
      if (hMutexForCheckingBeforeProcessing != null)
      {
        Log.AddMessage(string.Format("{0}.SendMessage", this.GetType().Name));
        WindowsAPI.MutexBlock.Waiting(hMutexForCheckingBeforeProcessing, this.GetType().Name);
      }
      return WindowsAPI.SendMessage(_receiverHandle, MessageID, wParam, lParam);
    }

    /// <summary>
    /// Synchronously sends Custome Message
    /// </summary>
    /// <param name="wParam">First Argument</param>
    /// <param name="lParam">Second Argument</param>
    /// <returns>IntPtr (processing result)</returns>
    public IntPtr SendMessageSync(
      IntPtr wParam, IntPtr lParam,
      Mutex hSynchronizationMutex, Mutex hMutexForCheckingBeforeProcessing)
    {
      if (_receiverHandle == IntPtr.Zero)
      {
        throw (new Exception(this.GetType().Name + ". ReceiverHandle shoud be define."));
      }
      // This variant cannot run without a synchronization mutex.
      if (hSynchronizationMutex == null)
      {
        throw (new ArgumentException("hSynchronizationMutex is null"));
      }
      if (hMutexForCheckingBeforeProcessing != null)
      {
        Log.AddMessage(string.Format("{0}.SendMessageSync", this.GetType().Name));
        WindowsAPI.MutexBlock.Waiting(hMutexForCheckingBeforeProcessing, this.GetType().Name);
      }
      // The LogEvent brackets the whole send, so the log shows begin and end lines around it.
      using (LogEvent logEvent = new LogEvent(string.Format("{0}.SendMessageSync", this.GetType().Name)))
      {
        using (WindowsAPI.MutexBlock mutexBlock =
                 WindowsAPI.MutexBlock.GetInstance(hSynchronizationMutex, this.GetType().Name))
        {
          // duplication of message is denied
          if (mutexBlock == null || (mutexBlock != null && mutexBlock.IsExclusiveAccess))
          {
            return WindowsAPI.SendMessage(_receiverHandle, MessageID, wParam, lParam);
          }
          else
          {
            Log.AddWarning(this.GetType().Name + ".SendMessageSync.WaitForSingleObject != WAIT_OBJECT_0");
            return IntPtr.Zero;
          }
        }
      }
    }
    /// <summary>
    /// Asynchronously sends Custome Message
    /// </summary>
    /// <param name="wParam">First Argument</param>
    /// <param name="lParam">Second Argument</param>
    /// <returns>Does not return a value</returns>
    public void PostMessage(IntPtr wParam, IntPtr lParam, Mutex hMutexForCheckingBeforeProcessing)
    {
      if (_receiverHandle == IntPtr.Zero)
      {
        throw (new Exception(this.GetType().Name + ". ReceiverHandle shoud be define."));
      }
      if (hMutexForCheckingBeforeProcessing != null)
      {
        Log.AddMessage(string.Format("{0}.SendMessage", this.GetType().Name));
        WindowsAPI.MutexBlock.Waiting(hMutexForCheckingBeforeProcessing, this.GetType().Name);
      }
      // Returns without waiting for the receiver to process the message.
      WindowsAPI.PostMessage(_receiverHandle, MessageID, wParam, lParam);
    }
    #endregion
  }
}
