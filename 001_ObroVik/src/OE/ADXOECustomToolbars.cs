namespace ObroVik.OE
{
  using System;
  using System.ComponentModel;
  using System.Collections;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Class that serves as a parent for classes
  /// that represent custom toolbar collections in Microsoft
  /// Outlook.
  /// </summary>
  [ComVisible(false)]
  public class ADXOECustomToolbars : System.Collections.ReadOnlyCollectionBase, System.IDisposable
	{
    /// <summary>
    /// Guards against repeated Dispose calls; later calls only suppress finalization again.
    /// </summary>
    private bool disposed = false;
    private ADXOEApplication application;

    #region Major Functions

    internal ADXOECustomToolbars(ADXOEApplication application)
    {
      this.application = application;
    }

    /// <summary>
    /// Disposes the collection.
    /// </summary>
    public void Dispose()
    {
      if (!disposed)
      {
        disposed = true;
        // Runs backwards because each toolbar's Dispose removes itself from InnerList by index.
        for (int i = Count - 1; i >= 0; i--)
        {
          ((ADXOECustomToolbar) InnerList[i]).Dispose();
        }
        application = null;
      }
      System.GC.SuppressFinalize(this);
    }
    #endregion

    /// <summary>
    /// Returns the Outlook Express application.
    /// </summary>
    /// <remarks>The property returns null (or Nothing if you use Visual Basic .NET) at design time.</remarks>
    public ADXOEApplication Application
    {
      get
      {
        return application;
      }
    }

    /// <summary>
    /// Adding the same toolbar twice is a no-op that returns the existing reference. On success,
    /// the collection becomes the owner and the add-in module is copied from the application.
    /// Requires a non-null application.
    /// </summary>
    internal ADXOECustomToolbar Add(ADXOECustomToolbar toolbar)
    {
      if (InnerList.Contains(toolbar))
        return toolbar;
      else
      {
        if (InnerList.Add(toolbar) >= 0)
        {
          toolbar.owner = this;
          toolbar.AddinModule = application.AddinModule;
          return toolbar;
        }
        else
          return null;
      }
    }

    /// <summary>
    /// The base collection has no inspector and ignores any assignment; only ADXOEInspectorToolbars
    /// stores one.
    /// </summary>
    internal virtual ADXOEInspector Inspector
    {
      get
      {
        return null;
      }
      set
      {
      }
    }


    internal void RemoveAt(int index)
    {
      InnerList.RemoveAt(index);
    }

    internal int IndexOf(ADXOECustomToolbar toolbar)
    {
      return InnerList.IndexOf(toolbar);
    }

    /// <summary>
    /// Searches the add-in module's design container rather than this collection, so toolbars not
    /// yet added here are still found. The first name match wins, and the result is null when there
    /// is no container.
    /// </summary>
    internal ADXOEExplorerToolbar ExplorerToolbarByName(string toolbarName)
    {
      System.ComponentModel.IContainer container = application.AddinModule.GetContainer();
      if (container != null)
      {
        for (int i = 0; i < container.Components.Count; i++)
        {
          if ((container.Components[i] is ADXOEExplorerToolbar) && (((ADXOEExplorerToolbar) container.Components[i]).ToolbarName == toolbarName))
          {
            return (ADXOEExplorerToolbar) container.Components[i];
          }
        }
      }
      return null;
    }

    internal ADXOEInspectorToolbar InspectorToolbarByName(string toolbarName)
    {
      System.ComponentModel.IContainer container = application.AddinModule.GetContainer();
      if (container != null)
      {
        for (int i = 0; i < container.Components.Count; i++)
        {
          if ((container.Components[i] is ADXOEInspectorToolbar) && (((ADXOEInspectorToolbar) container.Components[i]).ToolbarName == toolbarName))
          {
            return (ADXOEInspectorToolbar) container.Components[i];
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Returns null, without adding anything, when the module has no container.
    /// </summary>
    internal ADXOECustomToolbar AddToContainer(ADXOECustomToolbar toolbar)
    {
      if (application.AddinModule.GetContainer() != null)
      {
        application.AddinModule.GetContainer().Add(toolbar);
        return toolbar;
      }
      else
        return null;
    }
  }

  /// <summary>
  /// Represents a collection of <b>ADXOEExplorerToolbar</b> objects.
  /// </summary>
  [ComVisible(false)]
  public class ADXOEExplorerToolbars : ADXOECustomToolbars
	{
    internal ADXOEExplorerToolbars(ADXOEApplication application) : base(application)
    {
    }

    /// <summary>
    /// Returns the <b>ADXOEExplorerToolbar</b> object according to the specified index number.
    /// </summary>
    /// <param name="index">An integer that represents the position of the <b>ADXOEExplorerToolbar</b> in the collection.</param>
    /// <returns>The <b>ADXOEExplorerToolbar</b> object at the specified index.</returns>
    /// <remarks>The index value is zero-based.</remarks>
    public ADXOEExplorerToolbar this[int index]
    {
      get
      {
        return (ADXOEExplorerToolbar) InnerList[index];
      }
    }

    /// <summary>
    /// Returns the <b>ADXOEExplorerToolbar</b> object according to the specified name.
    /// </summary>
    /// <param name="name">A string that represents the toolbar name.</param>
    /// <returns>The <b>ADXOEExplorerToolbar</b> object at the specified index.</returns>
    public ADXOEExplorerToolbar this[string name]
    {
      get
      {
        foreach (ADXOEExplorerToolbar toolbar in InnerList)
        {
          if (toolbar.ToolbarName == name)
          {
            return toolbar;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Adds a new explorer toolbar with the specified parameters.
    /// </summary>
    /// <param name="toolbarName">A string that represents the toolbar name.</param>
    /// <param name="buttonImageSize">A <b>ButtonImageSizes</b> object that determines the buttons image sizes.</param>
    /// <param name="textPosition">A <b>TextPositions</b> object that determines the buttons text position.</param>
    /// <returns>The <b>ADXOEExplorerToolbar</b> object reference.</returns>
    /// <remarks>You can change some properties of the <b>ADXOEExplorerToolbar</b> object only if you add the toolbar at Add-in Load Time. For more details, read the Help topic <b>Creating Toolbars at Add-in Load Time</b>.</remarks>
    public ADXOEExplorerToolbar Add(string toolbarName,
      ButtonImageSizes buttonImageSize,
      TextPositions textPosition)
    {
      // With no design container, no toolbar is created and null is returned. Null or empty names
      // also yield null.
      if (Application.AddinModule.GetContainer() == null)
        return null;

      if (toolbarName == null || toolbarName == string.Empty)
        return null;
      
      // Reuses an existing container component with the same name, so the size and position
      // arguments are ignored for it.
      ADXOEExplorerToolbar result = ExplorerToolbarByName(toolbarName);
      if (result == null)
      {
        result = new ADXOEExplorerToolbar();
        result.ToolbarName = toolbarName;
        // Added to this collection before the properties are set, which also assigns the owner and
        // module.
        Add(result);
        result.ButtonImageSize = buttonImageSize;
        result.TextPosition = textPosition;
        Application.AddinModule.InternalAddToolbar(result);

        AddToContainer(result);
      }
      return result;
    }
  }

  /// <summary>
  /// Collection of ADXOEInspectorToolbar objects tied to the inspector window stored in Inspector.
  /// </summary>
  [ComVisible(false)]
  public class ADXOEInspectorToolbars : ADXOECustomToolbars
	{
    private ADXOEInspector inspector = null;

    internal ADXOEInspectorToolbars(ADXOEApplication application) : base(application)
    {
    }

    /// <summary>
    /// Returns the <b>ADXOEInspectorToolbar</b> object according to the specified index number.
    /// </summary>
    /// <param name="index">An integer that represents the position of the <b>ADXOEInspectorToolbar</b> in the collection.</param>
    /// <returns>The <b>ADXOEInspectorToolbar</b> object at the specified index.</returns>
    /// <remarks>The index value is zero-based.</remarks>
    public ADXOEInspectorToolbar this[int index]
    {
      get
      {
        return (ADXOEInspectorToolbar) InnerList[index];
      }
    }

    /// <summary>
    /// Returns the <b>ADXOEInspectorToolbar</b> object according to the specified name.
    /// </summary>
    /// <param name="name">A string that represents the toolbar name.</param>
    /// <returns>The <b>ADXOEInspectorToolbar</b> object at the specified index.</returns>
    public ADXOEInspectorToolbar this[string name]
    {
      get
      {
        foreach (ADXOECustomToolbar toolbar in InnerList)
        {
          if (toolbar.ToolbarName == name)
          {
            // The cast throws if a non-inspector toolbar with this name is in the list.
            return (ADXOEInspectorToolbar) toolbar;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Read by CheckInspectorObjects to find the native toolbar for an inspector copy.
    /// </summary>
    internal override ADXOEInspector Inspector
    {
      get
      {
        return inspector;
      }
      set
      {
        inspector = value;
      }
    }
  }
}
