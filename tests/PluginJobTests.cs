using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using WLMailPlugin;
using WLMailToolbarStub;
using Xunit;

namespace Tests
{
    /// <summary>Each job of the plug-in, run in the stand-in mail client on mail made here.</summary>
    public class PluginJobTests
    {
        private const string Spammer = "Spammer <spammer@example.net>";

        private static string Section(Running run, string name)
        {
            string[] lines = File.ReadAllLines(Path.Combine(run.Root, "data", "WLMailToolbar.ini"));
            return string.Join(";", lines.SkipWhile(l => l != "[" + name + "]").Skip(1).TakeWhile(l => !l.StartsWith("[")));
        }

        private static ToolStrip PluginToolbar(Running run)
        {
            return All(run.Host).OfType<ToolStrip>().Last(t => t.Items.Cast<ToolStripItem>().Any(i => i.Text == "Spam"));
        }

        private static IEnumerable<Control> All(Control c)
        {
            foreach (Control child in c.Controls)
                foreach (Control d in new[] { child }.Concat(All(child)))
                    yield return d;
        }

        private static int FolderId(Running run, string name)
        {
            WLMFolder top = null;
            run.Get<WLMFolder>("rootFolder").FindSubFolder("Storage Folders", ref top);
            return top.GetSubFolderID(name);
        }

