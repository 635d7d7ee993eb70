/*
 * Supplies the colour scheme and drawing helpers that themed controls use to paint frames,
 * backgrounds, gradients and grip dots. A hidden, zero-sized control works out the active look: an
 * Office 2007 scheme when the host reports version 12, otherwise a Windows Luna variant, Aero or a
 * Classic fallback. ObdelixRefresh maps that look to a ThemeColorIndex, and assigning ThemeIndex
 * runs InitThemeColor, which fills the shared fWndColor and fBtnColor sets. DrawFrameAPI,
 * DrawBackGround and derived classes read those sets. Initialize must run first: it stores the
 * host data, computes the DPI ratio and does the first refresh, and WndProc repeats the refresh
 * whenever the control receives WM_THEMECHANGED.
 */
using System;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Xml.XPath;
using System.Xml.Schema;
using ObroVik.IDE;

namespace ObroVik.Extensions
{
    /// <summary>
    /// Derives from Control so it owns a window handle that can receive theme-change messages and
    /// answer device-capability queries, while painting nothing of its own.
    /// </summary>
    internal class ObdelixTheme : System.Windows.Forms.Control
    {
        //
        internal const int PixelsPerInchNormal = 96;
        /// <summary>
        /// Ratio of the screen's pixels per inch to 96, never below 1. It stays 1 until Initialize
        /// calls GetDPIratio.
        /// </summary>
        private double fDPIratio = 1;
        //
        private const int WM_THEMECHANGED = 0x031A;
        //
        private int fPixelsPerInch;
        //
        private Bitmap fOBDELIXThemeBitmap;
        /// <summary>
        /// White-transparent copy of fOBDELIXThemeBitmap. It is built on the first read of
        /// OBDELIXThemeBitmapT and released in Dispose.
        /// </summary>
        private Bitmap fOBDELIXThemeBitmapT;
        internal int fAppVersion;
        protected IntPtr fHostHandle;
        protected int fItemType;
        /// <summary>
        /// Theme-data handle from OpenThemeData, held as an int. Dispose closes it only when it is
        /// non-zero.
        /// </summary>
        private int fTheme;
        //
        private ThemeColorIndex fThemeIndex = ThemeColorIndex.Unknown;
        /// <summary>
        /// True only when Initialize receives AppVersion 12. In that case ObdelixRefresh picks an
        /// Office 2007 scheme and skips Windows theme detection.
        /// </summary>
        private bool fOfficeThemeAvailable = false;
        /// <summary>
        /// Created at most once, by Initialize, and only on the Office path. ObdelixRefresh reads
        /// its ThemeIndex to choose among the Office schemes.
        /// </summary>
        private ObdelixMSOTheme MSO_Message = null;
        //
        protected Graphics thisGraphics;
        /// <summary>
        /// Window and button colour sets that InitThemeColor overwrites on each scheme change.
        /// Anything drawn before Initialize uses the constructor defaults.
        /// </summary>
        protected WindowColor fWndColor = new WindowColor();
        protected ButtonColor fBtnColor = new ButtonColor();
        protected OfficeColors OfficeColor = new OfficeColors();
        /// <summary>
        /// Result of IsThemeActive. ObdelixRefresh updates it only when ThemesAvailable is true;
        /// otherwise it keeps its earlier value, false at first.
        /// </summary>
        private bool fThemeActive;
        private bool fThemesAvailable;
        private string fThemeFileName;
        private string fColorBuf;
        private string fSizeBuf = "";
        private int fBackgroundColor;
        private int fFrameColor;

        //
        public ObdelixTheme() : base()
        {
            // Invisible and zero-sized: the control only carries a handle for messages and DC
            // queries and never shows on the host.
            Visible = false;
            fThemesAvailable = false;
            Height = 0;
            Width = 0;
            //
            Text = "";
            // Defaults used until Initialize runs ObdelixRefresh, which replaces every one of
            // these through InitThemeColor.
            fWndColor.Background = SystemColors.ControlLightLight;
            fWndColor.Border = Color.Black;
            //
            fBtnColor.Border = SystemColors.Window;
            fBtnColor.FocusedBegin = SystemColors.ActiveBorder;
            fBtnColor.FocusedEnd = SystemColors.Window;
            fBtnColor.SelectedBegin = System.Drawing.SystemColors.ActiveCaptionText;
            fBtnColor.SelectedEnd = System.Drawing.SystemColors.ActiveCaptionText;
            fBtnColor.PaneBegin = System.Drawing.SystemColors.Window;
            fBtnColor.PaneEnd = System.Drawing.SystemColors.Window;
            //
            WindowsAPI.OSVERSIONINFO osInfo = new WindowsAPI.OSVERSIONINFO();
            // The size field must be set before GetVersionEx, because the API uses it to know
            // which structure layout to fill.
            osInfo = new WindowsAPI.OSVERSIONINFO();
            osInfo.dwOSVersionInfoSize = Marshal.SizeOf(osInfo);
            WindowsAPI.GetVersionEx(ref osInfo);
            // True for version 5.1 and above. For example, 5.0 fails, while 5.1 and 6.0 pass.
            bool bVistaOrLater = (osInfo.dwMajorVersion == 5 && osInfo.dwMinorVersion >= 1) || osInfo.dwMajorVersion > 5;
            // Platform id 2 is the NT family. On any other platform, or below 5.1, fTheme stays 0
            // and fThemesAvailable stays false, so ObdelixRefresh never gets past Classic.
            if (osInfo.dwPlatformId == 2)
            {
                if (bVistaOrLater)
                {
                    // for WinXP and higher
                    // http://msdn.microsoft.com/en-us/library/aa970790.aspx
                    fTheme = WindowsAPI.OpenThemeData((int)fHostHandle, "Window");
                    // Reports whether this process draws with visual styles. ObdelixRefresh reads
                    // the theme name only when this is true.
                    fThemesAvailable = WindowsAPI.IsAppThemed();
                }
            }
        }

