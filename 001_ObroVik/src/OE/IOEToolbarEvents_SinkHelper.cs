/*
 * Serves as the COM sink advised for each toolbar handler; it stores the Advise cookie used for
 * Unadvise and forwards each callback to its delegate when that delegate is set.
 */
using System;
using System.Runtime.InteropServices;
namespace ObroVik.OE
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	internal sealed class IOEToolbarEvents_SinkHelper : IOEToolbarEvents
	{
		/// <summary>
		/// Holds the cookie from Advise; the provider passes it to Unadvise on removal or disposal.
		/// </summary>
		public int m_dwCookie;
		public IOEToolbarEvents_OnButtonClickedEventHandler m_OnButtonClickedDelegate = null;
        public IOEToolbarEvents_OnButtonMsgWndClickedEventHandler m_OnButtonMsgWndClickedDelegate = null;
        
        internal IOEToolbarEvents_SinkHelper()
		{
			m_dwCookie = 0;
            this.m_OnButtonMsgWndClickedDelegate = null;
			this.m_OnButtonClickedDelegate = null;
		}
		public void OnButtonClicked(Int32 buttonId)
		{
			if (m_OnButtonClickedDelegate != null)
			{
				this.m_OnButtonClickedDelegate(buttonId);
			}
		}
		/// <summary>
		/// Does nothing on helpers that were created for OnButtonClicked, because their delegate
		/// here stays null.
		/// </summary>
		public void OnButtonMsgWndClicked(Int32 buttonId, Int32 msgWndId)
		{
			if (m_OnButtonMsgWndClickedDelegate != null)
			{
				this.m_OnButtonMsgWndClickedDelegate(buttonId, msgWndId);
			}
		}
	}
}