        private static int IdOf(Running run, string folder, string subject)
        {
            return int.Parse(Regex.Match(run.List(folder), @"(\d+) """ + Regex.Escape(subject) + @"""").Groups[1].Value);
        }

        private static void WithForms(Func<Form, DialogResult> show, Action action)
        {
            Func<Form, DialogResult> before = Backend.ShowForm;
            Backend.ShowForm = show;
            try
            {
                action();
            }
            finally
            {
                Backend.ShowForm = before;
            }
        }

        [Fact]
        public void RegisterAndUnregisterWriteThePluginsKey()
        {
            using (new Running())
            {
                string path = Registry.CurrentUser.OpenSubKey("Software").GetSubKeyNames()
                    .Select(n => @"Software\" + n + @"\WLMailApi\Plugins").First(p => Registry.CurrentUser.OpenSubKey(p) != null);
                Assert.Equal("WLMailPlugin.Main", Registry.CurrentUser.OpenSubKey(path).GetValue("WLMailPlugin"));
                MailHost.Program.Register(Running.PluginPath, false);
                Assert.Null(Registry.CurrentUser.OpenSubKey(path).GetValue("WLMailPlugin"));
            }
        }

        [Fact]
        public void StartShowsToolbarAndMenuAndReloadsThePendingQueue()
        {
            using (var run = new Running("7,42;7,43"))
            {
                Assert.True(PluginToolbar(run).Visible);
                Assert.Equal("disabled Block sender", run.Do("click \"Block sender\""));
                Assert.Equal("disabled Spam", run.Do("menu Spam"));
                List<Element> queue = run.Get<List<Element>>("array");
                Assert.Equal(new[] { 42, 43 }, queue.Select(e => e.MsgID));
                Assert.All(queue, e => Assert.Equal(7, e.FolderID));
            }
        }

        [Fact]
        public void NewInboxMailGoesToTheFilterAndTaggedMailToTheQuarantine()
        {
            using (var run = new Running())
            {
                int id = run.Deliver("alice@example.com", "Hello", "see you");
                run.Call("onTimer", null, EventArgs.Empty);
                string clean = Directory.GetFiles(Running.FilterDir, "*.bak.clean").Single();
                string key = id + "-" + FolderId(run, "Inbox");
                Assert.Equal(key.Length + "\r\n" + key, File.ReadAllText(clean));
                Assert.True(File.Exists(clean.Substring(0, clean.Length - ".clean".Length)));

                run.Deliver("bob@example.com", "[SPAM] Pills", "cheap", extraHeader: "X-" + run.Get<string>("UniqueId") + ": 1");
                run.Call("onTimer", null, EventArgs.Empty);
                Assert.Contains("\"[SPAM] Pills\"", run.List("Quarantine"));
                Assert.DoesNotContain("Pills", run.List("Inbox"));
            }
        }

        [Theory]
        [InlineData(0, "Quarantine")]
        [InlineData(1, "Deleted Items")]
        [InlineData(2, "Inbox")]
        public void SpamVerdictMovesOrTagsTheMail(int moveSpam, string folder)
        {
            using (var run = new Running())
            {
                PCTWLTBWrap.WLMAddSendersToList(Spammer, true, false, false);
                PCTWLTBWrap.WLMSetNumOption("MoveSpam", moveSpam);
                run.Deliver(Spammer, "Cheap pills", "buy now");
                run.Tick();
                Assert.Contains("\"[SPAM] Cheap pills\"", run.List(folder));
                if (folder != "Inbox")
                    Assert.DoesNotContain("Cheap pills", run.List("Inbox"));
            }
        }

        [Fact]
        public void SentMailAllowsItsRecipientsAndTrainsClean()
        {
            using (var run = new Running())
            {
                run.Deliver("me@example.org", "Lunch", "noon at the usual place", "Sent Items", "Carol <carol@example.com>");
                run.Call("onTimer", null, EventArgs.Empty);
                Assert.Contains("carol@example.com", Section(run, "Allow"));
                Assert.Contains("CleanMessages=1", Section(run, "Training"));
            }
        }

        [Fact]
        public void BlockAndAllowSenderWorkOnAMultipleSelection()
        {
            using (var run = new Running())
            {
                int a = run.Deliver("Ann <ann@example.com>", "One", "first");
                int b = run.Deliver("bob@example.com", "Two", "second");
                run.Do("select Inbox " + a + " " + b);
                Assert.Equal("clicked Block sender", run.Do("click \"Block sender\""));
                Assert.Contains("ann@example.com", Section(run, "Block"));
                Assert.Contains("bob@example.com", Section(run, "Block"));

                run.Do("select Inbox " + a);
                Assert.Equal("clicked Allow sender", run.Do("click \"Allow sender\""));
                Assert.Contains("ann@example.com", Section(run, "Allow"));
                Assert.DoesNotContain("ann@example.com", Section(run, "Block"));
            }
        }

        [Fact]
        public void SpamAndNotSpamTrainMoveAndRestore()
        {
            using (var run = new Running())
            {
                int id = run.Deliver("Eve <eve@example.com>", "Offer", "win money");
                run.Do("select Inbox " + id);
                Assert.Equal("disabled Spam", run.Do("click Spam"));

                run.Call("spamBtn_OnClick");
                Assert.DoesNotContain("Offer", run.List("Inbox"));
                int quarantined = IdOf(run, "Quarantine", "[SPAM] Offer");
                Assert.Contains("eve@example.com", Section(run, "Block"));
                Assert.Contains("SpamMessages=1", Section(run, "Training"));

                run.Do("select Quarantine " + quarantined);
                run.Call("nonSpamBtn_OnClick");
                Assert.Equal("Quarantine: empty", run.List("Quarantine"));
                int restored = IdOf(run, "Inbox", "Offer");
                string file = Path.Combine(run.Root, "mail", "Storage Folders", "Inbox", restored + ".eml");
                Assert.Contains("X-" + run.Get<string>("UniqueId"), File.ReadAllText(file));
                Assert.Contains("eve@example.com", Section(run, "Allow"));
                Assert.DoesNotContain("eve@example.com", Section(run, "Block"));
            }
        }

        [Fact]
        public void ChangedSpamTagAndQuarantineFolderTakeEffect()
        {
            using (var run = new Running())
            {
                WithForms(f =>
                {
                    f.Controls.Find("SpamTag", true)[0].Text = "[JUNK]";
                    f.Controls.Find("QuarantineFolder", true)[0].Text = @"Storage Folders\Junk";
                    return DialogResult.OK;
                }, () => run.Do("menu Settings"));
                run.Pump();

                PCTWLTBWrap.WLMAddSendersToList(Spammer, true, false, false);
                run.Deliver(Spammer, "Cheap pills", "buy now");
                run.Tick();
                Assert.Contains("\"[JUNK] Cheap pills\"", run.List("Junk"));
            }
        }

        [Fact]
        public void HiddenToolbarStaysHiddenAcrossARestart()
        {
            using (var run = new Running())
            {
                run.Do("menu \"Hide toolbar\"");
                Assert.False(PluginToolbar(run).Visible);
                run.Stop();
                run.Start();
                Assert.False(PluginToolbar(run).Visible);
                Assert.True(run.Get<bool>("bHideToolbar"));
            }
        }

        [Fact]
        public void AboutShowsTheAboutBox()
        {
            using (var run = new Running())
            {
                Form shown = null;
                WithForms(f => { shown = f; return DialogResult.OK; }, () => run.Do("menu About"));
                Assert.NotNull(shown);
            }
        }

        [Fact]
        public void CommandsAreEnabledBySelection()
        {
            using (var run = new Running())
            {
                int id = run.Deliver("dan@example.com", "Hi", "hello");
                Assert.Equal("disabled Allow sender", run.Do("click \"Allow sender\""));
                run.Do("select Inbox " + id);
                Assert.Equal("clicked Allow sender", run.Do("click \"Allow sender\""));
                Assert.Equal("disabled Not spam", run.Do("menu \"Not spam\""));
                run.Do("select Inbox");
                Assert.Equal("disabled Allow sender", run.Do("menu \"Allow sender\""));
            }
        }

        [Fact]
        public void PurgeDeletesQuarantinedMailOlderThanThePeriod()
        {
            using (var run = new Running())
            {
                PCTWLTBWrap.WLMSetNumOption("PurgeEmails", 1);
                PCTWLTBWrap.WLMSetNumOption("PurgePeriod", 1);
                run.Call("onTimer", null, EventArgs.Empty);
                run.Deliver("x@example.com", "Recent", "one", "Quarantine");
                run.Call("onTimer", null, EventArgs.Empty);
                Assert.Contains("Recent", run.List("Quarantine"));

                PCTWLTBWrap.WLMSetNumOption("PurgePeriod", 0);
                run.Deliver("y@example.com", "Old", "two", "Quarantine");
                run.Call("onTimer", null, EventArgs.Empty);
                run.Call("onTimer", null, EventArgs.Empty);
                Assert.Equal("Quarantine: empty", run.List("Quarantine"));
            }
        }

        [Fact]
        public void FolderChangesRebuildTheTreeAndDropPendingMail()
        {
            using (var run = new Running())
            {
                var folders = new SelviTia.FolderManager();
                WLMFolder top = null;
                run.Get<WLMFolder>("rootFolder").FindSubFolder("Storage Folders", ref top);
                int created = folders.CreateFolder(top.FolderID, "Projects");
                run.Call("onTimer2", null, EventArgs.Empty);
                Assert.True(run.Get<WLMFolder>("rootFolder").FindFolder(created));

                int inbox = FolderId(run, "Inbox");
                run.Deliver("fay@example.com", "Pending", "later");
                Assert.Single(run.Get<List<Element>>("array"));
                folders.DeleteFolder(inbox);
                run.Pump();
                Assert.Empty(run.Get<List<Element>>("array"));
                System.Runtime.InteropServices.Marshal.ReleaseComObject(folders);
            }
        }

        [Fact]
        public void StopSavesThePendingQueueForTheNextStart()
        {
            using (var run = new Running())
            {
                int id = run.Deliver("gus@example.com", "Waiting", "queued");
                string element = FolderId(run, "Inbox") + "," + id;
                run.Stop();
                Assert.Equal(element, File.ReadAllText(Running.QueueFile));
                run.Start();
                Element q = run.Get<List<Element>>("array").Single();
                Assert.Equal(element, q.FolderID + "," + q.MsgID);
            }
        }
    }
}
