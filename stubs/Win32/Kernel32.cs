// Stand-in for Windows (kernel32): global atoms, the version, thread ids, and the process-memory calls
// on this process's own memory (001 reads the folder tree's items through them).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace Stubs
{
    static class Kernel32
    {
        static readonly Dictionary<string, ushort> atoms = new Dictionary<string, ushort>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<ushort, int> atomCounts = new Dictionary<ushort, int>();
        static ushort lastAtom = 0xC000;
        static readonly IntPtr self = (IntPtr)0x7FFF0001;  // the handle OpenProcess gives for this process

        internal static Delegate[] Entries()
        {
            // The order of KERNEL32 in win32.c.
            return new Delegate[]
            {
                new Win32.U(() => (uint)Thread.CurrentThread.ManagedThreadId),
                new Win32.H_P(name => AddAtom(Marshal.PtrToStringAnsi(name))),
                new Win32.H_P(name => { ushort atom; return atoms.TryGetValue(Marshal.PtrToStringAnsi(name), out atom) ? atom : (ushort)0; }),
                new Win32.H_H(DeleteAtom),
                new Win32.I_P(GetVersionEx),
                new Win32.P_UIU((access, inherit, pid) => pid == Process.GetCurrentProcess().Id ? self : IntPtr.Zero),
                new Win32.I_P(h => 1),
                new Win32.P_PPUUU((process, address, size, type, protect) => process == self ? Zeroed((int)size) : IntPtr.Zero),
                new Win32.I_PPPPP((process, address, buffer, size, written) => Copy(process, buffer, address, (int)size, written)),
                new Win32.I_PPPUP((process, address, buffer, size, read) => Copy(process, address, buffer, (int)size, read)),
                new Win32.I_PPPU((process, address, size, type) => { Marshal.FreeHGlobal(address); return 1; }),
            };
        }

        /// <summary>Adds a global atom, or a reference to the one of that name (any case).</summary>
        static ushort AddAtom(string name)
        {
            ushort atom;
            if (!atoms.TryGetValue(name, out atom))
            {
                atoms[name] = atom = ++lastAtom;
                atomCounts[atom] = 0;
            }
            atomCounts[atom]++;
            return atom;
        }

        /// <summary>Drops a reference; the atom goes with its last one. Answers 0.</summary>
        static ushort DeleteAtom(ushort atom)
        {
            int count;
            if (atomCounts.TryGetValue(atom, out count) && --atomCounts[atom] == 0)
            {
                atomCounts.Remove(atom);
                foreach (KeyValuePair<string, ushort> a in atoms)
                    if (a.Value == atom)
                    {
                        atoms.Remove(a.Key);
                        break;
                    }
            }
            return 0;
        }

        /// <summary>Windows XP's version in an OSVERSIONINFOA (5.1, build 2600, the NT platform).</summary>
        static int GetVersionEx(IntPtr info)
        {
            foreach (int[] field in new[] { new[] { 4, 5 }, new[] { 8, 1 }, new[] { 12, 2600 }, new[] { 16, 2 }, new[] { 20, 0 } })
                Marshal.WriteInt32(info, field[0], field[1]);
            return 1;
        }

        static IntPtr Zeroed(int size)
        {
            IntPtr block = Marshal.AllocHGlobal(size);
            Marshal.Copy(new byte[size], 0, block, size);
            return block;
        }

        static int Copy(IntPtr process, IntPtr from, IntPtr to, int size, IntPtr done)
        {
            if (process != self)
                return 0;
            var bytes = new byte[size];
            Marshal.Copy(from, bytes, 0, size);
            Marshal.Copy(bytes, 0, to, size);
            if (done != IntPtr.Zero)
                Marshal.WriteIntPtr(done, (IntPtr)size);
            return 1;
        }
    }
}
