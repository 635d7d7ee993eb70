/*
 * Hosts an existing control inside a native child window that sits between the control and its
 * original parent and fills the parent's client area. The constructor moves this window under the
 * parent, moves the control into it, and records size baselines. Later messages keep this window
 * sized to the parent and resize the control from incoming position data. Those control resizes
 * run on pool threads, and only the newest request is applied, under a lock shared by all
 * instances. Dispose moves the control back to its original parent before destroying the handle.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace ObroVik.Extensions
{
	internal class ObdelixWMIEmulateWindow : NativeWindow, IDisposable
	{
		/// <summary>
		/// Static, so one lock serializes control resizes across every instance, not just within
		/// one window.
		/// </summary>
		private static Object lockObject = new Object();

		private IntPtr fParentControlHandle;
		private IntPtr fControlHandle;
	
		private WindowsAPI.WINDOWPOS MainPos;
		/// <summary>
		/// Parent's rectangle: first its window rect for the offsets, then its client rect, the
		/// baseline that msgWMIPosChange compares the parent's current size against.
		/// </summary>
		private WindowsAPI.RECT fRect;
		private WindowsAPI.RECT fControlRect;
		/// <summary>
		/// Parent size minus control size minus 4, captured once and subtracted from each requested
		/// size so the control keeps the same margin.
		/// </summary>
		private int OffsetX;
		private int OffsetY;

		/// <summary>
		/// When false, every message goes straight to default handling.
		/// </summary>
		internal bool fResponse;
		/// <summary>
		/// Number of the latest queued resize; a work item applies its size only while this still
		/// equals its own Seq.
		/// </summary>
		private int setPosSeq;

		public ObdelixWMIEmulateWindow(IntPtr ControlHandle)
		{
			Log.AddMessage("ObdelixWMIEmulateWindow");
			Log.AddIndent();
			try
			{
				CreateParams cp = new CreateParams();
				cp.Caption = Utils.ObdelixWMIEmulateWindowCaption;
				CreateHandle(cp);

				// GWL_STYLE; WS_CHILD | WS_VISIBLE | WS_CLIPSIBLINGS
				WindowsAPI.SetWindowLong2CheckUnicode(Handle, -16, 0x54000000u);
				this.fControlHandle = ControlHandle;
				fResponse = true;
				// A zero or negative handle leaves the window unattached, and fParentControlHandle
				// stays zero, so Dispose skips restoring the control.
				if ((int)fControlHandle > 0)
				{
					WindowsAPI.RECT RC;
					WindowsAPI.GetWindowRect(fControlHandle, out RC);
					Log.AddMessage("fControlHandle.Rect" + RC.ToString());
					WindowsAPI.GetWindowRect(WindowsAPI.GetParent(fControlHandle), out fRect);
					Log.AddMessage("Parent.fControlHandle.Rect" + fRect.ToString());
					// Example: a parent of 800x600 and a control of 780x560 give OffsetX 16 and
					// OffsetY 36.
					OffsetX = (fRect.Right - fRect.Left) - (RC.Right - RC.Left) - 4;
					OffsetY = (fRect.Bottom - fRect.Top) - (RC.Bottom - RC.Top) - 4;

					WindowsAPI.SetParent(this.Handle, WindowsAPI.GetParent(fControlHandle));

					WindowsAPI.GetClientRect(WindowsAPI.GetParent(fControlHandle), out fRect);
					MainPos.x = 0;
					MainPos.y = 0;
					MainPos.cx = fRect.Right - fRect.Left;
					MainPos.cy = fRect.Bottom - fRect.Top;

					WindowsAPI.SetWindowPosAndRestoreStyle(this.Handle
						, IntPtr.Zero, MainPos.x, MainPos.y, MainPos.cx, MainPos.cy
						, WindowsAPI.SWP_NOZORDER | WindowsAPI.SWP_NOACTIVATE);

					// Read before the control is moved, since afterwards GetParent on the control
					// returns this window.
					this.fParentControlHandle = WindowsAPI.GetParent(fControlHandle);
					WindowsAPI.SetParent(fControlHandle, this.Handle);

					// SW_SHOWNORMAL
					WindowsAPI.ShowWindowAsync(this.Handle, 1);
					// Baseline for detecting later changes to the control's own client size.
					WindowsAPI.GetClientRect(fControlHandle, out fControlRect);
				}
			}
			finally
			{
				Log.RemoveIndent();
			}
		}
		#region Implementation of IDisposable
		public void Dispose()
		{
			// Restores the control only while both windows still exist; zeroing the field makes a
			// second Dispose skip this step.
			if (fParentControlHandle != IntPtr.Zero 
				&& (WindowsAPI.IsWindow(fParentControlHandle)
				&& WindowsAPI.IsWindow(fControlHandle)))
				WindowsAPI.SetParent(fControlHandle, fParentControlHandle);
			fParentControlHandle = IntPtr.Zero;
			WindowsAPI.ShowWindow(Handle, WindowsAPI.SHOWWINDOW.SW_HIDE);
			WindowsAPI.SetParent(Handle, WindowsAPI.GetDesktopWindow());
			DestroyHandle();
		}

		#endregion
		private void ProcessWMISetPos(Object data)
		{
			lock (lockObject)
			{
				WindowsAPI.WINDOWPOS WP = (WindowsAPI.WINDOWPOS)data;
				WindowsAPI.SetWindowPosAndRestoreStyle(fControlHandle
					, IntPtr.Zero, 0, 0, WP.cx - OffsetX, WP.cy - OffsetY
					, WindowsAPI.SWP_NOMOVE | WindowsAPI.SWP_NOREDRAW | WindowsAPI.SWP_NOACTIVATE | WindowsAPI.SWP_FRAMECHANGED);
			}
		}

		protected override void WndProc(ref Message m)
		{
			if (!fResponse)
			{
				base.WndProc(ref m);
				return;
			}
			try
			{
				if (m.Msg == 0)
				{
					Log.AddMessage("ObdelixWMIEmulateWindow.WndProc: Mesaage = NULL");
					base.WndProc (ref m);
					return;
				}
				if (m.Msg == (int)SubclassMessages.msgWMIGetControl)
				{
					m.Result = fControlHandle;
					return;
				}
				if (m.Msg == (int)SubclassMessages.msgWMIPosChange)
				{
					WindowsAPI.RECT RC, RP;
					WindowsAPI.GetClientRect(fControlHandle, out RP);
					// True when the width difference plus the height difference is non-zero.
					bool resizeControl = !((RP.Right - RP.Left - (fControlRect.Right - fControlRect.Left)) +
						(RP.Bottom - RP.Top - (fControlRect.Bottom - fControlRect.Top)) == 0);
					WindowsAPI.GetClientRect(WindowsAPI.GetParent(this.Handle), out RC);
					int deltaX = (RC.Right - RC.Left) - (fRect.Right - fRect.Left);
					int deltaY = (RC.Bottom - RC.Top) - (fRect.Bottom - fRect.Top);
					// A parent resize takes precedence: this window changes by the same delta, so
					// widening the parent from 800 to 900 adds 100 to MainPos.cx. Otherwise, if
					// only the control changed, the unchanged size is applied again.
					if (deltaX != 0 || deltaY != 0)
					{
						fRect = RC;
						MainPos.cx += deltaX;
						MainPos.cy += deltaY;
						// SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE
						WindowsAPI.SetWindowPosAndRestoreStyle(this.Handle, IntPtr.Zero, 0, 0, MainPos.cx, MainPos.cy
							, 0x16);
					}
					else if (resizeControl)
					{
						fControlRect = RP;
						// SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE
						WindowsAPI.SetWindowPosAndRestoreStyle(this.Handle, IntPtr.Zero, 0, 0, MainPos.cx, MainPos.cy
							, 0x16);
					}
				}
				if (m.Msg == (int)SubclassMessages.msgWMISetPos)
				{
					// The requested size comes from a WINDOWPOS at LParam; after queuing, the
					// message still reaches default handling.
					WindowsAPI.WINDOWPOS WP = ObdelixMarshal.PtrToWINDOWPOS(m.LParam);
					ProcessWMISetPosClass WMI = new ProcessWMISetPosClass(fControlHandle, WP, OffsetX, OffsetY);
					WMI.Owner = this;
					// Numbering each request lets older queued items see that a newer one exists
					// and skip.
					WMI.Seq = Interlocked.Increment(ref setPosSeq);
					// The control is resized on a pool thread, with copies of the
					// handle, position and offsets, so this window procedure returns without
					// waiting for the control to resize.
					ThreadPool.QueueUserWorkItem(delegate { WMI.Work(); });
				}
				if (m.Msg == WindowsAPI.WM_ERASEBKGND)
				{
					// Reports the background as erased without painting it.
					m.Result = (IntPtr)1;
					return;
				}
					base.WndProc (ref m);
			}
			catch (Exception Ex)
			{
				// Logs the error with the message and its parameters in hex, then still gives the
				// message default handling.
				Log.AddException(Ex.Message, string.Format("ObdelixWMIEmulateWindow.WndProc({0:x}; {1:x}; {2:x})"
					, m.Msg, (Int32)m.WParam, (Int32)m.LParam));
				base.WndProc (ref m);
			}
		}
		class ProcessWMISetPosClass
		{
			private WindowsAPI.WINDOWPOS WP;
			private IntPtr fControlHandle = IntPtr.Zero;
			private int OffsetX;
			private int OffsetY;
			internal ObdelixWMIEmulateWindow Owner;
			internal int Seq;
			public ProcessWMISetPosClass(IntPtr fControlHandle, WindowsAPI.WINDOWPOS WP, int OffsetX, int OffsetY)
			{
				this.fControlHandle = fControlHandle;
				this.WP = WP;
				this.OffsetX = OffsetX;
				this.OffsetY = OffsetY;
			}
			public void Work()
			{
				lock (lockObject)
				{
					// Example: with requests 1, 2 and 3 queued before any runs, items 1 and 2 see
					// setPosSeq 3 and return, so only the last size is applied. With no Owner, the
					// size is always applied.
					if (Owner != null && Seq != Owner.setPosSeq)
						return;
					// Only the size changes: the requested window size minus the stored offsets.
					WindowsAPI.SetWindowPosAndRestoreStyle(fControlHandle
						, IntPtr.Zero, 0, 0, WP.cx - OffsetX, WP.cy - OffsetY
						, WindowsAPI.SWP_NOMOVE | WindowsAPI.SWP_NOREDRAW | WindowsAPI.SWP_NOACTIVATE | WindowsAPI.SWP_FRAMECHANGED);
				}
			}
		}
	}
}
