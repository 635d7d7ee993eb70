using System;

namespace ObroVik.Extensions
{
    /// <summary>
    /// The spreadsheet's keyboard hook: the same key handling as the other Office hosts.
    /// </summary>
    internal class ADXXLKeyboardHook : ADXOLKeyboardHook
    {
        public ADXXLKeyboardHook(IntPtr ObdelixHostHandle, ADXXLHook parent)
        {
            HostHandle = ObdelixHostHandle;
        }
    }

    /// <summary>
    /// The spreadsheet's message hook, on the thread of its host window.
    /// </summary>
    internal class ADXXLMessageHook : OBDELIXMessageHook
    {
        public ADXXLMessageHook(IntPtr ObdelixHostHandle, ADXXLHook parent)
            : base(ObdelixHostHandle)
        {
        }
    }
}
