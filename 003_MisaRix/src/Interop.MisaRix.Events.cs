[assembly: System.Runtime.CompilerServices.InternalsVisibleToAttribute("WLMailPlugin")]

// tlbimp emits Finalize as a plain method that Dispose calls; C# warns about the name.
#pragma warning disable 465

namespace MisaRix {
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    [System.Runtime.InteropServices.GuidAttribute("22BAF072-264C-464B-9D58-C83B3781DD4C")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(IdentityClass))]
    [System.Runtime.InteropServices.ComImport()]
    public interface Identity : IIdentity {
    }
    
    [System.Runtime.InteropServices.GuidAttribute("22BAF051-264C-464B-9D58-C83B3781DD4E")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(StateClass))]
    [System.Runtime.InteropServices.ComImport()]
    public interface State : IState {
    }
    
    [System.Runtime.InteropServices.GuidAttribute("22BAF051-264C-464B-9D58-C83B3781DD4C")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(WLMailApiInitClass))]
    [System.Runtime.InteropServices.ComImport()]
    public interface WLMailApiInit : IWLMailApiInit, IWLMailApiInitEvents_Event {
    }
    
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(IWLMailApiInitEvents), typeof(IWLMailApiInitEvents_EventProvider))]
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]
    public interface IWLMailApiInitEvents_Event {
        
        event IWLMailApiInitEvents_OnInitEventHandler OnInit;
        
        event IWLMailApiInitEvents_OnShutdownEventHandler OnShutdown;
    }
    
    public partial class WLMailApiInitClass {
        
        [method: System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiInitEvents_OnInitEventHandler OnInit;
        
        [method: System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern event IWLMailApiInitEvents_OnShutdownEventHandler OnShutdown;
    }
    
    internal sealed class IWLMailApiInitEvents_EventProvider : IWLMailApiInitEvents_Event, System.IDisposable {
        
        private IConnectionPointContainer m_ConnectionPointContainer;
        
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        private IConnectionPoint m_ConnectionPoint;
        
        private void Init() {
            IConnectionPoint tmp = null;
            System.Guid iid = new System.Guid(new byte[] { 80, 240, 186, 34, 76, 38, 75, 70, 157, 88, 200, 59, 55, 129, 221, 76 });
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out tmp);
            m_ConnectionPoint = (IConnectionPoint) tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public void add_OnInit(IWLMailApiInitEvents_OnInitEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if (m_ConnectionPoint == null) Init();
                IWLMailApiInitEvents_SinkHelper sinkHelper = new IWLMailApiInitEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnInitDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_OnInit(IWLMailApiInitEvents_OnInitEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if (m_aEventSinkHelpers != null) {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++) {
                        IWLMailApiInitEvents_SinkHelper sinkHelper = (IWLMailApiInitEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_OnInitDelegate != null && sinkHelper.m_OnInitDelegate.Equals(value)) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1) {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void add_OnShutdown(IWLMailApiInitEvents_OnShutdownEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if (m_ConnectionPoint == null) Init();
                IWLMailApiInitEvents_SinkHelper sinkHelper = new IWLMailApiInitEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnShutdownDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_OnShutdown(IWLMailApiInitEvents_OnShutdownEventHandler value) {
            System.Threading.Monitor.Enter(this);
            try {
                if (m_aEventSinkHelpers != null) {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++) {
                        IWLMailApiInitEvents_SinkHelper sinkHelper = (IWLMailApiInitEvents_SinkHelper) m_aEventSinkHelpers[i];
                        if (sinkHelper.m_OnShutdownDelegate != null && sinkHelper.m_OnShutdownDelegate.Equals(value)) {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (cnt == 1) {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        event IWLMailApiInitEvents_OnInitEventHandler IWLMailApiInitEvents_Event.OnInit {
            add { add_OnInit(value); }
            remove { remove_OnInit(value); }
        }
        
        event IWLMailApiInitEvents_OnShutdownEventHandler IWLMailApiInitEvents_Event.OnShutdown {
            add { add_OnShutdown(value); }
            remove { remove_OnShutdown(value); }
        }
        
        public IWLMailApiInitEvents_EventProvider(object container) {
            m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }
        
        private void Finalize() {
            System.Threading.Monitor.Enter(this);
            try {
                if (m_ConnectionPoint != null) {
                    int cnt = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < cnt; i++) {
                        IWLMailApiInitEvents_SinkHelper sinkHelper = (IWLMailApiInitEvents_SinkHelper) m_aEventSinkHelpers[i];
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (System.Exception) {
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void Dispose() {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
