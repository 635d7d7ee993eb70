// An example add-in for the mail client, built on ObroVik. A toolbar button prints the selected
// mail, a menu item the current folder, a message-window toolbar button the window's item and a
// message-window menu item its HTML body; an events component prints what the client reports, the
// item of a message window on Send among it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObroVik.OE;

namespace SampleAddin
{
    [Guid("D6F908F0-A4FC-4551-B6AA-9229D0848DCA")]
    public partial class AddinModule : ADXOEAddinModule
    {
        private readonly Container components = new Container();

        public AddinModule()
        {
            // The button's picture: a plain square.
            Images = new ImageList();
            Images.Images.Add(new Bitmap(16, 16));
            var toolbar = new ADXOEExplorerToolbar(components) { ToolbarName = "Sample" };
            toolbar.Controls.Add(new ADXOEToolbarButton { Caption = "Mail info", Image = 0 }).Click += (s, e) => PrintSelection();

            var messageToolbar = new ADXOEInspectorToolbar(components) { ToolbarName = "Sample message" };
            messageToolbar.Controls.Add(new ADXOEToolbarButton { Caption = "Item info" }).Click +=
                (s, e) => PrintItem("item", ((ADXOEInspector)((ADXOECustomControl)s).ParentOEWindow).CurrentItem);

            // A top-level item stands for the client's menu at its position: File is the first.
            var menu = new ADXOEExplorerMenubar(components);
            ADXOEMenuItem file = menu.Controls.Add(new ADXOEMenuItem { Caption = "File" });
            file.Controls.Add(new ADXOEMenuItem { Caption = "Current folder" }).Click +=
                (s, e) => Console.WriteLine("folder: " + Application.ActiveExplorer.CurrentFolder?.FolderPath);

            // The same in the message windows' menu bar.
            var messageMenu = new ADXOEInspectorMenubar(components);
            ADXOEMenuItem messageFile = messageMenu.Controls.Add(new ADXOEMenuItem { Caption = "File" });
            messageFile.Controls.Add(new ADXOEMenuItem { Caption = "Print HTML" }).Click +=
                (s, e) => Console.WriteLine("html: " + ((ADXOEInspector)((ADXOECustomControl)s).ParentOEWindow).CurrentItem.HTMLBody);

            var events = new ADXOEEvents(components);
            events.FolderSwitch += sender => Console.WriteLine("switched to " + ((ADXOEExplorer)sender).CurrentFolder?.Name);
            events.NewInspector += (sender, inspector) => Console.WriteLine("new inspector: " + inspector.Type);
            events.InspectorSend += (sender, e) => PrintItem("send", ((ADXOEInspector)sender).CurrentItem);
            events.NewMail += item => Console.WriteLine("new mail: " + item.Subject);

            AddinInitialize += (s, e) => Console.WriteLine("initialized");
            AddinStartupComplete += (s, e) => Console.WriteLine("started");
            AddinBeginShutdown += (s, e) => Console.WriteLine("shutting down");
            AddinFinalize += (s, e) => Console.WriteLine("finalized");
            OnError += e =>
            {
                Console.WriteLine("error: " + e.OBDELIXError);
                e.Handled = true;
            };
            AddRegion();
        }

        partial void AddRegion();

        private void PrintSelection()
        {
            ADXOEFolder folder = Application.ActiveExplorer.CurrentFolder;
            if (folder == null)
                return;
            foreach (ADXOEMailItem item in folder.Items)
            {
                if (Application.ActiveExplorer.Selection.Contains(item))
                {
                    Console.WriteLine("selected: \"" + item.Subject + "\" from " + item.From + " to " + item.To + " cc " + item.CC);
                    Console.WriteLine("  attachments: " + string.Join(", ", item.Attachments.Cast<ADXOEAttachment>().Select(a => a.FileName)));
                }
            }
        }

        private static void PrintItem(string what, ADXOEItem item)
        {
            Console.WriteLine(what + ": to " + item.To + " cc " + item.CC + " \"" + item.Subject + "\" " + item.Body);
        }
    }
}
