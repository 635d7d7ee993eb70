using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// The mail items of a folder. Positions are 1-based, as in the other collections.
	/// </summary>
	[ComVisible(false)]
	public class ADXOEItems : System.Collections.ReadOnlyCollectionBase, IDisposable
	{
		private ADXOEApplication application;
		private ADXOEFolder parent;

		internal ADXOEItems(ADXOEApplication application, ADXOEFolder parent)
		{
			this.application = application;
			this.parent = parent;
		}

		/// <summary>
		/// Each item's Dispose takes it out of this list, so the walk goes from the end.
		/// </summary>
		public void Dispose()
		{
			for (int i = Count; i >= 1; i--)
			{
				this[i].Dispose();
			}
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The folder the items are in.
		/// </summary>
		public ADXOEFolder Parent
		{
			get {return parent;}
		}

		public ADXOEMailItem this[int index]
		{
			get {return (ADXOEMailItem)InnerList[index - 1];}
		}

		/// <summary>
		/// Finds an item by its EntryID; null when none has it.
		/// </summary>
		public ADXOEMailItem IndexOf(int entryID)
		{
			foreach (ADXOEMailItem item in InnerList)
			{
				if (item.EntryID == entryID)
					return item;
			}
			return null;
		}

		/// <summary>
		/// The 1-based position of the item; 0 when it is not in the list.
		/// </summary>
		internal int IndexOf(ADXOEMailItem item)
		{
			return InnerList.IndexOf(item) + 1;
		}

		internal void RemoveAt(int index)
		{
			InnerList.RemoveAt(index - 1);
		}

		/// <summary>
		/// Adds an item for the message; the message stays the caller's to release.
		/// </summary>
		internal ADXOEMailItem Add(IOEMessage message)
		{
			ADXOEMailItem item = new ADXOEMailItem(application, this);
			item.GetProps(message);
			InnerList.Add(item);
			return item;
		}

		/// <summary>
		/// Adds an item for each message of the folder, in the folder's order.
		/// </summary>
		internal void Load(IOEFolder folder)
		{
			for (IOEMessage message = folder.GetFirstMessage(); message != null; message = folder.GetNextMessage())
			{
				try {Add(message);}
				finally {Marshal.ReleaseComObject(message);}
			}
		}
	}
}
