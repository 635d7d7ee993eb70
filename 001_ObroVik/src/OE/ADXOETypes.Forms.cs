using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
    [ComVisible(false)]
    public delegate void OBDELIXAfterFormShowEventHandler(object sender, OBDELIXAfterFormShowEventArgs e);

    [ComVisible(false)]
    public delegate void OBDELIXBeforeFormInstanceCreateEventHandler(object sender, OBDELIXBeforeFormInstanceCreateEventArgs e);

    [ComVisible(false)]
    public delegate void OBDELIXBeforeFormShowEventHandler(object sender, OBDELIXBeforeFormShowEventArgs e);

    [ComVisible(false)]
    public delegate void OBDELIXCloseButtonClickEventHandler(object sender, OBDELIXCloseButtonClickEventArgs e);

    [ComVisible(false)]
    public delegate void OBDELIXEnterEventHandler(object sender, OBDELIXEnterEventArgs e);

    [ComVisible(false)]
    public delegate void OBDELIXErrorEventHandler(object sender, OBDELIXErrorEventArgs e);

    [ComVisible(false)]
    public delegate void OBDELIXInitializeEventHandler(object sender, OBDELIXInitializeEventArgs e);

    [ComVisible(false)]
    public delegate void OBDELIXLeaveEventHandler(object sender, OBDELIXLeaveEventArgs e);

    [ComVisible(false)]
    public delegate void OBDELIXPostMessageReceivedEventHandler(object sender, OBDELIXPostMessageReceivedEventArgs e);

    [ComVisible(false)]
    public delegate void OBDELIXSelectionChangeEventHandler(object sender, OBDELIXSelectionChangeEventArgs e);
}