        //
        protected void InitThemeColor(ThemeColorIndex index)
        {
            // Apart from Aero, each case overwrites the window border and background plus the
            // button border, focused, selected and pane gradient ends. Only the Office 2007 cases
            // write fWndColor.Shadow, and only Aero writes fBtnColor.BorderShadow, so other
            // schemes leave those two as an earlier call set them. An index with no case changes
            // nothing.
            switch (index)
            {
                // Neutral baseline that ObdelixRefresh applies before choosing a real scheme:
                // system control colours for window and pane, and the classic focused start
                // colour.
                case ThemeColorIndex.Unknown:
                    {
                        fWndColor.Border = SystemColors.ControlDark;
                        fWndColor.Background = SystemColors.Control;
                        //
                        fBtnColor.Border = Color.Black;
                        fBtnColor.FocusedBegin = OfficeColor.clBtnFocusedClassicBegin;
                        fBtnColor.FocusedEnd = OfficeColor.clBtnFocusedStyleEnd;
                        fBtnColor.SelectedBegin = System.Drawing.SystemColors.ActiveCaptionText;
                        fBtnColor.SelectedEnd = System.Drawing.SystemColors.ActiveCaptionText;
                        fBtnColor.PaneBegin = System.Drawing.SystemColors.Control;
                        fBtnColor.PaneEnd = System.Drawing.SystemColors.Control;
                    }
                    break;
                case ThemeColorIndex.Classic:
                    {
                        fWndColor.Border = OfficeColor.clWndFrameClassic;
                        fWndColor.Background = OfficeColor.clWndBackClassic;
                        //
                        fBtnColor.Border = Color.Black;
                        fBtnColor.FocusedBegin = OfficeColor.clBtnFocusedClassicBegin;
                        fBtnColor.FocusedEnd = OfficeColor.clBtnFocusedClassicEnd;
                        fBtnColor.SelectedBegin = OfficeColor.clBtnSelectClassicBegin;
                        fBtnColor.SelectedEnd = OfficeColor.clBtnSelectClassicEnd;
                        fBtnColor.PaneBegin = OfficeColor.clPaneClassicBegin;
                        fBtnColor.PaneEnd = OfficeColor.clPaneClassicEnd;
                    }
                    break;
                case ThemeColorIndex.Luna_Blue:
                    {
                        fWndColor.Border = OfficeColor.clWndFrameBlue;
                        fWndColor.Background = OfficeColor.clWndBackBlue;
                        //
                        fBtnColor.Border = OfficeColor.clBtnFrameBlue;
                        fBtnColor.FocusedBegin = OfficeColor.clBtnFocusedStyleBegin;
                        fBtnColor.FocusedEnd = OfficeColor.clBtnFocusedStyleEnd;
                        fBtnColor.SelectedBegin = OfficeColor.clBtnSelectBlueBegin;
                        fBtnColor.SelectedEnd = OfficeColor.clBtnSelectBlueEnd;
                        fBtnColor.PaneBegin = OfficeColor.clPaneBlueBegin;
                        fBtnColor.PaneEnd = OfficeColor.clPaneBlueEnd;
                    }
                    break;
                case ThemeColorIndex.Luna_Olive:
                    {
                        fWndColor.Border = OfficeColor.clWndFrameHomeStead;
                        fWndColor.Background = OfficeColor.clWndBackHomeStead;
                        //
                        fBtnColor.Border = OfficeColor.clBtnFrameHomeStead;
                        fBtnColor.FocusedBegin = OfficeColor.clBtnFocusedStyleBegin;
                        fBtnColor.FocusedEnd = OfficeColor.clBtnFocusedStyleEnd;
                        fBtnColor.SelectedBegin = OfficeColor.clBtnSelectHomeSteadBegin;
                        fBtnColor.SelectedEnd = OfficeColor.clBtnSelectHomeSteadEnd;
                        fBtnColor.PaneBegin = OfficeColor.clPaneHomeSteadBegin;
                        fBtnColor.PaneEnd = OfficeColor.clPaneHomeSteadEnd;
                    }
                    break;
                case ThemeColorIndex.Luna_Silver:
                    {
                        fWndColor.Border = OfficeColor.clWndFrameMetallic;
                        fWndColor.Background = OfficeColor.clWndBackMetallic;
                        //
                        fBtnColor.Border = OfficeColor.clBtnFrameMetallic;
                        fBtnColor.FocusedBegin = OfficeColor.clBtnFocusedStyleBegin;
                        fBtnColor.FocusedEnd = OfficeColor.clBtnFocusedStyleEnd;
                        fBtnColor.SelectedBegin = OfficeColor.clBtnSelectMetallicBegin;
                        fBtnColor.SelectedEnd = OfficeColor.clBtnSelectMetallicEnd;
                        fBtnColor.PaneBegin = OfficeColor.clPaneMetallicBegin;
                        fBtnColor.PaneEnd = OfficeColor.clPaneMetallicEnd;
                    }
                    break;
                // The three Office 2007 cases share the focused, selected and button-frame
                // colours. They differ only in window frame, pane gradient and window background,
                // where Background takes the Begin colour and Shadow takes the End colour.
                case ThemeColorIndex.Office2007_Blue:
                    {
                        fBtnColor.FocusedBegin = OfficeColor.clMSOBtnFocusedStyleBegin;
                        fBtnColor.FocusedEnd = OfficeColor.clMSOBtnFocusedStyleEnd;
                        fBtnColor.SelectedBegin = OfficeColor.clMSOBtnSelectedStyleBegin;
                        fBtnColor.SelectedEnd = OfficeColor.clMSOBtnSelectedStyleEnd;
                        //
                        fWndColor.Border = OfficeColor.clMSOWndFrameBlue;
                        fWndColor.Background = OfficeColor.clMSOWndBackBlueBegin;
                        fWndColor.Shadow = OfficeColor.clMSOWndBackBlueEnd;
                        fBtnColor.PaneBegin = OfficeColor.clMSOPaneBlueBegin;
                        fBtnColor.PaneEnd = OfficeColor.clMSOPaneBlueEnd;
                        fBtnColor.Border = OfficeColor.clMSOBtnFrameSelected;
                    }
                    break;
                case ThemeColorIndex.Office2007_Silver:
                    {
                        fBtnColor.FocusedBegin = OfficeColor.clMSOBtnFocusedStyleBegin;
                        fBtnColor.FocusedEnd = OfficeColor.clMSOBtnFocusedStyleEnd;
                        fBtnColor.SelectedBegin = OfficeColor.clMSOBtnSelectedStyleBegin;
                        fBtnColor.SelectedEnd = OfficeColor.clMSOBtnSelectedStyleEnd;
                        //
                        fWndColor.Border = OfficeColor.clMSOWndFrameSilver;
                        fWndColor.Background = OfficeColor.clMSOWndBackSilverBegin;
                        fWndColor.Shadow = OfficeColor.clMSOWndBackSilverEnd;
                        fBtnColor.PaneBegin = OfficeColor.clMSOPaneSilverBegin;
                        fBtnColor.PaneEnd = OfficeColor.clMSOPaneSilverEnd;
                        fBtnColor.Border = OfficeColor.clMSOBtnFrameSelected;
                    }
                    break;
                case ThemeColorIndex.Office2007_Black:
                    {
                        fBtnColor.FocusedBegin = OfficeColor.clMSOBtnFocusedStyleBegin;
                        fBtnColor.FocusedEnd = OfficeColor.clMSOBtnFocusedStyleEnd;
                        fBtnColor.SelectedBegin = OfficeColor.clMSOBtnSelectedStyleBegin;
                        fBtnColor.SelectedEnd = OfficeColor.clMSOBtnSelectedStyleEnd;
                        //
                        fWndColor.Border = OfficeColor.clMSOWndFrameBlack;
                        fWndColor.Background = OfficeColor.clMSOWndBackBlackBegin;
                        fWndColor.Shadow = OfficeColor.clMSOWndBackBlackEnd;
                        fBtnColor.PaneBegin = OfficeColor.clMSOPaneBlackBegin;
                        fBtnColor.PaneEnd = OfficeColor.clMSOPaneBlackEnd;
                        fBtnColor.Border = OfficeColor.clMSOBtnFrameSelected;
                    }
                    break;
                // Aero sets no focused, selected or pane colours. ObdelixRefresh always applies
                // Classic just before Aero, so Aero keeps the Classic button and pane gradients.
                case ThemeColorIndex.Aero:
                    {
                        fWndColor.Border = OfficeColor.clWndFrameAero;
                        fWndColor.Background = OfficeColor.clWndBackAero;
                        //
                        fBtnColor.Border = OfficeColor.clBtnFrameAero;
                        fBtnColor.BorderShadow = OfficeColor.clBtnFrameShadowAero;
                    }
                    break;
            }
        }
        //
        internal double DPIratio
        {
            get { return fDPIratio; }
        }
        //
        internal virtual double GetDPIratio()
        {
            // Reading PixelsPerInch can create the window handle. Worked values: 96 returns 1
            // early, 120 gives 1.25, 144 gives 1.5, and 72 gives 0.75, which is raised to 1 so
            // scaling never shrinks.
            double result = 1;
            if (PixelsPerInch == ObdelixTheme.PixelsPerInchNormal)
            {
                return result;
            }
            result = (double)PixelsPerInch / (double)ObdelixTheme.PixelsPerInchNormal;
            if (result < 1)
            {
                result = 1;
            }
            return result;
        }

