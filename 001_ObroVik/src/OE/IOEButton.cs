/*
 * Declares the COM view of a toolbar button together with its click events. IOEButton is called
 * through its vtable. IOEButtonEvents is the dispatch interface the button fires, and
 * IOEButtonEvents_Event with its two delegates lets managed code attach handlers through
 * IOEButtonEvents_EventProvider. Sub-buttons are IOEButton objects too, created from a parent and
 * reached by index or by the First/Next id calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ObroVik.OE {
  /// <summary>
  /// A toolbar button or separator. Dual interface: members are bound by vtable slot, so the order
  /// below must match the engine's and members are only ever appended. Flags are COM BOOLs passed
  /// as int.
  /// </summary>
  [ComImport, Guid("12BAF144-264C-464B-9D58-C83B3781DD4C"),
   TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable), ComVisible(false)]
  internal interface IOEButton {
    /// <summary>
    /// The button joins the toolbar whose id is given. Each string is marshaled in as a BSTR and
    /// marked [In], so nothing is copied back.
    /// </summary>
    void Create([In] int toolbarId, [In, MarshalAs(UnmanagedType.BStr)] string name,
      [In, MarshalAs(UnmanagedType.BStr)] string bmpNormal, [In, MarshalAs(UnmanagedType.BStr)] string bmpMouseOver);
    void CreateSeparator([In] int toolbarId);
    void Destroy();
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEButton CreateSubButton([In, MarshalAs(UnmanagedType.BStr)] string name,
      [In, MarshalAs(UnmanagedType.BStr)] string bmpNormal, [In, MarshalAs(UnmanagedType.BStr)] string bmpMouseOver);
    int GetID();
    void SetEnabled([In] int enabled);
    void SetShown([In] int show);
    void SetName([In, MarshalAs(UnmanagedType.BStr)] string name);
    void SetImageNormal([In, MarshalAs(UnmanagedType.BStr)] string bmpNormal);
    void SetImageMouseOver([In, MarshalAs(UnmanagedType.BStr)] string bmp);
    /// <summary>
    /// GetNextSubButtonID takes no argument, so the walk's position lives in the button object;
    /// call GetFirstSubButtonID first.
    /// </summary>
    int GetFirstSubButtonID();
    int GetNextSubButtonID();
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEButton GetSubButtonByIndex([In] int index);
    int IsSeparator();
    void SetPopupStyle([In] int popup);
    void SetCheckStyle([In] int check);
    /// <summary>
    /// The @ prefix escapes the C# keyword so the parameter can keep this name.
    /// </summary>
    void SetChecked([In] int @checked);
    int IsChecked();
    void SetTooltip([In, MarshalAs(UnmanagedType.BStr)] string tooltip);
    int IsVisible();
    int IsEnabled();
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetName();
    [return: MarshalAs(UnmanagedType.Interface)]
    IOEButton CreateSubSeparator();
    /// <summary>
    /// The picture goes over as an IPictureDisp; null clears it.
    /// </summary>
    void SetPicture([In, MarshalAs(UnmanagedType.Interface)] IPictureDisp normal);
    void SetPictureMouseOver([In, MarshalAs(UnmanagedType.Interface)] IPictureDisp over);
  };
  /// <summary>
  /// Dispatch-only: the button raises OnClick or OnMsgWndClick by DispId 1 or 2, so those ids must
  /// stay as declared. OnMsgWndClick also carries a message window id.
  /// </summary>
  [ComImport, Guid("12BAF156-264C-464B-9D58-C83B3781DD4C"),
   TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
   ComVisible(false)]
  internal interface IOEButtonEvents {
    [DispId(1), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnClick();
    [DispId(2), MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    void OnMsgWndClick(int msgWndId);
  };
  /// <summary>
  /// Adding a handler to either event makes the runtime advise a sink on the button through
  /// IOEButtonEvents_EventProvider, routing each DispId to its delegate.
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
