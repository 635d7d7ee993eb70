using System;
using System.Windows.Forms;

namespace ObroVik.OE
{
	/// <summary>
	/// Represents an individual Outlook Express item in a Outlook Express Window.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ADXOEItem : IDisposable
	{
		private bool disposed = false;
		internal IOEMsgWnd oeWindow = null;
		private ADXOEApplication application = null;

		internal ADXOEItem()
		{
		}

		internal ADXOEItem(ADXOEApplication application)
		{
			this.application = application;
		}

		internal ADXOEItem(ADXOEApplication application, InspectorType inspectorType, int dummy)
		{
			this.application = application;
			// The inspector type decides whether Send acts; the other constructors leave it at its
			// default value.
			this.inspectorType = inspectorType;
		}

		private InspectorType inspectorType;

		/// <summary>
		/// To dispose of the unmanaged resources that this component is using.
		/// </summary>
		public void Dispose()
		{
			// Only marks the item disposed; the window interface and application reference are
			// left as they are.
			if (!disposed)
			{
				disposed = true;
			}
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Gets the Outlook application for this item.
		/// </summary>
		public ADXOEApplication Application
		{
			get
			{
				return application;
			}
		}

		/// <summary>
		/// Indicates the display names for all recipients to whom the Outlook Express item is addressed.
		/// </summary>
		public virtual string To
		{
			get
			{
				// With no window attached, every plain getter returns an empty string, or zero for
				// BodyLength, and every plain setter is ignored.
				if (oeWindow != null)
				{
					return oeWindow.GetTo();
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				if (oeWindow != null)
				{
					oeWindow.SetTo(value);
				}
			}
		}
		/// <summary>
		/// Indicates the display names for all Outlook Express item recipients copied on the item.
		/// </summary>
		public virtual string CC
		{
			get
			{
				if (oeWindow != null)
				{
					return oeWindow.GetCc();
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				if (oeWindow != null)
				{
					oeWindow.SetCc(value);
				}
			}
		}
		/// <summary>
		/// Specifies the subject of the Outlook Express item.
		/// </summary>
		public virtual string Subject
		{
			get
			{
				if (oeWindow != null)
				{
					return oeWindow.GetSubject();
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				if (oeWindow != null)
				{
					oeWindow.SetSubject(value);
				}
			}
		}
		/// <summary>
		/// Specifies the body text of the Outlook Express item.
		/// </summary>
		public virtual string Body
		{
			get
			{
				if (oeWindow != null)
				{
					return oeWindow.GetBody();
				}
				else
				{
					return String.Empty;
				}
			}
			set
			{
				if (oeWindow != null)
				{
					// The value is passed by reference to the window interface.
					oeWindow.SetBody(ref value);
				}					
			}
		}
		
		/// <summary>
		/// Indicates the length of the item body.
		/// </summary>
		public virtual int BodyLength
		{
			get
			{
				if (oeWindow != null)
				{
					return oeWindow.GetBodyLength();
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Specifies the body text of the Outlook Express item in HTML format.
		/// </summary>
		public virtual string HTMLBody
		{
			get
			{
				if (oeWindow != null)
				{
					// Unlike the plain-text members, HTMLBody throws rather than returning an
					// empty string when the window, document or body element cannot be reached.
					HTMLDocumentInterop.IHTMLDocument2 document = oeWindow.GetIHTMLDocument2() as HTMLDocumentInterop.IHTMLDocument2;
					if (document != null)
					{
						HTMLDocumentInterop.IHTMLElement body = document.GetBody();
						if (body != null)
						{
							// Outer HTML includes the body element's own tag, not just its
							// contents.
							return body.GetOuterHTML();
						}
						else
						{
							throw new Exception("The HTMLBody property cannot be got. Body is not accessible.");
						}
					}
					else
					{
						throw new Exception("The HTMLBody property cannot be got. IHTMLDocument2 is not accessible.");
					}
				}
				else
				{
					throw new Exception("The HTMLBody property cannot be got. IOEMsgWnd is not accessible.");
				}
			}
			set
			{
				// The setter throws when there is no window, whereas the To, CC, Subject and Body
				// setters silently ignore the value.
				if (oeWindow != null)
				{
					oeWindow.SetBodyHTML(ref value);
				}
				else
				{
					throw new Exception("The HTMLBody property cannot be set. IOEMsgWnd is not accessible.");
				}					
			}
		}
		/// <summary>
		/// Sends the Outlook Express item.
		/// </summary>
		public virtual void Send()
		{
			// Sending happens only for items opened as a new message being composed; for any other
			// inspector type this call does nothing and reports nothing.
			if (inspectorType == InspectorType.MailCompose)
			{
				oeWindow.SendMail();
			}
		}
	}
}