        public ThemeColorIndex ThemeIndex
        {
            get { return fThemeIndex; }
            set
            {
                // Every assignment reruns InitThemeColor, even one that repeats the current value,
                // so this setter is how the colour sets get refreshed.
                fThemeIndex = value;
                InitThemeColor(fThemeIndex);
            }
        }

        internal Bitmap OBDELIXThemeBitmap
        {
            get
            {
                if (fOBDELIXThemeBitmap != null)
                {
                    return fOBDELIXThemeBitmap;
                }
                else
                {
                    // The first read loads the image from the embedded resource named by
                    // Utils.GetThemeResourceBitmapFileName. Later reads return the cached
                    // instance.
                    Assembly objExecutingAssembly = Assembly.GetExecutingAssembly();
                    Stream strmImage = objExecutingAssembly.GetManifestResourceStream(Utils.GetThemeResourceBitmapFileName());
                    fOBDELIXThemeBitmap = new Bitmap(strmImage);
                    return fOBDELIXThemeBitmap;
                }
            }
        }

        internal Bitmap OBDELIXThemeBitmapT
        {
            get
            {
                if (fOBDELIXThemeBitmapT != null)
                {
                    return fOBDELIXThemeBitmapT;
                }
                else
                {
                    // Works on a copy so the cached original keeps its white pixels.
                    // MakeTransparent then turns every pure-white (255,255,255) pixel of the copy
                    // transparent.
                    fOBDELIXThemeBitmapT = new Bitmap((Image)this.OBDELIXThemeBitmap);
                    fOBDELIXThemeBitmapT.MakeTransparent(Color.FromArgb(255, 255, 255));
                    return fOBDELIXThemeBitmapT;
                }
            }
        }

