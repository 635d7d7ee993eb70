/*
 * Routes all logging through one static InfoLog created by the static initializer, so every caller
 * shares the same messages, indent depth and save settings. LogIndent and its subclass LogEvent
 * turn a using block into an indented section of that log.
 */
using System;

namespace ObroVik.Extensions
{
  internal class Log
  {
    /// <summary>
    /// This instance keeps at most the 10000 newest messages until SetCountLastMessages changes the
    /// cap.
    /// </summary>
    static IInfoLog _infoLog = new InfoLog(10000);

    public static void AddException(string mes, string detailedInfo)
    {
      _infoLog.AddException(mes, detailedInfo);
    }

    public static void AddSystemInfo(string info)
    {
      _infoLog.AddSystemInfo(info);
    }


    public static void AddMessage(string mes)
    {
      _infoLog.AddMessage(mes);
    }
    public static void AddWarning(string mes)
    {
      _infoLog.AddWarning(mes);
    }
    /// <summary>
    /// The indent depth is one counter shared by every thread that logs.
    /// </summary>
    public static void AddIndent()
    {
      _infoLog.AddIndent();
    }
    public static void RemoveIndent()
    {
      _infoLog.RemoveIndent();
    }
    public static void SetCountLastMessages(int count)
    {
      _infoLog.SetCountLastMessages(count);
    }
    public static string GetMessages()
    {
      return _infoLog.GetMessages();
    }
    public static void ShowMessages(string caption)
    {
      _infoLog.ShowMessages(caption);
    }
    public static void ClearMessages()
    {
      _infoLog.ClearMessages();
    }
    public static void Save(String fileName)
    {
      _infoLog.Save(fileName);
    }


    public static bool SaveLogToFilebyDefaultAfterAddingEachMessage
    {
      get
      {
        return _infoLog.SaveLogToFileByDefaultAfterAddingEachMessage;
      }
      set
      {
        _infoLog.SaveLogToFileByDefaultAfterAddingEachMessage = value;
      }
    }

    public static bool SaveLogToFilebyDefaultWhenManagerIsDisposed
    {
      get
      {
        return _infoLog.SaveLogToFileByDefaultWhenManagerIsDisposed;
      }
      set
      {
        _infoLog.SaveLogToFileByDefaultWhenManagerIsDisposed = value;
      }
    }

    public static string LogFileByDefault
    {
      get
      {
        return _infoLog.LogFileByDefault;
      }
      set
      {
        _infoLog.LogFileByDefault = value;
      }
    }
  }

  /// <summary>
  /// Construction raises the indent and Dispose lowers it, so nesting these in using blocks keeps
  /// the depth balanced. DoBefore runs first and DoAfter runs last.
  /// </summary>
  internal class LogIndent : IDisposable
  {
    public LogIndent()
    {
      this.DoBefore();
      Log.AddIndent();
    }
    public LogIndent(string message)
    {
      this.DoBefore();

      _message = message;
      // message must not be null; an empty message logs nothing but still indents.
      if (message.Length > 0)
      {
        Log.AddMessage(message);
      }
      Log.AddIndent();
    }
    private string _message = string.Empty;
    private bool _addBeginEndSuffix;
    public LogIndent(string message, bool addBeginEndSuffix)
    {
      this.DoBefore();

      _message = message;
      _addBeginEndSuffix = addBeginEndSuffix;
      // With the suffix, "{+name" is logged at the outer depth, and Dispose lowers the indent
      // before logging "{-name", so both markers line up. For example, at depth 0, "Load" gives
      // "{+Load", then inner lines prefixed "--", then "{-Load".
      if (_message.Length > 0 && _addBeginEndSuffix)
      {
        Log.AddMessage("{+" + _message);
      }
      Log.AddIndent();
    }
    public virtual void Dispose()
    {
      Log.RemoveIndent();

      // The single-argument constructor leaves _addBeginEndSuffix false, so its message gets no
      // closing line.
      if (_message.Length > 0 && _addBeginEndSuffix)
      {
        Log.AddMessage("{-" + _message);
      }

      this.DoAfter();
    }
    public virtual void DoBefore()
    {
    }

    public virtual void DoAfter()
    {
    }
  }

  #region Event - класс для логирования событий
  /// <summary>
  /// Представляет сообщение в логе, которое оформляется как #Event.
  /// </summary>
  internal class LogEvent : LogIndent
  {
    public LogEvent(string message)
      : base("Event " + message, true)
    {
    }
    /// <summary>
    /// Runs from the base constructor, before this class's constructor body. Each LogEvent block is
    /// framed by empty entries that still carry the time and thread id.
    /// </summary>
    public override void DoBefore()
    {
      Log.AddMessage(string.Empty);
    }
    public override void DoAfter()
    {
      Log.AddMessage(string.Empty);
    }
  }
  #endregion
}
