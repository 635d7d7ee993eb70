#pragma warning disable CS1591

namespace EvtaTor
{
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("EvtaTor.IToolbarButtonEvents\0\0")]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.Guid("22BAF148-264C-464B-9D58-C83B3781DD4D")]
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public partial class ToolbarButtonClass : global::EvtaTor.IToolbarButton, global::EvtaTor.ToolbarButton, global::EvtaTor.IToolbarButtonEvents_Event
    {
        /// <summary>
        /// ComImport with a Guid means that constructing ToolbarButtonClass with new activates the
        /// COM object registered under that CLSID. ClassInterfaceType.None means no class interface
        /// is generated, so callers reach the object only through the interfaces listed on the
        /// class. The ComSourceInterfaces string names the event interface and ends with the double
        /// null that the attribute's list format requires. IToolbarButtonEvents_Event exposes those
        /// COM events as .NET events. Create takes a toolbar id as an int plus three strings, each
        /// marshaled as a BSTR for the length of the call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Create([global::System.Runtime.InteropServices.In()] int toolbarId, [global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string name, [global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpNormal, [global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpMouseOver);
        /// <summary>
        /// Takes only the toolbar id, with no caption or bitmaps, and returns nothing. Compare
        /// ToolbarClass.CreateSeparator and CreateSubSeparator below, which take no id and return a
        /// ToolbarButton.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CreateSeparator([global::System.Runtime.InteropServices.In()] int toolbarId);
        /// <summary>
        /// No method here has PreserveSig, so a failing HRESULT from the COM side surfaces as an
        /// exception rather than a return value. That holds for every method in the three classes.
        /// Destroy is a COM call only and does not release the runtime callable wrapper itself.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Destroy();
        /// <summary>
        /// The child comes back as a ToolbarButton interface wrapped by the runtime, not as a
        /// ToolbarButtonClass. Unlike Create, no toolbar id is passed, because the call is made on
        /// the parent button.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.ToolbarButton CreateSubButton([global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string name, [global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpNormal, [global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpMouseOver);
        /// <summary>
        /// Returns a plain int; ToolbarClass.GetButton takes an int buttonId to find a button
        /// again.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetID();
        /// <summary>
        /// The flag is an int rather than bool, so it crosses as a raw 32-bit value. SetShown,
        /// SetPopupStyle, SetCheckStyle and SetChecked work the same way, and IsSeparator,
        /// IsChecked, IsVisible and IsEnabled likewise return int, not bool.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetEnabled([global::System.Runtime.InteropServices.In()] int enabled);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetShown([global::System.Runtime.InteropServices.In()] int show);
        /// <summary>
        /// The marshaler allocates the BSTR for the call and frees it afterwards, so the COM side
        /// must copy the text if it keeps it. GetName reads a name back.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetName([global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string name);
        /// <summary>
        /// Takes the normal image as a string. SetPicture, below, is the alternative that takes an
        /// IPictureDisp object instead.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetImageNormal([global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpNormal);
        /// <summary>
        /// String counterpart of SetPictureMouseOver. The parameter is named bmp here, while Create
        /// names the matching argument bmpMouseOver.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetImageMouseOver([global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bmp);
        /// <summary>
        /// GetFirstSubButtonID and GetNextSubButtonID take no arguments, so the position of a walk
        /// over sub-buttons must be kept inside the COM object between the two calls, not by the
        /// caller.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetFirstSubButtonID();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetNextSubButtonID();
        /// <summary>
        /// Looks a child up by an int position, not by an id from the First/Next walk. The result
        /// is a ToolbarButton interface wrapper.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.ToolbarButton GetSubButtonByIndex([global::System.Runtime.InteropServices.In()] int index);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int IsSeparator();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetPopupStyle([global::System.Runtime.InteropServices.In()] int popup);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetCheckStyle([global::System.Runtime.InteropServices.In()] int check);
        /// <summary>
        /// The @ prefix is needed because checked is a C# keyword. It changes only the C# spelling
        /// of the parameter.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetChecked([global::System.Runtime.InteropServices.In()] int @checked);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int IsChecked();
        /// <summary>
        /// ToolbarClass has its own EnableTooltips switch, which takes an int flag.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetTooltip([global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string tooltip);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int IsVisible();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int IsEnabled();
        /// <summary>
        /// The returned BSTR is copied into a managed string and freed by the marshaler, so the
        /// caller has nothing to release. A null BSTR arrives as a null string.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetName();
        /// <summary>
        /// Unlike CreateSeparator above, which takes a toolbar id and returns void, this takes no
        /// arguments and returns the new child as a ToolbarButton.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.ToolbarButton CreateSubSeparator();
        /// <summary>
        /// ComAliasName only records the type library's name for the parameter type and does not
        /// change marshaling. The picture goes across as an IPictureDisp interface pointer, not as
        /// a string.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetPicture([global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface), global::System.Runtime.InteropServices.ComAliasName("stdole.IPictureDisp")] global::stdole.IPictureDisp normal);
        /// <summary>
        /// Object counterpart of SetImageMouseOver, taking an IPictureDisp like SetPicture.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetPictureMouseOver([global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface), global::System.Runtime.InteropServices.ComAliasName("stdole.IPictureDisp")] global::stdole.IPictureDisp over);
    }
    
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("EvtaTor.IToolbarEvents\0\0")]
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [global::System.Runtime.InteropServices.Guid("22BAF145-264C-464B-9D58-C83B3781DD4D")]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class ToolbarClass : global::EvtaTor.IToolbar, global::EvtaTor.Toolbar, global::EvtaTor.IToolbarEvents_Event
    {
        /// <summary>
        /// ToolbarClass is activated the same way as ToolbarButtonClass, but under its own CLSID
        /// and with IToolbarEvents as its event source. Toolbar objects also come back from
        /// WLMailApiClass.CreateToolbar, GetDefaultToolbar and the InMsgWnd variants as Toolbar
        /// interface wrappers, not only from new.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetShown([global::System.Runtime.InteropServices.In()] int show);
        /// <summary>
        /// Takes the same three strings as ToolbarButtonClass.Create, but no toolbar id, since the
        /// toolbar is the object being called. The new button returns as a ToolbarButton interface.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.ToolbarButton CreateButton([global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string name, [global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpNormal, [global::System.Runtime.InteropServices.In(), global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpMouseOver);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.ToolbarButton CreateSeparator();
        /// <summary>
        /// The int returned matches by type the toolbarId parameters of ToolbarButtonClass.Create
        /// and WLMailApiClass.GetToolbar.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetID();
        /// <summary>
        /// Create and CreateInMsgWnd both take the same int oeapiId. CreateInMsgWnd adds a
        /// tagWNDSTYLE argument in front of it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Create([global::System.Runtime.InteropServices.In()] int oeapiId);
        /// <summary>
        /// tagWNDSTYLE is an ordinary enum marshaled as its underlying 32-bit int, so an ORed value
        /// such as 1 | 2 = 3 passes through as the raw number 3.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void CreateInMsgWnd([global::System.Runtime.InteropServices.In()] global::EvtaTor.tagWNDSTYLE wndStyle, [global::System.Runtime.InteropServices.In()] int oeapiId);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Destroy();
        /// <summary>
        /// Int flag, passed through unchanged like the other int flags.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetLargeButtons([global::System.Runtime.InteropServices.In()] int largeBtns);
        /// <summary>
        /// As with the sub-button walk, the cursor for GetFirstButtonID and GetNextButtonID lives
        /// in the COM object, since neither call takes a position.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetFirstButtonID();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetNextButtonID();
        /// <summary>
        /// GetButton looks up by id and GetButtonByIndex by position. Both return a ToolbarButton
        /// interface wrapper.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.ToolbarButton GetButton([global::System.Runtime.InteropServices.In()] int buttonId);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.ToolbarButton GetButtonByIndex([global::System.Runtime.InteropServices.In()] int index);
        /// <summary>
        /// Returns the handle as an int, not an IntPtr, so a caller handing it to a Win32 API must
        /// convert it, e.g. new IntPtr(value).
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetHandle();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetMaxTextRows([global::System.Runtime.InteropServices.In()] int rows);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void EnableTooltips([global::System.Runtime.InteropServices.In()] int bEnable);
        /// <summary>
        /// The color crosses as a single int. GetMaskColor reads the value back as an int.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetMaskColor([global::System.Runtime.InteropServices.In()] int color);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetMaskColor();
        /// <summary>
        /// Unlike the other setters it returns an int. Because failing HRESULTs are already turned
        /// into exceptions, this int is the COM method's out-retval value, not the HRESULT.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int SetPictureSize([global::System.Runtime.InteropServices.In()] int cx, [global::System.Runtime.InteropServices.In()] int cy);
        /// <summary>
        /// cx and cy are written by the COM side through out parameters, and the int result is
        /// again the retval. A caller writes e.g. GetPictureSize(out var w, out var h).
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetPictureSize(out int cx, out int cy);
    }
    
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.ComSourceInterfaces("EvtaTor.IWLMailApiEvents\0\0")]
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [global::System.Runtime.InteropServices.Guid("22BAF138-264C-464B-9D58-C83B3781DD4D")]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class WLMailApiClass : global::EvtaTor.IWLMailApi, global::EvtaTor.WLMailApi, global::EvtaTor.IWLMailApiEvents_Event
    {
        /// <summary>
        /// WLMailApiClass is activated under its own CLSID with IWLMailApiEvents as its event
        /// source, and it is where Toolbar, Menu, MenuItem and MsgWnd wrappers are obtained. GetID
        /// returns an int with no argument.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetID();
        /// <summary>
        /// Takes an int index, not an id. The Menu comes back as an interface wrapper.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.Menu GetMenu([global::System.Runtime.InteropServices.In()] int index);
        /// <summary>
        /// Takes an id of the kind GetFirstMsgWndID, GetNextMsgWndID and GetActiveMsgWndID return
        /// as ints.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.MsgWnd GetMsgWnd([global::System.Runtime.InteropServices.In()] int msgWndId);
        /// <summary>
        /// Like CreateToolbar below, but with a tagWNDSTYLE argument. The value can be an ORed
        /// combination, such as DALVEZA_ALL_MSG_WND.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.Toolbar CreateToolbarInMsgWnd([global::System.Runtime.InteropServices.In()] global::EvtaTor.tagWNDSTYLE wndStyle);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.Toolbar GetDefaultToolbarInMsgWnd([global::System.Runtime.InteropServices.In()] global::EvtaTor.tagWNDSTYLE wndStyle);
        /// <summary>
        /// The message-window walk keeps its position in the COM object, the same way as the
        /// toolbar and button walks.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetFirstMsgWndID();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetNextMsgWndID();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetActiveMsgWndID();
        /// <summary>
        /// All three arguments cross as plain ints, including setForeground, which follows the same
        /// int-flag convention as the toolbar setters.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SendKey([global::System.Runtime.InteropServices.In()] int keyCode, [global::System.Runtime.InteropServices.In()] int controlCode, [global::System.Runtime.InteropServices.In()] int setForeground);
        /// <summary>
        /// CreateToolbar and GetDefaultToolbar take no window style. Their InMsgWnd counterparts
        /// above take one.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.Toolbar CreateToolbar();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.Toolbar GetDefaultToolbar();
        /// <summary>
        /// Ids from this walk are what GetToolbar takes back.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetFirstToolbarID();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetNextToolbarID();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.Toolbar GetToolbar([global::System.Runtime.InteropServices.In()] int toolbarId);
        /// <summary>
        /// Existing Toolbar wrappers held by the caller remain .NET objects after this call. Only
        /// the COM side acts on the removal.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void RemoveAllToolbars();
        /// <summary>
        /// GetFirstMenuItemID and GetNextMenuItemID walk with a cursor held in the COM object.
        /// GetMenuItem turns an id back into a MenuItem wrapper.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetFirstMenuItemID();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetNextMenuItemID();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.MenuItem GetMenuItem([global::System.Runtime.InteropServices.In()] int itemId);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void RemoveAllMenuItems();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SendAndReceiveMessages();
        /// <summary>
        /// This is a COM method on this object, not the Win32 SendMessage function. It takes a
        /// folder id and a message id as ints, the same types GetSelectedFolderID and
        /// GetCurrentMessageID return.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SendMessage([global::System.Runtime.InteropServices.In()] int folderId, [global::System.Runtime.InteropServices.In()] int msgId);
        /// <summary>
        /// Returns the window as an int, like ToolbarClass.GetHandle.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetMainWindow();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetSelectedFolderID();
        /// <summary>
        /// The selected-message walk keeps its cursor in the COM object, like the other First/Next
        /// pairs.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetFirstSelectedMessageID();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetNextSelectedMessageID();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetCurrentMessageID();
        /// <summary>
        /// SetSelectedMessageID and AddSelectedMessageID are separate entry points that each take
        /// one message id. IsAnyMessageSelected reports the selection state as an int.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetSelectedMessageID([global::System.Runtime.InteropServices.In()] int msgId);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void AddSelectedMessageID([global::System.Runtime.InteropServices.In()] int msgId);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int IsAnyMessageSelected();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetSelectedFolderID([global::System.Runtime.InteropServices.In()] int selFolderId);
        /// <summary>
        /// OpenCurrentMessage and ComposeMessage take no arguments, so any message or window they
        /// act on is chosen by state held in the COM object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OpenCurrentMessage();
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ComposeMessage();
        /// <summary>
        /// GetMsgWndMenu and GetMsgWndMenuItem are the window-style counterparts of GetMenu and
        /// GetMenuItem. Each takes a tagWNDSTYLE ahead of the index or id.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.Menu GetMsgWndMenu([global::System.Runtime.InteropServices.In()] global::EvtaTor.tagWNDSTYLE wndStyle, [global::System.Runtime.InteropServices.In()] int index);
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern global::EvtaTor.MenuItem GetMsgWndMenuItem([global::System.Runtime.InteropServices.In()] global::EvtaTor.tagWNDSTYLE wndStyle, [global::System.Runtime.InteropServices.In()] int itemId);
    }
    
    /// <summary>
    /// The values group by their high byte. The four message codes are 0x100 plus 0x01, 0x04, 0x08
    /// and 0x10, and the four folder codes are 0x200 plus 0x01, 0x04, 0x20 and 0x40, so masking
    /// with 0x100 or 0x200 separates the two groups. There is no zero member, so
    /// default(tagDATABASE_TRANSACTION) is 0, which matches no named value.
    /// </summary>
    public enum tagDATABASE_TRANSACTION
    {
        
        /// <summary>
        /// 257 = 0x100 + 0x01.
        /// </summary>
        DALVEZA_TR_INSERT_MESSAGE = 257,
        
        DALVEZA_TR_DELETE_MESSAGE = 260,
        
        DALVEZA_TR_UNREAD_MESSAGE = 264,
        
        DALVEZA_TR_READ_MESSAGE = 272,
        
        /// <summary>
        /// 513 = 0x200 + 0x01, the folder-group counterpart of DALVEZA_TR_INSERT_MESSAGE.
        /// </summary>
        DALVEZA_TR_INSERT_FOLDER = 513,
        
        DALVEZA_TR_DELETE_FOLDER = 516,
        
        DALVEZA_TR_RENAME_FOLDER = 544,
        
        /// <summary>
        /// 576 = 0x200 + 0x40, the highest value in the enum.
        /// </summary>
        DALVEZA_TR_MOVE_FOLDER = 576,
    }
    
    /// <summary>
    /// Each named kind other than DALVEZA_MSG_INVALID and DALVEZA_ALL_MSG_WND is a single bit (1,
    /// 2, 4, 8, 16), so kinds can be ORed together. The type has no [Flags] attribute, so ToString
    /// on a combination with no named member, such as 3, gives the number rather than member names.
    /// </summary>
    public enum tagWNDSTYLE
    {
        
        /// <summary>
        /// Zero is the enum's default, so an uninitialized field of this type holds
        /// DALVEZA_MSG_INVALID.
        /// </summary>
        DALVEZA_MSG_INVALID = 0,
        
        DALVEZA_MSG_DETAIL_WND = 1,
        
        DALVEZA_MSG_SEND_WND = 2,
        
        DALVEZA_CURRENT_MSG_WND = 4,
        
        /// <summary>
        /// This is the only single-bit kind not included in DALVEZA_ALL_MSG_WND.
        /// </summary>
        DALVEZA_EMPTY_MSG_WND = 8,
        
        DALVEZA_OTHER_WND = 16,
        
        /// <summary>
        /// 23 = 16 + 4 + 2 + 1, leaving out bit 8. So (DALVEZA_ALL_MSG_WND &amp;
        /// DALVEZA_EMPTY_MSG_WND) is 0, while ANDing it with any of the other four bits gives that
        /// bit back.
        /// </summary>
        DALVEZA_ALL_MSG_WND = 23,
    }
}
#pragma warning restore CS1591
