using System;
using System.Collections;

namespace ObroVik.OE
{
	#region ADXOEFormsCollection
	[System.Runtime.InteropServices.ComVisible(false)]
	[System.ComponentModel.TypeConverterAttribute(typeof(ObroVik.OE.ADXXOEFormsCollectionConverter))]
	[System.ComponentModel.Editor(typeof(ObroVik.OE.ADXXOEFormsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public sealed class ADXOEFormsCollection : System.Collections.CollectionBase
	{
		#region Members
		private bool disposed = false;
		private ObroVik.OE.ADXOEFormsManager owner;
		#endregion Members

		public ADXOEFormsCollection()
		{
			this.owner = null;
		}

		public ADXOEFormsCollection(int capacity)
		{
			this.owner = null;
		}

		public ADXOEFormsCollection(ObroVik.OE.ADXOEFormsManager owner)
		{
			this.owner = owner;
		}

		~ADXOEFormsCollection()
		{
			this.Dispose();
		}

		public void Dispose()
		{
			if (!this.disposed)
			{
				this.disposed = true;
				if (this.Count > 0) this.Clear();
				owner = null;
				GC.SuppressFinalize(this);
			}
		}

		public new void Clear()
		{
			while (List.Count > 0) this[0].Dispose();
			base.Clear();
		}

		public ObroVik.OE.ADXOEFormsManager Owner
		{
			get
			{ return owner; }
		}
		public ADXOEFormsCollectionItem this[int index]
		{
			get { return (ADXOEFormsCollectionItem)List[index]; }
		}
		public ADXOEFormsCollectionItem Add(ADXOEFormsCollectionItem formsItem)
		{
            if (List.Contains(formsItem)) return formsItem;
			return List.Add(formsItem) < 0 ? null : formsItem;
		}
		public void RemoveAt(int index)
		{
			List.RemoveAt(index);
		}
		public int IndexOf(ADXOEFormsCollectionItem formsItem)
		{
			return List.IndexOf(formsItem);
		}
		public bool Contains(object formsItem)
		{
			return this.List.Contains(formsItem);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			if (value is ADXOEFormsCollectionItem)
			{
				(value as ADXOEFormsCollectionItem).SetCollection(this);
			}
		}

		public void Remove(ADXOEFormsCollectionItem formsItem)
		{
			if (List.IndexOf(formsItem) != -1)
			{
				List.Remove(formsItem);
			}
		}
	} // ADXOEFormsCollection
	#endregion ADXOEFormsCollection
}
