namespace ObroVik.OE
{
	/// <summary>
	///This enumeration represents an enumeration of constants that correspond to MIME properties supported by GARDANIA.
	/// </summary>
	internal enum tagOEAPIMIMEPROPID
	{
		
		/// <summary>
		///OE_PID_HDR_NEWSGROUP
		/// </summary>
		OE_PID_HDR_NEWSGROUP = 2,
		
		/// <summary>
		///OE_PID_HDR_NEWSGROUPS
		/// </summary>
		OE_PID_HDR_NEWSGROUPS = 3,
		
		/// <summary>
		///OE_PID_HDR_REFS
		/// </summary>
		OE_PID_HDR_REFS = 4,
		
		/// <summary>
		///OE_PID_HDR_SUBJECT
		/// </summary>
		OE_PID_HDR_SUBJECT = 5,
		
		/// <summary>
		///OE_PID_HDR_FROM
		/// </summary>
		OE_PID_HDR_FROM = 6,
		
		/// <summary>
		///OE_PID_HDR_MESSAGEID
		/// </summary>
		OE_PID_HDR_MESSAGEID = 7,
		
		/// <summary>
		///OE_PID_HDR_RETURNPATH
		/// </summary>
		OE_PID_HDR_RETURNPATH = 8,
		
		/// <summary>
		///OE_PID_HDR_RR
		/// </summary>
		OE_PID_HDR_RR = 9,
		
		/// <summary>
		///OE_PID_HDR_RETRCPTTO
		/// </summary>
		OE_PID_HDR_RETRCPTTO = 10,
		
		/// <summary>
		///OE_PID_HDR_APPARTO
		/// </summary>
		OE_PID_HDR_APPARTO = 11,
		
		/// <summary>
		///OE_PID_HDR_DATE
		/// </summary>
		OE_PID_HDR_DATE = 12,
		
		/// <summary>
		///OE_PID_HDR_RECEIVED
		/// </summary>
		OE_PID_HDR_RECEIVED = 13,
		
		/// <summary>
		///OE_PID_HDR_REPLYTO
		/// </summary>
		OE_PID_HDR_REPLYTO = 14,
		
		/// <summary>
		///OE_PID_HDR_XMAILER
		/// </summary>
		OE_PID_HDR_XMAILER = 15,
		
		/// <summary>
		///OE_PID_HDR_BCC
		/// </summary>
		OE_PID_HDR_BCC = 16,
		
		/// <summary>
		///OE_PID_HDR_MIMEVER
		/// </summary>
		OE_PID_HDR_MIMEVER = 17,
		
		/// <summary>
		///OE_PID_HDR_CNTTYPE
		/// </summary>
		OE_PID_HDR_CNTTYPE = 18,
		
		/// <summary>
		///OE_PID_HDR_CNTXFER
		/// </summary>
		OE_PID_HDR_CNTXFER = 19,
		
		/// <summary>
		///OE_PID_HDR_CNTID
		/// </summary>
		OE_PID_HDR_CNTID = 20,
		
		/// <summary>
		///OE_PID_HDR_CNTDESC
		/// </summary>
		OE_PID_HDR_CNTDESC = 21,
		
		/// <summary>
		///OE_PID_HDR_CNTDISP
		/// </summary>
		OE_PID_HDR_CNTDISP = 22,
		
		/// <summary>
		///OE_PID_HDR_CNTBASE
		/// </summary>
		OE_PID_HDR_CNTBASE = 23,
		
		/// <summary>
		///OE_PID_HDR_CNTLOC
		/// </summary>
		OE_PID_HDR_CNTLOC = 24,
		
		/// <summary>
		///OE_PID_HDR_TO
		/// </summary>
		OE_PID_HDR_TO = 25,
		
		/// <summary>
		///OE_PID_HDR_PATH
		/// </summary>
		OE_PID_HDR_PATH = 26,
		
		/// <summary>
		///OE_PID_HDR_FOLLOWUPTO
		/// </summary>
		OE_PID_HDR_FOLLOWUPTO = 27,
		
		/// <summary>
		///OE_PID_HDR_EXPIRES
		/// </summary>
		OE_PID_HDR_EXPIRES = 28,
		
		/// <summary>
		///OE_PID_HDR_CC
		/// </summary>
		OE_PID_HDR_CC = 29,
		
		/// <summary>
		///OE_PID_HDR_CONTROL
		/// </summary>
		OE_PID_HDR_CONTROL = 30,
		
		/// <summary>
		///OE_PID_HDR_DISTRIB
		/// </summary>
		OE_PID_HDR_DISTRIB = 31,
		
		/// <summary>
		///OE_PID_HDR_KEYWORDS
		/// </summary>
		OE_PID_HDR_KEYWORDS = 32,
		
		/// <summary>
		///OE_PID_HDR_SUMMARY
		/// </summary>
		OE_PID_HDR_SUMMARY = 33,
		
		/// <summary>
		///OE_PID_HDR_APPROVED
		/// </summary>
		OE_PID_HDR_APPROVED = 34,
		
		/// <summary>
		///OE_PID_HDR_LINES
		/// </summary>
		OE_PID_HDR_LINES = 35,
		
		/// <summary>
		///OE_PID_HDR_XREF
		/// </summary>
		OE_PID_HDR_XREF = 36,
		
		/// <summary>
		///OE_PID_HDR_ORG
		/// </summary>
		OE_PID_HDR_ORG = 37,
		
