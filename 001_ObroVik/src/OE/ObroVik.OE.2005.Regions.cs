/*
 * Reads the path of the item selected in a tree view window that belongs to another process, and
 * adds support types for regions, cached forms and task pane buttons. GetPathOfSelectedItem places
 * a TVITEM and a text buffer inside the target process, has the control fill them, and copies the
 * text back. It repeats this from the selected item up through each parent, putting each label in
 * front of the path. RegionCloseButtonClickMessage passes a close-button click on to the forms
 * manager. ADXOECachedFormsCollection hides and disposes each form it removes, and
 * ObdelixTaskPaneButton keeps a button's bounds, state and index and raises its events.
 */
using System;
using System.Runtime.InteropServices;
using ObroVik.Extensions;

namespace ObroVik.OE
{

    /// <summary>
    ///   Used to get the path of the selected folder
    /// </summary>
    internal class SysTreeView32
    {
        public SysTreeView32()
        {
        }

        /// <summary>
        /// Mirrors the native tree-view item with sequential layout, so RawSerialize yields the
        /// bytes the control reads from inside its own process.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Auto)]
		private struct TVITEM
		{
			public UInt32 mask;
			public IntPtr hItem;
			public UInt32 state;
			public UInt32 stateMask;
			public IntPtr pszText;
			public Int32 cchTextMax;
			public Int32 iImage;
			public Int32 iSelectedImage;
			public Int32 cChildren;
			public IntPtr lParam;
		}

		//the flags used when calling OpenProcess
		private const UInt32
			PROCESS_VM_OPERATION = 0x0008,
			PROCESS_VM_READ = 0x0010,
			PROCESS_VM_WRITE = 0x0020;

		//maximum amount of characters retrieved from the treeview
		private const Int32 MAX_TEXT = 512;

		//characters of a tree item the path reader expects, the terminator included
		internal const Int32 MAX_ITEM_LEN = 260;

		/// <summary>
		/// Reserve and commit together so the remote memory can be used at once, and read/write
		/// because this code writes the struct and the control writes the text.
		/// </summary>
		private const UInt32
			MEM_RESERVE = 0x00002000,
			MEM_COMMIT = 0x00001000,
			PAGE_READWRITE = 0x04;

		/// <summary>
		/// MEM_RELEASE requires a size of zero, which is why both VirtualFreeEx calls pass
		/// UIntPtr.Zero and so free the whole region.
		/// </summary>
		private const UInt32 MEM_RELEASE = 0x00008000;

		private const UInt32 TVIF_TEXT = 0x0001;
		private const UInt32 TV_FIRST = 0x1100;
		private const UInt32 TVM_GETNEXTITEM = TV_FIRST + 10;
		/// <summary>
		/// TVGN_CARET picks the selected item as the start, and TVGN_PARENT climbs one level per
		/// loop pass.
		/// </summary>
		private const UInt32 TVGN_CARET = 0x0009;
		private const UInt32 TVGN_PARENT = 0x0003;
		/// <summary>
		/// TV_FIRST + 12 is the ANSI item message, so both names hold the same value, and the text
		/// is decoded with Encoding.Default to match.
		/// </summary>
		private const UInt32 TVM_GETITEMA = TV_FIRST + 12;
		private const UInt32 TVM_GETITEM = TV_FIRST + 12;

		//WIN32 api used
		[DllImport("user32.dll", SetLastError = true)]
		static extern UInt32 GetWindowThreadProcessId(IntPtr hWnd, out UInt32 lpdwProcessId);
		
		[DllImport("kernel32.dll", SetLastError = true)]
		static extern IntPtr OpenProcess(UInt32 dwDesiredAccess, Boolean bInheritHandle, UInt32 dwProcessId);

		[DllImport("kernel32.dll", SetLastError = true)]
		static extern bool CloseHandle(IntPtr hObject);

