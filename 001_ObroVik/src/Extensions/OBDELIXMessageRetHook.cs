/*
 * Follows the pattern of OBDELIXMessageHook but installs a WH_CALLWNDPROCRET hook. Its callback
 * therefore runs after the window procedure has handled the message, and lParam points to a
 * CWPRETSTRUCT that includes the result. The hook targets the calling thread or the thread owning
 * a given window, and Dispose removes it.
 */
using System;

namespace ObroVik.Extensions
{
    class OBDELIXMessageRetHook
    {
        #region declaring useful variables
        //Used to identify this instance of unhook
        protected IntPtr HookHandle = System.IntPtr.Zero;
        //A reference to the delegate
        protected WindowsAPI.HookProc CallbackDelegate;
        /// <summary>
        /// Buffers for subclasses to copy the hooked message and window position into; the base
        /// callback leaves them untouched.
        /// </summary>
        protected WindowsAPI.CWPRETSTRUCT msg = new WindowsAPI.CWPRETSTRUCT();
        protected WindowsAPI.WINDOWPOS wpos = new WindowsAPI.WINDOWPOS();
        #endregion

        public OBDELIXMessageRetHook()
        {
            // Storing the delegate keeps it reachable for as long as the native hook can call it.
            CallbackDelegate = new WindowsAPI.HookProc(CallbackFunction);
            HookHandle = WindowsAPI.SetWindowsHookEx(
                WindowsAPI.HookType.WH_CALLWNDPROCRET, CallbackDelegate, IntPtr.Zero, (int)WindowsAPI.GetCurrentThreadId());
        }

        public OBDELIXMessageRetHook(IntPtr HandleWindowOfThread)
        {
            uint thP;
            int threadID = (int)WindowsAPI.GetWindowThreadProcessId(HandleWindowOfThread, out thP);
            CallbackDelegate = new WindowsAPI.HookProc(CallbackFunction);
            HookHandle = WindowsAPI.SetWindowsHookEx(
                WindowsAPI.HookType.WH_CALLWNDPROCRET, CallbackDelegate, IntPtr.Zero, threadID);
        }

        public void Dispose()
        {
            if (HookHandle != System.IntPtr.Zero)
                WindowsAPI.UnhookWindowsHookEx(HookHandle);
        }

        protected virtual Int32 CallbackFunction(Int32 code, IntPtr wParam, IntPtr lParam)
        {
            // The default passes every call on to the next hook without inspecting it.
            return WindowsAPI.CallNextHookEx(HookHandle, code, wParam, lParam);
        }
    }
}