        public new void Dispose()
        {
            // Releases the theme-data handle and the transparent bitmap copy before the base
            // control disposes itself.
            if (fTheme != 0)
            {
                // close theme data at end
                fTheme = WindowsAPI.CloseThemeData((IntPtr)fTheme);
            }
            if (fOBDELIXThemeBitmapT != null)
            {
                fOBDELIXThemeBitmapT.Dispose();
            }
            base.Dispose();
        }

        internal void ObdelixRefresh()
        {
            System.Text.StringBuilder FileBuf;
            System.Text.StringBuilder ColorBuf;
            System.Text.StringBuilder SizeBuf;
            string ThemeActFile;
            int mso_themeIndex = 0;
            //
            fThemeIndex = ThemeColorIndex.Classic;
            //
            try
            {
                // Retrieves the system font settings
                WindowsAPI.LOGFONT logFont = WindowsAPI.GetSystemFont(WindowsAPI.NCFont.ncMenuFont);
                // 700 is the LOGFONT bold weight. The height check raises small fonts to a
                // magnitude of 11: -9 or 0 becomes -11, while -12 or 13 stays as it is.
                logFont.lfWeight = 700;
                if (Math.Abs(logFont.lfHeight) < 11)
                {
                    logFont.lfHeight = -11;
                }
                //
                Font = Font.FromLogFont(logFont);
            }
            catch (Exception ex)
            {
                // A font failure is only logged. The control keeps its previous Font and scheme
                // detection still runs.
                Log.AddWarning("ObdelixTheme.ObdelixRefresh - Change system font: " + ex.Message);
            }
            //
            ThemeIndex = ThemeColorIndex.Unknown;
            //
            if (fOfficeThemeAvailable)
            {
                if (this.MSO_Message != null)
                {
                    mso_themeIndex = this.MSO_Message.ThemeIndex;
                }

                // If MSO_Message is null, mso_themeIndex stays 0 and falls to blue. Value 2 gives
                // silver, 3 gives black, and any other value gives blue. The return skips Windows
                // theme detection entirely.
                switch (mso_themeIndex)
                {
                    case 2:
                        {
                            ThemeIndex = ThemeColorIndex.Office2007_Silver;
                            break;
                        }
                    case 3:
                        {
                            ThemeIndex = ThemeColorIndex.Office2007_Black;
                            break;
                        }
                    default:
                        {
                            ThemeIndex = ThemeColorIndex.Office2007_Blue;
                            break;
                        }
                }
                return;
            }
            //
            ThemeIndex = ThemeColorIndex.Classic;
            //
            if (this.ThemesAvailable)
            {
                // Each buffer holds up to 255 characters, matching the sizes passed to
                // GetCurrentThemeName. The call fills the theme file path, the colour scheme name
                // and the size name.
                FileBuf = new StringBuilder(255);
                ColorBuf = new StringBuilder(255);
                SizeBuf = new StringBuilder(255);
                //
                WindowsAPI.GetCurrentThemeName(FileBuf, 255, ColorBuf, 255, SizeBuf, 255);
                fThemeFileName = FileBuf.ToString();
                fColorBuf = ColorBuf.ToString();
                ThemeActFile = "";
                if (FileBuf.Length > 0)
                {
                    fThemeFileName = FileBuf.ToString();
                    // Only the file name is compared, after upper-casing. A path ending in
                    // Luna.msstyles yields "LUNA.MSSTYLES", which matches the LUNA prefix.
                    ThemeActFile = System.IO.Path.GetFileName(fThemeFileName);
                }
                fThemeActive = WindowsAPI.IsThemeActive();
                //
                ThemeActFile = ThemeActFile.ToUpper();

                if (fThemeActive)
                {
                    if (ThemeActFile.StartsWith("LUNA"))
                    {
                        // Colour names are compared after upper-casing, so case does not matter. A
                        // Luna theme with any other colour name keeps Classic.
                        if (fColorBuf.ToUpper() == "NORMALCOLOR")
                        {
                            ThemeIndex = ThemeColorIndex.Luna_Blue;
                            return;
                        }
                        else if (fColorBuf.ToUpper() == "HOMESTEAD")
                        {
                            ThemeIndex = ThemeColorIndex.Luna_Olive;
                            return;
                        }
                        else if (fColorBuf.ToUpper() == "METALLIC")
                        {
                            ThemeIndex = ThemeColorIndex.Luna_Silver;
                            return;
                        }
                    }
                    else if (ThemeActFile.StartsWith("AERO"))
                    {
                        ThemeIndex = ThemeColorIndex.Aero;
                    }
                }
            }
        }

