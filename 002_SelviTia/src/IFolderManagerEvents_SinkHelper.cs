/*
 * Passes folder-manager callbacks from the IFolderManagerEvents interface to six public delegate
 * fields, one for each callback. Each callback forwards the folder id, and the new-message
 * callback also forwards the message id. A callback whose delegate is null returns quietly, so
 * handlers can be attached for just the events that matter. Code in this assembly creates the
 * helper and fills the fields, since the constructor is internal.
 */
namespace SelviTia {
    /// <summary>
    /// The class is hidden in the type library and has no generated class interface, so COM reaches
    /// it only through the event interface it implements.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IFolderManagerEvents_SinkHelper : SelviTia.IFolderManagerEvents {
        public IFolderManagerEvents_OnFolderCreatedEventHandler m_OnFolderCreatedDelegate;
        public IFolderManagerEvents_OnFolderDeletedEventHandler m_OnFolderDeletedDelegate;
        public IFolderManagerEvents_OnFolderRenamedEventHandler m_OnFolderRenamedDelegate;
        public IFolderManagerEvents_OnFolderMovedEventHandler m_OnFolderMovedDelegate;
        public IFolderManagerEvents_OnFolderUnreadChangedEventHandler m_OnFolderUnreadChangedDelegate;
        public IFolderManagerEvents_OnNewMessageEventHandler m_OnNewMessageDelegate;
        
        /// <summary>
        /// The constructor sets this public integer to zero, and nothing in this class reads or
        /// changes it.
        /// </summary>
        public int m_dwCookie;
        
        public void OnFolderCreated(int folderId) {
            if ((this.m_OnFolderCreatedDelegate != null)) {
                this.m_OnFolderCreatedDelegate(folderId);
                return;
            }
            return;
        }
        
        public void OnFolderDeleted(int folderId) {
            if ((this.m_OnFolderDeletedDelegate != null)) {
                this.m_OnFolderDeletedDelegate(folderId);
                return;
            }
            return;
        }
        
        public void OnFolderRenamed(int folderId) {
            if ((this.m_OnFolderRenamedDelegate != null)) {
                this.m_OnFolderRenamedDelegate(folderId);
                return;
            }
            return;
        }
        
        public void OnFolderMoved(int folderId) {
            if ((this.m_OnFolderMovedDelegate != null)) {
                this.m_OnFolderMovedDelegate(folderId);
                return;
            }
            return;
        }
        
        public void OnFolderUnreadChanged(int folderId) {
            // As in the other handlers, the null check keeps an unassigned delegate from raising a
            // NullReferenceException.
            if ((this.m_OnFolderUnreadChangedDelegate != null)) {
                this.m_OnFolderUnreadChangedDelegate(folderId);
                return;
            }
            return;
        }
        
        /// <summary>
        /// This is the only callback here that carries two values, and it passes them to the
        /// delegate in the same order, folder id then message id.
        /// </summary>
        public void OnNewMessage(int folderId, int messageId) {
            if ((this.m_OnNewMessageDelegate != null)) {
                this.m_OnNewMessageDelegate(folderId, messageId);
                return;
            }
            return;
        }

        internal IFolderManagerEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnFolderCreatedDelegate = null;
            this.m_OnFolderDeletedDelegate = null;
            this.m_OnFolderRenamedDelegate = null;
            this.m_OnFolderMovedDelegate = null;
            this.m_OnFolderUnreadChangedDelegate = null;
            this.m_OnNewMessageDelegate = null;
        }
    }
}
