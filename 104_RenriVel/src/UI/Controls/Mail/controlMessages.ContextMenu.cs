/*
 * Prepares and handles the message list's context menu. Before the menu opens, it scans the
 * focused message or the selection to decide which entries are enabled, visible or checked, and
 * keeps the per-message menu and the group-header menu in the same state. Click handlers build a
 * rule from the senders of the selection, open a new compose window bound to the shown folder's
 * account, and show a message's properties. When mails from the same folder are dropped onto a
 * grouped list without CTRL, they take the flag state or the categories of the row under the
 * pointer. A private enum records what each account allows for archiving while the menu is
 * prepared.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI;
using RenriVel.Logging;
using RenriVel.Mail;
using static RenriVel.Program;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Settings;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Rule;
using RenriVel.UI.Commands;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using NeoSmart.AsyncLock;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Windows.Forms;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Controls.Mail
{
    public partial class controlMessages
    {
        /// <summary>
        /// Each can/is local starts false and is only ever switched on by an examined message, so
        /// it ends true when at least one message qualifies. The menus are then set from these
        /// values in one pass.
        /// </summary>
        private void contextMenuMessages_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var canMarkRead = false;
            var canMarkUnread = false;
            var canFlag = false;
            var canClearFlag = false;
            var canWatchReply = false;
            var isInSnooze = false;
            var canChangeSendAfter = false;
            var shouldBlockSpamOperations = false;

            // Only the Sent special folder is tested here, and in it no archive entry is offered
            // at all.
            var isSentOrDrafts = Folder is Folder folder && folder.SpecialType == SpecialFolderType.Sent;

            bool isFolderArchivable = !isSentOrDrafts && Folder is Folder folderA && folderA.IsArchivableFolder();

            // Starts true when the shown folder itself can be archived, which also skips every
            // per-account check below.
            bool canBeArchivedViaFolder = isFolderArchivable;

            var messageItem = CurrentMessage;

            // With no current message, or when the focused row is part of the selection, the whole
            // selection is scanned; otherwise only the current message is.
            if (messageItem == null || IsFocusedItemSelected)
            {
                var count = 0;

                var accountCache = new Dictionary<string, int>(); // value is if account can has sent folder (therefore can be archived)

                foreach (MailItem item in SelectedItems)
                {
                    if ((item.Flags & MailFlags.HasBeenRead) != 0)
                    {
                        canMarkUnread = true;
                    }
                    else
                    {
                        canMarkRead = true;
                    }

                    // canFlag ends true if any message is flagged and canClearFlag if any is
                    // unflagged; together they pick the check state of the Flag entry below.
                    canFlag |= item.Flagged;
                    canClearFlag |= !item.Flagged;

                    canWatchReply |= item.Flags.HasFlag(MailFlags.Sent);
                    isInSnooze |= item.EverSnoozed;
                    canChangeSendAfter |= item.CanChangeSendAfter;

                    // One spam or trash message is enough to hide snooze and watch-for-reply for
                    // everything examined.
                    shouldBlockSpamOperations |= item.Folder.IsSpamOrTrashFolder();

                    // Archivability is looked up per message only until one message qualifies, and
                    // messages without an account id are skipped.
                    if (!isSentOrDrafts && !canBeArchivedViaFolder)
                    {
                        string accountId = item.AccountId;

                        if (accountId != null)
                        {
                            // The capability is computed once per account id and reused for the
                            // other selected messages of that account.
                            if (!accountCache.TryGetValue(accountId, out int value))
                            {
                                var account = item.Folder.Account;

                                if (account is ImapAccount ia && ia.IMAPConfiguration.ServerType == ImapServerType.Gmail)
                                {
                                    value = (int)SpecialFolderCapableState.Gmail;
                                }
                                else
                                {
                                    value = account.CanHaveSpecialFolder(SpecialFolderType.Sent) ? (int)SpecialFolderCapableState.Sent : (int)SpecialFolderCapableState.Cannot;
                                }

                                accountCache[accountId] = value;
                            }

                            // A message qualifies if its account can have a Sent folder, or if it
                            // sits in a Gmail all-mail or label folder and carries the \\Inbox
                            // label, matched case-insensitively.
                            if (value == (int)SpecialFolderCapableState.Sent ||
                                (value == (int)SpecialFolderCapableState.Gmail && item.Folder.IsGmailAllOrLabelFolder() 
                                && item.CategoryNames.Contains("\\Inbox", StringComparer.OrdinalIgnoreCase)))
                            {
                                canBeArchivedViaFolder = true;
                            }
                        }
                    }

                    count++;

                    // we went through all possible menu clicks, so no need to process other items
                    if (canMarkRead && canMarkUnread && canFlag && canClearFlag && isInSnooze && canWatchReply && canChangeSendAfter)
                    {
                        break;
                    }

                    // At the 1000th message the flags are forced to fixed values: every entry on
                    // except watch-for-reply, spam operations blocked, and archiving allowed
                    // unless the folder is Sent. The loop is not left here, so later messages can
                    // still switch flags on.
                    if (count == 1000)
                    {
                        canMarkUnread = true;
                        canMarkRead = true;
                        canFlag = true;
                        canClearFlag = true;
                        isInSnooze = true;
                        canWatchReply = false;
                        canChangeSendAfter = true;
                        shouldBlockSpamOperations = true;
                        canBeArchivedViaFolder = !isSentOrDrafts;
                    }
                }
            }
            else
            {
                // A single message fills the same flags from itself alone.
                if ((messageItem.Flags & MailFlags.HasBeenRead) != 0)
                {
                    canMarkUnread = true;
                }
                else
                {
                    canMarkRead = true;
                }

                canFlag |= messageItem.Flagged;
                canClearFlag |= !messageItem.Flagged;

                canWatchReply |= messageItem.Flags.HasFlag(MailFlags.Sent);
                isInSnooze |= messageItem.EverSnoozed;
                canChangeSendAfter |= messageItem.CanChangeSendAfter;
                shouldBlockSpamOperations |= messageItem.Folder.IsSpamOrTrashFolder();

                if (!isSentOrDrafts && !canBeArchivedViaFolder)
                {
                    // For a single message only the Gmail rule applies: an all-mail or label
                    // folder plus the \\Inbox label. The account's Sent-folder capability is not
                    // consulted here.
                    canBeArchivedViaFolder = messageItem.CategoryNames.Count > 0 && messageItem.Folder.IsGmailAllOrLabelFolder() && messageItem.CategoryNames.Contains("\\Inbox", StringComparer.OrdinalIgnoreCase);
                }

            }

            // Downloading needs the account manager to report the user online and at least one
            // selected item.
            menuItem_Context_DownloadSelected.Enabled = menuItem_GroupHeader_DownloadSelected.Enabled =
                                                            RenriVel.Program.AccountManager.UserOnline && SelectedItemsCount > 0;

           
            // The entry is hidden when the setting says mail bodies are not kept.
            menuItem_Context_DownloadSelected.Visible = !CommonSettings.DoNotPersistMailBodies;
           
           
            menuItem_Context_MarkAsRead.Enabled = menuItem_GroupHeader_MarkAsRead.Enabled = canMarkRead;
            menuItem_Context_MarkAsUnread.Enabled = menuItem_GroupHeader_MarkAsUnread.Enabled = canMarkUnread;

            // For example, one flagged and one unflagged message make both flags true and the
            // check indeterminate; all flagged gives Checked, and none flagged gives Unchecked.
            if (canFlag && canClearFlag)
            {
                menuItem_Context_Flag.CheckState =
                    menuItem_GroupHeader_Flag.CheckState = CheckState.Indeterminate;
            }
            else if (canFlag)
            {
                menuItem_Context_Flag.CheckState =
                    menuItem_GroupHeader_Flag.CheckState = CheckState.Checked;
            }
            else
            {
                menuItem_Context_Flag.CheckState =
                    menuItem_GroupHeader_Flag.CheckState = CheckState.Unchecked;
            }

            // A list that is not showing a Folder is treated as not spam.
            bool isFolderSpamFolder = (Folder is Folder folderS) ? folderS.IsFolderSpamFolder() : false;

            menuItem_Context_MoveToArchive.Visible = canBeArchivedViaFolder;
            // In the spam folder, Move to Inbox takes the place of Move to Junk, and the blacklist
            // entries further down appear.
            menuItem_Context_MoveToJunk.Visible = !isFolderSpamFolder;
            menuItem_Context_MoveToInbox.Visible = isFolderSpamFolder;
            
            
            menuItem_GroupHeader_MoveToArchive.Visible = canBeArchivedViaFolder;
            menuItem_GroupHeader_MoveToJunk.Visible = !isFolderSpamFolder;
            menuItem_GroupHeader_MoveToInbox.Visible = isFolderSpamFolder;

            // Watch for reply needs a message with the Sent flag and none in spam or trash.
            menuItem_Context_WatchForReply.Visible = canWatchReply && !shouldBlockSpamOperations;
            menuItem_Context_Snooze.Visible = !shouldBlockSpamOperations;
            // Unsnooze and its separator appear when any examined message has ever been snoozed.
            menuItem_Context_Snooze_Unsnooze.Visible = menuItem_Context_Snooze_Separator2.Visible = isInSnooze;
            menuItem_Context_SendLater.Visible = canChangeSendAfter;

            menuItem_Context_Tag.RefreshState();
            menuItem_GroupHeader_Tag.RefreshState();

            menuItem_Context_Separator_BlackList.Visible = isFolderSpamFolder;
            menuItem_Context_BlackListSender.Visible = isFolderSpamFolder;
            menuItem_Context_BlackListSenderDomain.Visible = isFolderSpamFolder;

            menuItem_GroupHeader_Separator_BlackList.Visible = isFolderSpamFolder;
            menuItem_GroupHeader_BlackListSender.Visible = isFolderSpamFolder;
            menuItem_GroupHeader_BlackListSenderDomain.Visible = isFolderSpamFolder;
        }

        /// <summary>
        /// Gathers the From address of every selected message, duplicates included, and hands them
        /// to rule composition for the account of the first selected message. If
        /// TryGetServerRulesAccount returns false, no rule is composed.
        /// </summary>
        private void menuItem_Context_CreateRuleSender_Click(object sender, EventArgs e)
        {
            // Any(x => true) only checks that the selection is not empty.
            if (SelectedItems.Any(x => true))
            {
                List<MailAddress> mailAddresses = new List<MailAddress>((int)SelectedItemsCount);
                foreach (var item in SelectedItems)
                {
                    mailAddresses.Add(item.Envelope.From);
                }
                if (RenriVel.UI.Rules.Common.TryGetServerRulesAccount(ParentForm, SelectedItems.First().Folder.Account, out var rulesAccount))
                    CommonOperations.ComposeRuleFromEmails(ParentForm, rulesAccount, mailAddresses);
            }
        }

        /// <summary>
        /// Opens a new compose window. When the list shows a Folder, the window is created for the
        /// MailAccount bound to that folder's account; otherwise it is created without one. An
        /// InvalidOperationException from creating or showing it is swallowed.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ((Folder is Folder)
                    ? formSendMail.CreateNew("", ((Folder)Folder).Account.GetBindingAccount<MailAccount>())
                    : formSendMail.CreateNew()).Show();
            }
            catch (InvalidOperationException)
            {
                // ignored
            }
        }

        /// <summary>
        /// Handles only a drop of mails that come from the folder this list shows, made with CTRL
        /// up onto a grouped list; every other drop is left alone here.
        /// </summary>
        private void controlMessages_DragDrop(object sender, DragEventArgs e)
        {
            if (MailDataObject.IsMailDataObject(e.Data))
            {
                // Handle move/group change only in case ctrl was not pressed
                if ((e.KeyState & 8) == 0 // 8: the CTRL key
                    && object.Equals(MailDataObject.GetSourceFolder(e.Data), this.FolderNew))
                {
                    if (this.DataGrid.UseGroups)
                    {
                        // The row under the drop point, converted to client coordinates, gives the
                        // group the mails land in; a drop on empty space does nothing.
                        MailItem item = (MailItem)this.DataGrid.GetItem(this.DataGrid.PointToClient(new Point(e.X, e.Y)), true);
                        if (item != null)
                        {
                            // Grouped by flag: each dragged MailItem takes the target row's
                            // Flagged value, so dropping into the flagged group flags them.
                            if (this.DataGrid.SortColumn.Name == "Flag")
                            {
                                foreach (IMail draggedMail in MailDataObject.GetMails(e.Data))
                                {
                                    if (draggedMail is MailItem mail)
                                    {
                                        mail.Flagged = item.Flagged;
                                    }
                                }
                            }
                            else
                            {
                                // Grouped by category: the dragged mails are collected and passed,
                                // with the target row's category names, to one SetCategories call.
                                // Any other sort column changes nothing.
                                if (this.DataGrid.SortColumn.Name == "Category")
                                {
                                    List<ICategorizableItem> items = new List<ICategorizableItem>();

                                    foreach (MailItem draggedMail in MailDataObject.GetMails(e.Data))
                                    {
                                        if (draggedMail is MailItem mail)
                                        {
                                            items.Add(mail);
                                        }
                                        else
                                        {
                                            foreach (var category in item.CategoryNames)
                                            {
                                                if (!draggedMail.CategoryNames.Contains(category))
                                                {
                                                    draggedMail.CategoryNames.Add(category);
                                                }
                                            }
                                        }
                                    }

                                    if (items.Count > 0)
                                    {
                                        UI.Categories.CommonOperations.SetCategories(items, item.CategoryNames);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // What an account allows for archiving, cached per account while the menu opens.
        private enum SpecialFolderCapableState
        {
            /// <summary>
            /// The account can have no Sent folder, so its messages offer no archive entry.
            /// </summary>
            Cannot,
            /// <summary>
            /// The account can have a Sent folder, so any of its messages can be archived.
            /// </summary>
            Sent,
            /// <summary>
            /// An IMAP account on a Gmail server, whose messages qualify only from an all-mail or
            /// label folder while labelled \\Inbox.
            /// </summary>
            Gmail
        }

        private void menuItem_Context_Properties_Click(object sender, EventArgs e)
        {
            // The focused message, or the first one the context menu acts on.
            IMail mail = GetActionableItems(true).FirstOrDefault();
            // When there is nothing to act on, no properties are shown.
            if (mail != null)
            {
                CommonOperations.ShowProperties(this, mail);
            }
        }
    }
}
