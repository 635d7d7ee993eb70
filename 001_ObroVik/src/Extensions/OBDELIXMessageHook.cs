/*
 * Base class for window-procedure hooks. Each constructor installs a WH_CALLWNDPROC hook with no
 * module handle, either on the calling thread or on the thread that owns a given window. Every
 * hooked message is routed to the virtual CallbackFunction, which subclasses override, and Dispose
 * removes the hook.
 */
using System;

namespace ObroVik.Extensions
{
    #region class OBDELIXMessageHook

    internal class OBDELIXMessageHook
    {
        public OBDELIXMessageHook()
        {
            // The field keeps the delegate alive while native code holds it, and it binds to the
            // most derived override. The hook is live once this returns, before a derived
            // constructor sets its own fields.
            CallbackDelegate = new WindowsAPI.HookProc(CallbackFunction);
            HookHandle = WindowsAPI.SetWindowsHookEx(
                WindowsAPI.HookType.WH_CALLWNDPROC, CallbackDelegate, IntPtr.Zero, (int)WindowsAPI.GetCurrentThreadId());
        }

        public OBDELIXMessageHook(IntPtr HandleWindowOfThread)
        {
            uint thP;
            // thP receives the owning process id, which the hook does not need.
            int threadID = (int)WindowsAPI.GetWindowThreadProcessId(HandleWindowOfThread, out thP);
            CallbackDelegate = new WindowsAPI.HookProc(CallbackFunction);
            HookHandle = WindowsAPI.SetWindowsHookEx(
                WindowsAPI.HookType.WH_CALLWNDPROC, CallbackDelegate, IntPtr.Zero, threadID);
        }

        public void Dispose()
        {
            if (HookHandle != System.IntPtr.Zero) 
				WindowsAPI.UnhookWindowsHookEx(HookHandle);
        }

        #region declaring useful variables

        protected IntPtr HookHandle = System.IntPtr.Zero;
        //A reference to the delegate
        protected WindowsAPI.HookProc CallbackDelegate;

        #endregion

        protected virtual Int32 CallbackFunction(Int32 code, IntPtr wParam, IntPtr lParam)
        {
			// The default passes every message straight on to the next hook.
			return WindowsAPI.CallNextHookEx(HookHandle, code, wParam, lParam);
        }
    }
    #endregion
}
