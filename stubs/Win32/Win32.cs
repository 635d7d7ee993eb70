// Stand-in for Windows' system libraries (user32, kernel32, gdi32, uxtheme, oleaut32): the managed
// side that the native shims (win32.c, built as libuser32.so and the others) forward to. Register
// hands each shim its entries, in the slot order of win32.c.
using System;
using System.Runtime.InteropServices;

namespace Stubs
{
    public static class Win32
    {
        // The shapes of the entries: the return type, then the parameters (I int, U uint, S short,
        // H ushort, P a pointer or a handle).
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate uint U();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_P(IntPtr a);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate uint U_P(IntPtr a);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate ushort H_P(IntPtr a);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate ushort H_H(ushort a);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate short S_I(int a);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P_I(int a);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P_P(IntPtr a);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_IP(int a, IntPtr b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_PI(IntPtr a, int b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_PP(IntPtr a, IntPtr b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate uint U_PP(IntPtr a, IntPtr b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P_PI(IntPtr a, int b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P_PP(IntPtr a, IntPtr b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_PII(IntPtr a, int b, int c);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_PPI(IntPtr a, IntPtr b, int c);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P_IIU(int a, int b, uint c);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P_PIP(IntPtr a, int b, IntPtr c);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P_UIU(uint a, int b, uint c);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_PIPP(IntPtr a, int b, IntPtr c, IntPtr d);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P_PIPP(IntPtr a, int b, IntPtr c, IntPtr d);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P_IPPI(int a, IntPtr b, IntPtr c, int d);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_PPIP(IntPtr a, IntPtr b, int c, IntPtr d);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_PPPU(IntPtr a, IntPtr b, IntPtr c, uint d);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_PIIII(IntPtr a, int b, int c, int d, int e);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P_PPIPP(IntPtr a, IntPtr b, int c, IntPtr d, IntPtr e);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_PPPPP(IntPtr a, IntPtr b, IntPtr c, IntPtr d, IntPtr e);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_PPPUP(IntPtr a, IntPtr b, IntPtr c, uint d, IntPtr e);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate IntPtr P_PPUUU(IntPtr a, IntPtr b, uint c, uint d, uint e);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] internal delegate int I_PPIIIIU(IntPtr a, IntPtr b, int c, int d, int e, int f, uint g);

        [DllImport("libuser32.so", EntryPoint = "Win32Register")] static extern void RegisterUser32(int index, IntPtr fn);
        [DllImport("libkernel32.so", EntryPoint = "Win32Register")] static extern void RegisterKernel32(int index, IntPtr fn);
        [DllImport("libgdi32.so", EntryPoint = "Win32Register")] static extern void RegisterGdi32(int index, IntPtr fn);
        [DllImport("libuxtheme.so", EntryPoint = "Win32Register")] static extern void RegisterUxTheme(int index, IntPtr fn);
        [DllImport("liboleaut32.so", EntryPoint = "Win32Register")] static extern void RegisterOleAut32(int index, IntPtr fn);

        // Kept here so the GC never collects a delegate a shim points to.
        static Delegate[][] entries;

        /// <summary>Binds every export of the five shims to this stand-in; later calls do nothing.</summary>
        public static void Register()
        {
            if (entries != null)
                return;
            entries = new[] { User32.Entries(), Kernel32.Entries(), Gdi32.Entries(), Gdi32.UxThemeEntries(), OleAut32.Entries() };
            var register = new Action<int, IntPtr>[] { RegisterUser32, RegisterKernel32, RegisterGdi32, RegisterUxTheme, RegisterOleAut32 };
            for (int lib = 0; lib < entries.Length; lib++)
                for (int i = 0; i < entries[lib].Length; i++)
                    register[lib](i, Marshal.GetFunctionPointerForDelegate(entries[lib][i]));
        }

        /// <summary>Writes a string as UTF-8 into a buffer of size bytes, cut to fit with its NUL; answers the bytes written.</summary>
        public static int WriteString(string s, IntPtr buffer, int size)
        {
            if (buffer == IntPtr.Zero || size <= 0)
                return 0;
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s ?? "");
            int n = Math.Min(bytes.Length, size - 1);
            Marshal.Copy(bytes, 0, buffer, n);
            Marshal.WriteByte(buffer, n, 0);
            return n;
        }
    }
}
