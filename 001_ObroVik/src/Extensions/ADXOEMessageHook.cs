/*
 * Three WH_CALLWNDPROC hook handlers report window events of the host mail client to an ADXOEHook
 * parent. ADXOEMessageHook hooks the thread that owns the host window passed in. It reads each
 * message as a CWPSTRUCT and updates the parent's active and losing-focus handles, its MenuActive
 * flag, and the visibility and handle records in its AuditWindowList.
 * ADXOEMessageHookInCurrentThread hooks the calling thread and tracks only focus. Both hand every
 * message to the next hook after handling it. HookWatchObject and ControlHandleHookWatchObject are
 * disposable holders of a host and window handle pair with a stop flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.Extensions
{    
	#region ADXOEMessageHook

	internal class ADXOEMessageHook : OBDELIXMessageHook
	{

		#region declaring useful variables

		/// <summary>
		/// Assigned in the constructor, after the base constructor has already installed the hook.
		/// </summary>
		private ADXOEHook fParent = null;
		protected ADXOEHook Parent
		{
			get
			{
				return this.fParent;
			}
		}

		#endregion
		
		/// <summary>
		/// Overwritten with a fresh copy of the hooked message on each HC_ACTION call, so it holds
		/// only the most recent one.
		/// </summary>
		protected WindowsAPI.CWPSTRUCT msg = new WindowsAPI.CWPSTRUCT();
		
		public ADXOEMessageHook(IntPtr ObdelixHostHandle, ADXOEHook parent)
			: base(ObdelixHostHandle)
		{
			this.fParent = parent;
		}

		protected override Int32 CallbackFunction(Int32 code, 
			IntPtr wParam, IntPtr lParam)
		{
			IntPtr ActiveFormHandle = System.IntPtr.Zero;

			// Any other code is not examined, only passed on below, as the Win32 hook rules
			// require.
			if (code == (int)WindowsAPI.ANY.HC_ACTION)
			{
				this.msg = (WindowsAPI.CWPSTRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(
					lParam, typeof(WindowsAPI.CWPSTRUCT));

				switch(msg.message)
				{
					case (int) WindowsAPI.WM.WIN_MSG_WMACTIVATE:
						{
							// The low word of wParam is the activation state and the high word the
							// minimized flag, so only activation of a window that is not minimized
							// passes: wParam 0x00010001 gives lo 1, hi 1 and is skipped.
							int wParamLo = msg.wParam & 0xFFFF;
							int wParamHi = msg.wParam >> 16;
							if (wParamLo != 0 && wParamHi == 0)
							{
								// Records the client's main browser or note window as the parent's
								// LoseFocusHandle.
								if (WindowsAPI.GetClassName(new IntPtr(msg.hWnd)) == "Outlook Express Browser Class" | 
									WindowsAPI.GetClassName(new IntPtr(msg.hWnd)) == "ATH_Note")
								{
									this.fParent.LoseFocusHandle = new IntPtr(msg.hWnd);
								}
							}
							break;
						}
					case (int) WindowsAPI.WM.WIN_MSG_WMSETFOCUS:
						{
							// On WM_SETFOCUS the hWnd window gains focus; if IsObdelixFormHandle
							// accepts it, ActiveFormHandle gets the form handle it returns,
							// otherwise zero.
							if (Utils.IsObdelixFormHandle(new IntPtr(msg.hWnd), ref ActiveFormHandle))
							{
								this.Parent.ActiveFormHandle = ActiveFormHandle;
							}
							else
							{
								this.Parent.ActiveFormHandle = System.IntPtr.Zero;
							}
							break;
						}
					case (int) WindowsAPI.WM.WIN_MSG_WMKILLFOCUS:
						{
							// For WM_KILLFOCUS, wParam holds the window about to receive focus, so
							// the check is made on it rather than on hWnd.
							if (Utils.IsObdelixFormHandle(new IntPtr(msg.wParam), ref ActiveFormHandle))
							{
								this.Parent.ActiveFormHandle = ActiveFormHandle;
							}
							else
							{
								this.Parent.ActiveFormHandle = System.IntPtr.Zero;
							}
							break;
						}	
					case (int) WindowsAPI.WM.WIN_MSG_WMSHOWWIN:
						{
							// Skipped while the parent's HookAlreadyExists is set; wParam 1 means
							// the window is being shown, any other value is treated as hidden.
							if (this.Parent.HookAlreadyExists) break;

							Boolean flag = (int)msg.wParam == 1; 
							this.Parent.AuditWindowList.UpdateVisible(new IntPtr(msg.hWnd), flag);
							break;
						}	
					case 1097:
						{
							// Only toolbar windows count here: a wParam of 1 sets MenuActive, any
							// other value clears it.
							if (WindowsAPI.GetClassName(new IntPtr(msg.hWnd)) == "ToolbarWindow32")
								this.Parent.MenuActive = msg.wParam == 1;

							break;
						}
					case (int) WindowsAPI.WM.WM_CREATE:
						{
							if (this.Parent.HookAlreadyExists) break;

							// Records the new window's handle in the audit list unless
							// HookAlreadyExists is set.
							this.Parent.AuditWindowList.UpdateHandle(new IntPtr(msg.hWnd));
							break;
						}
					case (int) WindowsAPI.WM.WM_WINDOWPOSCHANGING:
						{
                            if (Utils.GetWindowClassName(new IntPtr(msg.hWnd)) == "Outlook Express Message List")
                            {
                                // For this message lParam points to the WINDOWPOS with the size
                                // the message list is about to take.
                                WindowsAPI.WINDOWPOS lpPos = (WindowsAPI.WINDOWPOS)System.Runtime.InteropServices.Marshal.PtrToStructure(
                                    new IntPtr(msg.lParam), typeof(WindowsAPI.WINDOWPOS));

                                WindowsAPI.RECT rct;
                                WindowsAPI.GetWindowRect(WindowsAPI.GetParent(
                                    new IntPtr(msg.hWnd)), out rct);

                                // The preview pane counts as hidden when the list will fill its
                                // parent to within 10 pixels both ways. For a parent of 500x400,
                                // cx 495 and cy 395 give differences of 5 and 5, so the flag is
                                // false; cy 250 gives 150, so it is true.
                                Boolean flag = (rct.Bottom - rct.Top - lpPos.cy) < 10 && (rct.Right - rct.Left - lpPos.cx) < 10 ? false : true;
                                IntPtr h = IntPtr.Zero;

                                h = Parent.AuditWindowList.GetHandleOfItem(ObdelixItemType.OePreviewPane);
                                // Nothing is updated while no preview pane is registered in the
                                // list.
                                if (h != IntPtr.Zero)
                                {
                                    Parent.AuditWindowList.UpdateVisible(h, flag);
                                }
                                
                            }
							break;
						}
				}
			}
			// Reached for every code, so other hooks in the chain still see the message.
			return WindowsAPI.CallNextHookEx(HookHandle, code, wParam, lParam);
		}
	}
	#endregion

	#region ADXOEMessageHookInCurrentThread

	internal class ADXOEMessageHookInCurrentThread : OBDELIXMessageHook
	{
		#region declaring useful variables

		private ADXOEHook fParent = null;
		protected ADXOEHook Parent
		{
			get
			{
				return this.fParent;
			}
		}

		#endregion
		
		protected WindowsAPI.CWPSTRUCT msg = new WindowsAPI.CWPSTRUCT();
		
		/// <summary>
		/// base() hooks the thread that creates this object.
		/// </summary>
		public ADXOEMessageHookInCurrentThread(IntPtr ObdelixHostHandle, ADXOEHook parent)
			: base()
		{
			this.fParent = parent;
		}

		protected override Int32 CallbackFunction(Int32 code, IntPtr wParam, IntPtr lParam)
		{
			IntPtr ActiveFormHandle = System.IntPtr.Zero;

			if (code == (int)WindowsAPI.ANY.HC_ACTION)
			{
				this.msg = (WindowsAPI.CWPSTRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(
					lParam, typeof(WindowsAPI.CWPSTRUCT));

				// Only focus changes are handled here, with the same rules as in ADXOEMessageHook.
				switch(msg.message)
				{
					case (int) WindowsAPI.WM.WIN_MSG_WMSETFOCUS:
						{
							if (Utils.IsObdelixFormHandle(new IntPtr(msg.hWnd), ref ActiveFormHandle))
							{
								this.Parent.ActiveFormHandle = ActiveFormHandle;
							}
							else
							{
								this.Parent.ActiveFormHandle = System.IntPtr.Zero;
							}
							break;
						}
					case (int) WindowsAPI.WM.WIN_MSG_WMKILLFOCUS:
						{
							if (Utils.IsObdelixFormHandle(new IntPtr(msg.wParam), ref ActiveFormHandle))
							{
								this.Parent.ActiveFormHandle = ActiveFormHandle;
							}
							else
							{
								this.Parent.ActiveFormHandle = System.IntPtr.Zero;
							}
							break;
						}
				}
			}
			return WindowsAPI.CallNextHookEx(HookHandle, code, wParam, lParam);
		}
	}
	#endregion

	#region HookWatchObject & ControlHandleHandleHookWatchObject

	internal class HookWatchObject : System.IDisposable
	{
		public HookWatchObject()
		{
		}

		/// <summary>
		/// Suppresses finalization and logs the concrete type name, so the log shows which watch
		/// object was disposed.
		/// </summary>
		public virtual void Dispose()
		{
			System.GC.SuppressFinalize(this);
			Log.AddMessage(GetType().Name + ".dispose");
		}
	}

	internal class ControlHandleHookWatchObject : HookWatchObject, IProcessHookEvent	
	{
		private Boolean _stopWatch = false;

		private IntPtr _hostHandle = System.IntPtr.Zero;
		private IntPtr _windowHandle = System.IntPtr.Zero;

		public ControlHandleHookWatchObject(IntPtr hostHandle, IntPtr windowHandle)
		{
			this._hostHandle = hostHandle;			
			this._windowHandle = windowHandle;
		}

		public IntPtr HostHandle
		{
			get
			{
				return this._hostHandle;
			}
		}

		public IntPtr WindowHandle
		{
			get
			{
				return this._windowHandle;
			}
		}

		/// <summary>
		/// Does nothing here; it is virtual so a derived class can react to a hooked message.
		/// </summary>
		public virtual void ProcessHookEvent(Int32 Message, IntPtr wParam, IntPtr lParam)
		{}

		public Boolean StopWatch
		{
			get
			{
				return this._stopWatch;
			}
			set
			{
				this._stopWatch = value;
			}
		}

		public override void Dispose()
		{
			// After this, HostHandle and WindowHandle both return zero.
			this._hostHandle = System.IntPtr.Zero;
			this._windowHandle = System.IntPtr.Zero;
		}
	}
	#endregion
}
