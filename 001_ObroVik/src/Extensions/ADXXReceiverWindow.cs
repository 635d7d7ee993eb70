using System.Windows.Forms;
using System;
using System.Collections;
using System.Text;

namespace ObroVik.Extensions
{
  /// <summary>
  /// Represents the window for receiving special messages
  /// </summary>
  internal class ADXXReceiverWindow : NativeWindow, IDisposable
  {
    #region Constants
    /// <summary>
    /// Result returned for a registered message that arrives while another handler is still
    /// running.
    /// </summary>
    private const int NoRealized = 10;
    #endregion

    #region private fields
    // collection of messages
    private ArrayList customMessages;
    private bool _execute = false;
    private int LastExecutedMessage;
    #endregion

    #region internal properties
    internal string ReceiverClassName = String.Empty;
    internal string ReceiverWindowName = String.Empty;
    #endregion

    #region constructor
    /// <summary>
    /// Constructor for COM-objects
    /// </summary>
    public ADXXReceiverWindow(string caption)
    {
      CreateParams cp = new CreateParams();
      // Fill in the CreateParams details.
      cp.Parent = ObroVik.Extensions.WindowsAPI.GetDesktopWindow();
      // we don't need maximize and minimize buttons
      cp.Style = 0x40000000;
      cp.Caption = caption;
      // Create the actual window
      CreateHandle(cp);
      // The list is created after CreateHandle; RegisterMessage checks for null because messages
      // can arrive during creation.
      customMessages = new ArrayList();
      if (Handle != IntPtr.Zero)
      {
        // One 255-char buffer is reused, first for the class name, then for the window text.
        StringBuilder strClassName = new StringBuilder(255);
        ObroVik.Extensions.WindowsAPI.GetClassName(Handle, strClassName, 255);
        ReceiverClassName = strClassName.ToString();
        ObroVik.Extensions.WindowsAPI.GetWindowText(Handle, strClassName, 255);
        ReceiverWindowName = strClassName.ToString();
      }
      else
      {
        ReceiverClassName = string.Empty;
        ReceiverWindowName = string.Empty;
      }
    }
    #endregion

    #region interface IDisposable
    /// <summary>
    /// To support IDisposable Interface for COMReceiverWindow object
    /// </summary>
    public void Dispose()
    {
      for (int i = 0; i < customMessages.Count; i++)
      {
        if (customMessages[i] != null)
        {
          ((CustomWindowMessage)customMessages[i]).Dispose();
        }
      }
      customMessages.Clear();
      customMessages = null;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Checks whether a CustomWindowMessage is registered for the message
    /// </summary>
    /// <param name="customWindowMessageType">The type of a custom message</param>
    /// <returns>true whether a CustomWindowMessage is registered for the message, otherwise false</returns>
    public bool Exists(Type customWindowMessageType)
    {
      for (int i = 0; i < customMessages.Count; i++)
      {
        // Exact type match only; instances of derived types do not count.
        if (customMessages[i].GetType() == customWindowMessageType)
        {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Adds message for receiving
    /// </summary>
    /// <param name="customWindowMessage">CustomWindowMessage derived object</param>
    public void AddReceiverCustomMessage(CustomWindowMessage customWindowMessage)
    {
      // Null is ignored. Nothing prevents adding the same ID twice, and every matching entry is
      // then dispatched.
      if (customWindowMessage == null)
      {
        return;
      }
      customMessages.Add(customWindowMessage);
    }
    #endregion

    #region internal properties

    /// <summary>
    /// Only for internal use.
    /// TopLevel window should implement own.
    /// With this property we avaid stack overflow
    /// </summary>
    internal bool Execute
    {
      get
      {
        return this._execute;
      }
      set
      {
        this._execute = value;
      }
    }
    #endregion

    #region private methods
    /// <summary>
    /// Checks whether it is a registered message for WndProc
    /// </summary>
    /// <param name="Msg">Message ID</param>
    /// <returns>Is it registered</returns>
    private bool RegisterMessage(int Msg)
    {
      bool res = false;
      if (customMessages != null)
      {
        for (int i = 0; i < customMessages.Count; i++)
        {
          if (((CustomWindowMessage)customMessages[i]).MessageID == Msg)
          {
            res = true;
          }
        }
      }
      return res;
    }
    #endregion

    #region overrides
    /// <summary>
    /// The WndProc overrides default processing
    /// </summary>
    /// <param name="m">Message</param>
    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
      if (RegisterMessage(m.Msg))
      {
        // Reentrancy guard: a registered message arriving while a handler runs, for example one
        // sent by that handler, gets NoRealized without dispatch.
        if (Execute)
        {
          m.Result = (IntPtr)NoRealized;
          return;
        }

        LastExecutedMessage = m.Msg;
        // There is no increment here, because removing entry i shifts the next entry into slot i.
        for (int i = 0; i < customMessages.Count; )
        {
          if (((CustomWindowMessage)customMessages[i]).MessageID == m.Msg)
          {
            try
            {
              this.Execute = true;
              // With several entries for one ID, m.Result ends up holding the last handler's
              // result.
              m.Result = ((CustomWindowMessage)customMessages[i]).ProcessMessage(m.WParam, m.LParam);
            }
            finally
            {
              this.Execute = false;
            }
          }
          // StopProcess is checked on every entry, matched or not, so any flagged entry is removed
          // during any registered dispatch.
          if (((CustomWindowMessage)customMessages[i]).StopProcess)
          {
            ((CustomWindowMessage)customMessages[i]).Dispose();
            customMessages[i] = null;
            customMessages.RemoveAt(i);
          }
          else
          {
            i++;
          }
        }
      }
      else
      {
        base.WndProc(ref m);
      }
    }
    #endregion
  }
}
