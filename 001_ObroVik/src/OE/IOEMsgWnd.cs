/*
 * Declares the message-window COM interface and its click and close callbacks. IOEMsgWnd has no
 * InterfaceType attribute, so it is dual by default and its calls bind to vtable slots in
 * declaration order. IOEMsgWndEvents is dispatch-only and bound by DispId. The toolbar and menu
 * getters hand back IOEToolbar, IOEMenu and IOEMenuItem objects. IOEMsgWndEvents_Event exposes the
 * callbacks as .NET events whose delegates must match the sink signatures.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// Implemented methods and properties of the IOEMsgWnd interface
	/// </summary>
	[ComImport]
	[Guid("12BAF15B-264C-464B-9D58-C83B3781DD4C")]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
	[ComVisible(false)]
	internal interface IOEMsgWnd
	{
			[return: MarshalAs(UnmanagedType.BStr)]
			string GetTo();

			void SetTo([In,MarshalAs(UnmanagedType.BStr)] string address);

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetCc();

			void SetCc([In,MarshalAs(UnmanagedType.BStr)] string address);

			void CancelSend();

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetSubject();

			void SetSubject([In,MarshalAs(UnmanagedType.BStr)] string subject);


		//body
			[return: MarshalAs(UnmanagedType.BStr)]
			string GetBody();

			int GetBodyLength();

			void SetBody([In,MarshalAs(UnmanagedType.BStr)] ref string body);

			void SetBodyHTML([In,MarshalAs(UnmanagedType.BStr)] ref string body);

			/// <summary>
			/// The tagWNDSTYLE returned here is the same type that IOEToolbar.CreateInMsgWnd
			/// accepts.
			/// </summary>
			tagWNDSTYLE GetWndStyle();

			void SendMail();


			void SendKey([In] int keyCode, [In] int controlCode, [In] int setForeground);

			int GetID();

		//***** Toolbars manipulations *****//
			[return: MarshalAs(UnmanagedType.Interface)]
			IOEToolbar GetToolbarByIndex([In] int toolbarIdx);

			/// <summary>
			/// Looks a toolbar up by its ID, while GetToolbarByIndex above takes a position; the
			/// two numbers are different keys.
			/// </summary>
			[return: MarshalAs(UnmanagedType.Interface)]
			IOEToolbar GetToolbar([In] int toolbarId);

		//***** Menus manipulations *****//
			[return: MarshalAs(UnmanagedType.Interface)]
			IOEMenu GetMenu([In] int menuIdx);

			[return: MarshalAs(UnmanagedType.Interface)]
			IOEMenuItem GetMenuItem([In] int itemId);

		//***** Other methods *****//
			[return: MarshalAs(UnmanagedType.IDispatch)]
			object GetIHTMLDocument2();

			/// <summary>
			/// GetBcc and SetBcc sit after GetIHTMLDocument2 rather than beside the To and Cc
			/// accessors, and moving them would shift the vtable slots every later call depends on.
			/// </summary>
			[return: MarshalAs(UnmanagedType.BStr)]
			string GetBcc();

			void SetBcc([In,MarshalAs(UnmanagedType.BStr)] string address);
	}



	/// <summary>
	/// Implemented methods of the IOEMsgWndEvents interface
	/// </summary>
	[ComImport]
	[Guid("12BAF15A-264C-464B-9D58-C83B3781DD4C")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComVisible(false)]
	internal interface IOEMsgWndEvents
	{
		/// <summary>
		/// These DispIds pick the sink method on each call, so only the IDs matter, not the order
		/// of declarations here or in the event interface below.
		/// </summary>
		[DispId(1)]
		void OnToolbarButtonClicked([In] int toolbarId, [In] int buttonId);

		[DispId(2)]
		void OnMenuItemClicked([In] int menuIndex, [In] int menuItemId);

		[DispId(3)]
		void OnClose([In] int isMainWindow);
	}

	/// <summary>
	/// EventsProvider for IOEMsgWndEvents, _IOEMsgWndEvents
	/// </summary>
	[ComVisible(false)]
	[ComEventInterface(typeof(IOEMsgWndEvents),typeof(IOEMsgWndEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	internal interface IOEMsgWndEvents_Event
	{
		/// <summary>
		/// Each event pairs with the sink method of the same name, and its delegate takes the same
		/// parameters.
		/// </summary>
		event IOEMsgWndEvents_OnCloseEventHandler OnClose;

		event IOEMsgWndEvents_OnMenuItemClickedEventHandler OnMenuItemClicked;

		event IOEMsgWndEvents_OnToolbarButtonClickedEventHandler OnToolbarButtonClicked;
	} 


	[ComVisible(false)]
	internal delegate void IOEMsgWndEvents_OnCloseEventHandler([In] int isMainWindow);

	[ComVisible(false)]
	internal delegate void IOEMsgWndEvents_OnMenuItemClickedEventHandler([In] int menuIndex, [In] int menuItemId);

	[ComVisible(false)]
	internal delegate void IOEMsgWndEvents_OnToolbarButtonClickedEventHandler([In] int toolbarId, [In] int buttonId);
}
