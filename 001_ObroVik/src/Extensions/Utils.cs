/*
 * Finds native windows of a host application from managed code and sends messages to them. The
 * search methods walk the window tree with WindowsAPI.GetWindow, using GW_CHILD for the first
 * child and GW_HWNDNEXT for each sibling. They match a child by a substring or prefix of its class
 * name and caption, by its control ID, by its reply to a message, or by a class path built from
 * the parent chain. They search direct children only, or depth-first when a detail flag is set.
 * GetAppWindowHandle chains these searches and picks a lookup for each item type and host version
 * number, while GetWindowPath builds the same kind of class path upward from a window.
 * SendMessageCluster and ReceiveMessageCluster work as a pair that carries two pointer-sized
 * values through one posted message in an unmanaged block, which the receiving side frees.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;

namespace ObroVik.Extensions
{
    /// <summary>
    /// Every member is static or const, so all callers share the constants, the two caption strings
    /// and OrderLayout. There is no per-instance state.
    /// </summary>
    internal class Utils
	{
		#region INTERNAL CONST
		/// <summary>
		/// Layout sizes and message or mode codes exposed to the rest of the program. None of the
		/// methods in this class read them. Their values are only as documented by their names.
		/// </summary>
		internal const int DefaultSplitterSize = 4;
		internal const int CollapsedSplitterSize = 5;
		internal const int ContainerHeight = 20;
		internal const int spltOff = 0;
		internal const int spltStandart = 1;
		internal const int spltAdvanced = 2;
		internal const int spltButtonSize = 18;
		internal const int MinAppWindowWidth = 10;
		internal const int MinAppWindowHeight = 10;
		internal const int obdelixMessageResult = 77;
		internal const int obdelixMessage_IsContainer = 55;
		internal const int obdelixMessage_IsOneForm = 99;
		internal const int obdelixMessage_IsNET_Subclass = 101;
		internal const int obdelixMessage_IsVCL_Subclass = 202;
		internal const int HeaderHeight2000 = 19;
		internal const int HeaderHeightXP = 26;
		internal const int HeaderHeightOEVista = 23;
		internal const int DefaultTaskButtonHeight = 17;
		internal const int DefaultTaskButtonWidth = 17;
		internal const int DefaultTaskButtonOffset = 4;
		internal const int BorderSize = 1;
		internal const int ObdelixFormID = 777;
		#endregion INTERNAL CONST

        /// <summary>
        /// Caption strings are plain static fields, not readonly, so any code with access can
        /// reassign them for the whole process.
        /// </summary>
        internal static string OBDELIXOeReceiverWindowCaption = "OBDELIXOeReceiverWindow";
        public static string ObdelixWMIEmulateWindowCaption = "ObdelixWMIEmulateWindow";

        /// <summary>
        /// Process-wide mutable setting that starts as olHTotal. Any assignment changes it for
        /// every later reader, because there is only one copy.
        /// </summary>
        internal static OBDELIXOrdersLayout OrderLayout = OBDELIXOrdersLayout.olHTotal;

		#region INTERNAL

        /// <summary>
        /// Control.FromChildHandle climbs the parent chain until it meets a handle that belongs to
        /// a managed control. The test is therefore true when that nearest managed control is a
        /// WebBrowser, even if hwnd itself is a native child inside it. An unmanaged chain gives
        /// null, and the method returns false.
        /// </summary>
        internal static bool IsWebBrowser(IntPtr hwnd)
        {
            Control c = Control.FromChildHandle(hwnd);
            return (c != null && c is WebBrowser);
        }

        /// <summary>
        /// Walks from hwnd up the parent chain and reports the first ancestor (or hwnd itself) that
        /// is an OBDELIXForm. Returns false at once for invalid or hidden windows; FormHandle is left
        /// unchanged unless a form is found.
        /// </summary>
        internal static bool IsObdelixFormHandle(IntPtr hwnd, ref IntPtr FormHandle)
        {
            IntPtr Handle = hwnd;
            // Only the starting window is tested for validity and visibility. Ancestors reached in
            // the loop are not re-checked, so a visible child of a hidden form still matches.
            if (!WindowsAPI.IsWindow(Handle) || !WindowsAPI.IsWindowVisible(Handle))
                return false;

            do
            {
                // Control.FromHandle yields null for windows that no managed control owns. The
                // is-test is false for null, so native windows simply make the loop climb one
                // level.
                Control c = Control.FromHandle(Handle);
                if (c is OBDELIXForm)
                {
                    FormHandle = c.Handle;
                    return true;
                }
                else
                    Handle = WindowsAPI.GetParent(Handle);
            } while (!Handle.Equals(System.IntPtr.Zero));
            return false;
        }

        /// <summary>
        /// Packs a wParam/lParam pair into one unmanaged ObdelixMessageCluster so two values travel
        /// through the single lParam of a posted message.
        /// </summary>
        internal static void SendMessageCluster(IntPtr handle, IntPtr wParam, IntPtr lParam)
        {
            ObdelixMessageCluster Messages = new ObdelixMessageCluster();
            Messages.wParam = wParam;
            Messages.lParam = lParam;
            // The unmanaged block is sized from the struct layout and filled by StructureToPtr.
            // Its address travels as the message lParam, so the receiver can read both values
            // after this method has returned.
            IntPtr Temp = Marshal.AllocHGlobal(Marshal.SizeOf(Messages));
            Marshal.StructureToPtr(Messages, Temp, false);
            // Ownership of the block passes to the window once PostMessage is attempted.
            // ReceiveMessageCluster frees it on the receiving side, so each such message must be
            // read through that method exactly once. When the target is not a window, nothing is
            // posted and the block is freed here.
            if (WindowsAPI.IsWindow(handle))
                WindowsAPI.PostMessage(handle, (int)SubclassMessages.msgObdelixCommand, (IntPtr)ObdelixCommand.obdelixPostMessageCmd, Temp);
            else
                Marshal.FreeHGlobal(Temp);
        }

        /// <summary>
        /// Counterpart of SendMessageCluster. It unpacks the two values from msg.LParam and frees
        /// the block. If LParam is zero, both outputs are zero and nothing is freed.
        /// </summary>
        internal static void ReceiveMessageCluster(Message msg, out IntPtr wParam, out IntPtr lParam)
        {
            wParam = IntPtr.Zero;
            lParam = IntPtr.Zero;
            if (msg.LParam != IntPtr.Zero)
            {
                // PtrToStructure copies the fields into a managed struct before the free below.
                // The returned values therefore stay usable after the memory is released.
                ObdelixMessageCluster Messages = (ObdelixMessageCluster)Marshal.PtrToStructure(msg.LParam, typeof(ObdelixMessageCluster));
                wParam = Messages.wParam;
                lParam = Messages.lParam;
                // Clear
                Marshal.FreeHGlobal(msg.LParam);
            }
        }

        /// <summary>
        /// Returns a fixed resource-style name. The dotted form matches how embedded resources are
        /// named after the assembly namespace.
        /// </summary>
        internal static string GetThemeResourceBitmapFileName()
        {
            const string OBDELIXThemeBitmapFileName = "ObroVik.OE.OBDELIXThemeBitmap.bmp";
            return OBDELIXThemeBitmapFileName;
        }

        /// <summary>
        /// Editor kinds with fixed numeric values 1 to 4. GetTextDocumentHandle only handles
        /// olEditorText and olEditorRTF and returns zero for the other two.
        /// </summary>
        internal enum OlEditorType
        {
            olEditorText = 1,
            olEditorHTML = 2,
            olEditorRTF = 3,
            olEditorWord = 4
        }

        /// <summary>
        /// Copies fourteen named fields one by one from Src into Dst. Any field of
        /// AppWindowProperty not listed here keeps Dst's old value. A field added to that type
        /// later must also be added here to be copied.
        /// </summary>
        internal static void CopyAppWindowProperty(ref AppWindowProperty Dst, AppWindowProperty Src)
        {
            Dst.WindowHandle = Src.WindowHandle;
            Dst.Offset = Src.Offset;
            Dst.VisibleState = Src.VisibleState;
            Dst.HostHandle = Src.HostHandle;
            Dst.Layout = Src.Layout;
            Dst.ItemType = Src.ItemType;
            Dst.ContainerType = Src.ContainerType;
            Dst.HostVersion = Src.HostVersion;
            Dst.Splitter = Src.Splitter;
            Dst.Caption = Src.Caption;
            Dst.ReceiverHandle = Src.ReceiverHandle;
            Dst.EmulateWindowHandle = Src.EmulateWindowHandle;
            Dst.AlwaysShowHeader = Src.AlwaysShowHeader;
            Dst.CloseButton = Src.CloseButton;
        }

        /// <summary>
        /// Every branch, including the default, yields 0, so the result is 0 for any item type. The
        /// only side effect is a warning in the log for types that the switch does not list.
        /// </summary>
        internal static int GetOffset(ObdelixItemType FItemType)
        {
            int result = 0;
            // OlMail and OlTask are handled before the switch. They skip the per-type cases but
            // end with the same result of 0.
            if ((FItemType == ObdelixItemType.OlMail) || (FItemType == ObdelixItemType.OlTask))
                result = 0;
            else
                switch (FItemType)
                {
                    case ObdelixItemType.XLSheet:
                        result = 0;
                        break;
                    case ObdelixItemType.OlFolderList:
                        result = 0;
                        break;
                    case ObdelixItemType.OlNavigationPane:
                        result = 0;
                        break;
                    case ObdelixItemType.OlReadingPane:
                        result = 0;
                        break;
                    case ObdelixItemType.OlAppointment:
                        result = 0;
                        break;
                    case ObdelixItemType.OlNote:
                        result = 0;
                        break;
                    case ObdelixItemType.OlContact:
                        result = 0;
                        break;
                    case ObdelixItemType.OlJournal:
                        result = 0;
                        break;
                    case ObdelixItemType.OlMailInspector:
                        result = 0;
                        break;
                    case ObdelixItemType.OlTodoBar:
                        result = 0;
                        break;
                    default:
                        // A missing item type reaches this branch and logs a warning, but callers
                        // still receive 0, the same as for the known types.
                        Log.AddWarning("GetOffset: Unknown ItemType");
                        result = 0;
                        break;
                }
            return result;
        }

        /// <summary>
        /// Sends or posts one message to each direct child of HWNDParent that passes the filters
        /// below. The same wparam and lparam go to every match. PostMessage queues the message and
        /// returns at once, while SendMessage waits for each target to process it before the scan
        /// goes on.
        /// </summary>
        internal static void SendMessageFindWindows(IntPtr HWNDParent, IntPtr ExcludedHandle, string WindowName, string WindowClass, int Msg, IntPtr wparam, IntPtr lparam, bool MakePostMessage)
		{
            Log.AddMessage("SendMessageFindWindows");
			// One 255-character buffer is reused for both the class name and the caption. Longer
			// names are cut to what fits.
			StringBuilder WindowText = new StringBuilder( 255 );
			String FWindowName = String.Empty;
			String FWindowClass = String.Empty; 
			IntPtr Hwnd = WindowsAPI.GetWindow(HWNDParent, (int)GetWindowConst.GW_CHILD );
			// GetWindow returns zero after the last sibling, which ends the loop. Only direct
			// children are visited, and grandchildren are never searched.
			while(Hwnd.ToInt32() > 0) 
			{
				// Reset for each child, so a failed GetClassName or GetWindowText gives an empty
				// string rather than the previous sibling's value.
				FWindowName = String.Empty;
				FWindowClass = String.Empty; 

                Log.AddMessage("Before GetClassName");
				if( WindowsAPI.GetClassName(Hwnd, WindowText, 255) > 0 ) 
				{
					FWindowClass = WindowText.ToString();
                    Log.AddMessage("After GetClassName " + FWindowClass);
				} 
                else
                    Log.AddMessage("After GetClassName _");
                // Case-insensitive pre-filter. Children whose class contains neither
                // "TadxReceiverWindow" nor "WindowsForms" are skipped before the caption is read,
                // so no message is ever sent to other classes. For example, class
                // "WindowsForms10.Window.8.app" passes and "Button" is skipped.
                if (FWindowClass.ToUpper().IndexOf("TadxReceiverWindow".ToUpper()) < 0 &&
                    FWindowClass.ToUpper().IndexOf("WindowsForms".ToUpper()) < 0 )
                {
                    Hwnd = WindowsAPI.GetWindow(Hwnd, (int)GetWindowConst.GW_HWNDNEXT);
                    continue;
                }

                Log.AddMessage("Before GetWindowText");
				if( WindowsAPI.GetWindowText(Hwnd, WindowText, 255) > 0 ) 
				{
					FWindowName = WindowText.ToString();
                    Log.AddMessage("After GetWindowText "+ FWindowName);
                }
                else
                    Log.AddMessage("After GetWindowText _");

                // Unlike the pre-filter above, these substring tests are case-sensitive. An empty
                // WindowClass or WindowName means that part matches any window.
                bool IsValidClass = (FWindowClass.IndexOf(WindowClass) >= 0 || WindowClass == String.Empty);
                bool IsValidCaption = (FWindowName.IndexOf(WindowName) >= 0 || WindowName == String.Empty);

				if( IsValidClass )
				{
					if( IsValidCaption ) 
					{
                        // The caller can pass its own handle here to keep the message from coming
                        // back to itself. IntPtr.Zero excludes nothing, because a child window
                        // handle is never zero.
                        if (Hwnd != ExcludedHandle)
                        {
                            if (MakePostMessage)
                                WindowsAPI.PostMessage(Hwnd, Msg, wparam, lparam);
                            else
                                WindowsAPI.SendMessage(Hwnd, Msg, wparam, lparam);
                        }
					}
				}
				Hwnd = WindowsAPI.GetWindow(Hwnd, (int)GetWindowConst.GW_HWNDNEXT);
			}
		}

		/// <summary>
		/// Scans the direct children of HWNDParent for a class and caption match, matching by
		/// substring or accepting any value when the filter is empty. Only windows owned by the
		/// current process are kept, checked by comparing the process ID written into maxThreadId
		/// with GetCurrentProcessId. The first visible match is returned. Otherwise the result is
		/// the last hidden match, or zero.
		/// </summary>
		internal static IntPtr FindMainWindowInProcess(IntPtr HWNDParent, string WindowName, string WindowClass)
		{
			IntPtr FindHandle = IntPtr.Zero;
			String FWindowName = String.Empty;
			String FWindowClass = String.Empty; 
			IntPtr Hwnd = WindowsAPI.GetWindow(HWNDParent, (int)GetWindowConst.GW_CHILD );
			while(Hwnd.ToInt32() > 0) 
			{
				// These overloads return strings directly. The comparisons below assume they never
				// return null, since IndexOf is called on the result.
				FWindowClass = WindowsAPI.GetClassName(Hwnd);
				FWindowName = WindowsAPI.GetWindowText(Hwnd);
				bool IsValidClass = (FWindowClass.IndexOf(WindowClass) >= 0 || WindowClass == String.Empty);
				bool IsValidCaption = (FWindowName.IndexOf(WindowName) >= 0 || WindowName == String.Empty);
				if( IsValidClass )
				{
					if( IsValidCaption ) 
					{
						UInt32 maxThreadId;
						// maxThreadId receives the ID written by GetWindowThreadProcessId and is
						// compared with the current process ID on the next line.
						WindowsAPI.GetWindowThreadProcessId( Hwnd, out maxThreadId );
						if( WindowsAPI.GetCurrentProcessId() == maxThreadId ) 
						{
							// A hidden match is stored but the scan goes on, so a later visible
							// window of the same process takes its place. Without a visible one,
							// the last hidden match found is returned.
							FindHandle = Hwnd;
							if( WindowsAPI.IsWindowVisible( FindHandle ) )
								break;
						}
					}
				}
				Hwnd = WindowsAPI.GetWindow(Hwnd, (int)GetWindowConst.GW_HWNDNEXT);
			}
			return FindHandle;
		}

		/// <summary>
		/// Unlike FindChildWindow, this version requires both class and caption to start with the
		/// given text (IndexOf == 0). It returns the first such child in depth-first pre-order,
		/// without a visibility check. For example, WindowClass "AfxWnd" matches "AfxWndW" but not
		/// "XAfxWnd".
		/// </summary>
		internal static IntPtr FindExactChildWindow(IntPtr HWNDParent, string WindowName, string WindowClass, bool detail)
		{
			StringBuilder WindowText = new StringBuilder(255);
            String FindWindowClass = String.Empty;
            IntPtr Hwnd = IntPtr.Zero;
            IntPtr FindHandle = IntPtr.Zero;
            String FWindowName = String.Empty;
            String FWindowClass = String.Empty;

			IntPtr Parent=WindowsAPI.GetWindow(HWNDParent, (int)GetWindowConst.GW_CHILD);
            while (Parent.ToInt32() > 0)
			{
				// The caption is read only when a caption filter is given. This saves one call per
				// child, and FWindowName stays empty when no filter needs it.
				if (WindowName!=String.Empty && WindowsAPI.GetWindowText(Parent, WindowText, 255)>0) 
					FWindowName=WindowText.ToString();
				 
				if (WindowsAPI.GetClassName(Parent, WindowText, 255)>0) 
					FWindowClass=WindowText.ToString();

				// Both tests are case-sensitive prefix tests. An empty filter string matches
				// everything, so calling with both filters empty returns the first child.
				bool IsValidClass=(FWindowClass.IndexOf(WindowClass)==0 || WindowClass==String.Empty);
				bool IsValidCaption=(FWindowName.IndexOf(WindowName)==0 || WindowName==String.Empty);
				if (IsValidClass && IsValidCaption)
				{
					Hwnd=Parent;
                    FindHandle=Hwnd;
					break;
				}
				
				// With detail set, the search descends into each non-matching child before moving
				// to its next sibling. A match deeper under an earlier sibling therefore wins over
				// a direct match under a later sibling.
				if (detail)
				{
				    Hwnd=FindExactChildWindow(Parent,WindowName,WindowClass,true);
					if (Hwnd.ToInt32()>0)
					{
						FindHandle=Hwnd;
						break;
					}
				}
				Parent=WindowsAPI.GetWindow(Parent,(int)GetWindowConst.GW_HWNDNEXT);
			}
			Hwnd=FindHandle;
			return Hwnd;
		}

		/// <summary>
		/// Matching uses case-sensitive substrings of class and caption, with an empty filter
		/// matching anything. A match is accepted at once if it passes the ExcludeChildWindowClass
		/// rule, or if it is visible when no rule is given. A match that is not accepted is
		/// remembered and the scan moves on without descending into it. The result is the first
		/// accepted match, otherwise the last candidate seen, or zero if nothing matched.
		/// </summary>
		internal static IntPtr FindChildWindow(IntPtr HWNDParent, string WindowName, string WindowClass, string ExcludeChildWindowClass, bool detail)
		{
			StringBuilder WindowText=new StringBuilder(255);
			String FindWindowClass=String.Empty;
			IntPtr Hwnd = IntPtr.Zero;
			IntPtr FindHandle = IntPtr.Zero;
			String FWindowName = String.Empty;
            String FWindowClass = String.Empty;
			
			IntPtr Parent=WindowsAPI.GetWindow(HWNDParent,(int)GetWindowConst.GW_CHILD);
            while (Parent.ToInt32() > 0)
			{
				// GetWindowText is skipped when WindowName is empty, because the caption test then
				// passes anyway.
				if (WindowName!=String.Empty && WindowsAPI.GetWindowText(Parent, WindowText, 255)>0) 
					FWindowName=WindowText.ToString();
				
				if (WindowsAPI.GetClassName(Parent, WindowText, 255)>0) 
					FWindowClass=WindowText.ToString();

				bool IsValidClass=(FWindowClass.IndexOf(WindowClass)>=0 || WindowClass==String.Empty);
				bool IsValidCaption=(FWindowName.IndexOf(WindowName)>=0 || WindowName==String.Empty);
				if (IsValidClass)
				{
                    if (IsValidCaption)
					{
						Hwnd=Parent;
						FindHandle=Hwnd;
						// ExcludeChildWindowClass has two forms. "#Cls" accepts the match only if
						// it has a direct child whose class contains Cls. A plain "Cls" accepts it
						// only if it has no such direct child. For example, "SysAnimate32" accepts
						// an AfxWndW window only when none of its direct children is a
						// SysAnimate32.
						if (ExcludeChildWindowClass!=String.Empty)
						{
							if (ExcludeChildWindowClass.IndexOf("#")==0)
							{
								FindWindowClass = ExcludeChildWindowClass;
								// The leading '#' is removed so the remainder can be passed as a
								// class filter. The nested call searches direct children only,
								// because detail is false there.
								FindWindowClass=FindWindowClass.Remove(0,1);
								if(FindChildWindow(Parent, String.Empty, FindWindowClass, String.Empty, false).ToInt32() > 0) 

									break;
							} 
							else
							{
								if(FindChildWindow(Parent, String.Empty, ExcludeChildWindowClass, String.Empty, false).ToInt32() <= 0) 

									break;
							}
						} 
						else 
						{
							// Without an exclusion rule, visibility decides acceptance. A hidden
							// match still stays in FindHandle as the fallback result.
							if(WindowsAPI.IsWindowVisible(Hwnd))

								break;
						}
						// Rejected matches skip the detail branch below, so windows nested inside
						// a matching window are never searched.
						Parent=WindowsAPI.GetWindow(Parent,(int)GetWindowConst.GW_HWNDNEXT);
						continue;
					}
				}
				if (detail)
				{
					// The recursive result may be a hidden or rule-failing candidate, since the
					// nested call returns its fallback too. It is taken into FindHandle but ends
					// the scan only when visible.
					Hwnd = FindChildWindow(Parent,WindowName,WindowClass,ExcludeChildWindowClass,true);
					if (Hwnd.ToInt32() > 0)
					{
						FindHandle=Hwnd;
						if (WindowsAPI.IsWindowVisible(Hwnd))
							break;
					}
				}
				Parent=WindowsAPI.GetWindow(Parent,(int)GetWindowConst.GW_HWNDNEXT);
			}
			// FindHandle holds the accepted window, or otherwise the most recent candidate from
			// this level or a nested level, or zero.
			Hwnd=FindHandle;
			return Hwnd;
		}

		/// <summary>
		/// Same search and acceptance rules as FindChildWindow, with one more requirement: the
		/// child's GWL_ID must equal ControlID. A ControlID of 0 disables that test. The ID rule is
		/// passed on to the nested checks made for ExcludeChildWindowClass, so there the child must
		/// also carry ControlID unless it is 0.
		/// </summary>
		internal static IntPtr FindChildWindowWithControlID(IntPtr HWNDParent, string WindowName, string WindowClass, string ExcludeChildWindowClass, bool detail, int ControlID)
		{
			StringBuilder WindowText=new StringBuilder(255);
			String FindWindowClass=String.Empty;
			IntPtr Hwnd = IntPtr.Zero;
			IntPtr FindHandle = IntPtr.Zero;
			String FWindowName = String.Empty;
            String FWindowClass = String.Empty;
			
			IntPtr Parent=WindowsAPI.GetWindow(HWNDParent,(int)GetWindowConst.GW_CHILD);
            while (Parent.ToInt32() > 0)
			{
                if (WindowName != String.Empty && WindowsAPI.GetWindowText(Parent, WindowText, 255) > 0)
					FWindowName=WindowText.ToString();
				
				if (WindowsAPI.GetClassName(Parent, WindowText, 255)>0) 
					FWindowClass=WindowText.ToString();

                // For a child window, GWL_ID holds the control identifier given when the window
                // was created. The value is cast to int before it is compared.
                int curControlID = (int)WindowsAPI.GetWindowLongCheckUnicode(Parent, (int)GetWindowLongConst.GWL_ID);
				bool IsValidClass=(FWindowClass.IndexOf(WindowClass)>=0 || WindowClass==String.Empty);
				bool IsValidCaption=(FWindowName.IndexOf(WindowName)>=0 || WindowName==String.Empty);
                // A window that passes class and caption but fails the ID test is treated like a
                // non-match. With detail set, the search then descends into it.
                bool IsValidID = (curControlID==ControlID || ControlID == 0);
				if (IsValidClass)
				{
                    if (IsValidCaption)
                    {
                        if (IsValidID)
                        {
                            Hwnd = Parent;
                            FindHandle = Hwnd;
                            if (ExcludeChildWindowClass != String.Empty)
                            {
                                if (ExcludeChildWindowClass.IndexOf("#") == 0)
                                {
                                    FindWindowClass = ExcludeChildWindowClass;
                                    FindWindowClass = FindWindowClass.Remove(0, 1);
                                    // The same ControlID is passed to this direct-child check, so
                                    // the required child must carry that ID as well, unless
                                    // ControlID is 0.
                                    if (FindChildWindowWithControlID(Parent, String.Empty, FindWindowClass, String.Empty,
                                                                     false, ControlID).ToInt32() > 0)

                                        break;
                                }
                                else
                                {
                                    if (FindChildWindowWithControlID(Parent, String.Empty, ExcludeChildWindowClass,
                                                                     String.Empty,
                                                                     false, ControlID).ToInt32() <= 0)

                                        break;
                                }
                            }
                            else
                            {
                                if (WindowsAPI.IsWindowVisible(Hwnd))

                                    break;
                            }
                            Parent = WindowsAPI.GetWindow(Parent, (int)GetWindowConst.GW_HWNDNEXT);
                            continue;
                        }
                    }
				}
				if (detail)
				{
					// The recursive call carries all filters, including ControlID, down into every
					// non-matching subtree.
					Hwnd = FindChildWindowWithControlID(Parent,WindowName,WindowClass,ExcludeChildWindowClass,true, ControlID);
			        if (Hwnd.ToInt32() > 0)
					{
						FindHandle=Hwnd;
                        if (WindowsAPI.IsWindowVisible(Hwnd))
							break;
					}
				}
				Parent=WindowsAPI.GetWindow(Parent,(int)GetWindowConst.GW_HWNDNEXT);
			}
			Hwnd=FindHandle;
			return Hwnd;
		}

		/// <summary>
		/// Returns the first child in depth-first pre-order whose class and caption contain the
		/// given text, using a case-sensitive test where an empty filter matches anything. There is
		/// no visibility or exclusion check, and zero is returned when nothing matches.
		/// </summary>
		internal static IntPtr FindAnyChildWindow(IntPtr HWNDParent, string WindowName, string WindowClass, bool detail)
		{
			IntPtr Hwnd = IntPtr.Zero;
			IntPtr FindHandle = IntPtr.Zero;
			String FWindowName=String.Empty;
			String FWindowClass=String.Empty;
			IntPtr Parent=WindowsAPI.GetWindow(HWNDParent,(int)GetWindowConst.GW_CHILD);
            while (Parent.ToInt32() > 0)
			{
                // The caption is read only when a caption filter is given. When it is not read,
                // FWindowName stays empty and the caption test passes because WindowName is empty
                // too.
                if (WindowName != String.Empty)
					FWindowName=WindowsAPI.GetWindowText(Parent);
				
				FWindowClass=WindowsAPI.GetClassName(Parent);

				bool IsValidClass=(FWindowClass.IndexOf(WindowClass)>=0 || WindowClass==String.Empty);
				bool IsValidCaption=(FWindowName.IndexOf(WindowName)>=0 || WindowName==String.Empty);
				if (IsValidClass && IsValidCaption)
				{
					Hwnd=Parent;
					FindHandle=Hwnd;
					break;
				}
				
				if (detail)
				{
					// Descends into a non-matching child when detail is set. A nonzero result ends
					// the scan, since any match here is final.
					Hwnd=FindAnyChildWindow(Parent, WindowName, WindowClass, true);
					
					if (Hwnd.ToInt32() > 0)
					{
						FindHandle=Hwnd;
						break;
					}
				}
				Parent=WindowsAPI.GetWindow(Parent, (int)GetWindowConst.GW_HWNDNEXT);
			}
			Hwnd=FindHandle;
			return Hwnd;
		}

		/// <summary>
		/// Returns at most 255 characters of the class name, or an empty string when GetClassName
		/// fails, for example for a handle that is no longer valid.
		/// </summary>
		internal static String GetWindowClassName(IntPtr HWNDWindow)
		{
			StringBuilder WindowText=new StringBuilder(255);
			if (WindowsAPI.GetClassName(HWNDWindow, WindowText, 255)>0) 
				return WindowText.ToString();
			else 
				return String.Empty;
		}

		/// <summary>
		/// Searches depth-first for a window whose class and caption contain the given text and
		/// which answers msgWMIGetControl with ControlHandle. Matching windows that return another
		/// handle are neither accepted nor searched inside. Non-matching windows are searched
		/// recursively. The result is zero when no window answers with ControlHandle.
		/// </summary>
		internal static IntPtr FindEmulateWindow(IntPtr Parent, string WindowName, string WindowClass, IntPtr ControlHandle)
		{
			StringBuilder lpClassName=new StringBuilder(255);
            IntPtr Hwnd = IntPtr.Zero;
			String FindWindowClass=String.Empty;
			String FindWindowName=String.Empty;
			String WindowText=String.Empty;

            System.IntPtr Control = IntPtr.Zero;

			IntPtr MDIClient=WindowsAPI.GetWindow(Parent,(int)GetWindowConst.GW_CHILD);
			// The variable named MDIClient is simply the child currently being visited on this
			// level.
			while (MDIClient.ToInt32() > 0) 
			{
				if (WindowsAPI.GetWindowText(MDIClient, lpClassName, 255)>0) 
					FindWindowName=lpClassName.ToString();

				if (WindowsAPI.GetClassName(MDIClient, lpClassName, 255)>0) 
					FindWindowClass=lpClassName.ToString();

				bool IsValidClass=(FindWindowClass.IndexOf(WindowClass)>=0 || WindowClass==String.Empty);
				bool IsValidCaption=(FindWindowName.IndexOf(WindowName)>=0 || WindowName==String.Empty);
		
				if (IsValidClass && IsValidCaption) 
				{
                    // SendMessage blocks until the target window procedure returns. A window of
                    // that class that does not handle msgWMIGetControl answers with whatever its
                    // default handling returns, which is then compared with ControlHandle.
                    Control = WindowsAPI.SendMessage(MDIClient, (int)SubclassMessages.msgWMIGetControl, System.IntPtr.Zero, System.IntPtr.Zero);
					if (Control == ControlHandle) 
					{
						Hwnd=MDIClient;
						return Hwnd;
					}
				} 
				else 
				{
					
					// Only windows that fail the class or caption test are searched inside. A
					// nonzero result from the nested level is returned straight away.
					Hwnd=FindEmulateWindow(MDIClient, WindowName, WindowClass, ControlHandle);
                    if (Hwnd != System.IntPtr.Zero) 
						return Hwnd;
				}
				MDIClient=WindowsAPI.GetWindow(MDIClient, (int)GetWindowConst.GW_HWNDNEXT);
			}
			// Hwnd is only assigned by the nested calls, which return zero unless they found a
			// match, so reaching this line returns zero.
			return Hwnd;
		}

        /// <summary>
        /// Builds a backslash-separated class path from the top of the chain down to WindowHandle.
        /// The walk stops below HostHandle, so the host's own class is not included, or at a
        /// top-level window, whose class is included. For example, chain Host &gt; A &gt; B with
        /// WindowHandle = B gives "B\", then "A\B\", then stops at Host and returns "A\B".
        /// </summary>
        public static String GetWindowPath(System.IntPtr HostHandle, IntPtr WindowHandle)
		{
			String FoundWindowPath=String.Empty;
			IntPtr Hwnd=WindowHandle;
			while (Hwnd.ToInt32() > 0) 
			{
				// Each class name is prepended, so ancestors appear first and the window itself
				// appears last.
				FoundWindowPath=WindowsAPI.GetClassName(Hwnd).Trim()+@"\"+FoundWindowPath;
				Hwnd=WindowsAPI.GetParent(Hwnd);
                // Checking after GetParent means that the child directly below HostHandle is
                // always included, while HostHandle itself is never included.
                if ((Hwnd.ToInt32() == 0) || (Hwnd == HostHandle))
                    break;
			}
			// Trim removes the trailing separator and also any leading one. A zero or non-positive
			// WindowHandle skips the loop and gives an empty string.
			return FoundWindowPath.Trim('\\');
		}

		/// <summary>
		/// Depth-first search that extends FoundWindowPath by "Class\" on each level and compares
		/// the full accumulated path with FindWindowPath. FindWindowPath must therefore be relative
		/// to HWNDParent and end with a backslash, as in "AfxWndW\WUNDERBAR\". Callers pass an
		/// empty string by ref for FoundWindowPath.
		/// </summary>
		internal static IntPtr FindWindowFromPath(IntPtr HWNDParent, string FindWindowPath, ref string FoundWindowPath, bool ChildAssist)
		{
			IntPtr Hwnd;
			IntPtr FindHandle = IntPtr.Zero;
			StringBuilder lpClassName=new StringBuilder(255);
			String s;
			IntPtr FoundHandle=IntPtr.Zero;
			Hwnd=WindowsAPI.GetWindow(HWNDParent, (int)GetWindowConst.GW_CHILD);
			while (Hwnd.ToInt32() > 0) 
			{
				// The path of the parent level is saved before this child's class is added, then
				// restored at the bottom of the loop, so every sibling is compared with the same
				// prefix.
				s=FoundWindowPath;
				// If GetClassName fails, nothing is added, so that child is compared with the
				// parent's path and can match a path one level shorter.
				if (WindowsAPI.GetClassName(Hwnd, lpClassName, 255)>0) 
					FoundWindowPath=FoundWindowPath+lpClassName.ToString()+"\\";

				// An exact, case-sensitive comparison of the whole path. "AfxWndW\" does not match
				// "AfxWndW\WUNDERBAR\".
				if (FoundWindowPath==FindWindowPath && Hwnd.ToInt32()>0) 
				{
					FindHandle=Hwnd;
					// With ChildAssist set, a match that has no children of its own is kept in
					// FindHandle but the scan continues, so a later sibling with children can
					// replace it. If none does, the childless match is returned.
					if (ChildAssist==false || WindowsAPI.GetWindow(FindHandle, (int)GetWindowConst.GW_CHILD).ToInt32() > 0) 
						break;
				}
				else 
				{
					// Non-matching children are searched recursively with the extended path, so
					// the match is found by following the path one class at a time. Matching
					// children are not searched inside.
					FoundHandle=FindWindowFromPath(Hwnd, FindWindowPath, ref FoundWindowPath, ChildAssist);  
					if (FoundHandle.ToInt32()>0) 
					{
						FindHandle=FoundHandle;
						// Breaking here skips the restore below, so on success FoundWindowPath
						// holds the path of the window that was found.
						break;
					}
				}
				Hwnd=WindowsAPI.GetWindow(Hwnd, (int)GetWindowConst.GW_HWNDNEXT);
				FoundWindowPath=s;
			}
			return FindHandle;
		}

		/// <summary>
		/// For host versions 9 to 12, follows three direct-child lookups: rctrl_renwnd32, then an
		/// AfxWnd-prefixed class that depends on the version, then "Shell Embedding". Any other
		/// version returns zero. The lookups use class substrings, so "AfxWnd" for version 9 also
		/// accepts "AfxWndA" or "AfxWndW" children.
		/// </summary>
		internal static IntPtr GetInternetExplorerServerWindow(int FHostVersion, IntPtr FHostHandle) 
		{
			IntPtr Result=System.IntPtr.Zero;
			IntPtr IE;
			if (FHostVersion==9) 
			{
				IE=FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
				IE=FindChildWindow(IE, String.Empty, "AfxWnd", String.Empty, false);
                Result = FindChildWindow(IE, String.Empty, "Shell Embedding", String.Empty, false);
			}
			if (FHostVersion==10) 
			{
				IE=FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
				IE=FindChildWindow(IE, String.Empty, "AfxWndA", String.Empty, false);
                Result = FindChildWindow(IE, String.Empty, "Shell Embedding", String.Empty, false);
			}
			if (FHostVersion==11) 
			{
				IE=FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
				IE=FindChildWindow(IE, String.Empty, "AfxWndW", String.Empty, false);
                Result = FindChildWindow(IE, String.Empty, "Shell Embedding", String.Empty, false);
			}
			if (FHostVersion==12)
			{
                IE = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                IE = FindChildWindow(IE, String.Empty, "AfxWndW", String.Empty, false);
                Result = FindChildWindow(IE, String.Empty, "Shell Embedding", String.Empty, false);
			}
			// A window found but hidden is reported as zero, so callers get a handle only for a
			// visible window.
			if (Result.ToInt32() > 0 && !WindowsAPI.IsWindowVisible(Result))
				Result = System.IntPtr.Zero;

			return Result;
		}

		/// <summary>
		/// Compares the class path of WindowHandle below HostHandle with a fixed path chosen by
		/// ItemType, and is true when the window's path is a non-empty substring of it. For
		/// example, if the fixed path is "A\B\C" and the window's path is "B\C", the result is
		/// true. HostVersion does not take part.
		/// </summary>
		internal static bool AppWindowExists(int HostVersion, ObdelixItemType ItemType, System.IntPtr HostHandle, IntPtr WindowHandle)
		{
			string s=String.Empty, x, pathToWindow;
			// Item types missing from this switch leave s empty, and an empty s never contains a
			// non-empty path, so the result is false for them.
			switch (ItemType)
			{
				case ObdelixItemType.OeMail:
                    s = @"Outlook Express Message View\Outlook Express Message List\ATL:SysListView32";
					break;
				case ObdelixItemType.OeFolderList:
                    s = @"Outlook Express Navigation Pane\ToolbarWindow32\ThorTreeViewWndClass";
					break;
				case ObdelixItemType.OeContacts:
                    s = @"Outlook Express Navigation Pane\Outlook Express Pane Frame\Outlook Express Address Book Control";
					break;
				case ObdelixItemType.OePreviewPane:
                    s = @"Outlook Express Message View\ME_DocHost\##MimeEdit_Server";
					break;
				case ObdelixItemType.OeMailInspector:
                    s = "ME_DocHost";
					break;
			}
			// The path starts at the child directly below HostHandle, so it only matches if that
			// part of the hierarchy also appears in the fixed path.
			pathToWindow = GetWindowPath(HostHandle, WindowHandle);
			if (pathToWindow != String.Empty && s.IndexOf(pathToWindow) >= 0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Finds the rich edit window of an inspector through a recursive
		/// FindChildWindowWithControlID. The class depends on the host version: "RichEdit20A" for
		/// 9, "RichEdit20W" for 10 and 11. The control ID depends on the editor type. HTML and Word
		/// editors, version 12 and any other version all give zero. The search returns the first
		/// visible matching window, or a hidden fallback.
		/// </summary>
		internal static IntPtr GetTextDocumentHandle(int HostVersion, OlEditorType EditorType, IntPtr InspectorHandle)
		{
            Log.AddMessage(String.Format("GetTextDocumentHandle EditorType = {0}", EditorType.ToString()));
			IntPtr Parent;
			if(EditorType==OlEditorType.olEditorText || EditorType==OlEditorType.olEditorRTF) 
			{
				if(HostVersion==9)
				{
					switch(EditorType)
					{
						case OlEditorType.olEditorText :
                            // Each literal is the control ID passed to the search. Text and RTF
                            // editors are told apart only by this number, since both use the same
                            // class.
                            return FindChildWindowWithControlID(InspectorHandle, String.Empty, "RichEdit20A", String.Empty, true, 8224);
						case OlEditorType.olEditorRTF :
                            return FindChildWindowWithControlID(InspectorHandle, String.Empty, "RichEdit20A", String.Empty, true, 2748);
						default :
							return System.IntPtr.Zero;
					}
				} 
				else if(HostVersion==10)
				{
					switch(EditorType)
					{
						case OlEditorType.olEditorText :
                            return FindChildWindowWithControlID(InspectorHandle, String.Empty, "RichEdit20W", String.Empty, true, 8224);
						case OlEditorType.olEditorRTF :
                            return FindChildWindowWithControlID(InspectorHandle, String.Empty, "RichEdit20W", String.Empty, true, 2748);
						default :
							return System.IntPtr.Zero;
					}
				}
				else if(HostVersion==11)
				{
					switch(EditorType)
					{
						case OlEditorType.olEditorText :
                            return FindChildWindowWithControlID(InspectorHandle, String.Empty, "RichEdit20W", String.Empty, true, 8224);
						case OlEditorType.olEditorRTF :
                            return FindChildWindowWithControlID(InspectorHandle, String.Empty, "RichEdit20W", String.Empty, true, 2748);
						default :
							return System.IntPtr.Zero;
					}
				}
				else if (HostVersion==12)
				{
					// Version 12 has no lookup here, so both text and RTF editors return zero for
					// it.
					return System.IntPtr.Zero;
				}
				return System.IntPtr.Zero;
			} 
			else 
			{
				return System.IntPtr.Zero;
			}
		}

        /// <summary>
        /// Returns zero at once for a non-positive host handle. Otherwise it picks a lookup by item
        /// type and host version. Most lookups are chains of non-recursive FindChildWindow calls,
        /// where each step searches direct children of the window found by the step before. A zero
        /// at any step gives zero at the end. Item types without a case, and versions not handled
        /// by a case, leave the result at zero without logging.
        /// </summary>
        internal static IntPtr GetAppWindowHandle(int FHostVersion, ObdelixItemType FItemType, System.IntPtr FHostHandle)
        {
            string s;
            IntPtr Parent = System.IntPtr.Zero;
            IntPtr Resulthandle = System.IntPtr.Zero;
            if (FHostHandle.ToInt32() <= 0)
            {
                return System.IntPtr.Zero;
            }
            else
            {
                switch (FItemType)
                {
                    // All four handled versions use the same single lookup: the first accepted
                    // direct child of class rctrl_renwnd32. Other versions give zero.
                    case ObdelixItemType.Ol10651066:
                        if (FHostVersion == 12)
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        if (FHostVersion == 11)
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        if (FHostVersion == 10)
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        if (FHostVersion == 9)
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        break;
                    // Two steps: rctrl_renwnd32 under the host, then an AfxWnd-type child under
                    // it. The class filter is "AfxWndW" for versions 11 and 12 and "AfxWnd" for 9
                    // and 10. "AfxWnd" is a substring test, so it also accepts "AfxWndA" or
                    // "AfxWndW".
                    case ObdelixItemType.Ol1067:
                        if (FHostVersion == 12)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        if (FHostVersion == 11)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                        }
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                        }
                        break;
                    // Handled only for versions 9 and 10, where the tree view is a direct child of
                    // the rctrl_renwnd32 window. Versions 11 and 12 return zero.
                    case ObdelixItemType.OlFolderList:
                        if (FHostVersion == 9 || FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SysTreeView32", String.Empty, false);
                        }
                        break;
                    // The version 10 lookup runs in the reverse order of most cases: AfxWndW
                    // first, then rctrl_renwnd32 inside it. The version 9 lookup searches
                    // recursively for a SysListView32 and then climbs two parents, so the result
                    // is the list view's grandparent, provided each step is nonzero.
                    case ObdelixItemType.OlOutlookBar:
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        }
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "SysListView32", String.Empty, true);
                            Resulthandle = Parent;
                            if (Resulthandle.ToInt32() > 0)
                                Resulthandle = WindowsAPI.GetParent(Resulthandle);
                            if (Resulthandle.ToInt32() > 0)
                                Resulthandle = WindowsAPI.GetParent(Resulthandle);
                        }
                        break;
                    // Version 11 follows three direct-child steps down to NativeHWNDHost. Version
                    // 12 uses a full class path instead and then steps to the parent of the
                    // NetUIHWND window, which is its NetUINativeHWNDHost ancestor from that path.
                    // Other versions give zero.
                    case ObdelixItemType.OlNavigationPane:
                        if (FHostVersion == 11)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "WUNDERBAR", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "NativeHWNDHost", String.Empty, false);
                        }
                        if (FHostVersion == 12)
                        {
                            s = String.Empty;
                            // s starts empty because FindWindowFromPath adds class names to it and
                            // compares the result with the given path. ChildAssist is false, so
                            // the first exact match is taken even if it has no children.
                            Parent = FindWindowFromPath(FHostHandle, @"AfxWndW\WUNDERBAR\NetUINativeHWNDHost\NetUIHWND\", ref s, false);
                            Resulthandle = WindowsAPI.GetParent(Parent);
                        }
                        break;
                    // The list is looked up as SUPERGRID under the view's AfxWnd-type window. If
                    // there is no SUPERGRID, a nested rctrl_renwnd32 at the same level is used
                    // instead. Versions 9 to 12 differ only in the AfxWnd or AfxWndW filter.
                    case ObdelixItemType.OlMail:
                        if (FHostVersion == 12)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        }
                        if (FHostVersion == 11)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        }
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        }
                        break;
                    case ObdelixItemType.OlTask:
                        if (FHostVersion == 11 || FHostVersion == 12)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        }
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        }
                        break;
                    // For versions 11 and 12, if there is no SUPERGRID, the code searches for the
                    // path AfxWndW\AfxWndW\ relative to Parent, preferring a match that has
                    // children, and takes that match's parent. The result is the first-level
                    // AfxWndW under Parent that holds such an inner AfxWndW. Versions 9 and 10 try
                    // an AfxWnd child first and SUPERGRID second.
                    case ObdelixItemType.OlAppointment:
                        if (FHostVersion == 12)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                            {
                                s = String.Empty;
                                Resulthandle = FindWindowFromPath(Parent, @"AfxWndW\AfxWndW\", ref s, true);
                                if (Resulthandle != System.IntPtr.Zero)
                                    Resulthandle = WindowsAPI.GetParent(Resulthandle);
                            }
                        }
                        if (FHostVersion == 11)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                            {
                                s = String.Empty;
                                Resulthandle = FindWindowFromPath(Parent, @"AfxWndW\AfxWndW\", ref s, true);
                                if (Resulthandle != System.IntPtr.Zero)
                                    Resulthandle = WindowsAPI.GetParent(Resulthandle);
                            }
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                        }
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                        }
                        break;
                    // The fallback differs by version. Version 12 searches recursively for
                    // SysListView32. Version 11 searches recursively for SUPERGRID and then for an
                    // AfxWndW that has no direct SysAnimate32 child. Versions 9 and 10 try an
                    // AfxWnd child before SUPERGRID.
                    case ObdelixItemType.OlNote:
                        if (FHostVersion == 12)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "SysListView32", String.Empty, true);
                        }
                        if (FHostVersion == 11)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, true);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWndW", "SysAnimate32", true);
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                        }
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, string.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, string.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, string.Empty, "AfxWnd", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                        }
                        break;
                    // Each version has its own order of preference. Versions 11 and 12 try
                    // SUPERGRID, then rctrl_renwnd32. Version 10 tries AfxWnd, then SUPERGRID,
                    // then rctrl_renwnd32. Version 9 tries rctrl_renwnd32 before SUPERGRID. The
                    // first nonzero lookup wins.
                    case ObdelixItemType.OlContact:
                        if (FHostVersion == 11 || FHostVersion == 12)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                            {
                                Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                                if (Resulthandle == System.IntPtr.Zero)
                                    Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            }
                        }
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                        }
                        break;
                    // The same shape as the contact case, except that versions 9 and 10 both try a
                    // nested rctrl_renwnd32 before SUPERGRID.
                    case ObdelixItemType.OlJournal:
                        if (FHostVersion == 11 || FHostVersion == 12)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                        }
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "SUPERGRID", String.Empty, false);
                        }
                        break;
                    // Only version 12 is handled. The path ends at NetUICtrlNotifySink, and two
                    // GetParent steps climb through NetUIHWND to the NetUINativeHWNDHost window on
                    // that path. Each step runs only while the handle is nonzero.
                    case ObdelixItemType.OlTodoBar:
                        if (FHostVersion == 12)
                        {
                            s = String.Empty;
                            // ChildAssist is true, so a matching sink window that has children is
                            // preferred over one that has none.
                            Resulthandle = FindWindowFromPath(FHostHandle, @"AfxWndW\WUNDERBAR\NetUINativeHWNDHost\NetUIHWND\NetUICtrlNotifySink\", ref s, true);
                            if (Resulthandle.ToInt32() > 0)
                                Resulthandle = WindowsAPI.GetParent(Resulthandle);
                            if (Resulthandle.ToInt32() > 0)
                                Resulthandle = WindowsAPI.GetParent(Resulthandle);
                        }
                        break;
                    // Versions 9 and 10 return the AfxWnd or AfxWndA child of rctrl_renwnd32.
                    // Versions 11 and 12 go one level deeper, to a "Shell Embedding" child of
                    // AfxWndW. This matches the lookup in GetInternetExplorerServerWindow but
                    // without its visibility check.
                    case ObdelixItemType.OlWebViewPane:
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, false);
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWndA", String.Empty, false);
                        }
                        if (FHostVersion == 11)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "Shell Embedding", String.Empty, false);
                        }
                        if (FHostVersion == 12)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "rctrl_renwnd32", String.Empty, false);
                            Parent = FindChildWindow(Parent, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "Shell Embedding", String.Empty, false);
                        }
                        break;
                    case ObdelixItemType.OlReadingPane:
                        // s is reset once for all versions. Only one version block runs, so each
                        // path search starts with an empty prefix.
                        s = String.Empty;
                        if (FHostVersion == 12)
                        {
                            // Versions 11 and 12 search for the AfxWndW below two nested
                            // rctrl_renwnd32 windows, preferring a match that has children, and
                            // then take its parent, the inner rctrl_renwnd32. That parent is
                            // rejected when WindowsAPI.EmptySize reports it.
                            Resulthandle = FindWindowFromPath(FHostHandle, @"rctrl_renwnd32\rctrl_renwnd32\AfxWndW\", ref s, true);
                            if (Resulthandle != System.IntPtr.Zero)
                            {
                                Resulthandle = WindowsAPI.GetParent(Resulthandle);
                                if (WindowsAPI.EmptySize(Resulthandle))
                                    Resulthandle = System.IntPtr.Zero;
                            }
                        }
                        if (FHostVersion == 11)
                        {
                            Resulthandle = FindWindowFromPath(FHostHandle, @"rctrl_renwnd32\rctrl_renwnd32\AfxWndW\", ref s, true);
                            if (Resulthandle != System.IntPtr.Zero)
                            {
                                Resulthandle = WindowsAPI.GetParent(Resulthandle);
                                if (WindowsAPI.EmptySize(Resulthandle))
                                    Resulthandle = System.IntPtr.Zero;
                            }
                        }
                        if (FHostVersion == 10)
                        {
                            // Versions 9 and 10 stop at the inner rctrl_renwnd32 itself. The same
                            // EmptySize test turns the result into zero.
                            Resulthandle = FindWindowFromPath(FHostHandle, @"rctrl_renwnd32\rctrl_renwnd32\", ref s, true);
                            if (Resulthandle != System.IntPtr.Zero && WindowsAPI.EmptySize(Resulthandle))
                                Resulthandle = System.IntPtr.Zero;
                        }
                        if (FHostVersion == 9)
                        {
                            Resulthandle = FindWindowFromPath(FHostHandle, @"rctrl_renwnd32\rctrl_renwnd32\", ref s, true);
                            if (Resulthandle != System.IntPtr.Zero && WindowsAPI.EmptySize(Resulthandle))
                                Resulthandle = System.IntPtr.Zero;
                        }
                        break;
                    // Versions 9 and 10 look for a dialog-class child "#32770" inside the first
                    // AfxWnd or AfxWndA window. If there is none, they search that window
                    // recursively for another window of the same class family. Versions 11 and 12
                    // return the first accepted AfxWndW child of the host itself. The mail and
                    // report inspector cases below use the same steps.
                    case ObdelixItemType.OlDefaultInspector:
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "AfxWnd", string.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "#32770", String.Empty, false);
                            // The fallback passes detail = true. The search therefore descends
                            // below Parent, and the accepted window is the first visible match in
                            // depth-first order.
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, true);
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "AfxWndA", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "#32770", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWndA", String.Empty, true);
                        }
                        if (FHostVersion == 11)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = Parent;
                        }
                        if (FHostVersion == 12)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        break;
                    case ObdelixItemType.OlMailInspector:
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "#32770", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, true);
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "AfxWndA", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "#32770", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWndA", String.Empty, true);
                        }
                        if (FHostVersion == 11)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = Parent;
                        }
                        if (FHostVersion == 12)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        break;
                    // Versions 10 and 11 look for a _WwB window anywhere below the first _WwF
                    // child. Version 9 searches the whole host tree for _WwB. Version 12 logs a
                    // warning and returns zero.
                    case ObdelixItemType.OlWordMailInspector:
                        if (FHostVersion == 9)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "_WwB", String.Empty, true);
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "_WwF", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "_WwB", String.Empty, true);
                        }
                        if (FHostVersion == 11)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "_WwF", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "_WwB", String.Empty, true);
                        }
                        if (FHostVersion == 12)
                        {
                            string message;
                            message = "GetAppWindowHandle({0}). Outlook {1} is not supported.";
                            Log.AddWarning(String.Format(message, FItemType.ToString(), FHostVersion));
                            Resulthandle = System.IntPtr.Zero;
                        }
                        break;
                    // Versions 10 and 11 search recursively for a window whose caption contains
                    // "Envelope" and whose class contains "MsoCommandBar". Versions 9 and 12 log a
                    // warning and return zero.
                    case ObdelixItemType.OlEnvelopeCommandBarForWordInspectorPreviwControl:
                        if (FHostVersion == 9)
                        {
                            string message;
                            message = "GetAppWindowHandle({0}). Outlook {1} is not supported.";
                            Log.AddWarning(String.Format(message, FItemType.ToString(), FHostVersion));
                            Resulthandle = System.IntPtr.Zero;
                        }
                        if (FHostVersion == 10)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, "Envelope", "MsoCommandBar", String.Empty, true);
                        }
                        if (FHostVersion == 11)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, "Envelope", "MsoCommandBar", String.Empty, true);
                        }
                        if (FHostVersion == 12)
                        {
                            string message;
                            message = "GetAppWindowHandle({0}). Outlook {1} is not supported.";
                            Log.AddWarning(String.Format(message, FItemType.ToString(), FHostVersion));
                            Resulthandle = System.IntPtr.Zero;
                        }
                        break;
                    // The appointment, task, contact and journal inspector cases are identical in
                    // shape: one direct-child lookup of the AfxWnd-type class for the version,
                    // with "AfxWnd" for 9, "AfxWndA" for 10 and "AfxWndW" for 11 and 12.
                    case ObdelixItemType.OlAppointmentInspector:
                        if (FHostVersion == 9)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWnd", String.Empty, false);
                        }
                        if (FHostVersion == 10)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndA", String.Empty, false);
                        }
                        if (FHostVersion == 11)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        if (FHostVersion == 12)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        break;
                    case ObdelixItemType.OlTaskInspector:
                        if (FHostVersion == 9)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWnd", String.Empty, false);
                        }
                        if (FHostVersion == 10)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndA", String.Empty, false);
                        }
                        if (FHostVersion == 11)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        if (FHostVersion == 12)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        break;
                    case ObdelixItemType.OlContactInspector:
                        if (FHostVersion == 9)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWnd", String.Empty, false);
                        }
                        if (FHostVersion == 10)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndA", String.Empty, false);
                        }
                        if (FHostVersion == 11)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        if (FHostVersion == 12)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        break;
                    case ObdelixItemType.OlJournalInspector:
                        if (FHostVersion == 9)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWnd", String.Empty, false);
                        }
                        if (FHostVersion == 10)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndA", String.Empty, false);
                        }
                        if (FHostVersion == 11)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        if (FHostVersion == 12)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        break;
                    // Same steps as the default and mail inspector cases, including the "#32770"
                    // dialog lookup and the recursive fallback for versions 9 and 10.
                    case ObdelixItemType.OlReportInspector:
                        if (FHostVersion == 9)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "AfxWnd", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "#32770", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWnd", String.Empty, true);
                        }
                        if (FHostVersion == 10)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "AfxWndA", String.Empty, false);
                            Resulthandle = FindChildWindow(Parent, String.Empty, "#32770", String.Empty, false);
                            if (Resulthandle == System.IntPtr.Zero)
                                Resulthandle = FindChildWindow(Parent, String.Empty, "AfxWndA", String.Empty, true);
                        }
                        if (FHostVersion == 11)
                        {
                            Parent = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                            Resulthandle = Parent;
                        }
                        if (FHostVersion == 12)
                        {
                            Resulthandle = FindChildWindow(FHostHandle, String.Empty, "AfxWndW", String.Empty, false);
                        }
                        break;
                    // FHostHandle serves as the parent whose direct children are scanned. Only a
                    // child owned by the current process is returned, preferring a visible one.
                    case ObdelixItemType.XLMain:
                        Resulthandle = FindMainWindowInProcess(FHostHandle, String.Empty, "XLMAIN");
                        break;
                    case ObdelixItemType.XLSheet:
                        // The sheet and document cases take the first accepted direct child of the
                        // given class. There is no version check, so the host version does not
                        // affect them.
                        Resulthandle = FindChildWindow(FHostHandle, String.Empty, "XLDESK", String.Empty, false);
                        break;
                    case ObdelixItemType.WDMain:
                        Resulthandle = FindMainWindowInProcess(FHostHandle, String.Empty, "OpusApp");
                        break;
                    case ObdelixItemType.WDDocument:
                        Resulthandle = FindChildWindow(FHostHandle, String.Empty, "_WwF", String.Empty, false);
                        break;
                    // The next five cases ignore FHostVersion. They search by the literal class
                    // names written here, and the recursive ones (detail = true) search below the
                    // first step.
                    case ObdelixItemType.OeMail:
                        Parent = FindChildWindow(FHostHandle, String.Empty, "Outlook Express Message View", String.Empty, false);
                        Resulthandle = FindChildWindow(Parent, String.Empty, "Outlook Express Message List", String.Empty, false);
                        break;
                    case ObdelixItemType.OeFolderList:
                        Parent = FindChildWindow(FHostHandle, String.Empty, "Outlook Express Navigation Pane", String.Empty, false);
                        Resulthandle = FindChildWindow(Parent, String.Empty, "ThorTreeViewWndClass", String.Empty, true);
                        break;
                    case ObdelixItemType.OeContacts:
                        Parent = FindChildWindow(FHostHandle, String.Empty, "Outlook Express Navigation Pane", String.Empty, false);
                        Resulthandle = FindChildWindow(Parent, String.Empty, "Outlook Express Address Book Control", String.Empty, true);
                        break;
                    case ObdelixItemType.OeOutlookBar:
                        Parent = FindChildWindow(FHostHandle, String.Empty, "Outlook Express Outlook Bar", String.Empty, false);
                        Resulthandle = FindChildWindow(Parent, String.Empty, "Outlook Express Outlook Bar Frame", String.Empty, false);
                        break;
                    case ObdelixItemType.OePreviewPane:
                        Parent = FindChildWindow(FHostHandle, String.Empty, "Outlook Express Message View", String.Empty, false);
                        Resulthandle = FindChildWindow(Parent, String.Empty, "ME_DocHost", String.Empty, true);
                        break;
                    case ObdelixItemType.OeMailInspector:
                        Resulthandle = FindChildWindow(FHostHandle, String.Empty, "ME_DocHost", String.Empty, true);
                        break;

                }
                // Reached for every item type. A type with no case above, or a version that a case
                // does not handle, returns the initial zero.
                return Resulthandle;
            }
        }


		#endregion INTERNAL
    }
}
