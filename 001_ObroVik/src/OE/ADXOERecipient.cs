/*
 * Represents one recipient of a mail item and keeps the matching address header of the underlying
 * message in step with the recipient list. Each recipient holds a name, address and type, and
 * reaches its mail item and application through the owning ADXOERecipients collection. The
 * four-argument constructor rewrites the From, To, CC or BCC header from all recipients of that
 * type plus the new one. Delete rewrites the header without this recipient, or removes it when
 * none remain, and Dispose then takes the recipient out of the collection.
 */
using System;

namespace ObroVik.OE
{
    /// <summary>
    /// A mail item recipient.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class ADXOERecipient : IDisposable
    {
        /// <summary>
        /// Set before any cleanup, so a second Dispose call (from Delete, the finalizer or the
        /// collection) does nothing beyond suppressing finalization.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// The <see cref="ADXOERecipients"/> collection to which the object belongs.
        /// </summary>
        private ADXOERecipients owner;

        /// <summary>
        /// Selects which header this recipient contributes to, and is the filter used when a header
        /// is rebuilt.
        /// </summary>
        private RecipientTypes type;

        /// <summary>
        /// Name and address start empty because the header builder tests both against string.Empty
        /// to decide which parts to emit.
        /// </summary>
        private string address = string.Empty;

        private string name = string.Empty;

        #region Constructors
        /// <summary>
        /// Leaves name, address and type at their defaults and writes nothing to the message;
        /// InternalAdd pairs it with SetProps.
        /// </summary>
        internal ADXOERecipient(ADXOERecipients owner)
        {
            this.owner = owner;
        }
        #endregion
        #region Destructor
        ~ADXOERecipient()
        {
            Dispose();
        }
        #endregion
        #region IDisposable, https://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx

        /// <summary>
        /// Release all resources used by this object.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                // Index is read before owner is cleared, because it asks the owner for the
                // position. It is one-based, matching RemoveAt, which subtracts one. When the
                // collection disposes its members it walks from Count down to 1, so each removal
                // leaves the lower indices unchanged.
                owner.RemoveAt(this.Index);
                owner = null;
            }
            GC.SuppressFinalize(this);
        }
        #endregion
        /// <summary>
        /// Returns an <see cref="ADXOEApplication"/> object representing the parent
        /// <see cref="ADXOEApplication"/> object for the specified object.
        /// </summary>
        public ADXOEApplication Application
        {
            get
            {
                return this.owner.Application;
            }
        }

        /// <summary>
        /// The <see cref="ADXOEMailItem"/> object to which the object belongs.
        /// </summary>
        public ADXOEMailItem Parent
        {
            get
            {
                return this.owner.Parent;
            }
        }
        /// <summary>
        /// The <see cref="ADXOERecipients"/> collection to which the object belongs.
        /// </summary>
        public ADXOERecipients OwnerCollection
        {
            get
            {
                return this.owner;
            }
        }

        /// <summary>
        /// Returns the index of an object in a collection.
        /// </summary>
        public int Index
        {
            get
            {
                // An item not in the collection yields 0, since IndexOf's -1 gets one added.
                return this.owner.IndexOf(this);
            }
        }

        /// <summary>
        /// Returns a string that contains the e-mail address of the recipient.
        /// Read-only.
        /// </summary>
        public string Address
        {
            get { return this.address; }
        }

        /// <summary>
        /// Returns the display name of the recipient.
        /// Read-only.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Returns the type of recipient the Recipient object represents.
        /// </summary>
        public RecipientTypes Type
        {
            get { return this.type; }
        }

        /// <summary>
        /// Deletes the object.
        /// </summary>
        public void Delete()
        {
            // Without an underlying message, only the in-memory list changes.
            if (this.Parent.OEMessage != null)
            {
                // Rebuilds the header for this recipient's type from every other recipient of that
                // type. For example, with To entries Ann <a@x> and Bob <b@y>, deleting Bob gives
                // "Ann" <a@x>.
                string newStr = this.GetCurrentRecipients(this.type, this);
                // The address headers are properties of the root body, so its handle is fetched
                // once for whichever header is rewritten.
                int bodyHandle = this.Parent.OEMessage.GetBodyHandle(0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
                switch (this.type)
                {
                    case RecipientTypes.rtFrom:
                        // An empty result means no recipient of this type remains, so the header
                        // is removed rather than set to an empty value.
                        if (newStr != String.Empty)
                            this.Parent.OEMessage.SetBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_FROM, newStr);
                        else
                            this.Parent.OEMessage.DeleteBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_FROM);
                        break;
                    case RecipientTypes.rtTo:
                        if (newStr != String.Empty)
                            this.Parent.OEMessage.SetBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_TO, newStr);
                        else
                            this.Parent.OEMessage.DeleteBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_TO);
                        break;
                    case RecipientTypes.rtCC:
                        if (newStr != String.Empty)
                            this.Parent.OEMessage.SetBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_CC, newStr);
                        else
                            this.Parent.OEMessage.DeleteBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_CC);
                        break;
                    case RecipientTypes.rtBCC:
                        if (newStr != String.Empty)
                            this.Parent.OEMessage.SetBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_BCC, newStr);
                        else
                            this.Parent.OEMessage.DeleteBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_BCC);
                        break;
                }
            }
            // Runs after the header update because Dispose clears owner, and Parent is reached
            // through it; Dispose also removes the recipient from the collection.
            this.Dispose();
        }

        /// <summary>
        /// ADXOERecipients.Add runs this before putting the object into the list, so the header
        /// builder reads only the existing recipients and appends the new one from its arguments.
        /// </summary>
        internal ADXOERecipient(ADXOERecipients owner, string name, string address, RecipientTypes type) : this(owner)
        {
            this.name = name;
            this.address = address;
            this.type = type;

            if (this.Parent.OEMessage != null)
            {
                string newStr = this.GetCurrentRecipients(type, name, address);
                int bodyHandle = this.Parent.OEMessage.GetBodyHandle(0, tagOEAPIBODYLOCATION.OE_IBL_ROOT);
                switch (type)
                {
                    case RecipientTypes.rtFrom:
                        this.Parent.OEMessage.SetBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_FROM, newStr);
                        break;
                    case RecipientTypes.rtTo:
                        this.Parent.OEMessage.SetBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_TO, newStr);
                        break;
                    case RecipientTypes.rtCC:
                        this.Parent.OEMessage.SetBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_CC, newStr);
                        break;
                    case RecipientTypes.rtBCC:
                        this.Parent.OEMessage.SetBodyProp(bodyHandle, tagOEAPIMIMEPROPID.OE_PID_HDR_BCC, newStr);
                        break;
                }
            }
        }

        /// <summary>
        /// Changes only the fields and leaves the message headers as they are; InternalAdd uses it
        /// to fill the list without rewriting headers.
        /// </summary>
        internal void SetProps(string name, string address, RecipientTypes type)
        {
            this.name = name;
            this.address = address;
            this.type = type;
        }

        /// <summary>
        /// Builds the header value for one type. Each recipient becomes "name" &lt;address&gt;; the
        /// quoted name is dropped when it is empty or equal to the address, and the bracketed part
        /// is dropped when the address is empty. Entries are joined with ';', and the given name
        /// and address come last. For example, an existing To entry Ann/a@x plus b@y/b@y gives
        /// "Ann" &lt;a@x&gt;;&lt;b@y&gt;.
        /// </summary>
        private string GetCurrentRecipients(RecipientTypes type, string name, string address)
        {
            string result = string.Empty;
            string str = string.Empty;
            foreach (ADXOERecipient recipient in this.owner)
            {
                if (recipient.type != type)
                    continue;
                str = string.Empty;
                if (recipient.name != string.Empty)
                {
                    // A name identical to the address would only repeat it, so just <address> is
                    // written.
                    if (recipient.name != recipient.address)
                        str = str + "\"" + recipient.name + "\"";
                }
                if (recipient.address != string.Empty)
                {
                    if (str != string.Empty)
                        str += " ";
                    str = str + "<" + recipient.address + ">";
                }
                // An entry that formats to nothing, with both name and address empty, adds no
                // separator.
                if (result == string.Empty)
                    result = str;
                else if (str != string.Empty)
                    result = result + ';' + str;
            }
            // The new recipient is formatted the same way and appended after the existing ones.
            str = string.Empty;
            if (name != string.Empty)
            {
                if (name != address)
                    str = str + "\"" + name + "\"";
            }
            if (address != string.Empty)
            {
                if (str != string.Empty)
                    str += " ";
                str = str + "<" + address + ">";
            }
            if (result == string.Empty)
                result = str;
            else if (str != string.Empty)
                result = result + ';' + str;
            return result;
        }
        /// <summary>
        /// Uses the same formatting as the overload above, but skips the excluded recipient
        /// (compared by reference) and appends nothing. Delete uses it to get the header as it will
        /// be once this recipient is gone.
        /// </summary>
        private string GetCurrentRecipients(RecipientTypes type, ADXOERecipient exclude)
        {
            string result = string.Empty;
            string str = string.Empty;
            foreach (ADXOERecipient recipient in this.owner)
            {
                if (recipient.type != type || recipient == exclude)
                    continue;
                str = string.Empty;
                if (recipient.name != string.Empty)
                {
                    if (recipient.name != recipient.address)
                        str = str + "\"" + recipient.name + "\"";
                }
                if (recipient.address != string.Empty)
                {
                    if (str != string.Empty)
                        str += " ";
                    str = str + "<" + recipient.address + ">";
                }
                if (result == string.Empty)
                    result = str;
                else if (str != string.Empty)
                    result = result + ';' + str;
            }
            // Empty when no other recipient of this type is left.
            return result;
        }
    }
}
