/*
 * Opens or creates a nested registry path from a chosen root, one backslash-separated segment at a
 * time, keeping each key it opened so all can be closed together. The static OpenSubKey and
 * CreateSubKey helpers start a new walk from another instance's current key. Each OpenKey or
 * CreateKey call first closes the previous walk's keys, so only the latest path stays open until
 * Dispose.
 */
using System;
using System.Collections;
using Microsoft.Win32;

namespace ObroVik.OE
{
	internal class OBDELIXRegistry : IDisposable
	{
		private ArrayList keys;
		private RegistryKey rootKey;
		private RegistryKey currentKey;
		private OBDELIXRegistry(RegistryKey rootKey)
		{
			this.rootKey = rootKey;
			keys = new ArrayList();
		}
		public static OBDELIXRegistry ClassesRoot()
		{
			return new OBDELIXRegistry(Registry.ClassesRoot);
		}
		public static OBDELIXRegistry CurrentUser()
		{
			return new OBDELIXRegistry(Registry.CurrentUser);
		}
		public static OBDELIXRegistry LocalMachine()
		{
			return new OBDELIXRegistry(Registry.LocalMachine);
		}
		public static OBDELIXRegistry Users()
		{
			return new OBDELIXRegistry(Registry.Users);
		}
		~OBDELIXRegistry()
		{
			Dispose(false);
		}
		void IDisposable.Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		private void Dispose(bool disposing)
		{
			if (disposing)
				Free();
		}
		private void Free()
		{
			// Closes keys deepest first; the root key is never added to the list, so it stays
			// open.
			for (int i = keys.Count - 1; i >= 0; i--)
			{
				RegistryKey key = keys[i] as RegistryKey;
				if (key != null)
				{
					key.Close();
					((IDisposable)key).Dispose();
				}
			}
			keys.Clear();
		}
		public RegistryKey CurrentKey
		{
			get
			{
				return currentKey;
			}
		}
		public static OBDELIXRegistry OpenSubKey(OBDELIXRegistry rootKey, string name, bool writable)
		{
			OBDELIXRegistry registry = new OBDELIXRegistry(rootKey.CurrentKey);
			return registry.OpenKey(name, writable);
		}
		public static OBDELIXRegistry CreateSubKey(OBDELIXRegistry rootKey, string name)
		{
			OBDELIXRegistry registry = new OBDELIXRegistry(rootKey.CurrentKey);
			return registry.CreateKey(name);
		}
		public OBDELIXRegistry OpenKey(string name, bool writable)
		{
			currentKey = null;
			// For example "Software\A\B" opens Software, then A, then B, each from the previous
			// key.
			string[] nameArray = name.Split(new char[] { '\\' });
			Free();
			if (nameArray.Length > 0)
			{
				try
				{
					currentKey = rootKey;
					for (int i = 0; i < nameArray.Length; i++)
					{
						currentKey = currentKey.OpenSubKey(nameArray[i], writable);
						// A missing segment gives null and ends the walk; the keys opened so far
						// are then freed below.
						if (currentKey == null)
							break;
						keys.Add(currentKey);
					}
				}
				catch
				{
					currentKey = null;
				}
				if (currentKey == null)
					Free();
			}
			return this;			
		}
		public OBDELIXRegistry CreateKey(string name)
		{
			currentKey = null;
			string[] nameArray = name.Split(new char[] { '\\' });
			Free();
			if (nameArray.Length > 0)
			{
				try
				{
					currentKey = rootKey;
					for (int i = 0; i < nameArray.Length; i++)
					{
						currentKey = currentKey.CreateSubKey(nameArray[i]);
						if (currentKey == null)
							break;
						keys.Add(currentKey);
					}
				}
				catch
				{
					currentKey = null;
				}
				if (currentKey == null)
					Free();
			}
			return this;			
		}
	}
}
