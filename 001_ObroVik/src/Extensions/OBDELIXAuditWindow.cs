using System;

namespace ObroVik.Extensions
{
    /// <summary>
    /// Tracks one watched pane by its window-class path under the host, plus a chain of owner
    /// wrappers for its parent windows.
    /// </summary>
    internal class OBDELIXAuditWindow
    {
        #region Fields (7)

        /// <summary>
        /// Wrapper for the parent window; its visibility limits this window's effective visibility.
        /// </summary>
        private OBDELIXAuditWindow fOwner;
        private System.IntPtr fHostHandle = System.IntPtr.Zero;
        private IntPtr fHandle = System.IntPtr.Zero;
        string fClassPath;
        internal OBDELIXAuditWindowParam auditWindowParam;
        private bool fVisible;
        ObdelixItemType fObdelixItem;

        #endregion Fields

        // ------------------------------------------------------------------
        //
        // Method : OBDELIXAuditWindow (Constructor)
        //
        // ------------------------------------------------------------------
        public OBDELIXAuditWindow(System.IntPtr hostHandle, ObdelixItemType itemType, string classPath)
        {
            fObdelixItem = itemType;
            fClassPath = classPath;
            fHostHandle = hostHandle;
        }

        // ------------------------------------------------------------------
        //
        // Method : Dispose
        //
        // Description : Frees the owner window wrapper
        //
        // ------------------------------------------------------------------
        public void Dispose()
        {
            if (fOwner != null)
            {
                fOwner.Dispose();
                fOwner = null;
            }
        }

        // ------------------------------------------------------------------
        //
        // Property : Visible
        //
        // Description : Get if the Window is Visible
        //
        // ------------------------------------------------------------------
        public bool Visible
        {
            get
            {
                // A window counts as visible only if it and every owner up the chain are visible.
                bool result = fVisible;
                if (fVisible && fOwner != null)
                {
                    result = fOwner.Visible;
                }
                return result;
            }
        }

        // ------------------------------------------------------------------
        //
        // Method : UpdateVisible
        //
        // Description : Updates visibility of window specified by its window handle.
        //
        // ------------------------------------------------------------------
        public bool UpdateVisible(System.IntPtr handle, bool visible)
        {
            bool result = false;
            bool visibleOld = Visible;
            // The handle matches this window or, failing that, is passed up the owner chain; the
            // result tells whether anyone matched.
            if (Handle == handle)
            {
                result = true;
                fVisible = visible;
            }
            else if (fOwner != null)
            {
                result = fOwner.UpdateVisible(handle, visible);
            }

            if (result)
            {
                bool visibleNew = Visible;
                // The receiver is told only when the effective visibility changes, and only for
                // entries with a class path; owner wrappers have an empty path and stay silent.
                if (visibleOld != visibleNew && fClassPath != string.Empty)
                {
                    auditWindowParam.itemType = fObdelixItem;
                    auditWindowParam.Handle = Handle;
                    auditWindowParam.HostHandle = fHostHandle;
                    auditWindowParam.Visible = visibleNew;
                    // Host redraw is locked while the message is sent, and the finally block
                    // always unlocks it, even if sending throws.
                    WindowsAPI.APILockWindowUpdate(fHostHandle);
                    try
                    {
                        SendMessageToReceiverWindow(ref auditWindowParam);   
                    }
                    finally
                    {
                        WindowsAPI.APILockWindowUpdate(IntPtr.Zero);
                    }
                    
                }
            }
            return result;
        }

        // ------------------------------------------------------------------
        //
        // Method : UpdateHandle
        //
        // Description : Updates window handle specified by its path.
        //
        // ------------------------------------------------------------------
        public void UpdateHandle(System.IntPtr handle)
        {
            string path = Utils.GetWindowPath(fHostHandle, handle);
            if (path == fClassPath)
            {
                int winStyle = (int)(long)WindowsAPI.GetWindowLongCheckUnicode(handle, WindowsAPI.GWL_STYLE);
                bool windowVisible = (winStyle & (int)WindowStyleFlags.WS_VISIBLE) > 0;
                if (handle != Handle)
                {
                    // A new window for the same path first marks the old one hidden, so the
                    // receiver sees hide then show.
                    UpdateVisible(Handle, false);
                }
                Handle = handle;
                UpdateVisible(handle, windowVisible);
            }
        }

        // ------------------------------------------------------------------
        //
        // Method : DestroyHandle
        //
        // ------------------------------------------------------------------
        public void DestroyHandle(System.IntPtr handle)
        {
        }


        internal void SendMessageToReceiverWindow(ref OBDELIXAuditWindowParam awp)
        {
            IntPtr lpData = IntPtr.Zero;
            try
            {
                // The structure is copied to unmanaged memory for the message and freed afterwards
                // even if sending fails.
                lpData = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(awp));
                System.Runtime.InteropServices.Marshal.StructureToPtr(awp, lpData, false);
                Utils.SendMessageFindWindows(ObroVik.Extensions.WindowsAPI.GetDesktopWindow(), System.IntPtr.Zero,
                    Utils.OBDELIXOeReceiverWindowCaption, "",
                    (int)ObroVik.Extensions.SubclassMessages.msgObdelixCommand, (System.IntPtr)ObdelixCommand.obdelixAuditWindowParam, lpData, false);
            }
            finally
            {
                if (lpData != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(lpData);
                }
            }
             

        }

        #region Properties (2)

        public System.IntPtr Handle
        {
            get { return fHandle; }
            set
            {
                if (value != fHandle)
                {
                    fHandle = value;
                    IntPtr parentHandle = WindowsAPI.GetParent(fHandle);
                    // An owner is built only for an intermediate parent; a direct child of the
                    // host has none.
                    if (parentHandle != IntPtr.Zero && parentHandle != fHostHandle)
                    {
                        if (fOwner == null)
                        {
                            fOwner = new OBDELIXAuditWindow(fHostHandle, ObdelixItem, String.Empty);
                        }
                        fOwner.Handle = parentHandle;
                        int winStyle = (int)(long)WindowsAPI.GetWindowLongCheckUnicode(parentHandle, WindowsAPI.GWL_STYLE);
                        // The owner's visibility is seeded from the parent's current style so
                        // Visible is correct before any show message arrives.
                        fOwner.fVisible = (winStyle & (int)WindowStyleFlags.WS_VISIBLE) > 0;
                    }
                }
            }
        }


        public ObdelixItemType ObdelixItem
        {
            get
            {
                return fObdelixItem;
            }
            set
            {
                fObdelixItem = value;
            }

        }

        #endregion Properties

    }
}
