/*
 * Reports whether a keyboard key is pressed or released, querying GetKeyState each time the
 * indexer is read.
 */
using System;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
    internal class OBDELIXAuditKeys
    {
        public const Int32 HightKey = 0xFF;	// for Virtual key codes

        private AuditKey auditKey;
        public AuditKey this[Keys key]
        {
            get
            {
                auditKey.EnableAction = true;
                auditKey.State = AuditKeyState.csReleased;
                Int16 i = WindowsAPI.GetKeyState((int)key);
                // Bit 0x80 of the returned value means pressed; otherwise the state stays
                // released, and EnableAction is always true.
                if ((i & 0x80) > 0) auditKey.State = AuditKeyState.csPressed;
                
               return auditKey;
            }
        }
    }
}
