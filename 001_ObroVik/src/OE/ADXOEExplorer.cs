using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ObroVik.OE 
{

#pragma warning disable 0618

  /// <summary>
  /// The <see cref="ADXOEExplorer"/> object represents an Outlook Explorer window containing items in a folder.
  /// </summary>
  [ComVisible(false)]
  public class ADXOEExplorer : IDisposable, System.Windows.Forms.IWin32Window
	{
    private ADXOEApplication application;
    private ADXOESelection selection;

    internal ADXOEExplorer(ADXOEApplication application)
    {
      this.application = application;
      // One selection object is created per explorer and kept until Dispose.
      this.selection = new ADXOESelection(this, application); 
    }

    /// <summary>
    /// The Dispose method. </summary>
    public void Dispose()
    {
      // The selection is cleared after disposal, so a second Dispose call skips it.
      if (this.selection != null)
      {
        this.selection.Dispose();
        this.selection = null;
      }

      this.application = null;
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Returns an <see cref="ADXOEApplication" /> object representing the Outlook application. </summary>
    public ADXOEApplication Application
    {
      get
      {
        return this.application;
      }
    }

    /// <summary>
    /// Returns an <see cref="ADXOESelection"/> object representing the item or items selected in an Explorer window. </summary>
    public ADXOESelection Selection
    {
      get
      {
        return this.selection;
      }
    }

    /// <summary>
    /// Returns an <see cref="ADXOEFolder"/> object representing the active folder displayed in an Explorer window. </summary>
    /// <remarks> 
    /// The folder returned for this property depends apon the active Explorer window. 
    /// The <b>ADXOEFolder</b> object returned, represents the current folder displayed in the active 
    /// Explorer window in the <b>Read</b> property, and the folder that you want to make current in the 
    /// <b>Write</b> property. </remarks>
    public ADXOEFolder CurrentFolder
    {
      get
      {
        // The client reports only the selected folder's entry id. The folder object is then looked
        // up by that id in the application's Folders collection.
        int entryId = this.application.AddinModule.oeAPI.GetSelectedFolderID();
        return this.application.Folders.IndexOf(entryId);
      } 
      set
      {
        // Only the entry id of the given folder is passed to the client, which switches the
        // displayed folder.
        this.application.AddinModule.oeAPI.SetSelectedFolderID(value.EntryID);
      }
    }

    /// <summary>
    /// Returns an <see cref="ADXOEExplorerMenubar" /> object representing the menubar contains menus in an Outlook Explorer window. </summary>
    public ADXOEExplorerMenubar Menubar
    {
      get
      {
        // The menu bar and toolbars are held by the application, so every explorer returns the
        // same instances.
        return this.application.menubar;
      }
    }

    /// <summary>
    /// Returns an <see cref="ADXOEExplorerToolbars"/> collection object represents all toolbars in an Explorer window. </summary>
    public ADXOEExplorerToolbars Toolbars
    {
      get
      {
        return this.application.toolbars;
      }
    }

    /// <summary>
    /// Gets or sets the distance, in pixels, between the left edge of the window and the left edge of the screen. </summary>
    public int Left
    {
      get
      {
        // Without a main window the position and size getters report 0 rather than failing. The
        // setters do nothing.
        if (this.Handle == IntPtr.Zero)
            return 0;
        Win32API.RECT r = new Win32API.RECT();
        // Handle is read several times in one property, each time through the native call. The
        // window is looked up afresh each time.
        Win32API.GetWindowRect(this.Handle, out r);                
        return r.Left;
      }
      set
      {
        if (this.Handle == IntPtr.Zero) return;
        Win32API.RECT r = new Win32API.RECT();
        Win32API.GetWindowRect(this.Handle, out r);
        
        // The current Top is read back so only the horizontal position changes. SWP_NOSIZE makes
        // the 0,0 size arguments ignored. For a window at (100,50), setting Left to 300 moves it
        // to (300,50).
        Win32API.SetWindowPos(this.Handle, IntPtr.Zero, value, r.Top, 0, 0, Win32API.SWP_NOZORDER | Win32API.SWP_NOSIZE | Win32API.SWP_NOACTIVATE);
      }
    }

    /// <summary>
    /// Gets or sets the distance, in pixels, between the top edge of the window and the top edge of the screen. </summary>
    public int Top
    {
      get
      {
        if (this.Handle == IntPtr.Zero)
          return 0;
        Win32API.RECT r = new Win32API.RECT();
        Win32API.GetWindowRect(this.Handle, out r);
        return r.Top;
      }
      set
      {
        if (this.Handle == IntPtr.Zero) 
          return;
        Win32API.RECT r = new Win32API.RECT();
        Win32API.GetWindowRect(this.Handle, out r);

        // The current Left is kept and SWP_NOSIZE makes the 0,0 size ignored. For a window at
        // (100,50), setting Top to 20 moves it to (100,20).
        Win32API.SetWindowPos(this.Handle, IntPtr.Zero, r.Left, value, 0,0, 
          Win32API.SWP_NOZORDER | Win32API.SWP_NOSIZE | Win32API.SWP_NOACTIVATE);
      }
    }

    /// <summary>
    /// Gets or sets the height, in pixels, of the window. </summary>
    public int Height
    {
      get
      {
        if (this.Handle == IntPtr.Zero)
          return 0;
        Win32API.RECT r = new Win32API.RECT();
        Win32API.GetWindowRect(this.Handle, out r);

        return r.Height;
      }
      set
      {
        if (this.Handle == IntPtr.Zero) 
          return;
        Win32API.RECT r = new Win32API.RECT();
        Win32API.GetWindowRect(this.Handle, out r);

        // SWP_NOMOVE makes the 0,0 position ignored, and the width is taken from the current
        // rectangle. For an 800x600 window, setting Height to 400 gives 800x400.
        Win32API.SetWindowPos(this.Handle, IntPtr.Zero,	0, 0, r.Width, value, 
          Win32API.SWP_NOACTIVATE | Win32API.SWP_NOMOVE | Win32API.SWP_NOZORDER);
      }
    }

    /// <summary>
    /// Gets or sets the width, in pixels, of the window. </summary>
    public int Width
    {
      get
      {
        if (this.Handle == IntPtr.Zero)
          return 0;
        Win32API.RECT r = new Win32API.RECT();
        Win32API.GetWindowRect(this.Handle, out r);

        return r.Width;
      }
      set
      {
        if (this.Handle == IntPtr.Zero) 
          return;
        Win32API.RECT r = new Win32API.RECT();
        Win32API.GetWindowRect(this.Handle, out r);

        // SWP_NOMOVE makes the 0,0 position ignored, and the height is taken from the current
        // rectangle. For an 800x600 window, setting Width to 1000 gives 1000x600.
        Win32API.SetWindowPos(this.Handle, IntPtr.Zero,	0, 0, value, r.Height,	
          Win32API.SWP_NOACTIVATE | Win32API.SWP_NOMOVE | Win32API.SWP_NOZORDER);
      }
    }

    /// <summary>
    /// Returns a handle to the window. </summary>
    public IntPtr Handle
    {
      get
      {
        try
        {
          // The window handle is fetched again on every read and never cached. Any exception from
          // the native call gives IntPtr.Zero, which every sizing member and Activate treat as "no
          // window".
          return (new IntPtr(this.application.AddinModule.oeAPI.GetOEMainWindow()));
        }
        catch
        {
          return IntPtr.Zero;
        }
      }
    }

    /// <summary>
    /// Activates a window, moves it to the top of the stack, and assigns it keyboard focus. </summary>
    public void Activate()
    {
        // Does nothing when no main window handle can be obtained.
        if (this.Handle == IntPtr.Zero)
            return;
        Win32API.SetActiveWindow(this.Handle);
    }

    /// <summary>
    /// Occurs when the user switches to a different item in a folder using the user interface (UI) or programmatically. </summary>
    [Description("Occurs when the user switches to a different item in a folder using the user interface (UI) or programmatically.")]
    public event OBDELIX_OnSelectionChange SelectionChange;

    /// <summary>
    /// Occurs when the explorer goes to a new folder, either as a result of user action or through program code. </summary>
    [Description("Occurs when the explorer goes to a new folder, either as a result of user action or through program code.")]
    public event OBDELIX_OnFolderSwitch FolderSwitch;

    /// <summary>
    /// Occurs when an <see cref="ADXOEExplorer" /> becomes the active window, either as a result of user action or through program code. </summary>
    [Description("Occurs when an explorer becomes the active window, either as a result of user action or through program code.")]
    public event System.EventHandler ExplorerActivate;
    /// <summary>
    /// Occurs when an <see cref="ADXOEExplorer" /> stops being the active window, either as a result of user action or through program code. </summary>
    [Description("Occurs when an explorer stops being the active window, either as a result of user action or through program code.")]
    public event System.EventHandler ExplorerDeactivate;
    internal void DoSelectionChange()
    {
      // A subscriber's exception is passed to DoError and not rethrown. The container components
      // below are therefore still notified even when a handler fails.
      if (this.SelectionChange != null)
      {
        try
        {
          this.SelectionChange(this);
        }
        catch (Exception ex)
        {
          this.application.AddinModule.DoError(this, ADXOEExternalException.Wrap(ex));
        }
      }

      // After this explorer's own handlers run, every ADXOEEvents component in the add-in module's
      // container gets the same event, in container order. A null container skips this step.
      System.ComponentModel.IContainer container = application.AddinModule.GetContainer();
      if (container != null)
      {
        for (int i = 0; i < container.Components.Count; i++)
          if (container.Components[i] is ADXOEEvents)
            (container.Components[i] as ADXOEEvents).DoSelectionChange(this);
      }
    }
    
    internal void DoFolderSwitch()
    {
      // Same order as DoSelectionChange: own handlers first, with any exception reported through
      // DoError, then the ADXOEEvents components.
      if (this.FolderSwitch != null)
      {
        try
        {
          this.FolderSwitch(this);
        }
        catch (Exception ex)
        {
          this.application.AddinModule.DoError(this, ADXOEExternalException.Wrap(ex));
        }
      }

      System.ComponentModel.IContainer container = application.AddinModule.GetContainer();
      if (container != null)
      {
        for (int i = 0; i < container.Components.Count; i++)
          if (container.Components[i] is ADXOEEvents)
            (container.Components[i] as ADXOEEvents).DoFolderSwitch(this);
      }
    }
    
    internal void DoExplorerActivate()
    {
      // Same order as DoSelectionChange: own handlers first, with any exception reported through
      // DoError, then the ADXOEEvents components.
      if (this.ExplorerActivate != null)
      {
        try
        {
          this.ExplorerActivate(this, EventArgs.Empty);
        }
        catch (Exception ex)
        {
          this.application.AddinModule.DoError(this, ADXOEExternalException.Wrap(ex));
        }
      }

      System.ComponentModel.IContainer container = application.AddinModule.GetContainer();
      if (container != null)
      {
        for (int i = 0; i < container.Components.Count; i++)
          if (container.Components[i] is ADXOEEvents)
            (container.Components[i] as ADXOEEvents).DoExplorerActivate(this);
      }
    }
    
    internal void DoExplorerDeactivate()
    {
      // Same order as DoSelectionChange: own handlers first, with any exception reported through
      // DoError, then the ADXOEEvents components.
      if (this.ExplorerDeactivate != null)
      {
        try
        {
          this.ExplorerDeactivate(this, EventArgs.Empty);
        }
        catch (Exception ex)
        {
          this.application.AddinModule.DoError(this, ADXOEExternalException.Wrap(ex));
        }
      }

      System.ComponentModel.IContainer container = application.AddinModule.GetContainer();
      if (container != null)
      {
        for (int i = 0; i < container.Components.Count; i++)
          if (container.Components[i] is ADXOEEvents)
            (container.Components[i] as ADXOEEvents).DoExplorerDeactivate(this);
      }
    }
	}

} // namespace ObroVik.OE