		[DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
		static extern IntPtr VirtualAllocEx(IntPtr hProcess, IntPtr lpAddress, UInt32 dwSize, UInt32 flAllocationType, UInt32 flProtect);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		static extern IntPtr SendMessage(HandleRef hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("kernel32.dll")]
		static extern bool WriteProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, Byte[] lpBuffer, UIntPtr nSize, out IntPtr lpNumberOfBytesWritten);

		/// <summary>
		/// Returns nonzero on success, which the path loop tests with &gt; 0.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern Int32 ReadProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, [In, Out] Byte[] buffer, UInt32 size, out IntPtr lpNumberOfBytesRead);

		[DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
		static extern bool VirtualFreeEx(IntPtr hProcess, IntPtr lpAddress, UIntPtr dwSize, UInt32 dwFreeType);


		/// <summary>
		/// Copies a struct's marshalled form into a byte array through a temporary unmanaged
		/// buffer, so it can be handed to WriteProcessMemory.
		/// </summary>
		public static Byte[] RawSerialize(object anything)
		{
			int rawsize = Marshal.SizeOf(anything);
			IntPtr buffer = Marshal.AllocHGlobal(rawsize);
			Marshal.StructureToPtr(anything, buffer, false);
			Byte[] rawdatas = new Byte[rawsize];
			Marshal.Copy(buffer, rawdatas, 0, rawsize);
			Marshal.FreeHGlobal(buffer);
			return rawdatas;
		}

		/// <summary>
		/// Allocates size bytes and fills them from the other process. The success result is not
		/// checked, so callers learn how much was copied only through bytes.
		/// </summary>
		public static Byte[] Read(IntPtr handle, IntPtr address, UInt32 size, ref IntPtr bytes)
		{
			Byte[] buffer = new Byte[size];
			ReadProcessMemory(handle, address, buffer, size, out bytes);
			return buffer;
		}

		public static string GetPathOfSelectedItem(ADXOEHostApp hostApp, IntPtr hTVwnd, bool ChangeLocalFoldersRoot)
		{
			// The using block scopes the LogIndent to the whole body, so it is disposed on every
			// return and throw.
			using (LogIndent i1 = new LogIndent("GetPathOfSelectedItem " + ChangeLocalFoldersRoot.ToString(), true))
			{
				string str = String.Empty;
				try
				{
					UInt32 dwProcessId = 0;
					// A zero result means no thread was found for the window handle; that case is
					// logged and the method returns an empty string.
					UInt32 res = GetWindowThreadProcessId(hTVwnd, out dwProcessId);
					if (res > 0)
					{
						// VM_OPERATION covers VirtualAllocEx and VirtualFreeEx, and VM_READ and
						// VM_WRITE cover the memory copies. If opening fails, the method returns
						// an empty string without logging.
						IntPtr proc = OpenProcess(PROCESS_VM_OPERATION | PROCESS_VM_READ | PROCESS_VM_WRITE, false, dwProcessId);
						if (proc != IntPtr.Zero)
						{
							TVITEM item = new TVITEM();
							// Both buffers must live in the target process because the control
							// dereferences pszText and the item pointer in its own address space.
							IntPtr pszTextBuf = VirtualAllocEx(proc, IntPtr.Zero, MAX_TEXT, MEM_RESERVE | MEM_COMMIT, PAGE_READWRITE);
							IntPtr removeitem = VirtualAllocEx(proc, IntPtr.Zero, (UInt32)Marshal.SizeOf(item), MEM_RESERVE | MEM_COMMIT, PAGE_READWRITE);

							item.mask = TVIF_TEXT;
							item.pszText = pszTextBuf;
							// 511 characters keeps the control's text and its terminator inside
							// the 512-byte remote buffer.
							item.cchTextMax = (MAX_TEXT - 1);
							item.hItem = SendMessage(new HandleRef(null, hTVwnd), TVM_GETNEXTITEM, new IntPtr(TVGN_CARET), IntPtr.Zero);

							String latestItem = String.Empty;
                            IntPtr wrote;
							while (true)
							{
								IntPtr readed = IntPtr.Zero;
								// Serialized again on each pass because hItem changes, while
								// pszText keeps pointing at the same remote buffer.
								Byte[] bLocal = RawSerialize(item);
								Byte[] blpBuffer = new Byte[MAX_TEXT];
								// The loop ends at the first step that fails (write, TVM_GETITEM
								// or read), and the parent walk relies on this to stop above the
								// top item.
								if (WriteProcessMemory(proc, removeitem, bLocal, (UIntPtr)(UInt32)Marshal.SizeOf(item), out wrote))
								{
									if (SendMessage(new HandleRef(null, hTVwnd), TVM_GETITEM, IntPtr.Zero, removeitem) != IntPtr.Zero)
									{
                                        if (ReadProcessMemory(proc, pszTextBuf, blpBuffer, MAX_TEXT, out readed) > 0)
										{
											// All 512 bytes are decoded and then cut at the first
											// NUL. If none is present, IndexOf gives -1, Substring
											// throws, and the raw text is logged before the
											// rethrow.
											string rootText = System.Text.Encoding.Default.GetString(blpBuffer);
											if (rootText.Length > 0)
											{
                                                try
                                                {
                                                    rootText = rootText.Substring(0, rootText.IndexOf('\0', 0));
                                                    // After the loop this holds the label of the topmost
                                                    // item read, which the Outlook Express branch strips
                                                    // from the front.
                                                    latestItem = rootText;

                                                    if (str.Length == 0)
                                                    {
                                                        str = rootText;
                                                    }
                                                    else
                                                    {
                                                        // Prepending builds root-first order, e.g. "Inbox",
                                                        // then "Local Folders\Inbox", then "Outlook
                                                        // Express\Local Folders\Inbox".
                                                        str = rootText + "\\" + str;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    Log.AddWarning("rootText = " + rootText);
                                                    throw ex;
                                                }
											}

											// Items whose decoded text is empty still move the
											// walk up to their parent.
											item.hItem = SendMessage(new HandleRef(null, hTVwnd), TVM_GETNEXTITEM, new IntPtr(TVGN_PARENT), item.hItem);
											continue;
										}
									}
								}
								break;
							}

							// The remote buffers are released before the string is reshaped, since
							// only the local copy is needed from here on.
							VirtualFreeEx(proc, pszTextBuf, UIntPtr.Zero, MEM_RELEASE);
							VirtualFreeEx(proc, removeitem, UIntPtr.Zero, MEM_RELEASE);
							CloseHandle(proc);

							if (str.Length > 0)
							{
								if (hostApp == ADXOEHostApp.OutlookExpress)
								{
									try
									{
										// With latestItem "Outlook Express" (15 chars),
										// Substring(16) drops it and its backslash, leaving "Local
										// Folders\Inbox"; if the selected item is that top item,
										// the lengths are equal and the result is empty.
										if (latestItem.Length < str.Length)
										{
											str = str.Substring(latestItem.Length + 1);
										}
										else
										{
											str = String.Empty;
                                        }
									}
									catch (Exception ex)
									{
										Log.AddWarning("result = " + str);
                                        Log.AddWarning("latestItem = " + latestItem);
                                        throw ex;
									}
								}


								// Replaces the first segment, e.g. "Main Identity\Inbox" gives i =
								// 13, "\Inbox", then "Local Folders\Inbox"; a path without a
								// backslash is left as it is.
								if (ChangeLocalFoldersRoot)
								{
									int i = str.IndexOf('\\');
									if (i > -1)
									{
										str = str.Substring(i);
										str = "Local Folders" + str;
									}
								}

								// The final form is e.g. "\\Local Folders\Inbox"; an empty path
								// gets no prefix.
								str = @"\\" + str;
							}
							Log.AddMessage("GetPathOfSelectedItem (" + ChangeLocalFoldersRoot.ToString() + "): " + str);
							return str;
						}
					}
					else
					{
                        Log.AddWarning("GetPathOfSelectedItem: res = 0");
					}
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}
			// Reached when the thread-id lookup or OpenProcess fails.
			return string.Empty;
        }
	}
	
    /// <summary>
    ///   Window message that notifies the forms manager about a click on the close button of a region
    /// </summary>
    internal class RegionCloseButtonClickMessage : CustomWindowMessage
    {
        /// <summary>
        /// Cleared in Dispose, after which incoming messages are ignored and answered with zero.
        /// </summary>
        private ADXOEFormsManager _formsManager;

        public RegionCloseButtonClickMessage(IntPtr receiverHandle, ADXOEFormsManager formsManager) : base(receiverHandle)
        {
            this._formsManager = formsManager;
        }

        /// <summary>
        /// The message name is the enum member's name as text.
        /// </summary>
        protected override string GetMessageName()
        {
            return SubclassMessages.msgObdelixCloseButtonClick.ToString();
        }

        public override IntPtr ProcessMessage(IntPtr wParam, IntPtr lParam)
        {
            if (this._formsManager != null)
            {
                // wParam carries the window handle of the region whose close button was clicked.
                IntPtr hwnd = wParam;
                this._formsManager.DoRegionCloseButtonClick(hwnd);
                return IntPtr.Zero;
            }
            return IntPtr.Zero;
        }

        public override void Dispose()
        {
            this._formsManager = null;
            base.Dispose();
        }
    }
    
    /// <summary>
    /// Owns its forms: removal hides a visible form and disposes it, and insertion gives the form a
    /// back-reference to this collection.
    /// </summary>
    internal sealed class ADXOECachedFormsCollection : System.Collections.CollectionBase
    {
        private bool disposed;

        public ADXOECachedFormsCollection()
        {
        }

        /// <summary>
        /// Clearing disposes every held form, and the flag makes later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (!disposed)
            {
                this.Clear();
                this.disposed = true;
                System.GC.SuppressFinalize(this);
            }
        }

        public ADXOEForm this[int index]
        {
            get { return ((ADXOEForm) List[index]); }
        }

        /// <summary>
        /// A form already present is returned unchanged without a second entry; null is returned
        /// only when List.Add reports a negative index.
        /// </summary>
        public ADXOEForm Add(ADXOEForm control)
        {
            if (List.Contains(control))
            {
                return control;
            }

            if (List.Add(control) >= 0)
            {
                return control;
            }

            return null;
        }

        /// <summary>
        /// Removes at index 0 until empty so each form goes through RemoveAt and is hidden and
        /// disposed, not just dropped.
        /// </summary>
        public void Clear()
        {
            while (List.Count > 0)
            {
                this.RemoveAt(0);
            }
        }

        public void RemoveAt(int index)
        {
            // Hiding and disposing come before List.RemoveAt so index still addresses this form
            // while the indexer is used.
            if (this[index].Visible)
            {
                this[index].HideByFormsManager();
            }
            
            this[index].Dispose();

            List.RemoveAt(index);
        }

        internal int IndexOf(ADXOEForm control)
        {
            return List.IndexOf(control);
        }

        public bool Contains(object control)
        {
            return List.Contains(control);
        }
    
        /// <summary>
        /// Runs after every successful List.Add, so each stored form points back to this
        /// collection.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            if (value is ADXOEForm)
            {
                (value as ADXOEForm).SetCollection(this);
            }
        }

        /// <summary>
        /// A form not in the collection is ignored.
        /// </summary>
        public void Remove(ADXOEForm control)
        {
            int index = this.IndexOf(control);
            if (index != -1)
            {
                this.RemoveAt(index);
            }
        }
    }
            
}

//------------------------------------------------------------------------------
namespace ObroVik.Extensions
{
    #region ObdelixTaskPaneButton
    /// <summary>
    ///   A button of the task pane, used as an internal element.
    /// </summary>
    internal class ObdelixTaskPaneButton : System.Windows.Forms.Control
    {
        #region Variables
        /// <summary>
        /// Notified through FStateButtonsChanged whenever State actually changes.
        /// </summary>
        private ObdelixTaskPane fOwner;
        /// <summary>
        /// Position relative to the task pane client area, kept apart from the control's own
        /// Bounds.
        /// </summary>
        private System.Drawing.Rectangle fRect;
        private ObdelixItemState fState;
        private int fIndex;
        #endregion

