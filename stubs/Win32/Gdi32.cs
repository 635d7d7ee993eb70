// Stand-in for Windows (gdi32 and uxtheme): device contexts of windows, stock objects, pens and
// Rectangle, drawn on the window through System.Drawing; and a machine with no visual style, so that
// 001 takes its classic palette.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Stubs
{
    static class Gdi32
    {
        const int NULL_BRUSH = 5, NULL_PEN = 8, LOGPIXELSX = 88, LOGPIXELSY = 90;

        /// <summary>A device context: the window's, with the pen and the brush selected into it.</summary>
        sealed class Dc
        {
            public IntPtr Window;
            public int Pen, Brush;
        }

        static readonly Dictionary<int, Dc> dcs = new Dictionary<int, Dc>();
        static readonly Dictionary<int, Pen> pens = new Dictionary<int, Pen>();    // a null Pen draws nothing
        static readonly HashSet<int> brushes = new HashSet<int>();                // the brushes that fill nothing
        static int lastHandle = 0x10000;

        internal static Delegate[] Entries()
        {
            // The order of GDI32 in win32.c.
            return new Delegate[]
            {
                new Win32.I_PI((dc, index) => index == LOGPIXELSX || index == LOGPIXELSY ? 96 : 0),
                new Win32.P_I(GetStockObject),
                new Win32.P_IIU((style, width, color) => Add(pens, style == 5 ? null : new Pen(Color.FromArgb((int)(color & 0xFF), (int)(color >> 8 & 0xFF), (int)(color >> 16 & 0xFF)), Math.Max(1, width)))),
                new Win32.P_PP(SelectObject),
                new Win32.I_P(o => pens.Remove((int)o) | brushes.Remove((int)o) ? 1 : 0),
                new Win32.I_PIIII(Rectangle),
            };
        }

        internal static Delegate[] UxThemeEntries()
        {
            // The order of UXTHEME in win32.c: no theme data, no visual style.
            return new Delegate[] { new Win32.I_IP((h, classes) => 0), new Win32.I(() => 0) };
        }

        internal static IntPtr GetDC(IntPtr h)
        {
            dcs[++lastHandle] = new Dc { Window = h };
            return (IntPtr)lastHandle;
        }

        internal static int ReleaseDC(IntPtr dc) => dcs.Remove((int)dc) ? 1 : 0;

        static IntPtr Add<T>(Dictionary<int, T> objects, T o)
        {
            objects[++lastHandle] = o;
            return (IntPtr)lastHandle;
        }

        static IntPtr GetStockObject(int index)
        {
            if (index == NULL_PEN)
                return Add(pens, null);
            if (index != NULL_BRUSH)
                return IntPtr.Zero;
            brushes.Add(++lastHandle);
            return (IntPtr)lastHandle;
        }

        /// <summary>Selects a pen or a brush into the DC; answers the one of that kind selected before.</summary>
        static IntPtr SelectObject(IntPtr dc, IntPtr o)
        {
            Dc d;
            if (!dcs.TryGetValue((int)dc, out d))
                return IntPtr.Zero;
            int old;
            if (pens.ContainsKey((int)o))
            {
                old = d.Pen;
                d.Pen = (int)o;
            }
            else
            {
                old = d.Brush;
                d.Brush = (int)o;
            }
            return (IntPtr)old;
        }

        /// <summary>The outline of a rectangle in the selected pen, on the window; the null brush leaves its inside.</summary>
        static int Rectangle(IntPtr dc, int left, int top, int right, int bottom)
        {
            Dc d;
            Pen pen;
            Control c = dcs.TryGetValue((int)dc, out d) ? Control.FromHandle(d.Window) : null;
            if (c == null)
                return 0;
            if (pens.TryGetValue(d.Pen, out pen) && pen != null)
                using (Graphics g = c.CreateGraphics())
                    g.DrawRectangle(pen, left, top, right - left - 1, bottom - top - 1);
            return 1;
        }
    }
}