        internal void DrawFrame3D(System.Drawing.Graphics dc, Rectangle rect, int width, Border3DStyle style, Border3DSide sides)
        {
            try
            {
                // A zero width draws nothing. A positive width draws that many borders, each
                // rectangle shrunk from the previous one, which builds a thicker frame.
                if (width == 0)
                {
                    return;
                }
                Rectangle tmpRect = new Rectangle(rect.Location, rect.Size);
                //
                for (int i = 0; i < width; i++)
                {
                    tmpRect.Inflate(-i, -i);
                    ControlPaint.DrawBorder3D(dc, tmpRect, style, sides);
                }

            }
            catch (Exception ex)
            {
                // The error is logged with the method name and then raised again to the caller.
                Log.AddException(ex.Message, "ObdelixTheme.DrawFrame3D");
                throw ex;
            }
        }

        /// <summary>
        /// Same nested-border approach as DrawFrame3D, but flat, in one colour and with the given
        /// line style.
        /// </summary>
        internal void DrawFrame(System.Drawing.Graphics dc, Rectangle rect, int width, System.Drawing.Color BorderColor, ButtonBorderStyle style)
        {
            try
            {
                if (width == 0)
                {
                    return;
                }
                Rectangle tmpRect = new Rectangle(rect.Location, rect.Size);
                //
                for (int i = 0; i < width; i++)
                {
                    tmpRect.Inflate(-i, -i);
                    ControlPaint.DrawBorder(dc, tmpRect, BorderColor, style);
                }
            }
            catch (Exception ex)
            {
                Log.AddException(ex.Message, "ObdelixTheme.DrawFrame 1");
                throw ex;
            }
        }

        /// <summary>
        /// Shorthand for the overload above with a solid line style.
        /// </summary>
        internal void DrawFrame(System.Drawing.Graphics dc, Rectangle rect, int width, System.Drawing.Color BorderColor)
        {
            try
            {
                if (width == 0)
                {
                    return;
                }

                Rectangle tmpRect = new Rectangle(rect.Location, rect.Size);
                //
                for (int i = 0; i < width; i++)
                {
                    tmpRect.Inflate(-i, -i);
                    ControlPaint.DrawBorder(dc, tmpRect, BorderColor, ButtonBorderStyle.Solid);
                }
            }
            catch (Exception ex)
            {
                Log.AddException(ex.Message, "ObdelixTheme.DrawFrame 2");
                throw ex;
            }
        }

