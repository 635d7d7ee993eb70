/*
 * Receives the init and shutdown callbacks of a COM event interface and forwards each one to its
 * delegate field; a null delegate makes the callback do nothing.
 */
namespace ObroVik.OE
{
	/// <summary>
	/// With ClassInterfaceType.None no class interface is generated, so COM reaches this object
	/// only through IOEInitEvents.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    internal sealed class IOEInitEvents_SinkHelper : IOEInitEvents
    {
        public int m_dwCookie;
        public IOEInitEvents_OnInitOEAPIEventHandler m_OnInitOEAPIDelegate;
        public IOEInitEvents_OnShutdownOEAPIEventHandler m_OnShutdownOEAPIDelegate;

        internal IOEInitEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnShutdownOEAPIDelegate = null;
            m_OnInitOEAPIDelegate = null;
        }

        public void OnInitOEAPI()
        {
            if (m_OnInitOEAPIDelegate != null)
            {
                m_OnInitOEAPIDelegate();
            }
        }

        public void OnShutdownOEAPI()
        {
            if (m_OnShutdownOEAPIDelegate != null)
            {
                m_OnShutdownOEAPIDelegate();
            }
        }
    } // IOEInitEvents_SinkHelper
}
