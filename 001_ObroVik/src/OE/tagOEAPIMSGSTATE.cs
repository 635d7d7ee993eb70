namespace ObroVik.OE
{
	/// <summary>
	///This enumeration represents an enumeration of constants that specify which message flags are available.
	/// </summary>
	internal enum tagOEAPIMSGSTATE
	{
		
		/// <summary>
		///A message has not been read.
		/// </summary>
		OE_MSG_UNREAD = 0x00000002,
		
		/// <summary>
		///A message is marked for deletion.
		/// </summary>
		OE_MSG_DELETED = 0x00000001,
		
		/// <summary>
		///A message was received.
		/// </summary>
		OE_MSG_RECEIVED = 0x00000010,
		
		/// <summary>
		///A message was sent.
		/// </summary>
		OE_MSG_SUBMITTED = 0x00000004,
		
		/// <summary>
		///A message was not sent.
		/// </summary>
		OE_MSG_UNSENT = 0x00000008,
		
		/// <summary>
		///A file was found to be a NewsMail message.
		/// </summary>
		OE_MSG_NEWSMSG = 0x00000020,
		
		/// <summary>
		///There was a failure in the Secure MIME (S/MIME) operation.
		/// </summary>
		OE_MSG_NOSECUI = 0x00000040,
		
		/// <summary>
		///Not used.
		/// </summary>
		OE_MSG_VOICEMAIL = 0x00000080,
		
		/// <summary>
		///A message has been responded to.
		/// </summary>
		OE_MSG_REPLIED = 0x00000100,
		
		/// <summary>
		///A message has been forwarded to another recipient.
		/// </summary>
		OE_MSG_FORWARDED = 0x00000200,
		
		/// <summary>
		///A sent message has been delivered.
		/// </summary>
		OE_MSG_RCPTSENT = 0x00000400,
		
		/// <summary>
		///A message is flagged.
		/// </summary>
		OE_MSG_FLAGGED = 0x00000800,
		
		/// <summary>
		///Masked value of all available flags.
		/// </summary>
		OE_MSG_FLAGS = 0x0000000F,
		
		/// <summary>
		///For internal use only.
		/// </summary>
		OE_MSG_EXTERNAL_FLAGS = 0x000000FE,
		
		/// <summary>
		///For internal use only.
		/// </summary>
		OE_MSG_LAST = 0x00000200,
	}
}
