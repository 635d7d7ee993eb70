/*
 * Declares managed views of COM interfaces for a toolbar, its buttons, menu items and a message
 * window, along with dispatch-only event interfaces and handler delegates for their click and
 * close notifications. No interface has a body here. ComImport makes the runtime find the real
 * object by each GUID and forward every call through the interop marshaler. The four command
 * interfaces are bound by vtable slot in declaration order, while the four event interfaces are
 * bound by DispId. So member order matters for the first group and DispId values for the second.
 * Several methods return further interface objects, so a caller can walk from a message window to
 * its toolbars and menus and then to single buttons and items.
 */
using System.Runtime.InteropServices;

namespace EvtaTor
{
    #region Interfaces

    /// <summary>
    /// No InterfaceType attribute is given, so the runtime treats this as a dual interface and
    /// binds each method to a vtable slot by its position. Inserting, removing or reordering a
    /// member shifts every later slot and sends calls to the wrong native method. The short cast
    /// selects the TypeLibTypeAttribute constructor that takes a raw short instead of the flags
    /// enum.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4352)))]
    [System.Runtime.InteropServices.GuidAttribute("22BAF140-264C-464B-9D58-C83B3781DD4D")]
    public interface IToolbar
    {

        /// <summary>
        /// Without PreserveSig, every method here is an HRESULT call. A failing HRESULT is raised
        /// as an exception, and a non-void return value is read from a trailing out pointer rather
        /// than from the HRESULT itself. The int parameter crosses as a plain 4-byte integer, not
        /// as a COM boolean.
        /// </summary>
        void SetShown([System.Runtime.InteropServices.InAttribute()] int show);

        /// <summary>
        /// The three strings are marshaled as BSTRs, so a null string arrives as a null BSTR. The
        /// result is an interface pointer that the runtime wraps in a callable wrapper before
        /// returning it.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.ToolbarButton CreateButton([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string name, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpNormal, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpMouseOver);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.ToolbarButton CreateSeparator();

        int GetID();

        /// <summary>
        /// Create takes only an integer id, while CreateInMsgWnd also takes the window style
        /// struct. Both are void, so a failure shows up only as an exception.
        /// </summary>
        void Create([System.Runtime.InteropServices.InAttribute()] int oeapiId);

        void CreateInMsgWnd([System.Runtime.InteropServices.InAttribute()] EvtaTor.tagWNDSTYLE wndStyle, [System.Runtime.InteropServices.InAttribute()] int oeapiId);

        void Destroy();

        void SetLargeButtons([System.Runtime.InteropServices.InAttribute()] int largeBtns);

        /// <summary>
        /// GetNextButtonID takes no argument, so any position between calls is kept on the object
        /// side. Interleaving two walks over the same toolbar cannot be told apart by the caller.
        /// </summary>
        int GetFirstButtonID();

        int GetNextButtonID();

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.ToolbarButton GetButton([System.Runtime.InteropServices.InAttribute()] int buttonId);

        /// <summary>
        /// GetButton looks up by id and GetButtonByIndex by position, so the same integer can name
        /// different buttons in the two calls.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.ToolbarButton GetButtonByIndex([System.Runtime.InteropServices.InAttribute()] int index);

        int GetHandle();

        void SetMaxTextRows([System.Runtime.InteropServices.InAttribute()] int rows);

        void EnableTooltips([System.Runtime.InteropServices.InAttribute()] int bEnable);

        void SetMaskColor([System.Runtime.InteropServices.InAttribute()] int color);

        int GetMaskColor();

        /// <summary>
        /// SetPictureSize's int is a return value read after the HRESULT check, not the HRESULT
        /// itself.
        /// </summary>
        int SetPictureSize([System.Runtime.InteropServices.InAttribute()] int cx, [System.Runtime.InteropServices.InAttribute()] int cy);

        /// <summary>
        /// The two out parameters come before the hidden return pointer, so the native method
        /// writes cx, cy and the returned int through three pointers.
        /// </summary>
        int GetPictureSize(out int cx, out int cy);
    }

    /// <summary>
    /// This is a dual interface too, and its slot order is independent of IToolbar's. The same rule
    /// about not reordering members applies.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("22BAF144-264C-464B-9D58-C83B3781DD4D")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4352)))]
    public interface IToolbarButton
    {

        /// <summary>
        /// The button is tied to its toolbar by an integer id rather than by an interface
        /// reference, so the id must come from an existing toolbar.
        /// </summary>
        void Create([System.Runtime.InteropServices.InAttribute()] int toolbarId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string name, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpNormal, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpMouseOver);

        void CreateSeparator([System.Runtime.InteropServices.InAttribute()] int toolbarId);

