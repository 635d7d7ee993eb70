using System;
using System.Runtime.InteropServices;
using ObroVik.Extensions;

namespace ObroVik.OE
{
    /// <summary>
    /// Arguments of the forms manager's OBDELIXInitialize event.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXInitializeEventArgs : EventArgs, IDisposable
    {
        internal OBDELIXInitializeEventArgs()
        {
        }

        void IDisposable.Dispose()
        {
        }
    }

    /// <summary>
    /// Arguments of a form's OBDELIXSelectionChange event.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXSelectionChangeEventArgs : EventArgs, IDisposable
    {
        internal OBDELIXSelectionChangeEventArgs()
        {
        }

        void IDisposable.Dispose()
        {
        }
    }

    /// <summary>
    /// Arguments of a form's OBDELIXCloseButtonClick event: CloseForm hides the form (the default),
    /// DisableItem disables its forms collection item.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXCloseButtonClickEventArgs : OBDELIXCloseButtonClickEventArgsInternal
    {
        private bool disableItem = false;

        internal OBDELIXCloseButtonClickEventArgs()
        {
        }

        public bool DisableItem
        {
            get { return disableItem; }
            set { disableItem = value; }
        }
    }

    /// <summary>
    /// Arguments of a form's OBDELIXBeforeFormShow event.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXBeforeFormShowEventArgs : EventArgs
    {
        internal OBDELIXBeforeFormShowEventArgs()
        {
        }
    }

    /// <summary>
    /// Arguments of a form's OBDELIXAfterFormShow event.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXAfterFormShowEventArgs : EventArgs
    {
        internal OBDELIXAfterFormShowEventArgs()
        {
        }
    }

    /// <summary>
    /// Arguments of a form's OBDELIXEnter event (the form got the focus).
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXEnterEventArgs : EventArgs
    {
        internal OBDELIXEnterEventArgs()
        {
        }
    }

    /// <summary>
    /// Arguments of a form's OBDELIXLeave event (the form lost the focus).
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXLeaveEventArgs : EventArgs
    {
        internal OBDELIXLeaveEventArgs()
        {
        }
    }

    /// <summary>
    /// Arguments of a form's OBDELIXPostMessageReceived event: the two values posted to the form
    /// together (Utils.SendMessageCluster).
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXPostMessageReceivedEventArgs : EventArgs
    {
        private IntPtr wParam;
        private IntPtr lParam;

        internal OBDELIXPostMessageReceivedEventArgs(IntPtr wParam, IntPtr lParam)
        {
            this.wParam = wParam;
            this.lParam = lParam;
        }

        public IntPtr WParam
        {
            get { return wParam; }
        }

        public IntPtr LParam
        {
            get { return lParam; }
        }
    }
}
