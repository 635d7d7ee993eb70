/*
 * Holds one shared WinAPIMessage for each named custom window message, each built from its name
 * string. All members are static, so the whole program uses the same instances.
 */
using System.Windows.Forms;

namespace ObroVik.Extensions
{
  #region DelinitionCustomProcedures
  /// <summary>
  /// Static field initializers run once, in the order written, before the first use of a static
  /// field of this class.
  /// </summary>
  internal class SubclassMessages
  {
    /// <summary>
    /// The constructor does nothing, since every member is static and is reached through the class
    /// name.
    /// </summary>
    public SubclassMessages()
    {
    }

    //system messages
    public static WinAPIMessage msgObdelixDestroyEmbededWindow = new WinAPIMessage("WM_OBDELIX_DESTROY_EMBEDED_WINDOW");
    /// <summary>
    /// Like the destroy message above, this name uses the WM_OBDELIX prefix. The names below use
    /// WM_ADX, and msgMSOBroadcastChange uses WM_MSO.
    /// </summary>
    public static WinAPIMessage msgReadingPaneHideFromSbcls = new WinAPIMessage("WM_OBDELIX_READING_PANE_HIDE_FROM_SBCLS");
    //common  service messages
    public static WinAPIMessage msgDelProc = new WinAPIMessage("WM_ADXDELPROC");
    public static WinAPIMessage msgSetOldProc = new WinAPIMessage("WM_ADXSETOLDPROC");
    public static WinAPIMessage msgSetNewProc = new WinAPIMessage("WM_ADXSETNEWPROC");
    public static WinAPIMessage msgGetContainerForm = new WinAPIMessage("WM_ADXGETCONTAINERFORM");
    public static WinAPIMessage msgAddForm = new WinAPIMessage("WM_ADXADDFORM");
    public static WinAPIMessage msgDeleteForm = new WinAPIMessage("WM_ADXDELETEFORM");
    public static WinAPIMessage msgSetContainer = new WinAPIMessage("WM_ADXSETCONTAINER");
    // Region messages
    public static WinAPIMessage msgGetAppWindowPos = new WinAPIMessage("WM_ADXGETAPPWINDOWPOS");
    public static WinAPIMessage msgGetRegionParam = new WinAPIMessage("WM_ADXGETREGIONPARAM");
    public static WinAPIMessage msgUpdateFormParam = new WinAPIMessage("WM_ADXUPDATEFORMPARAM");
    public static WinAPIMessage msgSetMainPos = new WinAPIMessage("WM_ADXSETMAINPOS");
    public static WinAPIMessage msgCloseAppWindow = new WinAPIMessage("WM_ADXCLOSEAPPWINDOW");
    public static WinAPIMessage msgSetLatestProc = new WinAPIMessage("WM_ADXSETLATESTPROC");
    /// <summary>
    /// msgExists, msgExistsLayout and msgExistServiceForm are built from three different name
    /// strings, so they are separate messages despite their similar field names.
    /// </summary>
    public static WinAPIMessage msgExists = new WinAPIMessage("WM_ADXEXIST");
    public static WinAPIMessage msgExistsLayout = new WinAPIMessage("WM_ADXEXISTLAYOUT");
    public static WinAPIMessage msgExistServiceForm = new WinAPIMessage("WM_ADXEXISTSERVICEFORM");
    public static WinAPIMessage msgWMIGetControl = new WinAPIMessage("WM_ADXWMIGETCONTROL");
    public static WinAPIMessage msgWMIPosChange = new WinAPIMessage("WM_ADXWMIPOSCHANGE");
    public static WinAPIMessage msgWMISetPos = new WinAPIMessage("WM_ADXWMISETPOS");
    //Command
    public static WinAPIMessage msgObdelixCommand = new WinAPIMessage("WM_ADXCOMMAND");

    /// <summary>
    /// The only name here without the WM_OBDELIX prefix; keep the string exactly as written.
    /// </summary>
    public static WinAPIMessage msgMSOBroadcastChange = new WinAPIMessage("WM_MSO_BROADCASTCHANGE");
    public static WinAPIMessage msgSetActivate = new WinAPIMessage("WM_ADXSETACTIVATE");
    public static WinAPIMessage msgGetTypeSublass = new WinAPIMessage("WM_ADXGETTYPESUBCLASS");
    public static WinAPIMessage msgObdelixCloseButtonClick = new WinAPIMessage("WM_ADXCLOSEBUTTONCLICK");
    public static WinAPIMessage msgHideAllRegionForms = new WinAPIMessage("WM_ADXHIDEALLREGIONFORMS");

    /// <summary>
    /// The answer of a window procedure that has handled one of these messages
    /// (Utils.obdelixMessageResult).
    /// </summary>
    public const int Reply = Utils.obdelixMessageResult;
  }
  #endregion
}
