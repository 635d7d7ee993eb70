/*
 * Tracks the size and state of a form region tied to the owner's layout side, and saves them in
 * the registry. Initialize fills a shared parameter block from the owner's dimensions and lets the
 * owner adjust it by reference, or else restores saved values. Store writes values back under the
 * layout prefix that Initialize recorded, so Initialize is expected to run first.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using Microsoft.Win32;

namespace ObroVik.Extensions
{
	internal class ObdelixFormRegion
	{
		private OBDELIXForm Owner;
		private int fSize = 0;
		private ObdelixRegionState fState;
		
		/// <summary>
		/// Shared by Initialize, Store and the registry helpers; it holds the last size and state
		/// sent to the owner or written out.
		/// </summary>
		private ObdelixRegionParam _obdelixRegionParam = new ObdelixRegionParam();
		/// <summary>
		/// Prefix for registry value names; while it is still empty, RegistrySave writes plain
		/// "_Size" and "_State".
		/// </summary>
		private string _obdelixLayoutKey = String.Empty;

		public ObdelixFormRegion(OBDELIXForm AOwner)
		{
			Owner = AOwner;
			fSize = 0;
			fState = ObdelixRegionState.ssUnknown;
		}
	
		public int Size
		{
			get { return fSize; }
			set
			{
				if (value != fSize)
				{
					fSize = value;
				}
			}
		}

		public ObdelixRegionState State
		{
			get { return fState; }
			set
			{
				if (value != fState)
				{
					fState = value;
				}
			}
		}

		public void Initialize()
		{
			// Only the parameter block gets this default; fState is overwritten from the block
			// further down.
			if (fState == ObdelixRegionState.ssUnknown)
				_obdelixRegionParam.State = ObdelixRegionState.ssNormal;

			switch (Owner.ObdelixLayout)
			{
				case OBDELIXWindowLayout.Left:
				case OBDELIXWindowLayout.Right:
					_obdelixRegionParam.Size = Owner.Width;
					break;
				case OBDELIXWindowLayout.Top:
				case OBDELIXWindowLayout.Bottom:
					_obdelixRegionParam.Size = Owner.Height;
					break;			
			}

			// see what the add-in tell us inits region size
			_obdelixLayoutKey = this.Owner.ObdelixLayoutKey();
			// Passed by reference, so the owner may change Size and State before they are copied
			// into the fields.
			int allowSize = (int)Owner.SendMessageToAppWindowWithYourRegionSize(ref _obdelixRegionParam);
			const int AllowedValue = 77;
			// Any other reply lets registry values replace Size, and State if stored; missing
			// values keep the owner's ones.
			if (allowSize != AllowedValue)
			{
				// restore from registry
				RegistryLoad(ref _obdelixRegionParam);
			}
			fState = _obdelixRegionParam.State;
			fSize = _obdelixRegionParam.Size;

			// Relies on enum order: any state declared after ssMinimize is reset to ssNormal.
			if (fState > ObdelixRegionState.ssMinimize)
				fState = ObdelixRegionState.ssNormal;
		}

		public void Store(int ASize, ObdelixRegionState AState)
		{
			_obdelixRegionParam.Size = ASize;
			_obdelixRegionParam.State = AState;
			RegistrySave(_obdelixRegionParam);
		}

		private bool RegistryLoad(ref ObdelixRegionParam ARegion)
		{
			RegistryKey key = null;
			bool retVal = false;
			object val = null;

			try
			{
				string layout = Owner.ObdelixLayoutKey();
				_obdelixLayoutKey = layout;
				key = Owner.ObdelixRegistryKey();
				if (key != null)
				{
					// The unboxing cast expects the int that RegistrySave stores; retVal reports
					// only whether a size was found.
					val = key.GetValue(layout + "_Size", null);
					if (val != null)
					{
						ARegion.Size = (int)val;
						retVal = true;
					}
					val = key.GetValue(layout + "_State", null);
					if (val != null)
						ARegion.State = (ObdelixRegionState)val;
				}
			}
			finally
			{
				if (key != null)
					key.Close();
			}

			return retVal;
		}


		private bool RegistrySave(ObdelixRegionParam ARegion)
		{
			RegistryKey key = null;
			bool retVal = false;

			try
			{
				string layout = _obdelixLayoutKey;
				key = Owner.ObdelixRegistryKey();
				if (key != null)
				{
					key.SetValue(layout + "_Size", ARegion.Size);
					key.SetValue(layout + "_State", (int)ARegion.State);
					retVal = true;
				}
			}
			finally
			{
				if (key != null)
					key.Close();
			}

			return retVal;
		}

	}
}
