using System;
using System.Diagnostics;

namespace ObroVik.Extensions.Design
{
	/// <summary>
	/// Finds the main window of a process: its first visible top-level window without an owner.
	/// </summary>
	internal class MainWindowFinder
	{
		/// <summary>
		/// The handle of the main window. Throws when the process has none.
		/// </summary>
		public static int Find(int processId)
		{
			IntPtr handle = Process.GetProcessById(processId).MainWindowHandle;
			if (handle == IntPtr.Zero)
				throw new InvalidOperationException("The process " + processId + " has no main window.");
			return handle.ToInt32();
		}
	}
}