        /// <summary>
        /// Unlike the other overloads, this draws a single border call whose thickness per side is
        /// width for each side flagged in sides. Middle turns on all four sides. For example,
        /// Left|Top with width 2 gives left 2, top 2, and 0 for right and bottom.
        /// </summary>
        internal void DrawFrame(System.Drawing.Graphics dc, Rectangle rect, int width, System.Drawing.Color BorderColor, Border3DSide sides)
        {
            try
            {
                int Left = 0;
                int Top = 0;
                int Right = 0;
                int Bottom = 0;
                if ((sides & Border3DSide.Left) > 0)
                {
                    Left = width;
                }
                if ((sides & Border3DSide.Right) > 0)
                {
                    Right = width;
                }
                if ((sides & Border3DSide.Top) > 0)
                {
                    Top = width;
                }
                if ((sides & Border3DSide.Bottom) > 0)
                {
                    Bottom = width;
                }
                if ((sides & Border3DSide.Middle) > 0)
                {
                    Left = width;
                    Right = width;
                    Top = width;
                    Bottom = width;
                }

                ControlPaint.DrawBorder(dc, rect, BorderColor, Left, ButtonBorderStyle.Solid, BorderColor, Top, ButtonBorderStyle.Solid, BorderColor, Right, ButtonBorderStyle.Solid, BorderColor, Bottom, ButtonBorderStyle.Solid);
            }
            catch (Exception ex)
            {
                Log.AddException(ex.Message, "ObdelixTheme.DrawFrame 3");
                throw ex;
            }
        }

        internal void DrawDots(System.Drawing.Graphics dc, Rectangle rect, bool Vertical, bool Pressed)
        {
            // Dark grey shared by pressed dots and by the lower-right edge of raised dots.
            Color ShadowColor = Color.FromArgb(95, 95, 95);
            //
            int DotCount = 0;
            double tmpReal;
            int Y = 0;
            int X = 0;
            //
            if (Vertical)
            {
                // In the vertical case, dots sit 4 pixels apart down the height and the block is
                // centred. The count is rounded (to even on .5) and capped at 5. Example: height
                // 22 and width 9 give (22-6)/4 = 4 dots, Y = round((22-16)/2) = 3 and X =
                // round(6/2) = 3, so dots start at Y 3, 7, 11 and 15. Height 40 gives 8.5, rounded
                // to 8 and capped to 5. Height 3 gives -1, so no dots are drawn.
                tmpReal = (rect.Height - 6) / 4.0;
                DotCount = (int)Math.Round(tmpReal);
                if (DotCount > 5)
                {
                    DotCount = 5;
                }
                //
                tmpReal = (rect.Height - DotCount * 4) / 2.0;
                Y = (int)Math.Round(tmpReal);
                //
                tmpReal = (rect.Width - 3) / 2.0;
                X = (int)Math.Round(tmpReal);
            }
            else
            {
                // Horizontal layout mirrors the vertical one, with width and height swapping
                // roles.
                tmpReal = (rect.Width - 6) / 4.0;
                DotCount = (int)Math.Round(tmpReal);
                if (DotCount > 5)
                {
                    DotCount = 5;
                }
                //
                tmpReal = (rect.Width - DotCount * 4) / 2.0;
                X = (int)Math.Round(tmpReal);
                //
                tmpReal = (rect.Height - 3) / 2.0;
                Y = (int)Math.Round(tmpReal);
            }
            //
            Bitmap tmpBitmap = new Bitmap(rect.Width, rect.Height);

            try
            {
                // Makes the bitmap's corner colour transparent so unpainted pixels stay
                // see-through when the image is drawn over dc.
                tmpBitmap.MakeTransparent(tmpBitmap.GetPixel(0, 0));
                //
                int XX;
                int YY;
                //
                for (int i = 0; i < DotCount; i++)
                {
                    if (Vertical)
                    {
                        XX = X;
                        YY = Y + i * 4;
                    }
                    else
                    {
                        YY = Y;
                        XX = X + i * 4;
                    }
                    //
                    if (Pressed)
                    {
                        if (Vertical)
                        {
                            XX++;
                        }
                        else
                        {
                            YY++;
                        }
                        tmpBitmap.SetPixel(XX, YY, ShadowColor);
                        tmpBitmap.SetPixel(XX + 1, YY, ShadowColor);
                        tmpBitmap.SetPixel(XX, YY + 1, ShadowColor);
                        tmpBitmap.SetPixel(XX + 1, YY + 1, ShadowColor);
                    }
                    else
                    {
                        tmpBitmap.SetPixel(XX, YY, SystemColors.Window);
                        tmpBitmap.SetPixel(XX + 1, YY, SystemColors.Window);
                        tmpBitmap.SetPixel(XX, YY + 1, SystemColors.Window);
                        tmpBitmap.SetPixel(XX + 1, YY + 1, SystemColors.Control);
                        tmpBitmap.SetPixel(XX + 2, YY + 1, ShadowColor);
                        tmpBitmap.SetPixel(XX + 1, YY + 2, ShadowColor);
                        tmpBitmap.SetPixel(XX + 2, YY + 2, ShadowColor);
                    }
                }
                // just draw the value from temp buffer
                dc.DrawImage(tmpBitmap, rect);
                //
            }
            catch (Exception ex)
            {
                Log.AddException(ex.Message, "ObdelixTheme.DrawDots: ");
                throw ex;
            }
            finally
            {
                if (tmpBitmap != null)
                {
                    tmpBitmap.Dispose();
                }
            }
        }

