/*
 * Paints a vertical colour gradient into a cached bitmap and can compute the colour for a given
 * row. Setting the colours, style or direction rebuilds a 256-entry colour table and clears the
 * stored rectangle. DrawGradient then paints the table as overlapping bands into the bitmap and
 * copies that bitmap to the target. Only the top-to-bottom style fills the table and draws; other
 * styles draw nothing.
 */
namespace ObroVik.Extensions
{
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;
  using System;

  #region ObdelixGradient
  internal class ObdelixGradient
  {
    /// <summary>
    /// Both colours start as the system control colour, so the gradient is flat until BeginColor or
    /// EndColor is set.
    /// </summary>
    public ObdelixGradient()
    {
      fBeginColor = System.Drawing.SystemColors.Control;
      fEndColor = System.Drawing.SystemColors.Control;
      fGradientStyle = ObdelixGradientStyle.gtTopToBottom;
      fDirection = ObdelixGradientDirection.gdNormal;
      fOldRect = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.CalculateColorTable();
    }

    public void Dispose()
    {
      if (fBitmap != null)
      {
        fBitmap.Dispose();
      }
    }

    private System.Drawing.Bitmap fBitmap;
    private ObdelixGradientStyle fGradientStyle;
    private ObdelixGradientDirection fDirection;
    private System.Drawing.Rectangle fOldRect;
    private System.Drawing.Color fBeginColor;
    private System.Drawing.Color fEndColor;
    private System.Drawing.Color[] fColorTable = new System.Drawing.Color[256];

    #region public properties
    internal System.Drawing.Bitmap GradientBitmap
    {
      get
      {
        return this.fBitmap;
      }
    }

    internal ObdelixGradientStyle DrawStyle
    {
      get
      {
        return fGradientStyle;
      }

      set
      {
        if (fGradientStyle != value)
        {
          fGradientStyle = value;
          fOldRect = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.CalculateColorTable();
        }
      }
    }
    internal ObdelixGradientDirection Direction
    {
      get
      {
        return this.fDirection;
      }
      set
      {
        if (fDirection != value)
        {
          fDirection = value;
          fOldRect = new System.Drawing.Rectangle(0, 0, 0, 0);
          this.CalculateColorTable();
        }
      }
    }
    public System.Drawing.Color BeginColor
    {
      get
      {
        return fBeginColor;
      }
      set
      {
        if (fBeginColor != value)
        {
          fBeginColor = value;
          this.CalculateColorTable();
        }
        // The stored rectangle is cleared even when the colour is unchanged, so the next draw of a
        // non-empty rectangle always allocates a new bitmap.
        fOldRect = new System.Drawing.Rectangle(0, 0, 0, 0);
      }
    }

    public System.Drawing.Color EndColor
    {
      get
      {
        return fEndColor;
      }
      set
      {
        if (fEndColor != value)
        {
          fEndColor = value;
          this.CalculateColorTable();
        }
        fOldRect = new System.Drawing.Rectangle(0, 0, 0, 0);
      }
    }
    #endregion

    public System.Drawing.Color GetAverageColor(System.Drawing.Rectangle GradientRect, System.Drawing.Point NeedPoint,
                                                System.Drawing.Color ABeginColor, System.Drawing.Color AEndColor)
    {
      System.Drawing.Color BeginColor = System.Drawing.Color.Empty;
      System.Drawing.Color EndColor = System.Drawing.Color.Empty;
      System.Drawing.Color res = System.Drawing.Color.Empty;
      // Rows at or below the bottom edge return AEndColor directly, which also keeps a zero height
      // from reaching the division when Y is not negative.
      if (NeedPoint.Y >= GradientRect.Height)
      {
        return AEndColor;
      }

      // This ignores the colour table and Direction: the colour runs from AEndColor at the top
      // toward ABeginColor at the bottom. Other styles return Color.Empty.
      if (this.fGradientStyle == ObdelixGradientStyle.gtTopToBottom)
      {
        BeginColor = AEndColor;
        EndColor = ABeginColor;
        // Maps the row to a step. For example, with Height 100 and Y 50, 12750 / 100 is 127.5,
        // which Convert.ToInt32 rounds to the even value 128.
        int i = Convert.ToInt32(((double)(NeedPoint.Y) * 255) / (GradientRect.Height));
        int r1, g1, b1;
        int r2, g2, b2;
        int r, g, b;

        r1 = BeginColor.R;
        g1 = BeginColor.G;
        b1 = BeginColor.B;

        r = r1;
        g = g1;
        b = b1;

        r2 = EndColor.R - r;
        g2 = EndColor.G - g;
        b2 = EndColor.B - b;
        // The loop stops at step i and returns begin plus round(delta / 255 * i) for each channel.
        // A negative i never matches, so the result stays Color.Empty.
        for (int i1 = 0; i1 < 256; i1++)
        {
          r1 = r + Convert.ToInt32(((double)r2 / 255) * i1);
          g1 = g + Convert.ToInt32(((double)g2 / 255) * i1);
          b1 = b + Convert.ToInt32(((double)b2 / 255) * i1);
          if (i == i1)
          {
            res = System.Drawing.Color.FromArgb(r1, g1, b1);
            break;
          }
        }
      }
      return res;
    }

