using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ObroVik.Extensions;

namespace ObroVik.OE
{
    /// <summary>
    /// The base of an add-in's form shown as a region of an explorer or inspector window. An
    /// ADXOEFormsCollectionItem creates the instances (by FormClassName) and the ADXOEFormsManager
    /// shows and hides them.
    /// </summary>
    [ComVisible(false)]
    public class ADXOEForm : OBDELIXForm
    {
        internal ObdelixItemType _itemType = ObdelixItemType.OlUnknown;
        internal IntPtr _hostHandle = IntPtr.Zero;
        internal IntPtr _appWindowHandle = IntPtr.Zero;

        private ADXOEFormsManager formsManager;
        private ADXOEFormsCollectionItem item;
        private ADXOECachedFormsCollection collection;
        private ADXOEExplorer explorer;
        private ADXOEInspector inspector;
        private int folderEntryID;
        private bool lockVisible;

        public ADXOEForm()
        {
        }

        internal override void CreateObdelixObjectInstances()
        {
            fFormRegion = new ObdelixFormRegion(this);
            fTheme = new ObdelixTheme();
            fAppWindow = new AppWindow(this);
            fContainerForm = new ObdelixContainerOE(this);
            fSplitter = new ObdelixSplitter(this);
        }

        #region Events
        public event OBDELIXBeforeFormShowEventHandler OBDELIXBeforeFormShow;
        public event OBDELIXAfterFormShowEventHandler OBDELIXAfterFormShow;
        public event OBDELIXCloseButtonClickEventHandler OBDELIXCloseButtonClick;
        public event OBDELIXSelectionChangeEventHandler OBDELIXSelectionChange;
        public event OBDELIXEnterEventHandler OBDELIXEnter;
        public event OBDELIXLeaveEventHandler OBDELIXLeave;
        public event OBDELIXPostMessageReceivedEventHandler OBDELIXPostMessageReceived;
        /// <summary>
        /// Occurs when a handler of the form's events throws; unless a handler sets Handled, the
        /// error goes on to the add-in module.
        /// </summary>
        public event OBDELIXErrorEventHandler OBDELIXError;
        #endregion

        #region Properties
        /// <summary>
        /// The forms collection item that created the form.
        /// </summary>
        [Browsable(false)]
        public ADXOEFormsCollectionItem Item
        {
            get { return item; }
        }

        /// <summary>
        /// The explorer or inspector window the form is shown in.
        /// </summary>
        [Browsable(false)]
        public IntPtr HostHandle
        {
            get { return _hostHandle; }
        }

        [Browsable(false)]
        public bool IsExplorerForm
        {
            get
            {
                switch (_itemType)
                {
                    case ObdelixItemType.OeMail:
                    case ObdelixItemType.OeContacts:
                    case ObdelixItemType.OeFolderList:
                    case ObdelixItemType.OePreviewPane:
                    case ObdelixItemType.OeOutlookBar:
                        return true;
                    default:
                        return false;
                }
            }
        }

        [Browsable(false)]
        public bool IsInspectorForm
        {
            get { return _itemType == ObdelixItemType.OeMailInspector; }
        }

        /// <summary>
        /// The explorer of an explorer form, as last shown.
        /// </summary>
        [Browsable(false)]
        public ADXOEExplorer Explorer
        {
            get { return explorer; }
        }

        /// <summary>
        /// The inspector of an inspector form.
        /// </summary>
        [Browsable(false)]
        public ADXOEInspector Inspector
        {
            get { return inspector; }
        }

        /// <summary>
        /// The entry ID of the folder the explorer form was shown for (0 for none).
        /// </summary>
        [Browsable(false)]
        public int FolderEntryID
        {
            get { return folderEntryID; }
        }

        /// <summary>
        /// When true, a change of the item's layout leaves the form as it is.
        /// </summary>
        [Browsable(false)]
        public bool LockVisible
        {
            get { return lockVisible; }
            set { lockVisible = value; }
        }
        #endregion

        #region Used by the forms manager
        internal void Initialize(ADXOEFormsManager formsManager, ADXOEFormsCollectionItem item)
        {
            this.formsManager = formsManager;
            this.item = item;
        }

        internal void SetCollection(ADXOECachedFormsCollection collection)
        {
            this.collection = collection;
        }

        internal bool CheckHostHandle(IntPtr hostHandle)
        {
            return _hostHandle == hostHandle;
        }

        internal bool ChangedAppWindowHandle(IntPtr appWindowHandle)
        {
            return _appWindowHandle != appWindowHandle;
        }

