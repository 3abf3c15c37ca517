/*
 * Sets up the message list's context and group-header menus just before they open, and handles
 * several of their commands. The Opening handler first scans the selection, or else the focused
 * conversation or message, into flags: read state, flag and pin state, sent messages, snooze
 * history, trash or spam, notes, and whether Archive applies. In a read-only folder only the notes
 * and sent flags are gathered. It then sets visibility, enabled state and check state for each
 * menu item from those flags. The click handlers either open a dialog or pass the work to
 * ExportWithGUI, EditNotes, DownloadSelected or CommonOperations.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Imap;
using RenriVel.QuickActions;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using MailSort = RenriVel.Storage.Mail.Query.MailSort;
using RenriVel.Storage.Query;
using RenriVel.UI.Attachments;
using RenriVel.UI.Categories;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using RenriVel.HtmlOperations;
using System.Collections.Immutable;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Settings;
using RenriVel.Logging;
using RenriVel.Security;
using RenriVel.UI.Contacts;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.Filters;
using RenriVel.Protocols.CloudStorage;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;

namespace RenriVel.UI.Controls.Mail
{
    public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable, IControlWithPopup
    {
        /// <summary>
        /// Sets up both the item menu (menuItem_Context_*) and the group-header menu
        /// (menuItem_GroupHeader_*) in one pass, so the two always share the same scan result. Each
        /// "exists…" and "not…" pair records whether any item has a state and whether any item
        /// lacks it. Flags that are never set stay false, which hides or disables the commands that
        /// depend on them.
        /// </summary>
        private void contextMenuMessages_Opening(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            bool existsUnread = false;
            bool existsRead = false;
            bool existsFlagged = false;
            bool notFlagged = false;
            bool existsPinned = false;
            bool notPinned = false;
            bool existsArchived = false;
            // Starts true so that each message can only clear it. Each conversation row clears it
            // outright, and the single-conversation paths below compute it again.
            bool allArchived = true;
            bool existsEverSnoozed = false;
            bool inTrash = false;
            bool existsNotes = false;
            // Despite its name, this ends up true whenever Archive should be offered. That covers
            // an account that can have an Archive folder, or a Gmail message that still carries
            // the "\Inbox" label. It drives the visibility of both Archive menu items.
            bool gmailSelected = false;

            // If that folder is read-only, several controls are left unchanged
            bool isReadOnlyFolder = Folder is Folder folder && folder.IsReadOnly;

            // Inside the Archive folder itself the Archive command is not computed. gmailSelected
            // stays false, or is forced to false by the 1000-item cap.
            bool isArchiveFolder = Folder is Folder folderForExtensions && folderForExtensions.SpecialType == SpecialFolderType.Archive;

            MailItem? selectedMail = null;

            if (!isReadOnlyFolder)
            {
                // This covers a selection scan, which runs when nothing is focused or when the
                // focused row is part of the selection. Otherwise only the focused row is
                // examined, as a message (Item2) or a conversation (Item1).
                if (CurrentItem.Item1 == null || IsFocusedItemSelected)
                {
                    var selectCount = 0;

                    ConversationItem? firstConversation = null;

                    // If threads, start enabling commands for conversation
                    var usedAccounts = new Dictionary<string, int>();
                    int accountsCount = 0;
                    foreach ((var conversation, var mail) in SelectedItems)
                    {
                        if (mail is MailItem msg)
                        {
                            if ((msg.Flags & MailFlags.HasBeenRead) != 0)
                            {
                                existsRead = true;
                            }
                            else
                            {
                                existsUnread = true;
                            }

                            // Here "archived" means the message has the Sent flag, which matches
                            // how existsArchived is used for Watch for Reply and Resend.
                            bool isArchived = msg.Flags.HasFlag(MailFlags.Sent);
                            existsFlagged |= msg.Flagged;
                            notFlagged |= !msg.Flagged;
                            existsPinned |= msg.IsPinned;
                            notPinned |= !msg.IsPinned;
                            existsArchived |= isArchived;
                            allArchived = allArchived && isArchived;
                            existsEverSnoozed |= msg.EverSnoozed;
                            // A message counts as in trash when its own folder is spam or trash,
                            // even while a different folder is being viewed.
                            inTrash |= msg.Folder.IsSpamOrTrashFolder();
                            existsNotes |= msg.HasNotes;

                            // Calculate if we are in Outlook Native or Gmail Native case
                            if (!isArchiveFolder && !gmailSelected && msg.AccountId != null)
                            {
                                // The account kind is 2 for an IMAP account whose server type is
                                // Gmail. For other accounts it is 1 when the account can have an
                                // Archive special folder and 0 otherwise.
                                if (!usedAccounts.TryGetValue(msg.AccountId, out int outlookOrGmailNativeAccount))
                                {
                                    var account = msg.Folder.Account;

                                    if (account is ImapAccount { IMAPConfiguration.ServerType: ImapServerType.Gmail })
                                    {
                                        outlookOrGmailNativeAccount = 2;
                                    }
                                    else
                                    {
                                        outlookOrGmailNativeAccount = account.CanHaveSpecialFolder(SpecialFolderType.Archive) ? 1 : 0;
                                    }
                                }

                                // Kind 1 enables Archive at once. A Gmail message (kind 2) enables
                                // it only when it sits in an all-mail or label folder and still
                                // has the "\Inbox" label. Kind 0 never does.
                                if (outlookOrGmailNativeAccount == 1 ||
                                    outlookOrGmailNativeAccount == 2 && msg.Folder.IsGmailAllOrLabelFolder() && msg.CategoryNames.Contains("\\Inbox"))
                                {
                                    gmailSelected = true;
                                }
                                else
                                {
                                    usedAccounts[msg.AccountId] = outlookOrGmailNativeAccount;
                                }
                            }

                            selectCount++;

                            // If all our searching is complete, we no longer need to go on
                            if (existsUnread && existsRead && existsFlagged && notFlagged && existsPinned && notPinned && existsArchived && existsEverSnoozed)
                            {
                                break;
                            }

                            // With a large selection the scan stops at 1000 messages and assumes a
                            // mixed state. Both Mark as read and Mark as unread are enabled, Flag
                            // shows Indeterminate, Snooze is hidden (inTrash true), and Archive is
                            // shown outside the Archive folder. Unsnooze also becomes visible.
                            if (selectCount == 1000)
                            {
                                existsFlagged = existsUnread = existsRead = notFlagged = true;
                                existsArchived = allArchived = false;
                                existsEverSnoozed = true;
                                inTrash = true;
                                gmailSelected = !isArchiveFolder;
                                break;
                            }
                        }
                        else
                        {
                            // A conversation row is never treated as all sent during the scan. The
                            // single-conversation case below recomputes allArchived from its
                            // messages.
                            allArchived = false;

                            if (conversation.IsUnread)
                            {
                                existsUnread = true;
                            }
                            else
                            {
                                existsRead = true;
                            }

                            existsFlagged |= conversation.IsFlagged;
                            notFlagged |= !conversation.IsFlagged;
                            existsPinned |= conversation.IsPinned;
                            notPinned |= !conversation.IsPinned;
                            existsEverSnoozed |= conversation.EverSnoozed;
                            // For conversations, inTrash comes from the conversation's kind (its
                            // trash or spam conversation) and not from the folder. This hides Snooze
                            // and Watch for Reply just as trash or spam does for messages.
                            inTrash |= conversation.ConversationId.Kind == ConversationKind.Deleted || conversation.ConversationId.Kind == ConversationKind.Spam;
                            existsNotes |= conversation.HasNotes;
                            selectCount++;

                            // Kept so the block after the loop knows the single selected row was a
                            // conversation and can read its MessageCount.
                            if (firstConversation == null)
                            {
                                firstConversation = conversation;
                            }

                            // If all our searching is complete, we no longer need to go on
                            if (existsUnread && existsRead && existsFlagged && notFlagged && existsPinned && notPinned && existsEverSnoozed && (gmailSelected || isArchiveFolder))
                            {
                                break;
                            }

                            // Calculate if we are in Outlook Native or Gmail Native case
                            if (!isArchiveFolder && !gmailSelected && conversation.AccountId != null)
                            {
                                if (!usedAccounts.TryGetValue(conversation.AccountId, out int outlookOrGmailNativeAccount))
                                {
                                    var account = conversation.Folder.Account;

                                    if (account is ImapAccount { IMAPConfiguration.ServerType: ImapServerType.Gmail })
                                    {
                                        outlookOrGmailNativeAccount = 2;
                                    }
                                    else
                                    {
                                        outlookOrGmailNativeAccount = account.CanHaveSpecialFolder(SpecialFolderType.Archive) ? 1 : 0;
                                    }
                                }

                                // For conversations, a Gmail account needs only the "\Inbox" label
                                // on the conversation. The folder check used for messages does not
                                // apply here.
                                if (outlookOrGmailNativeAccount == 1 || outlookOrGmailNativeAccount == 2 && conversation.CategoryNames.Contains("\\Inbox"))
                                {
                                    gmailSelected = true;
                                }
                                else
                                {
                                    usedAccounts[conversation.AccountId] = outlookOrGmailNativeAccount;
                                    accountsCount++;

                                    // Once 1000 distinct accounts have been counted without a
                                    // match, Archive is shown rather than scanning further.
                                    if (accountsCount >= 1000)
                                    {
                                        gmailSelected = true;
                                    }
                                }
                            }

                            // This is the same 1000-item cap as for messages. Here the pin state
                            // is also forced to mixed, so Pin shows Indeterminate.
                            if (selectCount == 1000)
                            {
                                existsFlagged = existsUnread = existsRead = notFlagged = notPinned = existsPinned = true;
                                existsEverSnoozed = inTrash = true;
                                gmailSelected = !isArchiveFolder;
                                break;
                            }
                        }
                    }

                    // When exactly one conversation is selected, the sent flags are recomputed
                    // from its messages and not from the conversation row. allArchived is true
                    // only when every message was sent by the user. For example, 3 messages with 2
                    // sent gives existsArchived true and allArchived false.
                    if (selectCount == 1 && firstConversation != null)
                    {
                        int actionableCount = GetActionableItems(true, false, false, false, new ItemFlagsQuery(ItemFlags.Sent)).Count();

                        existsArchived = actionableCount > 0;
                        allArchived = firstConversation.MessageCount == actionableCount;

                        if (firstConversation.MessageCount == 1)
                        {
                            // A one-message conversation is treated like a single message.
                            // selectedMail is kept so that Properties, Show header and Show source
                            // become visible further down.
                            selectedMail = GetActionableItems(true, false, false, false, null).FirstOrDefault();

                            if (selectedMail != null)
                            {
                                gmailSelected = IsSupportedByGmailApi(selectedMail);
                            }

                        }

                        if (selectedMail == null)
                        {
                            // For larger conversations, or when no item came back, Archive is
                            // offered when any of its messages passes IsSupportedByGmailApi.
                            gmailSelected = GetActionableItems(true, false, false, false, null).Any(IsSupportedByGmailApi);
                        }
                    }
                }
                else if (CurrentItem.Item2 != null)
                {
                    // One message
                    if (CurrentItem.Item2.IsUnread)
                        existsUnread = true;
                    else
                        existsRead = true;

                    // This path handles one message that is focused while CurrentItem.Item1 is set
                    // and IsFocusedItemSelected is false. Flags come from that message alone, so
                    // each pair has exactly one side set.
                    bool isArchived = CurrentItem.Item2.Flags.HasFlag(MailFlags.Sent);
                    existsFlagged |= CurrentItem.Item2.Flagged;
                    notFlagged |= !CurrentItem.Item2.Flagged;
                    existsPinned |= CurrentItem.Item2.IsPinned;
                    notPinned |= !CurrentItem.Item2.IsPinned;
                    existsEverSnoozed |= CurrentItem.Item2.EverSnoozed;
                    existsArchived |= isArchived;
                    allArchived = allArchived && isArchived;
                    inTrash |= CurrentItem.Item2.Folder.IsSpamOrTrashFolder();
                    existsNotes |= CurrentItem.Item2.HasNotes;

                    if (!isArchiveFolder && !gmailSelected)
                    {
                        // This test omits the archivable-folder check that the other paths
                        // include. Archive appears here only for a Gmail all-mail or label message
                        // that still has the "\Inbox" label.
                        gmailSelected = CurrentItem.Item2.Folder.IsGmailAllOrLabelFolder() && CurrentItem.Item2.CategoryNames.Contains("\\Inbox");
                    }
                }
                else
                {
                    // Just one; example groups: From, Date...
                    int actionableCount = GetActionableItems(true, false, false, false, new ItemFlagsQuery(ItemFlags.Sent)).Count();

                    // This path handles a focused conversation or group row that is not part of
                    // the selection. allArchived compares the row's MessageCount with the number
                    // of sent items, so 4 messages with 4 sent hides Snooze.
                    if (CurrentItem.Item1.IsUnread)
                        existsUnread = true;
                    else
                        existsRead = true;

                    existsFlagged |= CurrentItem.Item1.IsFlagged;
                    notFlagged |= !CurrentItem.Item1.IsFlagged;
                    existsPinned |= CurrentItem.Item1.IsPinned;
                    notPinned |= !CurrentItem.Item1.IsPinned;
                    existsEverSnoozed |= CurrentItem.Item1.EverSnoozed;
                    existsArchived = actionableCount > 0;
                    allArchived = CurrentItem.Item1.MessageCount == actionableCount;
                    inTrash |= CurrentItem.Item1.ConversationId.Kind == ConversationKind.Deleted || CurrentItem.Item1.ConversationId.Kind == ConversationKind.Spam;
                    existsNotes |= CurrentItem.Item1.HasNotes;

                    // This is the same rule as IsSupportedByGmailApi, written inline over all
                    // actionable items of the focused row.
                    gmailSelected = GetActionableItems(true, false, false, false, null).Any(
                            mi => mi.Folder.IsArchivableFolder() || mi.Folder.IsGmailAllOrLabelFolder() && mi.CategoryNames.Contains("\\Inbox"));
                }
            }
            else if (CurrentItem.Item1 == null || IsFocusedItemSelected)
            {
                // In a read-only folder only existsNotes (for the note item's text) and
                // allArchived are gathered. Every other flag stays false, so Mark as read and Mark
                // as unread end up disabled and Archive stays hidden.
                var selectCount = 0;

                ConversationItem? firstConversation = null;

                // If threads, start enabling commands for conversation
                foreach ((var conversation, var mail) in SelectedItems)
                {
                    if (mail is MailItem msg)
                    {
                        bool isArchived = msg.Flags.HasFlag(MailFlags.Sent);

                        existsNotes |= msg.HasNotes;

                        allArchived = allArchived && isArchived;

                        selectCount++;

                        // Notes are all this scan needs, so it stops at the first message with
                        // notes.
                        if (existsNotes)
                        {
                            break;
                        }

                        if (selectCount == 1000)
                        {
                            // Past 1000 items the selection is not treated as all sent.
                            allArchived = false;
                            break;
                        }
                    }
                    else
                    {
                        allArchived = false;

                        existsNotes |= conversation.HasNotes;
                        selectCount++;

                        if (firstConversation == null)
                        {
                            firstConversation = conversation;
                        }

                        // If all our searching is complete, we no longer need to go on
                        if (selectCount == 1000 || existsNotes)
                        {
                            break;
                        }
                    }
                }

                // Here a single conversation counts as all sent when any of its messages was
                // sent by the user. This differs from the writable branch, which needs every
                // message.
                if (selectCount == 1 && firstConversation != null)
                {
                    allArchived = GetActionableItems(true, false, false, false, new ItemFlagsQuery(ItemFlags.Sent)).Any();
                }
            }
            else if (CurrentItem.Item2 != null)
            {
                existsNotes |= CurrentItem.Item2.HasNotes;
                // A single focused message counts as all sent when it has the Sent flag itself.
                allArchived = CurrentItem.Item2.Flags.HasFlag(MailFlags.Sent);
            }
            else
            {
                existsNotes |= CurrentItem.Item1.HasNotes;
                allArchived = GetActionableItems(true, false, false, false, new ItemFlagsQuery(ItemFlags.Sent)).Any();
            }

            // Classification items are shown only when there is a focused or current row and
            // reclassification is enabled. Showing them also needs either a Classification column
            // in the current layout, or at least one visible classification tab for this folder.
            if (IsFocusedItemSelected || CurrentItem.Item1 != null || CurrentItem.Item2 != null)
            {
                if (Program.MailClassificationFeature.ReclassificationEnabled)
                {
                    if (!CurrentColumnConfig.Columns.Any(c => c.Name == "Classification"))
                    {
                        var visibleTabs = RenriVel.UI.Mail.Classification.CommonOperations.GetVisibleTabs(Folder);
                        if (visibleTabs == null ||
                            visibleTabs.VisibleTabs == null ||
                            visibleTabs.VisibleTabs.IsEmpty)
                        {
                            menuItem_Context_Classification.Visible = false;
                            menuItem_GroupHeader_Classification.Visible = false;
                        }
                        else
                        {
                            menuItem_Context_Classification.Visible = true;
                            menuItem_GroupHeader_Classification.Visible = true;
                        }
                    }
                    else
                    {
                        menuItem_Context_Classification.Visible = true;
                        menuItem_GroupHeader_Classification.Visible = true;
                    }
                }
                else
                {
                    menuItem_Context_Classification.Visible = false;
                    menuItem_GroupHeader_Classification.Visible = false;
                }
            }
            else
            {
                menuItem_Context_Classification.Visible = false;
                menuItem_GroupHeader_Classification.Visible = false;
            }

            // Adjust the text of the edit note menuitem
            menuItem_Context_EditNote.Text = existsNotes ? Resources.UI.Controls_base.EditNote : Resources.UI.Controls_base.AddNote;

            //Download action for messages selected
            ToolStripMenuItem typedMenuElementDownload = menuItem_Context_DownloadSelected;
            ToolStripMenuItem typedGroupMenuElementDownload = menuItem_GroupHeader_DownloadSelected;
            // Download needs an online account manager and a non-empty selection. It is hidden
            // entirely when mail bodies are not persisted, but its enabled state is still set.
            var canDownload = Program.AccountManager.UserOnline && SelectedItemsCount > 0;
            typedGroupMenuElementDownload.Enabled = canDownload;
            typedMenuElementDownload.Enabled = canDownload;
            typedMenuElementDownload.Visible = !RenriVel.UI.CommonSettings.DoNotPersistMailBodies;

            // Create rule action options
            var selectedItem = SelectedItems?.FirstOrDefault();
            menuItem_Context_CreateRuleFromMessage.Visible = selectedItem is not null;
            if (selectedItem is not null)
            {
                ConversationItem? selectedConv = selectedItem.Value.Item1;

                if (selectedConv is not null)
                {
                    // Queries the conversation's folder for its messages by ConversationId,
                    // ordered by the reversed ReceivedDate sort, and takes the first one. The rule
                    // menu item is then bound to that message, its mail account and the owning
                    // form.
                    var mail = (selectedConv.Folder.CreateFilteredFolder(
                        new ConversationIdQuery(selectedConv.ConversationId)).MailItems
                        .OrderBy(new OrderModifier(MailSort.ReceivedDate.ReverseDirection())))
                        .FirstOrDefault();

                    menuItem_Context_CreateRuleFromMessage.Visible = mail is not null;
                    if (mail != null)
                    {
                        menuItem_Context_CreateRuleFromMessage.Mail = mail;
                        menuItem_Context_CreateRuleFromMessage.Account = mail.GetMailAccount();
                        menuItem_Context_CreateRuleFromMessage.ParentForm = this.FindForm();
                    }
                }
            }

            // Only relevant state
            menuItem_Context_MarkAsRead.Enabled = menuItem_GroupHeader_MarkAsRead.Enabled = existsUnread;
            menuItem_Context_MarkAsUnread.Enabled = menuItem_GroupHeader_MarkAsUnread.Enabled = existsRead;

            // These actions do not care about read
            ToolStripMenuItem typedMenuElementFlag = menuItem_Context_Flag;
            ToolStripMenuItem typedMenuElementDelete = menuItem_Context_Delete;
            ToolStripMenuItem typedMenuElementMoveToFolder = menuItem_Context_MoveToFolder;
            ToolStripMenuItem typedMenuElementManageTags = menuItem_Context_Tag;
            ToolStripMenuItem typedMenuElementEditNote = menuItem_Context_EditNote;
            ToolStripMenuItem typedGroupMenuElementFlag = menuItem_GroupHeader_Flag;
            ToolStripMenuItem typedGroupMenuElementDelete = menuItem_GroupHeader_Delete;
            ToolStripMenuItem typedGroupMenuElementMoveToFolder = menuItem_GroupHeader_MoveToFolder;
            ToolStripMenuItem typedGroupMenuElementManageTags = menuItem_GroupHeader_Tag;
            // One chained assignment enables Flag, Delete, Move, Tag and Edit note in both menus
            // when the folder is writable and disables them all when it is read-only.
            typedGroupMenuElementMoveToFolder.Enabled = typedGroupMenuElementManageTags.Enabled = typedGroupMenuElementDelete.Enabled = typedGroupMenuElementFlag.Enabled = typedMenuElementEditNote.Enabled =
                typedMenuElementManageTags.Enabled = typedMenuElementMoveToFolder.Enabled = typedMenuElementDelete.Enabled = typedMenuElementFlag.Enabled = !isReadOnlyFolder;

            // Check states are only updated in writable folders; in read-only folders Flag and Pin
            // keep whatever state they had. For example, 2 flagged and 1 unflagged item give
            // Indeterminate, and 2 flagged only give Checked.
            if (!isReadOnlyFolder)
            {
                if (existsFlagged && notFlagged)
                {
                    menuItem_Context_Flag.CheckState = menuItem_GroupHeader_Flag.CheckState = CheckState.Indeterminate;
                }
                else if (existsFlagged)
                {
                    menuItem_Context_Flag.CheckState = menuItem_GroupHeader_Flag.CheckState = CheckState.Checked;
                }
                else
                {
                    menuItem_Context_Flag.CheckState = menuItem_GroupHeader_Flag.CheckState = CheckState.Unchecked;
                }

                if (existsPinned && notPinned)
                {
                    menuItem_Context_Pin.CheckState = CheckState.Indeterminate;
                }
                else if (existsPinned)
                {
                    menuItem_Context_Pin.CheckState = CheckState.Checked;
                }
                else
                {
                    menuItem_Context_Pin.CheckState = CheckState.Unchecked;
                }
            }

            // Visibility is derived from the actionable items and the current folder. The first
            // value controls Move to Inbox and the second controls Move to Junk, and both are
            // hidden in read-only folders.
            var spamOptions = CommonOperations.GetSpamMoveMenuVisibility(GetActionableItems(true, false, false, false, null, 1001), Folder as Folder);

            var e_showMoveToSpam = spamOptions.Item1;
            var e_showMoveToInbox = spamOptions.Item2;

            // The sender block-list items below need the first value set and the second clear.
            bool showMoveToJunk = e_showMoveToSpam && !e_showMoveToInbox;
            menuItem_Context_MoveToArchive.Visible = gmailSelected;
            menuItem_Context_MoveToJunk.Visible = e_showMoveToInbox && !isReadOnlyFolder;
            menuItem_Context_MoveToInbox.Visible = e_showMoveToSpam && !isReadOnlyFolder;

            menuItem_GroupHeader_MoveToArchive.Visible = gmailSelected;
            menuItem_GroupHeader_MoveToJunk.Visible = e_showMoveToInbox && !isReadOnlyFolder;
            menuItem_GroupHeader_MoveToInbox.Visible = e_showMoveToSpam && !isReadOnlyFolder;
            // The separator before Archive stays visible when Archive is shown or the folder is
            // writable.
            menuItem_GroupHeader_Separator5.Visible = gmailSelected || !isReadOnlyFolder;

            ToolStripMenuItem typedElementManageTags = menuItem_Context_Tag;
            ToolStripMenuItem typedGroupElementManageTags = menuItem_GroupHeader_Tag;
            // This overrides the Tag enabled state set by the chained assignment above, and adds
            // the requirement that something is selected.
            bool showManageTags = !isReadOnlyFolder && SelectedItemsCount > 0;
            typedGroupElementManageTags.Enabled = typedElementManageTags.Enabled = showManageTags;

            if (!isReadOnlyFolder)
            {
                // The tag menus rebuild their state only when tagging is possible.
                menuItem_Context_Tag.RefreshState();
                menuItem_GroupHeader_Tag.RefreshState();
            }

            // Watch for Reply and Resend depend on existsArchived, that is, at least one message
            // the user sent (as in the message list). Snooze is hidden when everything was sent,
            // in trash or spam, or the folder is read-only.
            menuItem_Context_WatchForReply.Visible = existsArchived && !inTrash && !isReadOnlyFolder;
            // allArchived hides Snooze when every examined message is sent. Unsnooze and its
            // separator depend only on snooze history, and they are shown even in read-only
            // folders.
            menuItem_Context_Snooze.Visible = !inTrash && !allArchived && !isReadOnlyFolder;
            menuItem_Context_Snooze_Unsnooze.Visible = menuItem_Context_Snooze_Separator2.Visible = existsEverSnoozed;

            ToolStripSeparator typedMenuBlackList = menuItem_Context_Separator_BlackList;
            ToolStripMenuItem typedMenuBlackListSender = menuItem_Context_BlackListSender;
            ToolStripMenuItem typedMenuBlackListSenderDomain = menuItem_Context_BlackListSenderDomain;
            // The item menu and the group-header menu use the same rule for the block-list entries
            // and separator.
            var anyMenuBlackListPerformableAction = showMoveToJunk && !isReadOnlyFolder;
            typedMenuBlackListSenderDomain.Visible = typedMenuBlackList.Visible = typedMenuBlackListSender.Visible = anyMenuBlackListPerformableAction;

            ToolStripSeparator typedGroupMenuBlackList = menuItem_GroupHeader_Separator_BlackList;
            ToolStripMenuItem typedGroupMenuBlackListSender = menuItem_GroupHeader_BlackListSender;
            ToolStripMenuItem typedGroupMenuBlackListSenderDomain = menuItem_GroupHeader_BlackListSenderDomain;
            var anyGroupMenuBlackListPerformableAction = showMoveToJunk && !isReadOnlyFolder;
            typedGroupMenuBlackListSenderDomain.Visible = typedGroupMenuBlackListSender.Visible = typedGroupMenuBlackList.Visible = anyGroupMenuBlackListPerformableAction;

            // Resend appears in both menus whenever at least one sent message is present.
            menuItem_GroupHeader_Forward_Resend.Visible = menuItem_Context_Resend.Visible = existsArchived;

            ToolStripSeparator typedMenuPrice = menuItem_Context_Separator11;
            ToolStripMenuItem typedMenuPriceMenuItem = menuItem_Context_Properties;
            ToolStripMenuItem typedMenuPriceMenuHeaderItem = menuItem_Context_ShowMailHeader;
            ToolStripMenuItem typedMenuPriceMenuSourceItem = menuItem_Context_ShowMailSource;
            // Properties, Show header, Show source and their separator need either a focused
            // message or a selected one-message conversation. These are the same cases in which
            // the click handlers below find a message.
            bool showXMenu = CurrentItem.Item2 != null || selectedMail != null;

            typedMenuPriceMenuSourceItem.Visible = showXMenu;
            typedMenuPriceMenuHeaderItem.Visible = typedMenuPrice.Visible = typedMenuPriceMenuItem.Visible = showXMenu;

            // AI reply items need both the branding feature flag and the user setting to be
            // enabled.
            menuItem_Context_Reply_ReplyWithAI.Visible = BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) && Program.Settings.EnableArtificialIntelligence;
            menuItem_Context_ReplyAll_ReplyWithAI.Visible = BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) && Program.Settings.EnableArtificialIntelligence;
        }

        private void newToolStripMenuItem_Click(object? sender, EventArgs e)
        {
            try
            {
                // When the list shows a real Folder, the new message is bound to that folder's
                // mail account; otherwise it uses the default new-message form. An
                // InvalidOperationException from creating or showing the form is caught, so the
                // click then does nothing.
                var formForCallback = Folder is Folder ? formSendMail.CreateNew("", ((Folder)Folder).Account.GetBindingAccount<MailAccount>(), null) : formSendMail.CreateNew();

                formForCallback.Show();
            }
            catch (InvalidOperationException)
            {
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // Raising SelectedMessageChanged again on focus makes listeners refresh for the
            // already focused row, even though the selection itself did not change.
            if (DataGrid.FocusedItem != null)
            {
                // Trigger selection, so right part is updated, when getting focus
                SelectedMessageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void menuItem_Context_Export_ExportToCSV_Click(object? sender, EventArgs e)
        {
            // The item menu and group-header export items both call ExportWithGUI with the same
            // arguments, so both export in the same way.
            ExportWithGUI(ControlDataGrid.ExportFormat.CSV, true);
        }

        private void menuItem_Context_Export_ExportToHTML_Click(object? sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.HTML, true);
        }

        private void menuItem_Context_Properties_Click(object? sender, EventArgs e)
        {
            // Prefers the focused message. Otherwise it falls back to the first actionable item,
            // which covers a selected one-message conversation. Nothing happens when neither
            // exists.
            IMail? mail = CurrentItem.Item2;

            mail ??= GetActionableItems(true, false, false, false, null).FirstOrDefault();

            if (mail != null)
            {
                CommonOperations.ShowProperties(this, mail);
            }
        }
        private void menuItem_Context_ShowHeader_Click(object? sender, EventArgs e)
        {
            // Uses the same message choice as Properties, so Show header and Properties open for
            // the same message.
            IMail? mail = CurrentItem.Item2;

            mail ??= GetActionableItems(true, false, false, false, null).FirstOrDefault();

            if (mail != null)
            {
                CommonOperations.ShowHeader(mail);
            }
        }

        private void menuItem_Context_ShowSource_Click(object? sender, EventArgs e)
        {
            // Uses the same message choice again, so Show source stays consistent with Properties
            // and Show header.
            IMail? mail =  CurrentItem.Item2;

            mail ??= GetActionableItems(true, false, false, false, null).FirstOrDefault();

            if (mail != null)
            {
                CommonOperations.ShowSource(mail);
            }
        }

        private void toolStripGroupMenuItemCollapseAll_Click(object sender, EventArgs e)
        {
            // After every group is collapsed, EnsureVisible is called so the grid view still shows
            // the current position.
            DataGrid.CollapseAll();
            DataGrid.EnsureVisible();
    }

        private void toolStripGroupMenuItemExpandAll_Click(object sender, EventArgs e)
        {
            // Expanding can move rows out of view, so EnsureVisible follows here as well.
            DataGrid.ExpandAll();
            DataGrid.EnsureVisible();
        }

        private void toolStripGroupMenuItemExportToCSV_Click(object sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.CSV, true);
        }

        private void toolStripGroupMenuItemExportToHTML_Click(object sender, EventArgs e)
        {
            ExportWithGUI(ControlDataGrid.ExportFormat.HTML, true);
        }

        private void menuItem_Context_EditNote_Click(object? sender, EventArgs e)
        {
            // Opens the note editor. The menu text was already set to Add note or Edit note when
            // the menu opened.
            EditNotes(true);
        }

        private void menuItem_Context_DownloadSelected_Click(object? sender, EventArgs e)
        {
            // Download is only enabled when the user is online and something is selected, so this
            // runs only in those conditions.
            DownloadSelected();
        }

        /// <summary>
        /// Whether the message can be archived: its folder is archivable, or it is in a Gmail
        /// all-mail or label folder and still carries the "\Inbox" label.
        /// </summary>
        private static bool IsSupportedByGmailApi(MailItem mail)
        {
            // Used only by the single-conversation path of the writable scan. The focused-row path
            // repeats the same test inline.
            return mail.Folder.IsArchivableFolder() || mail.Folder.IsGmailAllOrLabelFolder() && mail.CategoryNames.Contains("\\Inbox");
        }
    }
}
