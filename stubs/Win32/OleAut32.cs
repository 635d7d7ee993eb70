// Stand-in for Windows (oleaut32): OleCreatePictureIndirect gives a picture that holds the handle and
// the type of its PICTDESC. The handle is a truncated 64-bit pointer, so it is never dereferenced.
using System;
using System.Runtime.InteropServices;

namespace Stubs
{
    /// <summary>The picture's automation interface, as far as the callers read it.</summary>
    [ComVisible(true), Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPictureDisp
    {
        int Handle { get; }
        int hPal { get; set; }
        short Type { get; }
    }

    static class OleAut32
    {
        [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
        public sealed class Picture : IPictureDisp
        {
            public int Handle { get; set; }
            public int hPal { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
            public short Type { get; set; }
        }

        internal static Delegate[] Entries()
        {
            // The order of OLEAUT32 in win32.c.
            return new Delegate[] { new Win32.I_PPIP(CreatePictureIndirect) };
        }

        /// <summary>The PICTDESC as 001 fills it: cbSizeOfStruct, picType, then 32-bit handles.</summary>
        static int CreatePictureIndirect(IntPtr desc, IntPtr iid, int own, IntPtr picture)
        {
            var p = new Picture { Type = (short)Marshal.ReadInt32(desc, 4), Handle = Marshal.ReadInt32(desc, 8) };
            Marshal.WriteIntPtr(picture, ComRuntime.Forwarder(p));
            return 0;
        }
    }
}
