/*
 * Carries a folder id, a message id and a sent flag as plain read-write properties; each field
 * starts at its default until assigned.
 */
namespace WLMailPlugin
{
	internal class Element
	{
		private int		nFolderID;
		private int		nMsgID;
		private bool	bSent;

		public int FolderID 
		{
			get	{return nFolderID;}
			set	{nFolderID = value;}	
		}

		public int MsgID	
		{
			get	{return nMsgID;}
			set	{nMsgID = value;}	
		}

		public bool Sent
		{
			get	{return bSent;}
			set	{bSent = value;}	
		}


		public Element()
		{
		}
	}
}
