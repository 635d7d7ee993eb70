/*
 * Tracks which form handle is active and tells forms when they gain or lose focus. It does this by
 * sending them msgObdelixCommand with the obdelixFormFocused command and a flag of 1 or 0.
 */
using System;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
    internal class OBDELIXCustomHook
    {
        public OBDELIXCustomHook()
        {}

        private IntPtr fActiveFormHandle = System.IntPtr.Zero;

        internal void DoFocused(IntPtr handleFocused, Boolean flagFocused)
        {
            WindowsAPI.SendMessage(handleFocused,
                (int)SubclassMessages.msgObdelixCommand, (IntPtr)ObdelixCommand.obdelixFormFocused, (IntPtr)Convert.ToInt32(flagFocused));
        }

        internal IntPtr ActiveFormHandle
        {
            get { return this.fActiveFormHandle; }
            set
            {
                // Assigning the current value sends nothing. On a change, the old form (if its
                // handle is positive) is told false before the new one (if positive) is told true;
                // assigning zero clears the active form.
                if (this.fActiveFormHandle != value)
                {
                    if ((int)this.fActiveFormHandle > 0)
                    {
                        DoFocused(this.fActiveFormHandle, false);
                        if ((int)value > 0)
                            DoFocused(value, true);
                    }
                    else
                        if ((int)value > 0)
                            DoFocused(value, true);
                    
                    this.fActiveFormHandle = value;
                }
            }
        }
    }
}
