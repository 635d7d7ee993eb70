/*
 * Draws a custom header strip for a pane control and handles its mouse input: background, optional
 * border, a row of small buttons (dots, back, next, menu, close) and a bold caption. All of it is
 * painted into an off-screen bitmap and copied to the control in one step. Message_WM_NCPAINT lays
 * the buttons out from scratch on every paint and stores their rectangles in the button objects.
 * The mouse handlers hit-test those same rectangles to set hover, pressed and up states and to
 * raise clicks. Painting is skipped while fUpdating is set, which the mouse handlers hold while
 * they change several button states.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ObroVik.Extensions
{
	// ******************************************************************
	//   ObdelixTaskPane
	// ******************************************************************
    internal class ObdelixTaskPane : ObdelixTheme
	{
		/// <summary>
		/// Each button keeps the rectangle and state from the last layout; a zero rectangle means
		/// it was not placed, so Contains never hits it.
		/// </summary>
		protected ObdelixTaskPaneButton fDotsButton;
		protected ObdelixTaskPaneButton fBackButton;
		protected ObdelixTaskPaneButton fNextButton;
		protected ObdelixTaskPaneButton fCloseButton;
		protected ObdelixTaskPaneButton fMenuButton;
		
		/// <summary>
		/// While true, Message_WM_NCPAINT returns at once, so a handler that changes several states
		/// causes at most the one repaint it sends at its end.
		/// </summary>
		private bool fUpdating = false;
		private string fTaskCaption;
		/// <summary>
		/// Message_WM_SETCURSOR clears this before checking the buttons and repaints only if it is
		/// true afterwards.
		/// </summary>
		internal bool FStateButtonsChanged = false;

		/// <summary>
		/// Unscaled height with PaneOffset.Height already added; the HeaderHeight getter applies
		/// DPIratio on every read.
		/// </summary>
		private int fHeaderHeight;

		// options and appearance
		protected ObdelixTaskPaneOption fOptions;
		private ObdelixTaskPanePreset fPreset;

		/// <summary>
		/// Buttons the layout may place; this default leaves out dots and close, so a subclass
		/// overrides it to show them.
		/// </summary>
		protected virtual ObdelixPaneButton PaneButtons
		{
			get { return ObdelixPaneButton.pbBack | ObdelixPaneButton.pbNext | ObdelixPaneButton.pbMenu; }
		}
		
        /// <summary>
        /// Example: at DPIratio 1.25, 17 × 1.25 = 21.25, which rounds to 21 pixels.
        /// </summary>
        internal virtual int TaskButtonHeight
		{
			get { return (int)Math.Round(17.0*DPIratio); }
		}
		
        internal virtual int TaskButtonWidth
		{
			get { return (int)Math.Round(17.0*DPIratio); }
		}
		
        internal virtual int TaskButtonOffset
		{ 
			get { return 4; } 
		}

		public string TaskCaption
		{
			get{ return fTaskCaption;}
			// The header is repainted synchronously, and only when the text actually changes.
			set
			{
				if (value != fTaskCaption){
					fTaskCaption = value;
					WindowsAPI.SendMessage(this.Handle,
						WinAPIMessages.WM_NCPAINT, IntPtr.Zero, IntPtr.Zero);
				}
			}
		}

        internal virtual Size PaneOffset
		{ 
			get { return new Size(0, 0); }
		}

		public virtual int HeaderHeight
		{
			set{ 
				// Values below 15 are raised to 15. Example: setting 19 with a zero PaneOffset
				// stores 19, and at DPIratio 1.25 the getter returns round(23.75) = 24. The
				// repaint is posted, so it runs after the current message finishes.
				if (value < 15){
                    value = 15;
                }
				if (fHeaderHeight != value){
					fHeaderHeight = value + PaneOffset.Height;
					WindowsAPI.PostMessage(this.Handle,
						WinAPIMessages.WM_NCPAINT, IntPtr.Zero, IntPtr.Zero);
				}
			}
			get{ return (int)Math.Round(fHeaderHeight * DPIratio); }
		}

		public ObdelixTaskPaneOption Options
		{
			get{ return fOptions; }
			set{ fOptions = value; }
		}
		
        public ObdelixTaskPanePreset Preset
		{
			get{ return fPreset; }
			set
			{
				// Choosing a preset also resets the header height: 19 for default, 26 for XP; any
				// other preset keeps the current height.
				if (fPreset != value){
					fPreset = value; 
					switch (fPreset)
					{
						case ObdelixTaskPanePreset.tpsDefault:
							HeaderHeight = 19;
							break;
						case ObdelixTaskPanePreset.tpsXP:
							HeaderHeight = 26;
							break;
						default:
							break;
					}
				}
			}
		}

		public int GetRectHeight(Rectangle R)
		{
			return R.Bottom - R.Top;
		}

		public int GetRectWidth(Rectangle R)
		{
			return R.Right - R.Left;
		}

		// ******************************************************************
		//   Class Constructor
		// ******************************************************************		

		public ObdelixTaskPane():base()
        {
            

			fPreset = ObdelixTaskPanePreset.tpsDefault;
			fOptions = ObdelixTaskPaneOption.toNone;
			HeaderHeight = 19;
		
			// The message handlers use these five objects directly, so they must exist before the
			// control gets its first message.
			fDotsButton = new ObdelixTaskPaneButton(this);
			fBackButton = new ObdelixTaskPaneButton(this);
			fNextButton = new ObdelixTaskPaneButton(this);
			fCloseButton = new ObdelixTaskPaneButton(this);
			fMenuButton = new ObdelixTaskPaneButton(this);			
			
			Text = "ObdelixTaskPane";
			fTaskCaption = "";
		}

		/// <summary>
		/// Releases the five buttons before the base control.
		/// </summary>
		public void Dispose()
		{
			if (fDotsButton != null)
				fDotsButton.Dispose();

			if (fBackButton != null)
				fBackButton.Dispose();

			if (fNextButton != null)
				fNextButton.Dispose();

			if (fCloseButton != null)
				fCloseButton.Dispose();

			if (fMenuButton != null)
				fMenuButton.Dispose();

			base.Dispose();
		}
		
        internal virtual void DrawPaneFrame(Graphics dc, Rectangle rect, int width, DrawMode mode)
		{
			// Simple mode draws a raised 3D edge on the left, top and right only, leaving the
			// bottom open; themed mode draws a flat border in the theme colour, one pixel taller
			// than rect.
			switch (mode)
			{
				case DrawMode.drwSimple:
					DrawFrame3D(dc, rect, width, Border3DStyle.RaisedInner, Border3DSide.Left | Border3DSide.Top | Border3DSide.Right);
					break;
				case DrawMode.drwThemed:
					Rectangle r1 = new Rectangle(rect.Location, rect.Size);
					r1.Height += 1;
					DrawFrame(dc, r1, width, fWndColor.Border);
					break;
				default:
					break;
			}
		}

		internal void DrawPane(Graphics dc, Rectangle rect, DrawMode mode, int BorderSize)
		{
			try
			{
				if (OBDELIXThemeBitmap != null && mode == DrawMode.drwThemed) 
				{
					try 
					{
						// The themed background tiles a 1-pixel-wide, 26-pixel-high column of the
						// theme bitmap taken at x = ThemeIndex, with negative indexes clamped to
						// 0. The tile is stretched vertically by DPIratio off 96 DPI and shifted
						// to start at rect.Top. Any failure falls back to DrawBackGround.
						int i = (int)ThemeIndex;
						if (i <= 0)
							i = 0;

						new ImageAttributes();
						TextureBrush textureBrush = new TextureBrush(OBDELIXThemeBitmap, new Rectangle(i, 0, 1, 26));
						if (PixelsPerInch != 96)
							textureBrush.ScaleTransform(1, (float)DPIratio);
						textureBrush.TranslateTransform(0, rect.Top);
						dc.FillRectangle(textureBrush, rect);
						textureBrush.Dispose();
					}
					catch 
					{
						DrawBackGround(dc, rect, mode);
					}
					
				}
				else
					DrawBackGround(dc, rect, mode);

				// The frame is drawn last so it sits on top of the background.
				DrawPaneFrame(dc, rect, BorderSize, mode);
			}
			catch (Exception ex)
			{
				// Errors are logged under this method's name and then passed on to the caller.
				Log.AddException(ex.Message, "ObdelixTaskPane.DrawPane");	
				throw ex;
			}
		}

        internal virtual void DrawPaneButtonFrame(Graphics dc, Rectangle rect, ObdelixItemState state)
		{
			DrawFrame(dc, rect, 1, fBtnColor.Border);
		}
        internal virtual int ScaledButtonHeight
		{
			get { return 17; }
		}
        /// <summary>
        /// Draws one header button from the second theme bitmap; without that bitmap nothing is
        /// drawn at all.
        /// </summary>
        internal void DrawPaneButton(Graphics dc, Rectangle rect, ObdelixTaskPanePreset presset, ButtonImageIndex btnImage, ObdelixItemState state)
		{
			int i;
			Rectangle r;

			if(rect.IsEmpty)
				return;

			if (OBDELIXThemeBitmapT != null)
			{
				// Background column j is ThemeIndex × 2 for focus and one more for pressed; the
				// row is 50 for the default preset and 80 for XP.
				int j = ((int)ThemeIndex) * 2;
				int k = 50;
			
				if (presset == ObdelixTaskPanePreset.tpsXP)
					k = 80;

				// The glyph strip holds three 17-pixel cells per button image: normal, pressed and
				// disabled. Example: image index 2 gives x = 102, 119 and 136.
				int xImage = 17 * (int)btnImage*3;
				bool drawBorder = false;
				bool fState = false;
				Color fColor = SystemColors.Control;
				switch (state)
				{
					case ObdelixItemState.isDisabled:	
						xImage = 17 * ((int)btnImage*3 + 2);
						break;
	
					case ObdelixItemState.isFocused:	
						drawBorder = true;
						fState = true;
						fColor = fBtnColor.FocusedBegin;
						break;
	
					case ObdelixItemState.isPressed:
						drawBorder = true;
						fState = true;
						fColor = fBtnColor.SelectedBegin;
						xImage = 17 * ((int)btnImage*3 + 1);
						j = (int)ThemeIndex * 2 + 1;
						break;

					default:
						break;
				}

				try
				{
					// Only focused and pressed buttons get a filled background and a frame; with
					// an Unknown theme the fill is a solid colour instead of the bitmap.
					if (fState)
					{
						if (ThemeIndex == ThemeColorIndex.Unknown)
						{
							SolidBrush solidBrush = new SolidBrush(fColor);
							dc.FillRectangle(solidBrush, rect);
							solidBrush.Dispose();
						}
						else{
							TextureBrush textureBrush = new TextureBrush(OBDELIXThemeBitmapT, new Rectangle(j, k, 1, ScaledButtonHeight));
							if (PixelsPerInch != 96)
								textureBrush.ScaleTransform(1, (float)DPIratio);
							textureBrush.TranslateTransform(0, rect.Top);
							dc.FillRectangle(textureBrush, rect);
							textureBrush.Dispose();
						}
					}

					r = new Rectangle(xImage, 30, 17, 17);
					// The glyph stays 17×17 at any DPI and is right-aligned with an inset of half
					// the spare width. Example: a 21×21 button gives i = t = 2, so the glyph
					// starts at rect.Right − 19.
					i = (TaskButtonWidth - 17) / 2;
					int t = (TaskButtonHeight - 17) / 2;
				
					Rectangle r2 = new Rectangle(rect.Right - 17 - i, rect.Top + t, 17, 17);
					dc.DrawImage(OBDELIXThemeBitmapT, r2, r, GraphicsUnit.Pixel);

					if (drawBorder)
						DrawPaneButtonFrame(dc, rect, state);
				}
				catch(Exception ex)
				{
					Log.AddException(ex.Message, "ObdelixTaskPane.DrawPaneButton");
					throw ex;
				}
			}
		}

		/// <summary>
		/// Returns the four clickable buttons to up (dots has no state here) and repaints at once.
		/// </summary>
		private void Message_WM_MOUSELEAVE()
		{
			fBackButton.State = ObdelixItemState.isUp;
			fNextButton.State = ObdelixItemState.isUp;
			fCloseButton.State = ObdelixItemState.isUp;
			fMenuButton.State = ObdelixItemState.isUp;

			WindowsAPI.SendMessage(this.Handle, WinAPIMessages.WM_NCPAINT, IntPtr.Zero, IntPtr.Zero);
		}
		
		private void Message_WM_NCPAINT()
		{
			Bitmap bitmap = null;
			Graphics grBitmap = null;

			try
			{
				string caption = TaskCaption;
				int left;
				int l = 0;
				int m = 0;
                // Nothing is drawn in the designer or while a mouse handler is changing button
                // states.
                if (this.DesignMode ||
                    fUpdating)
                {
                    return;
                }

                WindowsAPI.RECT rect1;
				// The window rectangle is moved to the origin, so layout coordinates match the
				// mouse coordinates the handlers compute as screen position minus the window
				// corner.
				WindowsAPI.GetWindowRect(this.Handle, out rect1);
				WindowsAPI.OffsetRect(ref rect1, -rect1.Left, -rect1.Top);

				// The header starts below PaneOffset.Height; a zero or negative size aborts before
				// any drawing.
				Rectangle r = new Rectangle(rect1.Left, rect1.Top + PaneOffset.Height, rect1.Right - rect1.Left, HeaderHeight - PaneOffset.Height);
				if (r.Width <= 0 || r.Height <= 0)
                    return;
				
				thisGraphics = CreateGraphics();

				if (ClientRectangle.IsEmpty)
                    return;
				
				// Drawing goes to this bitmap, which the finally block copies onto the control.
				bitmap = new Bitmap(GetRectWidth(ClientRectangle), GetRectHeight(ClientRectangle));
				if (bitmap == null){
					Log.AddWarning("Message_WM_NCPAINT: fBitmap == null");
					return;
				}
				
				grBitmap = Graphics.FromImage(bitmap);
				if (grBitmap == null){
					Log.AddWarning("Message_WM_NCPAINT: grBitmap == null");
					return;
				}

				// The disabled state is recomputed on every paint: cleared here, then set again
				// only where Enable returns false.
				if (fBackButton.State == ObdelixItemState.isDisabled) fBackButton.State = ObdelixItemState.isUp;
				if (fNextButton.State == ObdelixItemState.isDisabled) fNextButton.State = ObdelixItemState.isUp;
				if (fCloseButton.State == ObdelixItemState.isDisabled) fCloseButton.State = ObdelixItemState.isUp;
				if (fMenuButton.State == ObdelixItemState.isDisabled) fMenuButton.State = ObdelixItemState.isUp;

				// Border width is 1 with toShowBorder, else 0; it also insets the dots strip.
				if ((fOptions & ObdelixTaskPaneOption.toShowBorder) == ObdelixTaskPaneOption.toShowBorder) 
					left = 1;
				else 
					left = 0;

				int y;
				// dbTop centres the buttons vertically. Example: a 24-pixel header at top 0 with
				// 21-pixel buttons gives dbTop = 1.
				int dbTop = r.Top + (r.Height - TaskButtonHeight) / 2;
			
                switch (fPreset)
                {
                    case ObdelixTaskPanePreset.tpsXP:
                        DrawBackGround(grBitmap, ClientRectangle, DrawMode.drwThemed);
                        DrawPane(grBitmap, r, DrawMode.drwThemed, left);
                        if (fAppVersion != 107)
                            dbTop += left;
                        break;

                    case ObdelixTaskPanePreset.tpsDefault:
                        DrawBackGround(grBitmap, ClientRectangle, DrawMode.drwSimple);
                        DrawPane(grBitmap, r, DrawMode.drwSimple, left);
                        break;

                    default:
                        break;
                }

                // All positions are cleared so a button that is not placed this time cannot be
                // hit.
                fDotsButton.SetPos(0, 0, 0, 0);
				fBackButton.SetPos(0, 0, 0, 0);
				fNextButton.SetPos(0, 0, 0, 0);
				fMenuButton.SetPos(0, 0, 0, 0);
				fCloseButton.SetPos(0, 0, 0, 0);

				// The header must be wider than one button. Any button that fails to fit clears
				// this flag, which skips every later button and the caption.
				bool fDrawButtons = r.Width > TaskButtonWidth;
				if (fDrawButtons && (PaneButtons & ObdelixPaneButton.pbDots) == ObdelixPaneButton.pbDots && (Preset & ObdelixTaskPanePreset.tpsXP) == ObdelixTaskPanePreset.tpsXP) 
				{
					fDotsButton.SetPos(TaskButtonOffset, r.Top + left, 3, r.Height - left*2);
					DrawDots(grBitmap, new Rectangle(TaskButtonOffset, r.Top + left, 3, r.Height - left * 2), true, false);
					// l counts items placed from the left; each one adds a one-pixel gap before
					// the next x.
					l++;
				}

				if (fDrawButtons && (PaneButtons & ObdelixPaneButton.pbClose) == ObdelixPaneButton.pbClose) 
				{
					// Close is right-aligned and removed if it, the dots and both margins exceed
					// the header width.
					fCloseButton.SetPos(r.Right - TaskButtonOffset - TaskButtonWidth, dbTop, TaskButtonWidth, TaskButtonHeight);

					if (TaskButtonOffset + fCloseButton.BoundsRect.Width + fDotsButton.BoundsRect.Width + TaskButtonOffset > r.Width){
						fCloseButton.SetPos(0, 0, 0, 0);
						fDrawButtons = false;
					}
					else{
						if (fCloseButton.Enable(ObdelixPaneButton.pbClose) == false)
							fCloseButton.State = ObdelixItemState.isDisabled;

						DrawPaneButton(grBitmap, fCloseButton.BoundsRect, fPreset, ButtonImageIndex.btnClose, fCloseButton.State);
						// m counts items placed on the right, also used as one-pixel gaps.
						m++;
					}
				}

				// k2 is the right limit for back and next: close's left edge, or r.Right minus the
				// margin if close is absent.
				int k2 = r.Right - TaskButtonOffset;
				
                if (!fCloseButton.BoundsRect.IsEmpty)
					k2 = fCloseButton.BoundsRect.Left;

				if (fDrawButtons && (PaneButtons & ObdelixPaneButton.pbBack) == ObdelixPaneButton.pbBack) 
				{
					fBackButton.SetPos(TaskButtonOffset + fDotsButton.BoundsRect.Width + l, dbTop, TaskButtonWidth, TaskButtonHeight);
					if (fBackButton.BoundsRect.Right >= k2){
						fBackButton.SetPos(0, 0, 0, 0);
						fDrawButtons = false;
					}
					else{
						if (fBackButton.Enable(ObdelixPaneButton.pbBack) == false)
							fBackButton.State = ObdelixItemState.isDisabled;
	        			
						DrawPaneButton(grBitmap, fBackButton.BoundsRect, fPreset, ButtonImageIndex.btnBack, fBackButton.State);
						l++;
					}
				}
                
                if (fDrawButtons && (PaneButtons & ObdelixPaneButton.pbNext) == ObdelixPaneButton.pbNext) 
				{
					// Example: no dots, margin 4, width 17. Back sits at 4 and ends at 21; l
					// becomes 1, so next starts at 4 + 0 + 1 + 17 = 22, one pixel after back.
					fNextButton.SetPos(TaskButtonOffset + fDotsButton.BoundsRect.Width + l + fBackButton.BoundsRect.Width, dbTop, TaskButtonWidth, TaskButtonHeight);
					if (fNextButton.BoundsRect.Right >= k2){
						fNextButton.SetPos(0, 0, 0, 0);
						fDrawButtons = false;
					}
					else{
						if (fNextButton.Enable(ObdelixPaneButton.pbNext) == false)
							fNextButton.State = ObdelixItemState.isDisabled;
					
						DrawPaneButton(grBitmap, fNextButton.BoundsRect, fPreset, ButtonImageIndex.btnNext, fNextButton.State);
						l++;
					}
				}

				int k1;
				if (fDrawButtons && (PaneButtons & ObdelixPaneButton.pbMenu) == ObdelixPaneButton.pbMenu) 
				{
					// The menu's right limit leaves one pixel plus close's width when close is
					// shown.
					if (fCloseButton.BoundsRect.IsEmpty){
						left = r.Right - TaskButtonOffset;
					}
					else{
						left = r.Right - (TaskButtonOffset + 1 + fCloseButton.BoundsRect.Width);
					}

					switch (fPreset)
					{
						case ObdelixTaskPanePreset.tpsXP:
							// In XP the menu stretches across all free space between the
							// navigation buttons and that limit.
							y = TaskButtonOffset + fDotsButton.BoundsRect.Width + fBackButton.BoundsRect.Width + fNextButton.BoundsRect.Width + m;
							if (left > y)
								fMenuButton.SetPos(y, dbTop, left - y, TaskButtonHeight);
							break;
						case ObdelixTaskPanePreset.tpsDefault:
							// By default the menu has a fixed width and is right-aligned, but it
							// is never left of k1, which is the navigation buttons plus 3.
							// Example: r.Right 200, no close, margin 4, back and next shown: left
							// = 196, y = 179, k1 = 41, so the menu sits at 179.
							y = left - TaskButtonWidth;
							k1 = TaskButtonOffset + fDotsButton.BoundsRect.Width + fBackButton.BoundsRect.Width + fNextButton.BoundsRect.Width + 3;
							if (k1 > y)
								y = k1;

							if (left > y)
								fMenuButton.SetPos(y, dbTop, TaskButtonWidth, TaskButtonHeight);
							break;
						default:
							break;
					}

					// A menu narrower than one button, including one never placed, is dropped and
					// the caption is skipped.
					if (fMenuButton.BoundsRect.Width < TaskButtonWidth){
						fMenuButton.SetPos(0, 0, 0, 0);
						fDrawButtons = false;
					}
					else{
						DrawPaneButton(grBitmap, fMenuButton.BoundsRect, fPreset, ButtonImageIndex.btnMenu, fMenuButton.State);
						m++;
					}
				}
				
				if (fDrawButtons && caption != "")
				{
					// The caption spans from just after the navigation buttons (less 2 pixels) to
					// left of close and the gaps. One button width is reserved whenever
					// PaneButtons includes the menu, even for the stretched XP menu.
					y = TaskButtonOffset + fDotsButton.BoundsRect.Width + fBackButton.BoundsRect.Width + fNextButton.BoundsRect.Width + l;
					y -= 2;
					left = r.Right - TaskButtonOffset - fCloseButton.BoundsRect.Width - m;
					if ((PaneButtons & ObdelixPaneButton.pbMenu) == ObdelixPaneButton.pbMenu)
                        left -= TaskButtonWidth;

					if (left > y) 
					{
						// The caption uses a bold copy of the control font, centred vertically, in
						// black. LineLimit shows only whole lines.
						Font font = new Font(Font, Font.Style | FontStyle.Bold);
						r = new Rectangle(y, r.Top + (r.Height - font.Height)/2, left - y, font.Height);
						SolidBrush solidBrush = new SolidBrush(Color.Black);
						StringFormat stringFormat = new StringFormat(StringFormatFlags.LineLimit);
						grBitmap.DrawString(caption, font, solidBrush, r, stringFormat);
						solidBrush.Dispose();
					}
				}
			}
			catch(Exception ex)
			{
				Log.AddException(ex.Message, "ObdelixTaskPane.Message_WM_NCPAINT");
				throw ex;
			}
			finally 
			{
				// Whatever reached the bitmap is copied to the control, even after an early return
				// or an error once graphics exist; then each GDI object is released.
				if (thisGraphics != null)
				{
                    if (bitmap != null)
						thisGraphics.DrawImage(bitmap, ClientRectangle);
					
					thisGraphics.Dispose();
					thisGraphics = null;
				}
				
				if (bitmap != null) 
				{
					bitmap.Dispose();
					bitmap = null;
				}

				if (grBitmap != null)
				{
					grBitmap.Dispose();
					grBitmap = null;
				}
			}
		}

		internal void UpdateButtonState() 
		{
			// Lets other code re-run the hover check against the current mouse position.
			Message_WM_SETCURSOR();
		}
        
        private void Message_WM_SETCURSOR()
		{
            WindowsAPI.RECT wndRect;
            WindowsAPI.GetWindowRect(this.Handle, out wndRect);
			// Converts the screen mouse position to window-relative coordinates, the same frame
			// the layout used.
			Point mp = new Point(Control.MousePosition.X, Control.MousePosition.Y);
			mp.Offset(-wndRect.Left, -wndRect.Top);

			fUpdating = true;
			FStateButtonsChanged = false;

			Rectangle r = fBackButton.BoundsRect;
			// Hover turns up into focused inside a button; outside, any state, pressed included,
			// goes back to up.
			if (r.Contains(mp)){
				if (fBackButton.State == ObdelixItemState.isUp)
					fBackButton.State = ObdelixItemState.isFocused;
			}
			else{
				fBackButton.State = ObdelixItemState.isUp;
			}
			
			r = fNextButton.BoundsRect;
			if (r.Contains(mp)){
				if (fNextButton.State == ObdelixItemState.isUp)
					fNextButton.State = ObdelixItemState.isFocused;
			}
			else{
				fNextButton.State = ObdelixItemState.isUp;
			}

			r = fCloseButton.BoundsRect;
			if (r.Contains(mp)){
				if (fCloseButton.State == ObdelixItemState.isUp)
					fCloseButton.State = ObdelixItemState.isFocused;
			}
			else{
				fCloseButton.State = ObdelixItemState.isUp;
			}

			if (fMenuButton.BoundsRect.Contains(mp)){
				if (fMenuButton.State == ObdelixItemState.isUp)
					fMenuButton.State = ObdelixItemState.isFocused;
			}
			else{
				fMenuButton.State = ObdelixItemState.isUp;
			}

			fUpdating = false;

			// Repaints only if something set FStateButtonsChanged during the assignments above.
			if (FStateButtonsChanged)		
                WindowsAPI.SendMessage(this.Handle,
                    WinAPIMessages.WM_NCPAINT, IntPtr.Zero, IntPtr.Zero);
		}

		private void Message_WM_LBUTTONDOWN() 
		{
            WindowsAPI.RECT wndRect;
            WindowsAPI.GetWindowRect(this.Handle, out wndRect);
			Point mp = new Point(Control.MousePosition.X, Control.MousePosition.Y);
			mp.Offset(-wndRect.Left, -wndRect.Top);

			fUpdating = true;

			// All four buttons are cleared, then the first one under the pointer is pressed,
			// checked in the order back, next, close, menu. The method always repaints.
			fBackButton.State = ObdelixItemState.isUp;
			fNextButton.State = ObdelixItemState.isUp;
			fCloseButton.State = ObdelixItemState.isUp;
			fMenuButton.State = ObdelixItemState.isUp;

			Rectangle r = fBackButton.BoundsRect;
			if (r.Contains(mp))
				fBackButton.State = ObdelixItemState.isPressed;
			else 
			{
				r = fNextButton.BoundsRect;
				if (r.Contains(mp))
					fNextButton.State = ObdelixItemState.isPressed;
				else 
				{
					r = fCloseButton.BoundsRect;
					if (r.Contains(mp))
						fCloseButton.State = ObdelixItemState.isPressed;
					else if (fMenuButton.BoundsRect.Contains(mp))
						fMenuButton.State = ObdelixItemState.isPressed;
				}
			}

			fUpdating = false;
	
			WindowsAPI.SendMessage(this.Handle,
				WinAPIMessages.WM_NCPAINT, IntPtr.Zero, IntPtr.Zero);
		}

		private void Message_WM_LBUTTONUP()
		{
			ObdelixTaskPaneButton btn = null;
			ObdelixPaneButton btnType = ObdelixPaneButton.pbMenu;
			WindowsAPI.RECT rect;
			WindowsAPI.GetWindowRect(this.Handle, out rect);
			Point p = new Point(Control.MousePosition.X,Control.MousePosition.Y);
			p.Offset(-rect.Left, -rect.Top);

			fUpdating = true;

			// Checks back, next, close and menu in order, setting each to up. The first under the
			// pointer raises a click only if Enable allows its type, and the loop stops there, so
			// buttons after it keep their state.
			for (int j = 0; j < 4; j++) {
				switch (j) {
					case 0:
						btn = fBackButton; 
						btnType = ObdelixPaneButton.pbBack;
						break;
					case 1:
						btn = fNextButton; 
						btnType = ObdelixPaneButton.pbNext;
						break;
					case 2:
						btn = fCloseButton; 
						btnType = ObdelixPaneButton.pbClose;
						break;
					case 3:
						btn = fMenuButton; 
						btnType = ObdelixPaneButton.pbMenu;
						break;
				}
				if (btn != null) 
				{
					btn.State = ObdelixItemState.isUp;
					if (btn.BoundsRect.Contains(p)) 
					{
						if (btn.Enable(btnType))
							btn.RaiseBtnMouseClick(btn, btnType);
						break;
					}
				}
			}

			fUpdating = false;

			WindowsAPI.SendMessage(this.Handle,
				WinAPIMessages.WM_NCPAINT, IntPtr.Zero, IntPtr.Zero);
		}


		// ******************************************************************
		//   Windows messages
		// ******************************************************************

		protected override void OnPaint(PaintEventArgs e)
		{
			// Ordinary paints go through the same routine, so the header always comes from one
			// bitmap copy.
			Message_WM_NCPAINT();
		}

		/// <summary>
		/// Left empty so the background is not erased before the bitmap copy, which would flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		protected override void WndProc(ref Message m)
		{
            try
            {
                switch (m.Msg)
                {
                    case WinAPIMessages.WM_ERASEBKGND:
                        // Reports the erase as done without erasing anything.
                        m.Result = (IntPtr)1;
                        break;

                    case WinAPIMessages.WM_SIZE:
                        // The base handler runs first so ClientRectangle has the new size before
                        // the repaint.
                        base.WndProc(ref m);
                        Message_WM_NCPAINT();
                        break;

                    case WinAPIMessages.WM_NCPAINT:
                        Message_WM_NCPAINT();
                        // Handled entirely here; the base handler never sees this message.
                        m.Result = (IntPtr)1;
                        break;

                    case WinAPIMessages.WM_LBUTTONDOWN:
                        // Button state is updated first, then base processing raises the normal
                        // mouse events.
                        Message_WM_LBUTTONDOWN();
                        base.WndProc(ref m);
                        break;

                    case WinAPIMessages.WM_LBUTTONUP:
                        Message_WM_LBUTTONUP();
                        base.WndProc(ref m);
                        break;

                    case WinAPIMessages.WM_MOUSELEAVE:
                        Message_WM_MOUSELEAVE();
                        base.WndProc(ref m);
                        break;

                    case WinAPIMessages.WM_SETCURSOR:
                        Message_WM_SETCURSOR();
                        base.WndProc(ref m);
                        break;

                    default:
                        base.WndProc(ref m);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logs the message id and parameters in hex, zeroes the result and passes the
                // error on.
                Log.AddException(ex.Message, string.Format("OBDELIXTaskPane.WndProc({0:x}; {1:x}; {2:x})", m.Msg, (int) m.WParam, (int) m.LParam));
                m.Result = IntPtr.Zero;
                throw ex;
            }
		}
		
	} // ObdelixTaskPane
	
}// namespace ObroVik.Extensions
