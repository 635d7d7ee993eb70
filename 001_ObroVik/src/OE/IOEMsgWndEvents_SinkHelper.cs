/*
 * Acts as the COM event sink advised on the connection point for each handler added through the
 * provider. Each instance carries the cookie returned by Advise and, in practice, one delegate;
 * the two callbacks whose delegate is null do nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace ObroVik.OE
{
    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the implemented IOEMsgWndEvents interface, and
    /// FHidden marks the type as hidden in type-library browsers.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class IOEMsgWndEvents_SinkHelper : IOEMsgWndEvents
    {
        /// <summary>
        /// Set from Advise's out value and later passed to Unadvise to disconnect this specific
        /// sink.
        /// </summary>
        public int m_dwCookie;
        public IOEMsgWndEvents_OnCloseEventHandler m_OnCloseDelegate = null;
        public IOEMsgWndEvents_OnMenuItemClickedEventHandler m_OnMenuItemClickedDelegate = null;
        public IOEMsgWndEvents_OnToolbarButtonClickedEventHandler m_OnToolbarButtonClickedDelegate = null;
        
        internal IOEMsgWndEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnCloseDelegate = null;
            this.m_OnMenuItemClickedDelegate = null;
            this.m_OnToolbarButtonClickedDelegate = null;
        }

        /// <summary>
        /// Passes the Int32 from the source through unchanged; no conversion to bool happens here.
        /// </summary>
        public void OnClose(Int32 isMainWindow) {
            if (m_OnCloseDelegate != null) {
                this.m_OnCloseDelegate(isMainWindow);
            }
        }

        public void OnMenuItemClicked(Int32 menuIndex, Int32 menuItemId) {
            if (m_OnMenuItemClickedDelegate != null) {
                this.m_OnMenuItemClickedDelegate(menuIndex, menuItemId);
            }
        }

        public void OnToolbarButtonClicked(Int32 toolbarId, Int32 buttonId) {
            if (m_OnToolbarButtonClickedDelegate != null) {
                this.m_OnToolbarButtonClickedDelegate(toolbarId, buttonId);
            }
        }
    }
}
