namespace ObroVik.OE
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Runtime.InteropServices;

  /// <summary>
  /// A class that implements a toolbar.
  /// </summary>
  /// <remarks>It serves as a parent for classes that represent specific toolbar types, ADXOEExplorerToolbar and ADXOEInspectorToolbar.<br/> To learn how to add custom toolbars to an add-in in the design time, see the topic <a href="obrovik_demo_projects.htm">Add-in Demo Projects</a>.</remarks>
  [ComVisible(false)]
  public class ADXOECustomToolbar : System.ComponentModel.Component
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Native toolbar object; stays null until SetProperties receives one, or until
		/// CheckInspectorObjects fetches it for an inspector copy. Every use checks for null first.
		/// </summary>
		internal IOEToolbar toolBarObj = null;
		/// <summary>
		/// Set from the native toolbar in SetProperties, or copied from the source in the inspector
		/// copy constructor; CheckInspectorObjects passes it to GetToolbar.
		/// </summary>
		internal int id;

    private ADXOEAddinModule module = null;
    internal ADXOECustomToolbars owner = null;
    internal ADXOEToolbarButtonCollection controls = null;
    private TextPositions textPosition = TextPositions.Bottom;
    private string toolBarName = string.Empty;
			
		private bool enabled = true;
		private bool visible = true;
		private ButtonImageSizes buttonImageSize = ButtonImageSizes.Normal;

		/// <summary>
		/// Creates a new toolbar by using a reference to an IContainer.
		/// </summary>
		/// <param name="container">A component container</param>
		/// <remarks>When you create a new toolbar with this constructor, the Component.Container property(<b>CType(Container, System.ComponentModel.IContainer)</b>) receives the value of the container argument.</remarks>
		public ADXOECustomToolbar(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Creates a new toolbar.
		/// </summary>
		/// <remarks>When you create a new toolbar by using the constructor, Component.Container property viz <b>Container</b> remains null (or Nothing if you use Visual Basic .NET).</remarks>
		public ADXOECustomToolbar()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed cleanup runs only on an explicit Dispose; a finalizer call with disposing
			// false skips straight to the base class.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

        // The button collection is disposed before the native toolbar is released, so buttons are
        // freed while their parent toolbar still exists.
        if (controls != null)
        {
          controls.Dispose();
        }

        if (toolBarObj != null)
        {
          // ReleaseComObject drops the runtime wrapper's reference, and the field is cleared so
          // Handle, Visible and Delete treat the toolbar as detached afterwards.
          System.Runtime.InteropServices.Marshal.ReleaseComObject(toolBarObj);
          toolBarObj = null;
        }

        // Removal from the owner must use Index before owner is cleared, because Index reads
        // owner.IndexOf(this). ADXOECustomToolbars.Dispose walks its list from the end so this
        // removal does not shift entries it has not reached yet.
        if (owner != null)
        {
          owner.RemoveAt(Index);
          owner = null;
        }
      }
      base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

    /// <summary>
    /// Returns the Outlook Express application.
    /// </summary>
    [
    Description("Returns the Outlook Express application."),
    DefaultValue(null),
    Browsable(false)
    ]
    public ADXOEApplication Application
    {
      get
      {
        // Throws a NullReferenceException when no add-in module has been assigned;
        // ADXOECustomToolbars.Add is what normally assigns one.
        return module.Application;
      }
    }

    /// <summary>
    /// Returns the toolbar's owner collection.
    /// </summary>
    [
    Description("Returns the toolbar's owner collection."),
    Browsable(false),
    DefaultValue(null)
    ]
    public ADXOECustomToolbars OwnerCollection
    {
      get
      {
        return owner;
      }
    }

    /// <summary>
    /// Returns or sets the add-in module component that the toolbar belongs to.
    /// </summary>
    [
    Browsable(false),
    DefaultValue(null),
    Description("Returns or sets the add-in module component that the toolbar belongs to..")
    ]
    public ADXOEAddinModule AddinModule
    {
      get
      {
        return module;
      }
      set
      {
        module = value;
      }
    }

    /// <summary>
    /// Returns or sets the toolbar's name.
    /// </summary>
    [
    Browsable(true),
    Description("Returns or sets the toolbar's name.")
    ]
    public string ToolbarName
    {
      get
      {
        return toolBarName;
      }
      set
      {
        toolBarName = value;
      }
    }

    /// <summary>
    /// Returns the toolbar window's handle (hwnd).
    /// </summary>
    /// <remarks>The property is available only at run time. It is always null (or Nothing if you use Visual Basic .NET) at design time.<br/>In the <b>OnStartupComplete</b> and <b>OnBeginShutDown</b> event handlers, the <b>Handle</b> property always returns <b>IntPtr.Zero</b>(<b>System.IntPtr.Zero</b>).</remarks>
    [
    Description("Returns the toolbar window's handle (hwnd)."),
    Browsable(false)
    ]
    public IntPtr Handle
    {
      get
      {
        // An inspector copy may not hold its native toolbar yet, so one lookup is tried before
        // falling back to IntPtr.Zero.
        CheckInspectorObjects();
        if (toolBarObj != null)
          return new IntPtr(toolBarObj.GetHandle());
        return IntPtr.Zero;
      }
    }

    /// <summary>
    /// Returns the collection of toolbar buttons.
    /// </summary>
    [
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
    TypeConverter(typeof(ADXOEControlCollectionConverter)),
    Browsable(true),
    Description("Controls of the toolbar.")
    ]
    public ADXOEToolbarButtonCollection Controls
    {
      get
      {
        return controls;
      }
    }

    /// <summary>
    /// Indicates whether the toolbar is enabled.
    /// </summary>
    [
    Description("Indicates whether the toolbar is enabled."),
    Browsable(true),
    DefaultValue(true)
    ]
    public bool Enabled
    {
      get
      {
        return enabled;
      }
      set
      {
        enabled = value;
        // Pushes the new state down to every top-level button; nested popup buttons are reached
        // only if a button's own Enabled setter passes it on.
        foreach (ADXOECustomControl control in Controls)
        {
          control.Enabled = value;
        }
      }
    }

    /// <summary>
    /// Determines whether the toolbar is visible or hidden.
    /// </summary>
    [
    Description("Determines whether the toolbar is visible or hidden."),
    Browsable(true),
    DefaultValue(true)
    ]
    public bool Visible
    {
      get
      {
        return visible;
      }
      set
      {
        // The native toolbar is updated when one is available. The field is always stored so that
        // SetProperties can apply it when the toolbar is created later.
        CheckInspectorObjects();
        if (toolBarObj != null)
        {
          toolBarObj.SetShown(Convert.ToInt32(value));
        }
        visible = value;
      }
    }

    /// <summary>
    /// Returns the toolbar's index number in the owner collection.
    /// </summary>
    [
    Description("Returns the toolbar's index number in the owner collection."),
    Browsable(false)
    ]
    public int Index
    {
      get
      {
        // Returns -1 when the collection no longer holds the toolbar, and throws when owner is
        // null, which is the case after Dispose or before Add.
        return owner.IndexOf(this);
      }
    }

    /// <summary>
    /// Specifies the position of the toolbar buttons' text descriptions.
    /// </summary>
    [
    Browsable(true),
    DefaultValue(TextPositions.Bottom),
    Description("Specifies the position of the toolbar buttons' text descriptions.")
    ]
    public TextPositions TextPosition
    {
      get
      {
        return textPosition;
      }
      set
      {
        textPosition = value;
      }
    }

    /// <summary>
    /// Specifies the size of the toolbar buttons' images.
    /// </summary>
    [
    DefaultValue(ButtonImageSizes.Normal),
    Description("Specifies the size of the toolbar buttons' images."),
    Browsable(true)
    ]
    public ButtonImageSizes ButtonImageSize
    {
      get
      {
        return buttonImageSize;
      }
      set
      {
        buttonImageSize = value;
      }
    }

    /// <summary>
    /// Deletes the toolbar.
    /// </summary>
    /// <remarks>To understand when you can use the method, read the topic <b>Creating Toolbars at Add-in Load Time</b> in the documentation that is available in two formats: <i><a href="obrovik_hh_readme_en_file_formats.htm">CHM</a></i> and <i><a href="obrovik_readme_en_file_formats.htm">HTML Help</a></i>.</remarks>
    [
    Description("Deletes the toolbar.")
    ]
    public void Delete()
    {
      // Nothing happens when no native toolbar can be found. Otherwise the native toolbar is
      // destroyed first, and the following Dispose then releases the wrapper and removes the
      // toolbar from its owner.
      CheckInspectorObjects();
      if (toolBarObj != null)
      {
        toolBarObj.Destroy();
        base.Dispose();
      }
    }

    /// <summary>
    /// Inspector copies made by the copy constructor have isInspector set and the id of their
    /// source. They look up their native toolbar lazily through the owner collection's current
    /// inspector window. Explorer toolbars and design-time instances return without a lookup.
    /// </summary>
    internal void CheckInspectorObjects()
    {
      if (toolBarObj != null)
      {
        return;
      }
      if (this is ADXOEInspectorToolbar)
      {
        ADXOEInspectorToolbar inspectorToolbar = (ADXOEInspectorToolbar) this;
        if (inspectorToolbar.IsInspector)
        {
          // Needs OwnerCollection, its Inspector and the inspector's CurrentItem all to be
          // non-null; any null in that chain throws.
          toolBarObj = inspectorToolbar.OwnerCollection.Inspector.CurrentItem.oeWindow.GetToolbar(inspectorToolbar.ID);
        }
      }
    }
    
    internal int ID
    {
      get
      {
        return id;
      }
    }

    /// <summary>
    /// Pushes the designer-set state onto a freshly created native toolbar: image size, tooltips,
    /// text position, buttons, and finally visibility. A null argument leaves the component
    /// unchanged.
    /// </summary>
    internal void SetProperties(IOEToolbar toolBarObj)
    {
      string cID;
      string cChannel;

      if (toolBarObj == null)
      {
        return;
      }

      IOEButton rootButtonObj = null;

      // The id and the reference are stored before anything else, so an exception thrown later
      // still leaves the toolbar attached to the native object.
      id = toolBarObj.GetID();
      this.toolBarObj = toolBarObj;

      // Maps the size option to square pixel sizes: Small is 16, Normal is 24 and Large is 32. Any
      // other value leaves the native default in place.
      switch (buttonImageSize)
      {
        case ButtonImageSizes.Small:
          this.toolBarObj.SetPictureSize(16, 16);
          break;
        case ButtonImageSizes.Normal:
          this.toolBarObj.SetPictureSize(24, 24);
          break;
        case ButtonImageSizes.Large:
          this.toolBarObj.SetPictureSize(32, 32);
          break;
      }
      this.toolBarObj.EnableTooltips(1);
      // Large buttons are turned on only when the text sits below the image; any other
      // TextPositions value passes 0.
      this.toolBarObj.SetLargeButtons(Convert.ToInt32(textPosition == TextPositions.Bottom));

      // Buttons are created in collection order, so the order on screen follows Controls.
      // CheckSeparator runs before each button is created.
      for (int i = 0; i < Controls.Count; i++)
      {
        cID = string.Empty;
        cChannel = string.Empty;
        Controls[i].CheckSeparator(this.toolBarObj);
        // cID and cChannel are always empty here.
        rootButtonObj = toolBarObj.CreateButton(Controls[i].Caption, cID, cChannel); 
        Controls[i].SetProperties(rootButtonObj);
        // Child buttons are built only for popup and split-popup styles. For any other style,
        // child controls are ignored.
        if (Controls[i].Controls.Count > 0)
        {
          if (Controls[i].Style == ButtonStyle.bsButtonPopup || Controls[i].Style == ButtonStyle.bsSplitButtonPopup)
          {
            CreateSubControls(rootButtonObj, Controls[i].Controls, Controls[i]);
          }
        }
      }
      // Visibility is applied last, after every button exists.
      this.toolBarObj.SetShown(Convert.ToInt32(Visible));
    }

    /// <summary>
    /// Recursive twin of the button loop in SetProperties. It builds sub-buttons under a native
    /// parent at any nesting depth, and only popup-style buttons are descended into. The control
    /// parameter is not read.
    /// </summary>
    private void CreateSubControls(IOEButton oeRootButtonObj, ADXOEToolbarButtonCollection controls, ADXOEToolbarButton control)
    {
      IOEButton oeButtonObj = null;
      for (int i = 0; i < controls.Count; i++)
      {
        controls[i].CheckSeparator(oeRootButtonObj);
        oeButtonObj = oeRootButtonObj.CreateSubButton(controls[i].Caption, string.Empty, string.Empty);
        controls[i].SetProperties(oeButtonObj);
        if (controls[i].Controls.Count > 0)
        {
          if ((controls[i].Style == ButtonStyle.bsButtonPopup) || (controls[i].Style == ButtonStyle.bsSplitButtonPopup))
          {
            CreateSubControls(oeButtonObj, controls[i].Controls, controls[i]);
          }
        }
      }
    }
  }

  /// <summary>
  /// A class that implements the Inspector toolbar.
  /// </summary>
  /// <remarks>
  /// In the Add-in Designer, you can add toolbars to the <b>Inspector Toolbars</b> child collection of the <b>Inspector Toolbars Collection</b> property. To understand how to add a custom toolbar at design time, see the topic <a href="obrovik_demo_projects.htm"><b>Add-in Demo Projects</b></a>
  /// </remarks>
  [DesignTimeVisible(true)]
  [ToolboxItem(false)]
  [ComVisible(false)]
  [ToolboxBitmap(typeof(ADXOEInspectorToolbar), "ADXOEInspectorCommandBar.bmp")]
  public class ADXOEInspectorToolbar : ADXOECustomToolbar
	{
    /// <summary>
    /// True only for copies made by the copy constructor; this flag is what enables the lazy native
    /// lookup in CheckInspectorObjects.
    /// </summary>
    private bool isInspector;
    /// <summary>
    /// The default covers both read and compose windows, matching the DefaultValue on Type.
    /// </summary>
    private InspectorBarType type = InspectorBarType.MailRead | InspectorBarType.MailCompose;

    #region Creator

    /// <summary>
    /// Creates a new custom toolbar with a reference to IContainer.
    /// </summary>
    /// <param name="container">Component container.</param>
    /// <remarks>When you create a new toolbar with this constructor, the Component.Container property (<b>Container</b>) receives the value of the container argument.</remarks>
    public ADXOEInspectorToolbar(System.ComponentModel.IContainer container)
    {
      container.Add(this);
      InitializeComponent();
    }

    /// <summary>
    /// Creates a new custom toolbar.
    /// </summary>
    /// <remarks>When you create a new toolbar by using the empty constructor, Component.Container property viz <b>Container</b> remains null (or Nothing if you use Visual Basic .NET).</remarks>
    public ADXOEInspectorToolbar()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Both arguments are ignored, so the toolbar keeps its default name and default window types.
    /// </summary>
    internal ADXOEInspectorToolbar(string toolBarName, InspectorBarType inspectorBarType)
    {
      InitializeComponent();
    }

    /// <summary>
    /// Per-window copy: it shares the source's id and is marked as an inspector copy.
    /// ButtonImageSize is not copied, so the copy uses Normal. The Visible setter runs while
    /// toolBarObj is null and only stores the value.
    /// </summary>
    internal ADXOEInspectorToolbar(ADXOEInspectorToolbar source)
    {
      InitializeComponent();
      this.type = source.type;
      this.id = source.ID;
      this.AddinModule = source.AddinModule;
      this.ToolbarName = source.ToolbarName;
      this.Enabled = source.Enabled;
      this.Visible = source.Visible;
      this.TextPosition = source.TextPosition;
      this.isInspector = true;
    }

    /// <summary>
    /// Hides the base InitializeComponent. Every constructor runs the base one first, then this
    /// one, so components and controls are both created.
    /// </summary>
    private void InitializeComponent()
    {
      controls = new ADXOEToolbarButtonCollection(this);
    }
    #endregion

    /// <summary>
    /// Indicates in which Outlook inspector window type the toolbar will be created: read or compose.
    /// </summary>
    /// <remarks>You can combine the <b>Read</b> and <b>Compose</b> types, however, there is one restriction. If both types are selected, the toolbar buttons are visible in both Inspector windows, and you are not able to handle the <b>OnUpdate</b> event of the button.</remarks>
    [
    Editor(typeof(ADXOEToolbarTypeEditor),typeof(System.Drawing.Design.UITypeEditor)),
    Description("Indicates the type of the Inspector window in which the toolbar is created."),
    Browsable(true),
    DefaultValue(InspectorBarType.MailRead | InspectorBarType.MailCompose),
    RefreshProperties(RefreshProperties.Repaint),
    TypeConverter(typeof(ADXOEToolbarTypeConvertor))
    ]
    public InspectorBarType Type
    {
      get
      {
        return type;
      }
      set 
      {
        type = value;
      }
    }

    internal bool IsInspector
    {
      get
      {
        return isInspector;
      }
    }

    /// <summary>
    /// Returns a detached copy owned by owner. It is not added to owner's list, so Index returns -1
    /// until something adds it. Each button is copied through the ADXOEToolbarButton copy
    /// constructor.
    /// </summary>
    internal ADXOEInspectorToolbar Clone(ADXOEInspectorToolbars owner)
    {
      ADXOEInspectorToolbar result = new ADXOEInspectorToolbar(this);
      result.owner = owner;
      for (int i = 0; i < controls.Count; i++)
      {
        result.controls.Add(new ADXOEToolbarButton(this.controls[i]));
      }
      return result;
    }
  }
}
