using System;
using System.Runtime.InteropServices;
namespace ObroVik.OE
{
	/// <summary>
	/// The toolbar sink passed to Advise. Each instance forwards only the one event whose delegate
	/// its creator set.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	internal sealed class IOEToolbarEvents_SinkHelper : IOEToolbarEvents
	{
		public int m_dwCookie;
		public IOEToolbarEvents_OnButtonClickedEventHandler m_OnButtonClickedDelegate = null;
        public IOEToolbarEvents_OnButtonMsgWndClickedEventHandler m_OnButtonMsgWndClickedDelegate = null;
        
        internal IOEToolbarEvents_SinkHelper()
		{
			m_dwCookie = 0;
            this.m_OnButtonMsgWndClickedDelegate = null;
			this.m_OnButtonClickedDelegate = null;
		}
		/// <summary>
		/// A null delegate means this sink belongs to the other event, so the call is ignored.
		/// </summary>
		public void OnButtonClicked(Int32 num1)
		{
			if (m_OnButtonClickedDelegate != null)
			{
				this.m_OnButtonClickedDelegate(num1);
			}
		}
		public void OnButtonMsgWndClicked(Int32 num1, Int32 num2)
		{
			if (m_OnButtonMsgWndClickedDelegate != null)
			{
				this.m_OnButtonMsgWndClickedDelegate(num1, num2);
			}
		}
	}
}
