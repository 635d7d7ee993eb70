namespace ObroVik.OE
{
	/// <summary>
	///This enumeration represents an enumeration of constants that specify database transactions for the GARDANIA Store events.
	/// </summary>
	internal enum tagOE_DATABASE_TRANSACTION
	{
		
		/// <summary>
		///OE_TR_INSERT_MESSAGE
		/// </summary>
		OE_TR_INSERT_MESSAGE = 0x00000101,
		
		/// <summary>
		///OE_TR_DELETE_MESSAGE
		/// </summary>
		OE_TR_DELETE_MESSAGE = 0x00000104,
		
		/// <summary>
		///OE_TR_READ_MESSAGE
		/// </summary>
		OE_TR_READ_MESSAGE = 0x00000110,
		
		/// <summary>
		///OE_TR_UNREAD_MESSAGE
		/// </summary>
		OE_TR_UNREAD_MESSAGE = 0x00000108,
		
		/// <summary>
		///OE_TR_INSERT_FOLDER
		/// </summary>
		OE_TR_INSERT_FOLDER = 0x00000201,
		
		/// <summary>
		///OE_TR_MOVE_FOLDER
		/// </summary>
		OE_TR_MOVE_FOLDER = 0x00000240,
		
		/// <summary>
		///OE_TR_RENAME_FOLDER
		/// </summary>
		OE_TR_RENAME_FOLDER = 0x00000220,
		
		/// <summary>
		///OE_TR_DELETE_FOLDER
		/// </summary>
		OE_TR_DELETE_FOLDER = 0x00000204,
	}
}
