using System;
using System.Collections;

namespace ObroVik.Extensions
{
    /// <summary>
    /// WH_CALLWNDPROC hook on the calling thread that hands each message of a watched window to
    /// the objects watching it (ADXOLHook.AddHandleHookWatchObject).
    /// </summary>
    internal class ADXOLMessageHook : OBDELIXMessageHook
    {
        private ArrayList watchObjects = new ArrayList();

        public ADXOLMessageHook(IntPtr ObdelixHostHandle, ADXOLHook parent)
            : base()
        {
        }

        internal void AddWatchObjects(IProcessHookEvent watchObject)
        {
            watchObjects.Add(watchObject);
        }

        /// <summary>
        /// A watch object gets the messages of its WindowHandle until it sets StopWatch; it is then
        /// dropped (and disposed, when it is disposable).
        /// </summary>
        protected override Int32 CallbackFunction(Int32 code, IntPtr wParam, IntPtr lParam)
        {
            if (code == (int)WindowsAPI.ANY.HC_ACTION && watchObjects.Count > 0)
            {
                WindowsAPI.CWPSTRUCT msg = (WindowsAPI.CWPSTRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(
                    lParam, typeof(WindowsAPI.CWPSTRUCT));
                for (int i = watchObjects.Count - 1; i >= 0; i--)
                {
                    IProcessHookEvent watchObject = (IProcessHookEvent)watchObjects[i];
                    if (!watchObject.StopWatch && watchObject.WindowHandle == new IntPtr(msg.hWnd))
                        watchObject.ProcessHookEvent(msg.message, new IntPtr(msg.wParam), new IntPtr(msg.lParam));
                    if (watchObject.StopWatch)
                    {
                        watchObjects.RemoveAt(i);
                        if (watchObject is IDisposable)
                            ((IDisposable)watchObject).Dispose();
                    }
                }
            }
            return WindowsAPI.CallNextHookEx(HookHandle, code, wParam, lParam);
        }
    }
}
