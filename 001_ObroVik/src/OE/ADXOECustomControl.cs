namespace ObroVik.OE
{
	using System.Windows.Forms;
	using System;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	
	/// <summary>
	/// Base for toolbar and menu controls. Public setters check for a change, bind the native
	/// object through CheckInspectorObjects, push the value through the matching Do* hook, and only
	/// then store it, so the stored value follows the native call.
	/// </summary>
	public abstract class ADXOECustomControl: System.ComponentModel.Component
	{
		internal abstract void CheckInspectorObjects();
		internal abstract void DoDelete();
		internal abstract void DoSetBeginGroup(bool value);
		internal abstract void DoSetCaption(string value);
		internal abstract void DoGetChecked(ref bool value);
		internal abstract void DoSetChecked(bool value);
		internal abstract void DoSetEnabled(bool value);
		internal abstract void DoSetVisible(bool value);

		/// <summary>
		/// Native IDs start at -1, meaning no native object yet. The copy constructor carries all
		/// four across, so a clone addresses the same native buttons.
		/// </summary>
		int id = -1;
		int idSeparator = -1;
		int id2 = -1;
		int idSeparator2 = -1;

		private System.ComponentModel.Container components;
		private bool disposed = false;
		private bool inUse;
		internal bool _checked;
		
		/// <summary>
		/// Removal from the owner collection runs once only. Delete reaches here through DoDelete
		/// and base.Dispose, and the disposed flag stops a second Remove.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(!disposed)
				{
					disposed = true;
					if(owner != null)
					{
						owner.Remove(this);
						owner = null;
					}
					if(components != null)
						components.Dispose();
					application = null;
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			controlTag = System.Guid.NewGuid().ToString();
		}
		#region Designer-Specific Info
		public ADXOECustomControl(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		public ADXOECustomControl()
		{
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Copies state and click handlers without going through the setters, so no native calls
		/// are made. The owner is not copied, and the clone gets a new ControlTag before the
		/// source's tag overwrites it.
		/// </summary>
		internal ADXOECustomControl(ADXOECustomControl source)
		{
			InitializeComponent();
			id = source.id;
			idSeparator = source.idSeparator;
			id2 = source.id2;
			idSeparator2 = source.idSeparator2;
			_checked = source._checked;
			visible = source.visible;
			enabled = source.enabled;
			controlTag = source.controlTag;
			caption = source.caption;
			beginGroup = source.beginGroup;
			this.bk = source.bk;
		}

		/// <summary>
		/// Returns the Add-in Module the control belongs to
		/// </summary>
		[Browsable(false), 
		Description("Returns the Add-in Module the control belongs to."),
		DefaultValue(null)]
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

		private ADXOEAddinModule module;

		/// <summary>
		/// Returns the Outlook Express application.
		/// </summary>
		[Browsable(false), 
		Description("Returns the Outlook Express application."),
		DefaultValue(null)]
		public ADXOEApplication Application
		{
			get
			{
				return application;
			}
			set
			{
				application = value;
			}
		}

		private ADXOECustomControlCollection owner;
		private ADXOEApplication application;

		/// <summary>
		/// True if the control appears at the beginning of a group of controls on the toolbar or menu.
		/// </summary>
		[Description("True if the control appears at the beginning of a group of controls on the toolbar or menu."),
		DefaultValue(false),
		Browsable(true)]
		public bool BeginGroup
		{
			get 
			{
				return beginGroup;
			}
			set
			{
				if(beginGroup != value) 
				{
					CheckInspectorObjects();
					DoSetBeginGroup(value);
					beginGroup = value;
				}
			}
		}
		private bool beginGroup;		

		/// <summary>
		/// Returns or sets the caption text for the control.
		/// </summary>
		[Browsable(true), 
		Description("Returns or sets the caption text for the control.")]
		public string Caption
		{
			get
			{
				return caption;
			}
			set
			{
				if(caption != value) 
				{
					CheckInspectorObjects();
					DoSetCaption(value);
					caption = value;
				}
			}
		}
		
		/// <summary>
		/// True if the control is checked.
		/// </summary>
		[Browsable(true), 
		Description("True if the control is checked."),
		DefaultValue(false)]
		public bool Checked
		{
			// Reads back from the native button when one is bound, so a check toggled by the user
			// shows up here. With no native object the cached value is returned.
			get
			{ 
				this.CheckInspectorObjects();
				this.DoGetChecked(ref this._checked);
				return _checked;
			}
			set
			{
				// The comparison uses the cached value and does not refresh it, so a user toggle
				// the cache has not seen yet can make this setter skip the native call.
				if(this._checked != value)
				{
					this.CheckInspectorObjects();
					this.DoSetChecked(value);
					this._checked = value;
				}
			}
		}

		/// <summary>
		/// Returns the control's owner collection.
		/// </summary>
		[Browsable(false), 
		Description("Returns the control's owner collection.")]
		public ADXOECustomControlCollection OwnerCollection
		{
			get 
			{
				return owner;
			}
		}

		/// <summary>
		/// Returns the control's parent toolbar or menu bar.
		/// </summary>
		[Browsable(false), 
		Description("Returns the control's parent toolbar or menu bar.")]
		public object ParentBar
		{
			get 
			{
				return GetRoot(OwnerCollection);
			}
		}
		/// <summary>
		/// Returns the control's parent control or null (Nothing in VB).
		/// </summary>
		[Browsable(false), 
		Description("Returns the control's parent control or null (Nothing in VB).")]
		public object ParentControl
		{
			get 
			{
				// Throws when the control has no owner collection, because OwnerCollection is
				// dereferenced without a null check.
				if(this.OwnerCollection.Owner is ADXOECustomControl)
					return this.OwnerCollection.Owner as ADXOECustomControl;
				else
					return null;
			}
		}

		/// <summary>
		/// Returns the control's parent explorer or inspector.
		/// </summary>
		[Browsable(false), 
		Description("Returns the control's parent explorer or inspector.")]
		public object ParentOEWindow
		{
			get
			{
				// For a control nested in another, the bar is found by walking up through the
				// parent controls, so a sub-button reports the window of its top-level bar.
				object parent = ParentBar;

				if(parent is ADXOEExplorerToolbar || parent is ADXOEExplorerMenubar)
				{
					return Application.ActiveExplorer;
				}
				if(parent is ADXOEInspectorToolbar)
				{
					if(((ADXOEInspectorToolbar)parent).IsInspector)
					{
						return ((ADXOEInspectorToolbar)parent).owner.Inspector;
					}
					else
					{
						return Application.ActiveInspector;
					}
				}
				if(parent is ADXOEInspectorMenubar)
				{
					// A menubar with no inspector of its own falls back to whichever message
					// window is active.
					if(((ADXOEInspectorMenubar)parent).Inspector == null)
						return this.application.ActiveInspector;
					return ((ADXOEInspectorMenubar)parent).Inspector;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the index number for the control in the owner collection.
		/// </summary>
		[Browsable(false), 
		Description("Returns the index number for the control in the owner collection."),
		DefaultValue(-1)]
		public int Index
		{
			get
			{
				if(OwnerCollection != null)
					return OwnerCollection.IndexOf(this);
				return -1;
			}
		}

		/// <summary>
		/// Removes the control from the collection.
		/// </summary>
		public void Delete()
		{
			CheckInspectorObjects();
			DoDelete();
		}
		
		#region CollectionContainer Implementation

		/// <summary>
		/// Returns the Controls collection of the control.
		/// </summary>
		public virtual ADXOECustomControlCollection Controls
		{
			get
			{
				return null;
			}
		}
		#endregion

		/// <summary>
		/// A unique value that identifies a control.
		/// </summary>
		[Editor(typeof(ADXOENewGuidEditor), 
		typeof(System.Drawing.Design.UITypeEditor)), 
		Browsable(true), 
		Description("A unique value that identifies a control in the toolbars system of Outlook Express."),
		DefaultValue("")]
		public string ControlTag
		{
			get
			{
				return controlTag;
			}
			set
			{
				// Null and empty values are ignored, so the tag can never be cleared once set.
				if(value != string.Empty && value != null)
				{
					controlTag = value;
				}
			}
		}

		/// <summary>
		/// Enables or disables the control.
		/// </summary>
		[Browsable(true), 
		Description("Enables or disables the control."),
		DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return enabled; 
			}
			set
			{
				if(enabled != value)
				{
					CheckInspectorObjects();
					DoSetEnabled(value);
					enabled = value;
				}
			}
		}

		/// <summary>
		/// Returns or sets a custom string value associated with the control.
		/// </summary>
		[Browsable(true), 
		Description("Returns or sets a custom string value assotiated with the control."),
		DefaultValue("")]
		public string Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}
		/// <summary>
		/// True if the control is visible.
		/// </summary>
		[Browsable(true), 
		Description("True if the control is visible."),
		DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return visible; 
			}
			set
			{
				if(visible != value)
				{
					CheckInspectorObjects();
					DoSetVisible(value);
					visible = value;
				}
			}
		}
		/// <summary>
		/// A custom identifier
		/// </summary>
		private string tag = string.Empty;
		private bool enabled = true;
		private bool visible = true;
		private string caption = string.Empty;
		private string controlTag = string.Empty;

		// <summary>
		// event OnClick
		// </summary>
		public event ADXOEEvents_EventHandler Click
		{
			add
			{
				bk = (ADXOEEvents_EventHandler)Delegate.Combine(bk, value);
			}
			remove
			{
				bk = (ADXOEEvents_EventHandler)Delegate.Remove(bk, value);
			}
		}
		private ADXOEEvents_EventHandler bk;
		internal void SetOwner(ADXOECustomControlCollection owner)
		{
			this.owner = owner;
		}
		#region ToolBar
		internal int ID
		{
			get
			{ 
				return id; 
			}
			set
			{
				id = value;
			}
		}
		internal int IDSeparator
		{
			get
			{ 
				return idSeparator; 
			}
			set
			{
				idSeparator = value;
			}
		}
		internal int ID2
		{
			get
			{ 
				return id2; 
			}
			set
			{
				id2 = value;
			}
		}
		internal int IDSeparator2
		{
			get
			{ 
				return idSeparator2; 
			}
			set
			{
				idSeparator2 = value;
			}
		}
		/// <summary>
		/// The inUse flag drops a click that arrives while a handler for this control is still
		/// running. Handler exceptions go to the add-in module's error routine instead of
		/// propagating into the native caller.
		/// </summary>
		internal void DoClick()
		{
			if(this.bk != null)
			{
				if(!this.inUse)
				{
					try
					{
						this.inUse = true;
						this.bk(this, System.EventArgs.Empty);
					}
					catch(Exception ex)
					{
						AddinModule.DoError(this, ADXOEExternalException.Wrap(ex));
					}
					finally
					{
						this.inUse = false;
					}
				}
			}
		}

		/// <summary>
		/// The native button reports clicks from a message window by that window's id. The matching
		/// control instance of that inspector is found by bar name and native button ID, and its
		/// handlers run, not this instance's.
		/// </summary>
		internal void DoMsgWndClick(int msgWndId)
		{
			ADXOEInspector insp = this.application.Inspectors.IndexOf(msgWndId);
			if(insp != null)
			{
				object root = this.GetRoot(this.OwnerCollection);
				ADXOECustomControl control = null;
				if(root is ADXOEInspectorToolbar)
				{
					ADXOEInspectorToolbar t = insp.Toolbars[((ADXOEInspectorToolbar)root).ToolbarName];
					// Relies on the per-inspector copy keeping the same native ID, which the copy
					// constructor carries across.
					control = t.Controls.IndexOf(id);
				}
				else if(root is ADXOEInspectorMenubar)
				{
					ADXOEInspectorMenubar m = insp.Menubar;
					control = m.Controls.IndexOf(id);
				}
				if(control != null)
					control.DoClick();
			}
		}
		#endregion
		#region methods
		/// <summary>
		/// Walks up through parent controls until a toolbar or menubar owns the
		/// collection. Unknown owners give null. Throws if any collection on
		/// the way is null.
		/// </summary>
		internal object GetRoot(ADXOECustomControlCollection collection)
		{
			if(collection.Owner is ADXOEInspectorToolbar || collection.Owner is ADXOEExplorerToolbar)
			{
				return collection.Owner;
			}
			if(collection.Owner is ADXOEInspectorMenubar || collection.Owner is ADXOEExplorerMenubar)
			{
				return collection.Owner;
			}
			if(collection.Owner is ADXOECustomControl)
			{
				return GetRoot(((ADXOECustomControl)collection.Owner).OwnerCollection);
			}
			return null;
		}
		#endregion
	}
} 
