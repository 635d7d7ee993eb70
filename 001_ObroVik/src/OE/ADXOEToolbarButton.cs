/*
 * Represents one Outlook Express toolbar button on top of ADXOECustomControl, mirroring its
 * caption, state, tooltip and image onto a COM IOEButton and an optional separator button. A
 * button is bound either by CheckSeparator followed by SetProperties, which push the stored
 * properties to the new COM object and subscribe to its click events, or lazily by
 * CheckInspectorObjects, which looks up existing buttons in an inspector window's toolbar by their
 * recorded IDs. While no COM button is bound, the DoSet overrides do nothing, so the base setters
 * only store values. Child buttons live in a nested collection, and Dispose releases the COM
 * references.
 */
namespace ObroVik.OE
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.Security.Permissions;

	[
	ToolboxItem(false), 
	Designer(typeof(ADXOEToolBarControlDesigner)), 
	DesignTimeVisible(false), 
	ComVisible(false)
	]
	public class ADXOEToolbarButton : ObroVik.OE.ADXOECustomControl
	{
		//IOEButton interface
		internal IOEButton oeButtonObj;
		// Enables the control to receive events of the button.
		private IOEButtonEvents_EventProvider oeButtonObjEventProvider;
		//IOEButton interface of the separator
		private IOEButton oeButtonSeparatorObj;

		/// <summary>
		/// Returns the Controls collection of the control
		/// </summary>
		[TypeConverter(typeof(ADXOEControlCollectionConverter)), 
		Description("Returns the Controls collection of the control."),
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new ADXOEToolbarButtonCollection Controls
		{
			get
			{
				return controls;
			}
		}
		/// <summary>
		/// Created in InitializeComponent with this button as its owner, so every constructor has a
		/// non-null collection.
		/// </summary>
		private ADXOEToolbarButtonCollection controls;

		/// <summary>
		/// Returns or sets an ImageList supplying images for toolbar buttons.
		/// </summary>
		[Browsable(true), 
		Description("Returns or sets an ImageList supplying images for toolbar buttons."),
		DefaultValue(null),
		RefreshProperties(RefreshProperties.Repaint)]
		public ImageList Images
		{
			get
			{
				return imageList;
			}
			set
			{
				// Resetting Image first goes through its setter, so a bound button has its picture
				// cleared by PutImage before the list is dropped.
				if(value == null)
				{
					Image = -1;
				}
				this.imageList = value;
			}
		}
		private ImageList imageList;

		/// <summary>
		/// Specifies the image that appears on the control.
		/// </summary>
		[Browsable(true), 
		DefaultValue(-1),
		Description("Specifies the image that appears on the control."), 
		TypeConverter(typeof(AdvancedImageIndexConverter)), 
		Editor(typeof(OBDELIXImageIndexEditor), 
		typeof(System.Drawing.Design.UITypeEditor))]
		public int Image
		{
			get
			{
				return imageNormal;
			}
			set
			{
				try
				{
					CheckInspectorObjects();
					// -1 means no image; values below -1 are ignored and leave the old index. Any
					// exception from binding or drawing is swallowed here.
					if(value >= -1)
					{
						imageNormal = value;
						if(oeButtonObj != null)
							PutImage();
					}
				}
				catch
				{
				}
			}
		}
		
		private int imageNormal = -1;

		/// <summary>
		///  Specifies which color of the image is to be transparent when the image is drawn. 
		/// </summary>
		[Browsable(true), 
		Description("Specifies which color of the image is to be transparent when the image is drawn.")]
		public Color ImageTransparentColor
		{
			get
			{
				return imageTransparentColor;
			}
			set
			{
				imageTransparentColor = value;
			}
		}
		private Color imageTransparentColor = Color.Transparent;

		/// <summary>
		/// Style of the toolbar button.
		/// </summary>
		[Browsable(true), 
		Description("Style of the toolbar button."), 
		DefaultValue(ButtonStyle.bsButton)]
		public ButtonStyle Style
		{
			get
			{
				return style; 
			}
			set
			{
				style = value;
				if(style != value)
				{
					switch(value)
					{
						case ButtonStyle.bsButton:
							break;
						case ButtonStyle.bsCheckedButton:
							break;
						case ButtonStyle.bsButtonPopup:
							break;
						case ButtonStyle.bsSplitButtonPopup:
							break;
					}
					style = value;
				}
			}
		}
		private ButtonStyle style; 

		/// <summary>
		/// Returns or sets the text displayed in the toolbar button's ToolTip.
		/// </summary>
		[Browsable(true), 
		Description("Returns or sets the text displayed in the toolbar button's ToolTip."), 
		DefaultValue("")]
		public string ToolTip
		{
			get
			{
				return toolTip;
			}
			set
			{
				if(toolTip != value) 
				{
					CheckInspectorObjects();
					if(this.oeButtonObj != null)
					{
						this.oeButtonObj.SetTooltip(value);
					}
					toolTip = value;
				}
			}
		}
		private string toolTip = string.Empty;
		
		#region Constructor
		public ADXOEToolbarButton(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		public ADXOEToolbarButton()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Besides the base copy of IDs, state and click handlers, child buttons are copied
		/// recursively, so the whole subtree is duplicated.
		/// </summary>
		internal ADXOEToolbarButton(ADXOEToolbarButton source) : base(source)
		{
			InitializeComponent();
			imageNormal = source.imageNormal;
			imageList = source.imageList;
			imageTransparentColor = source.imageTransparentColor;
			style = source.style;
			toolTip = source.toolTip;
			for(int i = 0; i < source.Controls.Count; i++)
			{
				controls.Add(new ADXOEToolbarButton(source.Controls[i]));
			}
		}
		#endregion

		private bool disposed;

		protected override void Dispose(bool disposing)
		{
			if (disposing && !disposed) 
			{
				disposed = true;
				if(controls != null)
					controls.Dispose();

				if(oeButtonSeparatorObj != null)
				{
					Marshal.ReleaseComObject(oeButtonSeparatorObj);
					oeButtonSeparatorObj = null;
				}		
				// Handlers are detached before the provider is disposed, so no click can reach a
				// button that is being torn down.
				if(oeButtonObjEventProvider != null)
				{
					this.oeButtonObjEventProvider.OnClick -= new IOEButtonEvents_OnClickEventHandler(this.DoClick);
					this.oeButtonObjEventProvider.OnMsgWndClick -= new IOEButtonEvents_OnMsgWndClickEventHandler(this.DoMsgWndClick);
					this.oeButtonObjEventProvider.Dispose();
					this.oeButtonObjEventProvider = null;
				}
				if(oeButtonObj != null) 
				{
					Marshal.ReleaseComObject(oeButtonObj);
					oeButtonObj = null;
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.controls = new ObroVik.OE.ADXOEToolbarButtonCollection(this);
		}
		
		internal override void CheckInspectorObjects()
		{
			// Binding happens at most once and only for a button that sits in a collection; an
			// already bound button skips the lookup.
			if((OwnerCollection == null) || (oeButtonObj != null)) return;

			object owner = GetRoot(OwnerCollection);

			if(owner is ADXOEInspectorToolbar)
			{
				ADXOEInspectorToolbar tb = (ADXOEInspectorToolbar)owner;
				// Only a toolbar inside an actual inspector window is bound here. The button IDs
				// come from an earlier SetProperties or the copy constructor; -1 means there is no
				// such button to fetch.
				if(tb.IsInspector)
				{
					IOEToolbar toolBar = tb.OwnerCollection.Inspector.CurrentItem.oeWindow.GetToolbar(tb.ID);
					if(this.ID != -1)
					{
						this.oeButtonObj = toolBar.GetButton(this.ID);
					}
					if(this.IDSeparator != -1)
					{
						this.oeButtonSeparatorObj = toolBar.GetButton(this.IDSeparator);
					}
					Marshal.ReleaseComObject(toolBar);
				}
			}
		}

		internal override void DoDelete()
		{
			// The separator is destroyed before its button. The base Dispose() then runs
			// Dispose(true), which releases the COM objects and removes the control from its owner
			// collection.
			if(oeButtonObj != null)
			{
				if(oeButtonSeparatorObj != null)
					oeButtonSeparatorObj.Destroy();
				
				oeButtonObj.Destroy();
			}
			base.Dispose();
		}

		internal override void DoSetBeginGroup(bool value)
		{
			if(oeButtonSeparatorObj != null)
			{
				this.oeButtonSeparatorObj.SetShown(Convert.ToInt32(value));
			}
		}

		internal override void DoSetCaption(string value)
		{
			if(oeButtonObj != null)
			{
				this.oeButtonObj.SetName(value);
			}
		}

		internal override void DoGetChecked(ref bool value)
		{
			if(oeButtonObj != null)
			{
				value = Convert.ToBoolean(this.oeButtonObj.IsChecked());
			}
		}

		internal override void DoSetChecked(bool value)
		{
			if(oeButtonObj != null)
			{
				this.oeButtonObj.SetChecked(Convert.ToInt32(value));
			}
		}

		internal override void DoSetEnabled(bool value)
		{
			if(oeButtonObj != null)
			{
				this.oeButtonObj.SetEnabled(Convert.ToInt32(value));
				if(oeButtonSeparatorObj != null)
				{
					oeButtonSeparatorObj.SetEnabled(Convert.ToInt32(value));
				}
			}
		}

		internal override void DoSetVisible(bool value)
		{
			if(oeButtonObj != null)
			{
				oeButtonObj.SetShown(Convert.ToInt32(value));
				if(oeButtonSeparatorObj != null)
				{
					// The separator stays hidden unless the button both starts a group and is
					// visible. For example, BeginGroup false with value true gives SetShown(0).
					oeButtonSeparatorObj.SetShown(Convert.ToInt32(BeginGroup && value));
				}
			}
		}

		internal void CheckSeparator(IOEToolbar oeToolbar)
		{
			if(oeToolbar == null)
				return;
			// Must run before SetProperties, which reads this separator to record its ID and set
			// whether it is shown.
			oeButtonSeparatorObj = oeToolbar.CreateSeparator();
		}
		internal void CheckSeparator(IOEButton oeRootButton)
		{
			if(oeRootButton == null)
				return;
			oeButtonSeparatorObj = oeRootButton.CreateSubSeparator();
		}
		/// <summary>
		/// A null button leaves the control unbound. Otherwise the current ID is recorded and each
		/// stored property is pushed, so values set before binding take effect now.
		/// </summary>
		internal void SetProperties(IOEButton oeButtonObj)
		{
			if(oeButtonObj == null)
				return;
			this.oeButtonObj = oeButtonObj;
			ID = this.oeButtonObj.GetID();
			if(this.oeButtonSeparatorObj != null)
			{
				IDSeparator = this.oeButtonSeparatorObj.GetID();
				if(BeginGroup)
				{
					this.oeButtonSeparatorObj.SetShown(Convert.ToInt32(Visible));
				}
				else
				{
					this.oeButtonSeparatorObj.SetShown(Globals.False);
				}
			}
			this.oeButtonObj.SetName(Caption);
			// The check state is sent only for checked-style buttons, using the cached _checked
			// rather than querying the button.
			if (Style == ButtonStyle.bsCheckedButton) 
			{
				this.oeButtonObj.SetCheckStyle(Globals.True);
				this.oeButtonObj.SetChecked(Convert.ToInt32(_checked));
			}
			this.oeButtonObj.SetEnabled(Convert.ToInt32(Enabled));
			this.oeButtonObj.SetTooltip(toolTip);
			if (style == ButtonStyle.bsButtonPopup) 
			{
				this.oeButtonObj.SetPopupStyle(Globals.True);
			}
			this.oeButtonObj.SetShown(Convert.ToInt32(Visible));
			if(imageNormal != -1) 
			{
				PutImage();
			}
			// Click and message-window-click events from the COM button route into DoClick and
			// DoMsgWndClick from the base class.
			this.oeButtonObjEventProvider = new IOEButtonEvents_EventProvider(this.oeButtonObj);
			this.oeButtonObjEventProvider.OnClick += new IOEButtonEvents_OnClickEventHandler(this.DoClick);
			this.oeButtonObjEventProvider.OnMsgWndClick += new IOEButtonEvents_OnMsgWndClickEventHandler(this.DoMsgWndClick);
		}
		
		private void PutImage() 
		{
			// Image is -1, so any picture on a bound button is cleared.
			if (Image == -1) 
			{
				if(this.oeButtonObj != null)
					this.oeButtonObj.SetPicture(null);
			}
			else 
			{
				// The button's own Images list wins; otherwise the add-in module's list is used.
				// An index past the end returns silently, e.g. Image 3 with 3 images fails 3 > 2.
				if (Images == null) 
				{
					if (this.AddinModule.Images == null) 
						return;
					if (Image > (AddinModule.Images.Images.Count - 1)) 
						return;
				} 
				else 
				{
					if (Image > (Images.Images.Count - 1)) 
						return;
				}
				Bitmap bmp = null;
				Graphics grx = null;
				try
				{
					// The image is drawn into a new bitmap of the same size and pixel format, so
					// later pixel edits leave the ImageList's image untouched.
					if (this.Images == null) 
					{
						bmp = new Bitmap(
							this.AddinModule.Images.Images[Image].Width, 
							this.AddinModule.Images.Images[Image].Height, 
							this.AddinModule.Images.Images[Image].PixelFormat);
						grx = Graphics.FromImage(bmp);
						grx.DrawImage(
							this.AddinModule.Images.Images[Image], 
							0, 
							0);
					} 
					else 
					{
						bmp = new Bitmap(
							this.Images.Images[Image].Width, 
							this.Images.Images[Image].Height, 
							this.Images.Images[Image].PixelFormat);
						grx = Graphics.FromImage(bmp);
						grx.DrawImage(
							this.Images.Images[Image],
							0, 
							0);
					}
					int cx	= 0;
					// With the default Transparent setting, the key colour is taken from the
					// bottom-left pixel of the copied bitmap.
					if (ImageTransparentColor == Color.Transparent) 
					{
						cx = bmp.GetPixel(0, bmp.Height - 1).ToArgb();
					} 
					else 
					{
						cx = ImageTransparentColor.ToArgb();
					}
					// Every pixel whose ARGB equals the key colour is replaced with red, comparing
					// the full ARGB including alpha.
					for (int i = 0; i < bmp.Width; i++) 
					{
						for (int j = 0; j < bmp.Height; j++) 
						{
							int rgb = bmp.GetPixel(i, j).ToArgb();
							if (rgb == cx) 
							{
								bmp.SetPixel(i, j, Color.Red);
							}
						}
					}
					IntPtr hIm2	= bmp.GetHbitmap();
					IPictureDisp disp = null;

					// The GDI bitmap handle is wrapped in a PICTDESC and passed to
					// OleCreatePictureIndirect with ownership set to true, yielding the
					// IPictureDisp the button accepts.
					Win32API.PICTDESC pd = new Win32API.PICTDESC();
					pd.cbSizeOfStruct = 20;
					pd.picType = 1;
					pd.handle1 = hIm2.ToInt32();
					pd.handle2 = 0;							
					pd.handle3 = 0;							
							
					Guid g = typeof(IPictureDisp).GUID;
					// The same picture is used for both the normal and mouse-over image; failures
					// while setting it are ignored.
					Win32API.OleCreatePictureIndirect(ref pd, ref g, true, ref disp);
							
					if (disp != null) 
					{
						try 
						{
							this.oeButtonObj.SetPicture(disp);
							this.oeButtonObj.SetPictureMouseOver(disp);
						} 
						catch 
						{
						}
					}
				}
				finally
				{
					// Only the managed Graphics and Bitmap are disposed here; the handle from
					// GetHbitmap was handed to the OLE picture.
					if(grx != null)
						grx.Dispose();
					if(bmp != null)
						bmp.Dispose();
				}
			}
		}
	}
}
