using System;

namespace ObroVik.OE
{
    /// <summary>
    /// A set of mail item recipients.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class ADXOERecipients : System.Collections.ReadOnlyCollectionBase, IDisposable
    {
        private bool disposed;
        private ADXOEApplication application;
        private ADXOEMailItem parent;
        #region Constructors
        internal ADXOERecipients(ADXOEApplication application, ADXOEMailItem parent)
        {
            this.application = application;
            this.parent = parent;
        }
        #endregion
        #region Destructor
        ~ADXOERecipients()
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
                // The loop counts down because each recipient's Dispose removes itself from
                // InnerList. Counting up would skip entries and run past the end.
                for (int i = this.Count; i >= 1; i--) this[i].Dispose();
                application = null;
                parent = null;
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
                return application;
            }
        }

        /// <summary>
        /// The <see cref="ADXOEMailItem"/> object to which the object belongs.
        /// </summary>
        public ADXOEMailItem Parent
        {
            get
            {
                return parent;
            }
        }


        /// <summary>
        /// Returns a single Recipient object from a collection.
        /// </summary>
        public ADXOERecipient this[int index]
        {
            get
            {
                // The index is 1-based, so this[1] is InnerList[0].
                return ((ADXOERecipient)(InnerList[index - 1]));
            }
        }

        /// <summary>
        /// Creates a new <see cref="ADXOERecipient"/> object and adds it to the collection.
        /// </summary>
        public ADXOERecipient Add(string name, string address, RecipientTypes type)
        {
            // The constructor writes the header before the recipient is in InnerList. Adding it
            // first would put it into the header twice.
            ADXOERecipient recipient = new ADXOERecipient(this, name, address, type);
            InnerList.Add(recipient);
            return recipient;
        }

        /// <summary>
        /// Deletes the specified recipient and removes it from the collection.
        /// </summary>
        public void Remove(ADXOERecipient item)
        {
            // Delete rewrites the header first, then removes the item from the collection through
            // Dispose.
            item.Delete();
        }

        /// <summary>
        /// This adds to the collection without writing anything to the message header.
        /// </summary>
        internal ADXOERecipient InternalAdd (string name, string address, RecipientTypes type)
        {
            ADXOERecipient recipient = new ADXOERecipient(this);
            recipient.SetProps(name, address, type);
            InnerList.Add(recipient);
            return recipient;
        }

        internal void RemoveAt(int index)
        {
            // The index is 1-based, as returned by IndexOf.
            InnerList.RemoveAt(index - 1);
        }

        internal int IndexOf(ADXOERecipient item)
        {
            // This converts to 1-based, so an item not in the list gives 0.
            return InnerList.IndexOf(item) + 1;
        }


    }
}
