/*
 * Describes one kind of add-in form (its class name, the explorer and inspector regions it uses,
 * and the folders and item types it applies to) and creates, finds, shows, hides and deletes the
 * instances of that form. The owning forms manager passes explorer or inspector contexts to
 * DoProcessExplorerWindow and DoProcessInspectorWindow. These check the context against the item's
 * settings, reuse a cached instance from formInstances or create one by reflection from the
 * manager's calling assembly, and hand it to the manager to show. The item reaches the manager
 * only through the collection given to SetCollection, so that must happen before any processing.
 * Changing a matching setting drops hidden instances, changing class name, enabled state or
 * caching strategy drops every instance, and changing a layout moves the visible forms.
 */
namespace ObroVik.OE
{
	#region Using directives


using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Design=ObroVik.Extensions.Design;
using ObroVik.Extensions;

	#endregion
	/// <summary>
	/// ADXOEFormsCollectionItem object.
	/// Define what type of the ADXOEForm will be shown and in what folder.
	/// </summary>
	[ComVisible(false), ToolboxBitmap(typeof(ADXOEFormsCollectionItem), "ADXOEFormsCollectionItem.bmp"), DesignTimeVisible(false), ToolboxItem(false), Designer(typeof(ADXXOEFormsItemDesigner))]
	public sealed class ADXOEFormsCollectionItem : Component
	{		
		/// <summary>
		/// Every form created by CreateForm is added here. The Find, Hide and Delete methods all
		/// work on this one list, and FormInstances and FormInstanceCount read it.
		/// </summary>
		internal ADXOECachedFormsCollection formInstances;
		/// <summary>
		/// Set on the first Dispose call so that later calls do nothing.
		/// </summary>
		internal bool disposed = false;

		/// <summary>
		/// Owning collection, set through SetCollection. FormsManager reads its Owner, so most
		/// processing methods need it to be set first.
		/// </summary>
		private ADXOEFormsCollection collection;
		private ADXOEFolderNamesCollection folderNames;
		private ADXOEExplorerItemTypes explorerItemTypes;
		private ADXOEInspectorItemTypes inspectorItemTypes;
		private ADXOEInspectorLayout inspectorLayout;
		/// <summary>
		/// An empty string means no single folder is chosen, and "*" matches every folder in
		/// CorrespondExplorerContext.
		/// </summary>
		private string folderName = "";
		private string formClassName = "";
		private bool enabled = true;
		/// <summary>
		/// Read by FindExplorerForm to decide when a cached form may be reused, and by
		/// DeleteNotCachedExplorerForms to decide when forms are dropped.
		/// </summary>
		private ADXOEExplorerCachingStrategy cached = ADXOEExplorerCachingStrategy.NewInstanceForEachFolder;
		private ADXOEExplorerLayout explorerLayout;
		private ADXOESplitter splitter = ADXOESplitter.Standard;
		private string tag = string.Empty;
		private bool alwaysShowHeader;
		[System.ComponentModel.Description("If true, the close button will be displayed for every instance of ADXOEForm which class name is specified in the FormClassName property. When the user clicks the button, the corresponding ADXOEForm fires the OBDELIXCloseButtonClick event.")]
		private bool  closeButtonOnHeader;
		/// <summary>
		/// Reaches the manager only through the owning collection, so reading it before
		/// SetCollection has run dereferences a null collection and throws.
		/// </summary>
		internal ADXOEFormsManager FormsManager
		{
			get { return collection.Owner;}
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ADXOEFormsCollectionItem() 
		{
			// InitializeComponent creates the FolderNames collection bound to this item, so
			// FolderNames is non-null right after construction.
			InitializeComponent();
			formInstances = new ADXOECachedFormsCollection();
		}
		/// <summary>
		/// ADXOEFormsCollectionItem class constructor.
		/// </summary>
		/// <param name="container">A container</param>
		public ADXOEFormsCollectionItem(IContainer container) 
		{
			// Required for Windows.Forms Class Composition Designer support
			container.Add(this);
			InitializeComponent();
			formInstances = new ADXOECachedFormsCollection();
		}

		/// <summary>
		/// Collection. Returns an ADXOEFormsCollection object containing this ADXOEFormsCollectionItem object. Is a 'read-only' property. 
		/// </summary>
		[Browsable(false)]
		public ADXOEFormsCollection Collection
		{
			get { return collection; }
		}

		/// <summary>
		/// FolderName. Returns or sets the full path of the folder to be processed by the ADXOEFormsCollectionItem class. For instance, '\\Local Folders\Inbox\My Folder'. Also supports a special string value &#8212; '*' &#8212; which gets the ADXOEFormsCollectionItem to process all folders.
		/// </summary>
		[Category("Explorer"),
        Browsable(true), DefaultValue(""),
		Description("A context-sensitivity related property that returns or sets the full path of the folder to be processed by the ADXOEFormsCollectionItem. For instance, '\\\\Local Folders\\Inbox\\My Folder'. Also supports a special string value - '*' - which gets the ADXOEFormsCollectionItem to process all folders.")]
		public string FolderName
		{
			get
			{
				return folderName;
			}
			set
			{
				Log.AddMessage("ADXOEFormsCollectionItem.SetFolderName");
				// Only a real change discards forms; assigning the same value keeps every cached
				// instance.
				if (folderName != value) 
				{
					folderName = value;
					// Hidden instances may no longer fit the new folder, so they are dropped and
					// recreated on demand; visible ones stay on screen.
					DeleteNotVisibleForms();
				}
			}
		}

		/// <summary>
		/// FolderNames. Returns or sets a strings collection that stores full paths of the folder to be processed by the ADXOEFormsCollectionItem.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("Explorer"), DefaultValue(null), Browsable(true),
		Description("A context-sensitivity related property that returns or sets an ADXOEFolderNamesCollection that stores full paths of the folders to be processed by the ADXOEFormsCollectionItem.")]
		public ADXOEFolderNamesCollection FolderNames
		{
			get { return folderNames; }
			set
			{
				Log.AddMessage("ADXOEFormsCollectionItem.SetFolderNames");
				// Assigning a different collection object counts as a change even if its contents
				// are equal.
				if (folderNames != value) 
				{
					folderNames = value;
					DeleteNotVisibleForms();
				}
			}
		}

