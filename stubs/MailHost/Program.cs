// Stand-in for the mail client and its plug-in API: the program. It stands in for regasm
// (--register/--unregister), or opens the window on a store and reads typed commands on stdin.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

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
        /// Stands in for regasm /codebase, per user. For each class of the assembly that COM can
        /// create (public, not abstract, with a public parameterless constructor, visible to COM) it
        /// writes HKCU\Software\Classes\CLSID\{clsid}\InprocServer32 (Class, Assembly, CodeBase), then
        /// calls the [ComRegisterFunction] static method of the class or of its nearest base class
        /// that has one, with the class. Unregistering calls the [ComUnregisterFunction] method,
        /// then removes the CLSID key. A class without a [Guid] gets no key: Mono gives every such
        /// class the empty GUID.
        /// </summary>
        public static void Register(string assemblyPath, bool register)
        {
            string path = File.Exists(assemblyPath) ? assemblyPath : Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), assemblyPath);
            Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(path));
            Type attribute = register ? typeof(ComRegisterFunctionAttribute) : typeof(ComUnregisterFunctionAttribute);
            foreach (Type type in assembly.GetTypes().Where(Creatable))
            {
                Guid guid = Marshal.GenerateGuidForType(type);
                string clsid = @"Software\Classes\CLSID\{" + guid.ToString().ToUpperInvariant() + "}";
                if (register && guid != Guid.Empty)
                    using (RegistryKey server = Registry.CurrentUser.CreateSubKey(clsid + @"\InprocServer32"))
                    {
                        server.SetValue("Class", type.FullName);
                        server.SetValue("Assembly", assembly.FullName);
                        server.SetValue("CodeBase", assembly.CodeBase);
                    }
                MethodInfo hook = null;
                for (Type t = type; hook == null && t != null; t = t.BaseType)
                    hook = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.IsDefined(attribute, false));
                hook?.Invoke(null, new object[] { type });
                if (!register && guid != Guid.Empty)
                    Registry.CurrentUser.DeleteSubKeyTree(clsid, false);
            }
        }

        /// <summary>What regasm registers. Marshal.IsTypeVisibleFromCom is not there in Mono, so its rule is here.</summary>
        static bool Creatable(Type type)
        {
            ComVisibleAttribute visible = type.GetCustomAttribute<ComVisibleAttribute>(false) ?? type.Assembly.GetCustomAttribute<ComVisibleAttribute>();
            return type.IsClass && type.IsVisible && !type.IsAbstract && !type.IsGenericTypeDefinition && type.GetConstructor(Type.EmptyTypes) != null && (visible?.Value ?? true);
        }
    }
}
