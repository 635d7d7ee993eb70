/*
 * Keeps a mail item's attachments in a read-only collection indexed from 1, with IndexOf returning
 * matching one-based positions. Remove hands off to the attachment's own Delete instead of editing
 * the list here.
 */
using System;

namespace ObroVik.OE
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ADXOEAttachments : System.Collections.ReadOnlyCollectionBase, IDisposable
    {
        public void Dispose()
        {
            // The flag is set before the loop, so repeated Dispose calls skip disposal.
            if (!this.disposed)
            {
                this.disposed = true;
                // Counts down from Count to 1 through the one-based indexer, disposing each
                // attachment last to first.
                for (int i = this.Count; i >= 1; i--)
                {
                    this[i].Dispose();
                }
                this.application = null;
                this.parent = null;
            }
            GC.SuppressFinalize(this);
        }

        internal ADXOEAttachments(ADXOEApplication application, ADXOEMailItem parent)
        {
            this.application = application;
            this.parent = parent;
        }

        public ADXOEApplication Application
        {
            get { return this.application; }
        }

        public ADXOEMailItem Parent
        {
            get { return this.parent; }
        }

        public ADXOEAttachment Add(string fileName)
        {
            ADXOEAttachment result = new ADXOEAttachment(this, fileName);
            this.InnerList.Add(result);
            return result;
        }

        public void Remove(ADXOEAttachment item)
        {
            item.Delete();
        }

        public ADXOEAttachment this[int index]
        {
            get
            {
                // With three items, index 1 reads InnerList[0] and index 3 reads InnerList[2]; 0
                // or 4 throws.
                return (ADXOEAttachment)this.InnerList[index - 1];
            }
        }

        internal ADXOEAttachment InternalAdd(string fileName)
        {
            ADXOEAttachment result = new ADXOEAttachment(this);
            result.SetProps(fileName);
            this.InnerList.Add(result);
            return result;
        }

        internal void RemoveAt(int index)
        {
            this.InnerList.RemoveAt(index - 1);
        }

        internal int IndexOf(ADXOEAttachment item)
        {
            // An item not in the list yields -1 + 1 = 0, matching no valid index.
            return this.InnerList.IndexOf(item) + 1;
        }

        private bool disposed;

        private ADXOEApplication application;

        private ADXOEMailItem parent;
    }
}
