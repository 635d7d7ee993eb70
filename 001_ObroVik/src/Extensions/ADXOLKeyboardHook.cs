using System;
using System.Windows.Forms;


namespace ObroVik.Extensions
{
    /// <summary>
    ///   Represents the ADXOLKeyboardHook class which provides the functionality 
    ///   to handle the keyboard in Outlook 
    /// </summary>
    // **********************************************************************
    class ADXOLKeyboardHook : OBDELIXKeyboardHook
    {
        #region Fields (2)

        /// <summary>
        /// Arrow keys are handed to the arrow handler and never swallowed here.
        /// </summary>
        internal System.Windows.Forms.Keys[] SearchArrow = {System.Windows.Forms.Keys.Left,
										                         System.Windows.Forms.Keys.Right,
										                         System.Windows.Forms.Keys.Up,
										                         System.Windows.Forms.Keys.Down};
        /// <summary>
        /// Editing and paging keys go to the key action handler and are swallowed when it reports
        /// them handled.
        /// </summary>
        internal System.Windows.Forms.Keys[] SearchKeys = {System.Windows.Forms.Keys.Back,
									                            System.Windows.Forms.Keys.End,
									                            System.Windows.Forms.Keys.Home,
									                            System.Windows.Forms.Keys.Prior,
									                            System.Windows.Forms.Keys.Next};

        #endregion Fields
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
                lockMessage = false;
                if (code == (int)HookCode.Hc_Action)
                {
                    var wParamKey = (System.Windows.Forms.Keys)(int)wParam;
                    bool Alt = AuditKeys[System.Windows.Forms.Keys.Menu].State == AuditKeyState.csPressed && wParamKey != System.Windows.Forms.Keys.Menu;
                    bool Shift = AuditKeys[System.Windows.Forms.Keys.ShiftKey].State == AuditKeyState.csPressed && wParamKey != System.Windows.Forms.Keys.ShiftKey;
                    bool Ctrl = AuditKeys[System.Windows.Forms.Keys.ControlKey].State == AuditKeyState.csPressed && wParamKey != System.Windows.Forms.Keys.ControlKey;
                    // True only when Alt is the single modifier held, so Alt combined with Ctrl or
                    // Shift is excluded.
                    bool AltOnly = Alt && !Shift && !Ctrl;
                    bool FunctionKeys = wParamKey >= System.Windows.Forms.Keys.F1 && wParamKey <= System.Windows.Forms.Keys.F24 || wParamKey == System.Windows.Forms.Keys.Delete || wParamKey == System.Windows.Forms.Keys.Insert;
                    bool Custom = Alt || Shift || Ctrl ? true : FunctionKeys;
                    // D0 to Z spans digits and letters; with Alt alone held these count as
                    // menu-style accelerators.
                    bool AltNumberKeys = (wParamKey >= System.Windows.Forms.Keys.D0 && wParamKey <= System.Windows.Forms.Keys.Z) ? AltOnly : false;
                    bool Processed = false;

                    switch (wParamKey)
                    {
                        case System.Windows.Forms.Keys.C: 
                        case System.Windows.Forms.Keys.V:
                        case System.Windows.Forms.Keys.X:
                            // Clipboard keys are checked against the raw Ctrl state, so Ctrl+Alt+C
                            // also qualifies.
                            if (AuditKeys[System.Windows.Forms.Keys.ControlKey].State == AuditKeyState.csPressed)
                            {
                                Processed = true;
                                lockMessage = PreProcessCustomKey((int)wParam, (int)lParam, Alt);
                                // When the shortcut matcher swallows the key, the key action
                                // handler is skipped.
                                if (lockMessage) break;
                                lockMessage = ProcessKeyAction((int)wParam, (int)lParam);
                            }
                            break;
                        case System.Windows.Forms.Keys.Insert:
                            // Ctrl+Insert and Shift+Insert are the alternative copy and paste
                            // keys, handled like Ctrl+C and Ctrl+V.
                            if (AuditKeys[System.Windows.Forms.Keys.ControlKey].State == AuditKeyState.csPressed
                                || AuditKeys[System.Windows.Forms.Keys.ShiftKey].State == AuditKeyState.csPressed)
                            {
                                Processed = true;
                                lockMessage = PreProcessCustomKey((int)wParam, (int)lParam, Alt);
                                if (lockMessage) break;
                                lockMessage = ProcessKeyAction((int)wParam, (int)lParam);
                            }   
                            break;
                    }

                    // Keys already handled by the clipboard cases skip the generic routing below.
                    if (!Processed)
                    {
                        if (Array.IndexOf(SearchKeys, wParamKey) >= 0)
                        {
                            // Escape is never in SearchKeys, so this Escape test never changes the
                            // result.
                            if (ProcessKeyAction((int)wParam, (int)lParam) && wParamKey != System.Windows.Forms.Keys.Escape)
                                lockMessage = true;
                        }
                        else if (Array.IndexOf(SearchArrow, wParamKey) >= 0)
                        {
                            ProcessArrowAction((int)wParam, (int)lParam);
                        }
                        else if (Custom || AltNumberKeys || wParamKey == System.Windows.Forms.Keys.Tab)
                        {
                            lockMessage = PreProcessCustomKey((int)wParam, (int)lParam, Alt);
                        }
                    }
                    
                }
                if (lockMessage)
                {
                    // Later hooks see an empty message and the host gets 1, so the key is
                    // discarded.
                    WindowsAPI.CallNextHookEx(HookHandle, code, IntPtr.Zero, IntPtr.Zero);
                    return 1;
                }
                else
                    return WindowsAPI.CallNextHookEx(HookHandle, code, wParam, lParam);
            }
            catch (Exception ex)
            {
                Log.AddWarning("ADXOLKeyboardHook.CallbackFunction");
                Log.AddException(ex.Message, String.Format("ADXOLKeyboardHook.CallbackFunction" 
                            + " code = {0}, wParam = {1},  lParam = {2} \n{3}", 
                            code, wParam, lParam, ex.StackTrace));
                // Logs the failure and returns 0 so an error never blocks input.
                return 0;
            }
        }
    }
}
