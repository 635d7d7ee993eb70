namespace ObroVik.Extensions
{
    using System;
    
    /// <summary>
    ///   Represents the ADXXLHook class which provides the functionality 
    ///   to handle the worksheet selection change and keyboard in Excel
    /// </summary>
    // **********************************************************************
    class ADXXLHook : OBDELIXCustomHook
    {
        // ------------------------------------------------------------------
        //
        // BeforeCellEdit Event
        //
        // ------------------------------------------------------------------
        public event ObdelixXLCellEventHandler BeforeCellEdit
        {
            // Synchronized accessors lock on this instance so subscriptions from several threads
            // do not lose handlers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { fBeforeCellEdit += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { fBeforeCellEdit -= value; }
        }

        // ------------------------------------------------------------------
        //
        // AfterCellEdit Event
        //
        // ------------------------------------------------------------------
        public event ObdelixXLCellEventHandler AfterCellEdit
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { fAfterCellEdit += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { fAfterCellEdit -= value; }
        }

        // ------------------------------------------------------------------
        //
        // HostVersion Property
        //
        // Returns the host application version
        //
        // ------------------------------------------------------------------
        public OBDELIXHostVersion HostVersion
        {
            get
            {
                return fHostVersion;
            }
        }

        #region Fields (6)

        private ADXXLKeyboardHook obdelixXlKeyboardHook;
        private ADXXLMessageHook obdelixXlMessageHook;
        /// <summary>
        /// Set from outside the class; this class never reads it.
        /// </summary>
        internal bool MenuActive;
        ObdelixXLCellEventHandler fBeforeCellEdit;
        ObdelixXLCellEventHandler fAfterCellEdit;
        private OBDELIXHostVersion fHostVersion;

        #endregion Fields

        // ------------------------------------------------------------------
        //
        // Method : ADXXLHook (Constructor)
        //
        // ------------------------------------------------------------------
        public ADXXLHook(int AHostVersion, IntPtr AHostHandle)
        {
            // The integer is cast straight to the enum with no range check, so unknown values pass
            // through.
            fHostVersion = (OBDELIXHostVersion)AHostVersion;
            // The message hook is created before the keyboard hook; both get this object as
            // parent.
            obdelixXlMessageHook = new ADXXLMessageHook(AHostHandle, this);
            obdelixXlKeyboardHook = new ADXXLKeyboardHook(AHostHandle, this);
        }

        // ------------------------------------------------------------------
        //
        // DoBeforeCellEdit
        //
        // ------------------------------------------------------------------
        internal void DoBeforeCellEdit()
        {
            // Raised with no arguments; doing nothing is the result when there are no subscribers.
            if (fBeforeCellEdit != null) 
                fBeforeCellEdit();
        }

        // ------------------------------------------------------------------
        //
        // DoAfterCellEdit
        //
        // ------------------------------------------------------------------
        internal void DoAfterCellEdit()
        {
            if (fAfterCellEdit != null) 
                fAfterCellEdit();
        }

        // ------------------------------------------------------------------
        //
        // Method : Dispose
        //
        // Description : Free resources and removed hook
        //
        // ------------------------------------------------------------------
        public void Dispose()
        {
            // The keyboard hook is released first, so keystrokes stop before message handling
            // ends.
            if (obdelixXlKeyboardHook != null)
                obdelixXlKeyboardHook.Dispose();
            if (obdelixXlMessageHook != null)
                obdelixXlMessageHook.Dispose();
        }
    }
}
