/*
 * Declares the COM toolbar object and its button-click callbacks. IOEToolbar is dual by default,
 * so its methods are called through vtable slots in declaration order and must not be reordered.
 * No method uses PreserveSig, so a failing HRESULT surfaces as an exception. Buttons are added
 * with CreateButton and CreateSeparator, both returning IOEButton, and can be found again by ID or
 * by index. Clicks come back through IOEToolbarEvents by DispId.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// Implemented methods and properties of the IOEToolbar interface
	/// </summary>
	[ComImport]
	[Guid("12BAF140-264C-464B-9D58-C83B3781DD4C")]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
	[ComVisible(false)]
	internal interface IOEToolbar
	{
			void SetShown([In] int show);         

			//create new standart button
			[return: MarshalAs(UnmanagedType.Interface)]
			IOEButton CreateButton([In, MarshalAs(UnmanagedType.BStr)] string name, 
				[In, MarshalAs(UnmanagedType.BStr)] string bmpNormal, [In, MarshalAs(UnmanagedType.BStr)] string bmpMouseOver);

			//create new separator
			[return: MarshalAs(UnmanagedType.Interface)]
			IOEButton CreateSeparator();

			int GetID();

			void Create([In] int oeapiId);

			void CreateInMsgWnd([In] tagWNDSTYLE wndStyle, [In] int oeapiId);

			void Destroy();

			void SetLargeButtons([In] int largeBtns);


			int GetFirstButtonID();

			/// <summary>
			/// Takes no argument, so the toolbar object itself must hold the position reached by
			/// GetFirstButtonID and each later call.
			/// </summary>
			int GetNextButtonID();


			[return: MarshalAs(UnmanagedType.Interface)]
			IOEButton GetButton([In] int buttonId);

			[return: MarshalAs(UnmanagedType.Interface)]
			IOEButton GetButtonByIndex([In] int index);

			int GetHandle();

			void SetMaxTextRows([In] int rows);

			void EnableTooltips([In] int bEnable);

			void SetMaskColor([In] int color);

			int GetMaskColor();

			int SetPictureSize([In] int cx, [In] int cy);

			//determine toolbar images size
			int GetPictureSize(out int cx, out int cy); 
	}


	/// <summary>
	/// Implemented methods and properties of the IOEToolbarEvents interface
	/// </summary>
	[ComImport]
	[Guid("12BAF155-264C-464B-9D58-C83B3781DD4C")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComVisible(false)]
	internal interface IOEToolbarEvents
	{
		/// <summary>
		/// The DispIds, not the declaration order, route each callback; OnButtonMsgWndClicked also
		/// names the message window the click came from.
		/// </summary>
		[DispId(1)]
		void OnButtonClicked([In] int buttonId);

		[DispId(2)]
		void OnButtonMsgWndClicked([In] int buttonId, [In] int msgWndId);
	}
	 
	/// <summary>
	/// EventProvider for IOEToolbarEvents, _IOEToolbarEvents
	/// </summary>
	[ComVisible(false)]
	[ComEventInterface(typeof(IOEToolbarEvents),typeof(IOEToolbarEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	internal interface IOEToolbarEvents_Event
	{
		event IOEToolbarEvents_OnButtonClickedEventHandler OnButtonClicked;

		event IOEToolbarEvents_OnButtonMsgWndClickedEventHandler OnButtonMsgWndClicked;
	}

	[ComVisible(false)]
	internal delegate void IOEToolbarEvents_OnButtonClickedEventHandler([In] int buttonId);

	[ComVisible(false)]
	internal delegate void IOEToolbarEvents_OnButtonMsgWndClickedEventHandler([In] int buttonId, [In] int msgWndId);

}
