/*
 * Receives folder callbacks through the IFolderEvents interface and passes each one, with its
 * arguments unchanged, to the matching public delegate field. A callback with no delegate assigned
 * returns without doing anything. Only code in this assembly can create an instance, because the
 * constructor is internal, and it starts with every field cleared.
 */
namespace SelviTia {
    /// <summary>
    /// FHidden hides the class in the type library, and ClassInterfaceType.None stops a class
    /// interface from being generated, so COM sees only the event interface it implements.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IFolderEvents_SinkHelper : SelviTia.IFolderEvents {
        public IFolderEvents_OnNewMessageEventHandler m_OnNewMessageDelegate;
        public IFolderEvents_OnMessageDeletedEventHandler m_OnMessageDeletedDelegate;
        public IFolderEvents_OnDeletionEventHandler m_OnDeletionDelegate;
        public IFolderEvents_OnMessageUnreadChangeEventHandler m_OnMessageUnreadChangeDelegate;
        public int m_dwCookie;
        
        public void OnNewMessage(int messageId) {
            // Calling a null delegate would throw, so an event with no handler attached is
            // dropped.
            if ((this.m_OnNewMessageDelegate != null)) {
                this.m_OnNewMessageDelegate(messageId);
                return;
            }
            return;
        }
        
        public void OnMessageDeleted(int messageId) {
            if ((this.m_OnMessageDeletedDelegate != null)) {
                this.m_OnMessageDeletedDelegate(messageId);
                return;
            }
            return;
        }
        
        public void OnDeletion() {
            if ((this.m_OnDeletionDelegate != null)) {
                this.m_OnDeletionDelegate();
                return;
            }
            return;
        }

        public void OnMessageUnreadChange(int messageId, int unread) {
            if ((this.m_OnMessageUnreadChangeDelegate != null)) {
                this.m_OnMessageUnreadChangeDelegate(messageId, unread);
                return;
            }
            return;
        }
        
        internal IFolderEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnNewMessageDelegate = null;
            this.m_OnMessageDeletedDelegate = null;
            this.m_OnDeletionDelegate = null;
            this.m_OnMessageUnreadChangeDelegate = null;
        }
    }
}