    protected void CalculateColorTable()
    {
      System.Drawing.Color BeginColor = System.Drawing.Color.Empty;
      System.Drawing.Color EndColor = System.Drawing.Color.Empty;
      // Any direction other than gdNormal swaps the colours, so the table runs from EndColor to
      // BeginColor.
      if (this.fDirection == ObdelixGradientDirection.gdNormal)
      {
        BeginColor = this.fBeginColor;
        EndColor = this.fEndColor;
      }
      else
      {
        BeginColor = this.fEndColor;
        EndColor = this.fBeginColor;
      }
      int r1 = BeginColor.R;
      int g1 = BeginColor.G;
      int b1 = BeginColor.B;
      int r = r1;
      int g = g1;
      int b = b1;
      int r2 = EndColor.R - r;
      int g2 = EndColor.G - g;
      int b2 = EndColor.B - b;

      if (fGradientStyle == ObdelixGradientStyle.gtTopToBottom)
      {
        // Each entry receives the colour computed in the previous pass. Entries 0 and 1 hold the
        // begin colour, and entry i holds begin plus round(delta / 255 * (i - 1)). For example,
        // red going from 0 to 255 gives entry 2 a red value of 1. FromArgb makes every entry fully
        // opaque.
        for (int i = 0; i < 256; i++)
        {
          fColorTable[i] = System.Drawing.Color.FromArgb(r1, g1, b1);
          r1 = r + Convert.ToInt32(((double)r2 / 255) * i);
          g1 = g + Convert.ToInt32(((double)g2 / 255) * i);
          b1 = b + Convert.ToInt32(((double)b2 / 255) * i);
        }
      }
    }

    protected void InternalDrawGradient(System.Drawing.Graphics g, int X, int Y, int Width,
                                        int Height)
    {
      // dh is the number of rows per table entry, and hStep is dh rounded plus one, so each band
      // is at least one row tall. For example, Height 510 gives dh 2 and hStep 3.
      double dw = ((double)Width) / 255;
      double dh = ((double)Height) / 255;
      int hStep = Convert.ToInt32(dh) + 1;
      int wStep = Convert.ToInt32(dw);
      System.Drawing.Rectangle r = new System.Drawing.Rectangle(X, Y, Width, Height);
      // DrawGradient always passes X and Y as 0, so the bands start at the top of the bitmap.
      int StartY = X;

      if (fGradientStyle == ObdelixGradientStyle.gtVerticalToCenter ||
        fGradientStyle == ObdelixGradientStyle.gtHorizontalToCenter ||
        fGradientStyle == ObdelixGradientStyle.gtLeftToRight ||
        fGradientStyle == ObdelixGradientStyle.gtTopToBottom ||
        fGradientStyle == ObdelixGradientStyle.gtCornerTopLeft ||
        fGradientStyle == ObdelixGradientStyle.gtCornerTopRight ||
        fGradientStyle == ObdelixGradientStyle.gtCornerBottomRight ||
        fGradientStyle == ObdelixGradientStyle.gtCornerBottomLeft)
      {
        if (fGradientStyle == ObdelixGradientStyle.gtTopToBottom)
        {
          SolidBrush CurrentBrush = new SolidBrush(Color.Empty);
          try
          {
            // Each band starts at the StartY set in the previous pass, which is dh * (i - 1), and
            // each later, lower band paints over the earlier ones. Row y therefore keeps the
            // colour of the last band starting at or above it; with dh 2, rows 2 and 3 end up with
            // entry 2.
            for (int i = 0; i <= 255; i++)
            {
              CurrentBrush.Color = fColorTable[i];
              r.Y = StartY;
              r.Height = StartY + hStep;
              g.FillRectangle(CurrentBrush, r);
              StartY = Convert.ToInt32(dh * i);
            }
          }
          finally
          {
            CurrentBrush.Dispose();
          }
        }
      }
    }

    internal void DrawGradient(Graphics g, Rectangle ARect)
    {
      int NewWidth, NewHeight, OldWidth, OldHeight;
      NewWidth = ARect.Right - ARect.Left;
      NewHeight = ARect.Bottom - ARect.Top;
      OldWidth = fOldRect.Right - fOldRect.Left;
      OldHeight = fOldRect.Bottom - fOldRect.Top;
      // An empty rectangle draws nothing: new Bitmap throws ArgumentException for a zero or
      // negative size, and before the first bitmap there is none to draw into.
      if (NewWidth <= 0 || NewHeight <= 0)
        return;
      // The bitmap is reused when its size matches the last drawn rectangle, and it is repainted
      // in full either way.
      if (NewWidth != OldWidth || NewHeight != OldHeight)
      {
        fBitmap = new Bitmap(NewWidth, NewHeight);
      }
      Graphics g1 = Graphics.FromImage(fBitmap);
      fOldRect = ARect;
      this.InternalDrawGradient(g1, 0, 0, NewWidth, NewHeight);
      // A null target is allowed; the gradient is then only rendered into GradientBitmap.
      if (g != null)
      {
        g.DrawImage(fBitmap, ARect);
      }
      g1.Dispose();
    }
  }
  #endregion ObdelixGradient
}