        internal void DrawFrameAPI(IntPtr WinHandle, int BorderSize, DrawMode Mode)
        {
            // Short form covering all sides with a flags value of 2. Only the drwSimple path
            // passes flags on, to DrawEdge.
            DrawFrameAPI(WinHandle, BorderSize, Mode, 2u, (uint)BorderSides.All);
        }

        internal void DrawFrameAPI(IntPtr WinHandle, int BorderSize, DrawMode Mode, uint flags, uint sides)
        {
            IntPtr lOldObject;
            IntPtr lhObject;
            IntPtr lNewPen;
            IntPtr lOldPen;
            WindowsAPI.RECT rWin = new WindowsAPI.RECT();
            WindowsAPI.POINT lPnt = new WindowsAPI.POINT();
            //
            try
            {
                // GetWindowDC covers the whole window, non-client area included, so the window
                // rectangle is shifted to (0,0) below. The null stock brush lets Rectangle draw an
                // outline without filling it.
                IntPtr winHandle = WindowsAPI.GetWindowDC(WinHandle);
                lhObject = WindowsAPI.GetStockObject(WindowsAPI.NULL_BRUSH);
                lOldObject = WindowsAPI.SelectObject(winHandle, lhObject);
                lNewPen = System.IntPtr.Zero;
                lOldPen = System.IntPtr.Zero;
                //
                WindowsAPI.GetWindowRect(WinHandle, out rWin);
                WindowsAPI.OffsetRect(ref rWin, -rWin.Left, -rWin.Top);
                //
                switch (Mode)
                {
                    case DrawMode.drwThemed:
                        // draw the window's border
                        UInt32 lColor = WindowsAPI.ColorToRGB(fWndColor.Border.R, fWndColor.Border.G, fWndColor.Border.B);
                        lNewPen = WindowsAPI.CreatePen(0, BorderSize, lColor);
                        lOldPen = WindowsAPI.SelectObject(winHandle, lNewPen);
                        if ((sides & (uint)BorderSides.All) == (uint)BorderSides.All)
                        {
                            // For single edges, Right and Bottom use -1 because GDI rectangles
                            // exclude their right and bottom coordinate, which makes the last
                            // visible column and row one less.
                            WindowsAPI.RectangleCE(winHandle, rWin.Left, rWin.Top, rWin.Right, rWin.Bottom);
                        }
                        else
                        {
                            if ((sides & (uint)BorderSides.Left) > 0)
                            {
                                WindowsAPI.MoveToEx(winHandle, rWin.Left, rWin.Top, out lPnt);
                                WindowsAPI.LineTo(winHandle, rWin.Left, rWin.Bottom);
                            }
                            if ((sides & (uint)BorderSides.Top) > 0)
                            {
                                WindowsAPI.MoveToEx(winHandle, rWin.Left, rWin.Top, out lPnt);
                                WindowsAPI.LineTo(winHandle, rWin.Right, rWin.Top);
                            }
                            if ((sides & (uint)BorderSides.Right) > 0)
                            {
                                WindowsAPI.MoveToEx(winHandle, rWin.Right - 1, rWin.Top, out lPnt);
                                WindowsAPI.LineTo(winHandle, rWin.Right - 1, rWin.Bottom);
                            }
                            if ((sides & (uint)BorderSides.Bottom) > 0)
                            {
                                WindowsAPI.MoveToEx(winHandle, rWin.Left, rWin.Bottom - 1, out lPnt);
                                WindowsAPI.LineTo(winHandle, rWin.Right, rWin.Bottom - 1);
                            }
                        }
                        break;
                    // Simple mode leaves the painting to DrawEdge, passing flags and sides
                    // straight through.
                    case DrawMode.drwSimple:
                        // draw the window's border
                        lNewPen = WindowsAPI.CreatePen(0, BorderSize, (uint)System.Drawing.SystemColors.Control.ToArgb());
                        lOldPen = WindowsAPI.SelectObject(winHandle, lNewPen);
                        WindowsAPI.DrawEdge(winHandle, ref rWin, flags, sides);
                        break;
                }
                //
                WindowsAPI.SelectObject(winHandle, lOldObject);
                WindowsAPI.SelectObject(winHandle, lOldPen);
                WindowsAPI.DeleteObject(lNewPen);
                WindowsAPI.ReleaseDC(WinHandle, winHandle);
            }
            catch (Exception ex)
            {
                Log.AddException(ex.Message, "ObdelixTheme.DrawFrameAPI");
                throw ex;
            }
        }

        internal void DrawBackGround(System.Drawing.Graphics dc, Rectangle rect, DrawMode mode)
        {
            // Fills with the system Control colour unless mode is drwThemed, in which case it uses
            // the current scheme's window background.
            SolidBrush myBrush = new SolidBrush(System.Drawing.SystemColors.Control);
            try
            {
                if (mode == DrawMode.drwThemed)
                {
                    myBrush.Color = fWndColor.Background;
                }
                dc.FillRectangle(myBrush, rect);
            }
            catch (Exception ex)
            {
                Log.AddException(ex.Message, "ObdelixTheme.DrawBackGround");
                throw ex;
            }
            finally
            {
                myBrush.Dispose();
            }
        }

