/*
 * Declares the public enums and event delegates of the mail add-in API. Every public type is
 * ComVisible(false), and OBDELIXOlFormType is internal. Most folder, item and inspector delegates
 * take the sender plus the affected folder, mail item, inspector or event arguments, while
 * OBDELIX_OnNewMail passes only the item and ADXOEError_EventHandler only its event arguments.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
    [ComVisible(false)]
    public delegate void ADXOEError_EventHandler(ADXOEErrorEventArgs e);

    [ComVisible(false)]
    public delegate void ADXOEEvents_EventHandler(object sender, EventArgs e);

    [ComVisible(false)]
    public enum ADXOEExplorerCachingStrategy
    {
        None = 0,
        NewInstanceForEachFolder = 1,
        OneInstanceForAllFolders = 2
    }

    /// <summary>
    /// Marked [Flags], but Mail (1) is the only bit, so Unknown (0) means no item type.
    /// </summary>
    [ComVisible(false)]
    [Flags]
    public enum ADXOEExplorerItemTypes
    {
        Unknown = 0,
        Mail = 1
    }

    [ComVisible(false)]
    public enum ADXOEExplorerLayout
    {
        /// <summary>
        /// The explorer and inspector layout enums share values 0 to 4 for the same names, so those
        /// five members convert between them by number.
        /// </summary>
        Unknown = 0,
        TopSubpane = 1,
        BottomSubpane = 2,
        RightSubpane = 3,
        LeftSubpane = 4,
        TopPreviewPane = 5,
        BottomPreviewPane = 6,
        LeftPreviewPane = 7,
        RightPreviewPane = 8,
        BottomFolderList = 9,
        BottomOutlookBar = 10,
        BottomContact = 11
    }

    [ComVisible(false)]
    public enum ADXOEHostApp
    {
        OutlookExpress = 0,
        WindowsMail = 1
    }

    /// <summary>
    /// Flags: Read | Compose is 1 + 2 = 3, covering both kinds of inspector, and Unknown (0) is
    /// neither.
    /// </summary>
    [ComVisible(false)]
    [Flags]
    public enum ADXOEInspectorItemTypes
    {
        Unknown = 0,
        Read = 1,
        Compose = 2
    }

    [ComVisible(false)]
    public enum ADXOEInspectorLayout
    {
        Unknown = 0,
        TopSubpane = 1,
        BottomSubpane = 2,
        RightSubpane = 3,
        LeftSubpane = 4
    }

    [ComVisible(false)]
    public enum ADXOESplitter
    {
        None = 0,
        Standard = 1
    }

    /// <summary>
    /// Internal, so unlike the enums around it, this one is not part of the public API.
    /// </summary>
    internal enum OBDELIXOlFormType
    {
        Unknown = 0,
        Explorer = 1,
        Inspector = 2
    }

    [ComVisible(false)]
    public delegate void OBDELIX_OnFolderAdd(object sender, ADXOEFolder folder);

    [ComVisible(false)]
    public delegate void OBDELIX_OnFolderChange(object sender, ADXOEFolder folder);

    [ComVisible(false)]
    public delegate void OBDELIX_OnFolderRemove(object sender, ADXOEFolder folder);

    [ComVisible(false)]
    public delegate void OBDELIX_OnFolderSwitch(object sender);

    [ComVisible(false)]
    public delegate void OBDELIX_OnInspectorClose(object sender);

    [ComVisible(false)]
    public delegate void OBDELIX_OnInspectorSend(object sender, ADXOEInspectorEventArgs e);

    [ComVisible(false)]
    public delegate void OBDELIX_OnItemAdd(object sender, ADXOEMailItem item);

    [ComVisible(false)]
    public delegate void OBDELIX_OnItemChange(object sender, ADXOEMailItem item);

    [ComVisible(false)]
    public delegate void OBDELIX_OnItemRemove(object sender, ADXOEMailItem item);

    [ComVisible(false)]
    public delegate void OBDELIX_OnNewInspector(object sender, ADXOEInspector inspector);

    /// <summary>
    /// Unlike the other item delegates, this one carries no sender.
    /// </summary>
    [ComVisible(false)]
    public delegate void OBDELIX_OnNewMail(ADXOEMailItem item);

    [ComVisible(false)]
    public delegate void OBDELIX_OnSelectionChange(object sender);

    [ComVisible(false)]
    public enum BodyFormats
    {
        FormatUnspecified = 0,
        FormatPlain = 1,
        FormatHTML = 2,
        FormatMixed = 3
    }

    [ComVisible(false)]
    public enum ButtonImageSizes
    {
        Small = 0,
        Normal = 1,
        Large = 2
    }

    [ComVisible(false)]
    public enum ButtonStyle
    {
        bsButton = 0,
        bsCheckedButton = 1,
        bsButtonPopup = 2,
        bsSplitButtonPopup = 3
    }

    [ComVisible(false)]
    public enum DefaultFolders
    {
        /// <summary>
        /// FolderCustom is 0, so a default-initialized DefaultFolders value reads as a custom
        /// folder, not one of the standard ones.
        /// </summary>
        FolderCustom = 0,
        FolderInbox = 1,
        FolderOutbox = 2,
        FolderSentMail = 3,
        FolderDeletedItems = 4,
        FolderDrafts = 5
    }
}
