using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MailHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The plug-in (or, given its path, the example add-in) registered and started in the stand-in
    /// mail client, as the host starts it, over a fresh copy of the sample store.
    /// </summary>
    internal sealed class Running : IDisposable
    {
        internal static readonly string PluginPath = typeof(WLMailPlugin.Main).Assembly.Location;
        internal static readonly string QueueFile = Path.Combine(Path.GetTempPath(), "WLMailPlugin.bin");
        internal static readonly string FilterDir = Path.Combine(Path.GetTempPath(), "SMFilter", "Incoming");
        internal static readonly string AddinPath = typeof(SampleAddin.AddinModule).Assembly.Location;

        public readonly string Root = Path.Combine(Path.GetTempPath(), "wlm-" + Guid.NewGuid().ToString("N"));
        public HostForm Host;
        public object Plugin;
        /// <summary>The errors the add-in reported (its OnError).</summary>
        public readonly List<Exception> Errors = new List<Exception>();
        private readonly string registered;

        public Running(string queue = null, string addin = null)
        {
            Copy(Path.Combine(Path.GetDirectoryName(typeof(HostForm).Assembly.Location), "mail"), Path.Combine(Root, "mail"));
            File.Delete(QueueFile);
            if (queue != null)
                File.WriteAllText(QueueFile, queue);
            if (Directory.Exists(FilterDir))
                Directory.Delete(FilterDir, true);
            // The regions' sizes from earlier runs.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\ObroVik\Regions", false);
            registered = addin ?? PluginPath;
            Program.Register(registered, true);
            Start();
        }

        public void Start()
        {
            Host = new HostForm(Path.Combine(Root, "mail"), Path.Combine(Root, "data"));
            Host.Show();
            Host.LoadPlugins();
            Plugin = registered == PluginPath ? Host.Plugins.Single() : Host.Addins.Single();
            if (Plugin is ObroVik.OE.ADXOEAddinModule)
                ((ObroVik.OE.ADXOEAddinModule)Plugin).OnError += e => Errors.Add(e.OBDELIXError);
            Pump();
        }

        /// <summary>
        /// Lets the window deliver what it posted (the store's changes, a restart). The plug-in's
        /// timers are stopped, so that each test ticks them itself.
        /// </summary>
        public void Pump()
        {
            Application.DoEvents();
            if (Plugin is WLMailPlugin.Main)
                foreach (string timer in new[] { "timer", "timer2" })
                    Get<Timer>(timer)?.Stop();
        }

        public void Stop()
        {
            Host.Close();
            Host.Dispose();
        }

        public string Do(string command)
        {
            string result = Host.Execute(command);
            Pump();
            return result;
        }

        public object Call(string method, params object[] args)
        {
            object result = Plugin.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Plugin, args);
            Pump();
            return result;
        }

        public T Get<T>(string field)
        {
            return (T)Plugin.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Plugin);
        }

        /// <summary>The plug-in's two timers, each ticking once.</summary>
        public void Tick()
        {
            Call("onTimer", null, EventArgs.Empty);
            Call("onTimer2", null, EventArgs.Empty);
        }

        /// <summary>Delivers a message made from the arguments and answers its id.</summary>
        public int Deliver(string from, string subject, string body, string folder = "Inbox", string to = "me@example.org", string extraHeader = null)
        {
            string file = Path.Combine(Root, Guid.NewGuid().ToString("N") + ".eml");
            File.WriteAllText(file, "From: " + from + "\r\nTo: " + to + "\r\nSubject: " + subject + "\r\n" + (extraHeader != null ? extraHeader + "\r\n" : "")
                + "Content-Type: text/html; charset=utf-8\r\n\r\n<p>" + body + "</p>\r\n");
            string result = Do("deliver " + file + " \"" + folder + "\"");
            return int.Parse(Regex.Match(result, @"\d+").Value);
        }

        /// <summary>The ids and subjects the host lists for a folder.</summary>
        public string List(string folder)
        {
            return Do("list \"" + folder + "\"");
        }

        public void Dispose()
        {
            if (!Host.IsDisposed)
                Stop();
            Program.Register(registered, false);
            Directory.Delete(Root, true);
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from))
                Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }
    }
}
