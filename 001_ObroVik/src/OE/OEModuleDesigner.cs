/*
 * Supplies the design-time designer for an OE module component. The constructor first checks
 * through a COM template generator that the library is registered and usable. It then offers eight
 * designer verbs, each adding preset components inside one undoable designer transaction, and
 * CreateName keeps the new names unique. Host configuration reads the executable path of
 * WinMail.exe or msimn.exe from the registry. GetConfiguration then fills and pre-checks a version
 * list, and SetConfiguration writes the choice through UpdateConfig or CreateNewConfig.
 * GetProjectFolder finds the running IDE automation object in the Running Object Table through
 * GetDTE and caches it in dteObj.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices.ComTypes;
using ObroVik.Extensions.Design;

namespace ObroVik.OE
{
	/// <summary>
	/// Root designer for the module. As a ComponentDocumentDesigner it supplies the verbs and the
	/// IDesignerHost and ISelectionService services that the handlers below reach through
	/// GetService.
	/// </summary>
	internal class OEModuleDesigner : ComponentDocumentDesigner
	{
		/// <summary>
		/// Built on the first read of Verbs and reused afterwards, so the same verb instances are
		/// returned every time.
		/// </summary>
		DesignerVerbCollection verbCollection;
		/// <summary>
		/// Automation object found by GetDTE. It stays null until GetProjectFolder calls GetDTE and
		/// keeps its last value between calls.
		/// </summary>
		System.Object dteObj;

		public OEModuleDesigner() : base()
		{
            // ProgIDs are tried in order and the first registered one wins. Passing false makes an
            // unknown ProgID return null instead of throwing, which the null checks rely on.
            Type type = Type.GetTypeFromProgID("ADXOEUtils.TemplateGenerator", false);
            if (type == null)
                type = Type.GetTypeFromProgID("ADXOEUtilsCS.TemplateGenerator", false);
            if (type == null)
                type = Type.GetTypeFromProgID("ADXOEUtilsVB.TemplateGenerator", false);

            // When none of the three ProgIDs is registered, the constructor throws after the
            // message, so the designer cannot be created at all.
            if (type == null)
            {
                MessageBox.Show("Class TemplateGenerator is not registered.", "Add-in Express 2008 .NET for Outlook Express", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw new Exception("Class TemplateGenerator is not registered.");
            }

            // Late-bound COM instance used only for the IsRegistered call below. The finally block
            // releases it whether or not that check throws.
            object templateGenerator = Activator.CreateInstance(type);
            try
            {
                // IsRegistered is invoked by name through reflection. A result of 2 shows the
                // expiry message and aborts construction; any other value lets the designer load.
                if (Convert.ToInt32(templateGenerator.GetType().InvokeMember("IsRegistered", BindingFlags.InvokeMethod, null, templateGenerator, null)) == 2)
                {
                    MessageBox.Show("The trial period of Add-in Express 2008 .NET for Outlook Express is expired.", "Add-in Express 2008 .NET for Outlook Express", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    throw new Exception("Add-in Express 2008 .NET for Outlook Express library is not activated.");
                }
            }
            finally
            {
                if (templateGenerator != null)
                {
                    // Releases the COM wrapper at once rather than waiting for garbage collection.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(templateGenerator);
                    templateGenerator = null;
                }
            }
		}


		/// <summary>
		/// Read-only view of dteObj. GetProjectFolder refreshes it by calling GetDTE before reading
		/// it.
		/// </summary>
		public Object DTEObj
		{
			get { return dteObj; }
		}

		/// <summary>
		/// Gets the designer verbs offered for the module.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			// Eight verbs, each bound to a handler below; their order here is the order the user
			// sees them in.
			get
			{
				if (verbCollection == null)
				{
					verbCollection = new DesignerVerbCollection(new DesignerVerb[] {
																					   new DesignerVerb("Add OE Explorer Toolbar",new EventHandler(OnVerbAddOEExplToolbar)),
																					   new DesignerVerb("Add OE Inspector Toolbar",new EventHandler(OnVerbAddOEInspToolbar)),
																					   new DesignerVerb("Add OE Explorer Menubar",new EventHandler(OnVerbAddOEExplMenubar)),
																					   new DesignerVerb("Add OE Inspector Menubar",new EventHandler(OnVerbAddOEInspMenubar)),
                                                                                       new DesignerVerb("Add Events",new EventHandler(OnVerbAddEvents)),
                                                                                       new DesignerVerb("Add OE Forms Manager",new EventHandler(OnVerbAddOEFormsManager)),
                                                                                       new DesignerVerb("Host configuration",new EventHandler(OnVerbHostConfiguration)),
                                                                                       new DesignerVerb("About...",new EventHandler(OnVerbAbout))
																				   });
				}
				return verbCollection;
			}
		}

        /// <summary>
        /// Scans the Running Object Table for the IDE automation object of the instance hosting
        /// this designer and stores it in dteObj. An entry starting with '!VisualStudio.DTE' and
        /// ending in this process id is taken as is. Otherwise each moniker whose display name has
        /// a .sln extension is bound and its Parent is read. That object is kept if its
        /// MainWindow.HWnd equals the handle found for this process. If no entry matches, dteObj
        /// stays as it was, or null after a rejected solution entry.
        /// </summary>
        private void GetDTE()
		{
			IntPtr zero = IntPtr.Zero;

			IRunningObjectTable prot;
			IEnumMoniker ppenumMoniker;
			IBindCtx ppbc;
			string sdisplayName;
			// The table lists objects registered as running, not only those of this process, so
			// each entry is filtered below.
			Win32API.GetRunningObjectTable(0, out prot);
			prot.EnumRunning(out ppenumMoniker);
			ppenumMoniker.Reset();
			// One-element buffer: each call to Next puts the next moniker into rgelt[0].
			IMoniker[] rgelt = new IMoniker[1];
			// A zero pointer tells Next not to report how many monikers it fetched. The loop
			// instead relies on the return value 0, which means one moniker was returned.
			IntPtr pceltFetched = zero;
			int i = 0;
			bool isVSWithNoSolution = false;
			int processID = Process.GetCurrentProcess().Id;
			// The process id as text, matched against the end of the display name. For example,
			// process 4120 accepts a name ending in '4120'.
			string strID = processID.ToString();
			try
			{
				// Main window handle of this process. If the lookup throws, isVSWithNoSolution is
				// set and the first solution entry found is accepted without the handle check.
				i = Convert.ToInt32(MainWindowFinder.Find(processID));
			}
			catch
			{
				isVSWithNoSolution = true;
			}
			while (ppenumMoniker.Next(1, rgelt, pceltFetched) == 0)
			{
				// A new bind context for each moniker, used only to read that moniker's display
				// name.
				Win32API.CreateBindCtx(0, out ppbc);
				rgelt[0].GetDisplayName(ppbc, null, out sdisplayName);
				// An entry with this prefix that ends in the current id is taken to belong to this
				// instance and needs no window check.
				if (sdisplayName.StartsWith("!VisualStudio.DTE") && sdisplayName.EndsWith(strID))
				{
					prot.GetObject(rgelt[0], out dteObj);
					return;
				}
				else
				{
					// Solution monikers bind to a solution object rather than the automation root.
					// So its Parent is read and the main window handle is compared to tell IDE
					// instances apart.
					if (Path.HasExtension(sdisplayName) && Globals.CompareOBDELIXStrings(Path.GetExtension(sdisplayName), ".sln"))
					{
						prot.GetObject(rgelt[0], out dteObj);
						object objTest = dteObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, dteObj, null);
						object objMainWindow = objTest.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, objTest, null);
						int hMainWindow = Convert.ToInt32(objMainWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, objMainWindow, null));
						// On a match dteObj is replaced by Parent, so GetProjectFolder gets the
						// same kind of object as from the direct hit. A mismatch clears dteObj and
						// scanning continues.
						if (i == hMainWindow || isVSWithNoSolution)
						{
						    dteObj = objTest;
							return;
						}
						else
							dteObj = null;
					}
				}
			}
		}

		/// <summary>
		/// Returns the directory of the first project in ActiveSolutionProjects, or an empty string
		/// when no project is active or anything fails. Failures, including a missing IDE object,
		/// are shown in a message box rather than thrown to the caller.
		/// </summary>
		internal string GetProjectFolder()
		{
		    try
		    {
		        GetDTE();
		        if (DTEObj != null)
		        {
		            var projectArray = this.DTEObj.GetType().InvokeMember("ActiveSolutionProjects",
		                                                                      BindingFlags.GetProperty, null, this.DTEObj,
		                                                                      null) as Array;
		            // An empty project array gives an empty result without any message.
		            if (projectArray.Length == 0)
		                return string.Empty;
		            else
		            {
		                object projectFile = projectArray.GetValue(0);
		                // FileName is the full project file path, so GetDirectoryName yields its
		                // folder. For example, C:\Work\Addin\Addin.csproj gives C:\Work\Addin.
		                string fileName = Convert.ToString(projectFile.GetType().InvokeMember("FileName",
		                                                                                           BindingFlags.GetProperty,
		                                                                                           null, projectFile, null));
		                return Path.GetDirectoryName(fileName);
		            }
		        }
                else
                    throw new ApplicationException("Error: The active process of Visual Studio is not found.");
            }
		    catch(Exception ex)
		    {
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
		    }
            return string.Empty;
        }

        /// <summary>
        /// Adds an explorer toolbar inside one designer transaction, so a single undo removes it.
        /// If the host or the type cannot be resolved, the verb does nothing.
        /// </summary>
        private void OnVerbAddOEExplToolbar(object sender, System.EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
            {
                Type componentType = host.GetType("ObroVik.OE.ADXOEExplorerToolbar");
                if (componentType != null)
                {
                    using (DesignerTransaction transaction = host.CreateTransaction("Creating new ObroVik.OE.ADXOEToolbar..."))
                    {
                        IComponent newComponent = host.CreateComponent(componentType);
                        // ToolbarName is set to the site name the host just generated, so both
                        // start out identical. This step is skipped if the component has no string
                        // property of that name.
                        PropertyDescriptor prop = TypeDescriptor.GetProperties(newComponent)["ToolbarName"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newComponent, newComponent.Site.Name);

                        // The component is committed first and then selected, so the property grid
                        // shows the new toolbar.
                        transaction.Commit();
                        
						//Select new component
                        ISelectionService selSvc = GetService(typeof(ISelectionService)) as ISelectionService;
                        if (selSvc != null)
                            selSvc.SetSelectedComponents(new IComponent[] { newComponent });
                    }
                }
            }		
        }

        /// <summary>
        /// Adds a forms manager the same way as the toolbar verbs but sets no properties. The Trace
        /// lines record each stage, including the case where the type cannot be resolved.
        /// </summary>
        private void OnVerbAddOEFormsManager(object sender, System.EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
            {
                Type componentType = host.GetType("ObroVik.OE.ADXOEFormsManager");
                if (componentType != null)
                {
                    System.Diagnostics.Trace.WriteLine("OnVerbAddOEFormsManager type != null");
                    using (DesignerTransaction transaction = host.CreateTransaction("Creating new ObroVik.OE.ADXOEFormsManager..."))
                    {
                        IComponent newComponent = host.CreateComponent(componentType);

                        System.Diagnostics.Trace.WriteLine("OnVerbAddOEFormsManager " + newComponent.GetType().Name);
                        transaction.Commit();
                        System.Diagnostics.Trace.WriteLine("OnVerbAddOEFormsManager After Commit");

                        //Select new component
                        ISelectionService selSvc = GetService(typeof(ISelectionService)) as ISelectionService;
                        System.Diagnostics.Trace.WriteLine("OnVerbAddOEFormsManager GetService");
                        if (selSvc != null)
                            selSvc.SetSelectedComponents(new IComponent[] { newComponent });
                        System.Diagnostics.Trace.WriteLine("OnVerbAddOEFormsManager After SetSelectedComponents");
                    }
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("OnVerbAddOEFormsManager type == null");
                }
            }
        }

        /// <summary>
        /// Same steps as the explorer toolbar verb, applied to the inspector toolbar type, again
        /// copying the generated site name into ToolbarName.
        /// </summary>
        private void OnVerbAddOEInspToolbar(object sender, System.EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
            {
                Type componentType = host.GetType("ObroVik.OE.ADXOEInspectorToolbar");
                if (componentType != null)
                {
                    using (DesignerTransaction transaction = host.CreateTransaction("Creating new ObroVik.OE.ADXOEInspectorToolbar..."))
                    {
                        IComponent newComponent = host.CreateComponent(componentType);
                        PropertyDescriptor prop = TypeDescriptor.GetProperties(newComponent)["ToolbarName"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newComponent, newComponent.Site.Name);

                        transaction.Commit();
                        
						//Select new component
                        ISelectionService selSvc = GetService(typeof(ISelectionService)) as ISelectionService;
                        if (selSvc != null)
                            selSvc.SetSelectedComponents(new IComponent[] { newComponent });
                    }
                }
            }		
        }

        /// <summary>
        /// Adds an explorer menubar prefilled with six top-level items: File, Edit, View, Tools,
        /// Message and Help. All of them are created in one transaction, so undo removes the bar
        /// and its items together.
        /// </summary>
        private void OnVerbAddOEExplMenubar(object sender, System.EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
            {
                // Only one explorer menubar is allowed per module. Any existing component of that
                // type stops the verb with a message before anything is created.
                for (int i = 0; i < host.Container.Components.Count; i++)
                {
                    if (host.Container.Components[i] as ADXOEExplorerMenubar != null)
                    {
                        MessageBox.Show("The component already exists in the module!", "Add-in Express 2008 .NET for Outlook Express", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                Type componentType = host.GetType("ObroVik.OE.ADXOEExplorerMenubar");
                if (componentType != null)
                {
                    using (DesignerTransaction transaction = host.CreateTransaction("Creating new ObroVik.OE.ADXOEExplorerMenubar..."))
                    {
                        IComponent newComponent = host.CreateComponent(componentType);

                        // The items go into the bar's Controls collection. If that property is
                        // missing or of another type, coll stays null and the items are created in
                        // the container without being attached to the bar.
                        PropertyDescriptor prop = TypeDescriptor.GetProperties(newComponent)["Controls"];
                        ADXOEMenuItemCollection coll = null;
                        if ((prop != null) && (prop.PropertyType == typeof(ADXOEMenuItemCollection)))
                            coll = (ADXOEMenuItemCollection)prop.GetValue(newComponent);

                        // Each item is added to the bar before it is renamed and captioned.
                        // CreateName gives a name such as adxoeMenuItemFile1, or a higher number
                        // if that prefix is already taken.
                        IComponent newItem = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem);
                        newItem.Site.Name = CreateName(newItem.Site.Container, "adxoeMenuItemFile");
                        prop = TypeDescriptor.GetProperties(newItem)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem, "File");

                        IComponent newItem2 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem2);
                        newItem2.Site.Name = CreateName(newItem2.Site.Container, "adxoeMenuItemEdit");
                        prop = TypeDescriptor.GetProperties(newItem2)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem2, "Edit");

                        IComponent newItem3 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem3);
                        newItem3.Site.Name = CreateName(newItem3.Site.Container, "adxoeMenuItemView");
                        prop = TypeDescriptor.GetProperties(newItem3)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem3, "View");

                        IComponent newItem4 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem4);
                        newItem4.Site.Name = CreateName(newItem4.Site.Container, "adxoeMenuItemTools");
                        prop = TypeDescriptor.GetProperties(newItem4)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem4, "Tools");

                        IComponent newItem5 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem5);
                        newItem5.Site.Name = CreateName(newItem5.Site.Container, "adxoeMenuItemMessage");
                        prop = TypeDescriptor.GetProperties(newItem5)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem5, "Message");

                        IComponent newItem6 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem6);
                        newItem6.Site.Name = CreateName(newItem6.Site.Container, "adxoeMenuItemHelp");
                        prop = TypeDescriptor.GetProperties(newItem6)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem6, "Help");

                        // Only the bar itself is selected, not its items.
                        transaction.Commit();

                        //Select new component
                        ISelectionService selSvc = GetService(typeof(ISelectionService)) as ISelectionService;
                        if (selSvc != null)
                            selSvc.SetSelectedComponents(new IComponent[] { newComponent });
                    }
                }
            }		
        }

        /// <summary>
        /// Builds an inspector menubar like the explorer one, but with eight items (File, Edit,
        /// View, Insert, Format, Tools, Message, Help) and without the single-instance check.
        /// </summary>
        private void OnVerbAddOEInspMenubar(object sender, System.EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
            {
                Type componentType = host.GetType("ObroVik.OE.ADXOEInspectorMenubar");
                if (componentType != null)
                {
                    using (DesignerTransaction transaction = host.CreateTransaction("Creating new ObroVik.OE.ADXOEInspectorMenubar..."))
                    {
                        IComponent newComponent = host.CreateComponent(componentType);

                        PropertyDescriptor prop = TypeDescriptor.GetProperties(newComponent)["Controls"];
                        ADXOEMenuItemCollection coll = null;
                        if ((prop != null) && (prop.PropertyType == typeof(ADXOEMenuItemCollection)))
                            coll = (ADXOEMenuItemCollection)prop.GetValue(newComponent);

                        // Item names reuse the explorer prefixes, so CreateName numbers past any
                        // existing items. For example, it gives adxoeMenuItemFile2 when
                        // adxoeMenuItemFile1 is already present.
                        IComponent newItem = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem);
                        newItem.Site.Name = CreateName(newItem.Site.Container, "adxoeMenuItemFile");
                        prop = TypeDescriptor.GetProperties(newItem)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem, "File");

                        IComponent newItem2 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem2);
                        newItem2.Site.Name = CreateName(newItem2.Site.Container, "adxoeMenuItemEdit");
                        prop = TypeDescriptor.GetProperties(newItem2)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem2, "Edit");

                        IComponent newItem3 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem3);
                        newItem3.Site.Name = CreateName(newItem3.Site.Container, "adxoeMenuItemView");
                        prop = TypeDescriptor.GetProperties(newItem3)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem3, "View");

                        IComponent newItem4 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem4);
                        newItem4.Site.Name = CreateName(newItem4.Site.Container, "adxoeMenuItemInsert");
                        prop = TypeDescriptor.GetProperties(newItem4)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem4, "Insert");

                        IComponent newItem5 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem5);
                        newItem5.Site.Name = CreateName(newItem5.Site.Container, "adxoeMenuItemFormat");
                        prop = TypeDescriptor.GetProperties(newItem5)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem5, "Format");

                        IComponent newItem6 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem6);
                        newItem6.Site.Name = CreateName(newItem6.Site.Container, "adxoeMenuItemTools");
                        prop = TypeDescriptor.GetProperties(newItem6)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem6, "Tools");

                        IComponent newItem7 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem7);
                        newItem7.Site.Name = CreateName(newItem7.Site.Container, "adxoeMenuItemMessage");
                        prop = TypeDescriptor.GetProperties(newItem7)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem7, "Message");

                        IComponent newItem8 = host.CreateComponent(host.GetType("ObroVik.OE.ADXOEMenuItem"));
                        if (coll != null) coll.Add((ADXOEMenuItem)newItem8);
                        newItem8.Site.Name = CreateName(newItem8.Site.Container, "adxoeMenuItemHelp");
                        prop = TypeDescriptor.GetProperties(newItem8)["Caption"];
                        if ((prop != null) && (prop.PropertyType == typeof(String)))
                            prop.SetValue(newItem8, "Help");

                        transaction.Commit();

                        //Select new component
                        ISelectionService selSvc = GetService(typeof(ISelectionService)) as ISelectionService;
                        if (selSvc != null)
                            selSvc.SetSelectedComponents(new IComponent[] { newComponent });
                    }
                }
            }		
        }

        /// <summary>
        /// Lets the user choose which runtime version the mail client executable loads. It finds
        /// the executable through the App Paths registry keys and shows the installed framework
        /// versions with the current setting checked. On OK it writes the chosen version to the
        /// executable's .config file.
        /// </summary>
        private void OnVerbHostConfiguration(object sender, System.EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
            {
                ADXOEHostConfigurationForm fmConfig = null;
                try
                {
                    fmConfig = new ADXOEHostConfigurationForm();
                    string ExeFileName = string.Empty;
                
                    // The default value of an App Paths key holds the executable's full path.
                    // msimn.exe is read second, so when both keys exist its path is the one used.
                    using (OBDELIXRegistry regKey = OBDELIXRegistry.LocalMachine().OpenKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\WinMail.exe", false))
                    {
                        if (regKey.CurrentKey != null)
                            ExeFileName = (string)regKey.CurrentKey.GetValue(string.Empty);
                    }

                    using (OBDELIXRegistry regKey = OBDELIXRegistry.LocalMachine().OpenKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\msimn.exe", false))
                    {
                        if (regKey.CurrentKey != null)
                            ExeFileName = (string)regKey.CurrentKey.GetValue(string.Empty);
                    }

                    // Fills the list and checks the entry matching the current config before the
                    // dialog opens.
                    GetConfiguration(fmConfig.ListBoxConfig, ExeFileName);
                    if (fmConfig.ShowDialog() == DialogResult.OK)
                    {
                        // The first checked entry is used. It is either 'Default' or a folder name
                        // from GetFrameworkVersions, which SetConfiguration writes as the version
                        // attribute.
                        string version = (string)fmConfig.ListBoxConfig.Items[fmConfig.ListBoxConfig.CheckedIndices[0]];
                        SetConfiguration(version, ExeFileName);
                    }
                }
                finally
                {
                   // The form is disposed even if reading the registry or showing the dialog
                   // throws.
                   if (fmConfig != null) fmConfig.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds an events component under a unique "obdelixOutlookExpressEvents&lt;n&gt;" name.
        /// </summary>
        private void OnVerbAddEvents(object sender, System.EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
            {
                Type componentType = host.GetType("ObroVik.OE.ADXOEEvents");
                if (componentType != null)
                {
                    using (DesignerTransaction transaction = host.CreateTransaction("Creating new ObroVik.OE.ADXOEEvents..."))
                    {
                        IComponent newComponent = host.CreateComponent(componentType);
                        // The name is set explicitly instead of taking the host's default. For
                        // example, with obdelixOutlookExpressEvents1 present, the new component
                        // becomes obdelixOutlookExpressEvents2.
                        newComponent.Site.Name = CreateName(newComponent.Site.Container, "obdelixOutlookExpressEvents");

                        transaction.Commit();

                        //Select new component
                        ISelectionService selSvc = GetService(typeof(ISelectionService)) as ISelectionService;
                        if (selSvc != null)
                            selSvc.SetSelectedComponents(new IComponent[] { newComponent });
                    }
                }
            }		
        }

        /// <summary>
        /// Shows the About dialog modally and disposes it once it is closed.
        /// </summary>
        private void OnVerbAbout(object sender, System.EventArgs e)
        {
            About fmAbout = new About();
            if (fmAbout != null)
            {
                fmAbout.ShowDialog();
                fmAbout.Dispose();
            }
        }

        /// <summary>
        /// Lists installed framework folders under the InstallRoot registry value, returning folder
        /// names only. For example, a folder ...\v2.0.x yields 'v2.0.x'. Any registry or directory
        /// error is swallowed and whatever was collected so far is returned, usually an empty list.
        /// </summary>
        private ArrayList GetFrameworkVersions()
        {
            ArrayList ret = new ArrayList();
            try
            {
                using (OBDELIXRegistry regKey = OBDELIXRegistry.LocalMachine().OpenKey("SOFTWARE\\Microsoft\\.NETFramework", false))
                {
                    if (regKey.CurrentKey != null)
                    {
                        string ver = (string)regKey.CurrentKey.GetValue("InstallRoot", string.Empty);
                        if (ver != string.Empty)
                        {
                            // The pattern matches a 'v', any single character and a dot. The
                            // machine.config test then drops matching folders that lack that file.
                            string[] dirs = Directory.GetDirectories(ver, "v?.*");
                            for (int i = 0; i < dirs.Length; i++)
                                if (File.Exists(Path.Combine(dirs[i], @"CONFIG\machine.config")))
                                    ret.Add(Path.GetFileName(dirs[i]));
                        }
                    }
                }
            }
            catch{}
            return ret;
        }

        /// <summary>
        /// Fills the list with 'Default' at index 0 followed by each framework version. It then
        /// checks the entry named by the first supportedRuntime or requiredRuntime element in the
        /// config that has a non-empty version. Without a config file, or when that version is not
        /// in the list, index 0 ('Default') is checked instead.
        /// </summary>
        private void GetConfiguration(CheckedListBox listBox, string ExeFileName)
        {
            listBox.Items.Add("Default", false);
            ArrayList CLRversions = GetFrameworkVersions();
            for (int i = 0; i < CLRversions.Count; i++)
                listBox.Items.Add((string)CLRversions[i], false);

            string fileConfig = ExeFileName + ".config";
            if (File.Exists(fileConfig))
            {
                XmlTextReader reader = null;
                try
                {
                    reader = new XmlTextReader(fileConfig);
                    // A null resolver keeps the reader from fetching external DTDs or entities
                    // named in the file.
                    reader.XmlResolver = null;
                    // MoveToContent skips the declaration and whitespace to reach the root
                    // element. Read then steps into its children, so the loop scans the
                    // descendants of the root.
                    reader.MoveToContent();
                    reader.Read();
                    bool b = false;
                    while (!reader.EOF)
                    {
                        reader.Read();
                        reader.MoveToContent();
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (Globals.CompareOBDELIXStrings(reader.Name, "SUPPORTEDRUNTIME") || Globals.CompareOBDELIXStrings(reader.Name, "REQUIREDRUNTIME"))
                            {
                                string text = reader["version"];
                                if (text != null && text != string.Empty)
                                {
                                    for (int i = 0; i < listBox.Items.Count; i++)
                                    {
                                        if ((string)listBox.Items[i] == text)
                                        {
                                            listBox.SetItemCheckState(i, CheckState.Checked);
                                            b = true;
                                        }
                                    }
                                    // The scan stops at the first element that has a version, even
                                    // if no list entry matched it, so later runtime elements are
                                    // ignored.
                                    break;
                                }
                            }
                        }
                    }
                    if (!b)
                        listBox.SetItemCheckState(0, CheckState.Checked);
                }
                catch{}
                finally
                {
                    if (reader != null) reader.Close();
                }
            }
            else
                listBox.SetItemCheckState(0, CheckState.Checked);
        }

        /// <summary>
        /// Writes the chosen version into the config's startup element. Any requiredRuntime is
        /// removed. An existing supportedRuntime gets its version set, or is removed for 'DEFAULT'.
        /// A missing startup or supportedRuntime is created only for a non-default version. A
        /// missing file, or one without a configuration element, gets a new minimal config, again
        /// only for a non-default version.
        /// </summary>
        private void SetConfiguration(string version, string ExeFileName)
        {
            string fileConfig = ExeFileName + ".config";
            if (File.Exists(fileConfig))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    XmlTextReader reader = null;
                    try
                    {
                        reader = new XmlTextReader(fileConfig);
                        reader.XmlResolver = null;
                        // The whole file is loaded and the reader closed before any write, because
                        // UpdateConfig reopens the same path for writing.
                        doc.Load(reader);
                    }
                    finally
                    {
                        if (reader != null) reader.Close();
                    }
                    // Only the first configuration element is edited.
                    XmlNodeList items = doc.GetElementsByTagName("configuration");
                    if (items.Count > 0)
                    {
                        XmlNode node = (XmlNode)items[0];
                        XmlElement startup = node["startup"];
                        if (startup != null)
                        {
                            node = startup;
                            XmlElement requiredRuntime = node["requiredRuntime"];
                            // requiredRuntime is dropped from the loaded document before either
                            // choice is applied.
                            if (requiredRuntime != null)
                                node.RemoveChild(requiredRuntime);

                            XmlElement supportedRuntime = node["supportedRuntime"];
                            if (supportedRuntime != null)
                            {
                                if (!Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                                {
                                    //change attribute version to value 'version' in node ' supportedRuntime':
                                    XmlNode srVer = supportedRuntime.Attributes.GetNamedItem("version");
                                    if (srVer == null)
                                    {
                                        srVer = doc.CreateAttribute("version");
                                        srVer.Value = version;
                                        supportedRuntime.Attributes.Append(srVer as XmlAttribute);
                                    }
                                    else
                                        srVer.Value = version;
                                }
                                else
                                    node.RemoveChild(supportedRuntime);
                                // The file is written back both when the version attribute is
                                // changed and when supportedRuntime is removed.
                                UpdateConfig(fileConfig, doc);
                            }
                            else
                            {
                                if (!Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                                {
                                    XmlNode elem = node.AppendChild(doc.CreateElement("supportedRuntime"));
                                    XmlAttribute srVer = doc.CreateAttribute("version");
                                    srVer.Value = version;
                                    elem.Attributes.Append(srVer);
                                    UpdateConfig(fileConfig, doc);
                                }
                            }
                        }
                        else
                        {
                            // No startup element: one is created holding a supportedRuntime with
                            // the version. For 'DEFAULT' the file is left untouched.
                            if (!Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                            {
                                XmlNode elem = node.AppendChild(doc.CreateElement("startup"));
                                elem = elem.AppendChild(doc.CreateElement("supportedRuntime"));
                                XmlAttribute srVer = doc.CreateAttribute("version");
                                srVer.Value = version;
                                elem.Attributes.Append(srVer);
                                UpdateConfig(fileConfig, doc);
                            }
                        }
                    }
                    else
                    {
                        // No configuration element at all: a non-default choice overwrites the
                        // file with a new minimal one.
                        if (!Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                            CreateNewConfig(fileConfig, version);
                    }
                }
                catch
                {
                    // Loading or editing failed. For 'DEFAULT' the file is deleted, ignoring
                    // delete errors; otherwise it is overwritten by a minimal config.
                    if (Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                    {
                        try
                        {
                            File.Delete(fileConfig);
                        }
                        catch{}
                    }
                    else
                        CreateNewConfig(fileConfig, version);
                }
            }
            else
            {
                if (!Globals.CompareOBDELIXStrings(version, "DEFAULT"))
                    CreateNewConfig(fileConfig, version);
            }
        }

        /// <summary>
        /// Writes a minimal UTF-8 config with a configuration &gt; startup &gt; supportedRuntime
        /// chain carrying the version attribute, replacing any existing file. Write errors are
        /// swallowed and the writer is still closed.
        /// </summary>
        private void CreateNewConfig(string cfgFile, string version)
        {
            XmlTextWriter writer = null;
            try
            {
                writer = new XmlTextWriter(cfgFile, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("configuration");
                writer.WriteStartElement("startup");
                writer.WriteStartElement("supportedRuntime");
                writer.WriteAttributeString("version", version);
                // These three WriteEndElement calls close supportedRuntime, startup and
                // configuration, in that order.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
            }
            catch{}
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// Overwrites the file with the edited document, indented and in UTF-8. Errors are
        /// swallowed, so the caller cannot tell whether the write succeeded.
        /// </summary>
        private void UpdateConfig(string cfgFile, XmlDocument doc)
        {
            XmlTextWriter writer = null;
            try
            {
                writer = new XmlTextWriter(cfgFile, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                doc.WriteTo(writer);
                writer.Flush();
            }
            catch{}
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// Returns baseName followed by the smallest number i, starting at 1, for which no site
        /// name starts with baseName + i. For example, with adxoeMenuItemFile1 and
        /// adxoeMenuItemFile2 present, i=1 and i=2 each hit a match and restart the scan; i=3 finds
        /// none, giving adxoeMenuItemFile3.
        /// </summary>
        private string CreateName(IContainer container, string baseName)
        {
            int i = 1;
            bool found = false;
            while (!found)
            {
                found = true;
                for (int j = 0; j < container.Components.Count; j++)
                {
                    // This is a prefix test rather than equality, so an existing name like
                    // adxoeMenuItemFile10 also blocks number 1.
                    if (container.Components[j].Site.Name.StartsWith(baseName + i.ToString()))
                    {
                        found = false;
                        i++;
                        break;
                    }
                }
            }
            return baseName + i.ToString();
        }

	}
}
