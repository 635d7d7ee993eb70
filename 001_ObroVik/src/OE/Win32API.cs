using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// The Win32 calls of the object model. The window calls, RECT, the SWP_* flags and WM_CLOSE
	/// come from ObroVik.Extensions.WindowsAPI, and the running object table calls from the class
	/// it derives from.
	/// </summary>
	internal class Win32API : ObroVik.Extensions.WindowsAPI
	{
		/// <summary>
		/// The bitmap form of PICTDESC, with 32-bit handles.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct PICTDESC
		{
			public int cbSizeOfStruct;
			public int picType;
			public int handle1;
			public int handle2;
			public int handle3;
		}

		[DllImport("user32.dll")]
		public static extern IntPtr SetActiveWindow(IntPtr hWnd);

		// Mono hands a ref interface back to the caller only when it is marked [In, Out].
		[DllImport("oleaut32.dll")]
		public static extern int OleCreatePictureIndirect(ref PICTDESC pPictDesc, ref Guid riid, bool fOwn, [In, Out] ref IPictureDisp ppvObj);
	}
}
