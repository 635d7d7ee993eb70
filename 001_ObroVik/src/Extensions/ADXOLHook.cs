using System;

namespace ObroVik.Extensions
{
    /// <summary>
    ///   Represents the ADXOLHook class which provides the functionality 
    ///   to handle the keyboard in Outlook
    /// </summary>
    // **********************************************************************
    class ADXOLHook : OBDELIXCustomHook
    {
        #region Fields (2)

        /// <summary>
        /// Created in the constructor and released in Dispose; after Dispose both fields are null
        /// and further calls do nothing.
        /// </summary>
        private ADXOLKeyboardHook obdelixOlKeyboardHook;
        private ADXOLMessageHook obdelixOLMessageHook;

        #endregion Fields

        #region Constructors (1)

        public ADXOLHook()
        {
            obdelixOlKeyboardHook = new ADXOLKeyboardHook();
            // The message hook gets a zero host handle and this object as its parent.
            obdelixOLMessageHook = new ADXOLMessageHook(IntPtr.Zero, this);
        }

        #endregion Constructors



        // ------------------------------------------------------------------
        //
        // Method : Dispose
        //
        // ------------------------------------------------------------------
        public void Dispose()
        {
            // Each field is set to null after disposal, so calling Dispose twice is harmless.
            if (obdelixOlKeyboardHook != null)
            {
                obdelixOlKeyboardHook.Dispose();
                obdelixOlKeyboardHook = null;
            }
            if (obdelixOLMessageHook != null)
            {
                obdelixOLMessageHook.Dispose();
                obdelixOLMessageHook = null;
            }
        }

        // ------------------------------------------------------------------
        //
        // Method : AddHandleHookWatchObject(IProcessHookEvent watchObject)
        //
        // Description : Add the IProcessHookEvent watchObject to the specific ADXOLMessageHook
        //
        // ------------------------------------------------------------------
        public void AddHandleHookWatchObject(IProcessHookEvent watchObject)
        {
            // A null watch object is ignored, as is any call made after Dispose.
            if (watchObject != null && obdelixOLMessageHook != null)
                obdelixOLMessageHook.AddWatchObjects(watchObject);
        }
    }
}