        #region Events
        /// <summary>
        ///   Occurs when the specified button is clicked.
        /// </summary>
        public event BtnMouseClick_EventHandler BtnMouseClick;
        
        /// <summary>
        ///   Occurs when the button asks whether the specified button is enabled.
        /// </summary>
        public event BtnChangeStateEvent_EventHandler BtnChangeStateEvent;
        
        #endregion

        #region Constructor & Destructor
        /// <summary>
        ///   Creates a new instance of the <see cref="ObdelixTaskPaneButton"/> object.
        /// </summary>
        /// <param name="AOwner"> An instance of the <see cref="ObdelixTaskPane"/> class that owns the button.</param>
        public ObdelixTaskPaneButton(ObdelixTaskPane AOwner)
        {
            this.fRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.fState = ObdelixItemState.isUp;
            this.fOwner = AOwner;
        }
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            base.Dispose();
        }
        #endregion

        #region Methods
       
        /// <summary>
        ///   Determines whether the specified button can be clicked.
        /// </summary>
        /// <param name="pb"> An instance of the <see cref="ObdelixPaneButton"/> object that indicates the specified button.</param>
        /// <returns>
        ///   Return True if the button can be processed; otherwise False.
        /// </returns>
        public bool Enable(ObdelixPaneButton pb)
        {
            // Defaults to false, so with no subscriber the button counts as disabled; with several
            // handlers, each sees the value left by the one before.
            bool isEnabled = false;
            if (BtnChangeStateEvent != null)
            {
                this.BtnChangeStateEvent(this, pb, ref isEnabled);
            }
            return isEnabled;
        }

