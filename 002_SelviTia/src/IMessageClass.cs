/*
 * Exposes a native COM message object to managed code. MessageClass is an imported coclass
 * identified by its GUID, and its methods have no managed bodies: the runtime forwards each call
 * to the native object, passing strings as BSTRs and flags as plain ints. Bodies of a message are
 * addressed by integer handles, which come from navigation calls and are then passed to the
 * per-body getters and setters. The enums supply the numeric codes these calls take for body
 * location, deletion mode, MIME property, message state and folder. Body properties and
 * attachments are walked with First/Next pairs whose position lives inside the native object
 * between calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace SelviTia
{

/// <summary>
/// Because of ComImport with this GUID, constructing MessageClass asks COM to create the registered
/// coclass. ClassInterfaceType.None means no extra class interface is generated, so the object is
/// reached through IMessage and Message. Every member is virtual extern with InternalCall, so there
/// is no managed code behind any of them.
/// </summary>
[Guid("22BAF0B1-264C-464B-9D58-C83B3781DD4C")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ComImport]
public class MessageClass : IMessage, Message
{
    // Methods:
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetID();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetFolderID();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetSubject();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetNormalSubject();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetDisplayTo();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetDisplayFrom();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetState();
    /// <summary>
    /// Takes a raw int, not tagMSGSTATE, so flags built from that enum must be cast; for example
    /// DALVEZA_MSG_UNREAD | DALVEZA_MSG_FLAGGED is 2 | 2048 = 2050.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SetState([In] int state);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int MarkAsRead();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int MarkAsUnread();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int Delete([In] int permanent);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetSourceLength();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetAllSource();
    /// <summary>
    /// Unlike GetAllSource, this takes a read limit, and GetSourceLength can be read first to
    /// choose it. GetBody, GetAllBody and GetBodyLength form the same trio for the body.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetSource([In] int maxBytesToRead);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetHeader();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetHeaderLength();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetAllBody();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetBody([In] int maxBytesToRead);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetBodyLength();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetContentReset();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int HasNormalPriority();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int HasLowPriority();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int HasHighPriority();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetHTMLBody();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetPlainBody();
    /// <summary>
    /// A previous handle plus a tagBODYLOCATION such as DALVEZA_IBL_FIRST (2) or DALVEZA_IBL_NEXT
    /// (4) selects a body relative to that handle. The returned int is the kind of handle every
    /// Body method below takes as bodyHandle.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetBodyHandle([In] int prevBodyHandle, [In] tagBODYLOCATION bodyLoc);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int InsertBody([In] int bodyHandle, [In] tagBODYLOCATION bodyLoc);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int DeleteBody([In] int bodyHandle, [In] tagBODYDELFLAGS flags);
    /// <summary>
    /// The content type is split into two BSTRs, primary and secondary. SetBodyText,
    /// SetBodyFromFile and the GetBodyPrimaryContentType and GetBodySecondaryContentType getters
    /// use the same split.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IsBodyContentType([In] int bodyHandle, [In][MarshalAs(UnmanagedType.BStr)] string priContentType, [In][MarshalAs(UnmanagedType.BStr)] string secContentType);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetBodyPrimaryContentType([In] int bodyHandle);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetBodySecondaryContentType([In] int bodyHandle);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetBodyDisplayName([In] int bodyHandle);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetBodyText([In] int bodyHandle);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int SetBodyText([In] int bodyHandle, [In][MarshalAs(UnmanagedType.BStr)] string bodyText, [In][MarshalAs(UnmanagedType.BStr)] string priContentType, [In][MarshalAs(UnmanagedType.BStr)] string secContentType);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int SaveBodyToFile([In] int bodyHandle, [In][MarshalAs(UnmanagedType.BStr)] string path, [In] int useDefaultName);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int SetBodyFromFile([In] int bodyHandle, [In][MarshalAs(UnmanagedType.BStr)] string filename, [In][MarshalAs(UnmanagedType.BStr)] string priContentType, [In][MarshalAs(UnmanagedType.BStr)] string secContentType);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IsBodyAttachment([In] int bodyHandle);
    /// <summary>
    /// Only GetFirstBodyProp takes a body handle. GetNextBodyProp takes none, so the native object
    /// keeps the current body and position between calls, and GetFirstBodyProp has to be called
    /// before it. Each call returns the property text and reports the property id through propId.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetFirstBodyProp([In] int bodyHandle, out int propId);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetNextBodyProp(out int propId);
    /// <summary>
    /// Presence is reported separately through the out int exist rather than by the returned text,
    /// so callers check exist before trusting the string.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetBodyProp([In] int bodyHandle, [In] tagMIMEPROPID propId, out int exist);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int SetBodyProp([In] int bodyHandle, [In] tagMIMEPROPID propId, [In][MarshalAs(UnmanagedType.BStr)] string propText);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int SetBodyPropByName([In] int bodyHandle, [In][MarshalAs(UnmanagedType.BStr)] string propName, [In][MarshalAs(UnmanagedType.BStr)] string propText);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetBodyPropByName([In] int bodyHandle, [In][MarshalAs(UnmanagedType.BStr)] string propName, out int exist);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int DeleteBodyProp([In] int bodyHandle, [In] tagMIMEPROPID propId);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int DeleteBodyPropByName([In] int bodyHandle, [In][MarshalAs(UnmanagedType.BStr)] string propName);
    /// <summary>
    /// The result is marshaled as a COM interface pointer and typed as Message, not MessageClass,
    /// so it is used through the Message interface.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Message Clone([In] int folderId);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int Commit();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int Send();
    /// <summary>
    /// Neither GetFirstAttachment nor GetNextAttachment takes an argument. The current position
    /// therefore lives in the native object and is shared by every caller of the same instance.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetFirstAttachment();
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetNextAttachment();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetFilename([In] int bodyHandle);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int AttachFile([In][MarshalAs(UnmanagedType.BStr)] string filename);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SetFolderID([In] int folderId);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int SaveAsFile([In][MarshalAs(UnmanagedType.BStr)] string filename);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SetReadOnly([In] int readOnly);
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int IsReadOnly();
    /// <summary>
    /// Returns uint, unlike GetState's int, so values from tagMSGSTATE need a cast when combined
    /// with this result.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern uint GetFlags();
}

/// <summary>
/// Deletion mode for DeleteBody. The implicit values run 0, 1 and 2 in declaration order, and only
/// the number crosses COM, so reordering members changes what the native side receives.
/// </summary>
public enum tagBODYDELFLAGS
{
    DALVEZA_DELETE_NOFLAGS,
    DALVEZA_DELETE_PROMOTE_CHILDREN,
    DALVEZA_DELETE_CHILDREN_ONLY
}

/// <summary>
/// Navigation codes for GetBodyHandle and InsertBody, numbered 0 through 5 by declaration order.
/// The native side receives only the number, so the order of members is part of the contract.
/// </summary>
public enum tagBODYLOCATION
{
    DALVEZA_IBL_ROOT,
    DALVEZA_IBL_PARENT,
    DALVEZA_IBL_FIRST,
    DALVEZA_IBL_LAST,
    DALVEZA_IBL_NEXT,
    DALVEZA_IBL_PREVIOUS
}

/// <summary>
/// Property codes for GetBodyProp, SetBodyProp and DeleteBodyProp. They are explicitly numbered
/// from 2 up to 72 with no gaps.
/// </summary>
public enum tagMIMEPROPID
{
    DALVEZA_PID_HDR_NEWSGROUP = 2,
    DALVEZA_PID_HDR_NEWSGROUPS = 3,
    DALVEZA_PID_HDR_REFS = 4,
    DALVEZA_PID_HDR_SUBJECT = 5,
    DALVEZA_PID_HDR_FROM = 6,
    DALVEZA_PID_HDR_MESSAGEID = 7,
    DALVEZA_PID_HDR_RETURNPATH = 8,
    DALVEZA_PID_HDR_RR = 9,
    DALVEZA_PID_HDR_RETRCPTTO = 10,
    DALVEZA_PID_HDR_APPARTO = 11,
    DALVEZA_PID_HDR_DATE = 12,
    DALVEZA_PID_HDR_RECEIVED = 13,
    DALVEZA_PID_HDR_REPLYTO = 14,
    DALVEZA_PID_HDR_XMAILER = 15,
    DALVEZA_PID_HDR_BCC = 16,
    DALVEZA_PID_HDR_MIMEVER = 17,
    DALVEZA_PID_HDR_CNTTYPE = 18,
    DALVEZA_PID_HDR_CNTXFER = 19,
    DALVEZA_PID_HDR_CNTID = 20,
    DALVEZA_PID_HDR_CNTDESC = 21,
    DALVEZA_PID_HDR_CNTDISP = 22,
    DALVEZA_PID_HDR_CNTBASE = 23,
    DALVEZA_PID_HDR_CNTLOC = 24,
    DALVEZA_PID_HDR_TO = 25,
    DALVEZA_PID_HDR_PATH = 26,
    DALVEZA_PID_HDR_FOLLOWUPTO = 27,
    DALVEZA_PID_HDR_EXPIRES = 28,
    DALVEZA_PID_HDR_CC = 29,
    DALVEZA_PID_HDR_CONTROL = 30,
    DALVEZA_PID_HDR_DISTRIB = 31,
    DALVEZA_PID_HDR_KEYWORDS = 32,
    DALVEZA_PID_HDR_SUMMARY = 33,
    DALVEZA_PID_HDR_APPROVED = 34,
    DALVEZA_PID_HDR_LINES = 35,
    DALVEZA_PID_HDR_XREF = 36,
    DALVEZA_PID_HDR_ORG = 37,
    DALVEZA_PID_HDR_XNEWSRDR = 38,
    DALVEZA_PID_HDR_XPRI = 39,
    DALVEZA_PID_HDR_XMSPRI = 40,
    DALVEZA_PID_PAR_FILENAME = 41,
    DALVEZA_PID_PAR_BOUNDARY = 42,
    DALVEZA_PID_PAR_CHARSET = 43,
    DALVEZA_PID_PAR_NAME = 44,
    DALVEZA_PID_ATT_FILENAME = 45,
    DALVEZA_PID_ATT_GENFNAME = 46,
    DALVEZA_PID_ATT_PRITYPE = 47,
    DALVEZA_PID_ATT_SUBTYPE = 48,
    DALVEZA_PID_ATT_NORMSUBJ = 49,
    DALVEZA_PID_ATT_ILLEGAL = 50,
    DALVEZA_PID_ATT_RENDERED = 51,
    DALVEZA_PID_ATT_SENTTIME = 52,
    DALVEZA_PID_ATT_RECVTIME = 53,
    DALVEZA_PID_ATT_PRIORITY = 54,
    DALVEZA_PID_HDR_COMMENT = 55,
    DALVEZA_PID_HDR_ENCODING = 56,
    DALVEZA_PID_HDR_ENCRYPTED = 57,
    DALVEZA_PID_HDR_OFFSETS = 58,
    DALVEZA_PID_HDR_XUNSENT = 59,
    DALVEZA_PID_HDR_ARTICLEID = 60,
    DALVEZA_PID_HDR_SENDER = 61,
    DALVEZA_PID_ATT_SERVER = 62,
    DALVEZA_PID_ATT_ACCOUNT = 63,
    DALVEZA_PID_ATT_UIDL = 64,
    DALVEZA_PID_ATT_STOREMSGID = 65,
    DALVEZA_PID_ATT_USERNAME = 66,
    DALVEZA_PID_ATT_FORWARDTO = 67,
    DALVEZA_PID_ATT_STOREFOLDERID = 68,
    DALVEZA_PID_ATT_GHOSTED = 69,
    DALVEZA_PID_ATT_UNCACHEDSIZE = 70,
    DALVEZA_PID_ATT_COMBINED = 71,
    DALVEZA_PID_ATT_AUTOINLINED = 72,
    /// <summary>
    /// DALVEZA_PID_LAST is 73, one past the highest real code of 72, so a loop with id &lt;
    /// DALVEZA_PID_LAST visits 2 through 72.
    /// </summary>
    DALVEZA_PID_LAST = 73
}

/// <summary>
/// Bit flags: each named state from DALVEZA_MSG_DELETED (1) to DALVEZA_MSG_FLAGGED (2048) is a
/// distinct power of two, so states combine with | and are tested with &amp;. The last three
/// members are not single states.
/// </summary>
public enum tagMSGSTATE
{
    DALVEZA_MSG_DELETED = 1,
    DALVEZA_MSG_UNREAD = 2,
    DALVEZA_MSG_SUBMITTED = 4,
    DALVEZA_MSG_UNSENT = 8,
    DALVEZA_MSG_RECEIVED = 16,
    DALVEZA_MSG_NEWSMSG = 32,
    DALVEZA_MSG_NOSECUI = 64,
    DALVEZA_MSG_VOICEMAIL = 128,
    DALVEZA_MSG_REPLIED = 256,
    DALVEZA_MSG_FORWARDED = 512,
    DALVEZA_MSG_RCPTSENT = 1024,
    DALVEZA_MSG_FLAGGED = 2048,
    /// <summary>
    /// Shares the value 512 with DALVEZA_MSG_FORWARDED, so the two names are the same value at run
    /// time, and Enum.ToString on 512 may print either name.
    /// </summary>
    DALVEZA_MSG_LAST = 512,
    /// <summary>
    /// 254 is 2+4+8+16+32+64+128, the bits from DALVEZA_MSG_UNREAD through DALVEZA_MSG_VOICEMAIL.
    /// It leaves out DELETED (1) and every flag from 256 up.
    /// </summary>
    DALVEZA_MSG_EXTERNAL_FLAGS = 254,
    /// <summary>
    /// 15 is 1+2+4+8, covering DELETED, UNREAD, SUBMITTED and UNSENT. For example, a state of 18
    /// (UNREAD | RECEIVED) masked with 15 leaves 2.
    /// </summary>
    DALVEZA_MSG_FLAGS = 15
}

/// <summary>
/// The single member DALVEZA_FOLDER_ROOT has the implicit value 0. Folder ids in MessageClass are
/// plain ints, so this member needs a cast to be passed to them.
/// </summary>
public enum tagSPECIALFOLDERID
{
    DALVEZA_FOLDER_ROOT
}
}