        void Destroy();

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.ToolbarButton CreateSubButton([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string name, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpNormal, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpMouseOver);

        int GetID();

        void SetEnabled([System.Runtime.InteropServices.InAttribute()] int enabled);

        void SetShown([System.Runtime.InteropServices.InAttribute()] int show);

        void SetName([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string name);

        void SetImageNormal([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bmpNormal);

        void SetImageMouseOver([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string bmp);

        /// <summary>
        /// Sub buttons are walked the same way as toolbar buttons. The parameterless Next call
        /// relies on position state held by the object.
        /// </summary>
        int GetFirstSubButtonID();

        int GetNextSubButtonID();

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.ToolbarButton GetSubButtonByIndex([System.Runtime.InteropServices.InAttribute()] int index);

        int IsSeparator();

        void SetPopupStyle([System.Runtime.InteropServices.InAttribute()] int popup);

        void SetCheckStyle([System.Runtime.InteropServices.InAttribute()] int check);

        /// <summary>
        /// The @ is needed only because checked is a C# keyword. The name never reaches COM, which
        /// binds this method by slot.
        /// </summary>
        void SetChecked([System.Runtime.InteropServices.InAttribute()] int @checked);

        int IsChecked();

        void SetTooltip([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string tooltip);

        int IsVisible();

        int IsEnabled();

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetName();

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.ToolbarButton CreateSubSeparator();

        /// <summary>
        /// ComAliasName records the type library name of the parameter type for tools. At run time
        /// an IPictureDisp interface pointer is passed, unlike the string taken by SetImageNormal.
        /// </summary>
        void SetPicture([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IPictureDisp")] stdole.IPictureDisp normal);

        void SetPictureMouseOver([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IPictureDisp")] stdole.IPictureDisp over);
    }

    /// <summary>
    /// This is a dual interface, so the vtable order of its members must stay as declared.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4352)))]
    [System.Runtime.InteropServices.GuidAttribute("22BAF158-264C-464B-9D58-C83B3781DD4D")]
    public interface IMenuItem
    {

        int GetID();

        /// <summary>
        /// Create, CreateBefore and CreateAt all add an item to the menu given by menuId. They
        /// differ only in how the place is chosen: by default, by a string with an int argument, or
        /// by an integer position.
        /// </summary>
        void Create([System.Runtime.InteropServices.InAttribute()] int menuId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string name);

        void Destroy();

        void CreateBefore([System.Runtime.InteropServices.InAttribute()] int menuId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string name, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string before, [System.Runtime.InteropServices.InAttribute()] int subString);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.MenuItem CreateSubItem([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string name);

        void SetEnabled([System.Runtime.InteropServices.InAttribute()] int enabled);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.MenuItem CreateSeparator();

        /// <summary>
        /// SetCheck and SetChecked are separate slots with the same signature. Swapping them in the
        /// declaration would swap which native method each call reaches.
        /// </summary>
        void SetCheck([System.Runtime.InteropServices.InAttribute()] int check);

        void SetChecked([System.Runtime.InteropServices.InAttribute()] int @checked);

        int IsChecked();

        void SetVisible([System.Runtime.InteropServices.InAttribute()] int visible);

        int IsVisible();

        int IsEnabled();

        void SetText([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string name);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetText();

        void CreateAt([System.Runtime.InteropServices.InAttribute()] int menuId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string name, [System.Runtime.InteropServices.InAttribute()] int position);
    }

    /// <summary>
    /// The message window interface is dual as well. Getters and setters for To, Cc, Bcc, subject
    /// and body each take or return a single BSTR.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4352)))]
    [System.Runtime.InteropServices.GuidAttribute("22BAF15B-264C-464B-9D58-C83B3781DD4D")]
    public interface IMsgWnd
    {

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetTo();

        void SetTo([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string address);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetCc();

        void SetCc([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string address);

        void CancelSend();

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetSubject();

        void SetSubject([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string subject);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetBody();

        int GetBodyLength();

        /// <summary>
        /// The ref makes the marshaler pass a pointer to a BSTR rather than the BSTR value, so the
        /// signature must stay ref to match the native slot. SetBodyHTML has the same shape.
        /// </summary>
        void SetBody([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string body);

        void SetBodyHTML([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string body);

        /// <summary>
        /// With the HRESULT rewrite, the struct is returned through a hidden out pointer and copied
        /// into the managed value.
        /// </summary>
        EvtaTor.tagWNDSTYLE GetWndStyle();

        void SendMail();

        void SendKey([System.Runtime.InteropServices.InAttribute()] int keyCode, [System.Runtime.InteropServices.InAttribute()] int controlCode, [System.Runtime.InteropServices.InAttribute()] int setForeground);

        int GetID();

        /// <summary>
        /// GetToolbarByIndex takes a position and GetToolbar takes an id. The two integers are not
        /// interchangeable.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.Toolbar GetToolbarByIndex([System.Runtime.InteropServices.InAttribute()] int toolbarIndex);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.Toolbar GetToolbar([System.Runtime.InteropServices.InAttribute()] int toolbarId);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.Menu GetMenu([System.Runtime.InteropServices.InAttribute()] int menuIdx);

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EvtaTor.MenuItem GetMenuItem([System.Runtime.InteropServices.InAttribute()] int itemId);

        /// <summary>
        /// The document is returned as an IDispatch-marshaled object, so the caller must cast it or
        /// use late binding to reach its members.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object GetIHTMLDocument2();

        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetBcc();

        void SetBcc([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string address);
    }
    #endregion

    /// <summary>
    /// InterfaceIsIDispatch routes calls through IDispatch by DispId, so member order does not
    /// matter here but the DispId values must match those used by the caller firing the events. A
    /// class implementing this interface can receive the notifications.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("22BAF155-264C-464B-9D58-C83B3781DD4D")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    public interface IToolbarEvents
    {

        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnToolbarButtonClicked([System.Runtime.InteropServices.InAttribute()] int buttonId);

        /// <summary>
        /// The second notification carries the message window id along with the button id, so one
        /// handler can tell which window the click came from.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnToolbarButtonMsgWndClicked([System.Runtime.InteropServices.InAttribute()] int buttonId, [System.Runtime.InteropServices.InAttribute()] int msgWndId);
    }

    /// <summary>
    /// Each delegate has the same parameter list as the dispinterface method of the same name, so a
    /// handler can be attached per notification. ComVisible(false) keeps the delegate type out of
    /// what is exposed to COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IToolbarEvents_OnToolbarButtonClickedEventHandler([System.Runtime.InteropServices.In()] int buttonId);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IToolbarEvents_OnToolbarButtonMsgWndClickedEventHandler([System.Runtime.InteropServices.In()] int buttonId, [System.Runtime.InteropServices.In()] int msgWndId);

    /// <summary>
    /// Its members have the same shape as IMenuItemEvents, but the GUIDs differ. A sink must
    /// implement the interface whose GUID the source uses, or no calls arrive.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("22BAF156-264C-464B-9D58-C83B3781DD4D")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    public interface IToolbarButtonEvents
    {

        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnClick();

        /// <summary>
        /// OnMsgWndClick passes only the message window id, because the sink is already tied to one
        /// button.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnMsgWndClick([System.Runtime.InteropServices.InAttribute()] int msgWndId);
    }

    /// <summary>
    /// This delegate takes no parameters, matching OnClick.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IToolbarButtonEvents_OnClickEventHandler();

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IToolbarButtonEvents_OnMsgWndClickEventHandler([System.Runtime.InteropServices.In()] int msgWndId);

    /// <summary>
    /// This is the menu item's own event interface, matched to its source by GUID and then by
    /// DispId 1 and 2.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("22BAF157-264C-464B-9D58-C83B3781DD4D")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMenuItemEvents
    {

        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnClick();

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnMsgWndClick([System.Runtime.InteropServices.InAttribute()] int msgWndId);
    }

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IMenuItemEvents_OnClickEventHandler();

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IMenuItemEvents_OnMsgWndClickEventHandler([System.Runtime.InteropServices.In()] int msgWndId);

    /// <summary>
    /// Three notifications are declared with DispIds 1 to 3. They report toolbar and menu clicks
    /// inside a message window and the window's closing.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.GuidAttribute("22BAF15A-264C-464B-9D58-C83B3781DD4D")]
    public interface IMsgWndEvents
    {

        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnToolbarButtonClicked([System.Runtime.InteropServices.InAttribute()] int toolbarId, [System.Runtime.InteropServices.InAttribute()] int buttonId);

        /// <summary>
        /// The menu is named by index and the item by id, the same split of keys that GetMenu and
        /// GetMenuItem use on IMsgWnd.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnMenuItemClicked([System.Runtime.InteropServices.InAttribute()] int menuIndex, [System.Runtime.InteropServices.InAttribute()] int menuItemId);

        /// <summary>
        /// isMainWindow arrives as an int, so a handler reads it as a number rather than as a bool.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void OnClose([System.Runtime.InteropServices.InAttribute()] int isMainWindow);
    }

    /// <summary>
    /// The handler parameters follow the dispinterface order, toolbar id first and button id
    /// second. Swapping them would silently mix up the two values.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IMsgWndEvents_OnToolbarButtonClickedEventHandler([System.Runtime.InteropServices.In()] int toolbarId, [System.Runtime.InteropServices.In()] int buttonId);

    /// <summary>
    /// Its parameters mirror OnMenuItemClicked: the menu index first, then the item id.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IMsgWndEvents_OnMenuItemClickedEventHandler([System.Runtime.InteropServices.In()] int menuIndex, [System.Runtime.InteropServices.In()] int menuItemId);

    /// <summary>
    /// This delegate receives the same int flag as OnClose, unchanged.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IMsgWndEvents_OnCloseEventHandler([System.Runtime.InteropServices.In()] int isMainWindow);
}
