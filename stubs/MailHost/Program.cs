// Stand-in for the mail client and its plug-in API: the program. It stands in for regasm
// (--register/--unregister), or opens the window on a store and reads typed commands on stdin.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace MailHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 2 && (args[0] == "--register" || args[0] == "--unregister"))
            {
                Register(args[1], args[0] == "--register");
                return 0;
            }

            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            string store = args.Length > 0 ? args[0] : Path.Combine(dir, "mail");
            string data = args.Length > 1 ? args[1] : Path.Combine(dir, "data");

            Application.EnableVisualStyles();
            using (var form = new HostForm(store, data))
            {
                form.Shown += (s, e) =>
                {
                    form.LoadPlugins();
                    new Thread(() => ReadCommands(form)) { IsBackground = true }.Start();
                };
                Application.Run(form);
            }
            return 0;
        }

        // One result line per command; the window stays open when the input ends.
        static void ReadCommands(HostForm form)
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                string result;
                try
                {
                    result = (string)form.Invoke(new Func<string>(() => form.Execute(line)));
                }
                catch (Exception e) when (e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                Console.Out.WriteLine(result);
                Console.Out.Flush();
            }
        }

        /// <summary>
        /// Stands in for regasm: calls the [ComRegisterFunction] (or [ComUnregisterFunction])
        /// static methods of the assembly's types, each with its type.
        /// </summary>
        public static void Register(string assemblyPath, bool register)
        {
            string path = File.Exists(assemblyPath) ? assemblyPath : Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), assemblyPath);
            Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(path));
            Type attribute = register ? typeof(ComRegisterFunctionAttribute) : typeof(ComUnregisterFunctionAttribute);
            foreach (Type type in assembly.GetTypes())
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
                    if (method.IsDefined(attribute, false))
                        method.Invoke(null, new object[] { type });
        }
    }
}
