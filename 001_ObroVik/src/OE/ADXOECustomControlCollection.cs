/*
 * Keeps an owner's custom controls, attaching each inserted control to this collection and copying
 * the add-in module from the owner. Clear and RemoveAt go through each control's Dispose rather
 * than removing it from the list directly. Remove first detaches the control's owner, then removes
 * it. Dispose clears the contents once and drops the owner reference.
 */
namespace ObroVik.OE
{
	using System;
	using System.Collections;
	using System.ComponentModel;

	public class ADXOECustomControlCollection: System.Collections.CollectionBase, IDisposable
	{
		private object owner;
		/// <summary>
		/// Guards Dispose so that clearing and dropping the owner run only once, whether it is
		/// called directly or from the finalizer.
		/// </summary>
		private bool disposed = false;

		internal ADXOECustomControlCollection(object owner)
		{
			this.owner = owner;
		}
		~ADXOECustomControlCollection() 
		{
			this.Dispose();
		}

		public void Dispose()
		{
			if (!this.disposed)
			{
				this.disposed = true;
				this.Clear();
				this.owner = null;
			}
			GC.SuppressFinalize(this);
		}
	
		public void Clear()
		{
			while (this.List.Count > 0)
				(this.List[0] as System.ComponentModel.Component).Dispose();
		}
		public void Remove(ADXOECustomControl control)
		{
			if (this.List.IndexOf(control) != -1)
			{
				// Detaches the control before it leaves the list.
				control.SetOwner(null);
				this.List.Remove(control);
			}
		}
		public void RemoveAt(int index)
		{
			// Indexes out of range are ignored rather than throwing.
			if (index >= 0 && index < this.Count)
				(this.List[index] as System.ComponentModel.Component).Dispose();
		}

		internal object Owner
		{
			get { return this.owner; }
		}
		internal int IndexOf(ADXOECustomControl item) 
		{
			return this.List.IndexOf(item);
		}

		protected override void OnInsert(int index, Object value)
		{
			base.OnInsert( index, value );
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			ADXOECustomControl _control = value as ADXOECustomControl;
			if (_control != null)
			{
				_control.SetOwner(this);
				// The add-in module comes from a control or toolbar owner, and any other owner is
				// treated as a menubar.
				if (this.owner is ADXOECustomControl)
					_control.AddinModule = (this.owner as ADXOECustomControl).AddinModule;
				else if (this.owner is ADXOECustomToolbar)
					_control.AddinModule = (this.owner as ADXOECustomToolbar).AddinModule;
				else
					_control.AddinModule = (this.owner as ADXOECustomMenubar).AddinModule;
			}
		}
	}
}
