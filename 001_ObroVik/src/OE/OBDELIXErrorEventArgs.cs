using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
    /// <summary>
    /// Arguments of a form's OBDELIXError event; the same as the module's error arguments.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXErrorEventArgs : ADXOEErrorEventArgs
    {
        internal OBDELIXErrorEventArgs(Exception e)
            : base(e)
        {
        }
    }
}
