using System;
using System.Collections.Generic;
using System.ComponentModel;
using ObroVik.OE;
using Xunit;

namespace Tests
{
    /// <summary>001's application object model, without the mail client.</summary>
    public class AddinObjectModelTests
    {
        private sealed class Module : ADXOEAddinModule
        {
            internal readonly Container components = new Container();
        }

        [Fact]
        public void FolderLookupSearchesSubfoldersAndBuildsThePath()
        {
            var app = new ADXOEApplication(new Module());
            ADXOEFolder top = app.Folders.Add(new ADXOEFolder(app, app.Folders, 1, "Local Folders", DefaultFolders.FolderCustom));
            ADXOEFolder inbox = top.Folders.Add(new ADXOEFolder(app, top.Folders, 2, "Inbox", DefaultFolders.FolderInbox));
            ADXOEFolder work = inbox.Folders.Add(new ADXOEFolder(app, inbox.Folders, 3, "Work", DefaultFolders.FolderCustom));

            Assert.Same(work, app.Folders.IndexOf(3));
            Assert.Null(app.Folders.IndexOf(9));
            Assert.Same(inbox, work.Parent);
            Assert.Null(top.Parent);
            Assert.Equal(@"\\Local Folders\Inbox\Work", work.FolderPath);
        }

        [Fact]
        public void ExplorerEventsReachEveryEventsComponentEvenAfterAFailure()
        {
            var module = new Module();
            var first = new ADXOEEvents(module.components);
            var second = new ADXOEEvents(module.components);
            var seen = new List<string>();
            var errors = new List<Exception>();
            module.OnError += e => { errors.Add(e.OBDELIXError); e.Handled = true; };
            first.SelectionChange += sender => { seen.Add("first"); throw new InvalidOperationException("boom"); };
            second.SelectionChange += sender => seen.Add("second");

            var app = new ADXOEApplication(module);
            app.ActiveExplorer.DoSelectionChange();

            Assert.Equal(new[] { "first", "second" }, seen);
            Assert.Equal("boom", Assert.Single(errors).InnerException.Message);
        }
    }
}
