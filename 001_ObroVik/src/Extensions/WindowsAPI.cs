using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace ObroVik.Extensions
{
	/// <summary>
	/// Win32 declarations of the library. The running object table calls come from the design-time
	/// class it derives from.
	/// </summary>
	internal class WindowsAPI : ObroVik.Extensions.Design.WindowsAPI
	{
		#region Constants
		public const int GWL_WNDPROC = -4;
		public const int GWL_STYLE = -16;
		public const int NULL_BRUSH = 5;

		public const int WM_DESTROY = 0x0002;
		public const int WM_CLOSE = 0x0010;
		public const int WM_ERASEBKGND = 0x0014;
		public const int WM_SHOWWINDOW = 0x0018;
		public const int WM_WINDOWPOSCHANGING = 0x0046;
		public const int WM_PARENTNOTIFY = 0x0210;

		public const uint SWP_NOSIZE = 0x0001;
		public const uint SWP_NOMOVE = 0x0002;
		public const uint SWP_NOZORDER = 0x0004;
		public const uint SWP_NOREDRAW = 0x0008;
		public const uint SWP_NOACTIVATE = 0x0010;
		public const uint SWP_FRAMECHANGED = 0x0020;
		#endregion

		#region Enums and delegates
		public enum HookType
		{
			WH_JOURNALRECORD = 0,
			WH_JOURNALPLAYBACK = 1,
			WH_KEYBOARD = 2,
			WH_GETMESSAGE = 3,
			WH_CALLWNDPROC = 4,
			WH_CBT = 5,
			WH_SYSMSGFILTER = 6,
			WH_MOUSE = 7,
			WH_HARDWARE = 8,
			WH_DEBUG = 9,
			WH_SHELL = 10,
			WH_FOREGROUNDIDLE = 11,
			WH_CALLWNDPROCRET = 12,
			WH_KEYBOARD_LL = 13,
			WH_MOUSE_LL = 14
		}

		/// <summary>
		/// Hook codes.
		/// </summary>
		public enum ANY
		{
			HC_ACTION = 0
		}

		public enum WM
		{
			WM_CREATE = 0x0001,
			WIN_MSG_WMACTIVATE = 0x0006,
			WIN_MSG_WMSETFOCUS = 0x0007,
			WIN_MSG_WMKILLFOCUS = 0x0008,
			WIN_MSG_WMSHOWWIN = 0x0018,
			WM_WINDOWPOSCHANGING = 0x0046
		}

		public enum SHOWWINDOW
		{
			SW_HIDE = 0,
			SW_SHOWNORMAL = 1,
			SW_SHOWMINIMIZED = 2,
			SW_SHOWMAXIMIZED = 3,
			SW_SHOWNOACTIVATE = 4,
			SW_SHOW = 5,
			SW_MINIMIZE = 6,
			SW_SHOWMINNOACTIVE = 7,
			SW_SHOWNA = 8,
			SW_RESTORE = 9,
			SW_SHOWDEFAULT = 10
		}

		/// <summary>
		/// The fonts of the non-client metrics.
		/// </summary>
		public enum NCFont
		{
			ncCaptionFont,
			ncSmCaptionFont,
			ncMenuFont,
			ncStatusFont,
			ncMessageFont
		}

		public delegate int HookProc(int code, IntPtr wParam, IntPtr lParam);

		public delegate int WindowsProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
		#endregion

		#region Structs
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public int Width
			{
				get { return Right - Left; }
			}

			public int Height
			{
				get { return Bottom - Top; }
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int X;
			public int Y;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct WINDOWPOS
		{
			public IntPtr hwnd;
			public IntPtr hwndInsertAfter;
			public int x;
			public int y;
			public int cx;
			public int cy;
			public uint flags;
		}

		/// <summary>
		/// What a WH_CALLWNDPROC hook receives in lParam.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct CWPSTRUCT
		{
			public int lParam;
			public int wParam;
			public int message;
			public int hWnd;
		}

		/// <summary>
		/// What a WH_CALLWNDPROCRET hook receives in lParam.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct CWPRETSTRUCT
		{
			public int lResult;
			public int lParam;
			public int wParam;
			public int message;
			public int hWnd;
		}

		/// <summary>
		/// A class, so that Font.ToLogFont can fill it in.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public class LOGFONT
		{
			public int lfHeight;
			public int lfWidth;
			public int lfEscapement;
			public int lfOrientation;
			public int lfWeight;
			public byte lfItalic;
			public byte lfUnderline;
			public byte lfStrikeOut;
			public byte lfCharSet;
			public byte lfOutPrecision;
			public byte lfClipPrecision;
			public byte lfQuality;
			public byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct OSVERSIONINFO
		{
			public int dwOSVersionInfoSize;
			public int dwMajorVersion;
			public int dwMinorVersion;
			public int dwBuildNumber;
			public int dwPlatformId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szCSDVersion;
		}
		#endregion

		#region Hooks
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr SetWindowsHookEx(HookType idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);

		[DllImport("user32.dll")]
		public static extern int CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool UnhookWindowsHookEx(IntPtr hhk);
		#endregion

		#region Window procedures
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr DefWindowProc(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool IsWindowUnicode(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "GetWindowLongW")]
		private static extern IntPtr GetWindowLongW(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll", EntryPoint = "GetWindowLongA")]
		private static extern IntPtr GetWindowLongA(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW")]
		private static extern IntPtr GetWindowLongPtrW(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll", EntryPoint = "GetWindowLongPtrA")]
		private static extern IntPtr GetWindowLongPtrA(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongW")]
		private static extern IntPtr SetWindowLongW(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongA")]
		private static extern IntPtr SetWindowLongA(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
		private static extern IntPtr SetWindowLongPtrW(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongPtrA")]
		private static extern IntPtr SetWindowLongPtrA(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

		/// <summary>
		/// GetWindowLong in the character set of the window; the Ptr form in a 64-bit process.
		/// </summary>
		public static IntPtr GetWindowLongCheckUnicode(IntPtr hWnd, int nIndex)
		{
			if (IntPtr.Size == 8)
				return IsWindowUnicode(hWnd) ? GetWindowLongPtrW(hWnd, nIndex) : GetWindowLongPtrA(hWnd, nIndex);
			return IsWindowUnicode(hWnd) ? GetWindowLongW(hWnd, nIndex) : GetWindowLongA(hWnd, nIndex);
		}

		private static IntPtr SetWindowLongCheckUnicode(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
		{
			if (IntPtr.Size == 8)
				return IsWindowUnicode(hWnd) ? SetWindowLongPtrW(hWnd, nIndex, dwNewLong) : SetWindowLongPtrA(hWnd, nIndex, dwNewLong);
			return IsWindowUnicode(hWnd) ? SetWindowLongW(hWnd, nIndex, dwNewLong) : SetWindowLongA(hWnd, nIndex, dwNewLong);
		}

		/// <summary>
		/// SetWindowLong with a 32-bit value, in the character set of the window.
		/// </summary>
		public static IntPtr SetWindowLong2CheckUnicode(IntPtr hWnd, int nIndex, uint dwNewLong)
		{
			return SetWindowLongCheckUnicode(hWnd, nIndex, (IntPtr)(long)dwNewLong);
		}

		/// <summary>
		/// Installs a window procedure. The caller keeps the delegate alive while it is installed.
		/// </summary>
		public static IntPtr SetWindowProcCheckUnicode(IntPtr hWnd, int nIndex, WindowsProc newProc)
		{
			return SetWindowLongCheckUnicode(hWnd, nIndex, Marshal.GetFunctionPointerForDelegate(newProc));
		}
		#endregion

		#region Windows
		[DllImport("user32.dll")]
		public static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

		public static string GetClassName(IntPtr hWnd)
		{
			StringBuilder text = new StringBuilder(256);
			GetClassName(hWnd, text, text.Capacity);
			return text.ToString();
		}

		public static string GetWindowText(IntPtr hWnd)
		{
			StringBuilder text = new StringBuilder(256);
			GetWindowText(hWnd, text, text.Capacity);
			return text.ToString();
		}

		[DllImport("user32.dll")]
		public static extern bool IsWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool DestroyWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern bool IsWindowVisible(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDesktopWindow();

		[DllImport("user32.dll")]
		public static extern IntPtr GetFocus();

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

		[DllImport("user32.dll")]
		public static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

		[DllImport("user32.dll")]
		public static extern bool OffsetRect(ref RECT lprc, int dx, int dy);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, SHOWWINDOW nCmdShow);

		[DllImport("user32.dll")]
		public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

		/// <summary>
		/// SetWindowPos that puts the window's style back if moving the window changed it.
		/// </summary>
		public static bool SetWindowPosAndRestoreStyle(IntPtr hWnd, nint hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags)
		{
			IntPtr style = GetWindowLongCheckUnicode(hWnd, GWL_STYLE);
			bool result = SetWindowPos(hWnd, hWndInsertAfter, X, Y, cx, cy, uFlags);
			if (GetWindowLongCheckUnicode(hWnd, GWL_STYLE) != style)
				SetWindowLongCheckUnicode(hWnd, GWL_STYLE, style);
			return result;
		}

		[DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
		public static extern bool APILockWindowUpdate(IntPtr hWndLock);

		[DllImport("user32.dll")]
		private static extern bool InvalidateRect(IntPtr hWnd, IntPtr lpRect, bool bErase);

		/// <summary>
		/// Invalidates the whole client area and erases its background.
		/// </summary>
		public static bool Invalidate(IntPtr hWnd)
		{
			return InvalidateRect(hWnd, IntPtr.Zero, true);
		}

		/// <summary>
		/// True when the window has no width or no height.
		/// </summary>
		public static bool EmptySize(IntPtr hWnd)
		{
			RECT rect;
			GetWindowRect(hWnd, out rect);
			return rect.Width == 0 || rect.Height == 0;
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[StructLayout(LayoutKind.Sequential)]
		public struct MSG
		{
			public IntPtr hwnd;
			public int message;
			public IntPtr wParam;
			public IntPtr lParam;
			public uint time;
			public POINT pt;
		}

		/// <summary>
		/// Posts the character messages made from a key press message.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool TranslateMessage(ref MSG lpMsg);

		[DllImport("user32.dll")]
		public static extern bool ScreenToClient(IntPtr hWnd, ref POINT lpPoint);

		[DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern uint OBDELIXRegisterWindowMessage(string lpString);
		#endregion

		#region Processes, threads and keys
		[DllImport("kernel32.dll")]
		public static extern uint GetCurrentThreadId();

		[DllImport("kernel32.dll")]
		public static extern uint GetCurrentProcessId();

		[DllImport("user32.dll")]
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

		[DllImport("user32.dll")]
		public static extern short GetKeyState(int nVirtKey);
		#endregion

		#region Atoms
		/// <summary>
		/// The atoms are global, so every add-in of the process sees the same table.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GlobalAddAtom", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern ushort AddAtom(string lpString);

		[DllImport("kernel32.dll", EntryPoint = "GlobalFindAtom", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern ushort FindAtom(string lpString);

		[DllImport("kernel32.dll", EntryPoint = "GlobalDeleteAtom", SetLastError = true)]
		public static extern ushort DeleteAtom(ushort nAtom);
		#endregion

		#region Themes
		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		public static extern int OpenThemeData(int hWnd, string pszClassList);

		[DllImport("uxtheme.dll")]
		public static extern int CloseThemeData(IntPtr hTheme);

		[DllImport("uxtheme.dll")]
		public static extern bool IsAppThemed();

		[DllImport("uxtheme.dll")]
		public static extern bool IsThemeActive();

		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		public static extern int GetCurrentThemeName(StringBuilder pszThemeFileName, int dwMaxNameChars,
			StringBuilder pszColorBuff, int cchMaxColorChars, StringBuilder pszSizeBuff, int cchMaxSizeChars);
		#endregion

		#region Drawing
		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

		[DllImport("gdi32.dll")]
		public static extern IntPtr GetStockObject(int fnObject);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreatePen(int fnPenStyle, int nWidth, uint crColor);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern bool MoveToEx(IntPtr hdc, int X, int Y, out POINT lpPoint);

		[DllImport("gdi32.dll")]
		public static extern bool LineTo(IntPtr hdc, int nXEnd, int nYEnd);

		[DllImport("gdi32.dll", EntryPoint = "Rectangle")]
		public static extern bool RectangleCE(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

		[DllImport("user32.dll")]
		public static extern bool DrawEdge(IntPtr hdc, ref RECT qrc, uint edge, uint grfFlags);

		/// <summary>
		/// A COLORREF: red in the low byte, then green, then blue.
		/// </summary>
		public static uint ColorToRGB(byte r, byte g, byte b)
		{
			return (uint)(r | (g << 8) | (b << 16));
		}

		/// <summary>
		/// The logical font of one of the non-client fonts.
		/// </summary>
		public static LOGFONT GetSystemFont(NCFont ncFont)
		{
			Font font;
			switch (ncFont)
			{
				case NCFont.ncCaptionFont: font = SystemFonts.CaptionFont; break;
				case NCFont.ncSmCaptionFont: font = SystemFonts.SmallCaptionFont; break;
				case NCFont.ncMenuFont: font = SystemFonts.MenuFont; break;
				case NCFont.ncStatusFont: font = SystemFonts.StatusFont; break;
				default: font = SystemFonts.MessageBoxFont; break;
			}
			LOGFONT logFont = new LOGFONT();
			using (font)
				font.ToLogFont(logFont);
			return logFont;
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern bool GetVersionEx(ref OSVERSIONINFO osvi);
		#endregion

		#region MutexBlock
		/// <summary>
		/// Ownership of a mutex for the span of a using block. IsExclusiveAccess tells whether the
		/// mutex was acquired within WaitTimeout; Dispose releases it only then.
		/// </summary>
		internal sealed class MutexBlock : IDisposable
		{
			/// <summary>
			/// Milliseconds to wait for the mutex.
			/// </summary>
			internal const int WaitTimeout = 1000;

			private Mutex _mutex;
			private readonly bool _exclusiveAccess;

			private MutexBlock(Mutex mutex, string owner)
			{
				_mutex = mutex;
				_exclusiveAccess = Acquire(mutex);
				if (!_exclusiveAccess)
					Log.AddWarning(owner + ".MutexBlock: the mutex is held elsewhere");
			}

			/// <summary>
			/// Null for a null mutex; otherwise a block that has waited for the mutex.
			/// </summary>
			internal static MutexBlock GetInstance(Mutex mutex, string owner)
			{
				return mutex == null ? null : new MutexBlock(mutex, owner);
			}

			/// <summary>
			/// Waits until no one else holds the mutex, and leaves it free.
			/// </summary>
			internal static void Waiting(Mutex mutex, string owner)
			{
				if (mutex == null)
					return;
				if (Acquire(mutex))
					mutex.ReleaseMutex();
				else
					Log.AddWarning(owner + ".MutexBlock.Waiting: the mutex is held elsewhere");
			}

			private static bool Acquire(Mutex mutex)
			{
				try
				{
					return mutex.WaitOne(WaitTimeout, false);
				}
				catch (AbandonedMutexException)
				{
					// The wait succeeds when the former owner ended without releasing.
					return true;
				}
			}

			internal bool IsExclusiveAccess
			{
				get { return _exclusiveAccess; }
			}

			public void Dispose()
			{
				if (_mutex != null && _exclusiveAccess)
					_mutex.ReleaseMutex();
				_mutex = null;
			}
		}
		#endregion
	}

	/// <summary>
	/// GetWindow relationships.
	/// </summary>
	internal enum GetWindowConst
	{
		GW_HWNDFIRST = 0,
		GW_HWNDLAST = 1,
		GW_HWNDNEXT = 2,
		GW_HWNDPREV = 3,
		GW_OWNER = 4,
		GW_CHILD = 5
	}

	/// <summary>
	/// GetWindowLong indexes.
	/// </summary>
	internal enum GetWindowLongConst
	{
		GWL_WNDPROC = WindowsAPI.GWL_WNDPROC,
		GWL_HINSTANCE = -6,
		GWL_HWNDPARENT = -8,
		GWL_ID = -12,
		GWL_STYLE = WindowsAPI.GWL_STYLE,
		GWL_EXSTYLE = -20,
		GWL_USERDATA = -21
	}

	/// <summary>
	/// Answers of a subclassed window procedure to msgGetTypeSublass.
	/// </summary>
	internal enum AppWindowsCode
	{
		/// <summary>
		/// A .NET subclass (Utils.obdelixMessage_IsNET_Subclass).
		/// </summary>
		appWindowsSubclass = Utils.obdelixMessage_IsNET_Subclass
	}
}