        internal void DrawTransBackGround(System.Drawing.Graphics dc, int GradientRange, Rectangle Rect, Color BeginColor, Color EndColor)
        {
            Bitmap bitmap = null;
            Graphics gr = null;
            Pen penAqua;
            //
            try
            {
                //
                if (Rect.IsEmpty)
                {
                    return;
                }
                //
                bitmap = new Bitmap(Rect.Width, Rect.Height);
                gr = Graphics.FromImage(bitmap);
                //
                double k = 255.0 / GradientRange;

                double koefR = (double)(EndColor.R - BeginColor.R) / 255.0;
                double koefG = (double)(EndColor.G - BeginColor.G) / 255.0;
                double koefB = (double)(EndColor.B - BeginColor.B) / 255.0;
                for (int i = Rect.Top; i <= Rect.Bottom; i++)
                {
                    int tmpR = BeginColor.R + (int)Math.Round((koefR * k * (i - Rect.Top)));
                    if (tmpR > 255)
                    {
                        tmpR = 255;
                    }
                    else if (tmpR < 0)
                    {
                        tmpR = 0;
                    }
                    //
                    int tmpG = BeginColor.G + (int)Math.Round((koefG * k * (i - Rect.Top)));
                    if (tmpG > 255)
                    {
                        tmpG = 255;
                    }
                    else if (tmpG < 0)
                    {
                        tmpG = 0;
                    }
                    //
                    int tmpB = BeginColor.B + (int)Math.Round((koefB * k * (i - Rect.Top)));
                    if (tmpB > 255)
                    {
                        tmpB = 255;
                    }
                    else if (tmpB < 0)
                    {
                        tmpB = 0;
                    }
                    //
                    penAqua = new Pen(Color.FromArgb(tmpR, tmpG, tmpB));
                    gr.DrawLine(penAqua, 0, i - Rect.Top, Rect.Width, i - Rect.Top);
                    penAqua.Dispose();
                    penAqua = null;
                }

                //
                dc.DrawImage(bitmap, new Rectangle(0, 0, Rect.Width, Rect.Height));
            }
            catch (Exception ex)
            {
                Log.AddException(ex.Message, "ObdelixTheme.DrawTransBackGround: ");
                throw ex;
            }
            finally
            {
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
                if (gr != null)
                {
                    gr.Dispose();
                }
            }
        }

        /// <summary>
        /// Must run before any drawing. Only AppVersion 12 enables Office 2007 scheme detection.
        /// The DPI ratio is computed before ObdelixRefresh runs.
        /// </summary>
        internal virtual void Initialize(int AppVersion, int ItemType, IntPtr AHostHandle)
        {
            fAppVersion = AppVersion;
            fOfficeThemeAvailable = (AppVersion == 12);
            //
            fHostHandle = AHostHandle;
            fItemType = ItemType;

            // Repeated Initialize calls reuse the existing MSO_Message instead of creating
            // another.
            if ((this.MSO_Message == null) & fOfficeThemeAvailable)
                this.MSO_Message = new ObdelixMSOTheme(this);

            fDPIratio = GetDPIratio();
            //
            ObdelixRefresh();
        }

        protected override void WndProc(ref Message m)
        {
            // Base handling runs first, then detection repeats, so the colour sets follow a system
            // theme switch without the host calling anything.
            base.WndProc(ref m);
            if (m.Msg == WM_THEMECHANGED)
            {
                ObdelixRefresh();
            }
        }

        internal int PixelsPerInch
        {
            get
            {
                // Zero means the value has not been read yet. The first read logs a warning, then
                // asks GetDeviceCaps for index 90 (LOGPIXELSY, vertical logical pixels per inch)
                // on the control's DC; reading Handle creates the window if needed. If the query
                // returns zero, it is asked again on the next read.
                if (fPixelsPerInch == 0)
                {
                    Log.AddWarning(this.GetType().Name + ".Get_PixelPerInch");
                    fPixelsPerInch = WindowsAPI.GetDeviceCaps(WindowsAPI.GetDC(Handle), 90);
                }
                return fPixelsPerInch;
            }
        }

        internal bool ThemeActive
        {
            get { return fThemeActive; }
        }

        internal bool ThemesAvailable
        {
            get { return fThemesAvailable; }
        }

        /// <summary>
        /// Full theme file path from the last refresh that found visual styles. It is null until
        /// that happens.
        /// </summary>
        internal string ThemeFileName
        {
            get { return fThemeFileName; }
        }

        /// <summary>
        /// Colour scheme name from the last such refresh, the value compared against NORMALCOLOR,
        /// HOMESTEAD and METALLIC.
        /// </summary>
        internal string ColorBufName
        {
            get { return fColorBuf; }
        }

        internal string SizeBufBame
        {
            get { return fSizeBuf; }
        }

        internal int BackgroundColor
        {
            get { return fBackgroundColor; }
        }

        internal int FrameColor
        {
            get { return fFrameColor; }
        }
    }

}
