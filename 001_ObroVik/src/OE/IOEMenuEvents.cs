/*
 * Declares the dispatch-only callback interface through which menu clicks arrive, along with its
 * managed event form. The COM source invokes OnItemClicked or OnMsgWndItemClicked by dispatch ID.
 * ComEventInterface lets .NET code subscribe with the two delegates instead, with the named
 * provider type doing the connection. The message-window variant also carries the window ID.
 */
namespace ObroVik.OE
{
		using System;
		using System.Runtime.InteropServices;
	
		/// <summary>
		/// Implemented methods of the IOEMenuEvents interface
		/// </summary>
	[ComImport]
	[Guid("12BAF167-264C-464B-9D58-C83B3781DD4C")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComVisible(false)]
	internal interface IOEMenuEvents
	{
		/// <summary>
		/// Calls arrive by this ID, not by position, so the number must not change.
		/// </summary>
		[DispId(1)]
		void OnItemClicked([In] int itemId);

		[DispId(2)]
		void OnMsgWndItemClicked([In] int itemId, [In] int msgWndId);
	}
	 
		/// <summary>
		/// EventProvider for IOEMenuEvents, _IOEMenuEvents
		/// </summary>
	[ComVisible(false)]
	[ComEventInterface(typeof(IOEMenuEvents),typeof(IOEMenuEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	internal interface IOEMenuEvents_Event
	{
		event IOEMenuEvents_OnItemClickedEventHandler OnItemClicked;

		event IOEMenuEvents_OnMsgWndItemClickedEventHandler OnMsgWndItemClicked;
	}

	/// <summary>
	/// OnItemClicked delegate
	/// </summary>
	[ComVisible(false)]
	internal delegate void IOEMenuEvents_OnItemClickedEventHandler
						([In] int itemId);

	/// <summary>
	/// OnMsgWndItemClicked delegate
	/// </summary>
	[ComVisible(false)]
	internal delegate void IOEMenuEvents_OnMsgWndItemClickedEventHandler
						([In] int itemId, [In] int msgWndId);
}
