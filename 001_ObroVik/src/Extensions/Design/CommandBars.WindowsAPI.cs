/*
 * Declares Win32 and OLE imports: the foreground and active window handles from user32, and the
 * running object table and a bind context from ole32. The ole32 calls return an HRESULT int and
 * hand back the interface through an out parameter.
 */
using System;

namespace ObroVik.Extensions.Design
{
	internal class WindowsAPI
	{
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="GetForegroundWindow")]
		public static extern IntPtr GetForegroundWindow();

		[System.Runtime.InteropServices.DllImport("User32", EntryPoint="GetActiveWindow")]
		public static extern IntPtr GetActiveWindow();		
		
		/// <summary>
		/// A non-zero result is a failure HRESULT, and then prot should not be used.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("ole32.dll")]
		public static extern int GetRunningObjectTable(int reserved, out System.Runtime.InteropServices.ComTypes.IRunningObjectTable prot); 

		[System.Runtime.InteropServices.DllImport("ole32.dll")]
		public static extern int CreateBindCtx(int reserved, out System.Runtime.InteropServices.ComTypes.IBindCtx ppbc); 
	}
}
