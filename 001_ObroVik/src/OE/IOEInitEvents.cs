/*
 * Declares the dispatch events fired when the OEAPI starts up and shuts down, along with the event
 * interface and delegates that let managed code attach handlers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ObroVik.OE {
  /// <summary>
  /// Fired by DispId 1 and 2 through IDispatch, so those ids must not change. Managed code never
  /// calls this interface; it only receives calls on it.
  /// </summary>
  [ComImport, Guid("12BAF050-264C-464B-9D58-C83B3781DD4B"),
   TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
   ComVisible(false)]
  internal interface IOEInitEvents {
    [DispId(1), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnInitOEAPI();
    [DispId(2), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnShutdownOEAPI();
  };
  /// <summary>
  /// Adding a handler makes the runtime advise a sink through IOEInitEvents_EventProvider and route
  /// each DispId to the matching event.
  /// </summary>
  [ComVisible(false), ComEventInterface(typeof(IOEInitEvents), typeof(IOEInitEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
  internal interface IOEInitEvents_Event {
    event IOEInitEvents_OnInitOEAPIEventHandler OnInitOEAPI;
    event IOEInitEvents_OnShutdownOEAPIEventHandler OnShutdownOEAPI;
  }
  [ComVisible(false)]
  internal delegate void IOEInitEvents_OnInitOEAPIEventHandler();
  [ComVisible(false)]
  internal delegate void IOEInitEvents_OnShutdownOEAPIEventHandler();
}
