/*
 * Hooks a foreign window by replacing its window procedure with WndProc, so that an owner form,
 * its splitter and its task pane can be laid out around that window. WndProc intercepts
 * WM_WINDOWPOSCHANGING, asks the owner to recompute screen positions, writes the adjusted
 * rectangle back into the message and resizes the owner's controls. It also answers a family of
 * SubclassMessages that other hooks on the same window send to query layout, add, remove or
 * activate forms, and splice procedures into the chain. OldWindowProc is the next procedure in
 * that chain, and messages this code does not answer are passed on to it. Handle must be set
 * before hooking, and SetCurrentProcToOldWindowProc must run before SetNewWindowProc.
 */
using System;
using System.Runtime.InteropServices;   
using System.Windows.Forms;
namespace ObroVik.Extensions
{
	internal class AppWindow : IDisposable 
	{
		/// <summary>
		/// Form placed beside the hooked window; layout, container and region state are all read
		/// and changed through it, and Dispose sets it to null.
		/// </summary>
		internal OBDELIXForm owner;
		/// <summary>
		/// Hooked window; assign it through Handle so that WindowUnicode is refreshed with it.
		/// </summary>
		nint handle = IntPtr.Zero;
		internal nint fParent = IntPtr.Zero;
		/// <summary>
		/// Last position recorded for the hooked window itself, from WM_WINDOWPOSCHANGING,
		/// msgSetMainPos or msgSetContainer; msgGetAppWindowPos hands it out, and ObdelixRefresh
		/// falls back to it.
		/// </summary>
		internal WindowsAPI.WINDOWPOS MainPos = new WindowsAPI.WINDOWPOS();
		/// <summary>
		/// Adjusted position that replaces the requested one inside WM_WINDOWPOSCHANGING after
		/// owner.RecalcScreenPosition runs.
		/// </summary>
		internal WindowsAPI.WINDOWPOS ScreenPos = new WindowsAPI.WINDOWPOS();
		/// <summary>
		/// Value ScreenPos had before the last recalculation, so OppositeResize can tell whether
		/// the region shrank.
		/// </summary>
		internal WindowsAPI.WINDOWPOS OldScreenPos = new WindowsAPI.WINDOWPOS();
		/// <summary>
		/// Value GWL_WNDPROC reports once NewWindowProc is installed; comparing the current
		/// procedure with it shows whether this hook is still the one installed on the window.
		/// </summary>
		internal nint NewWindowProcPointer = IntPtr.Zero;
		/// <summary>
		/// Next procedure in the chain; every forwarded message goes to it, and msgSetLatestProc,
		/// msgDelProc and msgSetNewProc can replace it.
		/// </summary>
		internal  nint OldWindowProc = IntPtr.Zero;

		/// <summary>
		/// Held in a field so the delegate, whose thunk native code calls, stays reachable for as
		/// long as it is installed.
		/// </summary>
		internal  WindowsAPI.WindowsProc NewWindowProc;
        /// <summary>
        /// True only while SetAddress swaps procedures; WndProc then forwards every message
        /// untouched.
        /// </summary>
        public bool GettingAddress = false;
		public bool WindowUnicode = true;

		#region Construct&Destruct
		public AppWindow(OBDELIXForm owner)
		{
			this.owner = owner;
			// The delegate is created once, so every install hands the window the same callback.
			NewWindowProc = new WindowsAPI.WindowsProc(WndProc);
		}

