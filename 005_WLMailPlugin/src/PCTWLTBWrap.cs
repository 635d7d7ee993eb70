/*
 * Declares the P/Invoke entry points this plugin uses to call into the native WLMailToolbar
 * library: setup and teardown, option and string lookup, spam training, sender and recipient
 * lists, filter directory locking, debug output, restart and a progress dialog. Every method is
 * static and extern, so calls go straight to the native exports named in EntryPoint. Text results
 * come back through a StringBuilder buffer paired with an int size. Several calls are paired by
 * name (Initialize and Uninitialize, Lock and Unlock, Start and Stop of the progress dialog).
 */
using System.Runtime.InteropServices;
using System.Text;


namespace WLMailPlugin
{	

	internal  class PCTWLTBWrap
	{
		[DllImport("WLMailToolbar",EntryPoint="WLMAbout")]
		public static extern void WLMAbout();

		/// <summary>
		/// Each bool parameter in these declarations is marshaled by default as a 4-byte Win32
		/// BOOL.
		/// </summary>
		[DllImport("WLMailToolbar",EntryPoint="WLMSettings")]
		public static extern bool WLMSettings(bool bShowConfigScreen);

		[DllImport("WLMailToolbar",EntryPoint="WLMTrainFiles", CharSet = CharSet.Unicode)]
		public static extern void WLMTrainFiles(string strDirectory, int nFiles, bool bSpam);

		[DllImport("WLMailToolbar",EntryPoint="WLMAddSendersToList", CharSet = CharSet.Unicode)]
		public static extern int WLMAddSendersToList(string strSenders, bool  nBlock, bool bTraing, bool bMove);

		/// <summary>
		/// sb is marshaled as a writable buffer, so it should be created with a capacity of at
		/// least nLength before the call.
		/// </summary>
		[DllImport("WLMailToolbar",EntryPoint="WLMSetForders", CharSet = CharSet.Unicode)]
		public static extern void WLMSetForders(string strFolderList, StringBuilder sb,int nLength);

		[DllImport("WLMailToolbar",EntryPoint="WLMInitialize")]
		public static extern void WLMInitialize();

		[DllImport("WLMailToolbar",EntryPoint="WLMUninitialize")]
		public static extern void WLMUninitialize();

		/// <summary>
		/// strValue should be preallocated to at least nSize characters; Unicode marshaling means
		/// the name and the buffer both use UTF-16.
		/// </summary>
		[DllImport("WLMailToolbar",EntryPoint="WLMGetStringValue",CharSet=CharSet.Unicode)]
		public static extern int WLMGetStringValue(string strName, StringBuilder strValue, int nSize);

		/// <summary>
		/// Unlike the Unicode entries, option names here and in WLMSetNumOption are marshaled as
		/// ANSI strings.
		/// </summary>
		[DllImport("WLMailToolbar",EntryPoint="WLMGetNumOption",CharSet=CharSet.Ansi)]
		public static extern int WLMGetNumOption(string strName);

		[DllImport("WLMailToolbar",EntryPoint="WLMSetNumOption",CharSet=CharSet.Ansi)]
		public static extern void WLMSetNumOption(string strName, int nValue);

		[DllImport("WLMailToolbar",EntryPoint="WLMLoadInternationalString", CharSet = CharSet.Unicode)]
		public static extern int WLMLoadInternationalString(int  nStringID,  StringBuilder  strValue, int nSize);

		[DllImport("WLMailToolbar",EntryPoint="WLMTrainCleanEmail",CharSet=CharSet.Unicode)]
		public static extern void WLMTrainCleanEmail(string strMail, string strDirectory);

		[DllImport("WLMailToolbar",EntryPoint="WLMAddRecipientsToAllow",CharSet=CharSet.Unicode)]
		public static extern void WLMAddRecipientsToAllow(string strRecipients);

		/// <summary>
		/// Two separate output buffers, each with its own size; both StringBuilders should be
		/// preallocated to those sizes.
		/// </summary>
		[DllImport("WLMailToolbar",EntryPoint="WLMGetNextFilteredURI",CharSet=CharSet.Unicode)]
		public static extern void WLMGetNextFilteredURI(StringBuilder strValue, int nSize,StringBuilder strReasonValue, int nReasonSize);

		[DllImport("WLMailToolbar",EntryPoint="WLMLockFilterFileDir")]
		public static extern int WLMLockFilterFileDir();

		[DllImport("WLMailToolbar",EntryPoint="WLMUnlockFilterFileDir")]
		public static extern void WLMUnlockFilterFileDir();

		[DllImport("WLMailToolbar",EntryPoint="WLMPCTASDebugPrint", CharSet = CharSet.Unicode)]
		public static extern void WLMPCTASDebugPrint(string strOutput);

		[DllImport("WLMailToolbar",EntryPoint="WLMPCTASDebugPrintEx", CharSet = CharSet.Unicode)]
		public static extern void WLMPCTASDebugPrintEx(string strOutput, int nValue);

		[DllImport("WLMailToolbar",EntryPoint="WLMUpdateRegisterAndRestart",CharSet=CharSet.Unicode)]
		public static extern void WLMUpdateRegisterAndRestart(string strSpamTag, int nFolderId);

		[DllImport("WLMailToolbar",EntryPoint="WLMEnsureShutdown")]
		public static extern void WLMEnsureShutdown(bool	bRestart);

		[DllImport("WLMailToolbar",EntryPoint="WLMRestart")]
		public static extern void WLMRestart();

		/// <summary>
		/// dwTotal here and dwPos in WLMSetProgressPos are unsigned 32-bit values.
		/// </summary>
		[DllImport("WLMailToolbar",EntryPoint="WLMStartProgressDlg")]
		public static extern int WLMStartProgressDlg(uint dwTotal);

		[DllImport("WLMailToolbar",EntryPoint="WLMStopProgressDlg")]
		public static extern int WLMStopProgressDlg();

		[DllImport("WLMailToolbar",EntryPoint="WLMSetProgressPos")]
		public static extern int WLMSetProgressPos(uint dwPos);
	}
}
