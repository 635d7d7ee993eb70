/*
 * Defines menu bar components that hold a designer-editable collection of menu items and build
 * those items into a live menu through the IOEMenu and IOEMenuItem interfaces. SetProperties walks
 * the top-level items and creates each one at its requested position or at the end. It then
 * recurses through CreateSubControls for nested items. The explorer and inspector subclasses share
 * all of this, and the inspector one adds a flags value for the bar type.
 */
namespace ObroVik.OE
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Runtime.ExceptionServices;
	using System.Runtime.InteropServices;
	using System.Resources;
	using System.Drawing;

	[ComVisible(false), ToolboxItem(false)]
	public class ADXOECustomMenubar : Component
	{	
		private ADXOEAddinModule module;
		private ADXOEApplication application;
		private ADXOEInspector inspector;
		/// <summary>
		/// Created in InitializeComponent, which every constructor reaches; it is disposed together
		/// with the component.
		/// </summary>
		private ADXOEMenuItemCollection controls;
		
		private System.ComponentModel.Container components = null;
		
		public ADXOECustomMenubar(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		public ADXOECustomMenubar()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so the item collection exists before the
		/// application is stored.
		/// </summary>
		internal ADXOECustomMenubar(ADXOEApplication application):this()
		{
			this.application = application;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(controls != null)
				{
					controls.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container(); 
			this.controls = new ADXOEMenuItemCollection(this);
		}

		[Browsable(false), DefaultValue(null), Description("Returns the Outlook Express application.")]
		public ADXOEApplication Application 
		{
			get 
			{
				return this.application;
			}
		}

		[DefaultValue(null), Browsable(false), Description("Returns or sets the add-in module component that the menu bar belongs to.")]
		public ADXOEAddinModule AddinModule 
		{
			get {return module;}
			set {module = value;}
		}

		[Description("Controls of the menu bar."), TypeConverterAttribute(typeof(ADXOEControlCollectionConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(true)]
		public virtual ADXOEMenuItemCollection Controls
		{
			get {return controls;}
		}
		
		internal ADXOEInspector Inspector
		{
			get {return inspector;}
			set {inspector = value;}
		}

		internal void SetProperties(IOEMenu menuBarObj, ADXOEMenuItemCollection controls)
		{
			// Without a target menu, nothing is built.
			if (menuBarObj == null)
				return;

			IOEMenuItem popupObj = null;
			for (int i=0; i < controls.Count; i++) 
			{
				controls[i].CheckSeparator(menuBarObj);
				// Before is read as 1-based: a value of 3 creates the item at index 2, or at index
				// 3 when BeginGroup is set, since Before + 1 - 1 equals Before. Zero or negative
				// values append the item with CreateItem.
				if (controls[i].Before > 0)
				{
					if (controls[i].BeginGroup)
						popupObj = menuBarObj.CreateItemAt(controls[i].Caption, controls[i].Before + 1 - 1);
					else
						popupObj = menuBarObj.CreateItemAt(controls[i].Caption, controls[i].Before - 1);
				}
				else
					popupObj = menuBarObj.CreateItem(controls[i].Caption);
				// Properties go onto the created item before its children are built, and only
				// items that have children recurse.
				controls[i].SetProperties(popupObj);
				if (controls[i].Controls.Count > 0)
					CreateSubControls(popupObj, controls[i].Controls, controls[i]);
			}
		}

		private void CreateSubControls(IOEMenuItem oeRootMenuItemObj, ADXOEMenuItemCollection controls, ADXOECustomControl control)
		{
			IOEMenuItem popupObj = null;
			for (int i=0; i < controls.Count; i++) 
			{
				controls[i].CheckSeparator(oeRootMenuItemObj);
				// Sub-items always append in collection order; Before is not consulted at this
				// level.
				popupObj = oeRootMenuItemObj.CreateSubItem(controls[i].Caption);
				controls[i].SetProperties(popupObj);
				if (controls[i].Controls.Count > 0)
					CreateSubControls(popupObj, controls[i].Controls, controls[i]);
			}
		}
	}

	[ToolboxBitmap(typeof(ADXOEExplorerMenubar), "ADXOEExplorerMenuBar.bmp"), ComVisible(false), ToolboxItem(false), DesignTimeVisible(true)]
	public class ADXOEExplorerMenubar : ADXOECustomMenubar
	{
		public ADXOEExplorerMenubar(System.ComponentModel.IContainer container) : base(container)
		{
		}

		public ADXOEExplorerMenubar():base()
		{}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private void InitializeComponent() 
		{
		}
	}

	[ToolboxBitmap(typeof(ADXOEInspectorMenubar), "ADXOEInspectorMenuBar.bmp"), ComVisible(false), ToolboxItem(false), DesignTimeVisible(true)]
	public class ADXOEInspectorMenubar : ADXOECustomMenubar
	{	
		/// <summary>
		/// Defaults to both the mail read and mail compose flags, matching the DefaultValue
		/// attribute on Type, so the designer treats this combination as the default.
		/// </summary>
		private InspectorBarType type = InspectorBarType.MailRead | InspectorBarType.MailCompose;

		public ADXOEInspectorMenubar(System.ComponentModel.IContainer container) : base(container)
		{
		}

		public ADXOEInspectorMenubar():base()
		{}

		internal ADXOEInspectorMenubar(ADXOEApplication application):base(application)
		{}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private void InitializeComponent() 
		{
		}

		[Browsable(true), RefreshProperties(RefreshProperties.Repaint), DefaultValue(InspectorBarType.MailRead | InspectorBarType.MailCompose), Description("Returns or sets the type of the inspector menu bar."), 
		 Editor(typeof(ADXOEToolbarTypeEditor),typeof(System.Drawing.Design.UITypeEditor)),
		 TypeConverter(typeof(ADXOEToolbarTypeConvertor))]
		public InspectorBarType Type
		{
			get {return type;}
			set {type = value;}
		}
	}
}
