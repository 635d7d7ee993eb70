using System;

namespace ObroVik.Extensions
{
    
    // **********************************************************************
    /// <summary>
    ///   Represents the ADXOEKeyboardHook class which provides the functionality 
    ///   to handle the Keyboard in Outlook Express 
    /// </summary>
    // **********************************************************************
    class ADXOEKeyboardHook : OBDELIXKeyboardHook
    {
        #region Fields (3)

        ADXOEHook fParent;
        System.Windows.Forms.Keys LastKeyPressed;
        internal System.Windows.Forms.Keys[] ShortCutHost = {
					System.Windows.Forms.Keys.Left,
					System.Windows.Forms.Keys.Right,
					System.Windows.Forms.Keys.Up,
					System.Windows.Forms.Keys.Down};

        #endregion Fields


        // ------------------------------------------------------------------
        //
        // Method : ADXOEKeyboardHook (Constructor)
        //
        // ------------------------------------------------------------------
        public ADXOEKeyboardHook(IntPtr ObdelixHostHandle, ADXOEHook parent)
        {
            HostHandle = ObdelixHostHandle;
            fParent = parent;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        // ------------------------------------------------------------------
        //
        // Method : CallbackFunction
        //
        // Description : Processes the keyboard hook notification
        //
        // ------------------------------------------------------------------
        protected override int CallbackFunction(int code, IntPtr wParam, IntPtr lParam)
        {
            try
            {
                // The flag is reset on every call so a swallow decision from an earlier key never
                // carries over to this one.
                lockMessage = false;
                if (code == (int)HookCode.Hc_Action)
                {
                    var wParamKey = (System.Windows.Forms.Keys)(int)wParam;
                    // Only a key seen as pressed is remembered, so a release does not overwrite
                    // the last pressed key.
                    if (AuditKeys[wParamKey].State == AuditKeyState.csPressed)
                        LastKeyPressed = wParamKey;
                    // A modifier counts only when it is held with another key; pressing Alt, Shift
                    // or Ctrl alone leaves its own flag false.
                    bool Alt = AuditKeys[System.Windows.Forms.Keys.Menu].State == AuditKeyState.csPressed && wParamKey != System.Windows.Forms.Keys.Menu;
                    bool Shift = AuditKeys[System.Windows.Forms.Keys.ShiftKey].State == AuditKeyState.csPressed && wParamKey != System.Windows.Forms.Keys.ShiftKey;
                    bool Ctrl = AuditKeys[System.Windows.Forms.Keys.ControlKey].State == AuditKeyState.csPressed && wParamKey != System.Windows.Forms.Keys.ControlKey;
                    // F1 to F24 form a contiguous range in Keys, so one range test covers all
                    // function keys.
                    bool FunctionKeys = wParamKey >= System.Windows.Forms.Keys.F1 && wParamKey <= System.Windows.Forms.Keys.F24 || wParamKey == System.Windows.Forms.Keys.Delete || wParamKey == System.Windows.Forms.Keys.Insert;
                    bool Custom = Alt || Shift || Ctrl ? true : FunctionKeys;
                    // Alt itself is forwarded to the focus-loss window and never reaches the host,
                    // which keeps the host's menu bar from taking it.
                    if (wParamKey == System.Windows.Forms.Keys.Menu)
                    {
                        SendKeyToHandle(fParent.LoseFocusHandle, (int)wParam, (int)lParam);
                        lockMessage = true;
                    }
                    else 
                    {
                        if (Custom)
                        {
                            lockMessage = PreProcessCustomKey((int)wParam, (int)lParam, Alt);
                            // When another instance already registered the shared atom, the key is
                            // not forwarded a second time.
                            if (!lockMessage && !fParent.HookAlreadyExists)
                            {
                                SendKeyToHandle(fParent.LoseFocusHandle, (int)wParam, (int)lParam);
                            }
                        }
                        if (!lockMessage)
                        {
                            // While a menu is open every key is forwarded and swallowed, so menu
                            // navigation goes to the receiver instead of the host.
                            if (fParent.MenuActive)
                            {
                                SendKeyToHandle(fParent.LoseFocusHandle, (int)wParam, (int)lParam);
                                lockMessage = true;
                            }
                            else if (Utils.IsWebBrowser(WindowsAPI.GetFocus()))
                            {
                                // Inside a web browser control only Tab and Escape go through
                                // shortcut matching; every other key goes to the key action
                                // handler.
                                if (wParamKey == System.Windows.Forms.Keys.Tab || wParamKey == System.Windows.Forms.Keys.Escape)
                                {
                                    lockMessage = PreProcessCustomKey((int)wParam, (int)lParam, Alt);
                                }
                                else lockMessage = ProcessKeyAction((int)wParam, (int)lParam);
                            }
                            else if (wParamKey == System.Windows.Forms.Keys.Tab)
                            {
                                lockMessage = PreProcessCustomKey((int)wParam, (int)lParam, Alt);
                            }
                            else lockMessage = ProcessKeyAction((int)wParam, (int)lParam);
                        }
                    }
                }
                if (lockMessage)
                {
                    // The chain is still called with empty parameters so later hooks are notified,
                    // but returning 1 discards the key.
                    WindowsAPI.CallNextHookEx(HookHandle, code, IntPtr.Zero, IntPtr.Zero);
                    return 1;
                }
                else
                    return WindowsAPI.CallNextHookEx(HookHandle, code, wParam, lParam);
            }
            catch (Exception ex)
            {
                Log.AddWarning("ADXOEKeyboardHook.CallbackFunction");
                Log.AddException(ex.Message, String.Format("ADXOEKeyboardHook.CallbackFunction" 
                            + " code = {0}, wParam = {1},  lParam = {2} \n{3}", 
                            code, wParam, lParam, ex.StackTrace));
                // Any exception is logged and reported as 0, which lets the key pass rather than
                // break the host's input.
                return 0;
            }
        }
    }
}
