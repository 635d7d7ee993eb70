/*
 * Hosts a collection of form items and places their form instances into explorer panes and
 * inspector windows of the host mail client. At runtime the constructor binds to
 * ADXOEAddinModule.CurrentInstance and records that module's assembly, which is later used to
 * create forms by class name. When a container is given, it also subscribes to host window events.
 * When the add-in initializes, it raises OBDELIXInitialize, then creates a receiver window for
 * close-button messages and a window hook on the active explorer. OnProcessWindow sorts window
 * notifications by item type into explorer or inspector contexts, and every collection item then
 * processes those contexts. Finalization hides and deletes forms before it releases the hook and
 * the receiver window, and the lifecycle and window-processing paths pass their exceptions to
 * ProcessError.
 */
namespace ObroVik.OE
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using ObroVik.Extensions;
    
    /// <summary>
    /// Manages the Outlook Express forms.
    /// </summary>
    /// <remarks>
    /// Add an instance of this class to your Outlook Express add-in projects to manage the Outlook Express forms.
    /// <p>Note: this class implements the <see cref="System.ComponentModel.IComponent">IComponent interface</see></p>
    /// <p class="body"><b>See also:</b></p>
    /// <p><see cref="ADXOEForm"/> class.</p>
    /// <p><see cref="ADXOEAddinModule"/> class.</p>
    /// </remarks>
    [ComVisible(true)]
    [ToolboxItem(false)]
    [DesignerAttribute(typeof(ADXXOEFormsManagerDesigner))]
    [ToolboxBitmap(typeof(ADXOEFormsManager), "ADXOEFormsManager.ico")]
    [Guid("ADE6F0D5-1005-406d-B2BF-F9879F000001")]
    [DesignTimeVisible(true)] 
    public sealed class ADXOEFormsManager : Component
    {
        #region Fields
        /// <summary>
        /// Source of explorer, inspector, selection and mail events. It is created only when a
        /// container is supplied, so it stays null with the parameterless constructor and
        /// ReleaseOutlookEvents then skips it.
        /// </summary>
        private ADXOEEvents events;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set on the first Dispose call so that later calls do nothing.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Window hook created in DoAddinInitialize on the current host handle. OnExplorerActivate
        /// retargets it, and DoAddinFinalize or FinalizeNotDesignClass disposes it and clears the
        /// field.
        /// </summary>
        private ADXOEHook _outlookHook;
        /// <summary>
        /// Receives custom messages and has one RegionCloseButtonClickMessage registered on it. Its
        /// handle is exposed through ReceiverWindowHandle, which reads zero while this field is
        /// null.
        /// </summary>
        private OBDELIXOeReceiverWindow _receiverWindow;
        /// <summary>
        /// Assembly of the add-in module's concrete type. CreateForm looks up form class names only
        /// in this assembly.
        /// </summary>
        private Assembly _callingAssembly;
        private ADXOEFormsCollection items;
        /// <summary>
        /// Handle of the explorer the hook currently follows. It is zero until DoAddinInitialize
        /// finds an active explorer, and OnExplorerActivate compares against it so an unchanged
        /// explorer does not retarget the hook.
        /// </summary>
        private IntPtr _hostHandle = IntPtr.Zero;
        /// <summary>
        /// Bound once from ADXOEAddinModule.CurrentInstance. Its four lifecycle events drive
        /// initialization and finalization, and Application and ObdelixHostVersion both read
        /// through it.
        /// </summary>
        private ADXOEAddinModule _addinModule;
        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ADXOEFormsManager"/> designed to be used on your Outlook Express Add-in project.
        /// </summary>
        public ADXOEFormsManager()
        {
            Log.AddMessage("ADXOEFormsManager");
            // The collection is created before initialization, so Items is non-null from
            // construction until Dispose clears it.
            items = new ADXOEFormsCollection(this);
            using (new LogIndent())
            {
                // With a null container, CreateOutlookEvents creates no event source. This
                // constructor therefore connects only to the add-in module's lifecycle events, not
                // to explorer or inspector events.
                this.InitializeNotDesignClass(null);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ADXOEFormsManager"/> designed to be used on your Outlook Express Addin project.
        /// </summary>
        /// <param name="container">An <see cref="System.ComponentModel.IContainer"/> holding this component.</param>
        public ADXOEFormsManager(System.ComponentModel.IContainer container)
        {
            Log.AddSystemInfo("Start Time: " + System.DateTime.Now.ToString());  
            if (container != null)
            {
                // Once added, the container disposes this component along with its other members.
                container.Add(this);
            }
            items = new ADXOEFormsCollection(this);
            // The container is passed on so that CreateOutlookEvents can build the ADXOEEvents
            // source in the same container and subscribe to host window events.
            this.InitializeNotDesignClass(container);
        }

        /// <summary>
        /// Releases the unmanaged resources and disposes of the managed resources used by the <see cref="ADXOEFormsManager"/>.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to releases only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            using (new LogIndent("ADXOEFormsManager.Dispose"))
            {
                // The flag is set before any teardown step, so a re-entrant Dispose call made
                // during teardown returns at once.
                if (!this.disposed)
                {
                    this.disposed = true;
                    if (items != null)
                    {
                        // The collection is disposed and cleared first, so Items reads null from
                        // here on, before the hook and receiver window are released.
                        items.Dispose();
                        items = null;
                    }
                    // Mirrors InitializeNotDesignClass, which connects only outside design mode.
                    if (!this.DesignMode)
                    {
                        FinalizeNotDesignClass();
                    }
                    if (disposing)
                    {
                        if (components != null) components.Dispose();
                    }
                    base.Dispose(true);
                }
            }
        }

        #endregion

        #region Initialize & Finalize

        /// <summary>
        /// Runs the runtime setup steps in a fixed order. SetCallingAssembly reads AddinModule, so
        /// it must follow SetAddinModuleAndConnectToEvents. If no current add-in module exists,
        /// both steps leave their fields null.
        /// </summary>
        private void InitializeNotDesignClass(System.ComponentModel.IContainer container)
        {
            using (new LogIndent("InitializeNotDesignClass"))
            {
                // A process-wide exception manager is installed only when none exists, so an
                // existing one is kept.
                if (ExceptionManager.Instance == null)
                {
                    ExceptionManager.Instance = new ADXXOEExceptionManager();
                }
                try
                {
                    if (!this.DesignMode)
                    {
                        this.SetAddinModuleAndConnectToEvents(ADXOEAddinModule.CurrentInstance);
                        this.SetCallingAssembly(this.AddinModule);
                        this.CreateOutlookEvents(container);
                    }
                }
                catch (System.Exception ex)
                {
                    // Setup failures go to ProcessError instead of escaping the constructor.
                    this.ProcessError(ex, this, "InitializeNotDesignClass");
                }
            }
        }

        /// <summary>
        /// Undoes runtime setup in reverse order: first the receiver window and hook, then the
        /// event subscriptions, the add-in module link and the calling assembly. If DoAddinFinalize
        /// already disposed the window and hook, their fields are null and those steps are skipped.
        /// </summary>
        private void FinalizeNotDesignClass()
        {
            using (new LogIndent("FinalizeNotDesignClass"))
            {
                try
                {
                    if (!this.DesignMode)
                    {
                        if (_receiverWindow != null)
                        {
                            _receiverWindow.Dispose();
                            _receiverWindow = null;
                        }
                        if (_outlookHook != null)
                        {
                            _outlookHook.Dispose();
                            _outlookHook = null;
                        }
                        this.ReleaseOutlookEvents();
                        this.ReleaseAddinModuleAndDisconnectFromEvents();
                        this.ReleaseCallingAssembly();
                    }
                }
                catch (System.Exception ex)
                {
                    this.ProcessError(ex, this, "FinalizeNotDesignClass");
                }
            }
        }

        /// <summary>
        /// With no module the field stays null, and CreateForm then returns null for every item.
        /// </summary>
        private void SetCallingAssembly(ADXOEAddinModule addinModule)
        {
            Log.AddMessage("SetCallingAssembly");
            if (addinModule != null)
            {
                _callingAssembly = addinModule.GetType().Assembly;
            }
        }

        private void ReleaseCallingAssembly()
        {
            Log.AddMessage("ReleaseCallingAssembly");
            _callingAssembly = null;
        }

        /// <summary>
        /// ReleaseOutlookEvents must remove exactly this set of handlers. Removing with a newly
        /// built delegate works because delegate equality compares target and method.
        /// </summary>
        private void CreateOutlookEvents(IContainer container)
        {
            Log.AddMessage("CreateOutlookEvents");
            if (container != null)
            {
                events = new ADXOEEvents(container);
                events.ExplorerActivate += new EventHandler(OnExplorerActivate);
                events.ExplorerDeactivate += new EventHandler(OnExplorerDeactivate);
                events.FolderSwitch += new OBDELIX_OnFolderSwitch(OnFolderSwitch);
                events.InspectorActivate += new EventHandler(OnInspectorActivate);
                events.InspectorClose += new OBDELIX_OnInspectorClose(OnInspectorClose);
                events.InspectorDeactivate += new EventHandler(OnInspectorDeactivate);
                events.InspectorSend += new OBDELIX_OnInspectorSend(OnInspectorSend);
                events.NewInspector += new OBDELIX_OnNewInspector(OnNewInspector);
                events.NewMail += new OBDELIX_OnNewMail(OnNewMail);
                events.SelectionChange += new OBDELIX_OnSelectionChange(OnSelectionChange);
            }
        }

        private void ReleaseOutlookEvents()
        {
            Log.AddMessage("ReleaseOutlookEvents");
            if (events != null)
            {
                events.ExplorerActivate -= new EventHandler(OnExplorerActivate);
                events.ExplorerDeactivate -= new EventHandler(OnExplorerDeactivate);
                events.FolderSwitch -= new OBDELIX_OnFolderSwitch(OnFolderSwitch);
                events.InspectorActivate -= new EventHandler(OnInspectorActivate);
                events.InspectorClose -= new OBDELIX_OnInspectorClose(OnInspectorClose);
                events.InspectorDeactivate -= new EventHandler(OnInspectorDeactivate);
                events.InspectorSend -= new OBDELIX_OnInspectorSend(OnInspectorSend);
                events.NewInspector -= new OBDELIX_OnNewInspector(OnNewInspector);
                events.NewMail -= new OBDELIX_OnNewMail(OnNewMail);
                events.SelectionChange -= new OBDELIX_OnSelectionChange(OnSelectionChange);
            }
        }

        /// <summary>
        /// Only the first non-null module is accepted. While _addinModule is set, later calls are
        /// ignored, so the lifecycle handlers are never attached twice.
        /// </summary>
        private void SetAddinModuleAndConnectToEvents(ADXOEAddinModule addinModule)
        {
            Log.AddMessage("SetAddinModuleAndConnectToEvents");
            try
            {
                if (addinModule != null && _addinModule == null)
                {
                    _addinModule = addinModule;
                    _addinModule.AddinInitialize += new ADXOEEvents_EventHandler(this.OnAddinInitialize);
                    _addinModule.AddinStartupComplete += new ADXOEEvents_EventHandler(this.OnAddinStartupComplete);
                    _addinModule.AddinBeginShutdown += new ADXOEEvents_EventHandler(this.OnAddinBeginShutdown);
                    _addinModule.AddinFinalize += new ADXOEEvents_EventHandler(this.OnAddinFinalize);
                }
            }
            catch (System.Exception ex)
            {
                this.ProcessError(ex, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void ReleaseAddinModuleAndDisconnectFromEvents()
        {
            Log.AddMessage("ReleaseAddinModuleAndDisconnectFromEvents");
            // Handlers are detached before the field is cleared, so the module stops calling into
            // this manager. After this, Application returns null.
            if (_addinModule != null)
            {
                _addinModule.AddinInitialize -= new ADXOEEvents_EventHandler(this.OnAddinInitialize);
                _addinModule.AddinStartupComplete -= new ADXOEEvents_EventHandler(this.OnAddinStartupComplete);
                _addinModule.AddinBeginShutdown -= new ADXOEEvents_EventHandler(this.OnAddinBeginShutdown);
                _addinModule.AddinFinalize -= new ADXOEEvents_EventHandler(this.OnAddinFinalize);
                _addinModule = null;
            }
        }

        /// <summary>
        /// Zero before DoAddinInitialize creates the receiver window and again after finalization
        /// disposes it. RegionCloseButtonClickMessage receives this value when it is constructed.
        /// </summary>
        internal IntPtr ReceiverWindowHandle
        {
            get
            {
                if (_receiverWindow == null)
                {
                    return IntPtr.Zero;
                }
                else
                {
                    return _receiverWindow.Handle;
                }
            }
        }

        /// <summary>
        /// Linear search over every form instance of every item that returns the first form whose
        /// window handle matches, or null. Example: two items with 3 and 2 instances take at most 5
        /// Handle comparisons.
        /// </summary>
        internal ADXOEForm FindFormByHandle(IntPtr formHandle)
        {
            for (int i = 0; i < this.Items.Count; i++ )
            {
                for (int j = 0; j < this.Items[i].FormInstanceCount; j++)
                {
                    if (this.Items[i].FormInstances(j).Handle == formHandle)
                    {
                        return this.Items[i].FormInstances(j);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Overload that takes a handle. It resolves the handle to a form through FindFormByHandle
        /// and then runs the shared close-button logic below.
        /// </summary>
        internal void DoRegionCloseButtonClick(IntPtr formHandle)
        {
            ADXOEForm form = this.FindFormByHandle(formHandle);
            DoRegionCloseButtonClick(form);
        }

        /// <summary>
        /// The form's handler decides the outcome through the event args. CloseForm hides only this
        /// form, and DisableItem disables its whole collection item. Both may apply in the same
        /// click, and hiding alone keeps the item enabled.
        /// </summary>
        internal void DoRegionCloseButtonClick(ADXOEForm form)
        {
            try
            {
                // The args object is disposed only after both flags have been read.
                using (OBDELIXCloseButtonClickEventArgs Arg = new OBDELIXCloseButtonClickEventArgs())
                {
                    form.OnOBDELIXCloseButtonClick(Arg);

                    if (Arg.CloseForm)
                    {
                        form.Hide();
                    }
                    if (Arg.DisableItem)
                    {
                        ADXOEFormsCollectionItem item = form.Item;
                        item.Enabled = false;
                    }
                }
            }
            catch (System.Exception e)
            {
                this.ProcessError(e, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    
        #region handlers

        /// <summary>
        /// Retargets the hook when a different explorer becomes active. Example: if _hostHandle
        /// holds explorer A and explorer B activates, both _hostHandle and the hook's HostHandle
        /// become B's handle. Activating B again changes nothing.
        /// </summary>
        private void OnExplorerActivate(object sender, EventArgs e)
        {
            using (new LogEvent("OnExplorerActivate"))
            {
                // Records the hook's current host handle and whether it is still a window and
                // visible, before any change is made.
                Log.AddMessage(String.Format("_outlookHook.HostHandle = {0:X}, isWindow = {1}", _outlookHook.HostHandle.ToInt32(), WindowsAPI.IsWindow(_outlookHook.HostHandle)));
                Log.AddMessage(String.Format("_outlookHook.HostHandle = {0:X}, visible = {1}", _outlookHook.HostHandle.ToInt32(), WindowsAPI.IsWindowVisible(_outlookHook.HostHandle)));
                IntPtr activeExplorerHostHandle = IntPtr.Zero;
                
                // Activation from any sender that is not an ADXOEExplorer is logged and ignored,
                // and the hook is left untouched.
                if (sender is ObroVik.OE.ADXOEExplorer)
                {
                    activeExplorerHostHandle = (sender as ObroVik.OE.ADXOEExplorer).Handle;
                    Log.AddMessage(String.Format("activeExplorerHostHandle {0:X}", activeExplorerHostHandle.ToInt32()));
                }
                else
                {
                    Log.AddWarning("sender is not ADXOEExplorer");
                    return;
                }
               
                Boolean isNewHostHandle = activeExplorerHostHandle != _hostHandle;
                
                if (isNewHostHandle)
                {
                    Log.AddMessage("Change _hostHandle");
                    _hostHandle = activeExplorerHostHandle;
                    // The hook receives the same handle, so its host stays equal to _hostHandle.
                    _outlookHook.HostHandle = activeExplorerHostHandle;
                    Log.AddMessage(String.Format("_outlookHook.HostHandle = {0:X}, isWindow = {1}", _outlookHook.HostHandle.ToInt32(), WindowsAPI.IsWindow(_outlookHook.HostHandle)));
                    Log.AddMessage(String.Format("_outlookHook.HostHandle = {0:X}, visible = {1}", _outlookHook.HostHandle.ToInt32(), WindowsAPI.IsWindowVisible(_outlookHook.HostHandle)));
                }
            }
        }

        private void OnExplorerDeactivate(object sender, EventArgs e)
        {
            using (new LogEvent("OnExplorerDeactivate"))
            {

            }
        }

        /// <summary>
        /// Numeric host code passed to Utils.GetAppWindowHandle and cast to OBDELIXHostVersion for the
        /// hook. Any other host type throws, so callers must have a connected add-in module with a
        /// known host.
        /// </summary>
        internal Int32 ObdelixHostVersion
        {
            get
            {
                // Example: a WindowsMail host yields 107, which DoAddinInitialize casts to
                // OBDELIXHostVersion. Any host value not listed reaches the default case and
                // throws.
                switch(this.AddinModule.HostType)
                {
                    case ADXOEHostApp.OutlookExpress:
                        return 106;

                    case ADXOEHostApp.WindowsMail:
                        return 107;

                    default:
                        throw new System.Exception("ObdelixHostVersion: Unknown AddinModule.HostType");
                        
                }
            }
        }

        /// <summary>
        /// Looks up the subwindow for one item type inside the given explorer. Only if that window
        /// exists and is visible does it run every collection item against it with regionShowed
        /// true, so a hidden or missing pane leaves forms untouched.
        /// </summary>
        private void ProcessExplorerItemType(ADXOEExplorer explorer, ObdelixItemType itemType)
        {
            using (new LogIndent("ProcessExplorerItemType"))
            {
                if (explorer != null)
                {

                    IntPtr explorerHandle = explorer.Handle;
                    IntPtr windowHandle = IntPtr.Zero;

                    // An exception from ObdelixHostVersion is not caught here and passes to the
                    // caller.
                    windowHandle = Utils.GetAppWindowHandle(this.ObdelixHostVersion, itemType, explorerHandle);
                    if (windowHandle != IntPtr.Zero && WindowsAPI.IsWindowVisible(windowHandle))
                    {
                        using (ADXXOeExplorerContext explorerContext = new ADXXOeExplorerContext(this, explorer, itemType, explorerHandle, windowHandle))
                        {
                            // regionShowed is always true on this path; the matching hide step for
                            // these item types is DoHideNotMailExplorerForms.
                            DoProcessExplorerWindow(explorerContext, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the explorer forms of items placed in the folder list, contacts or outlook-bar
        /// panes. Because of the IsExplorerForm check, inspector forms of those items are left as
        /// they are.
        /// </summary>
        private void DoHideNotMailExplorerForms()
        {
            using (new LogIndent("DoHideNotMailExplorerForms"))
            {
                foreach (ADXOEFormsCollectionItem item in this.Items)
                {

                    // GetExplorerObdelixItemType is called up to three times per item. It must return
                    // the same value each time for this test to hold.
                    if (item.GetExplorerObdelixItemType() == ObdelixItemType.OeFolderList ||
                        item.GetExplorerObdelixItemType() == ObdelixItemType.OeContacts ||
                        item.GetExplorerObdelixItemType() == ObdelixItemType.OeOutlookBar)
                    {
                        foreach (ADXOEForm form in item.formInstances)
                        {
                            if (form.IsExplorerForm)
                            {
                                form.HideByFormsManager();
                            }
                        }
                    }
                }       
            }
        }

        /// <summary>
        /// Re-applies the three non-mail panes of the active explorer. If there is no active
        /// explorer, only a warning is logged.
        /// </summary>
        private void DoProcessNotMailExplorerItemTypes()
        {
            using (new LogIndent("DoProcessNotMailExplorerItemTypes"))
            {
                ADXOEExplorer explorer = this.Application.ActiveExplorer;
                if (explorer != null)
                {
                    // Each pane is looked up and checked for visibility on its own, so one hidden
                    // pane does not stop the other two.
                    ProcessExplorerItemType(explorer,ObdelixItemType.OeFolderList);
                    ProcessExplorerItemType(explorer,ObdelixItemType.OeContacts);
                    ProcessExplorerItemType(explorer,ObdelixItemType.OeOutlookBar);
                }
                else
                {
                    Log.AddWarning("DoProcessNotMailExplorerItemTypes");
                }
            }
        }

        /// <summary>
        /// Only logged; a folder switch changes no form state in this manager.
        /// </summary>
        private void OnFolderSwitch(Object sender)
        {
            using (new LogEvent("OnFolderSwitch"))
            {

            }
        }

        private void OnInspectorActivate(object sender, EventArgs e)
        {
            using (new LogEvent("OnInspectorActivate"))
            {

            }
        }

        /// <summary>
        /// Processes every item for the closing inspector with regionShowed false. The context is
        /// built with a zero window handle because the inspector's subwindow is not looked up on
        /// close.
        /// </summary>
        private void OnInspectorClose(Object sender)
        {
            using (new LogEvent("OnInspectorClose"))
            {
                // A sender that is not an ADXOEInspector is ignored.
                ADXOEInspector inspector = sender as ADXOEInspector;
                if (inspector != null)
                {
                    IntPtr inspectorHandle = inspector.Handle;
                    IntPtr windowHandle = IntPtr.Zero;
                    const ObdelixItemType itemType = ObdelixItemType.OeMailInspector;

                    using (ADXXOeInspectorContext inspectorContext = new ADXXOeInspectorContext(this, inspector, itemType, inspectorHandle, windowHandle))
                    {
                        DoInspectorClose(inspectorContext);
                    }
                }
            }
        }

        private void OnInspectorDeactivate(object sender, EventArgs e)
        {
            using (new LogEvent("OnInspectorDeactivate"))
            {

            }
        }

        private void OnInspectorSend(object sender, ADXOEInspectorEventArgs e)
        {
            using (new LogEvent("OnInspectorSend"))
            {

            }
        }

        /// <summary>
        /// Looks up the mail subwindow inside the new inspector with the fixed OeMailInspector
        /// type, then processes every item against it with regionShowed true.
        /// </summary>
        private void OnNewInspector(object sender, ADXOEInspector inspector)
        {
            using (new LogEvent("OnNewInspector"))
            {
                IntPtr inspectorHandle = inspector.Handle;
                const ObdelixItemType itemType = ObdelixItemType.OeMailInspector;
                IntPtr windowHandle = Utils.GetAppWindowHandle(this.ObdelixHostVersion, itemType, inspectorHandle);

                using (ADXXOeInspectorContext inspectorContext = new ADXXOeInspectorContext(this, inspector, itemType, inspectorHandle, windowHandle))
                {
                    DoNewInspector(inspectorContext);
                }
            }
        }
        
        private void OnNewMail(ADXOEMailItem item)
        {
            using (new LogEvent("OnNewMail"))
            {

            }
        }

        /// <summary>
        /// Only visible explorer forms receive OBDELIXSelectionChange. Hidden forms and inspector forms
        /// are skipped.
        /// </summary>
        private void OnSelectionChange(Object sender)
        {
            using (new LogEvent("OnSelectionChange"))
            {
                foreach (ADXOEFormsCollectionItem item in this.Items)
                {
                    foreach (ADXOEForm form in item.formInstances)
                    {
                        // A form that is hidden or belongs to an inspector gets no notification.
                        Boolean raisingEvent = form.IsExplorerForm && form.Visible;
                        if (raisingEvent)
                        {
                            // Each form gets a new args object, which is disposed after its
                            // handler returns, so handlers share no state through it.
                            using (OBDELIXSelectionChangeEventArgs Arg = new OBDELIXSelectionChangeEventArgs())
                            {
                                form.OnOBDELIXSelectionChange(Arg);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Outlook events

        /// <summary>
        /// Each lifecycle handler wraps its Do method so that an exception is reported through
        /// ProcessError instead of passing into the add-in module's event.
        /// </summary>
        private void OnAddinInitialize(object sender, System.EventArgs e)
        {
            using (new LogEvent("OnAddinInitialize"))
            {
                try
                {
                    this.DoAddinInitialize();
                }
                catch (System.Exception ex)
                {
                    this.ProcessError(ex, this, "OnAddinInitialize");
                }
            }
        }

        /// <summary>
        /// Runs on the add-in module's finalize event; DoAddinFinalize holds the teardown order.
        /// </summary>
        private void OnAddinFinalize(object sender, System.EventArgs e)
        {
            using (new LogEvent("OnAddinFinalize"))
            {
                try
                {
                    this.DoAddinFinalize();
                }
                catch (System.Exception ex)
                {
                    this.ProcessError(ex, this, "OnAddinFinalize");
                }
            }
        }

        private void OnAddinBeginShutdown(object sender, System.EventArgs e)
        {
            using (new LogEvent("OnAddinBeginShutdown"))
            {
                try
                {
                    this.DoAddinBeginShutdown();
                }
                catch (System.Exception ex)
                {
                    this.ProcessError(ex, this, "OnAddinBeginShutdown");
                }
            }
        }

        private void OnAddinStartupComplete(object sender, System.EventArgs e)
        {
            using (new LogEvent("OnAddinStartupComplete"))
            {
                try
                {
                    this.DoAddinStartupComplete();
                }
                catch (System.Exception ex)
                {
                    this.ProcessError(ex, this, "OnAddinStartupComplete");
                }
            }

        }

        #endregion

        /// <summary>
        /// Logs the message, prefixed with whereHappened (for example "OnProcessWindow:
        /// &lt;message&gt;"), together with the stack trace, then wraps the exception and passes it
        /// to the module's DoError. It reads ADXOEAddinModule.CurrentInstance instead of
        /// _addinModule, so it does not depend on this manager's own connection.
        /// </summary>
        internal void ProcessError(System.Exception e, object sender, string whereHappened)
        {
            using (new LogIndent("ProcessError"))
            {
                Log.AddException(whereHappened + ": " + e.Message, e.StackTrace);
                ADXOEAddinModule.CurrentInstance.DoError(this, ADXOEExternalException.Wrap(e));
            }
        }
        
        private void DoAddinStartupComplete()
        {
            using (new LogIndent("DoAddinStartupComplete"))
            {

            }
        }

        /// <summary>
        /// The order is fixed: resolve the active explorer's handle, raise OBDELIXInitialize,
        /// create the receiver window, register the close-button message, and start the hook on the
        /// resolved handle.
        /// </summary>
        private void DoAddinInitialize()
        {
            using (new LogIndent("DoAddinInitialize"))
            {
                try
                {
                    if (_addinModule != null)
                    {
                        if (_addinModule.Application != null && _addinModule.Application.ActiveExplorer != null)
                        {
                            // This handle seeds both _hostHandle and the hook, so a later
                            // OnExplorerActivate for the same explorer finds no change.
                            _hostHandle = _addinModule.Application.ActiveExplorer.Handle;
                            Log.AddMessage(String.Format("HostHandle = {0:X}", _hostHandle.ToInt32()));
                            Log.AddSystemInfo(String.Format("DoAddinInitialize.HostHandle = {0:X}", _hostHandle.ToInt32()));
                        }
                        else
                        {
                            Log.AddWarning("(_addinModule.Application == null) && (_addinModule.Application.ActiveExplorer == null)");
                        }
                    }
                    else
                    {
                        Log.AddWarning("_addinModule == null");
                    }

                    // Users get OBDELIXInitialize before any window hook is in place, so handlers may
                    // still change Items or enable flags before forms are shown.
                    using (OBDELIXInitializeEventArgs initializeEventArgs = new OBDELIXInitializeEventArgs())
                    {
                        // OnOBDELIXInitialize already catches handler exceptions. This outer catch
                        // reports anything else and lets initialization go on, so the receiver
                        // window and hook are still created.
                        try
                        {
                            this.OnOBDELIXInitialize(initializeEventArgs);
                        }
                        catch (System.Exception e)
                        {

                            this.ProcessError(e, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                        }
                    }

                    // The receiver window is created after OBDELIXInitialize has run, so handlers of
                    // that event still see ReceiverWindowHandle as IntPtr.Zero.
                    _receiverWindow = new OBDELIXOeReceiverWindow(Utils.OBDELIXOeReceiverWindowCaption, this);
                    // The message is given the receiver's handle when it is built, so it must be
                    // created after the receiver window exists; earlier it would get IntPtr.Zero.
                    RegionCloseButtonClickMessage regionCloseButtonClickMessage = new RegionCloseButtonClickMessage(this.ReceiverWindowHandle,this);
                    _receiverWindow.AddReceiverCustomMessage(regionCloseButtonClickMessage);
                    // The hook starts on _hostHandle as resolved above. If no active explorer was
                    // found, it starts on IntPtr.Zero until OnExplorerActivate supplies a real
                    // handle. ObdelixHostVersion throws for an unknown host type, and the outer catch
                    // reports that through ProcessError.
                    _outlookHook = new ADXOEHook(_hostHandle, (OBDELIXHostVersion)this.ObdelixHostVersion);
                }
                catch (System.Exception error)
                {
                    this.ProcessError(error, this, "DoAddinInitialize");
                }
            }
        }
        
        /// <summary>
        /// Forms are hidden and then deleted while the hook and receiver window still exist. After
        /// that the hook is disposed before the receiver window. Both fields are cleared, so the
        /// later FinalizeNotDesignClass in Dispose skips them.
        /// </summary>
        private void DoAddinFinalize()
        {
            using (new LogIndent("DoAddinFinalize"))
            {
                try
                {
                    this.HideAllForms();
                    this.DeleteAllForms();
                    
                    if (_outlookHook != null)
                    {
                        _outlookHook.Dispose();
                        _outlookHook = null;
                    }
                    
                    if (_receiverWindow != null)
                    {
                        _receiverWindow.Dispose();
                        _receiverWindow = null;
                    }
                }
                catch (System.Exception error)
                {
                    this.ProcessError(error, this, "DoAddinFinalize");
                }
            }
        }
        
        private void DoAddinBeginShutdown()
        {
            using (new LogIndent("DoAddinBeginShutdown"))
            {

            }
        }

        /// <summary>
        /// A change in the mail area spreads to the other explorer panes. When it is hidden, forms
        /// in the folder list, contacts and outlook-bar panes are hidden too. When it is shown,
        /// those panes are checked again and processed where they are visible.
        /// </summary>
        private void DoProcessChangingMailContextForNotMailExplorerItemTypes(Boolean regionShowed)
        {
            using (new LogIndent("DoProcessChangingMailContextForNotMailExplorerItemTypes"))
            {
                if (!regionShowed)
                {
                    this.DoHideNotMailExplorerForms();
                }
                else
                {
                    this.DoProcessNotMailExplorerItemTypes();
                }
            }
        }

        /// <summary>
        /// Dispatch point for window notifications. Explorer pane types build an explorer context
        /// on the active explorer, and OeMailInspector builds an inspector context on the active
        /// inspector. OeMessageView is accepted and ignored, and any other type is reported as an
        /// error. Example: OeMail with regionShowed false first hides non-mail explorer forms, then
        /// processes every item against the mail window with false.
        /// </summary>
        internal void OnProcessWindow(ObdelixItemType itemType, IntPtr hostHandle, IntPtr windowHandle, Boolean regionShowed)
        {
            using (new LogEvent(string.Format("OnProcessWindow ItemType = {0}, HostHandle = {1:X}, WindowHandle = {2:X}, Showed = {3}",
                itemType.ToString(), hostHandle.ToInt32(), windowHandle.ToInt32(), regionShowed)))
            {
                try
                {
                    switch (itemType)
                    {
                        case ObdelixItemType.OeMail:
                        case ObdelixItemType.OeContacts:
                        case ObdelixItemType.OeFolderList:
                        case ObdelixItemType.OePreviewPane:
                        case ObdelixItemType.OeOutlookBar:
                            // Without an application there is no explorer to take, so the
                            // notification is dropped and nothing is reported.
                            if (this.Application == null)
                            {
                                 break;
                            }
                            
                            ADXOEExplorer explorer = this.Application.ActiveExplorer;

                            // Only OeMail cascades to the other panes; the other explorer pane
                            // types skip this step.
                            if (itemType == ObdelixItemType.OeMail)
                            {
                                this.DoProcessChangingMailContextForNotMailExplorerItemTypes(regionShowed);
                            }

                            // The context carries the hostHandle and windowHandle supplied by the
                            // caller, not handles looked up from the explorer.
                            using (ADXXOeExplorerContext explorerContext = new ADXXOeExplorerContext(this, explorer, itemType, hostHandle, windowHandle))
                            {
                                this.DoProcessExplorerWindow(explorerContext, regionShowed);
                            }
                            break;
                        case ObdelixItemType.OeMailInspector:
                            if (this.Application == null)
                            {
                                break;
                            }

                            // The active inspector is taken as the target; the caller's hostHandle
                            // goes into the context unchanged.
                            ADXOEInspector inspector = this.Application.ActiveInspector;

                            using (ADXXOeInspectorContext inspectorContext = new ADXXOeInspectorContext(this, inspector, itemType, hostHandle, windowHandle))
                            {
                                this.DoProcessInspectorWindow(inspectorContext, regionShowed);
                            }
                            break;
                        case ObdelixItemType.OeMessageView:
                            break;
                        default:
                            throw new System.Exception("OnProcessWindow: Unknown ObdelixItemType " + itemType.ToString());
                    }
                }
                catch (System.Exception e)
                {
                    this.ProcessError(e, this, "OnProcessWindow");
                }
            }
        }

        /// <summary>
        /// New and closing inspectors share DoProcessInspectorWindow and differ only in
        /// regionShowed, which is true here and false in DoInspectorClose.
        /// </summary>
        internal void DoNewInspector(ADXXOeInspectorContext inspectorContext)
        {
            using (new LogIndent("DoNewInspector"))
            {
                this.DoProcessInspectorWindow(inspectorContext, true);
            }
        }

        internal void DoInspectorClose(ADXXOeInspectorContext inspectorContext)
        {
            using (new LogIndent("DoInspectorClose"))
            {
                this.DoProcessInspectorWindow(inspectorContext, false);
            }
        }
        
        /// <summary>
        /// Applies one explorer context to every item in collection order. The try surrounds the
        /// whole loop, so when one item throws, the items after it are not processed in that call.
        /// </summary>
        internal void DoProcessExplorerWindow(ADXXOeExplorerContext explorerContext, Boolean regionShowed)
        {
            using (new LogIndent("DoProcessExplorerWindow"))
            {
                try
                {
                    foreach (ADXOEFormsCollectionItem item in this.Items)
                    {
                        item.DoProcessExplorerWindow(explorerContext, regionShowed);
                    }
                }
                catch (System.Exception e)
                {
                    this.ProcessError(e, this, "OnProcessWindow");
                }
            }
        }

        /// <summary>
        /// Inspector counterpart of DoProcessExplorerWindow, with the same order and the same
        /// single try around the loop.
        /// </summary>
        internal void DoProcessInspectorWindow(ADXXOeInspectorContext inspectorContext, Boolean regionShowed)
        {
            using (new LogIndent("DoProcessInspectorWindow"))
            {
                try
                {
                    foreach (ADXOEFormsCollectionItem item in this.Items)
                    {
                        item.DoProcessInspectorWindow(inspectorContext, regionShowed);
                    }
                }
                catch (System.Exception e)
                {
                    this.ProcessError(e, this, "OnProcessWindow");
                }
            }
        }

        #region Helpers for visibility

        /// <summary>
        /// Walks the items by index, and each item hides its own form instances.
        /// </summary>
        private void HideAllForms()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i].HideAllForms();
            }
        }

        /// <summary>
        /// Each item deletes its own form instances. DoAddinFinalize calls this only after
        /// HideAllForms.
        /// </summary>
        private void DeleteAllForms()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i].DeleteAllForms();
            }
        }

        /// <summary>
        /// Tries to show one form where it belongs. Explorer forms try the active explorer only.
        /// Inspector forms search Application.Inspectors for the one whose handle equals the form's
        /// HostHandle and stop at the first match. The two checks are independent of each other.
        /// </summary>
        internal void TryToShow(ADXOEForm form)
        {
            if (form.IsExplorerForm && this.Application != null)
            {
                ADXOEExplorer explorer = this.Application.ActiveExplorer;
                if (explorer != null)
                {
                    this.TryShowInExplorer(form, explorer);
                }
            }
            if (form.IsInspectorForm && this.Application != null)
            {
                ADXOEInspector targetInspector = null;
                foreach(ADXOEInspector inpector in this.Application.Inspectors)
                {
                    if (inpector.Handle == form.HostHandle)
                    {
                        targetInspector = inpector;
                        break;
                    }
                }
                if (targetInspector != null)
                {
                    this.TryShowInInspector(form, targetInspector);
                }
            }
        }

        /// <summary>
        /// Acts only when the form is hidden, is an explorer form, belongs to this explorer, and
        /// its pane window exists and is visible. It then checks that the item would pick this same
        /// form for the context. If the item picks another instance, nothing is shown and a warning
        /// is logged.
        /// </summary>
        internal void TryShowInExplorer(ADXOEForm form, ADXOEExplorer explorer)
        {
            using (new LogIndent("TryShowInExplorer"))
            {
                if (!form.Visible && form.IsExplorerForm && explorer.Handle == form.HostHandle)
                {
                    IntPtr windowHandle = Utils.GetAppWindowHandle(this.ObdelixHostVersion, form.Item.GetExplorerObdelixItemType(), form.HostHandle);
                    if (windowHandle != IntPtr.Zero && WindowsAPI.IsWindowVisible(windowHandle))
                    {
                        using (ADXXOeExplorerContext explorerContext = new ADXXOeExplorerContext(this, explorer, form.Item.GetExplorerObdelixItemType(), form.HostHandle, windowHandle))
                        {
                            ADXOEForm tmpExplorerForm = form.Item.FindExplorerForm(explorerContext);
                            if (tmpExplorerForm == form)
                            {
                                // The whole item is processed for the context rather than calling
                                // ShowExplorerForm directly.
                                form.Item.DoProcessExplorerWindow(explorerContext, true);
                            }
                            else
                            {
                                Log.AddWarning("Try to show uncontext explorer form.");
                            }
                        }
                    }   
                }
            }
        }

        /// <summary>
        /// Applies one item to one inspector using that item's own inspector item type, and only
        /// when the matching subwindow exists and is visible. A null inspector is only logged.
        /// </summary>
        internal void ApplyItemToInspector(ObroVik.OE.ADXOEFormsCollectionItem item, ADXOEInspector inspector)
        {
            using (new LogIndent("ApplyItemToInspector"))
            {
                if (inspector != null)
                {
                    IntPtr inspectorHandle = inspector.Handle;
                    ObdelixItemType itemType = item.GetInspectorObdelixItemType();
                    IntPtr windowHandle = Utils.GetAppWindowHandle(this.ObdelixHostVersion, itemType,inspectorHandle);
                    if (windowHandle != IntPtr.Zero && WindowsAPI.IsWindowVisible(windowHandle))
                    {
                        using( ADXXOeInspectorContext inspectorContext = new ADXXOeInspectorContext(this, inspector, itemType, inspectorHandle, windowHandle))
                        {
                            item.DoProcessInspectorWindow(inspectorContext, true);
                        }
                    }
                }
                else
                {
                    Log.AddWarning("inspector = null");
                }
            }
        }

        /// <summary>
        /// Applies one item to one explorer using that item's explorer item type. As in
        /// ApplyItemToInspector, a missing or hidden pane window means nothing is processed.
        /// </summary>
        internal void ApplyItemToExplorer(ObroVik.OE.ADXOEFormsCollectionItem item, ADXOEExplorer explorer)
        {
            using (new LogIndent("ApplyItemToExplorer"))
            {
                if (explorer != null)
                {
                    IntPtr explorerHandle = explorer.Handle;
                    ObdelixItemType itemType = item.GetExplorerObdelixItemType();
                    IntPtr windowHandle = Utils.GetAppWindowHandle(this.ObdelixHostVersion, itemType, explorerHandle);
                    if (windowHandle != IntPtr.Zero && WindowsAPI.IsWindowVisible(windowHandle))
                    {
                        using (ADXXOeExplorerContext explorerContext = new ADXXOeExplorerContext(this, explorer, itemType, explorerHandle, windowHandle))
                        {
                            item.DoProcessExplorerWindow(explorerContext, true);
                        }
                    }
                }
                else
                {
                    Log.AddWarning("explorer = null");
                }
            }
        }

        /// <summary>
        /// Same entry checks as TryShowInExplorer, but for inspectors. On a match, the context is
        /// passed to DoProcessInspectorWindow, which runs every item against it.
        /// </summary>
        internal void TryShowInInspector(ADXOEForm form, ADXOEInspector inspector)
        {
            using (new LogIndent("TryShowInInspector"))
            {
                if (!form.Visible && form.IsInspectorForm && inspector.Handle == form.HostHandle)
                {
                    IntPtr windowHandle = Utils.GetAppWindowHandle(this.ObdelixHostVersion, form.Item.GetInspectorObdelixItemType(), form.HostHandle);
                    if (windowHandle != IntPtr.Zero && WindowsAPI.IsWindowVisible(windowHandle))
                    {
                        using (ADXXOeInspectorContext inspectorContext = new ADXXOeInspectorContext(this, inspector, form.Item.GetInspectorObdelixItemType(), form.HostHandle, windowHandle))
                        {
                            ADXOEForm tmpInspectorForm = form.Item.FindInspectorForm(inspectorContext);
                            if (tmpInspectorForm == form)
                            {
                                DoProcessInspectorWindow(inspectorContext, true);
                            }
                            else
                            {
                                Log.AddWarning("Try to show uncontext inspector form");
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Window properties are computed from the item and context on every call. The form is
        /// shown only when it is hidden and the context has a non-zero window handle; otherwise it
        /// is left as it is.
        /// </summary>
        internal void ShowExplorerForm(ADXXOeExplorerContext explorerContext, ADXOEForm form)
        {
            using (new LogIndent("ShowExplorerForm"))
            {
                if (form != null)
                {
                    AppWindowProperty property = new AppWindowProperty();
                    // The item fills property through ref, starting from a default-constructed
                    // AppWindowProperty.
                    form.Item.SetExplorerAppWindowProperty(explorerContext, ref property);
                    if (!form.Visible && explorerContext.WindowHandle != IntPtr.Zero)
                    {
                        // The context must be bound to the form before ObdelixOeShow, which uses the
                        // computed properties.
                        form.InitializeContext(explorerContext);
                        form.ObdelixOeShow(property, true);
                    }
                }
                else
                {
                    Log.AddWarning("form == null");
                }
            }
        }

        /// <summary>
        /// Inspector counterpart of ShowExplorerForm, with the same conditions and step order.
        /// </summary>
        internal void ShowInspectorForm(ADXXOeInspectorContext inspectorContext, ADXOEForm form)
        {
            using (new LogIndent("ShowInspectorForm"))
            {
                if (form != null)
                {
                    AppWindowProperty property = new AppWindowProperty();
                    form.Item.SetInspectorAppWindowProperty(inspectorContext, ref property);
                    if (!form.Visible && inspectorContext.WindowHandle != IntPtr.Zero)
                    {
                        form.InitializeContext(inspectorContext);
                        form.ObdelixOeShow(property, true);
                    }
                }
                else
                {
                    Log.AddWarning("form == null");
                }
            }
        }

        /// <summary>
        /// Maps the four inspector layouts one-to-one to window sides. An unmapped value is
        /// reported through ProcessError and falls back to OBDELIXWindowLayout.Default instead of
        /// throwing.
        /// </summary>
        internal OBDELIXWindowLayout GetInspectorObdelixLayout(ADXOEFormsCollectionItem item)
        {
            Log.AddMessage("GetInspectorObdelixLayout");
            switch (item.InspectorLayout)
            {
                case ADXOEInspectorLayout.LeftSubpane :
                    return OBDELIXWindowLayout.Left;
                case ADXOEInspectorLayout.RightSubpane :
                    return OBDELIXWindowLayout.Right;
                case ADXOEInspectorLayout.TopSubpane :
                    return OBDELIXWindowLayout.Top;
                case ADXOEInspectorLayout.BottomSubpane :
                    return OBDELIXWindowLayout.Bottom;
                default: 
                    this.ProcessError(new System.Exception("GetInspectorObdelixLayout: The accordance not found."), this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    return OBDELIXWindowLayout.Default;
            }
        }

        /// <summary>
        /// The four subpane values and the preview-pane values keep their side. The contact,
        /// outlook-bar and folder-list values all map to Bottom. Example: BottomContact and
        /// BottomSubpane both yield Bottom. An unmapped value throws.
        /// </summary>
        internal OBDELIXWindowLayout GetExplorerObdelixLayout(ADXOEFormsCollectionItem Item)
        {
            Log.AddMessage("GetExplorerObdelixLayout");
            switch (Item.ExplorerLayout)
            {
                case ADXOEExplorerLayout.TopSubpane :
                    return OBDELIXWindowLayout.Top;

                case ADXOEExplorerLayout.BottomSubpane :
                    return OBDELIXWindowLayout.Bottom;
                                        
                case ADXOEExplorerLayout.RightSubpane :
                    return OBDELIXWindowLayout.Right;
                                        
                case ADXOEExplorerLayout.LeftSubpane :
                    return OBDELIXWindowLayout.Left;

                case ADXOEExplorerLayout.BottomContact :
                    return OBDELIXWindowLayout.Bottom;

                case ADXOEExplorerLayout.BottomOutlookBar :
                    return OBDELIXWindowLayout.Bottom;

                case ADXOEExplorerLayout.BottomFolderList :
                    return OBDELIXWindowLayout.Bottom;

                case ADXOEExplorerLayout.BottomPreviewPane :
                    return OBDELIXWindowLayout.Bottom;
                
                case ADXOEExplorerLayout.TopPreviewPane :
                    return OBDELIXWindowLayout.Top;

                case ADXOEExplorerLayout.RightPreviewPane :
                    return OBDELIXWindowLayout.Right;

                case ADXOEExplorerLayout.LeftPreviewPane :
                    return OBDELIXWindowLayout.Left;
                
                default: 
                    throw new System.Exception("GetExplorerObdelixLayout: The accordance not found.");
            }
        }

        /// <summary>
        /// Creates the item's form class by name from the calling assembly through its public
        /// parameterless constructor. It returns null when the item or assembly is missing, when
        /// the name is not found, or when the object is not an ADXOEForm. None of these cases
        /// raises an exception.
        /// </summary>
        private ADXOEForm CreateForm(ADXOEFormsCollectionItem Item)
        {
            using (new LogIndent("CreateForm"))
            {
                if (Item == null)
                {
                    return null;
                }
                if (this.CallingAssembly == null)
                {
                    return null;
                }
                object formInstance = null;
                formInstance = this.CallingAssembly.CreateInstance(Item.AssemblyFormClassName);

                if (formInstance == null)
                {
                    return null;
                }
                if ((formInstance is ADXOEForm))
                {
                    return formInstance as ADXOEForm;
                }
                return null;
            }
        }

        internal Assembly CallingAssembly
        {
            get
            {
                return _callingAssembly;
            }
        }
        
        internal ADXOEAddinModule AddinModule
        {
            get
            {
                return _addinModule;
            }
        }


        #region obdelix raise handlers

        /// <summary>
        /// Handler list behind the public OBDELIXBeforeFormInstanceCreate event. The add and remove
        /// accessors are synchronized, so changes to the list are serialized. Raising copies the
        /// field to a local first, so a handler removed during the call does not affect the
        /// invocation in progress.
        /// </summary>
        private OBDELIXBeforeFormInstanceCreateEventHandler beforeFormInstanceCreateHandler;
        /// <summary>
        /// Handler exceptions are reported through ProcessError and not rethrown, so the caller
        /// continues after a failing handler. The args object belongs to the caller and is not
        /// disposed here.
        /// </summary>
        internal void OnOBDELIXBeforeFormInstanceCreate(OBDELIXBeforeFormInstanceCreateEventArgs e)
        {
            using (new LogIndent("OnOBDELIXBeforeFormInstanceCreate"))
            {
                OBDELIXBeforeFormInstanceCreateEventHandler ev = this.beforeFormInstanceCreateHandler;
                if (ev != null)
                {
                    try
                    {
                        using (new LogIndent("raise OBDELIXBeforeFormInstanceCreate", true))
                        {
                            // The handler list is invoked as one call inside the try, so an
                            // exception in one handler skips the handlers after it.
                            ev(this, e);
                        }
                    }
                    catch (System.Exception exception)
                    {
                        this.ProcessError(exception, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    }
                }
            }
        }
        
        /// <summary>
        /// Handler list behind the public OBDELIXInitialize event. The same copy-then-invoke rule as
        /// the before-create handler applies.
        /// </summary>
        private OBDELIXInitializeEventHandler initializeHandler;
        /// <summary>
        /// Raised from DoAddinInitialize before the receiver window and hook exist. As with the
        /// before-create event, one throwing handler stops the rest of the list.
        /// </summary>
        private void OnOBDELIXInitialize(OBDELIXInitializeEventArgs e)
        {
            using (new LogEvent("OnOBDELIXInitialize"))
            {
                OBDELIXInitializeEventHandler ev = this.initializeHandler;
                if (ev != null)
                {
                    try
                    {
                        using (new LogIndent("raise OBDELIXInitialize"))
                        {
                            ev(this, e);
                        }
                    }
                    catch (System.Exception exception)
                    {
                        this.ProcessError(exception, this, this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                    }
                }
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Returns a reference to the <see cref="ObroVik.OE.ADXOEApplication"/> object representing Outlook Express application.
        /// </summary>
        [Browsable(false)]
        [Description("Returns a reference to the ADXOEApplication object representing Outlook Express application.")]
        public ADXOEApplication Application
        {
            // Returns null when no add-in module is connected; OnProcessWindow and TryToShow check
            // for this before use.
            get
            {
                if (_addinModule != null)
                {
                    return _addinModule.Application;
                }
                return null;
            }
        }

        /// <filter>
        /// <para>Occurs when the Forms Manager is initialized.</para>
        /// <para class="body"><b>.NET events in C#</b></para>
        /// <para>The following example demonstrates a handler for the OBDELIXInitialize event.</para>
        /// <code>
        /// private void obdelixOEFormsManager1_OBDELIXInitialize(object sender, EventArgs e)
        /// {
        ///     if (obdelixOEFormsManager1.Items.Count > 0)
        ///     {
        ///         obdelixOEFormsCollectionItem1.Enabled = false;
        ///     }
        /// }
        /// </code>
        /// <p class="body"><b>.NET events in VB.NET</b></p>
        /// <para>The following example demonstrates a handler for the OBDELIXInitialize event.</para>
        /// <code>
        /// Private Sub ObdelixOEFormsManager1_OBDELIXInitialize(ByVal sender As System.Object,
        ///   ByVal e As System.EventArgs) Handles ObdelixOEFormsManager1.OBDELIXInitialize
        ///     If ObdelixOEFormsCollectionItem1.Count > 0 Then
        ///         ObdelixOEFormsCollectionItem1.Enabled = False
        ///     End If
        /// End Sub
        /// </code>
        /// </filter>
        [Category("Add-in Express"), Description("Occurs when the Forms Manager is initialized.")]
        public event OBDELIXInitializeEventHandler OBDELIXInitialize
        {
            // Synchronized locks on this instance, so the add and remove accessors of both events
            // are serialized with each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Combine returns a new list. Adding the same handler twice makes it run twice per
                // raise.
                this.initializeHandler = (OBDELIXInitializeEventHandler) Delegate.Combine(this.initializeHandler, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Remove takes out the last matching occurrence and leaves the list unchanged for
                // a handler not in it.
                this.initializeHandler = (OBDELIXInitializeEventHandler) Delegate.Remove(this.initializeHandler, value);
            }
        }

        /// <filter>
        /// <para>Occurs before a form instance is created.</para>
        /// <para class="body"><b>.NET events in C#</b></para>
        /// <para>The following example demonstrates the handler for the
        ///     OBDELIXBeforeFormInstanceCreate event.</para>
        /// <code>
        /// private void obdelixOEFormsManager1_OBDELIXBeforeFormInstanceCreate(object sender,
        ///   ADXOEBeforeFormInstanceCreateEventArgs e)
        /// {
        ///   if (obdelixOutlookExplorerContext1.Connected &amp;&amp; obdelixOEFormsCollectionItem1.Items.Count &gt; 1)
        ///     e.FormInstanceIndex = 1;
        /// }
        /// </code>
        /// <p class="body"><b>.NET events in VB.NET</b></p>
        /// <para>The following example demonstrates the handler for the
        ///     OBDELIXBeforeFormInstanceCreate event.</para>
        /// <code>
        /// Private Sub ObdelixOEFormsManager1_OBDELIXBeforeFormInstanceCreate(ByVal sender As System.Object,
        ///   ByVal e As ObroVik.OE.OBDELIXBeforeFormInstanceCreateEventArgs)
        ///     Handles ObdelixOEFormsManager1.OBDELIXBeforeFormInstanceCreate
        ///     If ObdelixOutlookExplorerContext1.Connected And ObdelixOEFormsCollectionItem1.Items.Count &gt; 1 Then
        ///       e.FormInstanceIndex = 1
        ///     End If
        /// End Sub
        /// </code>
        /// </filter>
        [Category("Add-in Express"), Description("Occurs before a form instance is created.")]
        public event OBDELIXBeforeFormInstanceCreateEventHandler OBDELIXBeforeFormInstanceCreate
        {
            // Synchronized for the same reason as the OBDELIXInitialize accessors: Delegate.Combine
            // and Remove build new lists, and unsynchronized writes could drop one.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.beforeFormInstanceCreateHandler = (OBDELIXBeforeFormInstanceCreateEventHandler) Delegate.Combine(this.beforeFormInstanceCreateHandler, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.beforeFormInstanceCreateHandler = (OBDELIXBeforeFormInstanceCreateEventHandler) Delegate.Remove(this.beforeFormInstanceCreateHandler, value);
            }
        }
        /// <filter>
        /// <para>The collection of Outlook Express Forms.</para>
        /// <para class="body"><b>.NET in VB.NET</b></para>
        /// <para>The following example demonstrates the Items property of the ADXOEFormsManager class.</para>
        /// <code>
        ///' Do some actions for every item (region)
        ///Dim formsItem As ObroVik.OE.ADXOEFormsCollectionItem
        ///For Each formsItem In ObdelixOEFormsManager1.Items
        ///If formsItem.Index = 0 Then
        ///formsItem.LockFinalization = False
        ///Else
        ///formsItem.LockFinalization = True
        ///End If
        ///Next
        /// </code>
        /// <p class="body"><b>.NET in C#</b></p>
        /// <para>The following example shows how you can work with the Items property at runtime.</para>
        /// <code>
        ///// Do some actions for every item (region)
        ///foreach (ObroVik.OE.ADXOEFormsCollectionItem formsItem in ObdelixOEFormsManager1.Items)
        ///{
        ///if (formsItem.Index == 0)
        ///{
        ///formsItem.LockFinalization = false;
        ///}
        ///else
        ///{
        ///formsItem.LockFinalization = true;
        ///}
        ///}
        /// </code>
        /// </filter>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [Description("The collection of Outlook Express Forms.")]
        public ADXOEFormsCollection Items
        {
            get
            {
                return items;
            }
            // Dispose disposes whichever collection is assigned at that time and then clears the
            // field, so after disposal this getter returns null.
            set
            {
                items = value;
            }
        }

        #endregion
    }
}
