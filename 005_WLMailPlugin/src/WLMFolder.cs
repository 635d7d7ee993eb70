/*
 * Models a folder tree in which each node keeps an id, a name, inbox and send flags, and a queue
 * of child nodes filled by AddSubFolder. Lookups by id search this node and all its descendants
 * depth-first, while lookups by name check only direct children and ignore case.
 */
using System;
using System.Collections;

namespace WLMailPlugin
{
	internal class WLMFolder
	{
		private int				nFolderID;
		private bool			bInbox;
		private bool			bSend;
		private string			strFolderName;
		private Queue			SubFolders;		
		

		public WLMFolder()
		{
			SubFolders = new Queue();
		}

		public void AddSubFolder(WLMFolder f)
		{
			SubFolders.Enqueue(f);
		}

		public bool Inbox(int nfID)
		{
			WLMFolder	f = null;
			// Returns false both when no folder in the tree has the id and when the one found is
			// not an inbox.
			return FindFolder(nfID, ref f) ? f.IsInbox : false;
		}

		public bool Send(int nfID)
		{
			WLMFolder	f = null;
			return FindFolder(nfID, ref f) ? f.IsSend : false;
		}

		/// <summary>
		/// Pre-order search; fRet is set only on a match, so on a miss it keeps the caller's value,
		/// and with duplicate ids the first one reached wins.
		/// </summary>
		public bool FindFolder(int nfID, ref WLMFolder fRet)
		{
			bool bRet = false;

			if(nFolderID == nfID)
			{
				fRet = this;
				bRet = true;
			}
			else
			{
				foreach(WLMFolder f in SubFolders)
				{
					// if this is the subfolder, stop iteration
					if(f.FindFolder(nfID, ref fRet))
					{
						bRet = true;
						break;
					}
				}
			}

			return bRet;
		}

		public bool FindSubFolder(string strName, ref WLMFolder fRet)
		{
			bool bRet = false;

			foreach(WLMFolder f in SubFolders)
			{
				if(String.Compare(f.FolderName, strName, true)==0)
				{
					fRet = f;
					bRet = true;
					break;
				}
			}

			return bRet;
		}

		public bool FindFolder(int nfID)
		{
			if(nfID == nFolderID)
				return true;

			foreach(WLMFolder f in SubFolders)
			{
				if(f.FindFolder(nfID))
					return true;
			}		

			return false;
		}

		/// <summary>
		/// Returns 0 when no direct child has the name; the first match in enqueue order wins.
		/// </summary>
		public int GetSubFolderID(string strName)
		{
			int nFind = 0;

			foreach(WLMFolder f in SubFolders)
			{
				if(String.Compare(f.FolderName, strName, true)==0)
				{
					nFind = f.FolderID;
					break;
				}
			}

			return nFind;
		}

		public int FolderID
		{
			get	{return nFolderID;}
			set	{nFolderID = value;}
		}

		public string FolderName
		{
			get	{return strFolderName;}
			set	{strFolderName = value;}
		}

		public bool IsInbox
		{
			get	{return bInbox;}
			set	{bInbox = value;}
		}

		public bool IsSend
		{
			get	{return bSend;}
			set	{bSend = value;}
		}
	}
}
