/*
 * Declares managed views of COM types from a type library so C# can call a mail component: an
 * IMessage interface over a single message and its int-addressed body parts, plus two creatable
 * classes for mail accounts and an account manager. None of these methods has a managed body; each
 * InternalCall declaration is forwarded by the runtime through the COM interface pointer, and BStr
 * marshaling converts strings in both directions. Several members come in GetFirst/GetNext pairs
 * where the Next call takes no handle, so the enumeration position is held inside the COM object
 * and the First call has to come first.
 */
namespace SelviTia
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  
  /// <summary>
  /// A ComImport interface has no InterfaceType attribute here, so it is treated as dual, and its
  /// members map to vtable slots in declaration order; reordering, inserting or removing a member
  /// shifts every later slot and makes calls land on the wrong native method.
  /// </summary>
  [ComImport()]
  [Guid("22BAF0B5-264C-464B-9D58-C83B3781DD4C")]
  [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
  public interface IMessage
  {
    /// <summary>
    /// No member sets PreserveSig, so a failing HRESULT from the COM call is raised as a .NET
    /// exception, and the int returned here is the method's retval, not the HRESULT.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetID();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetFolderID();
        
    /// <summary>
    /// The BSTR returned by the COM side is turned into a managed string by the marshaler, so
    /// callers never handle the native BSTR themselves.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetSubject();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetNormalSubject();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDisplayTo();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDisplayFrom();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetState();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetState([In()] int state);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int MarkAsRead();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int MarkAsUnread();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int Delete([In()] int permanent);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetSourceLength();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAllSource();
        
    /// <summary>
    /// The limit is passed as a plain int across the COM boundary, and the result still comes back
    /// as a single BSTR-marshaled string.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetSource([In()] int maxBytesToRead);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetHeader();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetHeaderLength();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetAllBody();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetBody([In()] int maxBytesToRead);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetBodyLength();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    void GetContentReset();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int HasNormalPriority();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int HasLowPriority();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int HasHighPriority();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetHTMLBody();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetPlainBody();
        
    /// <summary>
    /// Body parts are identified by plain int handles; a handle obtained here is what the body
    /// accessors below take as bodyHandle, and passing a previous handle back in is how this call
    /// is chained.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetBodyHandle([In()] int prevBodyHandle, [In()] tagBODYLOCATION bodyLoc);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int InsertBody([In()] int bodyHandle, [In()] tagBODYLOCATION bodyLoc);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int DeleteBody([In()] int bodyHandle, [In()] tagBODYDELFLAGS flags);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int IsBodyContentType([In()] int bodyHandle, [In(), MarshalAs(UnmanagedType.BStr)] string priContentType, [In(), MarshalAs(UnmanagedType.BStr)] string secContentType);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetBodyPrimaryContentType([In()] int bodyHandle);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetBodySecondaryContentType([In()] int bodyHandle);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetBodyDisplayName([In()] int bodyHandle);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetBodyText([In()] int bodyHandle);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int SetBodyText([In()] int bodyHandle, [In(), MarshalAs(UnmanagedType.BStr)] string bodyText, [In(), MarshalAs(UnmanagedType.BStr)] string priContentType, [In(), MarshalAs(UnmanagedType.BStr)] string secContentType);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int SaveBodyToFile([In()] int bodyHandle, [In(), MarshalAs(UnmanagedType.BStr)] string path, [In()] int useDefaultName);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int SetBodyFromFile([In()] int bodyHandle, [In(), MarshalAs(UnmanagedType.BStr)] string filename, [In(), MarshalAs(UnmanagedType.BStr)] string priContentType, [In(), MarshalAs(UnmanagedType.BStr)] string secContentType);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int IsBodyAttachment([In()] int bodyHandle);
        
    /// <summary>
    /// propId is an out parameter, written by the COM side, so nothing needs to be assigned before
    /// the call; GetNextBodyProp then continues from the body chosen here.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetFirstBodyProp([In()] int bodyHandle, out int propId);
        
    /// <summary>
    /// This takes no body handle, so it can only continue an enumeration whose position the COM
    /// object keeps from an earlier GetFirstBodyProp call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetNextBodyProp(out int propId);
        
    /// <summary>
    /// The string and exist are both outputs of one COM call; exist arrives through an out
    /// parameter alongside the string.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetBodyProp([In()] int bodyHandle, [In()] tagMIMEPROPID propId, out int exist);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int SetBodyProp([In()] int bodyHandle, [In()] tagMIMEPROPID propId, [In(), MarshalAs(UnmanagedType.BStr)] string propText);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int SetBodyPropByName([In()] int bodyHandle, [In(), MarshalAs(UnmanagedType.BStr)] string propName, [In(), MarshalAs(UnmanagedType.BStr)] string propText);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetBodyPropByName([In()] int bodyHandle, [In(), MarshalAs(UnmanagedType.BStr)] string propName, out int exist);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int DeleteBodyProp([In()] int bodyHandle, [In()] tagMIMEPROPID propId);

    [MethodImpl(MethodImplOptions.InternalCall)]
    int DeleteBodyPropByName([In()] int bodyHandle, [In(), MarshalAs(UnmanagedType.BStr)] string propName);
        
    /// <summary>
    /// The returned object comes back as a COM interface pointer, which the runtime wraps in a
    /// callable wrapper typed as Message.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Message Clone([In()] int folderId);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int Commit();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int Send();
        
    /// <summary>
    /// GetNextAttachment takes no arguments, so attachment enumeration state lives in the COM
    /// object and this call must precede it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetFirstAttachment();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int GetNextAttachment();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetFilename([In()] int bodyHandle);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int AttachFile([In(), MarshalAs(UnmanagedType.BStr)] string filename);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetFolderID([In()] int folderId);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int SaveAsFile([In(), MarshalAs(UnmanagedType.BStr)] string filename);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetReadOnly([In()] int readOnly);
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    int IsReadOnly();
        
    /// <summary>
    /// This is the only member returning an unsigned 32-bit value; keep it uint so the top bit is
    /// not read as a sign.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    uint GetFlags();
  }
  
  /// <summary>
  /// A ComImport class's Guid is its CLSID, and FCanCreate allows creating it with new, which
  /// activates the COM object rather than running managed code; ClassInterfaceType.None means no
  /// class interface is generated, so callers reach it through the interfaces it lists.
  /// </summary>
  [Guid("0E30DF43-9CC4-49E2-9120-BBBB0C812EF4")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport()]
  public class MailAccountClass : IMailAccount, MailAccount
  {
    /// <summary>
    /// Declared virtual extern with InternalCall, so the runtime dispatches this through the COM
    /// object instead of any managed body.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern int GetAccountId();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetAccountName();
  }
  
  /// <summary>
  /// The ComSourceInterfaces string names the event source interface and ends with a double null,
  /// the terminator that format uses; it lets the runtime connect managed handlers declared through
  /// IMailAccountManagerEvents_Event to the COM connection point.
  /// </summary>
  [Guid("F8A32D18-B50D-4E06-A06B-73BC38514AB5")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComSourceInterfaces("SelviTia.IMailAccountManagerEvents\0\0")]
  [ComImport()]
  public class MailAccountManagerClass : IMailAccountManager, MailAccountManager, IMailAccountManagerEvents_Event
  {
    /// <summary>
    /// GetNextAccount takes no arguments, so account enumeration position is kept by the COM object
    /// after this call; each returned account is wrapped as a MailAccount callable wrapper.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern MailAccount GetFirstAccount();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern MailAccount GetNextAccount();
        
    /// <summary>
    /// The current and default accounts are separate calls returning separate wrappers, so their
    /// results are not tied to the enumeration started by GetFirstAccount.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern MailAccount GetCurrentAccount();
        
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern MailAccount GetDefaultAccount();
  }
}
