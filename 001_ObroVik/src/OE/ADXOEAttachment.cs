using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// Used to expose an attachment object
	/// </summary>
	[ComVisible(false)]
	public class ADXOEAttachment : IDisposable
	{
		#region OUTLOOK

		#region Infrastructure
		private bool disposed;
        private ADXOEAttachments owner;
		internal ADXOEAttachment(ADXOEAttachments owner)
		{
			this.owner = owner;
            this.fileName = String.Empty;
		}

		~ADXOEAttachment()
		{
			Dispose();
		}
		
		public void Dispose()
		{
            if (!disposed)
            {
                // Setting the flag first makes any later call, including the one from the
                // finalizer, do nothing.
                disposed = true;
                if (this.owner != null)
                {
                    // Index looks this object up through owner, so removal has to happen before
                    // owner is cleared.
                    this.owner.RemoveAt(this.Index);
                    this.owner = null;
                }
                this.fileName = String.Empty;
            }
			GC.SuppressFinalize(this);
		}
		#endregion

        /// <summary>
        /// Retrieves the application object
        /// </summary>
        /// <value>The application object</value>
        public ADXOEApplication Application
        {
            get { return this.owner.Application; }
        }

        /// <summary>
        /// Retrieves the parent item
        /// </summary>
        /// <value>The parent item</value>
        public ADXOEMailItem Parent
        {
            get { return this.owner.Parent; }
        }

        /// <summary>
		/// Retrieves the ADXOEAttachments object that owns the item
		/// </summary>
		/// <value>The ADXOEAttachments object that owns the item</value>
        public ADXOEAttachments OwnerCollection
		{
            get { return this.owner; }
		}

        private string fileName = String.Empty;
        /// <summary>
        /// Returns the filename of the file
        /// </summary>
        /// <value>The filename of the file</value>
        public string FileName
        {
            get { return this.fileName; }
        }

        /// <summary>
        ///  Returns the index position of the attachment in the ADXOEAttachments collection.
        /// </summary>
        /// <value>Returns the index position of the attachment in the ADXOEAttachments collection</value>
        public int Index
        {
            // After Dispose owner is null, so this and the other owner-based members throw
            // NullReferenceException.
            get { return this.owner.IndexOf(this); }
        }

        /// <summary>
        /// Saves an attachment to a file on the Windows file system. 
        /// </summary>
        /// <param name="path">The path of the file on the Windows file system</param>
        public void SaveAsFile(string path)
        {
            if (this.Parent.OEMessage != null)
            {
                int hBody = this.Parent.OEMessage.GetFirstAttachment();
                string tmpFile = String.Empty;
                // The first attachment whose file name equals fileName wins. Duplicate names can
                // never reach a later one.
                while (hBody != 0)
                {
                    tmpFile = this.Parent.OEMessage.GetFilename(hBody);
                    if (tmpFile == this.fileName)
                        break;
                    hBody = this.Parent.OEMessage.GetNextAttachment();
                }
                // If no name matches, or OEMessage is null, the method returns without saving and
                // without an error.
                if (hBody != 0)
                    if (this.Parent.OEMessage.SaveBodyToFile(hBody, path + "", Globals.False) == Globals.False)
                        throw new Exception("The attachment cannot be saved to " + path + "file!");
            }
        }

        /// <summary>
        /// Deletes an attachment
        /// </summary>
        public void Delete()
        {
            if (this.Parent.OEMessage != null)
            {
                // Under Windows Mail, a selected parent is deselected before its body changes, and
                // selectNeeded marks it to be selected again.
                if (this.Application.AddinModule.HostType == ADXOEHostApp.WindowsMail &&
                    this.Application.ActiveExplorer.Selection.Contains(this.Parent))
                {
                    this.Application.AddinModule.oeAPI.SetSelectedMessageID(-1);
                    this.Parent.selectNeeded = true;
                }

                int hBody = this.Parent.OEMessage.GetFirstAttachment();
                string tmpFile = String.Empty;
                while (hBody != 0)
                {
                    tmpFile = this.Parent.OEMessage.GetFilename(hBody);
                    if (tmpFile == this.fileName)
                        break;
                    hBody = this.Parent.OEMessage.GetNextAttachment();
                }
                // Only a part that the message reports as a body attachment is deleted.
                if (hBody != 0)
                    if (this.Parent.OEMessage.IsBodyAttachment(hBody) == Globals.True)
                    {
                        this.Parent.OEMessage.DeleteBody(hBody, tagOEAPIBODYDELFLAGS.OE_DELETE_NOFLAGS);
                        this.Parent.cloneNeeded = true;
                    }
            }
            // Runs on every path, even when nothing was deleted, and detaches this object from its
            // collection.
            this.Dispose();
        }

        internal ADXOEAttachment(ADXOEAttachments owner, string fileName)
            : this(owner)
        {
            if (this.Parent.OEMessage != null)
            {
                if (this.Application.AddinModule.HostType == ADXOEHostApp.WindowsMail &&
                    this.Application.ActiveExplorer.Selection.Contains(this.Parent))
                {
                    this.Application.AddinModule.oeAPI.SetSelectedMessageID(-1);
                    this.Parent.selectNeeded = true;
                    this.Parent.cloneNeeded = true;
                }
                // The full path is attached, but only the bare name is kept below.
                this.Parent.OEMessage.AttachFile(fileName);
            }
            // For example "C:\docs\a.txt" becomes "a.txt", the form that GetFilename results are
            // compared against.
            this.fileName = Path.GetFileName(fileName);
        }
        /// <summary>
        /// Unlike the constructor, this stores the name as given, with no path stripping.
        /// </summary>
        internal void SetProps(string fileName)
        {
            this.fileName = fileName;
        }

		#endregion

    }
}
