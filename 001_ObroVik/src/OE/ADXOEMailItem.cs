/*
 * Wraps one message from the mail client's COM message API as a managed mail item. The IOEMessage
 * is fetched lazily from the parent folder by its entry ID and cached until it is released.
 * Getters read headers, body parts, state bits and source from that COM object into private
 * fields, and return those fields unchanged whenever no COM message is available. Recipients and
 * attachments are built once, on first access, and then reused. Edits that are not applied in
 * place, such as a new subject or new MIME source, replace the stored message with a clone or a
 * newly created message, delete the old one and adopt the new entry ID. Save commits pending
 * changes and, through the selectNeeded and cloneNeeded flags, restores the explorer selection or
 * swaps in a committed clone.
 */
namespace ObroVik.OE
{
	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Represents an item in the Windows Mail/Outlook Express/Windows Live Mail application.
	/// </summary>
	[ComVisible(false)]
	public class ADXOEMailItem: ADXOEItem, IDisposable
	{
		/// <summary>
		/// Guards Dispose so that the COM release, the removal from the owner and the child
		/// disposal run at most once.
		/// </summary>
		private bool disposed = false;
		private ADXOEApplication application;
		private ADXOEItems owner;
		private ADXOEAttachments attachments;
		private ADXOERecipients recipients;
		/// <summary>
		/// Cached COM message. Null means it has not been fetched yet or was released, and
		/// OEMessage then refetches it by entryID on next use.
		/// </summary>
		private IOEMessage oeMsg;
		/// <summary>
		/// The fields from here on hold the last value read from or written to the COM message, and
		/// getters return them as they are when no COM message is available.
		/// </summary>
		private BodyFormats bodyFormat;
		private int bodyLength;
		private DateTime creationTime;
		/// <summary>
		/// Message ID within the parent folder. GetProps sets it, and it is replaced whenever the
		/// message is swapped for a clone or a recreated copy, so this object can point at a
		/// different stored message over its life.
		/// </summary>
		private int entryID;
		private MailPriorities priority;
		private DateTime receivedTime;
		private DateTime sentOn;
		private int size;
		/// <exclude/>
		internal bool unread;
		/// <exclude/>
		internal bool cloneNeeded;
		/// <exclude/>
		internal bool selectNeeded;
		/// <summary>
		/// The string caches start as empty strings rather than null, so getters return "" before
		/// their first successful read.
		/// </summary>
		private string body = string.Empty;
		private string htmlBody = string.Empty;
		private string internetHeaders = string.Empty;
		private string subject = string.Empty;
		private string rawContent = string.Empty;

		#region Internal methods
		/// <summary>
		/// Fetches the COM message from the parent folder by entryID on first use and keeps it in
		/// oeMsg. Later calls reuse it until ReleaseOEObject, Dispose or Send clears the field,
		/// after which the next access fetches a fresh instance.
		/// </summary>
		internal IOEMessage OEMessage
		{
			get
			{
				if (oeMsg == null)
				{
					oeMsg = this.Parent.OEFolder.GetMessage(entryID);
				}
				return oeMsg;
			}
		}

		/// <summary>
		///  Releases a COM object being associated with this item and decrement its reference count.
		/// </summary>
		public void ReleaseOEObject()
		{
			// Does nothing when no message is held. Otherwise it releases the COM reference,
			// clears the field so OEMessage refetches later, and asks the parent folder to release
			// its own COM object too.
			if (oeMsg != null)
			{
				Marshal.ReleaseComObject(oeMsg);
				oeMsg = null;
				this.Parent.ReleaseOEObject();
			}
		}
		#endregion

		#region Constructor, destructor
		/// <summary>
		/// Only stores the application and the owning collection. entryID is filled in by GetProps,
		/// and no COM object is fetched until a member touches OEMessage.
		/// </summary>
		internal ADXOEMailItem(ADXOEApplication application, ADXOEItems owner)
			:base(application)
		{
			this.application = application;
			this.owner = owner;
		}
		/// <exclude/>
		~ADXOEMailItem()
		{
			// The finalizer goes through the same Dispose, whose disposed flag keeps the cleanup
			// from running twice.
			Dispose();
		}
		#endregion

		#region IDisposable Members

