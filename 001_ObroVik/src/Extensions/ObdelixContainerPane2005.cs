/*
 * Keeps an ordered list of form parameter records for one owner form, matched by window handle,
 * and keeps a pane's menu in step with it. The base constructor stores the owner and then calls
 * the overridable CreateContainerPaneInstance, so subclasses can read the owner when they pick
 * their pane type. Records can also come from unmanaged memory through MoveList and
 * UpdateParam(IntPtr). ExistClientLayout and HideAllForm reach the listed windows by sending them
 * window messages.
 */
namespace ObroVik.Extensions
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;

	internal class ObdelixContainer
	{
		internal OBDELIXForm Owner;
		internal ObdelixContainerPane Pane;
		/// <summary>
		/// SetItemCaption uses the same index for the pane's menu items, so this list and those
		/// items must stay in the same order.
		/// </summary>
		internal ArrayList ListForm;
		
		public ObdelixContainer(OBDELIXForm Owner)
		{
			ListForm = new ArrayList();
			this.Owner = Owner;
			// Must come after Owner is assigned, because the OL override reads
			// Owner.IsClientLayout to choose its pane.
			CreateContainerPaneInstance();
		}
	
		internal virtual void CreateContainerPaneInstance()
		{
			Pane = new ObdelixContainerPane(this);
		}

		#region Common Code
		internal void Dispose()
		{
			ListForm.Clear();

			Owner = null;
			Pane.Dispose();
		}

		internal void AddForm(ObdelixFormParam param)
		{
			ListForm.Add(param);
		}

		internal void SetItemCaption(ObdelixFormParam param, string NewCaption)
		{
			int Index = GetIndex(param);
			
			if (Index >= 0)
			{
				ObdelixFormParam tmpParam = (ObdelixFormParam)ListForm[Index];
				tmpParam.Caption = NewCaption;
				Pane.ListControl.MenuItems[Index].Text = NewCaption;
				// Writes the edited record back. If ObdelixFormParam is a value type, the unboxed
				// local is a copy, and without this line the change would be lost.
				ListForm[Index] = tmpParam;
			}
			
			// Runs even when the form is not listed (index -1), so the task caption still takes
			// the new text, prefixed with a space.
			Pane.TaskCaption = " " + NewCaption;
		}

		internal void DeleteForm(ObdelixFormParam param)
		{
			ObdelixFormParam tmpParam;
			for (int i = 0; i < ListForm.Count; i++)
			{
				tmpParam = (ObdelixFormParam)ListForm[i];
				if (tmpParam.FormHandle == param.FormHandle)
				{
					// Removes only the first record with that handle; an unknown handle leaves the
					// list unchanged.
					ListForm.RemoveAt(i);
					break;
				}
			}
		}

		internal void UpdateParam(ObdelixFormParam param)
		{
			ObdelixFormParam tmpParam;
			for (int i = 0; i < ListForm.Count; i++)
			{
				tmpParam = (ObdelixFormParam)ListForm[i];
				if (tmpParam.FormHandle == param.FormHandle)
				{
					tmpParam.ItemType = param.ItemType;
					tmpParam.Layout = param.Layout;
					ListForm[i] = tmpParam;
					break;
				}
			}
		}

		internal int GetIndex(ObdelixFormParam param)
		{
			ObdelixFormParam tmpParam;
			for (int i = 0; i < ListForm.Count; i++)
			{
				tmpParam = (ObdelixFormParam)ListForm[i];
				if (tmpParam.FormHandle == param.FormHandle)
				{
					return i;
				}
			}
			return -1;
		}

		internal void MoveList(IntPtr arrayPtr, int count)
		{
			// Replaces the whole list with count records read from the unmanaged array, and then
			// the pane rebuilds its items from the new contents.
			ListForm.Clear();
			ObdelixFormParam[] arrParams = ObdelixMarshal.PtrToObdelixFormParamArray(arrayPtr, count);
			
			for (int i = 1; i <= arrParams.Length; i++)
			{
				ListForm.Add(arrParams[i-1]);
			}
			Pane.SetItemsList();
		}

		internal void UpdateParam(IntPtr ptr)
		{
			ObdelixFormParam param = ObdelixMarshal.PtrToObdelixFormParam(ptr);
			ObdelixFormParam[] tmpParamS = ObdelixMarshal.PtrToObdelixFormParamArray(param.List, param.Count);

			for (int i = 0; i < tmpParamS.Length; i++)
			{
				if (tmpParamS[i].FormHandle == param.FormHandle)
				{
					tmpParamS[i].ItemType = param.ItemType;
					tmpParamS[i].Layout = param.Layout;
					// Writes the changed element back in place at the array base plus index times
					// the marshalled size. For example, index 2 with a 24-byte record lands at
					// List + 48.
					ObdelixMarshal.SaveToExistsPtr(tmpParamS[i], new IntPtr(param.List.ToInt64() + (long)i * Marshal.SizeOf(typeof(ObdelixFormParam))));
					break;
				}  
			}
			ObdelixMarshal.SaveToExistsPtr(param, ptr);
		}

		/// <summary>
		/// True if any listed form answers the query with Reply. With an empty list, the owner's own
		/// layout decides instead.
		/// </summary>
		internal bool ExistClientLayout()
		{
			bool ret = false;
			ObdelixFormParam param;
			for (int i = 0; i < ListForm.Count; i++)
			{
				param = (ObdelixFormParam)ListForm[i];				
				// SendMessage waits for each window's answer, and the loop stops at the first form
				// that replies with Reply.
				if ((int)WindowsAPI.SendMessage(param.FormHandle, (int)SubclassMessages.msgExistServiceForm, IntPtr.Zero, IntPtr.Zero) == SubclassMessages.Reply)
				{
					ret = true;
					break;
				}
			}
			
			if (ListForm.Count <= 0 && Owner.IsClientLayout)
			{
				ret = true;
			}
			return ret;
		}

		internal void HideAllForm()
		{
			// Handles are gathered first, leaving out the owner's own window. The owner is hidden
			// separately through HideByManager after the others get the hide command.
			ArrayList hwnds = new ArrayList();

			if (ListForm.Count > 0)
			{
				foreach (ObdelixFormParam param in ListForm)
					if ((IntPtr)Owner.ObdelixHandle != param.FormHandle)
						hwnds.Add(param.FormHandle);
			}

			if (hwnds.Count > 0)
			{
				foreach (IntPtr hwnd in hwnds)
					WindowsAPI.SendMessage(hwnd, (int)SubclassMessages.msgObdelixCommand, (IntPtr)ObdelixCommand.obdelixHideForm, IntPtr.Zero);
			}
			Owner.HideByManager();
			hwnds = null;
		}
		#endregion
	}

	internal class ObdelixContainerOL : ObdelixContainer
	{
		public ObdelixContainerOL(OBDELIXForm Owner) : base(Owner)
		{
		}
		
		/// <summary>
		/// This runs from the base constructor, before this constructor's body. Owner is already
		/// set by then, so IsClientLayout can choose between the service pane and the plain OL
		/// pane.
		/// </summary>
		internal override void CreateContainerPaneInstance()
		{
			if (Owner.IsClientLayout)
			{
				Pane = new ObdelixContainerPaneOLService(this);
			}
			else
			{
				Pane = new ObdelixContainerPaneOL(this);
			}
		}
	}
	
	internal class ObdelixContainerOE:ObdelixContainer
	{
		public ObdelixContainerOE(OBDELIXForm Owner):base(Owner)
		{}
	
		internal override void CreateContainerPaneInstance()
		{
			Pane = new ObdelixContainerPaneOE(this);
		}
	}
	
	internal class ObdelixContainerXL:ObdelixContainer
	{
		public ObdelixContainerXL(OBDELIXForm Owner):base(Owner)
		{}
	
		internal override void CreateContainerPaneInstance()
		{
			Pane = new ObdelixContainerPaneXL(this);
		}
	}

	internal class ObdelixContainerWD:ObdelixContainer
	{
		public ObdelixContainerWD(OBDELIXForm Owner):base(Owner)
		{}
	
		internal override void CreateContainerPaneInstance()
		{
			Pane = new ObdelixContainerPaneWD(this);
		}
	}
}
