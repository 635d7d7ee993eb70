/*
 * Implements IMailAccountManagerEvents without defining any methods, and holds only a public
 * integer field that the internal constructor sets to zero.
 */
namespace SelviTia {
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IMailAccountManagerEvents_SinkHelper : SelviTia.IMailAccountManagerEvents {
        public int m_dwCookie;
        
        internal IMailAccountManagerEvents_SinkHelper() {
            this.m_dwCookie = 0;
        }
    }
}
