using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ObroVik.OE {
  /// <summary>
  /// Events raised by a single button. They are sourced per button, unlike the main object's
  /// events, which carry a toolbar id.
  /// </summary>
  [ComImport, Guid("12BAF156-264C-464B-9D58-C83B3781DD4C"),
   TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
   ComVisible(false)]
  internal interface IOEButtonEvents {
    [DispId(1), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnClick();
    /// <summary>
    /// Raised for a click in a message window, which msgWndId identifies.
    /// </summary>
    [DispId(2), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnMsgWndClick(int msgWndId);
  };
  /// <summary>
  /// The event provider connects on the first handler added and drops the connection when the last
  /// one is removed.
  /// </summary>
  [ComVisible(false), ComEventInterface(typeof(IOEButtonEvents), typeof(IOEButtonEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
  internal interface IOEButtonEvents_Event {
    event IOEButtonEvents_OnClickEventHandler OnClick;
    event IOEButtonEvents_OnMsgWndClickEventHandler OnMsgWndClick;
  }
  [ComVisible(false)]
  internal delegate void IOEButtonEvents_OnClickEventHandler();
  [ComVisible(false)]
  internal delegate void IOEButtonEvents_OnMsgWndClickEventHandler(int msgWndId);
}