		/// <summary>
		/// ExplorerItemTypes. Returns or sets flags, which define item types to be processed by the ADXOEFormsCollectionItem. A combination of these values is permitted by this property.
		/// </summary>
		[Editor(typeof(ADXXOeExplorerItemTypesEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Category("Explorer"), DefaultValue(ADXOEExplorerItemTypes.Unknown), TypeConverter(typeof(OBDELIXOeExplorerItemTypesConvertor)), Browsable(true),
		Description("A context-sensitivity related property that returns or sets which item types will be processed by the ADXOEFormsCollectionItem. For instance, ADXOEExplorerItemTypes.Mail.")]
		public ADXOEExplorerItemTypes ExplorerItemTypes
		{
			get
			{
				return explorerItemTypes;
			}
			set
			{
				Log.AddMessage("ADXOEFormsCollectionItem.SetExplorerItemTypes");
				if (explorerItemTypes != value) 
				{
					explorerItemTypes = value;
					// As with the folder settings, hidden instances are dropped because they may
					// no longer match the new item types.
					DeleteNotVisibleForms();
				}
			}
		}

		/// <summary>
		/// InspectorItemTypes. Returns or sets flags, which define item types to be processed by the ADXOEFormsCollectionItem.
		/// </summary>
		[Editor(typeof(ADXXOeInspectorItemTypesEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Category("Inspector"), DefaultValue(ADXOEInspectorItemTypes.Unknown), TypeConverter(typeof(OBDELIXOeInspectorItemTypesConvertor)), Browsable(true),
		Description("A context-sensitivity related property that returns or sets which item types will be processed by the ADXOEFormsCollectionItem. For instance, ADXOEInspectorItemTypes.Read.")]
		public ADXOEInspectorItemTypes InspectorItemTypes
		{
			get
			{
				return inspectorItemTypes;
			}
			set
			{
				Log.AddMessage("ADXOEFormsCollectionItem.SetInspectorItemTypes");
				if (inspectorItemTypes != value) 
				{
					inspectorItemTypes = value;
					DeleteNotVisibleForms();
				}
			}
		}

		/// <summary>
		/// InspectorLayout. Returns or sets which region will be used to show an ADXOEForm.
		/// </summary>
		[DefaultValue(ADXOEInspectorLayout.Unknown), Browsable(true), Category("Inspector"), 
		Description("Returns or sets which region will be used to show an instance of the ADXOEForm specified in the FormClassName property.")]
		public ADXOEInspectorLayout InspectorLayout
		{
			get
			{
				return inspectorLayout;
			}
			set
			{
				Log.AddMessage("ADXOEFormsCollectionItem.SetInspectorLayout");
				if (inspectorLayout != value) 
				{
					inspectorLayout = value;
					// Visible inspector forms are hidden and shown again so they move into the new
					// region.
					InspectorFormsHideShow();
				}
			}
		}

		/// <summary>
		/// FormClassName. Returns or sets the classname of an ADXOEForm to show in an Outlook or Outlook Express/Windows Mail explorer or inspector region.
		/// </summary>
		[DefaultValue(""), Editor(typeof(ADXOEProgIdEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Description("Returns or sets the class name of an ADXOEForm, instances of which will be created and shown by the ADXOEFormsCollectionItem."),
		TypeConverter(typeof(Design.OBDELIXForCheckingPurposesConverter)), Browsable(true)]
		public string FormClassName
		{
			get
			{
				return formClassName;
			}
			set
			{
				Log.AddMessage("ADXOEFormsCollectionItem.SetFormClassName");
				if (formClassName != value) 
				{
					formClassName = value;
					// Every existing instance was created from the old class, so all are hidden
					// and removed; the next matching window creates an instance of the new class.
					DeleteAllForms();
				}
			}
		}

		/// <summary>
		/// Enabled. If true (by default), the ADXOEFormsCollectionItem creates and displays instances of an ADXOEForm.
		/// </summary>
		[DefaultValue(true), Browsable(true), Description("If false, no form instances will be created and shown.")]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				Log.AddMessage("ADXOEFormsCollectionItem.SetEnabled");
				if (enabled != value) 
				{
					enabled = value;
					// Both enabling and disabling clear the list. While disabled,
					// DefiniteExplorerProperties and DefiniteInspectorProperties return false, so
					// no new instances are created.
					DeleteAllForms();
				}
			}
		}

		/// <summary>
		/// Cached. Specifies a caching strategy for the ADXOEForm.
		/// </summary>
		[Browsable(true), DefaultValue(ADXOEExplorerCachingStrategy.NewInstanceForEachFolder),
		Description("Specifies a caching strategy for the ADXOEForm (specified in the FormClassName property).")]
		public ADXOEExplorerCachingStrategy ExplorerCached 
		{
			get
			{
				return cached;
			}
			set
			{
				Log.AddMessage("ADXOEFormsCollectionItem.SetCached");
				if (cached != value) 
				{
					cached = value;
					// Existing instances were cached under the old strategy, so all are removed
					// rather than being reused by FindExplorerForm under the new rules.
					DeleteAllForms();
				}
			}
		}

		/// <summary>
		/// ExplorerLayout. Returns or sets which region will be used to show an ADXOEForm.
		/// </summary>
		[Category("Explorer"), DefaultValue(ADXOEExplorerLayout.Unknown), Browsable(true),
		Description("Returns or sets which region will be used to show an instance of the ADXOEForm specified in the FormClassName property.")]
		public ADXOEExplorerLayout ExplorerLayout
		{
			get
			{
				return explorerLayout;
			}
			set
			{
				Log.AddMessage("ADXOEFormsCollectionItem.SetExplorerLayout");
				if (explorerLayout != value)
				{
					explorerLayout = value;
					// Visible explorer forms are re-placed into the new region by
					// ExplorerFormsHideShow.
					ExplorerFormsHideShow();
				}
			}
		}

		/// <summary>
		/// Splitter choice for the ADXOEForm
		/// </summary>
		[DefaultValue(ADXOESplitter.Standard), Browsable(true),
		Description("Returns or sets the splitter type for instances of an ADXOEForm specified in the FormClassName property. When set to ADXOESplitter.Standard, the user is able to resize and show/hide the form. When set to ADXOESplitter.None, the developer is able to resize the form programmatically.")]
		public ADXOESplitter Splitter
		{
			get
			{
				return splitter;
			}
			set
			{
				Log.AddMessage("ADXOEFormsCollectionItem.SetSplitter");
				// No form is rebuilt here. The value is copied into the window properties by
				// SetExplorerAppWindowProperty and SetInspectorAppWindowProperty, so it applies
				// when those next run.
				splitter = value;
			}
		}

		/// <summary>
		/// String used to store extra data related to this ADXOEFormsCollectionItem object. Has the string data type.
		/// </summary>
		[Browsable(true), DefaultValue(""), Description("Returns or sets a string value that can be used to store data associated with the ADXOEFormsCollectionItem.")]
		public string Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Returns or sets whether the header is always shown. Has the boolean data type.
		/// </summary>
		[Browsable(true), DefaultValue(false), Description("If true, the header (displaying the value of the ADXOEForm.Text property) will always be shown independent on the number of form instances in the region.")]
		public bool AlwaysShowHeader
		{
			get { return alwaysShowHeader; }
			set
			{
				if (alwaysShowHeader != value) 
				{
					alwaysShowHeader = value;
				}
			}
		}
		/// <summary>
		/// Backed by closeButtonOnHeader. Like AlwaysShowHeader, it is only read when the window
		/// properties are next filled.
		/// </summary>
		[Browsable(true), DefaultValue(false)]
		public bool CloseButton
		{
			get
			{
				return this.closeButtonOnHeader;
			}
			set
			{
				if (this.closeButtonOnHeader != value) 
				{
					this.closeButtonOnHeader = value;
				}
			}
		}
        #region Private Members
        /// <summary>
        /// Creates the folder names collection with this item as its owner. Both constructors call
        /// it before formInstances is created.
        /// </summary>
        private void InitializeComponent()
        {
            folderNames = new ADXOEFolderNamesCollection(this);
        }


        #endregion
		#region IDisposable implementation
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Repeated Dispose calls are ignored, so the collection removal and the disposal of
			// form instances happen once.
			if (!disposed)
			{
				disposed = true;
				if (folderNames != null)
				{
                    folderNames = null;
					
				}
				if (collection != null)
				{
					// Takes this item out of its owning collection. The field is cleared
					// afterwards, so FormsManager can no longer be reached from this item.
					collection.Remove(this);
				}
				collection = null;
				if (formInstances != null)
				{
					// Disposes the collection of created form instances as part of this
					// component's disposal.
					formInstances.Dispose();
				}
				base.Dispose(disposing);
			}
		}
		#endregion

		#region Internal Members
		/// <summary>
		/// Called with the owning collection. FormsManager, CreateForm and the processing methods
		/// all depend on it being set.
		/// </summary>
		internal void SetCollection(ADXOEFormsCollection collection)
		{
			this.collection = collection;
		}

		/// <summary>
		/// Builds the type name passed to Assembly.CreateInstance. A name with a dot after its
		/// first character is treated as already qualified; otherwise the calling assembly's simple
		/// name is prepended. For example, "MyForm" in an assembly named "MyAddin" gives
		/// "MyAddin.MyForm", "Forms.MyForm" is returned unchanged, and ".MyForm" (dot at index 0)
		/// becomes "MyAddin..MyForm". Returns "unknown" when the collection, its owner or the
		/// calling assembly is missing.
		/// </summary>
		internal string AssemblyFormClassName
		{
			get
			{
				if (Collection == null)
				{
					return "unknown";
				}
				
				if (Collection.Owner == null)
				{
					return "unknown";
				}
				if (Collection.Owner.CallingAssembly == null)
				{
					return "unknown";
				}
				if (FormClassName.IndexOf(".") > 0)
				{
					return FormClassName;
				}
				return Collection.Owner.CallingAssembly.GetName().Name + "." + FormClassName;
			}
		}

		internal ADXOEForm CreateForm(ObroVik.Extensions.ObdelixItemType itemType, IntPtr hostHandle, IntPtr windowHandle)
		{
			Log.AddMessage("CreateForm");
			// Without a calling assembly there is nowhere to look up the form type, so null is
			// returned after a warning.
			if (FormsManager.CallingAssembly == null)
			{
				Log.AddWarning("FormsManager.CallingAssembly == null");
				return null;
			}
			// Assembly.CreateInstance returns null when the assembly has no type of that name;
			// this is logged and returned as null, and the callers then throw.
			object result = FormsManager.CallingAssembly.CreateInstance(AssemblyFormClassName);
			if (result == null)
			{
				Log.AddWarning("result == null");
				return null;
			}
			// An object of any other type is not kept: it is not added to formInstances and an
			// exception is raised.
			if (result is ADXOEForm)
			{
				(result as ADXOEForm)._itemType = itemType;
				(result as ADXOEForm)._hostHandle = hostHandle;
				(result as ADXOEForm)._appWindowHandle = windowHandle;
				// The form is added to formInstances before Initialize runs, with its item type
				// and both handles already stored on it.
				formInstances.Add((ADXOEForm) result);
				(result as ADXOEForm).Initialize(FormsManager, this);
				return result as ADXOEForm;
			}
			else
				throw new Exception("Form is not ADXOEForm");
		}

		internal ADXOEForm GetForm_(bool Cancel)
		{
			Log.AddMessage("GetForm");
			ADXOEForm result = null;
			if (Cancel == false && result == null)
			{
				Log.AddWarning(string.Format("A {0} form has not been created.", AssemblyFormClassName));
				throw new Exception(string.Format("A {0} form has not been created.", FormClassName));
			}
			return result;
		}

		/// <summary>
		/// Explorer settings are complete only when the item is enabled, has a form class name and
		/// a known explorer layout, and names at least one folder or item type. For example,
		/// FolderName "" with empty FolderNames, ExplorerItemTypes Mail and layout TopSubpane gives
		/// true; the same settings with layout Unknown give false.
		/// </summary>
		internal bool DefiniteExplorerProperties()
		{
			bool definiteFormClassName = FormClassName != string.Empty;
			bool definiteFolders = ((FolderName != string.Empty) || (FolderNames.Count > 0));
			bool definiteExplorerLayout = !(ExplorerLayout == ADXOEExplorerLayout.Unknown);
			bool definiteExplorerItemTypes = !(ExplorerItemTypes == ADXOEExplorerItemTypes.Unknown);
			if (Enabled && definiteFormClassName && definiteExplorerLayout && (definiteFolders || definiteExplorerItemTypes))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Unlike the explorer check, folders play no part here: enabled, a class name, a known
		/// inspector layout and known item types are all required.
		/// </summary>
		internal bool DefiniteInspectorProperties()
		{
			bool definiteFormClassName = FormClassName != string.Empty;
			bool definiteInspectorLayout = !(InspectorLayout == ADXOEInspectorLayout.Unknown);
			bool definiteInspectorItemTypes = !(InspectorItemTypes == ADXOEInspectorItemTypes.Unknown);
			if (Enabled && definiteFormClassName && definiteInspectorLayout && definiteInspectorItemTypes)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Maps the explorer layout to the item type of the region that hosts it. The four subpane
		/// layouts map to OeMail, the four preview pane layouts to OePreviewPane, and the single
		/// contact, folder list and outlook bar layouts to their own types. Unknown maps to
		/// OlUnknown, and any other value throws.
		/// </summary>
		internal ObroVik.Extensions.ObdelixItemType GetExplorerObdelixItemType()
		{
			ObroVik.Extensions.ObdelixItemType result;
			switch (ExplorerLayout)
			{
					//mail
				case ADXOEExplorerLayout.TopSubpane: case ADXOEExplorerLayout.BottomSubpane:
				case ADXOEExplorerLayout.RightSubpane: case ADXOEExplorerLayout.LeftSubpane:
					result = ObroVik.Extensions.ObdelixItemType.OeMail;
					break;
					//contacts	
				case ADXOEExplorerLayout.BottomContact:
					result = ObroVik.Extensions.ObdelixItemType.OeContacts;
					break;
					//folder list
			 	case ADXOEExplorerLayout.BottomFolderList:
					result = ObroVik.Extensions.ObdelixItemType.OeFolderList;
					break;
					//outlook bar
				case ADXOEExplorerLayout.BottomOutlookBar:
					result = ObroVik.Extensions.ObdelixItemType.OeOutlookBar;
					break;
					//prewPane
				case ADXOEExplorerLayout.TopPreviewPane: case ADXOEExplorerLayout.BottomPreviewPane:
				case ADXOEExplorerLayout.LeftPreviewPane: case ADXOEExplorerLayout.RightPreviewPane:
					result = ObroVik.Extensions.ObdelixItemType.OePreviewPane;
					break;
					//unknown
				case ADXOEExplorerLayout.Unknown:
					result = ObroVik.Extensions.ObdelixItemType.OlUnknown;
					break;
				default:
					throw new Exception("GetExplorerObdelixItemType: Type is not defined");
			}
			return result;
		}

		/// <summary>
		/// Only the four subpane layouts and Unknown are accepted; any other inspector layout value
		/// throws.
		/// </summary>
		internal ObroVik.Extensions.ObdelixItemType GetInspectorObdelixItemType()
		{
			ObroVik.Extensions.ObdelixItemType result;
			switch (InspectorLayout)
			{
					//mail inspector
				case ADXOEInspectorLayout.TopSubpane: case ADXOEInspectorLayout.BottomSubpane:
				case ADXOEInspectorLayout.RightSubpane: case ADXOEInspectorLayout.LeftSubpane:
					result = ObroVik.Extensions.ObdelixItemType.OeMailInspector;
					break;
				case ADXOEInspectorLayout.Unknown:
					result = ObroVik.Extensions.ObdelixItemType.OlUnknown;
					break;
				default:
					throw new Exception("GetInspectorObdelixItemType: Type is not defined");
			}
			return result;
		}

		/// <summary>
		/// Decides whether this item's form belongs in the given explorer window. The layout's
		/// region item type must equal the context's item type and not be OlUnknown (the
		/// UnknownItemType flag), and either the folder or the folder type must match. The folder
		/// and type tests run only when the current folder equals the folder list selection;
		/// otherwise both stay false and the result is false.
		/// </summary>
		internal bool CorrespondExplorerContext(ADXXOeExplorerContext explorerContext)
		{
			bool CurrentFolderEqualsSpecified = false;
			bool CurrentItemTypeEqualsSpecified = false;
			bool UnknownItemType = false;
			if (DefiniteExplorerProperties())
			{
				bool CanUseCurrentFolder = explorerContext.CurrentFolderEqualFolderListSelectedItem;
				UnknownItemType = (GetExplorerObdelixItemType() == explorerContext.ItemType) && (explorerContext.ItemType != ObroVik.Extensions.ObdelixItemType.OlUnknown);
				if (CanUseCurrentFolder)
				{
					// The type test passes only when every flag of the current folder type is
					// included in ExplorerItemTypes. For example, ExplorerItemTypes Mail|Contacts
					// with folder type Mail passes, while ExplorerItemTypes Contacts with folder
					// type Mail fails. A value of zero never matches.
					CurrentItemTypeEqualsSpecified = ((ExplorerItemTypes != 0) && ((ExplorerItemTypes & explorerContext.CurrentFolderType) == explorerContext.CurrentFolderType));
					if (Globals.CompareOBDELIXStrings(FolderName, "*"))
					{
						CurrentFolderEqualsSpecified = true;
					}
					// Leading and trailing backslashes are stripped on both sides before
					// comparing, so "\\Local Folders\Inbox\" and "Local Folders\Inbox" are
					// compared as the same text. A name made only of backslashes is skipped.
					if ((explorerContext.CurrentFolderEqualFolderListSelectedItem)
                        && (FolderName.Trim(new Char[] { '\\' }).Length > 0)
						&& Globals.CompareOBDELIXStrings(FolderName.Trim(new Char[] { '\\' }), explorerContext.FullFolderName.Trim(new char[] { '\\' })))
					{
						CurrentFolderEqualsSpecified = true;
					}
					// A match with any single entry of FolderNames is enough, and the loop stops
					// at the first one.
					if (FolderNames.Count > 0)
					{
						for (int i = 0; i < FolderNames.Count; i++)
						{
							if ((explorerContext.CurrentFolderEqualFolderListSelectedItem)
                                && (FolderNames[i].Trim(new char[] { '\\' }).Length > 0)
								&& Globals.CompareOBDELIXStrings(FolderNames[i].Trim(new char[] { '\\' }), explorerContext.FullFolderName.Trim(new char[] { '\\' })))
							{
								CurrentFolderEqualsSpecified = true;
								break;
							}
						}
					}
				}
				// A folder or type match alone is not enough; the region item type check decides
				// the final result.
				if (CurrentFolderEqualsSpecified || CurrentItemTypeEqualsSpecified)
				{
					return UnknownItemType;
				}
				else
					return false;
			}
			else
				return false;
		}

		/// <summary>
		/// The inspector must be a compose window with the Compose flag set, or a read window with
		/// the Read flag set. As in the explorer check, the layout's region type must also equal
		/// the context's item type, which must not be OlUnknown.
		/// </summary>
		internal bool CorrespondInspectorContext(ADXXOeInspectorContext inspectorContext)
		{
			bool CurrentEqualsSpecified = false;
			bool UnknownItemType = false;
			if (DefiniteInspectorProperties())
			{
				bool isComposer =(inspectorContext.InspectorType == InspectorType.MailCompose) 
					&& ((InspectorItemTypes & ADXOEInspectorItemTypes.Compose) == ADXOEInspectorItemTypes.Compose);
				bool isReader =(inspectorContext.InspectorType == InspectorType.MailRead) 
					&& ((InspectorItemTypes & ADXOEInspectorItemTypes.Read) == ADXOEInspectorItemTypes.Read);
				CurrentEqualsSpecified = isComposer || isReader;
				UnknownItemType = (this.GetInspectorObdelixItemType() == inspectorContext.ItemType) && 
					(inspectorContext.ItemType != ObroVik.Extensions.ObdelixItemType.OlUnknown);
				if (CurrentEqualsSpecified)
				{
					return UnknownItemType;
				}
				else
					return false;
			}
			else
				return false;
		}

		/// <summary>
		/// Returns the first cached form hosted in the context's host window. Under
		/// NewInstanceForEachFolder the form must also have the same folder entry ID, so each
		/// folder gets its own instance. None and OneInstanceForAllFolders compare only the host
		/// handle here. The strategy is checked inside the loop, so an unknown strategy throws only
		/// when at least one form exists.
		/// </summary>
		internal ADXOEForm FindExplorerForm(ADXXOeExplorerContext explorerContext)
		{
			foreach (ADXOEForm form in formInstances)
			{
				switch (ExplorerCached)
				{
					case ADXOEExplorerCachingStrategy.None:
						if (form.CheckHostHandle(explorerContext.HostHandle))
						{
							return form;
						}
						break;
					case ADXOEExplorerCachingStrategy.NewInstanceForEachFolder:
						if ((form.FolderEntryID == explorerContext.FolderEntryID) && 
							form.CheckHostHandle(explorerContext.HostHandle))
						{
							return form;
						}
						break;
					case ADXOEExplorerCachingStrategy.OneInstanceForAllFolders:
						if (form.CheckHostHandle(explorerContext.HostHandle))
						{
							return form;
						}
						break;
					default:
						throw new Exception("Unknown the Cached property (" + ExplorerCached.ToString() + ")");
				}
			}
			return null;
		}

		/// <summary>
		/// Inspector forms are matched by host handle only. The first match wins, and null means
		/// none exists yet for that window.
		/// </summary>
		internal ADXOEForm FindInspectorForm(ADXXOeInspectorContext inspectorContext)
		{
			foreach (ADXOEForm form in formInstances)
			{
				if (form.CheckHostHandle(inspectorContext.HostHandle))
				{
					return form;
				}
			}
			return null;
		}

		/// <summary>
		/// Fills the window property structure, passed by reference, from the explorer context, the
		/// manager's receiver window, layout and host version, and this item's splitter, close
		/// button and header settings. Caption is reset to empty and ContainerType to 0 on each
		/// call.
		/// </summary>
		internal void SetExplorerAppWindowProperty(ADXXOeExplorerContext explorerContext, ref ObroVik.Extensions.AppWindowProperty appWindowProperty)
		{
			appWindowProperty.Caption = string.Empty;
			appWindowProperty.ReceiverHandle = FormsManager.ReceiverWindowHandle;
			appWindowProperty.HostHandle = explorerContext.HostHandle;
			appWindowProperty.ItemType = (int)explorerContext.ItemType;
			appWindowProperty.WindowHandle = explorerContext.WindowHandle;
			appWindowProperty.Offset = ObroVik.Extensions.Utils.GetOffset(explorerContext.ItemType);
			appWindowProperty.Layout = (int) FormsManager.GetExplorerObdelixLayout(this);
			appWindowProperty.ContainerType = 0;
			appWindowProperty.HostVersion = FormsManager.ObdelixHostVersion;
			appWindowProperty.Splitter = (int) Splitter;
			appWindowProperty.CloseButton = CloseButton;
			appWindowProperty.AlwaysShowHeader = AlwaysShowHeader;
		}

		internal void SetInspectorAppWindowProperty(ADXXOeInspectorContext inspectorContext, ref ObroVik.Extensions.AppWindowProperty appWindowProperty)
		{
			appWindowProperty.Caption = string.Empty;
			appWindowProperty.ReceiverHandle = FormsManager.ReceiverWindowHandle;
			appWindowProperty.HostHandle = inspectorContext.HostHandle;
			appWindowProperty.ItemType = (int)inspectorContext.ItemType;
			appWindowProperty.WindowHandle = inspectorContext.WindowHandle;
			appWindowProperty.Offset = ObroVik.Extensions.Utils.GetOffset(inspectorContext.ItemType);
			appWindowProperty.Layout = (int)FormsManager.GetInspectorObdelixLayout(this);
			appWindowProperty.ContainerType = 0;
			appWindowProperty.CloseButton = CloseButton;
			appWindowProperty.AlwaysShowHeader = AlwaysShowHeader;
			// The host version is chosen from the add-in's host type rather than from
			// FormsManager.ObdelixHostVersion as in the explorer variant. Any host other than the
			// two listed throws.
			switch (FormsManager.AddinModule.HostType)
			{
				case ADXOEHostApp.OutlookExpress: 
					appWindowProperty.HostVersion = 106;
					break;
				case ADXOEHostApp.WindowsMail:
					appWindowProperty.HostVersion = 107;
					break;
				default:
					throw new Exception("SetInspectorAppWindowProperty: Unknown AddinModule.HostType");
			}
			appWindowProperty.Splitter = (int)Splitter;
		}

		internal void DeleteAllForms()
		{
			try
			{
				// After RemoveAt the following element shifts into slot i, so i is stepped back to
				// examine it. Visible instances are hidden first, then every instance is removed.
				for (int i = 0; i < formInstances.Count; i++)
				{
					if (formInstances[i] != null)
					{
						if (formInstances[i].Visible)
							formInstances[i].HideByFormsManager();
						formInstances.RemoveAt(i);
						i--;
					}
				}
			}
			catch (Exception ex)
			{
				// An exception stops the loop and is reported through ProcessError, so instances
				// after the failing one stay in the list.
				FormsManager.ProcessError(ex, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Hides every instance but keeps them all in formInstances, unlike DeleteAllForms.
		/// </summary>
		internal void HideAllForms()
		{
			try
			{
				for (int i = 0; i < formInstances.Count; i++)
				{
					if (formInstances[i] != null)
						formInstances[i].HideByFormsManager();
				}
			}
			catch (Exception ex)
			{
				FormsManager.ProcessError(ex, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Removes only hidden instances, stepping i back after each RemoveAt so the element that
		/// shifts into slot i is checked too. For example, with hidden, hidden, visible, slot 0 is
		/// removed twice and the loop then stops at the visible form.
		/// </summary>
		internal void DeleteNotVisibleForms()
		{
			try
			{
				for (int i = 0; i < formInstances.Count; i++)
				{
					if ((formInstances[i] != null) && (!formInstances[i].Visible))
					{
						formInstances.RemoveAt(i);
						i--;
					}
				}
			}
			catch (Exception ex)
			{
				FormsManager.ProcessError(ex, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Hides, without removing, each instance whose own context check accepts the given
		/// explorer context.
		/// </summary>
		internal void HideExplorerForms(ADXXOeExplorerContext explorerContext)
		{
			foreach (ADXOEForm form in formInstances)
			{
				if (form.CorrespondExplorerContext(explorerContext))
				{
					form.HideByFormsManager();
				}
			}
		}

		internal void HideInspectorForms(ADXXOeInspectorContext inspectorContext)
		{
			foreach (ADXOEForm form in formInstances)
			{
				if (form.CorrespondInspectorContext(inspectorContext))
				{
					form.HideByFormsManager();
				}
			}
		}

		/// <summary>
		/// When the region is hidden, matching inspector forms are hidden and the method returns.
		/// Otherwise, if the context matches, the cached form for the host is reused, or a new one
		/// is created after OnOBDELIXBeforeFormInstanceCreate lets handlers set Cancel. A cancelled
		/// creation leaves form null, and nothing is shown.
		/// </summary>
		internal void DoProcessInspectorWindow(ADXXOeInspectorContext inspectorContext, bool regionShowed)
		{
			Log.AddMessage("DoProcessInspectorWindow");
			bool hideForms = !regionShowed;
			if (hideForms)
			{
				HideInspectorForms(inspectorContext);
				return;
			}
			if (regionShowed && CorrespondInspectorContext(inspectorContext))
			{
				ADXOEForm form = FindInspectorForm(inspectorContext);
				if (form == null)
				{
					using (OBDELIXBeforeFormInstanceCreateEventArgs evtArgs = new OBDELIXBeforeFormInstanceCreateEventArgs(this))
					{
						if (FormsManager != null)
						{
							FormsManager.OnOBDELIXBeforeFormInstanceCreate(evtArgs);
						}
						if (evtArgs.Cancel == false)
						{
							form = CreateForm(inspectorContext.ItemType, inspectorContext.HostHandle, inspectorContext.WindowHandle);
							if (form == null)
							{
								Log.AddWarning(string.Format("A {0} form has not been created.", AssemblyFormClassName));
								// Creation was not cancelled here, so a null result from
								// CreateForm is raised as an exception.
								throw new Exception(string.Format("A {0} form has not been created.", FormClassName));
							}
						}
					}
				}
				// A reused form whose app window handle differs from the context's is hidden and
				// given the new handle before it is shown again.
				if ((form != null) && form.ChangedAppWindowHandle(inspectorContext.WindowHandle))
				{
					form.HideByFormsManager();
					form.UpdateAppWindowHandle(inspectorContext.WindowHandle);
				}
				if (form != null)
					FormsManager.ShowInspectorForm(inspectorContext, form);
			}
		}

		/// <summary>
		/// Removes every instance hosted in the context's host window, whatever its folder. Unlike
		/// the other delete methods, exceptions here are not caught.
		/// </summary>
		internal void DeleteExplorerForms(ADXXOeExplorerContext explorerContext)
		{
			for (int i = 0; i < formInstances.Count; i++)
			{
				if ((formInstances[i] != null) && (formInstances[i].HostHandle == explorerContext.HostHandle))
				{
					formInstances.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Only the None strategy drops instances when their region is hidden; the other strategies
		/// keep them for reuse by FindExplorerForm.
		/// </summary>
		internal void DeleteNotCachedExplorerForms(ADXXOeExplorerContext explorerContext)
		{
			if (ExplorerCached == ADXOEExplorerCachingStrategy.None)
			{
				DeleteExplorerForms(explorerContext);
			}
		}
		/// <summary>
		/// Follows the same flow as DoProcessInspectorWindow, with two differences: hiding also
		/// deletes uncached forms, and showing also requires the current folder to equal the folder
		/// list selection.
		/// </summary>
		internal void DoProcessExplorerWindow(ADXXOeExplorerContext explorerContext, bool regionShowed)
		{
			Log.AddMessage("DoProcessExplorerWindow");
			bool hideForms = !regionShowed;
			if (hideForms)
			{
				HideExplorerForms(explorerContext);
				DeleteNotCachedExplorerForms(explorerContext);
				return;
			}
			if (regionShowed && explorerContext.CurrentFolderEqualFolderListSelectedItem && CorrespondExplorerContext(explorerContext))
			{
				ADXOEForm form = FindExplorerForm(explorerContext);
				if (form == null)
				{
					using (OBDELIXBeforeFormInstanceCreateEventArgs evtArgs = new OBDELIXBeforeFormInstanceCreateEventArgs(this))
					{
						if (FormsManager != null)
						{
							FormsManager.OnOBDELIXBeforeFormInstanceCreate(evtArgs);
						}
						if (evtArgs.Cancel == false)
						{
							form = CreateForm(explorerContext.ItemType, explorerContext.HostHandle, explorerContext.WindowHandle);
							if (form == null)
							{
								Log.AddWarning(string.Format("A {0} form has not been created.", AssemblyFormClassName));
								throw new Exception(string.Format("A {0} form has not been created.", FormClassName));
							}
						}
					}
				}
				if ((form != null) && form.ChangedAppWindowHandle(explorerContext.WindowHandle))
				{
					form.HideByFormsManager();
					form.UpdateAppWindowHandle(explorerContext.WindowHandle);
				}
				if (form != null)
					FormsManager.ShowExplorerForm(explorerContext, form);
			}
		}

		/// <summary>
		/// Re-places each visible explorer form after a layout change. Forms with LockVisible set
		/// are left alone; the rest are hidden and shown again through TryShowInExplorer only if
		/// their host window is still visible.
		/// </summary>
		internal void ExplorerFormsHideShow()
		{
			try
			{
				foreach (ADXOEForm form in formInstances)
				{
					if (form.IsExplorerForm && form.Visible)
					{
						// The explorer is read before the form is hidden so it can be passed to
						// TryShowInExplorer afterwards.
						ADXOEExplorer explorer = form.Explorer;
						if (!form.LockVisible)
						{
							form.HideByFormsManager();
							if (ObroVik.Extensions.WindowsAPI.IsWindowVisible(form.HostHandle))
							{
								FormsManager.TryShowInExplorer(form, explorer);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				FormsManager.ProcessError(ex, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Inspector counterpart of ExplorerFormsHideShow, run when InspectorLayout changes.
		/// </summary>
		internal void InspectorFormsHideShow()
		{
			try
			{
				foreach (ADXOEForm form in formInstances)
				{
					if (form.IsInspectorForm && form.Visible)
					{
						ADXOEInspector inspector = form.Inspector;
						if (!form.LockVisible)
						{
							form.HideByFormsManager();
							if (ObroVik.Extensions.WindowsAPI.IsWindowVisible(form.HostHandle))
							{
								FormsManager.TryShowInInspector(form, inspector);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				FormsManager.ProcessError(ex, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion
		#region Public Members
		/// <summary>
		/// If the ADXOEFormsCollectionItem.ApplyTo method is used, the ADXOEFormsCollectionItem puts a new instance of the ADXOEForm to the ADXOEExplorer specified as the method's parameter.
		/// </summary>
		public void ApplyTo(ADXOEExplorer explorer)
		{
			using (new Extensions.LogIndent("ApplyTo(explorer)"))
			{
				try
				{
					// Placement is done by the manager. Any exception goes to ProcessError instead
					// of the caller, and log output is indented for the duration of the call.
					FormsManager.ApplyItemToExplorer(this, explorer);
				}
				catch (Exception ex)
				{
					FormsManager.ProcessError(ex, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		/// <summary>
		/// If the ADXOEFormsCollectionItem.ApplyTo method is used, the ADXOEFormsCollectionItem puts a new instance of the ADXOEForm to the ADXOEInspector specified as the method's parameter.
		/// </summary>
		public void ApplyTo(ADXOEInspector inspector)
		{
			using (new Extensions.LogIndent("ApplyTo(inspector)"))
			{
				try
				{
					// Same as the explorer overload: the manager does the placement, and errors
					// are reported through ProcessError rather than thrown.
					FormsManager.ApplyItemToInspector(this, inspector);
				}
				catch (Exception ex)
				{
					FormsManager.ProcessError(ex, this, this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		/// <summary>
		/// Used to get access to one of created ADXOEForm objects associated with an ADXOEFormsCollectionItem.
		/// </summary>
		[Browsable(false)]
		public ADXOEForm FormInstances(int index)
		{
			// Indexes into formInstances, whose size FormInstanceCount reports. Entries removed by
			// the delete methods shift later ones down, so an index is only meaningful until the
			// next removal.
			return formInstances[index];
		}

		/// <summary>
		/// Represents the number of items in the FormInstances property.
		/// </summary>
		[Browsable(false)]
		public int FormInstanceCount
		{
			get{ return formInstances.Count; }
		}
		#endregion
	}
}
