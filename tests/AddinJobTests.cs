using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using ObroVik.Extensions;
using ObroVik.OE;
using SampleAddin;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each job of 001's library, run through the example add-in as the stand-in mail client loads
    /// it, on mail made here.
    /// </summary>
    public class AddinJobTests
    {
        private const string Alternative = "--b\nContent-Type: text/plain\n\nplain text\n--b\nContent-Type: text/html\n\n<p>html text</p>\n--b--\n";

        internal static Running Start()
        {
            return new Running(addin: Running.AddinPath);
        }

        internal static ADXOEApplication App(Running run)
        {
            return ((AddinModule)run.Plugin).Application;
        }

        /// <summary>The example's component of that type: the first one (a forms manager adds an ADXOEEvents of its own).</summary>
        internal static T Component<T>(Running run)
        {
            return ((AddinModule)run.Plugin).GetContainer().Components.OfType<T>().First();
        }

        private static ADXOEFolder Folder(Running run, string name)
        {
            return App(run).Folders.IndexOf(run.Host.Store.FindFolder(name));
        }

        /// <summary>Delivers a message made of headers (lines split by \n) and a body; answers its id.</summary>
        private static int Deliver(Running run, string headers, string body = "hello\n", string folder = "Inbox")
        {
            string file = Path.Combine(run.Root, Guid.NewGuid().ToString("N") + ".eml");
            File.WriteAllText(file, (headers + "\n\n" + body).Replace("\n", "\r\n"));
            return int.Parse(Regex.Match(run.Do("deliver " + file + " \"" + folder + "\""), @"\d+").Value);
        }

        private static string Stored(Running run, string folder, int id)
        {
            return File.ReadAllText(run.Host.Store.MessageFile(run.Host.Store.FindFolder(folder), id));
        }

        /// <summary>A toolbar button or menu item with this text on a window, at any depth.</summary>
        private static ToolStripItem Shown(Control window, string text)
        {
            IEnumerable<ToolStripItem> items = All(window).OfType<ToolStrip>().SelectMany(s => Items(s.Items));
            return items.First(i => i.Text == text);
        }

        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
                foreach (ToolStripItem i in new[] { item }.Concat(item is ToolStripMenuItem ? Items(((ToolStripMenuItem)item).DropDownItems) : new ToolStripItem[0]))
                    yield return i;
        }

        internal static IEnumerable<Control> All(Control c)
        {
            foreach (Control child in c.Controls)
                foreach (Control d in new[] { child }.Concat(All(child)))
                    yield return d;
        }

        [Fact]
        public void RegistrationWritesAndRemovesTheAddinsKey()
        {
            using (var run = Start())
            {
                string addin = @"Software\ObroVik\OE\Addins\SampleAddin.AddinModule";
                RegistryKey key = Registry.CurrentUser.OpenSubKey(addin);
                Assert.Equal("{" + typeof(AddinModule).GUID.ToString().ToUpperInvariant() + "}", key.GetValue("CLSID"));
                Assert.Equal(3, key.GetValue("LoadBehavior"));

                MailHost.Program.Register(Running.AddinPath, false);
                Assert.Null(Registry.CurrentUser.OpenSubKey(addin));
            }
        }

        [Fact]
        public void StartAndStopRaiseTheFourModuleEventsAndBuildAndRemoveTheBars()
        {
            using (var run = Start())
            {
                Assert.NotNull(App(run));
                Assert.True(Shown(run.Host, "Mail info").Available);
                Assert.NotNull(Shown(run.Host, "Current folder"));
                TextWriter console = Console.Out;
                var output = new StringWriter();
                Console.SetOut(output);
                IntPtr receiver = Component<ADXOEFormsManager>(run).ReceiverWindowHandle;
                try
                {
                    run.Stop();
                    Assert.False(WindowsAPI.IsWindow(receiver));
                    run.Start();
                }
                finally
                {
                    Console.SetOut(console);
                }
                Assert.Equal(new[] { "shutting down", "finalized", "initialized", "started", @"region shown for \\Storage Folders\Inbox" }, output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));

                var module = (AddinModule)run.Plugin;
                bool barsLeft = true;
                run.Host.FormClosed += (sender, e) => barsLeft = All(run.Host).OfType<ToolStrip>().SelectMany(s => Items(s.Items)).Any(i => i.Text == "Mail info" || i.Text == "Current folder");
                run.Host.Close();
                Assert.Null(module.Application);
                Assert.False(barsLeft);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void ExplorerGivesTheCurrentFolderAndTheSelection()
        {
            using (var run = Start())
            {
                int a = Deliver(run, "From: a@example.com\nSubject: One");
                int b = Deliver(run, "From: b@example.com\nSubject: Two");
                ADXOEExplorer explorer = App(run).ActiveExplorer;
                int changes = 0;
                explorer.SelectionChange += sender => changes++;

                run.Do("select Inbox " + a);
                ADXOEFolder inbox = explorer.CurrentFolder;
                Assert.Equal(@"\\Storage Folders\Inbox", inbox.FolderPath);
                Assert.Equal(DefaultFolders.FolderInbox, inbox.Type);
                Assert.True(explorer.Selection.Contains(inbox.Items.IndexOf(a)));
                Assert.False(explorer.Selection.Contains(inbox.Items.IndexOf(b)));

                run.Do("select Inbox " + a + " " + b);
                Assert.True(explorer.Selection.Contains(inbox.Items.IndexOf(b)));
                Assert.Equal(2, changes);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void FolderSwitchFollowsTheClientAndTheAddin()
        {
            using (var run = Start())
            {
                ADXOEExplorer explorer = App(run).ActiveExplorer;
                var switched = new List<string>();
                explorer.FolderSwitch += sender => switched.Add(((ADXOEExplorer)sender).CurrentFolder.Name);

                run.Do("select \"Sent Items\"");
                explorer.CurrentFolder = Folder(run, "Drafts");
                Assert.Equal(new[] { "Sent Items", "Drafts" }, switched);
                Assert.Equal("Drafts: empty", run.Do("list"));
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void InspectorsComposeSendAndCloseAndShowStoredMail()
        {
            using (var run = Start())
            {
                ADXOEInspectors inspectors = App(run).Inspectors;
                var seen = new List<string>();
                ADXOEInspector inspector = null;
                inspectors.NewInspector += (sender, i) => { inspector = i; seen.Add("new " + i.Type); };

                run.Do("compose");
                ADXOEItem item = inspector.CurrentItem;
                item.To = "Bob <bob@example.com>";
                item.CC = "carol@example.com";
                item.Subject = "Plans";
                item.Body = "see you at noon";
                bool cancel = true;
                inspector.InspectorSend += (sender, e) => { seen.Add("send " + ((ADXOEInspector)sender).CurrentItem.Subject); e.Cancel = cancel; };
                inspector.InspectorClose += sender => seen.Add("close");
                item.Send();
                run.Pump();
                Assert.Equal("Outbox: empty", run.List("Outbox"));
                cancel = false;
                item.Send();
                run.Pump();
                int sent = int.Parse(Regex.Match(run.List("Outbox"), @"(\d+) ""Plans"" from me@example.org").Groups[1].Value);
                string stored = Stored(run, "Outbox", sent);
                Assert.Contains("To: Bob <bob@example.com>", stored);
                Assert.Contains("Cc: carol@example.com", stored);
                Assert.Contains("see you at noon", stored);
                Assert.Empty(inspectors);

                int id = Deliver(run, "From: ann@example.com\nSubject: Stored");
                run.Do("select Inbox");
                Folder(run, "Inbox").Items.IndexOf(id).Display();
                Assert.Equal("Stored", inspector.CurrentItem.Subject);
                run.Do("close");
                Assert.Equal(new[] { "new MailCompose", "send Plans", "send Plans", "close", "new MailRead" }, seen);
                Assert.Empty(inspectors);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void StoredMailItemReadsAndWritesItsMessage()
        {
            using (var run = Start())
            {
                int id = Deliver(run, "From: \"Ann Lee\" <ann@example.com>\nTo: Me <me@example.org>, Bob <bob@example.com>\nCc: carol@example.com\nSubject: Props\nDate: Tue, 3 Mar 2009 10:00:00 +0000\nX-Priority: 1\nMIME-Version: 1.0\nContent-Type: multipart/alternative; boundary=\"b\"", Alternative);
                ADXOEMailItem item = Folder(run, "Inbox").Items.IndexOf(id);
                Assert.Equal("Props", item.Subject);
                Assert.Equal("Ann Lee <ann@example.com>;", item.From);
                Assert.Equal("Me <me@example.org>;Bob <bob@example.com>;", item.To);
                Assert.Equal("carol@example.com <carol@example.com>;", item.CC);
                Assert.Equal("plain text", item.Body.Trim());
                Assert.Equal("<p>html text</p>", item.HTMLBody.Trim());
                Assert.Equal(BodyFormats.FormatMixed, item.BodyFormat);
                Assert.Equal(MailPriorities.PriorityHigh, item.Priority);
                Assert.Equal(new DateTimeOffset(2009, 3, 3, 10, 0, 0, TimeSpan.Zero).LocalDateTime, item.CreationTime);
                Assert.Equal(item.CreationTime, item.SentOn);
                Assert.InRange(item.ReceivedTime, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5));
                Assert.Contains("X-Priority: 1", item.InternetHeaders);
                Assert.Equal(Stored(run, "Inbox", id).Length, item.Size);
                Assert.True(item.Sent);
                Assert.True(item.Unread);
                item.Unread = false;
                Assert.Contains("Status: RO", Stored(run, "Inbox", id));

                item.Subject = "Renamed";
                item.Body = "changed text";
                item.Save();
                run.Pump();
                Assert.NotEqual(id, item.EntryID);
                Assert.DoesNotContain("Props", run.List("Inbox"));
                Assert.Contains("Subject: Renamed", Stored(run, "Inbox", item.EntryID));
                Assert.Contains("changed text", Stored(run, "Inbox", item.EntryID));
                string file = Path.Combine(run.Root, "saved.eml");
                item.SaveAs(file);
                Assert.Contains("Subject: Renamed", File.ReadAllText(file));

                item.CopyTo(Folder(run, "Drafts"));
                item.MoveTo(Folder(run, "Sent Items"));
                Assert.DoesNotContain("Renamed", run.List("Inbox"));
                Assert.Contains("\"Renamed\"", run.List("Sent Items"));
                ADXOEMailItem copy = Folder(run, "Drafts").Items[1];
                Assert.Equal("Renamed", copy.Subject);
                copy.Delete(true);
                Assert.Equal("Drafts: empty", run.List("Drafts"));
                Folder(run, "Deleted Items").Items[1].Delete(false);
                Assert.Equal("Deleted Items: empty", run.List("Deleted Items"));
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void RecipientsAddedChangedAndRemovedRewriteTheHeaders()
        {
            using (var run = Start())
            {
                int id = Deliver(run, "From: Ann <ann@example.com>\nTo: Me <me@example.org>, Bob <bob@example.com>\nSubject: R");
                ADXOEMailItem item = Folder(run, "Inbox").Items.IndexOf(id);
                ADXOERecipients recipients = item.Recipients;
                Assert.Equal("Ann:rtFrom Me:rtTo Bob:rtTo", string.Join(" ", recipients.Cast<ADXOERecipient>().Select(r => r.Name + ":" + r.Type)));

                recipients.Add("Dan", "dan@example.com", RecipientTypes.rtCC);
                item.Save();
                Assert.Contains("Cc: Dan <dan@example.com>", Stored(run, "Inbox", id));

                recipients.Remove(recipients[3]);
                recipients.Remove(recipients[3]);
                item.Save();
                string stored = Stored(run, "Inbox", id);
                Assert.Matches(@"To: Me <me@example\.org>\r?\n", stored);
                Assert.DoesNotContain("Cc:", stored);
                Assert.Equal(2, recipients.Count);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void AttachmentsAddedSavedAndDeleted()
        {
            using (var run = Start())
            {
                int id = Deliver(run, "From: ann@example.com\nSubject: Files\nMIME-Version: 1.0\nContent-Type: multipart/mixed; boundary=\"m\"",
                    "--m\nContent-Type: text/plain\n\nsee attached\n--m\nContent-Type: text/plain; name=\"notes.txt\"\nContent-Disposition: attachment; filename=\"notes.txt\"\n\nfirst notes\n--m--\n");
                ADXOEMailItem item = Folder(run, "Inbox").Items.IndexOf(id);
                ADXOEAttachments attachments = item.Attachments;
                Assert.Equal("notes.txt", attachments[1].FileName);
                string saved = Path.Combine(run.Root, "notes.txt");
                attachments[1].SaveAsFile(saved);
                Assert.Equal("first notes", File.ReadAllText(saved).TrimEnd());

                string plan = Path.Combine(run.Root, "plan.txt");
                File.WriteAllText(plan, "the plan");
                attachments.Add(plan);
                item.Save();
                Assert.Contains("filename=plan.txt", Stored(run, "Inbox", id));
                attachments[2].SaveAsFile(saved);
                Assert.Equal("the plan", File.ReadAllText(saved));

                attachments.Remove(attachments[1]);
                item.Save();
                run.Pump();
                Assert.NotEqual(id, item.EntryID);
                string stored = Stored(run, "Inbox", item.EntryID);
                Assert.DoesNotContain("notes.txt", stored);
                Assert.Contains("see attached", stored);
                Assert.Equal("plan.txt", Assert.Single(attachments.Cast<ADXOEAttachment>()).FileName);
                Assert.False(run.Host.Store.MessageExists(run.Host.Store.FindFolder("Inbox"), id));
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void FolderAndItemEventsAndNewMailFollowTheStore()
        {
            using (var run = Start())
            {
                var seen = new List<string>();
                ADXOEFolders top = App(run).Folders[1].Folders;
                top.FolderAdd += (sender, f) => seen.Add("folder add " + f.FolderPath);
                top.FolderChange += (sender, f) => seen.Add("folder change " + f.Name);
                top.FolderRemove += (sender, f) => seen.Add("folder remove " + f.Name);
                IOEFolderManager manager = App(run).oeFolderManager;
                int folder = manager.CreateFolder(App(run).Folders[1].EntryID, "Projects");
                run.Pump();
                manager.RenameFolder(folder, "Work");
                run.Pump();
                manager.DeleteFolder(folder);
                run.Pump();

                ADXOEFolder inbox = Folder(run, "Inbox");
                inbox.ItemAdd += (sender, i) => seen.Add("item add " + i.Subject);
                inbox.ItemChange += (sender, i) => seen.Add("item change unread " + i.Unread);
                inbox.ItemRemove += (sender, i) => seen.Add("item remove " + i.Subject);
                Component<ADXOEEvents>(run).NewMail += i => seen.Add("new mail " + i.Subject + " in " + i.Parent.Name);
                int id = Deliver(run, "From: ann@example.com\nSubject: Arrived");
                ADXOEMailItem item = inbox.Items.IndexOf(id);
                item.Unread = false;
                run.Pump();
                item.Delete(false);
                run.Pump();

                Assert.Equal(new[]
                {
                    @"folder add \\Storage Folders\Projects", "folder change Work", "folder remove Work",
                    "item add Arrived", "new mail Arrived in Inbox", "item change unread False", "item remove Arrived",
                }, seen);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void ToolbarButtonAndMenuItemClickAndKeepTheirState()
        {
            using (var run = Start())
            {
                ADXOEToolbarButton button = Component<ADXOEExplorerToolbar>(run).Controls[0];
                ADXOEMenuItem item = Component<ADXOEExplorerMenubar>(run).Controls[0].Controls[0];
                var clicked = new List<object>();
                button.Click += (sender, e) => clicked.Add(sender);
                item.Click += (sender, e) => clicked.Add(sender);
                Assert.Equal("clicked Mail info", run.Do("click \"Mail info\""));
                Assert.Equal("clicked Current folder", run.Do("menu \"Current folder\""));
                Assert.Equal(new object[] { button, item }, clicked);
                Assert.Same(App(run).ActiveExplorer, button.ParentOEWindow);
                Assert.Same(App(run).ActiveExplorer, item.ParentOEWindow);

                button.Enabled = false;
                item.Enabled = false;
                Assert.Equal("disabled Mail info", run.Do("click \"Mail info\""));
                Assert.Equal("disabled Current folder", run.Do("menu \"Current folder\""));
                button.Visible = false;
                item.Visible = false;
                Assert.False(Shown(run.Host, "Mail info").Available);
                Assert.False(Shown(run.Host, "Current folder").Available);
                button.Checked = true;
                item.Checked = true;
                Assert.True(((ToolStripButton)Shown(run.Host, "Mail info")).Checked);
                ((ToolStripMenuItem)Shown(run.Host, "Current folder")).Checked = false;
                Assert.False(item.Checked);

                run.Do("compose");
                ADXOEInspector inspector = App(run).ActiveInspector;
                ADXOEToolbarButton copy = inspector.Toolbars["Sample message"].Controls[0];
                copy.Click += (sender, e) => clicked.Add(((ADXOECustomControl)sender).ParentOEWindow);
                Form window = Application.OpenForms.Cast<Form>().Single(f => f.Text == "New Message");
                Shown(window, "Item info").PerformClick();
                Assert.Same(inspector, clicked.Last());
                copy.Enabled = false;
                Assert.False(Shown(window, "Item info").Enabled);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void InspectorMenuItemShowsInEachMessageWindowAndItsClickReachesThatInspector()
        {
            using (var run = Start())
            {
                var clicked = new List<object>();
                int id = Deliver(run, "From: ann@example.com\nSubject: Read me");
                run.Do("select Inbox " + id);
                foreach (string open in new[] { "open", "compose" })
                {
                    run.Do(open);
                    ADXOEInspector inspector = App(run).ActiveInspector;
                    inspector.Menubar.Controls[0].Controls[0].Click += (sender, e) => clicked.Add(((ADXOECustomControl)sender).ParentOEWindow);
                    Form window = Application.OpenForms.Cast<Form>().Last();
                    Assert.Equal("&File", Shown(window, "Print HTML").OwnerItem.Text);
                    Assert.Equal("clicked Print HTML", run.Do("menu \"Print HTML\""));
                    Assert.Same(inspector, clicked.Last());
                }
                Assert.Equal(2, clicked.Count);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void HtmlBodyReadsTheMessageWindowsDocumentAndSetsTheComposedBody()
        {
            using (var run = Start())
            {
                int html = Deliver(run, "From: ann@example.com\nSubject: Html\nContent-Type: text/html", "<html><body bgcolor=white><p>Hi <b>there</b></p></body></html>");
                int plain = Deliver(run, "From: ann@example.com\nSubject: Plain", "a < b");
                run.Do("select Inbox");
                ADXOEInspector inspector = null;
                App(run).Inspectors.NewInspector += (sender, i) => inspector = i;
                Folder(run, "Inbox").Items.IndexOf(html).Display();
                Assert.Equal("<body><p>Hi <b>there</b></p></body>", inspector.CurrentItem.HTMLBody);
                Folder(run, "Inbox").Items.IndexOf(plain).Display();
                Assert.Matches(@"^<body>a &lt; b\s*</body>$", inspector.CurrentItem.HTMLBody);

                run.Do("compose");
                ADXOEItem item = inspector.CurrentItem;
                item.Subject = "Styled";
                item.HTMLBody = "<p>See <i>this</i></p>";
                Assert.Equal("<body><p>See <i>this</i></p></body>", item.HTMLBody);
                run.Do("send");
                string stored = Stored(run, "Outbox", int.Parse(Regex.Match(run.List("Outbox"), @"(\d+) ""Styled""").Groups[1].Value));
                Assert.Contains("Content-Type: text/html", stored);
                Assert.Contains("<p>See <i>this</i></p>", stored);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void EventsComponentHearsTheExplorerTheInspectorsAndNewMail()
        {
            using (var run = Start())
            {
                int id = Deliver(run, "From: ann@example.com\nSubject: Hi");
                run.Do("select Drafts");
                ADXOEEvents events = Component<ADXOEEvents>(run);
                var seen = new List<string>();
                events.ExplorerActivate += (sender, e) => seen.Add("ExplorerActivate");
                events.ExplorerDeactivate += (sender, e) => seen.Add("ExplorerDeactivate");
                events.FolderSwitch += sender => seen.Add("FolderSwitch");
                events.SelectionChange += sender => seen.Add("SelectionChange");
                events.NewInspector += (sender, inspector) => seen.Add("NewInspector");
                events.InspectorActivate += (sender, e) => seen.Add("InspectorActivate");
                events.InspectorDeactivate += (sender, e) => seen.Add("InspectorDeactivate");
                events.InspectorSend += (sender, e) => seen.Add("InspectorSend");
                events.InspectorClose += sender => seen.Add("InspectorClose");
                events.NewMail += item => seen.Add("NewMail");

                run.Do("select Inbox " + id);
                run.Do("compose");
                run.Do("send");
                Deliver(run, "From: bob@example.com\nSubject: Again");
                Assert.Equal(new[]
                {
                    "FolderSwitch", "SelectionChange", "ExplorerDeactivate", "NewInspector", "InspectorActivate",
                    "InspectorSend", "InspectorDeactivate", "InspectorClose", "ExplorerActivate", "NewMail",
                }, seen);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void LogKeepsIndentedMessagesAndExceptionsAndShowsThemInItsViewer()
        {
            Log.ClearMessages();
            using (new LogEvent("Send"))
                Log.AddMessage("inside");
            Log.AddException("boom", "at Here");
            Log.AddSystemInfo("Host: stand-in");
            string messages = Log.GetMessages();
            Assert.Matches(@"\t--inside\r?\n[^\n]*\t\{\+Event Send", messages);
            Assert.Contains("boom" + Environment.NewLine + "Exception time: ", messages);
            Assert.Contains(" | boom", messages);
            Assert.Contains("Host: stand-in", messages.Substring(0, messages.IndexOf("Exceptions:")));

            string file = Path.Combine(Path.GetTempPath(), "obrovik-" + Guid.NewGuid().ToString("N"), "log.txt");
            Log.Save(file);
            Assert.Equal(messages, File.ReadAllText(file).TrimEnd('\r', '\n'));
            Directory.Delete(Path.GetDirectoryName(file), true);

            string shown = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form viewer = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Log viewer");
                if (viewer == null)
                    return;
                timer.Stop();
                shown = viewer.Controls.OfType<TextBox>().Single().Text;
                viewer.Close();
            };
            timer.Start();
            Log.ShowMessages("Log viewer");
            timer.Dispose();
            Assert.Equal(messages, shown);
        }
    }
}
