/*
 * Declares P/Invoke entry points into User32 for sending a message to a window, reading the
 * foreground window handle and posting a quit message, plus two Win32 constant values.
 */
using System.Runtime.InteropServices;

namespace WLMailPlugin
{
	internal class MSUSER32Wrap
	{
		/// <summary>
		/// WM_CLOSE is the Win32 message that asks a window to close, usable as nMsg in
		/// SendMessage.
		/// </summary>
		public const int WM_CLOSE = 0x10;
		public const int MAX_PATH = 260;

		[DllImport("User32",EntryPoint="SendMessage")]
		public static extern int SendMessage(int hWnd,int nMsg,int wParam,int lParam);

		[DllImport("User32",EntryPoint="GetForegroundWindow")]
		public static extern int GetForegroundWindow();

		[DllImport("User32",EntryPoint="PostQuitMessage")]
		public static extern void PostQuitMessage(int nExitCode);	

	}
}
