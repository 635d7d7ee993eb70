using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
    /// <summary>
    /// Base for a WH_KEYBOARD hook on the calling thread. The host's message loop takes keys with
    /// its own accelerators before a region form sees them; a derived callback decides per key and
    /// uses the helpers here to give the key to the region form that has the focus instead.
    /// </summary>
    internal class OBDELIXKeyboardHook
    {
        /// <summary>
        /// Hook codes of a keyboard hook.
        /// </summary>
        protected enum HookCode
        {
            Hc_Action = 0
        }

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;

        /// <summary>
        /// The host window the hook works for; set by the derived hook.
        /// </summary>
        internal IntPtr HostHandle = IntPtr.Zero;
        protected IntPtr HookHandle = IntPtr.Zero;
        //A reference to the delegate, so the collector keeps it while the hook is installed
        protected WindowsAPI.HookProc CallbackDelegate;
        /// <summary>
        /// Set by the callback when the current key is to be discarded.
        /// </summary>
        protected bool lockMessage = false;
        protected OBDELIXAuditKeys AuditKeys = new OBDELIXAuditKeys();

        public OBDELIXKeyboardHook()
        {
            CallbackDelegate = new WindowsAPI.HookProc(CallbackFunction);
            HookHandle = WindowsAPI.SetWindowsHookEx(
                WindowsAPI.HookType.WH_KEYBOARD, CallbackDelegate, IntPtr.Zero, (int)WindowsAPI.GetCurrentThreadId());
        }

        public virtual void Dispose()
        {
            if (HookHandle != IntPtr.Zero)
            {
                WindowsAPI.UnhookWindowsHookEx(HookHandle);
                HookHandle = IntPtr.Zero;
            }
        }

        protected virtual int CallbackFunction(int code, IntPtr wParam, IntPtr lParam)
        {
            return WindowsAPI.CallNextHookEx(HookHandle, code, wParam, lParam);
        }

        /// <summary>
        /// Offers the key to the region form that has the focus as a shortcut (its menus, mnemonics
        /// and dialog keys such as Tab). True when the form took it.
        /// </summary>
        protected bool PreProcessCustomKey(int wParam, int lParam, bool Alt)
        {
            OBDELIXKeyInfo info = new OBDELIXKeyInfo();
            info.Alt = Alt;
            info.Control = AuditKeys[Keys.ControlKey].State == AuditKeyState.csPressed;
            info.Shift = AuditKeys[Keys.ShiftKey].State == AuditKeyState.csPressed;
            info.KeyCode = (Keys)wParam;
            info.KeyValue = wParam;
            info.State = KeyReleased(lParam) ? AuditKeyState.csReleased : AuditKeyState.csPressed;
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            try
            {
                Marshal.StructureToPtr(info, ptr, false);
                return AskFocusedForm(ObdelixCommand.obdelixShortCut, ptr) == SubclassMessages.Reply;
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// When a region form has the focus and wants the key, sends it straight to the focused
        /// window, past the host's accelerators, and returns true so the hook discards the
        /// original.
        /// </summary>
        protected bool ProcessKeyAction(int wParam, int lParam)
        {
            if (AskFocusedForm(ObdelixCommand.obdelixKeyFilter, (IntPtr)wParam) != (int)OBDELIXKeyFilterAction.SendToObdelixForm)
                return false;
            SendKeyToHandle(WindowsAPI.GetFocus(), wParam, lParam);
            return true;
        }

        /// <summary>
        /// Arrow keys follow the same rule as ProcessKeyAction; the result goes to lockMessage.
        /// </summary>
        protected void ProcessArrowAction(int wParam, int lParam)
        {
            lockMessage = ProcessKeyAction(wParam, lParam);
        }

        /// <summary>
        /// Delivers the keystroke to the window as the message it stands for, and for a key press
        /// has the character messages made from it, as the message loop would.
        /// </summary>
        protected void SendKeyToHandle(IntPtr handle, int wParam, int lParam)
        {
            if (handle == IntPtr.Zero)
                return;
            int message = KeyMessage(lParam);
            WindowsAPI.SendMessage(handle, message, (IntPtr)wParam, (IntPtr)lParam);
            if (message == WM_KEYDOWN || message == WM_SYSKEYDOWN)
            {
                WindowsAPI.MSG msg = new WindowsAPI.MSG();
                msg.hwnd = handle;
                msg.message = message;
                msg.wParam = (IntPtr)wParam;
                msg.lParam = (IntPtr)lParam;
                WindowsAPI.TranslateMessage(ref msg);
            }
        }

        /// <summary>
        /// The keystroke message for a hook's lParam: bit 31 set means the key is being released,
        /// bit 29 set means Alt is held (the WM_SYS* messages).
        /// </summary>
        internal static int KeyMessage(int lParam)
        {
            bool alt = (lParam & 0x20000000) != 0;
            if (KeyReleased(lParam))
                return alt ? WM_SYSKEYUP : WM_KEYUP;
            return alt ? WM_SYSKEYDOWN : WM_KEYDOWN;
        }

        private static bool KeyReleased(int lParam)
        {
            return lParam < 0;
        }

        /// <summary>
        /// Sends the command to the focused window and its parents, up to the first one that
        /// answers (a region form); 0 when none does.
        /// </summary>
        private static int AskFocusedForm(ObdelixCommand command, IntPtr lParam)
        {
            for (IntPtr hwnd = WindowsAPI.GetFocus(); hwnd != IntPtr.Zero; hwnd = WindowsAPI.GetParent(hwnd))
            {
                int answer = (int)WindowsAPI.SendMessage(hwnd, (int)SubclassMessages.msgObdelixCommand, (IntPtr)(int)command, lParam);
                if (answer != 0)
                    return answer;
            }
            return 0;
        }
    }
}
