using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{

	/// <summary>
	/// Implemented methods of the IOEMenuItemEvents interface
	/// </summary>
	[ComImport]
	[Guid("12BAF157-264C-464B-9D58-C83B3781DD4C")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComVisible(false)]
	internal interface IOEMenuItemEvents
	{
		/// <summary>
		/// DispId values fix how the client calls in through IDispatch, not the method order, so
		/// they must not change.
		/// </summary>
		[DispId(1)]
		void OnClick();

		/// <summary>
		/// Gets the id of the message window where the item was clicked; OnClick carries no window
		/// id.
		/// </summary>
		[DispId(2)]
		void OnMsgWndClick(int msgWndId);
	}
	 

	/// <summary>
	/// EventProvider for IOEMenuItemEvents, _IOEMenuItemEvents
	/// </summary>
	[ComVisible(false)]
	[ComEventInterface(typeof(IOEMenuItemEvents),typeof(IOEMenuItemEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	internal interface IOEMenuItemEvents_Event
	{
		/// <summary>
		/// Subscribing to this event attaches the sink through the event provider; each handler
		/// matches one dispatch method.
		/// </summary>
		event IOEMenuItemEvents_OnClickEventHandler OnClick;

		event IOEMenuItemEvents_OnMsgWndClickEventHandler OnMsgWndClick;
	}

	/// <summary>
	/// OnClick delegate
	/// </summary>
	[ComVisible(false)]
	internal delegate void IOEMenuItemEvents_OnClickEventHandler();

	/// <summary>
	/// OnMsgWndClick delegate
	/// </summary>
	[ComVisible(false)]
	internal delegate void IOEMenuItemEvents_OnMsgWndClickEventHandler(int msgWndId);

}
