/*
 * Declares managed bindings for a COM component, so .NET code can create its objects and receive
 * its events. The ComImport classes IdentityClass, StateClass and WLMailApiInitClass map to COM
 * classes by GUID, and their extern methods run in the COM object, not in managed code. The
 * IIdentity, IState and IWLMailApiInit interfaces give the vtable layouts those calls go through.
 * Events flow the other way: the COM source calls the dispatch interface IWLMailApiInitEvents on a
 * sink. IWLMailApiInitEvents_SinkHelper is that sink, and it forwards each call to a stored
 * delegate.
 */
namespace MisaRix {
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// FHidden hides this type from type library browsers. With ClassInterfaceType.None there is no
    /// class interface, so COM reaches the sink only through IWLMailApiInitEvents.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IWLMailApiInitEvents_SinkHelper : IWLMailApiInitEvents {
        /// <summary>
        /// Set through a public field, not an event, so it holds at most one handler.
        /// </summary>
        public IWLMailApiInitEvents_OnInitEventHandler m_OnInitDelegate;

        public IWLMailApiInitEvents_OnShutdownEventHandler m_OnShutdownDelegate;

        /// <summary>
        /// The constructor sets it to 0.
        /// </summary>
        public int m_dwCookie;

        public void OnInit() {
            // If no handler is set, the call from COM returns quietly instead of throwing
            // NullReferenceException.
            if ((this.m_OnInitDelegate != null)) {
                this.m_OnInitDelegate();
            }
            else {
                    return;
            }
        }

        /// <summary>
        /// Follows the same pattern as OnInit, using the shutdown delegate.
        /// </summary>
        public void OnShutdown() {
            if ((this.m_OnShutdownDelegate != null)) {
                this.m_OnShutdownDelegate();
            }
            else {
                    return;
            }
        }

        /// <summary>
        /// Being internal, only this assembly can create sinks, and each one starts with no
        /// delegates attached.
        /// </summary>
        internal IWLMailApiInitEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnInitDelegate = null;
            this.m_OnShutdownDelegate = null;
        }
    }
    
    /// <summary>
    /// ComImport means the runtime makes no managed implementation. Calls go to the COM object
    /// through this interface GUID, in the order the methods are declared.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("22BAF072-264C-464B-9D58-C83B3781DD4C")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4352)))]
    [System.Runtime.InteropServices.ComImport()]
    public interface IIdentity {
        
        /// <summary>
        /// The string comes back as a BSTR and is marshaled into a managed string.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string GetCurrentIdentity();
    }
    
    /// <summary>
    /// State interface to check the state of the MailAPI initiation
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("22BAF051-264C-464B-9D58-C83B3781DD4E")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4352)))]
    [System.Runtime.InteropServices.ComImport()]
    public interface IState {
        
        /// <summary>
        /// Get the total number of objects
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int GetObjectsCount();
        
        /// <summary>
        /// Returns an int straight from the COM object, and its value range is not checked here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int GetInitializedObjectsCount();
        
        /// <summary>
        /// Changes state inside the COM object, which changes what later count calls return.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ResetInitializedObjectsCount();
    }
    
    /// <summary>
    /// Main interface to manage the core functionality of the MisaRix component
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("22BAF051-264C-464B-9D58-C83B3781DD4C")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4352)))]
    [System.Runtime.InteropServices.ComImport()]
    public interface IWLMailApiInit {
        
        /// <summary>
        /// Returns an int, not a bool, so callers must read the value themselves.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int IsActive();
    }
    
    /// <summary>
    /// Event interface for status messages sent while initializing. Register a class that implements this interface with ConnectionPoint.Advise().
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("22BAF050-264C-464B-9D58-C83B3781DD4C")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(2)))]
    public interface IWLMailApiInitEvents {
        
        /// <summary>
        /// COM calls event methods by dispatch ID through IDispatch, so these IDs must match the
        /// component's. Sinks pick them up by implementing this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnInit();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnShutdown();
    }
    
    /// <summary>
    /// Kept out of COM. These delegate types exist only so the sink helper can hold managed
    /// handlers.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IWLMailApiInitEvents_OnInitEventHandler();
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IWLMailApiInitEvents_OnShutdownEventHandler();
    
    /// <summary>
    /// With ComImport and a GUID, a new IdentityClass() makes the runtime create the COM class with
    /// that CLSID. Calls then go through IIdentity.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("22BAF062-264C-464B-9D58-C83B3781DD4C")]
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class IdentityClass : IIdentity, Identity {
        
        /// <summary>
        /// The extern method has no body. The runtime sends the call to the COM object and turns
        /// the returned BSTR into a string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetCurrentIdentity();
    }
    
    /// <summary>
    /// Created by CLSID the same way as IdentityClass. Its three methods go through the IState
    /// layout.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("22BAF052-264C-464B-9D58-C83B3781DD4D")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImport()]
    public class StateClass : IState, State {
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetObjectsCount();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetInitializedObjectsCount();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ResetInitializedObjectsCount();
    }
    
    /// <summary>
    /// CoClass interface to EvtaTor API
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("22BAF052-264C-464B-9D58-C83B3781DD4C")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("MisaRix.IWLMailApiInitEvents\0\0")]
    [System.Runtime.InteropServices.ComImport()]
    public partial class WLMailApiInitClass : IWLMailApiInit, WLMailApiInit, IWLMailApiInitEvents_Event {
        
        /// <summary>
        /// The class's ComSourceInterfaces attribute names IWLMailApiInitEvents as the outgoing
        /// interface. So OnInit and OnShutdown from this object arrive through that dispatch
        /// interface. IsActive, like the other extern methods, runs inside the COM object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int IsActive();
    }
}