        /// <summary>
        ///   Raises the BtnMouseClick event.
        /// </summary>
        /// <param name="sender"> The object that triggers the event</param>
        /// <param name="pb"> The <see cref="ObdelixPaneButton"/> object that indicates the specified button.</param>
        internal void RaiseBtnMouseClick(object sender, ObdelixPaneButton pb)
        {
            // Passes the caller's sender through rather than this button.
            if (BtnMouseClick != null)
            {
                this.BtnMouseClick(sender, pb);
            }
        }

        #endregion

        #region Properties
        /// <summary>
        ///   Gets or sets a value that indicates the boundaries of the button 
        ///    according to the task pane client region.
        /// </summary>
        internal System.Drawing.Rectangle BoundsRect
        {
            get
            {
                return this.fRect;
            }
            set
            {
                this.fRect = value;
            }
        }

        /// <summary>
        ///   Moves the button to a specified position and resizes the button.
        /// </summary>
        /// <param name="x">The new x-coordinate of the button.</param> 
        /// <param name="y">The new y-coordinate of the button.</param> 
        /// <param name="cx">The new width of the button.</param> 
        /// <param name="cy">The new height of the button.</param> 
        public void SetPos(int x, int y, int cx, int cy)
        {
            // Changes only the stored rectangle, not the control's window bounds, and does not
            // flag the owner.
            this.fRect.X = x;
            this.fRect.Y = y;
            this.fRect.Width = cx;
            this.fRect.Height = cy;
        }

        /// <summary>
        ///   Gets or sets a value that indicates the state of the button.
        /// </summary>
        internal ObdelixItemState State
        {
            get
            {
                return this.fState;
            }
            set
            {
                // Only a real change sets the owner's flag, so assigning the same state again
                // causes no update.
                if (this.fState != value)
                {
                    this.fState = value;
                    if (fOwner != null)
                    {
                        this.fOwner.FStateButtonsChanged = true;
                    }
                }
            }
        }

        /// <summary>
        ///   Gets or sets the index of the button.
        /// </summary>
        internal int Index
        {
            get
            {
                return this.fIndex;
            }
            set
            {
                this.fIndex = value;
            }
        }

        #endregion

    }
        #endregion
}
