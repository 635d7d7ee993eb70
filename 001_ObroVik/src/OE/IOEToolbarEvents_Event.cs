namespace ObroVik.OE
{
	/// <summary>
	/// The .NET event surface exposed by IOEToolbarEvents_EventProvider.
	/// </summary>
	internal interface IOEToolbarEvents_Event
	{
		/// <summary>
		/// Represents the method that handles the OnButtonClicked events of an MSO_IOEToolbarEvents object.
		/// </summary>
		event IOEToolbarEvents_OnButtonClickedEventHandler OnButtonClicked;
		/// <summary>
		/// Represents the method that handles the OnButtonMsgWndClicked events of an MSO_IOEToolbarEvents object.
		/// </summary>
		event IOEToolbarEvents_OnButtonMsgWndClickedEventHandler OnButtonMsgWndClicked;
	}
}