		/// <exclude/>
		public void Dispose()
		{
			if (!disposed)
			{
				// Set before the cleanup, so that a second call, including one from the finalizer,
				// skips it.
				disposed = true;

				if (oeMsg != null)
				{
					Marshal.ReleaseComObject(oeMsg);
					oeMsg = null;
				}
				if (owner != null)
				{
					// Index is computed by owner.IndexOf(this), so the item has to be removed
					// before owner is cleared.
					owner.RemoveAt(this.Index);
					owner = null;
				}
				if (attachments != null)
				{
					attachments.Dispose();
					attachments = null;
				}
				if (recipients != null)
				{
					recipients.Dispose();
					recipients = null;
				}
			}
			// Called whether or not this call did the cleanup, so the finalizer does not run after
			// an explicit Dispose.
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets the parent folder of the specified item. 
		/// </summary>
		[Browsable(false), 
		Description("Gets the parent folder of the specified item."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_Parent_Description")]
		public ADXOEFolder Parent
		{
			get
			{
				// The parent folder is taken from the owning collection, not stored on the item.
				return owner.Parent;
			}
		}

		/// <summary>
		/// Gets the parent collection of the specified item.
		/// </summary>
		[Browsable(false), 
		Description("Gets the parent collection of the specified item."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_OwnerCollection_Description")]
		public ADXOEItems OwnerCollection
		{
			get
			{
				return owner;
			}
		}

		/// <summary>
		/// Returns the display name of the sender (usually the account holder's full name).
		/// </summary>
		[Browsable(false), 
		Description("Returns the display name of the sender (usually the account holder's full name)."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_From_Description")]
		public string From
		{
			get
			{
				// Rebuilt on every call from the Recipients list, keeping only rtFrom entries.
				// Each entry is written as "Name <address>;", or as "<address>;" when the name is
				// empty, so two senders give two semicolon-terminated parts and no sender gives
				// "".
				string result = string.Empty;
				// Recipients is indexed from 1, hence the loop from 1 to Count inclusive.
				for (int i = 1; i <= this.Recipients.Count; i++)
				{
					if (this.Recipients[i].Type == RecipientTypes.rtFrom)
					{
						if (this.Recipients[i].Name != string.Empty)
						{
							result = result + this.Recipients[i].Name + " <" + this.Recipients[i].Address + ">;";
						}
						else
						{
							result = result + "<" + this.Recipients[i].Address + ">;";
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Gets or sets a semicolon-delimited list of display names for the To recipients for this item.
		/// </summary>
		[Browsable(false), 
		Description("Gets or sets a semicolon-delimited list of display names for the To recipients for this item."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_To_Description"), 
		TypeConverter(typeof(OBDELIXStringTypeConverter))]
		public override string To
		{
			get
			{
				// Built the same way as From, filtered to rtTo. Touching Recipients here parses
				// all four address headers the first time.
				string result = string.Empty;
				for (int i = 1; i <= this.Recipients.Count; i++)
				{
					if (this.Recipients[i].Type == RecipientTypes.rtTo)
					{
						if (this.Recipients[i].Name != string.Empty)
						{
							result = result + this.Recipients[i].Name + " <" + this.Recipients[i].Address + ">;";
						}
						else
						{
							result = result + "<" + this.Recipients[i].Address + ">;";
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Gets or sets a semicolon-delimited list of display names for the Cc recipients for this item.
		/// </summary>
		[Browsable(false), 
		Description("Gets or sets a semicolon-delimited list of display names for the Cc recipients for this item."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_CC_Description"), 
		TypeConverter(typeof(OBDELIXStringTypeConverter))]
		public override string CC
		{
			get
			{
				// Built the same way as From, filtered to rtCC entries.
				string result = string.Empty;
				for (int i = 1; i <= this.Recipients.Count; i++)
				{
					if (this.Recipients[i].Type == RecipientTypes.rtCC)
					{
						if (this.Recipients[i].Name != string.Empty)
						{
							result = result + this.Recipients[i].Name + " <" + this.Recipients[i].Address + ">;";
						}
						else
						{
							result = result + "<" + this.Recipients[i].Address + ">;";
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Gets or sets a semicolon-delimited list of display names for the Bcc recipients for this item.
		/// </summary>
		[Browsable(false), 
		Description("Gets or sets a semicolon-delimited list of display names for the Bcc recipients for this item."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_BCC_Description")]
		public string BCC
		{
			get
			{
				// Built the same way as From, filtered to rtBCC entries.
				string result = string.Empty;
				for (int i = 1; i <= this.Recipients.Count; i++)
				{
					if (this.Recipients[i].Type == RecipientTypes.rtBCC)
					{
						if (this.Recipients[i].Name != string.Empty)
						{
							result = result + this.Recipients[i].Name + " <" + this.Recipients[i].Address + ">;";
						}
						else
						{
							result = result + "<" + this.Recipients[i].Address + ">;";
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Gets the collection of Attachment objects in the specified item.
		/// </summary>
		[Browsable(false), 
		Description("Gets the collection of Attachment objects in the specified item."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_Attachments_Description")]
		public ADXOEAttachments Attachments
		{
			get
			{
				// Built only once. Later reads return the same collection, even if the message's
				// attachments change afterwards.
				if (attachments == null)
				{
					attachments = new ADXOEAttachments(application, this);
					int attachment;
					string fileName = string.Empty;
					// Attachment handles are walked with GetFirstAttachment and GetNextAttachment
					// until a zero handle ends the list. Parts whose file name is null or empty
					// are skipped, so the collection can hold fewer entries than the message has
					// attachment parts.
					attachment = OEMessage.GetFirstAttachment();
					while (attachment != 0)
					{
						fileName = OEMessage.GetFilename(attachment);
						if ((fileName != string.Empty)&&(fileName != null))
						{
							attachments.InternalAdd(fileName);
						}
						attachment = OEMessage.GetNextAttachment();
					}
					// Under Windows Mail, the COM message and the folder's object are released
					// right after the scan, and the next member that needs the message refetches
					// it through OEMessage.
					if (application.AddinModule.HostType == ADXOEHostApp.WindowsMail)
					{
						ReleaseOEObject();
					}
				}
				return attachments;
			}
		}

		/// <summary>
		/// Gets the Recipients collection for the item.
		/// </summary>
		[Browsable(false), 
		Description("Gets the Recipients collection for the item."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_Recipients_Description")]
		public ADXOERecipients Recipients
		{
			get
			{
				// Parsed once and cached, so later header edits are not reflected in this
				// collection.
				if (recipients == null)
				{
					recipients = new ADXOERecipients(application, this);

					int bodyLength = 0;
					string value = string.Empty;
					// All four headers are read from the root body part. The out value is compared
					// with Globals.True as a success flag, and MakeRecipients runs only when it
					// matches and a string came back, so a missing header adds nothing.
					int bodyHandle = OEMessage.GetBodyHandle(
						0, 
						tagOEAPIBODYLOCATION.OE_IBL_ROOT);
					value = OEMessage.GetBodyProp(
						bodyHandle, 
						tagOEAPIMIMEPROPID.OE_PID_HDR_FROM, 
						out bodyLength);
					if ((bodyLength == Globals.True)&&(value != null))
					{
						MakeRecipients(value, RecipientTypes.rtFrom);
					}
					value = OEMessage.GetBodyProp(
						bodyHandle, 
						tagOEAPIMIMEPROPID.OE_PID_HDR_TO, 
						out bodyLength);
					if ((bodyLength == Globals.True)&&(value != null))
					{
						MakeRecipients(value, RecipientTypes.rtTo);
					}
					value = OEMessage.GetBodyProp(
						bodyHandle, 
						tagOEAPIMIMEPROPID.OE_PID_HDR_CC, 
						out bodyLength);
					if ((bodyLength == Globals.True)&&(value != null))
					{
						MakeRecipients(value, RecipientTypes.rtCC);
					}
					value = OEMessage.GetBodyProp(
						bodyHandle, 
						tagOEAPIMIMEPROPID.OE_PID_HDR_BCC, 
						out bodyLength);
					if ((bodyLength == Globals.True)&&(value != null))
					{
						MakeRecipients(value, RecipientTypes.rtBCC);
					}
				}
				return recipients;
			}
		}

		/// <summary>
		/// Walks sibling body parts from handle, following OE_IBL_NEXT, and stops at the first part
		/// whose primary type is "text", whose secondary type equals type, and which is not flagged
		/// as an attachment. On success, value holds that part's handle and the method returns
		/// true. If the siblings run out, value ends at 0 and it returns false. For example, with
		/// the siblings text/plain marked as an attachment and then an inline text/plain, the
		/// second one is chosen.
		/// </summary>
		private bool CheckContent(int handle, ref int value, string type)
		{
			value = handle;
			while (value != 0)
			{
				string primary = OEMessage.GetBodyPrimaryContentType(value);
				if (primary == "text")
				{
					string secondary = OEMessage.GetBodySecondaryContentType(value);
					if (secondary == type)
					{
						if (OEMessage.IsBodyAttachment(value) == Globals.False)
						{
							return true;
						}
					}
				}
				// get next handle
				value = OEMessage.GetBodyHandle(value, tagOEAPIBODYLOCATION.OE_IBL_NEXT);
			}
			return false;
		}


		/// <summary>
		/// Gets or sets a string value that contains the body text of the message in plain text.
		/// </summary>
		[Browsable(false), 
		Description("Gets or sets a string value that contains the body text of the message in plain text."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_Body_Description"), 
		DefaultValue("")]
		public override string Body
		{
			get
			{
				if (OEMessage != null)
				{
					// GetPlainBody gives the plain-text part. Zero means there is none, and the
					// cached body is returned as it was.
					int root = OEMessage.GetPlainBody();
					if (root != 0)
					{
						// When that part is flagged as an attachment, the search starts at the
						// root's first child. CheckContent scans that level, and if nothing
						// matches, the loop moves to the first child of the current node, one
						// level deeper each time, until a 0 handle ends it. If no inline
						// text/plain part turns up, body keeps its earlier value.
						if (OEMessage.IsBodyAttachment(root) == Globals.True)
						{
							int bodyHandle = OEMessage.GetBodyHandle(0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
							int child = OEMessage.GetBodyHandle(bodyHandle, tagOEAPIBODYLOCATION.OE_IBL_FIRST);
							while (child != 0)
							{
								if (CheckContent(child, ref root, "plain"))
								{
									body = OEMessage.GetBodyText(root);
									break;
								}
								// next alternative node
								child = OEMessage.GetBodyHandle(child, tagOEAPIBODYLOCATION.OE_IBL_FIRST);
							}
						}
						else
						{
							body = OEMessage.GetBodyText(root);
						}
					}
				}
				return body;
			}
			set
			{
				if (OEMessage != null)
				{
					// Under Windows Mail, if this item is in the active explorer's selection, the
					// selection is cleared by passing -1 and selectNeeded is set, so that Save
					// re-selects the message afterwards.
					if (application.AddinModule.HostType == ADXOEHostApp.WindowsMail)
					{
						if (application.ActiveExplorer.Selection.Contains(this))
						{
							application.AddinModule.oeAPI.SetSelectedMessageID(-1);
							selectNeeded = true;
						}
					}
					// The target part is found by the same search as the getter. The text,
					// bodyFormat and the cache change only when a part is found, so a message
					// without a plain part is left untouched and no error is raised.
					int root = OEMessage.GetPlainBody();
					if (root != 0)
					{
						if (OEMessage.IsBodyAttachment(root) == Globals.True)
						{
							int bodyHandle = OEMessage.GetBodyHandle(0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
							int child = OEMessage.GetBodyHandle(bodyHandle, tagOEAPIBODYLOCATION.OE_IBL_FIRST);
							while (child != 0)
							{
								if (CheckContent(child, ref root, "plain"))
								{
									OEMessage.SetBodyText(root, value, "text", "plain");
									bodyFormat = BodyFormats.FormatPlain;
									body = value;
									break;
								}
								// next alternative node
								child = OEMessage.GetBodyHandle(child, tagOEAPIBODYLOCATION.OE_IBL_FIRST);
							}
						}
						else
						{
							OEMessage.SetBodyText(root, value, "text", "plain");
							bodyFormat = BodyFormats.FormatPlain;
							body = value;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a string value that contains the body text of the message in HTML format.
		/// </summary>
		[Browsable(false), 
		Description("Gets or sets a string value that contains the body text of the message in HTML format."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_HTMLBody_Description"), 
		DefaultValue("")]
		public override string HTMLBody
		{
			get
			{
				if (OEMessage != null)
				{
					// Mirrors the Body getter, but uses GetHTMLBody and searches for the "html"
					// subtype.
					int root = OEMessage.GetHTMLBody();
					if (root != 0)
					{
						if (OEMessage.IsBodyAttachment(root) == Globals.True)
						{
							int bodyHandle = OEMessage.GetBodyHandle(0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
							int child = OEMessage.GetBodyHandle(bodyHandle, tagOEAPIBODYLOCATION.OE_IBL_FIRST);
							while (child != 0)
							{
								if (CheckContent(child, ref root, "html"))
								{
									htmlBody = OEMessage.GetBodyText(root);
									break;
								}
								// next alternative node
								child = OEMessage.GetBodyHandle(child, tagOEAPIBODYLOCATION.OE_IBL_FIRST);
							}
						}
						else
						{
							htmlBody = OEMessage.GetBodyText(root);
						}
					}
				}
				return htmlBody;
			}
			set
			{
				if (OEMessage != null)
				{
					// Mirrors the Body setter, including the selection handling. It writes
					// text/html and sets bodyFormat to FormatHTML, which the BodyFormat getter may
					// recompute later.
					if (application.AddinModule.HostType == ADXOEHostApp.WindowsMail)
					{
						if (application.ActiveExplorer.Selection.Contains(this))
						{
							application.AddinModule.oeAPI.SetSelectedMessageID(-1);
							selectNeeded = true;
						}
					}
					int root = OEMessage.GetHTMLBody();
					if (root != 0)
					{
						if (OEMessage.IsBodyAttachment(root) == Globals.True)
						{
							int bodyHandle = OEMessage.GetBodyHandle(0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
							int child = OEMessage.GetBodyHandle(bodyHandle, tagOEAPIBODYLOCATION.OE_IBL_FIRST);
							while (child != 0)
							{
								if (CheckContent(child, ref root, "html"))
								{
									OEMessage.SetBodyText(root, value, "text", "html");
									bodyFormat = BodyFormats.FormatHTML;
									htmlBody = value;
									break;
								}
								// next alternative node
								child = OEMessage.GetBodyHandle(child, tagOEAPIBODYLOCATION.OE_IBL_FIRST);
							}
						}
						else
						{
							OEMessage.SetBodyText(root, value, "text", "html");
							bodyFormat = BodyFormats.FormatHTML;
							htmlBody = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the message in MIME format.
		/// </summary>
		[Browsable(false), 
		Description("Gets or sets the message in MIME format."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_RawContent_Description")]
		public string RawContent
		{
			get
			{
				if (OEMessage != null)
				{
					// The full source is fetched from the COM message on every read.
					rawContent = OEMessage.GetAllSource();
				}
				return rawContent;
			}
			set
			{
				if (OEMessage != null)
				{
					// Instead of editing in place, a new message is created in the parent folder
					// from the given source. The current state is multiplied by 65536, which
					// shifts it into the upper 16 bits of the flag argument; for example, state 2
					// is passed as 131072.
					int msgState = OEMessage.GetState();
					IOEMessage msg = Parent.OEFolder.CreateMessage(
						value, msgState * 65536);
					// Only when creation succeeds are the old message deleted and released and the
					// new message and its entryID adopted and committed. If creation returns null,
					// the stored message stays as it was, yet rawContent still takes the new
					// value.
					if (msg != null)
					{
						// delete old message
						oeMsg.Delete(Globals.True);
						Marshal.ReleaseComObject(oeMsg);
						// and assign new message
						oeMsg = msg;
						entryID = msg.GetID();
						// commit changes
						oeMsg.Commit();
					}
					// The folder's COM object is released whether or not the replacement happened.
					Parent.ReleaseOEObject();
				}
				rawContent = value;
			}
		}

		/// <summary>
		/// Gets the body format of an item.
		/// </summary>
		[Browsable(false), 
		Description("Gets the body format of an item."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_BodyFormat_Description")]
		public BodyFormats BodyFormat
		{
			get
			{
				// Plain part only gives FormatPlain, HTML part only gives FormatHTML, and both
				// give FormatMixed. With neither, the previous value is returned, which the Body
				// and HTMLBody setters may have set.
				if (OEMessage != null)
				{
					int rootPlain = OEMessage.GetPlainBody();
					if (rootPlain != 0)
					{
						bodyFormat = BodyFormats.FormatPlain;
					}
					int rootHtml = OEMessage.GetHTMLBody();
					if (rootHtml != 0)
					{
						if (rootPlain != 0)
						{
							bodyFormat = BodyFormats.FormatMixed;
						}
						else
						{
							bodyFormat = BodyFormats.FormatHTML;
						}
					}
				}
				return bodyFormat;
			}
		}

		/// <summary>
		/// Gets the approximate length of the Body text.
		/// </summary>
		[Browsable(false), 
		Description("Gets the approximate length of the Body text."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_BodyLength_Description")]
		public override int BodyLength
		{
			get
			{
				if (OEMessage != null)
				{
					// Computed through the Body getter, so it counts the characters of the
					// plain-text part and runs the full part search on each call.
					bodyLength = this.Body.Length;
				}
				return bodyLength;
			}
		}
	
		/// <summary>
		/// Gets the time when the item was created.
		/// </summary>
		[Browsable(false), 
		Description("Gets the time when the item was created."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_CreationTime_Description"), 
		TypeConverter(typeof(OBDELIXDateTimeTypeConverter)), 
		DefaultValue(typeof(DateTime),"1/1/0001 12:00:00 AM")]
		public DateTime CreationTime
		{
			get
			{
				if (OEMessage != null)
				{
					int bodyLength = 0;
					int bodyHandle = OEMessage.GetBodyHandle(
						0, 
						tagOEAPIBODYLOCATION.OE_IBL_ROOT);
					// The value comes from the Date header of the root part, not from a store
					// timestamp.
					string value = OEMessage.GetBodyProp(
						bodyHandle,
						tagOEAPIMIMEPROPID.OE_PID_HDR_DATE, 
						out bodyLength);
					if ((bodyLength == Globals.True)&&(value != null))
					{
						try
						{
							// The last space is removed so the zone offset joins the time:
							// "10:15:00 +0200" becomes "10:15:00+0200" before Convert.ToDateTime
							// parses it. Any failure is swallowed and the cached value is
							// returned. This includes a value with no space, where LastIndexOf
							// gives -1 and Remove throws.
							value = value.Remove(value.LastIndexOf(' '), 1);
							creationTime = Convert.ToDateTime(value);
						}
						catch{}
					}
				}
				return creationTime;
			}
			set
			{
				if (OEMessage != null)
				{
					int bodyHandle = OEMessage.GetBodyHandle(
						0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
					// Writes an RFC 2822 style date with invariant day and month names, followed
					// by the offset with its colon removed, so +02:00 becomes "+0200". For a
					// DateTime, "zzz" gives the local system zone's offset. If the write reports
					// failure, an exception is thrown before the cache is updated.
					string result = value.ToString("ddd, d MMM yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)
						+ value.ToString(" zzz", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace(":", "");
					int res = OEMessage.SetBodyProp(
						bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_DATE, result);
					if (res != Globals.True)
						throw new Exception("Error when setting the 'CreationTime' property!");
				}
				creationTime = value;
			}
		}

		/// <summary>
		/// Gets the time when the item was received.
		/// </summary>
		[Browsable(false), 
		Description("Gets the time when the item was received."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_ReceivedTime_Description"), 
		TypeConverter(typeof(OBDELIXDateTimeTypeConverter)), 
		DefaultValue(typeof(DateTime),"1/1/0001 12:00:00 AM")]
		public DateTime ReceivedTime
		{
			get
			{
				if (OEMessage != null)
				{
					int bodyLength = 0;
					int bodyHandle = OEMessage.GetBodyHandle(
						0, 
						tagOEAPIBODYLOCATION.OE_IBL_ROOT);
					// Reads the OE_PID_ATT_RECVTIME property and parses it as in CreationTime,
					// with failures swallowed in the same way.
					string value = OEMessage.GetBodyProp(
						bodyHandle,
						tagOEAPIMIMEPROPID.OE_PID_ATT_RECVTIME, 
						out bodyLength);
					if ((bodyLength == Globals.True)&&(value != null))
					{
						try
						{
							value = value.Remove(value.LastIndexOf(' '), 1);
							receivedTime = Convert.ToDateTime(value);
						}
						catch{}
					}
				}
				return receivedTime;
			}
			set
			{
				if (OEMessage != null)
				{
					int bodyHandle = OEMessage.GetBodyHandle(
						0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
					// Formatted exactly as in the CreationTime setter, and a failed write also
					// throws before the cache changes.
					string result = value.ToString("ddd, d MMM yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)
						+ value.ToString(" zzz", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace(":", "");
					int res = OEMessage.SetBodyProp(
						bodyHandle, tagOEAPIMIMEPROPID.OE_PID_ATT_RECVTIME, result);
					if (res != Globals.True)
						throw new Exception("Error when setting the 'ReceivedTime' property!");
				}
				receivedTime = value;
			}
		}

		/// <summary>
		/// Gets a value indicating if this message was sent.
		/// </summary>
		[Browsable(false), 
		Description("Gets a value indicating if this message was sent."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_Sent_Description"), 
		DefaultValue(false)]
		public bool Sent
		{
			get
			{
				bool sent = false;
				if (OEMessage != null)
				{
					int state = OEMessage.GetState();
					// Reported as sent when the bit with value 8 in the state is clear. Without a
					// COM message it returns false.
					sent = ((state & 8) != 8);
				}
				return sent;
			}
		}

		/// <summary>
		/// Gets the sent date and time of the specified message. 
		/// </summary>
		[Browsable(false), 
		Description("Gets the sent date and time of the specified message."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_SentOn_Description"), 
		TypeConverter(typeof(OBDELIXDateTimeTypeConverter)),
		DefaultValue(typeof(DateTime),"1/1/0001 12:00:00 AM")]
		public DateTime SentOn
		{
			get
			{
				if (OEMessage != null)
				{
					int bodyLength = 0;
					int bodyHandle = OEMessage.GetBodyHandle(
						0, 
						tagOEAPIBODYLOCATION.OE_IBL_ROOT);
					// Reads the OE_PID_ATT_SENTTIME property and parses it as in CreationTime.
					string value = OEMessage.GetBodyProp(
						bodyHandle,
						tagOEAPIMIMEPROPID.OE_PID_ATT_SENTTIME, 
						out bodyLength);
					if ((bodyLength == Globals.True)&&(value != null))
					{
						try
						{
							value = value.Remove(value.LastIndexOf(' '), 1);
							sentOn = Convert.ToDateTime(value);
						}
						catch{}
					}
				}
				return sentOn;
			}
			set
			{
				if (OEMessage != null)
				{
					int bodyHandle = OEMessage.GetBodyHandle(
						0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
					string result = value.ToString("ddd, d MMM yyyy HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)
						+ value.ToString(" zzz", System.Globalization.DateTimeFormatInfo.InvariantInfo).Replace(":", "");
					int res = OEMessage.SetBodyProp(
						bodyHandle, tagOEAPIMIMEPROPID.OE_PID_ATT_SENTTIME, result);
					if (res != Globals.True)
						throw new Exception("Error when setting the 'SentOn' property!");
				}
				sentOn = value;
			}
		}
		
		/// <summary>
		/// Gets a unique identifier for the mail message.
		/// </summary>
		[Browsable(false), 
		Description("Gets a unique identifier for the mail message."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_EntryID_Description"), 
		DefaultValue(0)]
		public int EntryID
		{
			get
			{
				// Returns the stored ID without contacting the COM message. It changes after a
				// Subject edit, a RawContent edit or a Save that clones.
				return entryID;
			}
		}

		/// <summary>
		/// Gets the index of the specified object in the collection.
		/// </summary>
		[Browsable(false), 
		Description("Gets the index of the specified object in the collection."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_Index_Description"), 
		DefaultValue(0)]
		public int Index
		{
			get
			{
				// Searched in the owner collection on each call, so it shifts when earlier items
				// are removed.
				return owner.IndexOf(this);
			}
		}

		/// <summary>
		/// Gets the Internet headers for the Simple Mail Transfer Protocol (SMTP) mail item.
		/// </summary>
		[Browsable(false), 
		Description("Gets the Internet headers for the Simple Mail Transfer Protocol (SMTP) mail item."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_InternetHeaders_Description")]
		public string InternetHeaders
		{
			get
			{
				if (OEMessage != null)
				{
					// The header block is fetched again on every read.
					internetHeaders = OEMessage.GetHeader();
				}
				return internetHeaders;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the priority of the specified item.
		/// </summary>
		[Browsable(false), 
		Description("Gets or sets a value indicating the priority of the specified item."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_Priority_Description"), 
		DefaultValue(MailPriorities.PriorityNormal)]
		public MailPriorities Priority
		{
			get
			{
				if (OEMessage != null)
				{
					// High is checked before Low, so High wins if both report true, and Normal is
					// the result when neither does.
					if (OEMessage.HasHighPriority() == Globals.True)
					{
						priority = MailPriorities.PriorityHigh;
					}
						// Low
					else if (OEMessage.HasLowPriority() == Globals.True)
					{
						priority = MailPriorities.PriorityLow;
					}
						// Normal
					else
					{
						priority = MailPriorities.PriorityNormal;
					}
				}
				return priority;
			}
			set
			{
				if (OEMessage != null)
				{
					int bodyHandle = OEMessage.GetBodyHandle(
						0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
					// Writes "5", "3" or "1" for low, normal or high into the root part's priority
					// property. Any other enum value writes nothing but is still cached. The
					// result of SetBodyProp is not checked here, unlike in the date setters.
					switch (value)
					{
						case MailPriorities.PriorityLow:
							OEMessage.SetBodyProp(bodyHandle,
								tagOEAPIMIMEPROPID.OE_PID_ATT_PRIORITY, "5");
							break;
						case MailPriorities.PriorityNormal:
							OEMessage.SetBodyProp(bodyHandle,
								tagOEAPIMIMEPROPID.OE_PID_ATT_PRIORITY, "3");
							break;
						case MailPriorities.PriorityHigh:
							OEMessage.SetBodyProp(bodyHandle,
								tagOEAPIMIMEPROPID.OE_PID_ATT_PRIORITY, "1");
							break;
					}
				}
				priority = value;
			}
		}

		/// <summary>
		/// Gets the size in bytes of the specified item.
		/// </summary>
		[Browsable(false), 
		Description("Gets the size in bytes of the specified item."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_Size_Description"), 
		DefaultValue(0)]
		public int Size
		{
			get
			{
				if (OEMessage != null)
				{
					// The length of the whole message source as reported by the COM message.
					size = OEMessage.GetSourceLength();
				}
				return size;
			}
		}

		/// <summary>
		/// Gets or sets the subject of the message.
		/// </summary>
		[Browsable(false), 
		Description("Gets or sets the subject of the message."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_Subject_Description"), 
		DefaultValue("")]
		public override string Subject
		{
			get
			{
				if (OEMessage != null)
				{
					int bodyLength = 0;
					int bodyHandle = OEMessage.GetBodyHandle(
						0, 
						tagOEAPIBODYLOCATION.OE_IBL_ROOT);
					// Assigned without checking the out success flag, so whatever comes back, null
					// included, becomes the cached subject.
					subject = OEMessage.GetBodyProp(
						bodyHandle, 
						tagOEAPIMIMEPROPID.OE_PID_HDR_SUBJECT, 
						out bodyLength);
				}
				return subject;
			}
			set
			{
				if (OEMessage != null)
				{
					// The subject is changed on a clone in the same folder. The normalized subject
					// is set only if the clone has none, then the subject header is set. The clone
					// is committed, the old message is deleted and released, and the item adopts
					// the clone and its new entryID.
					if (Parent.Type == DefaultFolders.FolderOutbox)
					{
						IOEMessage clone = OEMessage.Clone(Parent.EntryID);
						int bodyHandle = clone.GetBodyHandle(
							0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
						if (clone.GetNormalSubject() == null)
						{
							clone.SetBodyProp(bodyHandle,
								tagOEAPIMIMEPROPID.OE_PID_ATT_NORMSUBJ, value);
						}
						clone.SetBodyProp(bodyHandle,
							tagOEAPIMIMEPROPID.OE_PID_HDR_SUBJECT, value);
						// commit changes
						clone.Commit();
						// delete old message
						oeMsg.Delete(Globals.True);
						Marshal.ReleaseComObject(oeMsg);
						// and assign new
						oeMsg = clone;
						entryID = clone.GetID();
					}
					else
					{
						// Selection membership is captured before the swap, because the old
						// message is deleted. If the item was selected, the new folder and entry
						// ID pair is added to the add-in's selection list, which the Outbox branch
						// does not do.
						bool inSelection = application.ActiveExplorer.Selection.Contains(this);
						IOEMessage clone = OEMessage.Clone(Parent.EntryID);
						int bodyHandle = clone.GetBodyHandle(
							0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
						if (clone.GetNormalSubject() == null)
						{
							clone.SetBodyProp(bodyHandle,
								tagOEAPIMIMEPROPID.OE_PID_ATT_NORMSUBJ, value);
						}
						clone.SetBodyProp(bodyHandle,
							tagOEAPIMIMEPROPID.OE_PID_HDR_SUBJECT, value);
						// commit changes
						clone.Commit();
						// delete old message
						oeMsg.Delete(Globals.True);
						Marshal.ReleaseComObject(oeMsg);
						// and assign new
						oeMsg = clone;
						entryID = clone.GetID();
						if (inSelection)
						{
							application.AddinModule.selection.Add(
								new ADXOEAddinModule.UNIQUE_ID(this.Parent.EntryID, entryID));
						}
					}
					// Here the cache is updated only when a COM message exists, unlike the other
					// setters.
					subject = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if this message was read.
		/// </summary>
		[Browsable(false), 
		Description("Gets or sets a value indicating if this message was read."), 
		OBDELIXDescriptionAttribute(typeof(OBDELIXDescriptionResFinder), "v4_ADXOEMailItem_Unread_Description"), 
		DefaultValue(false)]
		public bool Unread
		{
			get
			{
				if (OEMessage != null)
				{
					// Reported as unread when the bit with value 2 in the state is set.
					unread = ((OEMessage.GetState() & 2) == 2);
				}
				return unread;
			}
			set
			{
				if (OEMessage != null)
				{
					if (value)
					{
						OEMessage.MarkAsUnread();
					}
					else
					{
						OEMessage.MarkAsRead();
					}
					// Like Subject, the cache changes only when a COM message was present.
					unread = value;
				}
			}
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Copies an Item object to a specified folder.
		/// </summary>
		/// <param name="folder">Specifies the folder to which the item is copied.</param>
		[Category("Methods"), 
		Description("Copies an Item object to a specified folder.")]
		public void CopyTo(ADXOEFolder folder)
		{
			if (OEMessage != null)
			{
				// Clones into the target folder, commits the clone and releases it. This item
				// stays bound to the message it already had.
				IOEMessage message = OEMessage.Clone(folder.EntryID);
				if (message != null)
				{
					message.Commit();
					Marshal.ReleaseComObject(message);
				}
			}
		}

		/// <summary>
		/// Deletes the item.
		/// </summary>
		/// <param name="deletedItemsFolder">True to move the item to the Deleted Items folder instead of deleting it permanently.</param>
		[Category("Methods"), 
		Description("Deletes the item.")]
		public void Delete(bool deletedItemsFolder)
		{
			if (OEMessage != null)
			{
				// Passes 0 when deletedItemsFolder is true and 1 when it is false. The item itself
				// is neither removed from its collection nor disposed.
				OEMessage.Delete(Convert.ToInt32(!deletedItemsFolder));
			}
		}

		/// <summary>
		/// Displays the item.
		/// </summary>
		[Category("Methods"), 
		Description("Displays the item.")]
		public void Display()
		{
			if (OEMessage != null)
			{
				// The folder is switched only when a different one is selected, and then the
				// message is selected and opened.
				if (application.AddinModule.oeAPI.GetSelectedFolderID() != this.Parent.EntryID)
				{
					application.AddinModule.oeAPI.SetSelectedFolderID(this.Parent.EntryID);
				}
				application.AddinModule.oeAPI.SetSelectedMessageID(OEMessage.GetID());
				application.AddinModule.oeAPI.OpenCurrentMessage();
			}
		}

		/// <summary>
		/// Moves the item to a specified folder.
		/// </summary>
		/// <param name="folder">Specifies the folder to which the item is moved.</param>
		[Category("Methods"), 
		Description("Moves the item to a specified folder.")]
		public void MoveTo(ADXOEFolder folder)
		{
			if (OEMessage != null)
			{
				// Moves the message through the folder manager, using the source folder, target
				// folder and message IDs. This item's owner and entryID are not updated.
				application.oeFolderManager.MoveMessage(this.Parent.EntryID,
					folder.EntryID, OEMessage.GetID());
			}
		}

		/// <summary>
		/// Saves changes made to the specified item.
		/// </summary>
		[Category("Methods"), 
		Description("Saves changes made to the specified item.")]
		public void Save()
		{
			if (OEMessage != null)
			{
				// Pending edits are committed before any selection or clone handling.
				OEMessage.Commit();
				bool newInSelected = false;
				// When a clone will replace the message, re-selecting waits until the clone's ID
				// is known. Otherwise the current entryID is added back to the selection. The flag
				// is cleared in the finally block even if the call throws.
				if (selectNeeded)
				{
					try
					{
						if (cloneNeeded)
						{
							newInSelected = true;
						}
						else
						{
							application.AddinModule.oeAPI.AddSelectedMessageID(entryID);
						}
					}
					finally
					{
						selectNeeded = false;
					}
				}
				if (cloneNeeded)
				{
					try
					{
						IOEMessage clone = null;
						try
						{
							// A failing Clone is swallowed and clone stays null. Nothing is
							// replaced, but cloneNeeded is still cleared, so the replacement is
							// not tried again.
							clone = OEMessage.Clone(Parent.EntryID);
						}
						catch{}
						if (clone != null)
						{
							// delete old message
							oeMsg.Delete(Globals.True);
							// In this path the old message is deleted and released before the
							// clone is committed, and the new ID is read after the commit.
							Marshal.ReleaseComObject(oeMsg);
							// commit changes
							clone.Commit();
							// set new message instance
							oeMsg = clone;
							entryID = clone.GetID();
							if (newInSelected)
							{
								application.AddinModule.selection.Add(
									new ADXOEAddinModule.UNIQUE_ID(this.Parent.EntryID, entryID));
							}
						}
					}
					finally
					{
						cloneNeeded = false;
					}
				}
			}
		}

		/// <summary>
		/// Saves the item using a specified filename.
		/// </summary>
		/// <param name="fileName">Specifies the path of the file.</param>
		[Category("Methods"), 
		Description("Saves the item using a specified filename.")]
		public void SaveAs(string fileName)
		{
			if (OEMessage != null)
			{
				// A zero result is treated as failure and raised as an exception that names the
				// file.
				int result = OEMessage.SaveAsFile(fileName);
				if (result == 0)
				{
					throw new Exception("The mail item cannot be saved to the " + fileName + " file!");
				}
			}
		}

		/// <summary>
		/// Sends the specified item.
		/// </summary>
		[Category("Methods"), 
		Description("Sends the specified item.")]
		public override void Send()
		{
			// Any cached COM message is dropped first, so the reads below come from a freshly
			// fetched instance.
			if (oeMsg != null)
			{
				Marshal.ReleaseComObject(oeMsg);
				oeMsg = null;
			}
			if (OEMessage != null)
			{
				// The draft check and both IDs are taken before sending, and the reference is
				// released again so that no COM message is held during SendMessage.
				bool draft = (Parent.Type == DefaultFolders.FolderDrafts);
				int folderId = OEMessage.GetFolderID();
				int oeMsgId = OEMessage.GetID();
				if (oeMsg != null)
				{
					Marshal.ReleaseComObject(oeMsg);
					oeMsg = null;
				}
				application.AddinModule.oeAPI.SendMessage(folderId, oeMsgId);
				if (draft)
				{
					// For a draft, the message is refetched by entryID after sending, deleted, and
					// the item disposed, which also removes it from its owner collection.
					OEMessage.Delete(Globals.True);
					this.Dispose();
				}
			}
		}
		#endregion

		#region Internal methods
		/// <summary>
		/// Only the ID is copied. Every other value is read lazily through OEMessage.
		/// </summary>
		internal void GetProps(IOEMessage oeMessage)
		{
			// entryID
			entryID = oeMessage.GetID();
		}

		/// <summary>
		/// Splits a header value on ';' only and adds one recipient per non-blank entry. An entry
		/// without '&lt;' becomes both name and address. Otherwise the address is the trimmed text
		/// between the last '&lt;' and the last '&gt;', and an entry starting with '&lt;' uses that
		/// address as its name. For example, "\"Box\" &lt;addr&gt;" has '&lt;' at 6 and '&gt;' at
		/// 11, so the address is Substring(7, 4) = "addr".
		/// </summary>
		private void MakeRecipients(string str, RecipientTypes type)
		{
			string[] splitted;
			splitted = str.Split(';');
			for(int i = 0; i < splitted.Length; i++)
			{
				if (splitted[i].Trim().Length == 0)
				{
					continue;
				}
				if (splitted[i].LastIndexOf('<') < 0)
				{
					recipients.InternalAdd(splitted[i].Trim(), splitted[i].Trim(), type);
					continue;
				}
				string address;
				address = splitted[i].Substring(
					splitted[i].LastIndexOf('<')+1, 
					splitted[i].LastIndexOf('>') - 1 - splitted[i].LastIndexOf('<')).Trim();
				string name;
				if (splitted[i].LastIndexOf('<') == 0)
				{
					name = address;
				}
				else
				{
					// The name is the text up to one character before '<', trimmed and stripped of
					// surrounding double quotes. For "\"Box\" <addr>", Substring(0, 5) gives
					// "\"Box\"", which becomes Box.
					name = splitted[i].Substring(0, splitted[i].LastIndexOf('<') - 1).Trim();
					if (name.StartsWith("\"") && name.EndsWith("\""))
					{
						name = name.Substring(1, name.Length - 2);
					}
				}
				recipients.InternalAdd(name, address, type);
			}
		}
		#endregion
	}
}
