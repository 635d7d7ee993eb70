using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MailHost;
using ObroVik.Extensions;
using ObroVik.OE;
using SampleAddin;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 001's jobs on the client's windows, through the Win32 stand-in, with the example add-in as the
    /// stand-in mail client loads it.
    /// </summary>
    public class AddinWindowTests
    {
        internal static Form LastWindow()
        {
            return Application.OpenForms.OfType<MsgWindow>().Last();
        }

        [Fact]
        public void ExplorerAndInspectorMoveResizeAndActivateTheirWindows()
        {
            using (var run = AddinJobTests.Start())
            {
                ADXOEExplorer explorer = AddinJobTests.App(run).ActiveExplorer;
                explorer.Left = 30;
                explorer.Top = 40;
                explorer.Width = 700;
                explorer.Height = 500;
                Assert.Equal(new Rectangle(30, 40, 700, 500), run.Host.Bounds);
                Assert.Equal(new[] { 30, 40, 700, 500 }, new[] { explorer.Left, explorer.Top, explorer.Width, explorer.Height });

                run.Do("compose");
                ADXOEInspector inspector = AddinJobTests.App(run).ActiveInspector;
                Form window = LastWindow();
                inspector.Top = 60;
                inspector.Height = 300;
                Assert.Equal(new[] { window.Left, 60, window.Width, 300 }, new[] { inspector.Left, inspector.Top, inspector.Width, inspector.Height });

                var seen = new List<string>();
                window.Activated += (sender, e) => seen.Add("window activated");
                window.Deactivate += (sender, e) => seen.Add("window deactivated");
                run.Host.Activated += (sender, e) => seen.Add("explorer activated");
                explorer.Activate();
                inspector.Activate();
                Assert.Equal(new[] { "window deactivated", "explorer activated", "window activated" }, seen);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void InspectorCloseClosesItsWindowAndRaisesTheCloseEvents()
        {
            using (var run = AddinJobTests.Start())
            {
                var seen = new List<string>();
                AddinJobTests.Component<ADXOEEvents>(run).InspectorClose += sender => seen.Add("closed");
                run.Do("compose");
                Form window = LastWindow();
                ADXOEInspector inspector = AddinJobTests.App(run).ActiveInspector;
                Assert.Equal(window.Handle, inspector.Handle);
                inspector.Close();
                run.Pump();
                Assert.True(window.IsDisposed);
                Assert.Equal(new[] { "closed" }, seen);
                Assert.Empty(AddinJobTests.App(run).Inspectors);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void ToolbarButtonImageReachesTheClientAsABitmapPicture()
        {
            using (var run = AddinJobTests.Start())
            {
                var buttons = (IEnumerable<UiState>)typeof(HostForm).GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(run.Host);
                UiState button = buttons.Single(b => b.Item.Text == "Mail info");
                Assert.Equal(1, button.Picture.Type);
                Assert.NotEqual(0, button.Picture.Handle);
                Assert.Equal(button.Picture.Handle, button.PictureMouseOver.Handle);
                Assert.Empty(run.Errors);
            }
        }

        [Fact]
        public void RegisteredMessagesKeepOneNumberPerName()
        {
            using (var run = AddinJobTests.Start())
            {
                int command = (int)SubclassMessages.msgObdelixCommand;
                Assert.InRange(command, 0xC000, 0xFFFF);
                Assert.Equal(command, (int)new WinAPIMessage("wm_adxcommand"));
                Assert.NotEqual(command, (int)SubclassMessages.msgAddForm);
            }
        }

        [Fact]
        public void FolderTreeSelectionReadsAsTheCurrentFolderPath()
        {
            using (var run = AddinJobTests.Start())
            {
                var module = (AddinModule)run.Plugin;
                IntPtr tree = Utils.FindExactChildWindow(run.Host.Handle, "", "SysTreeView32", true);
                foreach (string folder in new[] { "Inbox", "Sent Items" })
                {
                    run.Do("select \"" + folder + "\"");
                    Assert.Equal(@"\\Storage Folders\" + folder, module.Application.ActiveExplorer.CurrentFolder.FolderPath);
                    Assert.Equal(module.Application.ActiveExplorer.CurrentFolder.FolderPath, SysTreeView32.GetPathOfSelectedItem(module.HostType, tree, false));
                }
            }
        }
    }
}
