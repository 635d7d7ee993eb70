/*
 * Persists a form's position and size in the registry under a Settings key below a fixed product
 * path in LocalMachine, with one subkey per form caption. SaveFormSetings writes Top, Left, Width
 * and Height. LoadFormSetings reads them back and switches the form to a manual start position.
 * Both go through GetRootKey, and both do nothing when it yields null.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;  

namespace ObroVik.Extensions.Design
{
	#region OBDELIXRegistrator
	internal class DesignStorage
	{
		#region Constants
		private const string ProductName = "Add-in Express 2008 VCL for Outlook Express";
		#endregion

		/// <summary>
		/// A missing path segment makes OpenSubKey return null, so the next call throws. The catch
		/// turns that, or an access failure, into null.
		/// </summary>
		private static RegistryKey GetRootKey()
		{
			try
			{
				return
					Registry.LocalMachine.OpenSubKey
					("SOFTWARE").OpenSubKey
					("Add-in Express").OpenSubKey
					("InstalledProducts").OpenSubKey
					(ProductName, true).CreateSubKey("Settings");
			}
			catch
			{
				return null;
			}
		}

		internal static void SaveFormSetings(Form form)
		{
			RegistryKey rootKey = GetRootKey();
			if (rootKey != null)
			{
				// The subkey is named after the form caption, so forms sharing a caption share one
				// saved layout.
				RegistryKey key = rootKey.OpenSubKey(form.Text, true);
				if (key == null)
					key = rootKey.CreateSubKey(form.Text);
				if (key != null)
				{
					key.SetValue("Top", form.Top);
					key.SetValue("Left", form.Left);
					key.SetValue("Width", form.Size.Width);
					key.SetValue("Height", form.Size.Height);
					key.Close();
					key = null;
				}
				rootKey.Close();
				rootKey = null;
			}
		}

		internal static void LoadFormSetings(Form form)
		{
			RegistryKey rootKey = GetRootKey();
			if (rootKey != null)
			{
				RegistryKey key = rootKey.OpenSubKey(form.Text, true);
				if (key != null)
				{
					// Manual start position makes the stored Top and Left take effect instead of a
					// computed start location.
					form.StartPosition = FormStartPosition.Manual;
					// Each value falls back to the form's current one when its name is absent, so
					// a partly written key still loads.
					int width = Convert.ToInt32(key.GetValue("Width", form.Size.Width));
					int height = Convert.ToInt32(key.GetValue("Height", form.Size.Height));
					form.Size = new Size(width, height);
					form.Top = Convert.ToInt32(key.GetValue("Top", form.Top));
					form.Left = Convert.ToInt32(key.GetValue("Left", form.Left));
					key.Close();
					key = null;
				}
				rootKey.Close();
				rootKey = null;
			}
		}
	}
	#endregion
}