		/// <summary>
		/// Finds the pointer value the window reports for NewWindowProc by installing it on the
		/// given window, reading GWL_WNDPROC back and, in finally, putting the window's previous
		/// procedure back. After the first call the cached pointer is returned and no window is
		/// touched.
		/// </summary>
		public nint SetAddress(nint AnyWindowHandle)
		{
			if (NewWindowProcPointer != IntPtr.Zero)
				return NewWindowProcPointer;
			GettingAddress = true;
			// While the swap runs, OldWindowProc points at the window's real procedure, so
			// messages arriving meanwhile reach it; the old value is put back in finally.
			nint OldTemp = OldWindowProc;
			OldWindowProc = WindowsAPI.GetWindowLongCheckUnicode(AnyWindowHandle, WindowsAPI.GWL_WNDPROC);
			try
			{
				WindowsAPI.SetWindowProcCheckUnicode(AnyWindowHandle, WindowsAPI.GWL_WNDPROC, NewWindowProc);
				NewWindowProcPointer = WindowsAPI.GetWindowLongCheckUnicode(AnyWindowHandle, WindowsAPI.GWL_WNDPROC);
				return NewWindowProcPointer;
			}
			finally
			{
				// Runs even if reading the pointer throws, so the window never keeps NewWindowProc
				// from this call.
				WindowsAPI.SetWindowLong2CheckUnicode(AnyWindowHandle, WindowsAPI.GWL_WNDPROC, (uint)OldWindowProc);
				GettingAddress = false;
				OldWindowProc = OldTemp;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Only drops the owner reference; the window procedure is not restored here, so
		/// RestoreOldWindowProc has to be called separately while the handle is still valid.
		/// </summary>
		public void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.owner = null;
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// The finalizer passes false, so it does nothing.
		/// </summary>
		~AppWindow()
		{
			this.Dispose(false);
		}

		#endregion

		#region Helper Functions
		/// <summary>
		/// Applies the owner's ScreenPos with its z-order slot and flags to the owner form, then
		/// redraws the form's border.
		/// </summary>
		internal void ResizeForm()
		{
			WindowsAPI.WINDOWPOS pos = this.owner.ScreenPos; 
			WindowsAPI.SetWindowPosAndRestoreStyle(
				this.owner.Handle, 
				this.owner.PositionInZOrder, 
				pos.x, pos.y, pos.cx, pos.cy, pos.flags); 
			this.owner.DrawBorder(); 

		}

		/// <summary>
		/// Same move for the splitter when one exists; Invalidate(true) also repaints its child
		/// controls.
		/// </summary>
		internal void ResizeSplitter()
		{
			if (owner.Splitter != null)
			{
				WindowsAPI.WINDOWPOS pos = this.owner.Splitter.ScreenPos; 
				WindowsAPI.SetWindowPosAndRestoreStyle(
					this.owner.Splitter.Handle, 
					this.owner.Splitter.PositionInZOrder, 
					pos.x, pos.y, pos.cx, pos.cy, pos.flags);
				this.owner.Splitter.Invalidate(true);
			}
		}

		/// <summary>
		/// The pane is placed only when the container holds at least
		/// MinFormOnContainerWhenShowHeader forms. Otherwise it is hidden; for example, with a
		/// minimum of 2 and one form, Hide is called.
		/// </summary>
		internal void ResizeTaskPane()
		{
			if (owner.ContainerForm != null)
			{
				if (owner.ContainerForm.ListForm.Count >= owner.MinFormOnContainerWhenShowHeader)
				{
					WindowsAPI.WINDOWPOS pos = this.owner.ContainerForm.Pane.ScreenPos; 
					WindowsAPI.SetWindowPosAndRestoreStyle(
						this.owner.ContainerForm.Pane.Handle, 
						this.owner.ContainerForm.Pane.PositionInZOrder, 
						pos.x, pos.y, pos.cx, pos.cy , pos.flags);
				}
				else
				{
					owner.ContainerForm.Pane.Hide();
				}
			}
		}

		/// <summary>
		/// True when the region's extent across its docking axis shrank: width for Left and Right,
		/// height for Top and Bottom. For example, a Left layout going from cx 800 to cx 600 gives
		/// true. Any other layout gives false.
		/// </summary>
		internal bool OppositeResize()
		{
			bool OppositeAction = false;
			switch (owner.ObdelixLayout)
			{
				case OBDELIXWindowLayout.Left:	
				case OBDELIXWindowLayout.Right:
					OppositeAction = OldScreenPos.cx > ScreenPos.cx;
					break;
				case OBDELIXWindowLayout.Top:	
				case OBDELIXWindowLayout.Bottom:
					OppositeAction = OldScreenPos.cy > ScreenPos.cy;
					break;			
			}
			return OppositeAction;
		}



		#endregion

		#region Handle properties
		/// <summary>
		/// Setting the handle also records IsWindowUnicode for that window in WindowUnicode.
		/// </summary>
		internal nint Handle
		{
			get{ return handle;}
			set
			{
				handle = value;
				WindowUnicode = WindowsAPI.IsWindowUnicode(handle);
			}
		}


		internal nint Parent
		{
			get{ return fParent;}
			set
			{
				fParent = value;
			}
		}
		#endregion


		/// <summary>
		/// Replacement window procedure. Handled messages return their own value (usually Reply);
		/// the rest reach the break at the end of the switch and go to OldWindowProc. If anything
		/// throws, the exception is logged and the message goes to DefWindowProc instead of the
		/// chain.
		/// </summary>
		public int WndProc(nint hwnd, int uMsg, nint wParam, nint lParam)
		{
			int Result = 0;
			int RealResult = 0;
			AppWindowProperty fAppWindowProperty;
			try
			{
				// A zero message is logged and forwarded at once, without entering the switch.
				if (uMsg == 0)
				{
					Log.AddMessage("AppWindow.WndProc: Message = NULL");
					RealResult = (int)WindowsAPI.CallWindowProc(this.OldWindowProc, hwnd, uMsg, wParam, lParam);
					return RealResult;
				}
		
				// During SetAddress nothing is intercepted.
				if (this.GettingAddress)
				{		
					RealResult = (int)WindowsAPI.CallWindowProc(this.OldWindowProc, hwnd, uMsg, wParam, lParam);
					return RealResult;
				}
            
				int MyResult	= 0;
            
				switch (uMsg)
				{
					case WindowsAPI.WM_DESTROY: //0x0002
						Log.AddMessage("AppWindow.WM_DESTROY");
						Log.AddMessage("AppWindow send msgObdelixDestroyEmbededWindow");
						// Tells the receiver that the embedded window is going away, passing the
						// host and window handles; WM_DESTROY itself is still forwarded
						// afterwards.
						fAppWindowProperty = owner.fAppWindowProperty;
						WindowsAPI.SendMessage(fAppWindowProperty.ReceiverHandle, (int) SubclassMessages.msgObdelixDestroyEmbededWindow, fAppWindowProperty.HostHandle, fAppWindowProperty.WindowHandle);
						break;						
					case WindowsAPI.WM_CLOSE:        // 0x0010
						Log.AddMessage("AppWindow.WM_CLOSE");
						break;						
					case WindowsAPI.WM_SHOWWINDOW:   // 0x0018
						Log.AddMessage("AppWindow.WM_SHOWWINDOW " + wParam.ToString());
						break;						
					case WindowsAPI.WM_PARENTNOTIFY: // 0x0210
						owner.DoAppWindowProcessWM_PARENTNOTIFY(hwnd, uMsg, wParam, lParam);
						break;
					case WindowsAPI.WM_WINDOWPOSCHANGING: //0x0046
						// Copies the proposed WINDOWPOS out of lParam; the same pointer is later
						// overwritten with the adjusted position.
						WindowsAPI.WINDOWPOS app_window_pos = ObdelixMarshal.PtrToWINDOWPOS(lParam); 
						// True when the proposal carries a size, meaning cx plus cy is positive;
						// cx 0 and cy 0 give false.
						bool NoSizeChange = app_window_pos.cx + app_window_pos.cy > 0;
						// False only when both SWP_NOSIZE and SWP_NOMOVE are set.
						bool NoShowHide = !(((app_window_pos.flags & WindowsAPI.SWP_NOSIZE  ) > 0) && ((app_window_pos.flags & WindowsAPI.SWP_NOMOVE   ) > 0));
						// A proposal without a size that still moves or sizes is only remembered
						// as MainPos and then forwarded unchanged.
						if (!NoSizeChange) 
							if (NoShowHide) MainPos = app_window_pos;
		
						// 0x0008 = SWP_NOREDRAW, 0x0020 = SWP_FRAMECHANGED
						bool IsChange = !(((app_window_pos.flags & 0x0008) > 0) && ((app_window_pos.flags & 0x0020) > 0));
						// A sized proposal is rewritten unless it carries both NOREDRAW and
						// FRAMECHANGED; that case is forwarded as is.
						if (NoSizeChange) 
							if (IsChange) 
							{
								// The requested rectangle becomes MainPos, and the previous
								// ScreenPos is kept before the owner recalculates. The new
								// ScreenPos then overwrites the caller's structure, so the chained
								// procedure applies the adjusted rectangle.
								MainPos = app_window_pos;
								OldScreenPos = ScreenPos;
								owner.RecalcScreenPosition();
								ObdelixMarshal.SaveToExistsPtr(ScreenPos, lParam);
		
								// Splitter and pane positions depend on the freshly recalculated
								// owner position, so they are recomputed after it.
								if (owner.Splitter != null) owner.Splitter.RecalcScreenPosition();
								if (owner.ContainerForm != null) owner.ContainerForm.Pane.RecalcScreenPosition();
		
								// When the region shrinks, the hooked window is resized first,
								// then the splitter, the pane and the form. When it grows or keeps
								// its size, the form, pane and splitter move first and the window
								// last.
								if (OppositeResize())
								{
									Result = (int)WindowsAPI.CallWindowProc(OldWindowProc, hwnd, uMsg, wParam, lParam);
									ResizeSplitter();
									ResizeTaskPane();
									ResizeForm();
								}
								else // the same						
								{
									ResizeForm();
									ResizeTaskPane();
									ResizeSplitter();
									Result = (int)WindowsAPI.CallWindowProc(OldWindowProc, hwnd, uMsg, wParam, lParam);
								}
								// If no lower hook answers msgExists, msgWMISetPos is sent down
								// the chain with ScreenPos in unmanaged memory, which finally
								// frees. The result returned is that of the forwarded position
								// message.
								nint ScreenSizePos = ObdelixMarshal.NewPtr(ScreenPos);
								try 
								{
									MyResult = (int)WindowsAPI.CallWindowProc(this.OldWindowProc, hwnd, (int) SubclassMessages.msgExists, IntPtr.Zero, IntPtr.Zero);
									if (MyResult != (int)SubclassMessages.Reply)
									{
										WindowsAPI.CallWindowProc(this.OldWindowProc, hwnd, (int) SubclassMessages.msgWMISetPos, IntPtr.Zero, ScreenSizePos);
									}
								} 
								finally 
								{
									Marshal.FreeHGlobal(ScreenSizePos);
								}
                       
								return Result;
							}
						break;						
					// On a theme change the owner's theme is refreshed, and the message is still
					// forwarded.
					case 0x031A: // WM_THEMECHANGED
						owner.fTheme.Refresh();
						break;
					default:
						// Custom messages are tested one by one. A matching message that this hook
						// serves returns directly; one it does not serve falls to the break and is
						// forwarded.
						if (uMsg == (int) SubclassMessages.msgUpdateFormParam)
						{
							if (owner.ContainerForm != null) owner.ContainerForm.UpdateParam(lParam);
						}
						else
						{
							if (uMsg == (int) SubclassMessages.msgExists)
							{
								// Lets other hooks detect that a hook is already present further
								// along the chain.
								return   (int)SubclassMessages.Reply;
							}
							else
							{
								if (uMsg == (int) SubclassMessages.msgExistsLayout)
								{
									// wParam carries a layout value; Reply comes back only when it
									// equals the owner's layout.
									if (owner.ObdelixLayout == (OBDELIXWindowLayout)((int)wParam))
									{
										return   (int)SubclassMessages.Reply;
									}
								}
								else	
								{
									if (uMsg == (int) SubclassMessages.msgExistServiceForm)
									{
										// Replies only for a Client-layout owner whose container
										// already holds a client-layout form.
										if (owner.ObdelixLayout == OBDELIXWindowLayout.Client)
											if (owner.ContainerForm != null)  //ClientForm exists
												if (owner.ContainerForm.ExistClientLayout())
												{
													return   (int)SubclassMessages.Reply;
												}
									}
									else
									{
										if (uMsg == (int)SubclassMessages.msgHideAllRegionForms)
										{
											// Forwarded first so the rest of the chain hides its
											// forms, then this owner's container hides its own.
											Result = (int)WindowsAPI.CallWindowProc(OldWindowProc, hwnd, uMsg, wParam, lParam);
											if (owner.ContainerForm != null)
												owner.ContainerForm.HideAllForm();
											return Result;
										}
										else
										{
											if (uMsg == (int)SubclassMessages.msgGetTypeSublass)
											{
												return (int)AppWindowsCode.appWindowsSubclass;//101
											}
											else	
											{
												if (uMsg == (int)SubclassMessages.msgAddForm)
												{
													// For a sender with the same ItemType and Layout,
													// the container is created on demand, and the
													// owner's own FormParam goes in first when the list
													// is empty. The sender's form is added and the pane
													// shown unless it is the owner itself. That case
													// returns 0 without forwarding.
													ObdelixFormParam param = ObdelixMarshal.PtrToObdelixFormParam(lParam);
													if ((owner.ItemType == param.ItemType) &&(owner.ObdelixLayout == param.Layout))
													{
														if (owner.fContainerForm == null) 
															owner.fContainerForm = new ObdelixContainer(owner);
														owner.InitFormParamStructure();
														if (owner.fContainerForm.ListForm.Count <= 0)
															owner.fContainerForm.AddForm(owner.FormParam);
														//is it my form ?
														if (param.FormHandle != this.owner.Handle)
														{
															owner.fContainerForm.AddForm(param);
															owner.fContainerForm.Pane.SetItemsList();
															owner.fContainerForm.Pane.Show();
															MyResult = (int)SubclassMessages.Reply;
														}
														return MyResult;
													}
												}
												else
												{
													if (uMsg == (int)SubclassMessages.msgSetActivate)
													{
														ObdelixFormParam param = ObdelixMarshal.PtrToObdelixFormParam(lParam);
														if ((owner.ItemType == param.ItemType) && (owner.ObdelixLayout == param.Layout))
														if (owner.fContainerForm != null)
														{
															// GetIndex gives a negative value when the sender's
															// form is not in the container; a found form sets
															// the region to normal and is extracted at that
															// index.
															int Index = owner.fContainerForm.GetIndex(param);
															if (Index >= 0) 
															{
																owner.FormRegion.State = ObdelixRegionState.ssNormal;
																owner.ObdelixExtract(Index);
																return (int)SubclassMessages.Reply;
															}
														}
													}
													else
													{
														if (uMsg == (int)SubclassMessages.msgSetContainer)
														{
															// The parameter block read from lParam replaces the
															// freshly built one. The list moves into the
															// container only when its count reaches the header
															// minimum, but a matching layout always marks the
															// owner injected and returns Reply.
															ObdelixFormParam dragDropParam = new ObdelixFormParam();
															dragDropParam.MainPos = new WindowsAPI.WINDOWPOS();
															dragDropParam = ObdelixMarshal.PtrToObdelixFormParam(lParam); 
															
															if ((owner.ItemType == dragDropParam.ItemType) && (owner.ObdelixLayout == dragDropParam.Layout))
															{
																if (dragDropParam.Count >= owner.MinFormOnContainerWhenShowHeader)
																{
																	if (owner.fContainerForm == null) 
																		owner.fContainerForm = new ObdelixContainer(owner);
																	owner.ContainerForm.MoveList(dragDropParam.List, dragDropParam.Count);
																	owner.fContainerForm.Pane.Show(); 
																}
																owner.fInjected = true;
																Result = (int)SubclassMessages.Reply;
																MainPos = dragDropParam.MainPos;
																if (wParam != IntPtr.Zero)
																{
																	ObdelixRegionParam size = (ObdelixRegionParam)Marshal.PtrToStructure(wParam, typeof(ObdelixRegionParam));
																	// When EnableSize is false, the incoming size also
																	// becomes the user width or height for the docking
																	// axis.
																	if (!owner.EnableSize)
																		switch (owner.ObdelixLayout)
																		{
																			case OBDELIXWindowLayout.Left: 
																			case OBDELIXWindowLayout.Right: 
																				owner.UserWidth = size.Size; break;
																			case OBDELIXWindowLayout.Top:
																			case OBDELIXWindowLayout.Bottom:
																				owner.UserHeight = size.Size; break;
																		}
																	owner.FormRegion.Size = size.Size;
																	// Only the low two bits select the region state; a
																	// State of 6 gives 2.
																	int tmpSize = (int)size.State & 0x03;
																	owner.FormRegion.State = (ObdelixRegionState)tmpSize;
																}
																owner.ShowOnTop();
																return Result;
															}
														}
														else
														{
															if (uMsg ==(int) SubclassMessages.msgDeleteForm)
															{
																// Removes the sender's form only when the types and
																// layouts match and the container is not empty, then
																// refreshes the pane list.
																ObdelixFormParam dragDropParam = ObdelixMarshal.PtrToObdelixFormParam(lParam);
																if ((owner.ItemType == dragDropParam.ItemType) && (owner.ObdelixLayout == dragDropParam.Layout))
																	if (owner.fContainerForm != null)
																		if (owner.ContainerForm.ListForm.Count >  0) 
																		{
																			owner.ContainerForm.DeleteForm(dragDropParam);
																			owner.ContainerForm.Pane.SetItemsList();
																			return (int)SubclassMessages.Reply;
																		}
															}
															else
															{
																if (uMsg == (int) SubclassMessages.msgGetAppWindowPos)
																{
																	// Answered only by the hook whose procedure is
																	// currently installed on the window, which copies
																	// MainPos into the caller's buffer; any other hook
																	// passes the message on.
																	nint currentProc = IntPtr.Zero; 
																	currentProc = WindowsAPI.GetWindowLongCheckUnicode(Handle, WindowsAPI.GWL_WNDPROC);
																	// if current procedure not define - do not need to this
																	if (currentProc == NewWindowProcPointer)
																	{
																		ObdelixMarshal.SaveToExistsPtr(MainPos, lParam);
																		app_window_pos = ObdelixMarshal.PtrToWINDOWPOS(lParam);
																		return (int)SubclassMessages.Reply;
																	}
																}
																else
																{
																	
																	if (uMsg == (int)SubclassMessages.msgGetRegionParam)
																	{
																		// lParam carries a layout value and wParam a buffer;
																		// only a matching layout with a non-null buffer gets
																		// the region state and the size for its axis.
																		ObdelixRegionParam tmpData = new ObdelixRegionParam();
																		if(((int)owner.ObdelixLayout  == (int)lParam) && (wParam != IntPtr.Zero))
																		{
																			tmpData.State = owner.FormRegion.State;
																			switch (owner.ObdelixLayout)
																			{
																				case OBDELIXWindowLayout.Left: 
																				case OBDELIXWindowLayout.Right: 
																					tmpData.Size = owner.UserWidth; 
																					break;
																				case OBDELIXWindowLayout.Top:
																				case OBDELIXWindowLayout.Bottom:
																					tmpData.Size = owner.UserHeight;
																					break;
																			}
																			Marshal.StructureToPtr(tmpData, wParam, false);
																			return (int)SubclassMessages.Reply;
																		}
																	}
																	else
																	{
																		if (uMsg == (int)SubclassMessages.msgSetLatestProc)
																		{
																			// For non-Client layouts with no hook below
																			// answering msgExists, this hook's next procedure is
																			// written into lParam, and the pointer at wParam
																			// becomes the new next procedure.
																			if (owner.ObdelixLayout != OBDELIXWindowLayout.Client)
																			{
																				if ((int)SubclassMessages.Reply != (int)WindowsAPI.CallWindowProc(OldWindowProc, hwnd, (int) SubclassMessages.msgExists, IntPtr.Zero, IntPtr.Zero))
																				{
																					Marshal.WriteIntPtr(lParam, OldWindowProc);
																					OldWindowProc = Marshal.ReadIntPtr(wParam);
																					return (int)SubclassMessages.Reply;
																				}
																			}
																			else
																			{
																				// For the Client layout, NewWindowProcPointer goes
																				// into lParam and msgSetNewProc is sent to the
																				// window itself. If that send throws or gets a reply
																				// other than Reply, both buffers get back their
																				// saved values and 0 is returned.
																				nint tmpParam = Marshal.ReadIntPtr(wParam);
																				nint tmpOld = Marshal.ReadIntPtr(lParam);
																				Marshal.WriteIntPtr(lParam, (nint)NewWindowProcPointer);
																				try
																				{
																					nint tmp = Marshal.AllocHGlobal(IntPtr.Size);
																					Marshal.WriteIntPtr(tmp, (nint)NewWindowProcPointer);
																					nint Answer = WindowsAPI.SendMessage(hwnd, (int) SubclassMessages.msgSetNewProc, tmp, wParam);
																					if (Answer != (nint) SubclassMessages.Reply)
																						throw new Exception("SendMessage(WM_ADXSETNEWPROC)");
																					Marshal.FreeHGlobal(tmp);
																				}
																				catch 
																				{
																					Marshal.WriteIntPtr(wParam, tmpParam);
																					Marshal.WriteIntPtr(lParam, tmpOld);
																					return 0;
																				}
																				return (int)SubclassMessages.Reply;
																			}
																		}
																		else
																		{
																			// Replaces MainPos with the WINDOWPOS the sender
																			// passes in lParam.
																			if (uMsg == (int)SubclassMessages.msgSetMainPos)
																			{
																				app_window_pos = ObdelixMarshal.PtrToWINDOWPOS(lParam);
																				MainPos = app_window_pos;
																				return (int)SubclassMessages.Reply;
																			}
																			else
																			{
																				// For a matching type and layout, returns 55 when
																				// the container holds forms and 99 otherwise.
																				if (uMsg == (int)SubclassMessages.msgGetContainerForm)
																				{
																					if (owner is null)
																						break;

																					ObdelixFormParam param = ObdelixMarshal.PtrToObdelixFormParam(lParam);
																					if ((owner.ItemType == param.ItemType) && (owner.ObdelixLayout == param.Layout)) 
																					{
																						MyResult = 99;
																						if ((owner.fContainerForm != null) && (owner.fContainerForm.ListForm.Count > 0))
																						{
																							MyResult = 55;
																						}
																						return MyResult;
																					}
																				}
																				else
																				{
																					if (uMsg == (int) SubclassMessages.msgDelProc)
																					{
																						// If the next procedure equals the pointer at
																						// wParam, it is replaced by the pointer at lParam,
																						// which skips that entry.
																						nint LatestParam = Marshal.ReadIntPtr(wParam);
																						if (OldWindowProc == LatestParam)
																						{
																							nint TheShadow  = Marshal.ReadIntPtr(lParam);
																							OldWindowProc = TheShadow;
																							return (int)SubclassMessages.Reply;
																						}
																					}
																					else
																					{
																						if (uMsg == (int) SubclassMessages.msgSetNewProc)
																						{
																							// Same swap keyed the other way: a next procedure
																							// equal to the pointer at wParam becomes the pointer
																							// at lParam.
																							nint TheShadow = Marshal.ReadIntPtr(wParam);
																							if (OldWindowProc == TheShadow)
																							{
																								nint TheChild = Marshal.ReadIntPtr(lParam);
																								OldWindowProc = TheChild;
																								return (int)SubclassMessages.Reply;
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}

														}
													}
												}
											}
										}
									}
								}
							}
						}
						break;
				}   //switch
				// Anything not returned above continues down the chain.
				Result = (int)WindowsAPI.CallWindowProc(OldWindowProc, hwnd, uMsg, wParam, lParam);
			}
			catch (Exception ex)
			{
				Log.AddException(ex.Message, $"AppWindow.WndProc({uMsg:x}; {(int)wParam:x}; {(int)lParam:x})");
				// After a failure, DefWindowProc is used instead of the chain, so the message is
				// still answered.
				Result = (int)WindowsAPI.DefWindowProc(hwnd, uMsg, wParam, lParam);
			}
			return Result;
		}

		/// <summary>
		/// Reapplies the hooked window's position, but only when a handle is set and either the
		/// host window is visible or the item type and host version fall in the listed set.
		/// </summary>
		public void ObdelixRefresh()
		{
			LogIndent Indent = new LogIndent("ObdelixRefresh");
			try
			{
				int[] SubclassOfficeItem = { 12, 14, 16, 15, 17, 19, 1, 2, 3, 11 };
				bool IsAWModel = (owner.fItemType == 10) && (owner.fHostVersion == 11 || owner.fHostVersion == 12);
				bool TheSubclassOfficeItem = IsAWModel || (Array.IndexOf(SubclassOfficeItem, owner.fItemType) >= 0);
				if (this.Handle != IntPtr.Zero) // Refresh created subclass window
				{
					if (WindowsAPI.IsWindowVisible(owner.fHostHandle) || TheSubclassOfficeItem)
					{
						WindowsAPI.WINDOWPOS screenPos = new WindowsAPI.WINDOWPOS();
						// The buffer is sent with msgGetAppWindowPos. Reply means the installed
						// hook has copied its MainPos into it, and that rectangle is applied
						// without changing z-order or activation.
						nint ScreenSizePos = ObdelixMarshal.NewPtr(screenPos);
						try 
						{
							Marshal.StructureToPtr(screenPos, ScreenSizePos, false);
							int MyResult = (int)WindowsAPI.SendMessage(this.Handle, (int) SubclassMessages.msgGetAppWindowPos, IntPtr.Zero, ScreenSizePos);
							if (MyResult == (int)SubclassMessages.Reply) 
							{
								screenPos = ObdelixMarshal.PtrToWINDOWPOS(ScreenSizePos);
								try
								{ 
									WindowsAPI.SetWindowPosAndRestoreStyle(
										this.Handle, 
										0, 
										screenPos.x,
										screenPos.y,
										screenPos.cx,
										screenPos.cy,
										WindowsAPI.SWP_NOZORDER|WindowsAPI.SWP_NOACTIVATE);
								} 
								catch(Exception ex) 
								{											
									Log.AddWarning("AppWindow.ObdelixRefresh.SetWindowPosAndRestoreStyle 1: " + ex.Message);
								}
							}
							else //setup by last actual (from GetWindowPosition)
							{
								// Without a reply, this instance's MainPos is applied instead, and
								// when fEmulateWindow is positive it is also passed on through
								// msgWMISetPos in its own buffer.
								try
								{
									WindowsAPI.SetWindowPosAndRestoreStyle(
										this.Handle, 0, 
										MainPos.x,
										MainPos.y,
										MainPos.cx,
										MainPos.cy,
										WindowsAPI.SWP_NOZORDER|WindowsAPI.SWP_NOACTIVATE);
								}
								catch(Exception ex) 
								{											
									Log.AddWarning("AppWindow.ObdelixRefresh.SetWindowPosAndRestoreStyle 2: " + ex.Message);
								}
								if ((int)owner.fEmulateWindow > 0)
								{
									nint tempData = ObdelixMarshal.NewPtr(MainPos);
									try
									{
										WindowsAPI.SendMessage(this.Handle, (int) SubclassMessages.msgWMISetPos, IntPtr.Zero, tempData);
									}
									finally
									{
										Marshal.FreeHGlobal(tempData);
									}
								}
							}

							// The window is repainted after either path, and the query buffer is
							// freed in finally.
							WindowsAPI.Invalidate(this.Handle);
						} 
						finally 
						{
							Marshal.FreeHGlobal(ScreenSizePos);
						}
					}
				}
			}
			catch (Exception ex) 
			{
				throw ex;
			}
			finally
			{
				// Disposing the indent ends the log scope opened at the start, even when an
				// exception is rethrown.
				if (Indent != null) Indent.Dispose();
			}
		}

		/// <summary>
		/// True when this hook's procedure is still the one installed on the window.
		/// </summary>
		public bool CurrentProcEqualMyNewProc()
		{
			nint currentProc = IntPtr.Zero;
			currentProc = WindowsAPI.GetWindowLongCheckUnicode(Handle, WindowsAPI.GWL_WNDPROC);
			bool CondTemp1 = currentProc == NewWindowProcPointer;
			return CondTemp1;
		}

		/// <summary>
		/// Writes OldWindowProc straight into GWL_WNDPROC, so any procedure installed over this one
		/// since is dropped from the window.
		/// </summary>
		public void RestoreOldWindowProc()
		{
			Log.AddMessage(string.Format("<<< RestoreOldWindowProc[FormHandle:{0:X}][WindowHandle:{1:X}]", (int)owner.Handle, (int)Handle));
			WindowsAPI.SetWindowLong2CheckUnicode(Handle, WindowsAPI.GWL_WNDPROC, (uint)OldWindowProc);
		}


		/// <summary>
		/// Installs NewWindowProc and records the resulting pointer. OldWindowProc must already
		/// hold the previous procedure: running SetCurrentProcToOldWindowProc after this would make
		/// the hook forward messages to itself.
		/// </summary>
		public void SetNewWindowProc()
		{
			Log.AddMessage(string.Format(">>> SetNewWindowProc[FormHandle:{0:X}][WindowHandle:{1:X}]", (int)owner.Handle, (int)Handle));
			WindowsAPI.SetWindowProcCheckUnicode(Handle, WindowsAPI.GWL_WNDPROC, NewWindowProc);
			NewWindowProcPointer = WindowsAPI.GetWindowLongCheckUnicode(Handle, WindowsAPI.GWL_WNDPROC);
			Log.AddMessage(string.Format(">>> NewWindowProcPointer = {0:X}", (int)NewWindowProcPointer));
		}

		/// <summary>
		/// Takes whatever procedure is installed now as the next one in the chain.
		/// </summary>
		public void SetCurrentProcToOldWindowProc()
		{
			Log.AddMessage(string.Format("> > SetCurrentProcToOldWindowProc[FormHandle:{0:X}][WindowHandle:{1:X}]", (int)owner.Handle, (int)Handle));
			OldWindowProc = WindowsAPI.GetWindowLongCheckUnicode(Handle, WindowsAPI.GWL_WNDPROC);
			Log.AddMessage(string.Format("> > SetCurrentProcToOldWindowProc = {0:X}", (int)OldWindowProc));
		}
	}
}
