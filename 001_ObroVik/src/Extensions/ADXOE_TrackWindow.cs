namespace ObroVik.Extensions
{
    using System;


    //internal delegate void ObdelixOEShowWindowHandler(ObdelixItemType wItem, IntPtr Handle, bool Show);

    // **********************************************************************
    /// <summary>
    ///   Represents the ADXOEHook class which provides the functionality 
    ///   to handle the keyboard and track mouse event in Outlook Express
    /// </summary>
    // **********************************************************************
    class ADXOEHook : OBDELIXCustomHook
    {
        #region Fields (13)

        private const string oeHook_Atom_Name = "@ADXOEHookAtom@";
        private ushort oeHook_Atom;
        private ADXOEMessageHook obdelixOeMessageHook;
        ADXOEKeyboardHook obdelixOeKeyboardHook;

        private ADXOEMessageHookInCurrentThread obdelixOeMessageHookInCurrentThread;
        private OBDELIXAuditWindowList fAuditWindowList;
        private bool fMenuActive;
        private OBDELIXHostVersion fHostVersion;
        private System.IntPtr fHostHandle;
        /// <summary>
        /// Starts true so the first read checks the global atom.
        /// </summary>
        private bool fHookAlreadyExists = true;
        internal System.IntPtr LoseFocusHandle = System.IntPtr.Zero;
        private IntPtr fReceiverWindowHandle = IntPtr.Zero;
        ObdelixOEShowWindowHandler fShowWindow;

        #endregion Fields

        // ------------------------------------------------------------------
        //
        // ShowWindow Event
        //
        // ------------------------------------------------------------------
        internal event ObdelixOEShowWindowHandler ShowWindow
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { fShowWindow += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { fShowWindow -= value; }
        }

        // ------------------------------------------------------------------
        //
        // HostVersion Property
        //
        // ------------------------------------------------------------------
        internal OBDELIXHostVersion HostVersion
        {
            get
            {
                return fHostVersion;
            }
        }

        public IntPtr HostHandle
        {
            set
            {
                if (fHostHandle != value)
                {
                    // A new host handle clears and rebuilds the watched list, so entries never
                    // refer to the old host.
                    RemoveExplorerItems();
                    fHostHandle = value;
                    AddExplorerItems();
                }
            }
            get
            {
                return (IntPtr)fHostHandle;
            }
        }
        /// <summary>
        /// A global atom marks that a hook instance already exists; the first instance to read this
        /// creates the atom and reports false.
        /// </summary>
        internal bool HookAlreadyExists
        {
            get
            {
                if (fHookAlreadyExists)
                {
                    // Once false, the value stays false and the atom is not checked again.
                    fHookAlreadyExists = WindowsAPI.FindAtom(oeHook_Atom_Name) > 0;
                    if (!fHookAlreadyExists)
                    {
                        oeHook_Atom = WindowsAPI.AddAtom(oeHook_Atom_Name);
                        fHookAlreadyExists = false;

                    }
                }
                return fHookAlreadyExists;
            }
            set
            {
                // Only setting false does anything: the instance whose first read created the
                // atom deletes it and gives up ownership; setting true is ignored.
                if (!value && !fHookAlreadyExists)
                {
                    oeHook_Atom = WindowsAPI.FindAtom(oeHook_Atom_Name);
                    if (oeHook_Atom > 0)
                        WindowsAPI.DeleteAtom(oeHook_Atom);
                    fHookAlreadyExists = false;
                }
            }
        }

        public OBDELIXAuditWindowList AuditWindowList
        {
            get { return fAuditWindowList; }
        }

        public bool MenuActive
        {
            get
            {
                return fMenuActive;
            }
            set
            {
                fMenuActive = value;
            }
        }
        public IntPtr ReceiverWindowHandle
        {
            get
            {
                // The receiver window is looked up on first use and cached; while it is not found,
                // every read searches again.
                if (fReceiverWindowHandle == IntPtr.Zero)
                {
                    fReceiverWindowHandle = Utils.FindChildWindow(WindowsAPI.GetDesktopWindow(), Utils.OBDELIXOeReceiverWindowCaption, "", "", false);
                }
                return fReceiverWindowHandle; 
            }  

        }

        internal ADXOEHook(System.IntPtr ApplicationHostHandle, OBDELIXHostVersion AHostVersion)
        {
            fHostHandle = ApplicationHostHandle;
            fMenuActive = false;
            fHostVersion = AHostVersion;
            // Hooks are created before the watched list, so they already hold this parent when
            // they start.
            obdelixOeMessageHook = new ADXOEMessageHook(fHostHandle, this);
            obdelixOeKeyboardHook = new ADXOEKeyboardHook(fHostHandle, this);
            obdelixOeMessageHookInCurrentThread = new ADXOEMessageHookInCurrentThread(fHostHandle, this);
            fAuditWindowList = new OBDELIXAuditWindowList();
            AddExplorerItems();
 
        }

        // ------------------------------------------------------------------
        //
        // Method : AddExplorerItems
        //
        // Description : Store the list of window that's will be audited
        //
        // ------------------------------------------------------------------
        public void AddExplorerItems()
        {
            // Each path is a backslash-separated chain of window class names below the host,
            // matched against the handle's window path.
            string nodePath = "Outlook Express Message View\\Outlook Express Message List";
            fAuditWindowList.AddItem(fHostHandle, ObdelixItemType.OeMail, nodePath);

            nodePath = "Outlook Express Navigation Pane\\Outlook Express Pane Frame\\ThorTreeViewWndClass";
            fAuditWindowList.AddItem(fHostHandle, ObdelixItemType.OeFolderList, nodePath);

            nodePath = "Outlook Express Navigation Pane\\Outlook Express Pane Frame\\Outlook Express Address Book Control";
            fAuditWindowList.AddItem(fHostHandle, ObdelixItemType.OeContacts, nodePath);

            nodePath = "Outlook Express Message View\\ME_DocHost";
            fAuditWindowList.AddItem(fHostHandle, ObdelixItemType.OePreviewPane, nodePath);

            nodePath = "Outlook Express Outlook Bar\\Outlook Express Outlook Bar Frame";
            fAuditWindowList.AddItem(fHostHandle, ObdelixItemType.OeOutlookBar, nodePath);
        }

        public void RemoveExplorerItems()
        {
            fAuditWindowList.ClearItems();
        }

        public void DoShowWindowEvent(ObdelixItemType Item, IntPtr Handle, bool Visible)
        {
            // A zero handle never fires the event.
            if (fShowWindow != null && Handle != IntPtr.Zero)
                fShowWindow(Item, Handle, Visible);
        }
        // ------------------------------------------------------------------
        //
        // Method : Dispose
        //
        // Description : Frees the hooks and the audited window list
        //
        // ------------------------------------------------------------------
        public void Dispose()
        {
            if (obdelixOeMessageHook != null)
                obdelixOeMessageHook.Dispose();
            if (obdelixOeMessageHookInCurrentThread != null)
                obdelixOeMessageHookInCurrentThread.Dispose();
            if (obdelixOeKeyboardHook != null)
                obdelixOeKeyboardHook.Dispose();
            if (fAuditWindowList != null)
                fAuditWindowList.Dispose();
            // Deleting the atom last lets a later instance register its hook.
            HookAlreadyExists = false;
        }
    }
}
