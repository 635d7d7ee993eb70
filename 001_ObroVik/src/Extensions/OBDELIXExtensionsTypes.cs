/*
 * Declares the enums, structs, delegates and interfaces used to pass window, key, layout and theme
 * data between the managed panes and native window code. The structs carry handles as IntPtr and
 * some fields carry MarshalAs attributes, so their field order and types set the layout native
 * code sees. Several enums copy Win32 style constants and must keep their exact numbers, since the
 * number, not the name, is what gets stored or passed.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.Extensions
{
    /// <summary>
    /// Groups an item type with a window handle, a host handle and a visibility flag, the same
    /// three values plus item type that ObdelixOEShowWindowHandler takes as arguments.
    /// </summary>
    internal struct OBDELIXAuditWindowParam
    {
        public ObdelixItemType itemType;
        public IntPtr Handle;
        public IntPtr HostHandle;
        public bool Visible;
    }

    /// <summary>
    /// ComVisible(false) keeps this enum out of any COM type library the assembly exports; the same
    /// attribute on the other enums here does the same.
    /// </summary>
    [ComVisible(false)]
    internal enum OBDELIXExcelVersion
    {
        /// <summary>
        /// Values 9 to 12 are the same in the Excel, Word and host version enums, so an int taken
        /// from one maps to the same-named member in the others.
        /// </summary>
        vUnknown = 0,
        v2000 = 9,
        v2002 = 10,
        v2003 = 11,
        v2007 = 12
    }

    [ComVisible(false)]
    internal enum OBDELIXHostVersion
    {
        vUnknown = 0,
        v2000 = 9,
        v2002 = 10,
        v2003 = 11,
        v2007 = 12,
        /// <summary>
        /// These two exist only in the host enum and lie outside the 9 to 12 range shared with the
        /// other version enums.
        /// </summary>
        vOE6 = 106,
        vOEVista = 107
    }

    internal enum OBDELIXKeyFilterAction
    {
        SendToHostApplication = 3,
        SendToObdelixForm = 48
    }

    /// <summary>
    /// Snapshot of one key event: the three modifier states, the key and its numeric value, and
    /// whether it was pressed or released.
    /// </summary>
    internal struct OBDELIXKeyInfo
    {
        public bool Alt;
        public bool Control;
        public bool Shift;
        public Keys KeyCode;
        public int KeyValue;
        public AuditKeyState State;
    }

    [ComVisible(false)]
    internal enum OBDELIXOrdersLayout
    {
        olVTotal = 10,
        olHTotal = 11
    }

    [ComVisible(false)]
    internal enum OBDELIXWindowLayout
    {
        /// <summary>
        /// Non-zero members are single bits (1, 2, 4, 8, 16), but the enum has no [Flags]
        /// attribute, so ToString on a combined value gives a number, not joined names.
        /// </summary>
        Default = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        Client = 16
    }

    [ComVisible(false)]
    internal enum OBDELIXWordVersion
    {
        vUnknown = 0,
        v2000 = 9,
        v2002 = 10,
        v2003 = 11,
        v2007 = 12
    }

    internal enum ObdelixCommand
    {
        obdelixUnknown = 0,
        obdelixEmulateTab = 11,
        obdelixEmulateKey = 22,
        obdelixShortCut = 33,
        obdelixSetFocus = 44,
        obdelixFormLeave = 55,
        obdelixKeyFilter = 66,
        obdelixCreateWindowParam = 77,
        obdelixAuditWindowParam = 88,
        obdelixMenuActive = 99,
        obdelixFormFocused = 111,
        obdelixPostMessageCmd = 122,
        obdelixHideForm = 133
    }

    /// <summary>
    /// Struct fields keep declaration order by default; the handles are IntPtr, so the struct's
    /// size differs between 32-bit and 64-bit processes.
    /// </summary>
    internal struct ObdelixFormParam
    {
        /// <summary>
        /// Marshaled as an inline 60-character buffer, so a longer caption is cut to 59 characters
        /// plus the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
        public string Caption;
        public IntPtr FormHandle;
        public IntPtr AppHandle;
        public IntPtr NewWindowProc;
        public IntPtr OldWindowProc;
        public OBDELIXWindowLayout Layout;
        /// <summary>
        /// Held as int, not ObdelixItemType, so an item type must be cast to store it here.
        /// </summary>
        public int ItemType;
        public IntPtr List;
        public int Count;
        public WindowsAPI.WINDOWPOS MainPos;
    }

    internal enum ObdelixGradientDirection
    {
        gdNormal = 0,
        gdInverse = 1
    }

    internal enum ObdelixGradientStyle
    {
        gtCornerTopLeft = 0,
        gtCornerTopRight = 1,
        gtCornerBottomRight = 2,
        gtCornerBottomLeft = 3,
        gtDiagonalRising = 4,
        gtDiagonalFalling = 5,
        gtEllipse = 6,
        gtPyramid = 7,
        gtVerticalToCenter = 8,
        gtHorizontalToCenter = 9,
        gtLeftToRight = 10,
        gtTopToBottom = 11
    }

    internal enum ObdelixItemState
    {
        isUp = 0,
        isFocused = 1,
        isPressed = 2,
        isDisabled = 3
    }

    /// <summary>
    /// Values are explicit and not contiguous (28 sits between 13 and 14 in declaration order), so
    /// only the numbers matter and a new member needs a number not already used.
    /// </summary>
    internal enum ObdelixItemType
    {
        OlUnknown = 0,
        OlFolderList = 1,
        OlOutlookBar = 2,
        OlNavigationPane = 3,
        OlMail = 4,
        OlAppointment = 5,
        OlContact = 6,
        OlJournal = 7,
        OlNote = 8,
        OlTask = 9,
        OlReadingPane = 10,
        OlTodoBar = 11,
        OlMailInspector = 12,
        OlDefaultInspector = 100,
        OlWordMailInspector = 13,
        OlEnvelopeCommandBarForWordInspectorPreviwControl = 28,
        OlAppointmentInspector = 14,
        OlTaskInspector = 15,
        OlContactInspector = 16,
        OlJournalInspector = 17,
        OlWebViewPane = 18,
        OlReportInspector = 19,
        Ol10651066 = 10651066,
        Ol1067 = 1067,
        XLMain = 20,
        XLSheet = 21,
        OeMail = 22,
        OeContacts = 23,
        OeFolderList = 24,
        OePreviewPane = 25,
        OeMessageView = 26,
        OeMailInspector = 27,
        OeOutlookBar = 30,
        WDMain = 40,
        WDDocument = 41
    }

    /// <summary>
    /// Holds a message's wParam and lParam as pointer-sized values.
    /// </summary>
    internal struct ObdelixMessageCluster
    {
        public IntPtr wParam;
        public IntPtr lParam;
    }

    internal delegate void ObdelixOEShowWindowHandler(ObdelixItemType Item, IntPtr Handle, bool Visible);

    /// <summary>
    /// Marked [Flags]: pbBack | pbNext is 512 + 1024 = 1536, and pbNone (0) means no buttons.
    /// </summary>
    [Flags]
    internal enum ObdelixPaneButton
    {
        pbNone = 0,
        pbDots = 256,
        pbBack = 512,
        pbNext = 1024,
        pbMenu = 2048,
        pbClose = 4096
    }

    internal struct ObdelixRegionParam
    {
        public int Size;
        public ObdelixRegionState State;
    }

    internal enum ObdelixRegionState
    {
        ssUnknown = 0,
        ssNormal = 1,
        ssMinimize = 2
    }

    internal enum ObdelixSplitMotion
    {
        dragging = 0,
        traverse = 1
    }

    internal struct ObdelixSplitterDepth
    {
        internal int Normal;
        internal int Collapsed;
    }

    /// <summary>
    /// Backed by uint; toShowBorder and toDraw2007 are separate bits, so OR-ing them gives 24576
    /// even though there is no [Flags] attribute.
    /// </summary>
    internal enum ObdelixTaskPaneOption : uint
    {
        toShowBorder = 8192u,
        toDraw2007 = 16384u,
        toNone = 0u
    }

    internal enum ObdelixTaskPanePreset
    {
        tpsDefault = 0,
        tpsXP = 1
    }

    internal delegate void ObdelixXLCellEventHandler();

    internal struct AppWindowProperty
    {
        public IntPtr EmulateWindowHandle;
        public IntPtr WindowHandle;
        public int Offset;
        public int VisibleState;
        public IntPtr HostHandle;
        public int Layout;
        public int ItemType;
        public int ContainerType;
        /// <summary>
        /// Marshaled as a pointer to a null-terminated ANSI string, not as inline characters like
        /// Caption in ObdelixFormParam.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string Caption;
        public int HostVersion;
        public int Splitter;
        public IntPtr ReceiverHandle;
        public bool AlwaysShowHeader;
        public bool CloseButton;
    }

    internal struct AuditKey
    {
        internal bool EnableAction;
        internal AuditKeyState State;
    }

    internal enum AuditKeyState
    {
        csPressed = 15,
        csReleased = 240
    }

    /// <summary>
    /// Enabled is passed by ref, so a handler can change it and the caller reads the new value
    /// after the call returns.
    /// </summary>
    internal delegate void BtnChangeStateEvent_EventHandler(object sender, ObdelixPaneButton pb, ref bool Enabled);

    internal delegate void BtnMouseClick_EventHandler(object sender, ObdelixPaneButton pb);

    internal struct ButtonColor
    {
        public Color Border;
        public Color BorderShadow;
        public Color Background;
        public Color FocusedBegin;
        public Color FocusedEnd;
        public Color SelectedBegin;
        public Color SelectedEnd;
        public Color PaneBegin;
        public Color PaneEnd;
    }

    internal enum ButtonImageIndex
    {
        btnNext = 0,
        btnBack = 1,
        btnMenu = 2,
        btnClose = 3
    }

    internal enum DrawMode
    {
        drwThemed = 0,
        drwSimple = 1
    }

    [Flags]
    internal enum ExtendedWindowStyleFlags
    {
        WS_EX_DLGMODALFRAME = 1,
        WS_EX_NOPARENTNOTIFY = 4,
        WS_EX_TOPMOST = 8,
        WS_EX_ACCEPTFILES = 16,
        WS_EX_TRANSPARENT = 32,
        WS_EX_MDICHILD = 64,
        WS_EX_TOOLWINDOW = 128,
        WS_EX_WINDOWEDGE = 256,
        WS_EX_CLIENTEDGE = 512,
        WS_EX_CONTEXTHELP = 1024,
        WS_EX_RIGHT = 4096,
        /// <summary>
        /// The zero-valued members (WS_EX_LEFT, WS_EX_LTRREADING, WS_EX_RIGHTSCROLLBAR) set no bit;
        /// they name defaults, and HasFlag on them always returns true.
        /// </summary>
        WS_EX_LEFT = 0,
        WS_EX_RTLREADING = 8192,
        WS_EX_LTRREADING = 0,
        WS_EX_LEFTSCROLLBAR = 16384,
        WS_EX_RIGHTSCROLLBAR = 0,
        WS_EX_CONTROLPARENT = 65536,
        WS_EX_STATICEDGE = 131072,
        WS_EX_APPWINDOW = 262144,
        WS_EX_LAYERED = 524288,
        WS_EX_NOINHERITLAYOUT = 1048576,
        WS_EX_LAYOUTRTL = 4194304,
        WS_EX_COMPOSITED = 33554432,
        WS_EX_NOACTIVATE = 134217728
    }

    internal interface IInfoLog
    {
        void AddException(string mes, string detailedInfo);
        void AddSystemInfo(string info);
        void AddMessage(string mes);
        void AddWarning(string mes);
        void AddIndent();
        void RemoveIndent();
        void SetCountLastMessages(int count);
        string GetMessages();
        void ShowMessages(string caption);
        void ClearMessages();
        void Save(string fileName);
        bool SaveLogToFileByDefaultAfterAddingEachMessage { get; set; }
        string LogFileByDefault { get; set; }
        bool SaveLogToFileByDefaultWhenManagerIsDisposed { get; set; }
    }

    internal interface IProcessHookEvent
    {
        /// <summary>
        /// Takes the three parts of a window message: its number plus wParam and lParam.
        /// </summary>
        void ProcessHookEvent(int Message, IntPtr wParam, IntPtr lParam);
        bool StopWatch { get; set; }
        IntPtr HostHandle { get; }
        IntPtr WindowHandle { get; }
    }

    internal enum ThemeColorIndex
    {
        /// <summary>
        /// Unknown is -1, so 0 stays a real theme, Classic.
        /// </summary>
        Unknown = -1,
        Classic = 0,
        Luna_Blue = 1,
        Luna_Olive = 2,
        Luna_Silver = 3,
        Royale = 4,
        Office2007_Blue = 10,
        Office2007_Silver = 11,
        Office2007_Black = 12,
        Aero = 20
    }

    internal struct WindowColor
    {
        public Color Border;
        public Color Background;
        public Color Shadow;
        public Color Caption;
    }

    [Flags]
    internal enum WindowStyleFlags : uint
    {
        WS_OVERLAPPED = 0u,
        WS_POPUP = 2147483648u,
        WS_CHILD = 1073741824u,
        WS_MINIMIZE = 536870912u,
        WS_VISIBLE = 268435456u,
        WS_DISABLED = 134217728u,
        WS_CLIPSIBLINGS = 67108864u,
        WS_CLIPCHILDREN = 33554432u,
        WS_MAXIMIZE = 16777216u,
        WS_BORDER = 8388608u,
        WS_DLGFRAME = 4194304u,
        WS_VSCROLL = 2097152u,
        WS_HSCROLL = 1048576u,
        WS_SYSMENU = 524288u,
        WS_THICKFRAME = 262144u,
        WS_GROUP = 131072u,
        WS_TABSTOP = 65536u,
        /// <summary>
        /// WS_MINIMIZEBOX equals WS_GROUP and WS_MAXIMIZEBOX equals WS_TABSTOP, as in Win32; a
        /// value holding those bits can't tell which name was meant, and ToString may show either.
        /// </summary>
        WS_MINIMIZEBOX = 131072u,
        WS_MAXIMIZEBOX = 65536u
    }
}
