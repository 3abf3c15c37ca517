using System;
using System.Windows.Forms;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using RenriVel.Storage.Application;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// Raised when the mail folder tree is to select the combined "All Inboxes" folder.
        /// </summary>
        public static event EventHandler SelectAllInboxesNeeded;

        /// <summary>
        /// Hides separators that would stand first, last or next to another separator once the
        /// hidden items are left out, and shows the others.
        /// </summary>
        public static void UpdateContextMenuSeparatorVisibility(ToolStripItemCollection items)
        {
            ToolStripItem lastShown = null;
            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripSeparator separator)
                {
                    separator.Available = lastShown != null && !(lastShown is ToolStripSeparator);
                    if (separator.Available)
                        lastShown = separator;
                }
                else if (item.Available)
                {
                    lastShown = item;
                }
            }
            if (lastShown is ToolStripSeparator trailing)
                trailing.Available = false;
        }

        /// <summary>
        /// The image for a special folder kind, or null when the kind has none of its own (the
        /// caller then uses the plain folder image).
        /// </summary>
        public static ImageList GetSpecialFolderImageList(SpecialFolderType type)
        {
            switch (type)
            {
                case SpecialFolderType.Inbox: return MultiResImageResources.FolderInbox;
                case SpecialFolderType.Outbox: return MultiResImageResources.FolderOutbox;
                case SpecialFolderType.Sent: return RenriVel.MultiResImageResources.Send;
                case SpecialFolderType.Trash: return MultiResImageResources.Trash;
                case SpecialFolderType.Draft: return MultiResImageResources.FolderDraft;
                case SpecialFolderType.Spam: return MultiResImageResources.FolderJunk;
                case SpecialFolderType.Archive: return MultiResImageResources.Archive;
                case SpecialFolderType.Unread: return MultiResImageResources.FolderUnread;
                case SpecialFolderType.Flagged: return MultiResImageResources.Flag;
                case SpecialFolderType.Snoozed: return MultiResImageResources.Snooze;
                case SpecialFolderType.Tag: return RenriVel.MultiResImageResources.Tag;
                case SpecialFolderType.ReplyNotification: return MultiResImageResources.Reply;
                case SpecialFolderType.DefaultTasks: return MultiResImageResources.Task;
                case SpecialFolderType.DefaultNotes: return MultiResImageResources.Note;
                case SpecialFolderType.Birthdays: return MultiResImageResources.Birthday;
                case SpecialFolderType.DistributionLists: return MultiResImageResources.DistributionList;
                default: return null;
            }
        }
    }
}
