/*
 * Wraps native menu items of the host as designer components, and adds the design-time helpers
 * that edit them. An ADXOEMenuItem can bind up to two native COM items, each with a separator: the
 * first CheckSeparator and SetProperties calls fill the primary slot and later calls fill the
 * secondary one. Every setter prefers the secondary object when one is present. The designer fills
 * empty captions from site names, while the image-index converter and editor find an ImageList on
 * the button or the root component and clamp or draw indexes against it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using System.Windows.Forms.Design;

namespace ObroVik.OE
{
	/// <summary>
	/// Represents a menu item on a menu or a button on a toolbar in the Outlook Express.
	/// </summary>
	[
	ToolboxItem(false),
	ComVisible(false),
	DesignTimeVisible(false),
	Designer(typeof(ADXOEToolBarControlDesigner))
	]
	public class ADXOEMenuItem : ADXOECustomControl
	{
		private ADXOEMenuItemCollection controls;
		private bool disposed = false;
		private MenuItemStyle style;
		/// <summary>
		/// Primary native item, filled by the first SetProperties call or by CheckInspectorObjects
		/// for a read inspector; the fields ending in 2 form the secondary set, used by a second
		/// call or by a compose inspector.
		/// </summary>
		private IOEMenuItem		oeMenuItemObj;
		private IOEMenuItemEvents_EventProvider	oeMenuItemObjEventProvider;
		private IOEMenuItem		oeMenuItemSeparatorObj;
		private IOEMenuItem		oeMenuItemObj2;
		private IOEMenuItemEvents_EventProvider	oeMenuItemObjEventProvider2;
		private IOEMenuItem		oeMenuItemSeparatorObj2;
		/// <summary>
		/// Positive values become zero-based positions in CheckSeparator, so 3 places the separator
		/// at 2; 0 and -1 both append.
		/// </summary>
		private int before = -1;

		public ADXOEMenuItem(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		public ADXOEMenuItem()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();
		}
		
		/// <summary>
		/// Copies position, style and, recursively, every child item; no native COM object or event
		/// provider is copied, so the copy starts unbound.
		/// </summary>
		internal ADXOEMenuItem(ADXOEMenuItem source) : base(source)
		{
			// Must precede the loop, because it creates the controls collection that the children
			// are added to.
			InitializeComponent();
			before = source.before;
			style = source.style;
			for (int i = 0; i < source.Controls.Count; i++)
			{  
				controls.Add(new ADXOEMenuItem(source.Controls[i]));
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{			
			// The disposed flag keeps a second call from releasing the COM objects again; handlers
			// are removed with new delegates for the same method and target, which delegate
			// equality matches.
			if(disposing && !disposed) 
			{
				disposed = true;
				if (controls != null)
				{
					// Children are disposed before this item's own native objects are released.
					controls.Dispose();	
				}
				if (oeMenuItemSeparatorObj != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(oeMenuItemSeparatorObj);
					oeMenuItemSeparatorObj = null;
				}
				if (oeMenuItemObjEventProvider != null)
				{
					oeMenuItemObjEventProvider.OnClick -= new IOEMenuItemEvents_OnClickEventHandler(DoClick);
					oeMenuItemObjEventProvider.OnMsgWndClick -= new IOEMenuItemEvents_OnMsgWndClickEventHandler(DoMsgWndClick);
					oeMenuItemObjEventProvider.Dispose();
					oeMenuItemObjEventProvider = null;
				}
				if (oeMenuItemObj != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(oeMenuItemObj);
					oeMenuItemObj = null;
				}
				if (oeMenuItemSeparatorObj2 != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(oeMenuItemSeparatorObj2);
					oeMenuItemSeparatorObj2 = null;
				}
				if (oeMenuItemObjEventProvider2 != null)
				{
					oeMenuItemObjEventProvider2.OnClick -= new IOEMenuItemEvents_OnClickEventHandler(DoClick);
					oeMenuItemObjEventProvider2.OnMsgWndClick -= new IOEMenuItemEvents_OnMsgWndClickEventHandler(DoMsgWndClick);
					oeMenuItemObjEventProvider2.Dispose();
					oeMenuItemObjEventProvider2 = null;
				}
				if (oeMenuItemObj2 != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(oeMenuItemObj2);
					oeMenuItemObj2 = null;
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.controls = new ObroVik.OE.ADXOEMenuItemCollection(this);
		}
		#endregion

		/// <summary>
		/// Menu controls only. A number that indicates the position of the new control on the menu. 
		/// The new control will be inserted before the control at this position.
		/// </summary>
		/// <remarks>
		/// The value of -1 indicates that the button will be added on the right side.
		/// </remarks>
		[
		DefaultValue(-1), 
		Description("Menu controls only. A number that indicates the position of the new control on the menu. The new control will be inserted before the control at this position."),
		Browsable(true)
		]
		public int Before
		{
			get { return before;}
			set { before = value;}
		}

		/// <summary>
		/// Returns the Controls collection of the control.
		/// </summary>
		[
		Browsable(true), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ADXOEControlCollectionConverter)),
		Description("Returns the Controls collection of the control.")
		]
		public ADXOEMenuItemCollection Controls
		{
			get
			{
				return controls;
			}
		}

		/// <summary>
		/// Specifies the style of the menu item. An existing menu item style can be set/get through the MenuItemStyle property.
		/// </summary>
		[
		DefaultValue(MenuItemStyle.misButton),
		Browsable(true),
		Description("Style of the menu item.")
		]
		public MenuItemStyle Style
		{
			get { return style;	}
			set { style = value;}
		}
		/// <summary>
		/// Rebinds the native items from IDs recorded earlier, and only when both slots are empty
		/// and the item belongs to a collection.
		/// </summary>
		internal override void CheckInspectorObjects()
		{
			if ((this.OwnerCollection != null) && (oeMenuItemObj2 == null) && (oeMenuItemObj == null))
			{
				object root = GetRoot(this.OwnerCollection);
				if (root is ADXOEInspectorMenubar)
				{
					if (((ADXOEInspectorMenubar)root).Inspector == null)
					{
						// No inspector yet, so both slots stay empty and a later call can try
						// again.
						return;
					}
					if (((ADXOEInspectorMenubar)root).Inspector.Type == InspectorType.MailRead)
					{
						oeMenuItemObj = ((ADXOEInspector)this.ParentOEWindow).CurrentItem.oeWindow.GetMenuItem(this.ID);
						oeMenuItemSeparatorObj = ((ADXOEInspector)this.ParentOEWindow).CurrentItem.oeWindow.GetMenuItem(this.IDSeparator);
					}
					else if (((ADXOEInspectorMenubar)root).Inspector.Type == InspectorType.MailCompose)
					{
						// Compose inspectors use the secondary IDs, falling back to the primary
						// IDs while the secondary ones are still -1.
						oeMenuItemObj2 = ((ADXOEInspector)this.ParentOEWindow).CurrentItem.oeWindow.GetMenuItem(this.ID2 == -1 ? this.ID : this.ID2);
						oeMenuItemSeparatorObj2 = ((ADXOEInspector)this.ParentOEWindow).CurrentItem.oeWindow.GetMenuItem(this.IDSeparator2 == -1 ? this.IDSeparator : this.IDSeparator2);
					}
				}
			}
		}
		/// <summary>
		/// Destroys only one set, preferring the secondary; the separator goes first, then the
		/// item, and Dispose then releases the COM references.
		/// </summary>
		internal override void DoDelete()
		{
			if (oeMenuItemObj2 != null)
			{
				if (oeMenuItemSeparatorObj2 != null)
				{
					oeMenuItemSeparatorObj2.Destroy();
				}
				oeMenuItemObj2.Destroy();
			}
			else if (oeMenuItemObj != null)
			{
				if (oeMenuItemSeparatorObj != null)
				{
					oeMenuItemSeparatorObj.Destroy();
				}
				oeMenuItemObj.Destroy();
			}
			this.Dispose();
		}
		/// <summary>
		/// Changes only separator visibility; the menu item itself is left as it is.
		/// </summary>
		internal override void DoSetBeginGroup(bool value)
		{
			if (oeMenuItemSeparatorObj2 != null)
			{
				// Convert.ToInt32 turns the bool into 1 or 0, the integer flag these COM methods
				// take.
				oeMenuItemSeparatorObj2.SetVisible(Convert.ToInt32(value));
			}
			else if (oeMenuItemSeparatorObj != null)
			{
				oeMenuItemSeparatorObj.SetVisible(Convert.ToInt32(value));
			}
		}
		internal override void DoSetCaption(string value)
		{
			if (oeMenuItemObj2 != null)
			{
				oeMenuItemObj2.SetText(value);
			}
			else if (oeMenuItemObj != null)
			{
				oeMenuItemObj.SetText(value);
			}
		}

		/// <summary>
		/// When no native item is bound, value is left as the caller passed it.
		/// </summary>
		internal override void DoGetChecked(ref bool value)
		{
			if (oeMenuItemObj2 != null)
			{
				value = Convert.ToBoolean(oeMenuItemObj2.IsChecked());
			}
			else if (oeMenuItemObj != null)
			{
				value = Convert.ToBoolean(oeMenuItemObj.IsChecked());
			}
		}

		internal override void DoSetChecked(bool value)
		{
			if (oeMenuItemObj2 != null)
			{
				oeMenuItemObj2.SetChecked(Convert.ToInt32(value));
			}
			else if (oeMenuItemObj != null)
			{
				oeMenuItemObj.SetChecked(Convert.ToInt32(value));
			}
		}

		internal override void DoSetEnabled(bool value)
		{
			if (oeMenuItemObj2 != null)
			{
				oeMenuItemObj2.SetEnabled(Convert.ToInt32(value));
				// The separator is enabled or disabled along with its item.
				if (oeMenuItemSeparatorObj2 != null)
				{
					oeMenuItemSeparatorObj2.SetEnabled(Convert.ToInt32(value));
				}
			}
			else if (oeMenuItemObj != null)
			{
				oeMenuItemObj.SetEnabled(Convert.ToInt32(value));
				if (oeMenuItemSeparatorObj != null)
				{
					oeMenuItemSeparatorObj.SetEnabled(Convert.ToInt32(value));
				}
			}
		}
		internal override void DoSetVisible(bool value)
		{
			if (oeMenuItemObj2 != null)
			{
				oeMenuItemObj2.SetVisible(Convert.ToInt32(value));
				if (oeMenuItemSeparatorObj2 != null)
				{
					// The separator shows only when the item begins a group and is itself visible;
					// BeginGroup false with value true passes 0.
					oeMenuItemSeparatorObj2.SetVisible(Convert.ToInt32(this.BeginGroup ? value : false));
				}
			}
			else if (oeMenuItemObj != null)
			{
				oeMenuItemObj.SetVisible(Convert.ToInt32(value));
				if (oeMenuItemSeparatorObj != null)
				{
					oeMenuItemSeparatorObj.SetVisible(Convert.ToInt32(this.BeginGroup ? value : false));
				}
			}
		}

		/// <summary>
		/// The first call fills the primary separator slot and any later call the secondary, in the
		/// same order in which SetProperties fills the item slots.
		/// </summary>
		internal void CheckSeparator(IOEMenu oeMenubar)
		{
			if (oeMenubar == null)
			{
				return;
			}
			if (oeMenuItemSeparatorObj == null)
			{
				if (Before > 0)
				{
					oeMenuItemSeparatorObj = oeMenubar.CreateSeparatorAt(Before - 1);
				}
				else
				{
					// Before of 0 or -1 appends the separator at the end of the menu bar.
					oeMenuItemSeparatorObj = oeMenubar.CreateSeparator();
				}
			}
			else
			{
				if (Before > 0)
				{
					oeMenuItemSeparatorObj2 = oeMenubar.CreateSeparatorAt(Before - 1);
				}
				else
				{
					oeMenuItemSeparatorObj2 = oeMenubar.CreateSeparator();
				}
			}
		}

		/// <summary>
		/// Overload for a parent menu item: the separator is always appended and Before is not
		/// used.
		/// </summary>
		internal void CheckSeparator(IOEMenuItem oeMenuItem)
		{
			if (oeMenuItem == null)
			{
				return;
			}
			if (oeMenuItemSeparatorObj == null)
			{
				oeMenuItemSeparatorObj = oeMenuItem.CreateSeparator();
			}
			else
			{
				oeMenuItemSeparatorObj2 = oeMenuItem.CreateSeparator();
			}
		}

		/// <summary>
		/// Expects the matching CheckSeparator call first so that the separator ID can be recorded;
		/// it stores the IDs for CheckInspectorObjects, pushes the cached checked, enabled and
		/// visible state to the native item, then subscribes the click handlers.
		/// </summary>
		internal void SetProperties(IOEMenuItem oeMenuItemObj)
		{
			if (oeMenuItemObj == null)
			{
				return;
			}
			// The parameter shadows the field, so this. is needed to reach the field.
			if (this.oeMenuItemObj == null)
			{
				this.oeMenuItemObj = oeMenuItemObj;
			
				this.ID = this.oeMenuItemObj.GetID();
				if (oeMenuItemSeparatorObj != null)
				{
					this.IDSeparator = oeMenuItemSeparatorObj.GetID();
					// A separator is shown only for an item that begins a group, and then only
					// while the item is visible.
					if (this.BeginGroup)
					{
						oeMenuItemSeparatorObj.SetVisible(Convert.ToInt32(this.Visible));
					}
					else
					{
						oeMenuItemSeparatorObj.SetVisible(Globals.False);
					}
				}

				// SetCheck switches on check-mark behavior before the checked state is applied;
				// other styles never get it.
				if (this.Style == MenuItemStyle.misCheckedButton)
				{
					this.oeMenuItemObj.SetCheck(Globals.True);
					this.oeMenuItemObj.SetChecked(Convert.ToInt32(this._checked));
				}
				this.oeMenuItemObj.SetEnabled(Convert.ToInt32(this.Enabled));
				this.oeMenuItemObj.SetVisible(Convert.ToInt32(this.Visible));
				this.oeMenuItemObjEventProvider = new IOEMenuItemEvents_EventProvider(this.oeMenuItemObj);
				this.oeMenuItemObjEventProvider.OnClick += new IOEMenuItemEvents_OnClickEventHandler(DoClick);
				this.oeMenuItemObjEventProvider.OnMsgWndClick += new IOEMenuItemEvents_OnMsgWndClickEventHandler(DoMsgWndClick);
				return;
			}

			// Reached only when the primary slot is already taken; this second binding repeats the
			// setup of the first.
			this.oeMenuItemObj2 = oeMenuItemObj;
			this.ID2 = this.oeMenuItemObj2.GetID();
			if (oeMenuItemSeparatorObj2 != null)
			{
				this.IDSeparator2 = oeMenuItemSeparatorObj2.GetID();
				if (this.BeginGroup)
				{
					oeMenuItemSeparatorObj2.SetVisible(Convert.ToInt32(this.Visible));
				}
				else
				{
					oeMenuItemSeparatorObj2.SetVisible(Globals.False);
				}
			}

			if (this.Style == MenuItemStyle.misCheckedButton)
			{
				this.oeMenuItemObj2.SetCheck(Globals.True);
				this.oeMenuItemObj2.SetChecked(Convert.ToInt32(this._checked));
			}
			this.oeMenuItemObj2.SetEnabled(Convert.ToInt32(this.Enabled));
			this.oeMenuItemObj2.SetVisible(Convert.ToInt32(this.Visible));
			this.oeMenuItemObjEventProvider2 = new IOEMenuItemEvents_EventProvider(this.oeMenuItemObj2);
			this.oeMenuItemObjEventProvider2.OnClick += new IOEMenuItemEvents_OnClickEventHandler(DoClick);
			this.oeMenuItemObjEventProvider2.OnMsgWndClick += new IOEMenuItemEvents_OnMsgWndClickEventHandler(DoMsgWndClick);
		}
	}

	internal class ADXOENewGuidEditor : UITypeEditor
	{
		/// <summary>
		/// A Yes answer returns a fresh GUID string; a No answer returns the value unchanged, so
		/// the property keeps its old value.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (MessageBox.Show("The ControlTag property is generated automatically and will be used by Add-in Express 2008 .NET for Outlook Express and Windows Mail. Do you want to change it?",
				"Add-in Express 2008 .NET for Outlook Express",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.Yes)
				return Guid.NewGuid().ToString();
			else
				return value;
		}

		/// <summary>
		/// Modal style makes the property grid offer a button that opens EditValue; without an
		/// instance in context, the base style, None, applies.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			else
				return base.GetEditStyle(context);
		}
	}

	internal class ADXOEToolBarControlDesigner : ComponentDesigner
	{
		private IContainer container;
		private ADXOECustomControl toolBarControl;
		private IComponentChangeService iComponentChangeService;

		public ADXOEToolBarControlDesigner() : base() {}

		/// <summary>
		/// Placement is refused unless the designer root is an add-in module; the exception stops
		/// the component from being dropped on any other root.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			IDesignerHost dh = this.GetService( typeof (IDesignerHost) ) as IDesignerHost;
			toolBarControl = component as ADXOECustomControl;
			if (dh.RootComponent is ADXOEAddinModule)
				container = (dh.RootComponent as ADXOEAddinModule).Container;
			else
				throw new Exception("The ADXOECustomControl component cannot be placed here!");
			
			iComponentChangeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
  
			// This handler receives every component added to the design surface, not only this
			// one; Dispose removes the same handler.
			if (iComponentChangeService != null) 
				iComponentChangeService.ComponentAdded += new ComponentEventHandler(ComponentAdded);
		}

		private void ComponentAdded(object sender, ComponentEventArgs e)
		{
			if (e.Component == null) 
				return;

			// Only empty captions are filled, so a caption the user has set is kept; a control
			// sited as adxoeMenuItem1 gets that text as its caption.
			if (e.Component is ADXOECustomControl)
				if ((e.Component as ADXOECustomControl).Caption == String.Empty)
				{
					(e.Component as ADXOECustomControl).Caption = (e.Component as ADXOECustomControl).Site.Name;
				}
		}

		protected override void Dispose(bool disposing)
		{
			if (iComponentChangeService != null)
			{
				iComponentChangeService.ComponentAdded -= new ComponentEventHandler(ComponentAdded);
			}
			base.Dispose(disposing);
		}
	}

	#region AdvancedImageIndexConverter
	internal class AdvancedImageIndexConverter  : ImageIndexConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Both "(none)" and the empty string map to -1.
				if (!(Globals.CompareOBDELIXStrings((string)(value),"(none)")) & ((string)value != String.Empty))
				{
					// Text that is not a number leaves idx at -1, because the parse exception is
					// swallowed.
					int idx = -1;
					try
					{
						idx = int.Parse((string)(value));
					}
					catch{}
					IDesignerHost host = (IDesignerHost)(context.GetService(typeof(IDesignerHost)));
					if (host != null)
					{
						PropertyDescriptor	prop;
						ImageList images = null;
						PropertyDescriptorCollection props = TypeDescriptor.GetProperties(host.RootComponent);
						// The button's own ImageList wins; otherwise the Images property of the
						// root component is used.
						if ((context.Instance is ADXOEToolbarButton) && ((context.Instance as ADXOEToolbarButton).Images != null))
						{
							images = (context.Instance as ADXOEToolbarButton).Images;
						}
						else if ((prop = props.Find("Images", false))!= null)
						{
							images	= (ImageList)prop.GetValue(host.RootComponent);
						}
						if (images != null)
						{
							// Clamps into range: with 5 images, 9 becomes 4 and -7 becomes -1;
							// with no ImageList found, the parsed number is returned as it is.
							if (idx >= images.Images.Count)
							{
								idx = images.Images.Count - 1;
							}
							else if (idx < 0)
							{
								idx = -1;
							}
						}
					}
					return idx;
				}
				else
					return -1;
			}
			else
				return null;
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
		{
			// Negative indexes show as "(none)", the text ConvertFrom maps back to -1; any value
			// that is not an int gives null.
			if (value is int)
			{
				if ((int)(value) >= 0)
					return ((int)(value)).ToString();
				else
					return "(none)";
			}
			else
				return null;
		}

		/// <summary>
		/// Lists every valid index and then -1 for "(none)", so 3 images give 0, 1, 2 and -1; with
		/// no ImageList the list is empty.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) 
		{
			ArrayList	list = new ArrayList();
			if (context.Instance != null)
			{
				ImageList images = null;
				IDesignerHost host = context.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (host != null)
				{
					PropertyDescriptor	prop;
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(host.RootComponent);
					if ((context.Instance is ADXOEToolbarButton) && ((context.Instance as ADXOEToolbarButton).Images != null))
					{
						images = (context.Instance as ADXOEToolbarButton).Images;
					}
					else if ((prop = props.Find("Images", false))!= null)
					{
						images	= (ImageList)prop.GetValue(host.RootComponent);
					}
					if (images != null)
					{
						for (int i = 0; i < images.Images.Count; i++)
						{
							list.Add(i);
						}
						list.Add(-1);
					}
				}
			}
			StandardValuesCollection values = new StandardValuesCollection(list);
			return values;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
		{
			// Offers standard values only for a real instance, which matches the check in
			// GetStandardValues.
			return (context.Instance != null);
		}
	}//AdvancedImageIndexConverter
	#endregion

	#region OBDELIXImageIndexEditor
	internal class OBDELIXImageIndexEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Uses the same ImageList lookup as the converter; a negative index, or no image found,
		/// draws an X across the bounds instead.
		/// </summary>
		public override void PaintValue(PaintValueEventArgs pe) 
		{
			Image img = null;
			int	i = (int)(pe.Value);
			if ((pe.Context.Instance != null) && (i >= 0))
			{
				ImageList images = null;
				IDesignerHost host = pe.Context.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (host != null)
				{
					PropertyDescriptor	prop;
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(host.RootComponent);
					if ((pe.Context.Instance is ADXOEToolbarButton) && ((pe.Context.Instance as ADXOEToolbarButton).Images != null))
					{
						images = (pe.Context.Instance as ADXOEToolbarButton).Images;
					}
					else if ((prop = props.Find("Images", false))!= null)
					{
						images	= (ImageList)prop.GetValue(host.RootComponent);
					}
					if ((images != null) && (images.Images.Count > 0))
					{
						// An index past the end shows the last image, so 3 images and index 7
						// paint image 2.
						if (images.Images.Count > i)
						{
							img = images.Images[i];
						}
						else 
						{
							img = images.Images[images.Images.Count - 1];
						}
					}
				}
			}
			if ((i < 0) || (img == null))
			{
				// The two diagonals run corner to corner, inset by one pixel, and form the X.
				pe.Graphics.DrawLine(Pens.Black, pe.Bounds.X + 1, pe.Bounds.Y + 1, pe.Bounds.Right - 1, pe.Bounds.Bottom - 1);
				pe.Graphics.DrawLine(Pens.Black, pe.Bounds.Right - 1, pe.Bounds.Y + 1, pe.Bounds.X + 1, pe.Bounds.Bottom - 1);
			}
			else
			{
				pe.Graphics.DrawImage(img, pe.Bounds);
			}
		}
	}
	#endregion
}
