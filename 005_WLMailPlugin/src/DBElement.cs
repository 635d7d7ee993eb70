/*
 * Holds a tagDATABASE_TRANSACTION value together with a folder id, an object id and a parent id as
 * plain read-write properties, with no checks or other logic.
 */
using EvtaTor;

namespace WLMailPlugin
{
	internal class DBElement
	{
		private tagDATABASE_TRANSACTION dt;
		private int folderId;
		private int objId;
		private int newParentId;
		public tagDATABASE_TRANSACTION DBTras
		{
			get	{return dt;}
			set	{dt=value;}
		}
		public int FolderID
		{
			get	{return folderId;}
			set	{folderId=value;}
		}
		public int ObjectID
		{
			get	{return objId;}
			set	{objId=value;}
		}
		public int ParentID
		{
			get	{return newParentId;}
			set	{newParentId=value;}
		}
		/// <summary>
		/// The three ids start at zero and the transaction at its default value until a caller
		/// assigns them.
		/// </summary>
		public DBElement()
		{
		}
	}
}
