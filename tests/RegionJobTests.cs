using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using ObroVik.Extensions;
using ObroVik.OE;
using SampleAddin;
using Stubs;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 001's regions: the example's forms manager, as the stand-in mail client starts the example
    /// add-in, shows FolderRegion (240x120) in the client's windows. Sizes are in the app window's
    /// parent; the splitter is 4 pixels.
    /// </summary>
    public class RegionJobTests
    {
        private const int Splitter = 4;

        private static ADXOEFormsManager Forms(Running run)
        {
            return AddinJobTests.Component<ADXOEFormsManager>(run);
        }

        /// <summary>The client's window of that class under root.</summary>
        private static Control Window(Control root, string className)
        {
            return AddinJobTests.All(root).First(c => (c as IHostWindow)?.ClassName == className);
        }

        /// <summary>The example's region, hidden, and an item of this layout for FolderRegion, applied to the explorer.</summary>
        private static ADXOEForm Show(Running run, ADXOEExplorerLayout layout)
        {
            Forms(run).Items[0].FormInstances(0).Hide();
            var item = new ADXOEFormsCollectionItem { ExplorerLayout = layout, ExplorerItemTypes = ADXOEExplorerItemTypes.Mail, FormClassName = typeof(FolderRegion).FullName };
            Forms(run).Items.Add(item);
            item.ApplyTo(AddinJobTests.App(run).ActiveExplorer);
            run.Pump();
            return item.FormInstances(0);
        }

        /// <summary>Clicks a window at a point of its own, with the pointer there, as the user does.</summary>
        private static void Click(Control window, Point point)
        {
            Cursor.Position = window.PointToScreen(point);
            User32.SendMessage(window.Handle, 0x201, (IntPtr)1, IntPtr.Zero);
            User32.SendMessage(window.Handle, 0x202, IntPtr.Zero, IntPtr.Zero);
        }

        [Fact]
        public void ExampleRegionTakesTheBottomOfTheMessageListWhenItShowsAndFollowsTheWindowsSize()
        {
            using (var run = AddinJobTests.Start())
            {
                Control list = Window(run.Host, "Outlook Express Message List"), view = list.Parent;
                int area = Window(view, "ME_DocHost").Top;
                ADXOEForm form = Forms(run).Items[0].FormInstances(0);
                Assert.True(form.Visible);
                Assert.Same(view, form.Parent);
                Assert.Equal(@"\\Storage Folders\Inbox", form.Controls[0].Text);
                Assert.Equal(new Rectangle(0, area - 120, view.Width, 120), form.Bounds);
                Assert.Equal(new Rectangle(0, 0, view.Width, area - 120 - Splitter), list.Bounds);

                run.Host.Width += 100;
                run.Pump();
                Assert.Equal(new Rectangle(0, area - 120, view.Width, 120), form.Bounds);
                Assert.Equal(view.Width, list.Width);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void SubpaneRegionsTakeTheSideTheirLayoutNames()
        {
            var sides = new Dictionary<ADXOEExplorerLayout, Func<Rectangle, Rectangle[]>>
            {
                // The area of the message list: the form's bounds, then the list's.
                { ADXOEExplorerLayout.TopSubpane, a => new[] { new Rectangle(0, 0, a.Width, 120), Rectangle.FromLTRB(0, 120 + Splitter, a.Width, a.Height) } },
                { ADXOEExplorerLayout.BottomSubpane, a => new[] { new Rectangle(0, a.Height - 120, a.Width, 120), new Rectangle(0, 0, a.Width, a.Height - 120 - Splitter) } },
                { ADXOEExplorerLayout.LeftSubpane, a => new[] { new Rectangle(0, 0, 240, a.Height), Rectangle.FromLTRB(240 + Splitter, 0, a.Width, a.Height) } },
                { ADXOEExplorerLayout.RightSubpane, a => new[] { new Rectangle(a.Width - 240, 0, 240, a.Height), new Rectangle(0, 0, a.Width - 240 - Splitter, a.Height) } },
            };
            foreach (KeyValuePair<ADXOEExplorerLayout, Func<Rectangle, Rectangle[]>> side in sides)
                using (var run = AddinJobTests.Start())
                {
                    Control list = Window(run.Host, "Outlook Express Message List");
                    Rectangle[] expected = side.Value(new Rectangle(0, 0, list.Parent.Width, Window(list.Parent, "ME_DocHost").Top));
                    ADXOEForm form = Show(run, side.Key);
                    Assert.Equal(expected, new[] { form.Bounds, list.Bounds });
                    Assert.Empty(run.Errors);
                }
        }

        [Fact]
        public void PreviewPaneRegionTakesTheRightOfThePreviewPane()
        {
            using (var run = AddinJobTests.Start())
            {
                Control preview = Window(run.Host, "ME_DocHost");
                Rectangle area = preview.Bounds;
                ADXOEForm form = Show(run, ADXOEExplorerLayout.RightPreviewPane);
                Assert.Same(preview.Parent, form.Parent);
                Assert.Equal(new Rectangle(area.Right - 240, area.Top, 240, area.Height), form.Bounds);
                Assert.Equal(new Rectangle(area.Left, area.Top, area.Width - 240 - Splitter, area.Height), preview.Bounds);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void FolderListRegionTakesTheBottomOfTheFolderTree()
        {
            using (var run = AddinJobTests.Start())
            {
                Control tree = Window(run.Host, "ThorTreeViewWndClass");
                Rectangle area = tree.Bounds;
                ADXOEForm form = Show(run, ADXOEExplorerLayout.BottomFolderList);
                Assert.Same(tree.Parent, form.Parent);
                Assert.Equal(new Rectangle(0, area.Bottom - 120, area.Width, 120), form.Bounds);
                Assert.Equal(new Rectangle(0, 0, area.Width, area.Height - 120 - Splitter), tree.Bounds);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void InspectorRegionComesWithAMessageWindowAndGoesWithIt()
        {
            using (var run = AddinJobTests.Start())
            {
                var item = new ADXOEFormsCollectionItem { InspectorLayout = ADXOEInspectorLayout.BottomSubpane, InspectorItemTypes = ADXOEInspectorItemTypes.Compose, FormClassName = typeof(FolderRegion).FullName };
                Forms(run).Items.Add(item);
                run.Do("compose");
                Control body = Window(AddinWindowTests.LastWindow(), "ME_DocHost");
                ADXOEForm form = item.FormInstances(0);
                Assert.True(form.Visible);
                Assert.Same(body.Parent, form.Parent);
                Assert.Equal(new Rectangle(0, body.Parent.Height - 120, body.Width, 120), form.Bounds);
                Assert.Equal(body.Parent.Height - 120 - Splitter, body.Height);

                run.Do("close");
                Assert.False(form.Visible);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void TwoFormsOnOneSideShareItUnderAHeaderWhoseCloseButtonHidesTheOneShown()
        {
            using (var run = AddinJobTests.Start())
            {
                ADXOEFormsCollectionItem first = Forms(run).Items[0];
                first.CloseButton = true;
                first.FormInstances(0).Hide();
                first.ApplyTo(AddinJobTests.App(run).ActiveExplorer);
                var second = new ADXOEFormsCollectionItem { ExplorerLayout = ADXOEExplorerLayout.BottomSubpane, ExplorerItemTypes = ADXOEExplorerItemTypes.Mail, FormClassName = typeof(FolderRegion).FullName, CloseButton = true };
                Forms(run).Items.Add(second);
                second.ApplyTo(AddinJobTests.App(run).ActiveExplorer);
                run.Pump();

                ADXOEForm owner = first.FormInstances(0), joined = second.FormInstances(0);
                var header = (ObdelixContainerPane)owner.ContainerForm.Pane;
                Assert.True(header.Visible);
                Assert.Equal(new[] { "Folder", "Folder" }, header.ListControl.MenuItems.Cast<MenuItem>().Select(i => i.Text));
                Assert.Equal(owner.Bounds, joined.Bounds);
                Assert.Equal(owner.Top, header.Bottom);

                var closed = new List<object>();
                joined.OBDELIXCloseButtonClick += (sender, e) => closed.Add(sender);
                header.ActiveIndex = 1;
                var button = (ObdelixTaskPaneButton)typeof(ObdelixTaskPane).GetField("fCloseButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(header);
                Rectangle r = button.BoundsRect;
                Click(header, new Point(r.Left + r.Width / 2, r.Top + r.Height / 2));
                run.Pump();
                Assert.Equal(new object[] { joined }, closed);
                Assert.False(joined.Visible);
                Assert.False(header.Visible);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void HiddenRegionGivesItsRoomBackAndShowsAgainAndTheItemsSettersMoveOrDropIt()
        {
            using (var run = AddinJobTests.Start())
            {
                ADXOEFormsCollectionItem item = Forms(run).Items[0];
                ADXOEForm form = item.FormInstances(0);
                Control list = Window(run.Host, "Outlook Express Message List");
                int area = Window(list.Parent, "ME_DocHost").Top;

                form.Hide();
                Assert.Equal(area, list.Height);
                form.Visible = true;
                Assert.Equal(new Rectangle(0, area - 120, list.Width, 120), form.Bounds);
                Assert.Equal(area - 120 - Splitter, list.Height);

                item.ExplorerLayout = ADXOEExplorerLayout.TopSubpane;
                run.Pump();
                Assert.Equal(new Rectangle(0, 0, list.Width, 120), form.Bounds);
                Assert.Equal(120 + Splitter, list.Top);

                form.Hide();
                item.ExplorerItemTypes = ADXOEExplorerItemTypes.Unknown;
                Assert.Equal(0, item.FormInstanceCount);
                item.FolderName = @"\\Storage Folders\Drafts";
                item.ApplyTo(AddinJobTests.App(run).ActiveExplorer);
                Assert.Equal(0, item.FormInstanceCount);
                Assert.Equal(area, list.Height);
                run.Do("select Drafts");
                item.ApplyTo(AddinJobTests.App(run).ActiveExplorer);
                form = item.FormInstances(0);
                Assert.True(form.Visible);
                item.Enabled = false;
                Assert.False(form.Visible);
                Assert.Equal(0, item.FormInstanceCount);
                Assert.Equal(area, list.Height);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void RegionsFollowTheFolderTheUserOpens()
        {
            using (var run = AddinJobTests.Start())
            {
                ADXOEFormsCollectionItem example = Forms(run).Items[0];
                var drafts = new ADXOEFormsCollectionItem { ExplorerLayout = ADXOEExplorerLayout.TopSubpane, FolderName = @"\\Storage Folders\Drafts", FormClassName = typeof(FolderRegion).FullName };
                Forms(run).Items.Add(drafts);
                ADXOEForm inbox = example.FormInstances(0);

                run.Do("select \"Sent Items\"");
                ADXOEForm sent = example.FormInstances(example.FormInstanceCount - 1);
                Assert.NotSame(inbox, sent);
                Assert.False(inbox.Visible);
                Assert.True(sent.Visible);
                Assert.Equal(@"\\Storage Folders\Sent Items", sent.Controls[0].Text);
                Assert.Equal(0, drafts.FormInstanceCount);

                run.Do("select Drafts");
                Assert.True(drafts.FormInstances(0).Visible);
                run.Do("select Inbox");
                Assert.False(drafts.FormInstances(0).Visible);
                Assert.True(inbox.Visible);
                Control list = Window(run.Host, "Outlook Express Message List");
                Assert.Equal(new Rectangle(0, 0, list.Parent.Width, inbox.Top - Splitter), list.Bounds);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void RegionSizeDraggedWithTheSplitterIsKeptAndUsedOnTheNextShow()
        {
            using (var run = AddinJobTests.Start())
            {
                ADXOEForm form = Forms(run).Items[0].FormInstances(0);
                Control splitter = form.Splitter;
                Cursor.Position = splitter.PointToScreen(new Point(10, 2));
                User32.SendMessage(splitter.Handle, 0x201, (IntPtr)1, IntPtr.Zero);
                Cursor.Position = splitter.PointToScreen(new Point(10, -28));
                User32.SendMessage(splitter.Handle, 0x202, IntPtr.Zero, IntPtr.Zero);
                Assert.Equal(150, form.Height);

                form.Hide();
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OBDELIXForm.RegionsRegistryKey + typeof(FolderRegion).FullName))
                    Assert.Equal(150, key.GetValue("OeMail_Bottom_Size"));
                run.Stop();
                run.Start();
                Assert.Equal(150, Forms(run).Items[0].FormInstances(0).Height);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void KeysTypedInARegionReachItAltGoesToTheClientAndFocusRaisesEnterAndLeave()
        {
            using (var run = AddinJobTests.Start())
            {
                ADXOEForm form = Forms(run).Items[0].FormInstances(0);
                var box = new TextBox { Dock = DockStyle.Top };
                form.Controls.Add(box);
                Control list = Window(run.Host, "Outlook Express Message List");
                var seen = new List<string>();
                form.OBDELIXEnter += (sender, e) => seen.Add("enter");
                form.OBDELIXLeave += (sender, e) => seen.Add("leave");
                run.Host.KeyDown += (sender, e) => seen.Add("client " + e.KeyCode);
                list.Focus();
                box.Focus();
                Assert.Equal(new[] { "enter" }, seen);

                foreach (int message in new[] { 0x100, 0x101 })
                    User32.PostMessage(box.Handle, message, (IntPtr)'A', (IntPtr)1);
                User32.PostMessage(box.Handle, 0x104, (IntPtr)Keys.Menu, (IntPtr)1);
                run.Pump();
                run.Pump();
                Assert.Equal("a", box.Text);

                list.Focus();
                Assert.Equal(new[] { "enter", "client Menu", "leave" }, seen);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void RegionShowsOnlyWhereTheFolderTreeShowsTheCurrentFolderAndTheItemsFolderAndPaneFit()
        {
            using (var run = AddinJobTests.Start())
            {
                ADXOEExplorer explorer = AddinJobTests.App(run).ActiveExplorer;
                var mail = new ADXOEFormsCollectionItem { ExplorerLayout = ADXOEExplorerLayout.BottomSubpane, ExplorerItemTypes = ADXOEExplorerItemTypes.Mail, FormClassName = "x" };
                var drafts = new ADXOEFormsCollectionItem { ExplorerLayout = ADXOEExplorerLayout.BottomSubpane, FolderName = @"\\Storage Folders\Drafts", FormClassName = "x" };
                var preview = new ADXOEFormsCollectionItem { ExplorerLayout = ADXOEExplorerLayout.BottomPreviewPane, ExplorerItemTypes = ADXOEExplorerItemTypes.Mail, FormClassName = "x" };
                Func<ObdelixItemType, string> fits = pane =>
                {
                    using (var context = new ADXXOeExplorerContext(Forms(run), explorer, pane, run.Host.Handle, IntPtr.Zero))
                        return string.Join(" ", new[] { mail, drafts, preview }.Select(i => i.CorrespondExplorerContext(context) ? 1 : 0));
                };

                Assert.Equal("1 0 0", fits(ObdelixItemType.OeMail));
                Assert.Equal("0 0 1", fits(ObdelixItemType.OePreviewPane));
                run.Do("select Drafts");
                Assert.Equal("1 1 0", fits(ObdelixItemType.OeMail));
                ((TreeView)Window(run.Host, "SysTreeView32")).SelectedNode = null;
                Assert.Equal("0 0 0", fits(ObdelixItemType.OeMail));
            }
        }
    }
}