		/// <summary>
		///OE_PID_HDR_XNEWSRDR
		/// </summary>
		OE_PID_HDR_XNEWSRDR = 38,
		
		/// <summary>
		///OE_PID_HDR_XPRI
		/// </summary>
		OE_PID_HDR_XPRI = 39,
		
		/// <summary>
		///OE_PID_HDR_XMSPRI
		/// </summary>
		OE_PID_HDR_XMSPRI = 40,
		
		/// <summary>
		///OE_PID_PAR_FILENAME
		/// </summary>
		OE_PID_PAR_FILENAME = 41,
		
		/// <summary>
		///OE_PID_PAR_BOUNDARY
		/// </summary>
		OE_PID_PAR_BOUNDARY = 42,
		
		/// <summary>
		///OE_PID_PAR_CHARSET
		/// </summary>
		OE_PID_PAR_CHARSET = 43,
		
		/// <summary>
		///OE_PID_PAR_NAME
		/// </summary>
		OE_PID_PAR_NAME = 44,
		
		/// <summary>
		///OE_PID_ATT_FILENAME
		/// </summary>
		OE_PID_ATT_FILENAME = 45,
		
		/// <summary>
		///OE_PID_ATT_GENFNAME
		/// </summary>
		OE_PID_ATT_GENFNAME = 46,
		
		/// <summary>
		///OE_PID_ATT_PRITYPE
		/// </summary>
		OE_PID_ATT_PRITYPE = 47,
		
		/// <summary>
		///OE_PID_ATT_SUBTYPE
		/// </summary>
		OE_PID_ATT_SUBTYPE = 48,
		
		/// <summary>
		///OE_PID_ATT_NORMSUBJ
		/// </summary>
		OE_PID_ATT_NORMSUBJ = 49,
		
		/// <summary>
		///OE_PID_ATT_ILLEGAL
		/// </summary>
		OE_PID_ATT_ILLEGAL = 50,
		
		/// <summary>
		///OE_PID_ATT_RENDERED
		/// </summary>
		OE_PID_ATT_RENDERED = 51,
		
		/// <summary>
		///OE_PID_ATT_SENTTIME
		/// </summary>
		OE_PID_ATT_SENTTIME = 52,
		
		/// <summary>
		///OE_PID_ATT_RECVTIME
		/// </summary>
		OE_PID_ATT_RECVTIME = 53,
		
		/// <summary>
		///OE_PID_ATT_PRIORITY
		/// </summary>
		OE_PID_ATT_PRIORITY = 54,
		
		/// <summary>
		///OE_PID_HDR_COMMENT
		/// </summary>
		OE_PID_HDR_COMMENT = 55,
		
		/// <summary>
		///OE_PID_HDR_ENCODING
		/// </summary>
		OE_PID_HDR_ENCODING = 56,
		
		/// <summary>
		///OE_PID_HDR_ENCRYPTED
		/// </summary>
		OE_PID_HDR_ENCRYPTED = 57,
		
		/// <summary>
		///OE_PID_HDR_OFFSETS
		/// </summary>
		OE_PID_HDR_OFFSETS = 58,
		
		/// <summary>
		///OE_PID_HDR_XUNSENT
		/// </summary>
		OE_PID_HDR_XUNSENT = 59,
		
		/// <summary>
		///OE_PID_HDR_ARTICLEID
		/// </summary>
		OE_PID_HDR_ARTICLEID = 60,
		
		/// <summary>
		///OE_PID_HDR_SENDER
		/// </summary>
		OE_PID_HDR_SENDER = 61,
		
		/// <summary>
		///OE_PID_ATT_SERVER
		/// </summary>
		OE_PID_ATT_SERVER = 62,
		
		/// <summary>
		///OE_PID_ATT_ACCOUNT
		/// </summary>
		OE_PID_ATT_ACCOUNT = 63,
		
		/// <summary>
		///OE_PID_ATT_UIDL
		/// </summary>
		OE_PID_ATT_UIDL = 64,
		
		/// <summary>
		///OE_PID_ATT_STOREMSGID
		/// </summary>
		OE_PID_ATT_STOREMSGID = 65,
		
		/// <summary>
		///OE_PID_ATT_USERNAME
		/// </summary>
		OE_PID_ATT_USERNAME = 66,
		
		/// <summary>
		///OE_PID_ATT_FORWARDTO
		/// </summary>
		OE_PID_ATT_FORWARDTO = 67,
		
		/// <summary>
		///OE_PID_ATT_STOREFOLDERID
		/// </summary>
		OE_PID_ATT_STOREFOLDERID = 68,
		
		/// <summary>
		///OE_PID_ATT_GHOSTED
		/// </summary>
		OE_PID_ATT_GHOSTED = 69,
		
		/// <summary>
		///OE_PID_ATT_UNCACHEDSIZE
		/// </summary>
		OE_PID_ATT_UNCACHEDSIZE = 70,
		
		/// <summary>
		///OE_PID_ATT_COMBINED
		/// </summary>
		OE_PID_ATT_COMBINED = 71,
		
		/// <summary>
		///OE_PID_ATT_AUTOINLINED
		/// </summary>
		OE_PID_ATT_AUTOINLINED = 72,
		
		/// <summary>
		///OE_PID_LAST
		/// </summary>
		OE_PID_LAST = 73,
	}
}