        internal void UpdateAppWindowHandle(IntPtr appWindowHandle)
        {
            _appWindowHandle = appWindowHandle;
        }

        /// <summary>
        /// The form is an explorer form of the context's window and pane.
        /// </summary>
        internal bool CorrespondExplorerContext(ADXXOeExplorerContext explorerContext)
        {
            return IsExplorerForm && _itemType == explorerContext.ItemType && CheckHostHandle(explorerContext.HostHandle);
        }

        internal bool CorrespondInspectorContext(ADXXOeInspectorContext inspectorContext)
        {
            return IsInspectorForm && _itemType == inspectorContext.ItemType && CheckHostHandle(inspectorContext.HostHandle);
        }

        internal void InitializeContext(ADXXOeExplorerContext explorerContext)
        {
            explorer = explorerContext.Explorer;
            inspector = null;
            folderEntryID = explorerContext.FolderEntryID;
        }

        internal void InitializeContext(ADXXOeInspectorContext inspectorContext)
        {
            inspector = inspectorContext.Inspector;
            explorer = null;
            folderEntryID = 0;
        }

        /// <summary>
        /// Shows the form where the property says; with show false it only takes the property.
        /// </summary>
        internal void ObdelixOeShow(AppWindowProperty property, bool show)
        {
            if (!show)
            {
                ApplyAppWindowProperty(property);
                return;
            }
            OnOBDELIXBeforeFormShow(new OBDELIXBeforeFormShowEventArgs());
            ApplyAppWindowProperty(property);
            ObdelixShow();
            OnOBDELIXAfterFormShow(new OBDELIXAfterFormShowEventArgs());
        }

        internal void HideByFormsManager()
        {
            HideByManager();
        }
        #endregion

        #region Raising the events
        internal void OnOBDELIXBeforeFormShow(OBDELIXBeforeFormShowEventArgs e)
        {
            try
            {
                if (OBDELIXBeforeFormShow != null)
                    OBDELIXBeforeFormShow(this, e);
            }
            catch (Exception ex)
            {
                DoError(ex);
            }
        }

        internal void OnOBDELIXAfterFormShow(OBDELIXAfterFormShowEventArgs e)
        {
            try
            {
                if (OBDELIXAfterFormShow != null)
                    OBDELIXAfterFormShow(this, e);
            }
            catch (Exception ex)
            {
                DoError(ex);
            }
        }

        internal void OnOBDELIXCloseButtonClick(OBDELIXCloseButtonClickEventArgs e)
        {
            try
            {
                if (OBDELIXCloseButtonClick != null)
                    OBDELIXCloseButtonClick(this, e);
            }
            catch (Exception ex)
            {
                DoError(ex);
            }
        }

        internal void OnOBDELIXSelectionChange(OBDELIXSelectionChangeEventArgs e)
        {
            try
            {
                if (OBDELIXSelectionChange != null)
                    OBDELIXSelectionChange(this, e);
            }
            catch (Exception ex)
            {
                DoError(ex);
            }
        }

        internal override void DoFocused(bool focused)
        {
            try
            {
                if (focused)
                {
                    if (OBDELIXEnter != null)
                        OBDELIXEnter(this, new OBDELIXEnterEventArgs());
                }
                else
                {
                    if (OBDELIXLeave != null)
                        OBDELIXLeave(this, new OBDELIXLeaveEventArgs());
                }
            }
            catch (Exception ex)
            {
                DoError(ex);
            }
        }

        internal override void DoPostMessageReceived(IntPtr wParam, IntPtr lParam)
        {
            try
            {
                if (OBDELIXPostMessageReceived != null)
                    OBDELIXPostMessageReceived(this, new OBDELIXPostMessageReceivedEventArgs(wParam, lParam));
            }
            catch (Exception ex)
            {
                DoError(ex);
            }
        }

        /// <summary>
        /// Raises OBDELIXError; an error no handler marks as handled goes to the forms manager.
        /// </summary>
        private void DoError(Exception error)
        {
            OBDELIXErrorEventArgs e = new OBDELIXErrorEventArgs(error);
            if (OBDELIXError != null)
                OBDELIXError(this, e);
            if (!e.Handled && formsManager != null)
                formsManager.ProcessError(error, this, GetType().Name);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                formsManager = null;
                item = null;
                collection = null;
                explorer = null;
                inspector = null;
            }
            base.Dispose(disposing);
        }
    }
}
