namespace ObroVik.Extensions
{
    /// <summary>
    ///   Represents the ADXWDHook class which provides the functionality 
    ///   to handle the keyboard in Word
    /// </summary>
    // **********************************************************************
    class ADXWDHook : OBDELIXCustomHook
    {
        #region Fields (4)

        private ADXWDKeyboardHook obdelixWdKeyboardHook;
        private ADXWDMessageHook obdelixWdMessageHook;
        internal bool MenuActive;
        private OBDELIXHostVersion fHostVersion;

        #endregion Fields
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

        #region Constructors (1)

        public ADXWDHook(int AHostVersion)
        {
            // Like the spreadsheet hook, the version is cast without validation.
            fHostVersion = (OBDELIXHostVersion)AHostVersion;
            obdelixWdMessageHook = new ADXWDMessageHook(this);
            // No host handle is passed; each hook is given only this parent.
            obdelixWdKeyboardHook = new ADXWDKeyboardHook(this);
        }

        #endregion Constructors
        #region Methods (1)

        public void Dispose()
        {
            // Keyboard first, then messages, matching the spreadsheet hook's teardown order.
            if (obdelixWdKeyboardHook != null)
            {
                obdelixWdKeyboardHook.Dispose();
            }
            if (obdelixWdMessageHook != null)
            {
                obdelixWdMessageHook.Dispose();
            }
        }
        #endregion Methods
    }
}
