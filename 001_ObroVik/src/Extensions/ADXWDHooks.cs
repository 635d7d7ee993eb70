using System;

namespace ObroVik.Extensions
{
    /// <summary>
    /// The word processor's keyboard hook: the same key handling as the other Office hosts.
    /// </summary>
    internal class ADXWDKeyboardHook : ADXOLKeyboardHook
    {
        public ADXWDKeyboardHook(ADXWDHook parent)
        {
        }
    }

    /// <summary>
    /// The word processor's message hook, on the calling thread.
    /// </summary>
    internal class ADXWDMessageHook : OBDELIXMessageHook
    {
        public ADXWDMessageHook(ADXWDHook parent)
            : base()
        {
        }
    }
}
