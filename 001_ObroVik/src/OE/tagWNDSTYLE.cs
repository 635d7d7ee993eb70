namespace ObroVik.OE
{
	/// <summary>
	///This enumeration represents an enumeration of constants that specify windows types available for the GARDANIA WindowsNew events.
	/// </summary>
	internal enum tagWNDSTYLE
	{
		
		/// <summary>
		///All Message windows.
		/// </summary>
		OE_ALL_MSG_WND = 23,
		
		/// <summary>
		///Current active message window.
		/// </summary>
		OE_CURRENT_MSG_WND = 0x00000004,
		
		/// <summary>
		///Empty message window.
		/// </summary>
		OE_EMPTY_MSG_WND = 0x00000008,
		
		/// <summary>
		///Detail windows.
		/// </summary>
		OE_MSG_DETAIL_WND = 0x00000001,
		
		/// <summary>
		///Not used.
		/// </summary>
		OE_MSG_INVALID = 0,
		
		/// <summary>
		///Send windows.
		/// </summary>
		OE_MSG_SEND_WND = 0x00000002,
		
		/// <summary>
		///Unrecognized windows.
		/// </summary>
		OE_OTHER_WND = 0x00000010,
	}
}
