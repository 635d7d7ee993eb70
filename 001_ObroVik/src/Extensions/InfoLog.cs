/*
 * Keeps an in-memory diagnostic log in three parts: system-info lines without duplicates, full
 * exception records, and a capped list of timestamped messages stored newest first. Every message
 * path runs through InternalAddMessage. It applies the current indent depth, trims the list to the
 * cap and, if that option is on, rewrites the whole log to the default file. GetMessages joins the
 * three parts into one text, which Save writes to disk and ShowMessages shows in a modal window.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace ObroVik.Extensions
{
  internal class InfoLog : IInfoLog, IDisposable
  {
    private static string _additionalVersionIdentifier = "May 08";
    public InfoLog(int countLastMessages)
    {
      // A cap of zero or less makes InternalAddMessage drop every message; exceptions and system
      // info are still kept.
      _countLastMessages = countLastMessages;
      this.AddSystemInfo("AdditionalVersionIdentifier: " + _additionalVersionIdentifier);
    }

    int _countLastMessages;
    int _indentCount;
    bool _saveLogToFileByDefaultAfterAddingEachMessage;
    bool _saveLogToFileByDefaultWhenManagerIsDisposed;
    string _indent = "--";
    string _exceptionPrefix = " | ";
    string _logFileByDefault = @"C:\ADXXOlLog.txt";
    System.Collections.Specialized.StringCollection _messages = new System.Collections.Specialized.StringCollection();
    System.Collections.Specialized.StringCollection _systemInfo = new System.Collections.Specialized.StringCollection();
    System.Collections.Specialized.StringCollection _exceptions = new System.Collections.Specialized.StringCollection();

    /// <summary>
    /// Messages are inserted at index 0, so removing from the end drops the oldest. With a cap of
    /// 3, a fourth message pushes out the first.
    /// </summary>
    private void PutToRightsCountLastMessages()
    {
      while (_messages.Count > _countLastMessages)
      {
        _messages.RemoveAt(_messages.Count - 1);
      }
    }

    private void InternalAddMessage(string mes)
    {
      // The lock covers the insert, the trim and the optional file save, so calls from several
      // threads run these steps one caller at a time.
      lock (_messages)
      {
        if (_countLastMessages > 0)
        {
          string ind = string.Empty;
          // Each indent level adds the two-character _indent, so depth 2 puts "----" before the
          // text.
          for (int i = 1; i <= _indentCount; i++)
          {
            ind += _indent;
          }
          // Each entry is local time, a tab, the managed thread id, a tab, then the indent and the
          // text.
          _messages.Insert(0, DateTime.Now.ToString() + "\t" + Thread.CurrentThread.ManagedThreadId.ToString() + "\t" + ind + mes);
          PutToRightsCountLastMessages();
          if (_saveLogToFileByDefaultAfterAddingEachMessage)
          {
            this.Save(this._logFileByDefault);
          }
        }
      }
    }

    public void AddException(string mes, string detailedInfo)
    {
      string exceptionTimeString = DateTime.Now.ToString();
      // The full record with detailedInfo goes only to _exceptions, while the message list gets
      // four framed lines. Because each insert goes to the front, the log shows them as prefix,
      // mes, time, prefix.
      _exceptions.Add(mes + Environment.NewLine + "Exception time: " + exceptionTimeString + Environment.NewLine + detailedInfo + Environment.NewLine);
      this.InternalAddMessage(_exceptionPrefix);
      this.InternalAddMessage(_exceptionPrefix + "Exception time: " + exceptionTimeString);
      this.InternalAddMessage(_exceptionPrefix + mes);
      this.InternalAddMessage(_exceptionPrefix);
    }

    public void AddSystemInfo(string info)
    {
      // Exact duplicates are skipped, so repeated calls with the same text keep one line.
      if (_systemInfo.IndexOf(info) == -1)
      {
        _systemInfo.Add(info);
      }
    }

    internal void AddCurrentMethod()
    {
    }

    public void AddMessage(string mes)
    {
      this.InternalAddMessage(mes);
    }

    public void AddWarning(string mes)
    {
      this.InternalAddMessage("*!* " + mes);
    }

    public void AddIndent()
    {
      _indentCount++;
    }

    public void RemoveIndent()
    {
      // Clamped at zero, so an unmatched RemoveIndent leaves the depth at 0.
      _indentCount = Math.Max(_indentCount - 1, 0);
    }

    public void SetCountLastMessages(int count)
    {
      _countLastMessages = count;
      // Lowering the cap trims the oldest messages at once rather than on the next add.
      PutToRightsCountLastMessages();
    }

    public string GetMessages()
    {
      // The output has three sections. Each has a heading, an underline, then its entries, each
      // preceded by a line break, and messages appear newest first.
      System.Text.StringBuilder res = new System.Text.StringBuilder();
      string stubstr = string.Empty;
      for (int i = 0; i < _systemInfo.Count; i++)
      {
        stubstr += Environment.NewLine + _systemInfo[i];
      }
      res.Append(Environment.NewLine);
      res.Append("System Info:");
      res.Append(Environment.NewLine);
      res.Append("===========");
      res.Append(Environment.NewLine);
      res.Append(stubstr);
      stubstr = string.Empty;
      for (int i = 0; i < _exceptions.Count; i++)
      {
        stubstr += Environment.NewLine + _exceptions[i];
      }
      res.Append(Environment.NewLine);
      res.Append("Exceptions:");
      res.Append(Environment.NewLine);
      res.Append("===========");
      res.Append(Environment.NewLine);
      res.Append(stubstr);
      stubstr = string.Empty;
      for (int i = 0; i < _messages.Count; i++)
      {
        stubstr += Environment.NewLine + _messages[i];
      }
      res.Append(Environment.NewLine);
      res.Append("Log:");
      res.Append(Environment.NewLine);
      res.Append("===========");
      res.Append(Environment.NewLine);
      res.Append(stubstr);
      return res.ToString();
    }

    private void SaveAs_Click(object sender, EventArgs e)
    {
      // Cancelling the dialog saves nothing.
      SaveFileDialog saveFileDlg = new SaveFileDialog();
      saveFileDlg.Filter = "Text files (*.txt)|*.txt";
      saveFileDlg.DefaultExt = "txt";
      saveFileDlg.InitialDirectory = @"c:\";
      if (saveFileDlg.ShowDialog() == DialogResult.OK)
      {
        this.Save(saveFileDlg.FileName);
      }
    }
    public void ShowMessages(string caption)
    {
      // ShowDialog blocks until the window closes. The text is taken once before the window is
      // shown, so messages added while it is open do not appear.
      Form frmMain = new Form();
      MainMenu mainMenu = new MainMenu();
      MenuItem item = new MenuItem();
      TextBox textBox = new TextBox();

      frmMain.SuspendLayout();

      frmMain.Text = caption;
      frmMain.Menu = mainMenu;

      mainMenu.MenuItems.AddRange(new MenuItem[] { item });

      item.Text = "Save as ...";
      item.Click += new EventHandler(SaveAs_Click);

      textBox.Multiline = true;
      textBox.AcceptsReturn = true;
      textBox.Dock = DockStyle.Fill;
      textBox.ScrollBars = ScrollBars.Both;
      frmMain.Controls.Add(textBox);

      textBox.Text = this.GetMessages();

      frmMain.ResumeLayout(false);
      frmMain.PerformLayout();
      frmMain.ShowDialog();

      frmMain.Dispose();
      frmMain = null;
    }

    public bool SaveLogToFileByDefaultAfterAddingEachMessage
    {
      get
      {
        return _saveLogToFileByDefaultAfterAddingEachMessage;
      }
      set
      {
        _saveLogToFileByDefaultAfterAddingEachMessage = value;
      }
    }

    public bool SaveLogToFileByDefaultWhenManagerIsDisposed
    {
      get
      {
        return _saveLogToFileByDefaultWhenManagerIsDisposed;
      }
      set
      {
        _saveLogToFileByDefaultWhenManagerIsDisposed = value;
      }
    }

    public string LogFileByDefault
    {
      get
      {
        return _logFileByDefault;
      }
      set
      {
        _logFileByDefault = value;
      }
    }
    public void ClearMessages()
    {
      _messages.Clear();
    }
    public void Save(String fileName)
    {
      System.IO.FileStream fs = null;
      System.IO.StreamWriter sw = null;
      // A missing directory is created first; a bare file name has no directory part and skips
      // this step.
      string directory = System.IO.Path.GetDirectoryName(fileName);
      if (!string.IsNullOrEmpty(directory) && !System.IO.Directory.Exists(directory))
      {
        System.IO.Directory.CreateDirectory(directory);
      }
      try
      {
        // FileMode.Create truncates an existing file, so each save replaces it with the full
        // current log.
        fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
        sw = new System.IO.StreamWriter(fs);
        sw.WriteLine(this.GetMessages());
        sw.Close();
        fs.Close();
      }
      catch (Exception ex)
      {
        // On failure the streams are closed and the exception is thrown again to the caller.
        if (sw != null)
        {
          sw.Close();
        }
        if (fs != null)
        {
          fs.Close();
        }
        throw ex;
      }
    }
    public void Dispose()
    {
      // The collections are set to null, so adding or reading messages afterwards throws
      // NullReferenceException.
      _messages.Clear();
      _messages = null;
      _systemInfo.Clear();
      _systemInfo = null;
      _exceptions.Clear();
      _exceptions = null;
    }
  }
}
