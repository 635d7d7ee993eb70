using System;
using System.Resources;
using System.Runtime.InteropServices;
#if (!CLSCompliant)
using System.Runtime.InteropServices.ComTypes;
#endif
using System.Collections;
//using ObroVik.MSO;

namespace ObroVik.OE
{
	#region IOEToolbarEvents_EventProvider
	[System.Runtime.InteropServices.ComVisible(false)]
	internal sealed class IOEToolbarEvents_EventProvider: 
		IOEToolbarEvents_Event, IDisposable
	{
		#region Members
		private bool m_disposed = false;
		private ArrayList m_aEventSinkHelpers;
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		#endregion Members

		public IOEToolbarEvents_EventProvider(object container)
		{
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
		}

		~IOEToolbarEvents_EventProvider() 
		{
			this.Dispose();
		}

		public void Dispose()
		{
			if (!m_disposed)
			{
				m_disposed = true; 
				System.Threading.Monitor.Enter(this);
				try
				{																															
					if (m_ConnectionPoint != null)
					{
						int iLength = m_aEventSinkHelpers.Count;
						for (int i = 0; i < iLength; i++)
						{
							IOEToolbarEvents_SinkHelper oSinkHelper = (IOEToolbarEvents_SinkHelper)m_aEventSinkHelpers[i];
							m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
						}																									
						System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
					}
				}
				catch (System.Exception)
				{
					return;
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}			
			}
			GC.SuppressFinalize(this);
		}

		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint point = null;
			byte[] arr = new byte[]{0x55, 0xf1, 0xba, 0x12, 0x4c, 0x26, 0x4b, 0x46, 0x9d, 0x58, 200, 0x3b, 0x37, 0x81, 221, 0x4c };
			Guid guid = new Guid(arr);
			this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out point);
			this.m_ConnectionPoint = point;
			this.m_aEventSinkHelpers = new ArrayList();
		}

		public event IOEToolbarEvents_OnButtonClickedEventHandler OnButtonClicked
		{
			add
			{
				lock (this)
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					IOEToolbarEvents_SinkHelper oSinkHelper = new IOEToolbarEvents_SinkHelper();
			        int iCookie = 0;
					this.m_ConnectionPoint.Advise(oSinkHelper, out iCookie);
					oSinkHelper.m_dwCookie = iCookie;									
					oSinkHelper.m_OnButtonClickedDelegate = value;
					this.m_aEventSinkHelpers.Add(oSinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					int iLength = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < iLength; i++)
					{
						IOEToolbarEvents_SinkHelper oSinkHelper = (IOEToolbarEvents_SinkHelper)this.m_aEventSinkHelpers[i];
	
						if (oSinkHelper.m_OnButtonClickedDelegate != null
							&& oSinkHelper.m_OnButtonClickedDelegate.Equals(value) == true)
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
							if ((iLength > 1) == false)
							{								
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public event IOEToolbarEvents_OnButtonMsgWndClickedEventHandler OnButtonMsgWndClicked
		{
			add
			{
				lock (this)
				{
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}	
					IOEToolbarEvents_SinkHelper oSinkHelper = new IOEToolbarEvents_SinkHelper();
					int iCookie = 0;
					this.m_ConnectionPoint.Advise(oSinkHelper, out iCookie);
					oSinkHelper.m_dwCookie = iCookie;									
					oSinkHelper.m_OnButtonMsgWndClickedDelegate = value;
					this.m_aEventSinkHelpers.Add(oSinkHelper);
				}				
			}
			remove
			{
				lock (this)
				{                   
					int iLength = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < iLength; i++)
					{
						IOEToolbarEvents_SinkHelper oSinkHelper = (IOEToolbarEvents_SinkHelper)this.m_aEventSinkHelpers[i];
	
						if (oSinkHelper.m_OnButtonMsgWndClickedDelegate != null
							&& oSinkHelper.m_OnButtonMsgWndClickedDelegate.Equals(value) == true)
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(oSinkHelper.m_dwCookie);
							if ((iLength > 1) == false)
							{								
								System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}					
				}	
			}
		}
	} // IOEToolbarEvents_EventProvider
	#endregion IOEToolbarEvents_EventProvider	

}
