/*
 * Captures a snapshot of an explorer window when it is constructed: the host and window handles,
 * the explorer's current folder, that folder's path and entry ID, and whether the folder matches
 * the item selected in the host's SysTreeView32 folder tree. The constructor finds the tree window
 * under the host handle and reads the selected item's path in two forms. It compares both forms
 * with the folder path, and a match sets the folder type to Mail and makes FolderEntryID return
 * the real ID. Later changes in the window are not reflected, and Dispose releases the folder
 * object held here.
 */
using System;
using ObroVik.Extensions;
using Microsoft.Win32;
namespace ObroVik.OE
{
    internal class ADXXOeExplorerContext : IDisposable
    {
        private ADXOEExplorer _explorer = null;
        private ADXOEFolder _currentFolder = null;
        /// <summary>
        /// Stays OlUnknown only until the constructor assigns the caller's value.
        /// </summary>
        private ObdelixItemType _itemType = ObdelixItemType.OlUnknown;
        /// <summary>
        /// Stays 0 when the explorer has no current folder; the public getter also hides it unless
        /// the folder matched the tree selection.
        /// </summary>
        private int _folderEntryID = 0;

        private IntPtr _hostHandle = IntPtr.Zero;
        private IntPtr _windowHandle = IntPtr.Zero;
        /// <summary>
        /// Zero when no SysTreeView32 child is found, in which case both selected-item paths stay
        /// empty and cannot match any non-empty folder path.
        /// </summary>
        private IntPtr _folderListHandle = IntPtr.Zero;

        private string _fullFolderName = string.Empty;
        /// <summary>
        /// Remains Unknown unless the folder path matched the tree's selected item, in which case
        /// the constructor sets it to Mail.
        /// </summary>
        private ADXOEExplorerItemTypes _currentFolderType = ADXOEExplorerItemTypes.Unknown;
        private bool _currentFolderEqualFolderListSelectedItem = false;

        /// <summary>
        /// Builds a path by recursing up through Parent and joining names with a backslash, so a
        /// folder "Inbox" whose parent is "Local Folders" with no parent above gives "Local
        /// Folders\Inbox"; a null folder gives an empty string.
        /// </summary>
        private static string GetFullFolderName(ADXOEFolder folder)
        {
            if (folder == null)
                return string.Empty;
            if (folder.Parent != null)
                return GetFullFolderName(folder.Parent) + "\\" + folder.Name;
            else
                return folder.Name;
        }


        public ADXXOeExplorerContext(ADXOEFormsManager formsManager, ADXOEExplorer explorer, ObdelixItemType itemType,
            IntPtr hostHandle, IntPtr windowHandle)
        {
            // Debug.Assert runs only in debug builds, so release builds skip this check of the
            // constant.
            System.Diagnostics.Debug.Assert(SysTreeView32.MAX_ITEM_LEN - 1 == 259);
            
            this._itemType = itemType;
            this._hostHandle = hostHandle;
            this._windowHandle = windowHandle;

            string folderListSelectedItem = string.Empty;
            string folderListSelectedItemChangeLocalFoldersRoot = string.Empty;
            this._folderListHandle = Utils.FindExactChildWindow(this._hostHandle, "", "SysTreeView32", true);
            Log.AddMessage(string.Format("FolderListHandle = {0:x}", this._folderListHandle));
            if (this._folderListHandle != IntPtr.Zero)
            {
                folderListSelectedItem = SysTreeView32.GetPathOfSelectedItem( formsManager.AddinModule.HostType, this._folderListHandle, false);
                Log.AddMessage(string.Format("_folderListSelectedItem = {0}", folderListSelectedItem));

                // Reads the same selection again with the flag set to true; the match test below
                // accepts either of the two strings.
                folderListSelectedItemChangeLocalFoldersRoot = SysTreeView32.GetPathOfSelectedItem( formsManager.AddinModule.HostType, this._folderListHandle, true);
                Log.AddMessage(string.Format("_folderListSelectedItemChangeLocalFoldersRoot = {0}", folderListSelectedItemChangeLocalFoldersRoot));
            }
            else
            {
                Log.AddMessage("ADXXOeExplorerContext: _folderListHandle = 0");
            }

            Log.AddMessage("ADXXOeExplorerContext");
            if (explorer != null)
            {
                this._explorer = explorer;
                // CurrentFolder is read once here, and this object keeps the returned folder until
                // Dispose releases it.
                this._currentFolder = explorer.CurrentFolder;
                if (this._currentFolder != null)
                {
                    this._fullFolderName = this._currentFolder.FolderPath;
                    this._folderEntryID = this._currentFolder.EntryID;
                    // True when either form of the selected tree path equals the folder path under
                    // Globals.CompareOBDELIXStrings.
                    this._currentFolderEqualFolderListSelectedItem = this._currentFolder != null &&
                        (Globals.CompareOBDELIXStrings(folderListSelectedItem, this._fullFolderName) ||
                                Globals.CompareOBDELIXStrings(folderListSelectedItemChangeLocalFoldersRoot, this._fullFolderName));

                    if (this._currentFolderEqualFolderListSelectedItem)
                        this._currentFolderType = ADXOEExplorerItemTypes.Mail;

                    Log.AddMessage("_fullFolderName = " + this._fullFolderName);
                    Log.AddMessage("_folderEntryID = " + this._folderEntryID);
                    Log.AddMessage("_currentFolderEqualFolderListSelectedItem = " + this._currentFolderEqualFolderListSelectedItem);
                }
                else
                    Log.AddMessage("ADXXOeExplorerContext: _currentFolder = null");
            }
            else
                Log.AddWarning("explorer == null");

        }

        public int FolderEntryID
        {
            // Returns 0 rather than the stored ID whenever the current folder did not match the
            // tree selection.
            get { return this.CurrentFolderEqualFolderListSelectedItem ? this._folderEntryID : 0; }
        }

        public string FullFolderName
        {
            get { return this._fullFolderName; }
        }

        public ObdelixItemType ItemType
        {
            get { return this._itemType; }
        }

        public IntPtr HostHandle
        {
            get { return this._hostHandle; }
        }
        public IntPtr WindowHandle
        {
            get { return this._windowHandle; }
        }

        public ADXOEExplorer Explorer
        {
            get { return this._explorer; }
        }

        public ADXOEFolder CurrentFolder
        {
            get { return this._currentFolder; }
        }
        public ADXOEExplorerItemTypes CurrentFolderType
        {
            get { return this._currentFolderType; }
        }
        public bool CurrentFolderEqualFolderListSelectedItem
        {
            get { return this._currentFolderEqualFolderListSelectedItem; }
        }

        /// <summary>
        /// Releases only the folder, not the explorer; setting the field to null makes a second
        /// Dispose call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (this._currentFolder != null)
            {
                this._currentFolder.ReleaseOEObject();
                this._currentFolder = null;
            }
        }
    }
}
