namespace ObroVik.Extensions
{
    using System;
    using System.Collections;


    /// <summary>
    /// An untyped list; every method casts its elements to OBDELIXAuditWindow, so adding any other
    /// type makes them throw.
    /// </summary>
    internal class OBDELIXAuditWindowList : System.Collections.ArrayList
    {
        public OBDELIXAuditWindowList()
        { }

        public void Dispose()
        {
            ClearItems();
        }

        public int AddItem(IntPtr AuditHostHandle, ObdelixItemType ItemType, string ClassPath)
        {
            int result = Add(new OBDELIXAuditWindow(AuditHostHandle, ItemType, ClassPath));
            return result;
        }

        public void RemoveItem(OBDELIXAuditWindow auditWindow)
        {
            if (auditWindow != null)
            {
                this.Remove(auditWindow);
                auditWindow.Dispose();
                auditWindow = null;
            }
        }

        public void ClearItems()
        {
            // Each window is disposed before the list is cleared, so its owner wrappers are
            // released as well.
            foreach (OBDELIXAuditWindow aw in this)
            {
                if (aw != null)
                {
                    aw.Dispose();
                }
            }
            this.Clear();
        }

        public void UpdateVisible(IntPtr handle, bool visible)
        {
            foreach (OBDELIXAuditWindow aw in this)
            {
                if (aw != null)
                {
                    // Every entry is updated, not just the first match, because one handle can be
                    // the window or an owner of several entries.
                    aw.UpdateVisible(handle, visible);
                }
            }
        }

        public IntPtr GetHandleOfItem(ObdelixItemType ItemType)
        {
            // Returns zero when no entry of that type exists or its handle has not been found yet.
            IntPtr result = IntPtr.Zero;
            foreach (OBDELIXAuditWindow aw in this)
            {
                if (aw != null && aw.ObdelixItem == ItemType)
                {
                    result = aw.Handle;
                    break;
                }                    
            }
            return result;
        }

        public void UpdateHandle(IntPtr handle)
        {
            foreach (OBDELIXAuditWindow aw in this)
            {
                if (aw != null)
                {
                    aw.UpdateHandle(handle);
                }
            }
        }
    }
}
