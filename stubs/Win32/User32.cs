// Stand-in for Windows (user32): windows, messages, window procedures and hooks, answered over
// Mono's own Windows Forms windows. An HWND is the control's Handle (or a NativeWindow's). The host
// program's windows (IHostWindow) pass each message they get through Receive, so that hooks and
// subclass procedures see it first, as they do on Windows; other windows get the messages sent
// through this stand-in the same way. Window procedures set with GWL_WNDPROC are kept as tokens
// (1..0x7FFFFFFF, never pointers), a chain per window: the head token is what GWL_WNDPROC reads, and
// each token stands for a procedure's pointer or for the window's own Windows Forms procedure.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Stubs
{
    /// <summary>
    /// A window of the host program with the class name of the client's window it stands for. Its
    /// WndProc hands each message to User32.Receive, which calls OwnWndProc at the end of the
    /// window's procedure chain.
    /// </summary>
    public interface IHostWindow
    {
        /// <summary>The Windows class name; null for Windows Forms' own.</summary>
        string ClassName { get; }

        /// <summary>The window's own procedure (the control's base WndProc).</summary>
        void OwnWndProc(ref Message m);
    }

    public static class User32
    {
        const int GWL_WNDPROC = -4, GWL_STYLE = -16, GW_HWNDNEXT = 2, GW_CHILD = 5, SW_HIDE = 0;
        const int WS_VISIBLE = 0x10000000, WS_CHILD = 0x40000000;
        const int WM_DESTROY = 2, WM_SIZE = 5, WM_ACTIVATE = 6, WM_SHOWWINDOW = 0x18, WM_WINDOWPOSCHANGING = 0x46;
        const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_CHAR = 0x102, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105, WM_SYSCHAR = 0x106;
        const int WH_KEYBOARD = 2, WH_CALLWNDPROC = 4;
        const uint SWP_NOSIZE = 1, SWP_NOMOVE = 2, SWP_NOZORDER = 4, SWP_SHOWWINDOW = 0x40, SWP_HIDEWINDOW = 0x80;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int WindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int HookProc(int code, IntPtr wParam, IntPtr lParam);

        [DllImport("libuser32.so")] static extern IntPtr Win32LowAlloc(UIntPtr size);

        // Mono's own window calls, which Windows Forms keeps internal.
        static readonly Type XplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
        static readonly Type Msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
        const BindingFlags Internal = BindingFlags.Static | BindingFlags.NonPublic;
        static readonly MethodInfo XSend = XplatUI.GetMethod("SendMessage", Internal, null, new[] { typeof(Message).MakeByRefType() }, null);
        static readonly MethodInfo XPost = XplatUI.GetMethod("PostMessage", Internal, null, new[] { typeof(IntPtr), Msg, typeof(IntPtr), typeof(IntPtr) }, null);
        static readonly MethodInfo XDefWndProc = XplatUI.GetMethod("DefWndProc", Internal);
        static readonly MethodInfo XGetText = XplatUI.GetMethod("GetText", Internal);
        static readonly MethodInfo XIsVisible = XplatUI.GetMethod("IsVisible", Internal);
        static readonly MethodInfo XGetFocus = XplatUI.GetMethod("GetFocus", Internal);
        static readonly MethodInfo XDestroyWindow = XplatUI.GetMethod("DestroyWindow", Internal);
        static readonly FieldInfo AllWindows = typeof(NativeWindow).GetField("window_collection", Internal);
        static readonly FieldInfo OwnVisible = typeof(Control).GetField("is_visible", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>A link of a window procedure chain: a procedure, or the own procedure of Window.</summary>
        sealed class Link
        {
            public IntPtr Window;
            public WindowProc Proc;
        }

        sealed class Hook
        {
            public int Token, Type;
            public HookProc Proc;
        }

        // The host windows by handle, known from their first message (a window under creation is
        // not yet in Windows Forms' own table).
        static readonly Dictionary<IntPtr, IHostWindow> hosts = new Dictionary<IntPtr, IHostWindow>();
        static readonly Dictionary<int, Link> links = new Dictionary<int, Link>();
        static readonly Dictionary<IntPtr, int> heads = new Dictionary<IntPtr, int>(), ownTokens = new Dictionary<IntPtr, int>(), procTokens = new Dictionary<IntPtr, int>();
        static readonly List<Hook> hooks = new List<Hook>();       // the newest first
        static readonly Dictionary<string, int> registered = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        static readonly bool[] keys = new bool[256];
        static int lastToken = 0x1000;
        static IntPtr active;
        static IntPtr low;      // memory below 2 GiB for the WINDOWPOS of WM_WINDOWPOSCHANGING
        static int lowUsed;
        static bool filtering;

        internal static Delegate[] Entries()
        {
            // The order of USER32 in win32.c.
            return new Delegate[]
            {
                new Win32.P(() => IntPtr.Zero),                 // the desktop: 0, whose children are the top-level windows
                new Win32.I_PPI((h, buf, n) => Win32.WriteString(ClassName(h), buf, n)),
                new Win32.I_PPI((h, buf, n) => Win32.WriteString(Text(h), buf, n)),
                new Win32.U_P(name => (uint)RegisterWindowMessage(Marshal.PtrToStringUni(name))),
                new Win32.U_PP(GetWindowThreadProcessId),
                new Win32.P_IPPI((type, proc, module, thread) => SetWindowsHookEx(type, proc)),
                new Win32.I_PIPP(CallNextHookEx),
                new Win32.I_P(hook => hooks.RemoveAll(h => h.Token == (int)hook) > 0 ? 1 : 0),
                new Win32.P_PPIPP(CallWindowProc),
                new Win32.P_PIPP(DefWindowProc),
                new Win32.I_P(h => 1),
                new Win32.P_PI(GetWindowLong),
                new Win32.P_PIP(SetWindowLong),
                new Win32.P_PI(GetWindow),
                new Win32.P_P(GetParent),
                new Win32.P_PP(SetParent),
                new Win32.I_P(h => IsWindow(h) ? 1 : 0),
                new Win32.I_P(h => IsWindowVisible(h) ? 1 : 0),
                new Win32.P(() => (IntPtr)XGetFocus.Invoke(null, null)),
                new Win32.I_PP(GetWindowRect),
                new Win32.I_PII((rect, dx, dy) => WriteRect(rect, Rectangle.FromLTRB(Marshal.ReadInt32(rect), Marshal.ReadInt32(rect, 4), Marshal.ReadInt32(rect, 8), Marshal.ReadInt32(rect, 12)), dx, dy)),
                new Win32.I_PI((h, cmd) => ShowWindow(h, cmd) ? 1 : 0),
                new Win32.I_PPIIIIU(SetWindowPos),
                new Win32.I_P(h => 1),                          // LockWindowUpdate: painting is not held back here
                new Win32.I_PPI(InvalidateRect),
                new Win32.P_PIPP(SendMessage),
                new Win32.I_PIPP((h, msg, w, l) => PostMessage(h, msg, w, l) ? 1 : 0),
                new Win32.I_P(TranslateMessage),
                new Win32.I_PP(ScreenToClient),
                new Win32.S_I(key => (short)(keys[key & 0xFF] ? -128 : 0)),
                new Win32.P_P(h => Gdi32.GetDC(h)),
                new Win32.P_P(h => Gdi32.GetDC(h)),
                new Win32.I_PP((h, dc) => Gdi32.ReleaseDC(dc)),
                new Win32.P_P(SetActiveWindow),
                new Win32.I_P(h => DestroyWindow(h) ? 1 : 0),
            };
        }

        /// <summary>
        /// Called by a host window's WndProc with each message it gets: the WH_CALLWNDPROC hooks see
        /// it, then the head of the window's procedure chain gets it.
        /// </summary>
        public static void Receive(IHostWindow window, ref Message m)
        {
            hosts[m.HWnd] = window;
            Deliver(ref m);
            if (m.Msg == WM_DESTROY)
            {
                hosts.Remove(m.HWnd);
                heads.Remove(m.HWnd);
            }
        }

        static void Deliver(ref Message m)
        {
            if (hooks.Any(h => h.Type == WH_CALLWNDPROC))
            {
                // The CWPSTRUCT as 001 reads it: four 32-bit fields.
                IntPtr block = Marshal.AllocHGlobal(16);
                try
                {
                    Marshal.WriteInt32(block, 0, unchecked((int)m.LParam.ToInt64()));
                    Marshal.WriteInt32(block, 4, unchecked((int)m.WParam.ToInt64()));
                    Marshal.WriteInt32(block, 8, m.Msg);
                    Marshal.WriteInt32(block, 12, unchecked((int)m.HWnd.ToInt64()));
                    CallHooks(WH_CALLWNDPROC, IntPtr.Zero, block);
                }
                finally
                {
                    Marshal.FreeHGlobal(block);
                }
            }
            m.Result = CallWindowProc((IntPtr)Head(m.HWnd), m.HWnd, m.Msg, m.WParam, m.LParam);
        }

        // ---- Windows ----

        /// <summary>The control behind a handle: a host window or a Windows Forms control; null for a plain NativeWindow or none.</summary>
        static Control ControlOf(IntPtr h)
        {
            IHostWindow host;
            if (hosts.TryGetValue(h, out host) && !((Control)host).IsDisposed)
                return (Control)host;
            NativeWindow window = h == IntPtr.Zero ? null : NativeWindow.FromHandle(h);
            return window != null && window.GetType().Name == "ControlNativeWindow" ? Control.FromHandle(h) : null;
        }

        static bool IsWindow(IntPtr h) => h != IntPtr.Zero && (hosts.ContainsKey(h) || NativeWindow.FromHandle(h) != null);

        /// <summary>
        /// Mono destroys a window that a NativeWindow of its own holds only once that NativeWindow
        /// has let it go: its DestroyWindow takes every holder for a control's.
        /// </summary>
        static bool DestroyWindow(IntPtr h)
        {
            if (!IsWindow(h))
                return false;
            if (ControlOf(h) == null)
                NativeWindow.FromHandle(h)?.ReleaseHandle();
            XDestroyWindow.Invoke(null, new object[] { h });
            return true;
        }

        static string ClassName(IntPtr h)
        {
            if (!IsWindow(h))
                return "";
            return (ControlOf(h) as IHostWindow)?.ClassName ?? "WindowsForms10.Window.8.app.0." + AppDomain.CurrentDomain.Id.ToString("x");
        }

        static string Text(IntPtr h)
        {
            Control c = ControlOf(h);
            if (c != null)
                return c.Text;
            var args = new object[] { h, null };
            return IsWindow(h) && (bool)XGetText.Invoke(null, args) ? (string)args[1] : "";
        }

        static IntPtr GetParent(IntPtr h) => ControlOf(h)?.Parent?.Handle ?? IntPtr.Zero;

        /// <summary>The children of a window, topmost first; those of the desktop (0) are the top-level windows.</summary>
        static List<IntPtr> Children(IntPtr h)
        {
            if (h != IntPtr.Zero)
                return ControlOf(h)?.Controls.Cast<Control>().Where(c => c.IsHandleCreated).Select(c => c.Handle).ToList() ?? new List<IntPtr>();
            var all = (Hashtable)AllWindows.GetValue(null);
            lock (all)
                return all.Keys.Cast<IntPtr>().Where(w => GetParent(w) == IntPtr.Zero).OrderBy(w => w.ToInt64()).ToList();
        }

        static IntPtr GetWindow(IntPtr h, int cmd)
        {
            if (cmd == GW_CHILD)
                return Children(h).FirstOrDefault();
            if (cmd != GW_HWNDNEXT || !IsWindow(h))
                return IntPtr.Zero;
            List<IntPtr> siblings = Children(GetParent(h));
            int i = siblings.IndexOf(h);
            return i >= 0 && i + 1 < siblings.Count ? siblings[i + 1] : IntPtr.Zero;
        }

        static IntPtr SetParent(IntPtr child, IntPtr parent)
        {
            Control c = ControlOf(child);
            if (c == null)
                return IntPtr.Zero;
            IntPtr old = GetParent(child);
            var form = c as Form;
            if (form != null && form.TopLevel && parent != IntPtr.Zero)
                form.TopLevel = false;
            c.Parent = ControlOf(parent);
            return old;
        }

        static bool IsWindowVisible(IntPtr h)
        {
            Control c = ControlOf(h);
            return c != null ? c.Visible : IsWindow(h) && (bool)XIsVisible.Invoke(null, new object[] { h });
        }

        /// <summary>The window's own visible flag, whatever its parents': WS_VISIBLE.</summary>
        static bool IsVisibleFlag(IntPtr h)
        {
            Control c = ControlOf(h);
            return c != null ? (bool)OwnVisible.GetValue(c) : IsWindowVisible(h);
        }

        static IntPtr GetWindowLong(IntPtr h, int index)
        {
            if (!IsWindow(h))
                return IntPtr.Zero;
            if (index == GWL_WNDPROC)
                return (IntPtr)Head(h);
            if (index == GWL_STYLE)
                return (IntPtr)((IsVisibleFlag(h) ? WS_VISIBLE : 0) | (GetParent(h) != IntPtr.Zero ? WS_CHILD : 0));
            return IntPtr.Zero;
        }

        /// <summary>GWL_WNDPROC takes a token of this stand-in (put back as the head) or a procedure's pointer (given a new token); the style stays as the window's state makes it.</summary>
        static IntPtr SetWindowLong(IntPtr h, int index, IntPtr value)
        {
            IntPtr old = GetWindowLong(h, index);
            if (index == GWL_WNDPROC && IsWindow(h))
                heads[h] = IsToken(value) ? (int)value : ProcToken(value);
            return old;
        }

        static int GetWindowRect(IntPtr h, IntPtr rect)
        {
            Control c = ControlOf(h);
            if (c == null)
                return 0;
            return WriteRect(rect, c.Parent == null ? c.Bounds : c.Parent.RectangleToScreen(c.Bounds), 0, 0);
        }

        static int WriteRect(IntPtr rect, Rectangle r, int dx, int dy)
        {
            r.Offset(dx, dy);
            Marshal.WriteInt32(rect, 0, r.Left);
            Marshal.WriteInt32(rect, 4, r.Top);
            Marshal.WriteInt32(rect, 8, r.Right);
            Marshal.WriteInt32(rect, 12, r.Bottom);
            return 1;
        }

        static int ScreenToClient(IntPtr h, IntPtr point)
        {
            Control c = ControlOf(h);
            if (c == null)
                return 0;
            Point p = c.PointToClient(new Point(Marshal.ReadInt32(point), Marshal.ReadInt32(point, 4)));
            Marshal.WriteInt32(point, 0, p.X);
            Marshal.WriteInt32(point, 4, p.Y);
            return 1;
        }

        static int InvalidateRect(IntPtr h, IntPtr rect, int erase)
        {
            ControlOf(h)?.Invalidate();
            return 1;
        }

        /// <summary>
        /// Shows or hides a window. A child window whose state that changes then gets
        /// WM_SHOWWINDOW (Mono sends it only to top-level windows and to the children of a window
        /// shown, and its own handling of it expects the new state).
        /// </summary>
        public static bool ShowWindow(IntPtr h, int cmd)
        {
            Control c = ControlOf(h);
            if (c == null)
                return false;
            bool was = IsVisibleFlag(h), show = cmd != SW_HIDE;
            c.Visible = show;
            if (was != show && c.Parent != null)
                SendMessage(h, WM_SHOWWINDOW, (IntPtr)(show ? 1 : 0), IntPtr.Zero);
            return was;
        }

        /// <summary>
        /// Moves a window: WM_WINDOWPOSCHANGING goes through its chain with the WINDOWPOS (the
        /// effective position and size, below 2 GiB), the window takes the WINDOWPOS as the chain
        /// left it, and gets WM_SIZE when its size changed, as Windows' default procedure sends it.
        /// Positions are in the parent's client area, or on the screen for a top-level window.
        /// </summary>
        public static int SetWindowPos(IntPtr h, IntPtr after, int x, int y, int cx, int cy, uint flags)
        {
            Control c = ControlOf(h);
            if (c == null)
                return 0;
            Rectangle bounds = c.Bounds;
            IntPtr pos = LowAlloc(40);
            try
            {
                Marshal.WriteIntPtr(pos, 0, h);
                Marshal.WriteIntPtr(pos, 8, after);
                Marshal.WriteInt32(pos, 16, (flags & SWP_NOMOVE) != 0 ? bounds.X : x);
                Marshal.WriteInt32(pos, 20, (flags & SWP_NOMOVE) != 0 ? bounds.Y : y);
                Marshal.WriteInt32(pos, 24, (flags & SWP_NOSIZE) != 0 ? bounds.Width : cx);
                Marshal.WriteInt32(pos, 28, (flags & SWP_NOSIZE) != 0 ? bounds.Height : cy);
                Marshal.WriteInt32(pos, 32, (int)flags);
                SendMessage(h, WM_WINDOWPOSCHANGING, IntPtr.Zero, pos);
                if (c.IsDisposed)
                    return 0;
                flags = (uint)Marshal.ReadInt32(pos, 32);
                BoundsSpecified specified = ((flags & SWP_NOMOVE) == 0 ? BoundsSpecified.Location : 0) | ((flags & SWP_NOSIZE) == 0 ? BoundsSpecified.Size : 0);
                if (specified != BoundsSpecified.None)
                    c.SetBounds(Marshal.ReadInt32(pos, 16), Marshal.ReadInt32(pos, 20), Marshal.ReadInt32(pos, 24), Marshal.ReadInt32(pos, 28), specified);
                if (c.Size != bounds.Size)
                    SendMessage(h, WM_SIZE, IntPtr.Zero, (IntPtr)(c.ClientSize.Width | c.ClientSize.Height << 16));
                if ((flags & SWP_NOZORDER) == 0)
                    ZOrder(c, after);
                if ((flags & (SWP_SHOWWINDOW | SWP_HIDEWINDOW)) != 0)
                    ShowWindow(h, (flags & SWP_SHOWWINDOW) != 0 ? 8 : SW_HIDE);
                return 1;
            }
            finally
            {
                lowUsed -= 40;
            }
        }

        /// <summary>Places c below after among its siblings: HWND_TOP (0) and HWND_TOPMOST (-1) put it on top, HWND_BOTTOM (1) at the bottom.</summary>
        static void ZOrder(Control c, IntPtr after)
        {
            Control sibling = ControlOf(after);
            if (after == IntPtr.Zero || after == (IntPtr)(-1) || after == (IntPtr)(-2))
                c.BringToFront();
            else if (after == (IntPtr)1)
                c.SendToBack();
            else if (c.Parent != null && sibling?.Parent == c.Parent)
            {
                int i = c.Parent.Controls.GetChildIndex(sibling);
                c.Parent.Controls.SetChildIndex(c, c.Parent.Controls.GetChildIndex(c) < i ? i : i + 1);
            }
        }

        static IntPtr LowAlloc(int size)
        {
            if (low == IntPtr.Zero)
                low = Win32LowAlloc((UIntPtr)65536);
            if (low == IntPtr.Zero)
                low = Marshal.AllocHGlobal(65536);
            IntPtr block = low + lowUsed;
            lowUsed += size;
            return block;
        }

        /// <summary>
        /// Makes the top-level window of h the active one: the one active before gets WM_ACTIVATE
        /// (WA_INACTIVE), then this one (WA_ACTIVE). Answers the one active before.
        /// </summary>
        public static IntPtr SetActiveWindow(IntPtr h)
        {
            Control c = ControlOf(h);
            IntPtr old = active;
            if (c == null)
                return IntPtr.Zero;
            IntPtr top = c.TopLevelControl?.Handle ?? h;
            if (top != old)
            {
                active = top;
                if (IsWindow(old))
                    SendMessage(old, WM_ACTIVATE, IntPtr.Zero, top);
                SendMessage(top, WM_ACTIVATE, (IntPtr)1, old);
            }
            return old;
        }

        static uint GetWindowThreadProcessId(IntPtr h, IntPtr pid)
        {
            if (h != IntPtr.Zero && !IsWindow(h))
                return 0;
            if (pid != IntPtr.Zero)
                Marshal.WriteInt32(pid, Process.GetCurrentProcess().Id);
            return (uint)Thread.CurrentThread.ManagedThreadId;
        }

        // ---- Messages and window procedures ----

        /// <summary>The number registered for a message name: the same for the same name (any case), from 0xC000 up.</summary>
        public static int RegisterWindowMessage(string name)
        {
            int id;
            if (!registered.TryGetValue(name, out id))
                registered[name] = id = 0xC000 + registered.Count;
            return id;
        }

        /// <summary>Sends a message to a window now: the WH_CALLWNDPROC hooks, then the head of its chain.</summary>
        public static IntPtr SendMessage(IntPtr h, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (!IsWindow(h))
                return IntPtr.Zero;
            Message m = Message.Create(h, msg, wParam, lParam);
            Deliver(ref m);
            return m.Result;
        }

        /// <summary>Queues a message for the window's thread; a host window's WndProc passes it to Receive when it arrives.</summary>
        public static bool PostMessage(IntPtr h, int msg, IntPtr wParam, IntPtr lParam)
        {
            return IsWindow(h) && (bool)XPost.Invoke(null, new[] { h, Enum.ToObject(Msg, msg), wParam, lParam });
        }

        static IntPtr DefWindowProc(IntPtr h, int msg, IntPtr wParam, IntPtr lParam)
        {
            var args = new object[] { Message.Create(h, msg, wParam, lParam) };
            return (IntPtr)XDefWndProc.Invoke(null, args);
        }

        static bool IsToken(IntPtr value) => value.ToInt64() > 0 && value.ToInt64() <= int.MaxValue && links.ContainsKey((int)value);

        static int Head(IntPtr h)
        {
            int token;
            if (heads.TryGetValue(h, out token))
                return token;
            if (!ownTokens.TryGetValue(h, out token))
            {
                ownTokens[h] = token = ++lastToken;
                links[token] = new Link { Window = h };
            }
            return token;
        }

        static int ProcToken(IntPtr proc)
        {
            int token;
            if (!procTokens.TryGetValue(proc, out token))
            {
                procTokens[proc] = token = ++lastToken;
                links[token] = new Link { Proc = Callable<WindowProc>(proc) };
            }
            return token;
        }

        /// <summary>What a procedure's pointer calls. Mono gives back the delegate of its caller's own type that the pointer was made from.</summary>
        static T Callable<T>(IntPtr fn) where T : class
        {
            Delegate d = Marshal.GetDelegateForFunctionPointer(fn, typeof(T));
            return d as T ?? (T)(object)Delegate.CreateDelegate(typeof(T), d.Target, d.Method);
        }

        /// <summary>Calls a link of a chain: a procedure, or a window's own Windows Forms procedure.</summary>
        static IntPtr CallWindowProc(IntPtr proc, IntPtr h, int msg, IntPtr wParam, IntPtr lParam)
        {
            Link link = links[IsToken(proc) ? (int)proc : ProcToken(proc)];
            if (link.Proc != null)
                return (IntPtr)link.Proc(h, msg, wParam, lParam);
            Message m = Message.Create(h, msg, wParam, lParam);
            IHostWindow host;
            if (hosts.TryGetValue(h, out host))
                host.OwnWndProc(ref m);
            else if (IsWindow(h))
            {
                var args = new object[] { m };
                XSend.Invoke(null, args);
                m = (Message)args[0];
            }
            return m.Result;
        }

        /// <summary>Posts the WM_CHAR (WM_SYSCHAR) of a key-down in an MSG (x64 layout), as the keyboard layout gives it.</summary>
        static int TranslateMessage(IntPtr msg)
        {
            int message = Marshal.ReadInt32(msg, 8), vk = (int)Marshal.ReadIntPtr(msg, 16) & 0xFF;
            if (message != WM_KEYDOWN && message != WM_SYSKEYDOWN)
                return 0;
            bool shift = keys[(int)Keys.ShiftKey];
            char c = vk >= 'A' && vk <= 'Z' ? (char)(shift ? vk : vk + 32) : vk >= '0' && vk <= '9' && !shift || vk == ' ' || vk == '\b' || vk == '\r' ? (char)vk : '\0';
            return c != '\0' && PostMessage(Marshal.ReadIntPtr(msg), message == WM_KEYDOWN ? WM_CHAR : WM_SYSCHAR, (IntPtr)c, Marshal.ReadIntPtr(msg, 24)) ? 1 : 0;
        }

        // ---- Hooks ----

        static IntPtr SetWindowsHookEx(int type, IntPtr proc)
        {
            var hook = new Hook { Token = ++lastToken, Type = type, Proc = Callable<HookProc>(proc) };
            hooks.Insert(0, hook);
            if (type == WH_KEYBOARD && !filtering)
            {
                filtering = true;
                Application.AddMessageFilter(new KeyFilter());
            }
            return (IntPtr)hook.Token;
        }

        /// <summary>Calls the hook installed before hook, of its type; 0 after the last one.</summary>
        static int CallNextHookEx(IntPtr hook, int code, IntPtr wParam, IntPtr lParam)
        {
            int i = hooks.FindIndex(h => h.Token == (int)hook);
            Hook next = i < 0 ? null : hooks.Skip(i + 1).FirstOrDefault(h => h.Type == hooks[i].Type);
            return next?.Proc(code, wParam, lParam) ?? 0;
        }

        /// <summary>Calls the newest hook of the type, with HC_ACTION; it passes the call on with CallNextHookEx.</summary>
        static int CallHooks(int type, IntPtr wParam, IntPtr lParam)
        {
            return hooks.FirstOrDefault(h => h.Type == type)?.Proc(0, wParam, lParam) ?? 0;
        }

        /// <summary>
        /// The WH_KEYBOARD hooks see each key message before the thread dispatches it (wParam the
        /// virtual key; lParam the repeat count, bit 29 for Alt, bits 30 and 31 on release); a hook
        /// that answers nonzero swallows the key. The keys held are kept for GetKeyState.
        /// </summary>
        sealed class KeyFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                bool down = m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN, up = m.Msg == WM_KEYUP || m.Msg == WM_SYSKEYUP;
                if (!down && !up)
                    return false;
                int vk = (int)m.WParam & 0xFF;
                keys[vk] = down;
                int flags = 1 | (m.Msg >= WM_SYSKEYDOWN ? 0x20000000 : 0) | (up ? unchecked((int)0xC0000000) : 0);
                return CallHooks(WH_KEYBOARD, (IntPtr)vk, (IntPtr)flags) != 0;
            }
        }
    }
}
