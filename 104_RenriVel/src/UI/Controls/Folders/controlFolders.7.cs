using System.Threading.Tasks;
using RenriVel.Storage.Application;
using RenriVel.UI.Folders;

namespace RenriVel.UI.Controls.Folders
{
    public partial class controlFolders : ControlFoldersBase
    {
        /// <summary>
        /// Counts for one folder; UnreadItemsCount is null when only the total is known.
        /// </summary>
        public struct FolderCountInfo
        {
            public FolderCount AllItemsCount { get; }

            public FolderCount UnreadItemsCount { get; }

            public FolderCountInfo(FolderCount all, FolderCount unread)
            {
                AllItemsCount = all;
                UnreadItemsCount = unread;
            }

            public FolderCountInfo(FolderCount all)
            {
                AllItemsCount = all;
                UnreadItemsCount = null;
            }
        }

        /// <summary>
        /// The counts the balloon of a node shows: for a mail folder all messages and the unread
        /// ones (none for Drafts and Sent); other folders report no count.
        /// </summary>
        protected static Folder GetFolderForTreeNode(FolderTreeNode node) => node?.Folder;

        protected virtual async Task<FolderCountInfo> GetFolderItemCountAsync(FolderTreeNode node)
        {
            var folder = node.Folder;
            if (folder != null && (folder.Type & FolderType.Mail) != 0)
            {
                var unread = FolderCount.None;
                var allCount = FolderCount.None;
                await Task.Run(() =>
                {
                    allCount = FolderCount.All(folder.GetMailCount(null));
                    if (folder.SpecialType is not (SpecialFolderType.Draft or SpecialFolderType.Sent))
                        unread = FolderCount.Unread(folder.GetMailCount(RenriVel.Storage.Mail.Query.UnreadAndNotSnoozedQuery.Query));
                }).ConfigureAwait(false);
                return new FolderCountInfo(allCount, unread);
            }
            return new FolderCountInfo(FolderCount.None);
        }

        private sealed class FolderAddedHandler
        {
            public FolderEventArgs e;

            public controlFolders owner;

            public object sender;

            public FolderAddedHandler()
            {
            }

            internal void Run()
            {
                // A folder with QueryTextAndFolders set is a search folder: it never reaches
                // NewFolderEvent, even when its type misses SearchFolderItemType or
                // ShowSearchFolders is off.
                if (this.e.Folder.QueryTextAndFolders != null)
                {
                    if ((this.e.Folder.Type & (FolderType)this.owner.SearchFolderItemType) != FolderType.None && this.owner.ShowSearchFolders)
                    {
                        this.owner.enableSearchFolder(this.e.Folder);
                    }
                }
                else if (this.e.Folder.Type != FolderType.Contact)
                {
                    this.owner.NewFolderEvent(sender, this.e);
                }
                // Runs on every path, including the skipped ones, so the checkbox follows the node
                // count.
                this.owner.hideCheckboxIfOnlyOneNodePresent();
            }
        }

        private sealed class FolderRemovedHandler
        {
            public FolderEventArgs e;

            public controlFolders owner;

            public object sender;

            public FolderRemovedHandler()
            {
            }

            internal void Run()
            {
                if (this.e.Folder.QueryTextAndFolders != null)
                {
                    // Removal ignores ShowSearchFolders, so a search folder is disabled even if it
                    // was never enabled.
                    if ((this.e.Folder.Type & (FolderType)this.owner.SearchFolderItemType) != FolderType.None)
                    {
                        this.owner.disableSearchFolder(this.e.Folder);
                    }
                }
                else if ((this.e.Folder.Type & FolderType.Contact) == FolderType.None)
                {
                    this.owner.RemoveFolderEvent(sender, this.e);
                }
                this.owner.hideCheckboxIfOnlyOneNodePresent();
            }
        }
    }
}
