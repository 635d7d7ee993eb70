// Stand-in for the plug-in's backend: the public entry and the 24 functions the plug-in binds
// from the native library WLMailToolbar. libWLMailToolbar.so (WLMailToolbar.c) forwards each
// export to the delegate registered here under the same slot number.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WLMailToolbarStub
{
    public static class Backend
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate void VoidFn();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate int IntFn();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate bool BoolToBoolFn(bool b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate void BoolFn(bool b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate void StrFn(string s);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate void StrStrFn(string a, string b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate void StrIntFn(string s, int n);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate void StrIntBoolFn(string s, int n, bool b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate int StrBoolsFn(string s, bool a, bool b, bool c);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate int StrBufFn(string s, IntPtr buf, int size);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate int IntBufFn(int id, IntPtr buf, int size);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate void BufBufFn(IntPtr buf, int size, IntPtr reason, int reasonSize);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)] delegate int UIntFn(uint n);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)] delegate int AnsiGetFn(string name);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)] delegate void AnsiSetFn(string name, int value);

        [DllImport("WLMailToolbar")]
        static extern void WLMRegister(int index, IntPtr fn);

        // Kept here so the GC never collects a delegate the native library points to.
        static Delegate[] entries;

        /// <summary>Folder holding the settings file and the default temp directory.</summary>
        public static string DataFolder { get; private set; }

        /// <summary>
        /// Raised, on the plug-in's calling thread, when the plug-in asks the host to restart it
        /// (the host then raises OnShutdown and OnInit again on its side).
        /// </summary>
        public static event Action Restart;

        /// <summary>Shows the backend's forms modally; tests replace it to fill in and close them.</summary>
        public static Func<Form, DialogResult> ShowForm = f => f.ShowDialog();

        /// <summary>
        /// Binds every function of libWLMailToolbar.so to this backend and keeps its state in
        /// dataFolder (loaded on first use).
        /// </summary>
        public static void Register(string dataFolder)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(DataFolder);
            Engine.Unload();

            if (entries == null)
            {
                // Slot order is the order of the exports in WLMailToolbar.c.
                entries = new Delegate[]
                {
                    new VoidFn(() => Guard(Dialogs.About)),
                    new BoolToBoolFn(show => Guard(() => Settings(show))),
                    new StrIntBoolFn((dir, n, spam) => Guard(() => Engine.TrainFiles(dir, n, spam))),
                    new StrBoolsFn((senders, block, training, move) => Guard(() => Engine.AddSenders(senders, block))),
                    new StrBufFn((list, buf, size) => Guard(() => Write(Engine.SetFolders(list), buf, size))),
                    new VoidFn(() => Guard(Engine.Load)),
                    new VoidFn(() => Guard(Engine.Uninitialize)),
                    new StrBufFn((name, buf, size) => Guard(() => Write(Engine.GetString(name), buf, size))),
                    new AnsiGetFn(name => Guard(() => Engine.GetNum(name))),
                    new AnsiSetFn((name, value) => Guard(() => Engine.SetNum(name, value))),
                    new IntBufFn((id, buf, size) => Guard(() => Write(Engine.LoadString(id), buf, size))),
                    new StrStrFn((mail, dir) => Guard(() => Engine.TrainClean(mail))),
                    new StrFn(recipients => Guard(() => Engine.AddRecipientsToAllow(recipients))),
                    new BufBufFn((buf, size, reason, reasonSize) => Guard(() => NextFiltered(buf, size, reason, reasonSize))),
                    new IntFn(() => Guard(() => Engine.LockFilterDir() ? 1 : 0)),
                    new VoidFn(() => Guard(Engine.UnlockFilterDir)),
                    new StrFn(text => Trace.WriteLine(text)),
                    new StrIntFn((text, value) => Trace.WriteLine(text + " " + value)),
                    new StrIntFn((tag, folderId) => Guard(() => { Engine.RecordRegistration(tag, folderId); RaiseRestart(); })),
                    new BoolFn(restart => Guard(() => { Engine.Save(); if (restart) RaiseRestart(); })),
                    new VoidFn(() => Guard(RaiseRestart)),
                    new UIntFn(total => Guard(() => Dialogs.StartProgress(total))),
                    new IntFn(() => Guard(Dialogs.StopProgress)),
                    new UIntFn(pos => Guard(() => Dialogs.SetProgress(pos))),
                };
            }

            for (int i = 0; i < entries.Length; i++)
                WLMRegister(i, Marshal.GetFunctionPointerForDelegate(entries[i]));
        }

        static bool Settings(bool show)
        {
            if (!show)
            {
                Engine.Load();
                return Engine.NeedsRestart();
            }

            string tag = Engine.GetString("SpamTag");
            string folder = Engine.GetString("QuarantineFolder");

            using (Form form = Dialogs.Settings())
            {
                if (ShowForm(form) != DialogResult.OK)
                    return false;
                Dialogs.ApplySettings(form);
            }

            return Engine.GetString("SpamTag") != tag || Engine.GetString("QuarantineFolder") != folder;
        }

        static void NextFiltered(IntPtr buf, int size, IntPtr reason, int reasonSize)
        {
            string id, why;
            Engine.NextFiltered(out id, out why);
            Write(id, buf, size);
            Write(why, reason, reasonSize);
        }

        static void RaiseRestart()
        {
            Action restart = Restart;
            if (restart != null)
                restart();
        }

        /// <summary>
        /// Writes value into a caller's UTF-16 buffer of size characters, truncated to leave room
        /// for the terminating zero, and answers the number of characters written.
        /// </summary>
        static int Write(string value, IntPtr buf, int size)
        {
            if (buf == IntPtr.Zero || size <= 0)
                return 0;

            char[] chars = ((value ?? "") + "\0").ToCharArray();
            int n = Math.Min(chars.Length, size);
            chars[n - 1] = '\0';
            Marshal.Copy(chars, 0, buf, n);
            return n - 1;
        }

        // An exception must not unwind into the native caller: it is traced and the call answers
        // the default.
        static void Guard(Action call)
        {
            try { call(); }
            catch (Exception e) { Trace.WriteLine("WLMailToolbar stand-in: " + e); }
        }

        static T Guard<T>(Func<T> call)
        {
            try { return call(); }
            catch (Exception e) { Trace.WriteLine("WLMailToolbar stand-in: " + e); return default(T); }
        }
    }
}
