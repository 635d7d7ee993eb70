using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// The messages selected in an explorer, as the client last reported them: the selected folder
	/// and the ids selected in it. The application refreshes it when the selection or the folder
	/// changes.
	/// </summary>
	[ComVisible(false)]
	public class ADXOESelection : IDisposable
	{
		private ADXOEApplication application;
		private int folderID;
		private ArrayList messageIDs = new ArrayList();

		internal ADXOESelection(ADXOEExplorer explorer, ADXOEApplication application)
		{
			this.application = application;
		}

		public void Dispose()
		{
			messageIDs.Clear();
			application = null;
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// True when the item is in the selected folder and selected there.
		/// </summary>
		public bool Contains(ADXOEMailItem item)
		{
			return item != null && item.OwnerCollection != null && item.Parent.EntryID == folderID && messageIDs.Contains(item.EntryID);
		}

		/// <summary>
		/// Reads the selection from the client; a negative id ends the selected ids.
		/// </summary>
		internal void Refresh()
		{
			IOEAPIObj oeAPI = application.AddinModule.oeAPI;
			ArrayList ids = new ArrayList();
			for (int id = oeAPI.GetFirstSelectedMessageID(); id >= 0; id = oeAPI.GetNextSelectedMessageID())
			{
				ids.Add(id);
			}
			Refresh(oeAPI.GetSelectedFolderID(), ids);
		}

		internal void Refresh(int folderID, ArrayList messageIDs)
		{
			this.folderID = folderID;
			this.messageIDs = messageIDs;
		}
	}
}
