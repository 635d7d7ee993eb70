using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// Values pass straight to DeleteBody as integers, so they must stay at 0, 1 and 2.
	/// </summary>
	internal enum tagOEAPIBODYDELFLAGS
	{
		OE_DELETE_NOFLAGS          = 0,
		OE_DELETE_PROMOTE_CHILDREN = 1,
		OE_DELETE_CHILDREN_ONLY    = 2
	}

	/// <summary>
	/// Passed as integers to GetBodyHandle and InsertBody; ROOT, FIRST and NEXT are relative to the
	/// handle given.
	/// </summary>
	internal enum tagOEAPIBODYLOCATION
	{
		OE_IBL_ROOT         = 0,
		OE_IBL_PARENT       = 1,
		OE_IBL_FIRST        = 2,
		OE_IBL_LAST         = 3,
		OE_IBL_NEXT         = 4,
		OE_IBL_PREVIOUS     = 5
	}


	/// <summary>
	/// Implemented methods and properties of the IOEMessage interface
	/// </summary>
	[ComImport]
	[Guid("12BAF0B5-264C-464B-9D58-C83B3781DD4B")]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
	[ComVisible(false)]
	internal interface IOEMessage
	{
		//Properties
		int GetID();
		/// <summary>
		/// This interface has no InterfaceType attribute, so it is treated as dual and calls go
		/// through the vtable; method order must match the client's layout exactly.
		/// </summary>
		int GetFolderID();

		//get message subject property.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSubject();

		//get normalize subject property.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetNormalSubject();

		//get Display To property.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDisplayTo();

		//get Display From property.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDisplayFrom();

		//get State property.
		int GetState();

		//set State property.
		void SetState([In] int state);

		//mark message as read.
		int MarkAsRead();

		//mark message as unread.
		int MarkAsUnread();

		//delete message.
		int Delete([In] int permanent);

		//get length (in bytes) of message source.
		int GetSourceLength();

		//get message source.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetAllSource();

		//perform partition-read of message source.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSource([In] int maxBytesToRead);

		// get message header.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetHeader();

		//get length (in bytes) of message header.
		int GetHeaderLength();

		//get message body.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetAllBody();

		//perform partition-read of message body.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBody([In] int maxBytesToRead);

		//get length (in bytes) of message body.
		int GetBodyLength();

		//prepare for message content enumeration.
		void GetContentReset();

		//determine whether the message has normal priority.
		int HasNormalPriority();

		//determine whether the message has low priority.
		int HasLowPriority();

		//determine whether the message has high priority.
		int HasHighPriority();

		//determine whether the message body contains at least one HTML body part.
		int GetHTMLBody();

		//determine whether the message body contains at least one plain text body part.
		int GetPlainBody();

		//get message body.
		int GetBodyHandle([In] int prevBodyHandle, [In] tagOEAPIBODYLOCATION bodyLoc);

		//insert message body.
		int InsertBody([In] int bodyHandle, [In] tagOEAPIBODYLOCATION bodyLoc);

		//delete message body.
		int DeleteBody([In] int bodyHandle, [In] tagOEAPIBODYDELFLAGS flags);

		//determine whether message body is itself a appropriate type.
		int IsBodyContentType([In] int bodyHandle, [In,MarshalAs(UnmanagedType.BStr)] string priContentType, [In,MarshalAs(UnmanagedType.BStr)] string secContentType);

		//get message body primary content type.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBodyPrimaryContentType([In] int bodyHandle);

		//get message body secondary content type.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBodySecondaryContentType([In] int bodyHandle);

		//get message body display name.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBodyDisplayName([In] int bodyHandle);

		//get message body text.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBodyText([In] int bodyHandle);

		//set message body text.
		int SetBodyText([In] int bodyHandle, [In,MarshalAs(UnmanagedType.BStr)] string bodyText, [In,MarshalAs(UnmanagedType.BStr)] string priContentType, [In,MarshalAs(UnmanagedType.BStr)] string secContentType);

		//save message body to file.
		int SaveBodyToFile([In] int bodyHandle, [In,MarshalAs(UnmanagedType.BStr)] string path, [In] int useDefaultName);

		//set message body from file.
		int SetBodyFromFile([In] int bodyHandle, [In,MarshalAs(UnmanagedType.BStr)] string filename, [In,MarshalAs(UnmanagedType.BStr)] string priContentType, 
							[In,MarshalAs(UnmanagedType.BStr)] string secContentType);

		//determine whether a message body exposes attachment properties in the MIME_ATTACH_INFO structure
		int IsBodyAttachment([In] int bodyHandle);

		//get message body first property.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFirstBodyProp([In] int bodyHandle, out int propId);

		//get message body next property.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetNextBodyProp(out int propId);

		//get message body property.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBodyProp([In] int bodyHandle, [In] tagOEAPIMIMEPROPID propId, out int exist);

		//set message body property.
		int SetBodyProp([In] int bodyHandle, [In] tagOEAPIMIMEPROPID propId, [In,MarshalAs(UnmanagedType.BStr)] string propText);

		//set message body property by name.
		int SetBodyPropByName([In] int bodyHandle, [In,MarshalAs(UnmanagedType.BStr)] string propName, [In,MarshalAs(UnmanagedType.BStr)] string propText);

		//get message body property by name.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBodyPropByName([In] int bodyHandle, [In,MarshalAs(UnmanagedType.BStr)] string propName, out int exist);

		//delete message body property.
		int DeleteBodyProp([In] int bodyHandle, [In] tagOEAPIMIMEPROPID propId);

		//delete message body property by name.
		int DeleteBodyPropByName([In] int bodyHandle, [In,MarshalAs(UnmanagedType.BStr)] string propName);

		//clone message.
		[return: MarshalAs(UnmanagedType.Interface)]
		IOEMessage Clone([In] int folderId);

		//save message.
		int Commit();

		//send message.
		int Send();

		//get first attachment.
		int GetFirstAttachment();

		//get next attachment.
		int GetNextAttachment();

		//get attachment's filename.
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFilename([In] int bodyHandle);

		//attach file to message.
		int AttachFile([In,MarshalAs(UnmanagedType.BStr)] string filename);

		//set folder ID for specified message object.
		void SetFolderID([In] int folderId);

		//save message as file.
		int SaveAsFile([In,MarshalAs(UnmanagedType.BStr)] string filename);
	}
}
