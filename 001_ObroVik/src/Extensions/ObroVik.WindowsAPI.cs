/*
 * A hidden child window of the desktop that listens for theme and system-color changes, plus a
 * custom broadcast message. When one arrives, it tells the owning ObdelixTheme window to refresh
 * and repaint. ThemeIndex separately reports the Theme value stored in the current user's Office
 * 12.0 Common registry key.
 */
using System;
using System.Windows.Forms;

namespace ObroVik.Extensions
{	
	#region ObdelixMSOTheme

	internal class ObdelixMSOTheme : NativeWindow
	{
		#region private properties
		private IntPtr _obdelixHandle;
		private ObdelixTheme fObdelixTheme;
		#endregion

		#region public properties
		/// <summary>
		/// The handle is cached on first read. If creation failed, it stays zero and is read again
		/// on the next access.
		/// </summary>
		internal IntPtr ObdelixHandle
		{
			get
			{
				if (_obdelixHandle == IntPtr.Zero)
				{
					_obdelixHandle = Handle;
				}
				return _obdelixHandle;
			}
		}
		#endregion

		#region Constructors and Destructors

		public ObdelixMSOTheme(ObdelixTheme AObdelixTheme)
		{
			// Create the native window.
			CreateParams lclCreateParams = new CreateParams();
			lclCreateParams.Parent = WindowsAPI.GetDesktopWindow();
			// 0x40000000 is WS_CHILD without WS_VISIBLE, so the window is never shown and exists
			// only to receive messages.
			lclCreateParams.Style = 0x40000000;
			lclCreateParams.Caption = "";
			this.CreateHandle(lclCreateParams);

			// Check if the window was created
			if (Handle == IntPtr.Zero)
			{
				// Construction continues without a handle, and the theme reference is still
				// stored.
				System.Windows.Forms.MessageBox.Show("ADXMSOTheme does not have a handle");
			}

			fObdelixTheme = AObdelixTheme;
		}
		#endregion

		#region private methods
		private int GetThemeIndex()
		{
			Microsoft.Win32.RegistryKey rk = null;
			int i = 0;
			try
			{
				// CreateSubKey opens each level and creates any that are missing, so a fresh
				// profile yields an empty key and the default 0.
				rk = Microsoft.Win32.Registry.CurrentUser.
					CreateSubKey(@"Software").
					CreateSubKey(@"Microsoft").
					CreateSubKey(@"Office").
					CreateSubKey(@"12.0").
					CreateSubKey(@"Common");
				if (rk != null)
					i = (int)rk.GetValue("Theme", 0);
			}
			finally
			{
				if (rk != null)
					rk.Close();
			}
			return i;
		}
		#endregion

		#region internal properties
		internal int ThemeIndex
		{
			get
			{
				// The registry is read on every access, and nothing is cached.
				return GetThemeIndex();
			}
		}
		#endregion

		protected override void WndProc(ref Message m)
		{
			// The base handler runs first, so default processing is complete before the theme
			// window is notified.
			base.WndProc(ref m);

			// 0x031A = WM_THEMECHANGED, 0x0015 = WM_SYSCOLORCHANGE
			if (m.Msg == (int)SubclassMessages.msgMSOBroadcastChange || m.Msg == 0x031A ||
				m.Msg == 0x0015)
			{
				// Both sends are synchronous and in order: WM_THEMECHANGED lets the theme window
				// reload its state before WM_PAINT redraws it.
				if (fObdelixTheme != null)
				{
					// 0x000F = WM_PAINT
					WindowsAPI.SendMessage(fObdelixTheme.Handle, 0x031A, IntPtr.Zero, IntPtr.Zero);
					WindowsAPI.SendMessage(fObdelixTheme.Handle, 0x000F, IntPtr.Zero, IntPtr.Zero);
				}
			}
		}
	}
	#endregion
}
