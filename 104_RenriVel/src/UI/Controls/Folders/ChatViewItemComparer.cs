/*
 * Orders nodes in the chat folder tree through a chain of rules, and the first rule that applies
 * returns. Temporary nodes come first. Special chat folders of differing types follow a fixed type
 * ranking. The node for the account's own user comes first. Account nodes sort by Priority, and
 * the "no group" group sorts after other groups. Everything else goes to the base comparer, with
 * node text breaking a tie.
 */
using System;

namespace RenriVel.UI.Controls.Folders
{
    public class ChatViewItemComparer : TreeViewItemComparer
    {
        public ChatViewItemComparer(ControlFoldersBase controlFolders) : base(controlFolders)
        {
        }

        public override int Compare(Common.UI.Controls.ControlTreeView.TreeNode x, Common.UI.Controls.ControlTreeView.TreeNode y)
        {
            // Handle TempTreeNode's
            if (x is TempTreeNode)
                return -1;

            if (y is TempTreeNode)
                return 1;

            // Handle special chat folders
            {
                var chatX = x as ChatTreeNode;
                if (chatX != null)
                {
                    var chatY = y as ChatTreeNode;
                    // Applies only when both nodes are chat nodes with non-zero, different types.
                    // Equal types, or a type of 0, fall through to the later rules.
                    if (chatY != null && chatX.Type != 0 && chatY.Type != 0 && chatX.Type != chatY.Type)
                    {
                        // Example: Chats ranks 1 and Bot ranks 2, so a Chats folder sorts before a
                        // Bot folder.
                        return this.GetSpecialFolderTypeOrder(chatX.Type).CompareTo(GetSpecialFolderTypeOrder(chatY.Type));
                    }
                }
            }

            // Handle own user
            {
                var userTreeX = x as ChatUserTreeNode;
                if (userTreeX != null)
                {
                    // The own-user node is the one whose contact's primary IM uin equals the
                    // account's UserUin. A contact with no primary IM yields null and matches only
                    // if UserUin is also null.
                    if (userTreeX.IMAccount.UserUin == userTreeX.Contact.PrimaryIM?.SpecificUin)
                    {
                        return -1;
                    }
                }

                var userTreeY = y as ChatUserTreeNode;
                if (userTreeY != null)
                {
                    if (userTreeY.IMAccount.UserUin == userTreeY.Contact.PrimaryIM?.SpecificUin)
                    {
                        return 1;
                    }
                }
            }

            // Handle local account
            {
                var userTreeX = x as ChatAccountTreeNode;
                if (userTreeX != null)
                {
                    var userTreeY = y as ChatAccountTreeNode;
                    if (userTreeY != null)
                    {
                        // Ascending priority, so an account with priority 1 comes before one with
                        // priority 5, and "Local Folders" (int.MaxValue) comes last.
                        return userTreeX.Priority.CompareTo(userTreeY.Priority);
                    }
                }
            }

            // Handle group without group
            {
                var groupX = x as ChatGroupTreeNode;
                if (groupX != null)
                {
                    var groupY = y as ChatGroupTreeNode;
                    if (groupY != null)
                    {
                        // When both are "no group" nodes, x wins this check and is placed after y.
                        if (groupX.NoGroup)
                            return 1;

                        if (groupY.NoGroup)
                            return -1;
                    }
                }
            }

            int compare = base.Compare(x, y);
            // Ties from the base comparer are broken by string.CompareTo on Text, which is
            // culture-sensitive.
            if (compare == 0 && x != null && y != null)
            {
                return x.Text.CompareTo(y.Text);
            }
            return compare;
        }

        /// <summary>
        /// Chats ranks 1 even though it is listed last. Any type not listed gets int.MaxValue and
        /// sorts after all listed types.
        /// </summary>
        private int GetSpecialFolderTypeOrder(RenriVel.ChatSpecialFolderType folderType)
        {
            switch (folderType)
            {
                case ChatSpecialFolderType.Bot:
                    return 2;
                case ChatSpecialFolderType.Waiting:
                    return 3;
                case ChatSpecialFolderType.Persistent:
                    return 4;
                case ChatSpecialFolderType.Visitor:
                    return 5;
                case ChatSpecialFolderType.Account:
                    return 6;
                case ChatSpecialFolderType.Country:
                    return 7;
                case ChatSpecialFolderType.Missed:
                    return 8;
                case ChatSpecialFolderType.Ended:
                    return 9;
                case ChatSpecialFolderType.LocalAccount:
                    return 10;
                case ChatSpecialFolderType.OfflineMessages:
                    return 11;
                case ChatSpecialFolderType.Campaigns:
                    return 12;
                case ChatSpecialFolderType.UserData:
                    return 13;
                case ChatSpecialFolderType.Chats:
                    return 1;
                default:
                    return int.MaxValue;
            }
        }
    }
}
