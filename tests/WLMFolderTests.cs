using WLMailPlugin;
using Xunit;

namespace Tests
{
    public class WLMFolderTests
    {
        // Root(1) > Inbox(2, inbox) > Work(4); Root > Sent Items(3, sent)
        private static WLMFolder Tree()
        {
            var root = new WLMFolder { FolderID = 1, FolderName = "Root" };
            var inbox = new WLMFolder { FolderID = 2, FolderName = "Inbox", IsInbox = true };
            inbox.AddSubFolder(new WLMFolder { FolderID = 4, FolderName = "Work" });
            root.AddSubFolder(inbox);
            root.AddSubFolder(new WLMFolder { FolderID = 3, FolderName = "Sent Items", IsSend = true });
            return root;
        }

        [Fact]
        public void FindFolderSearchesDepthFirst()
        {
            WLMFolder found = null;
            Assert.True(Tree().FindFolder(4, ref found));
            Assert.Equal("Work", found.FolderName);
            Assert.False(Tree().FindFolder(9));
        }

        [Fact]
        public void FindSubFolderIgnoresCaseAndLooksOneLevelDown()
        {
            WLMFolder found = null;
            var root = Tree();
            Assert.True(root.FindSubFolder("sent items", ref found));
            Assert.Equal(3, found.FolderID);
            Assert.False(root.FindSubFolder("Work", ref found));
        }

        [Fact]
        public void InboxAndSendFlagsComeFromTheFoundFolder()
        {
            var root = Tree();
            Assert.True(root.Inbox(2));
            Assert.False(root.Inbox(3));
            Assert.True(root.Send(3));
            Assert.False(root.Send(9));
        }

        [Fact]
        public void GetSubFolderIDAnswersZeroForAMissingChild()
        {
            var root = Tree();
            Assert.Equal(2, root.GetSubFolderID("INBOX"));
            Assert.Equal(0, root.GetSubFolderID("Drafts"));
        }
    }
}
