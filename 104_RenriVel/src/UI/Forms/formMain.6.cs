/*
 * Recomputes the enabled, visible, checked and text state of the main window's toolbar buttons and
 * menu items from what the active view currently has selected. It first sets a baseline from
 * whether any item is selected. It then walks the selection of the mail, event, task or contact
 * view, stopping at 1000 items, to gather read-only, flagged, pinned, draft and category-support
 * state. Those values gate groups of commands that are assigned together. A chat-only block sets
 * chat buttons from the selected account, channel and message. Finally it picks the Mark button's
 * icon and gives the Tag button its category source, all inside one suspended layout of the center
 * toolbar.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Common.UI;
using RenriVel.QuickActions;
using RenriVel.Storage.Mail;

namespace RenriVel.UI.Forms
{
    public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
    {
        /// <summary>
        /// Every state written here comes only from the current selection, and nothing is kept
        /// between calls. Later assignments overwrite earlier ones, so the order of the blocks
        /// decides the final state of buttons that are set more than once, such as Delete, Resend
        /// and Snooze.
        /// </summary>
        void updateButtonsEnabledState()
        {

            // Maps a bool onto the toolbar's own visibility enum: false gives Hide and true gives
            // Show. No other value is returned.
            RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility GetVisibility(bool visible)
            {
                if (!visible)
                {
                    return RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Hide;
                }
                else
                {
                    return RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show;
                }
            

            }




            // Layout is suspended so that the many visibility and text changes below lead to one
            // layout pass at ResumeLayout, instead of one per button.
            CenterToolBar.SuspendLayout();


            // False whenever the active view does not implement the items-view interface, so any
            // other view starts with no selection for the generic commands.
            var selectedItems = activeViewControl is Controls.MainViewControls.IItemsViewControl itemsView && itemsView.IsAnyItemSelected();
            


            // Same pattern for printing; only this value decides the Print button near the end.
            var printableItems = activeViewControl is Controls.MainViewControls.IItemsViewControl itemsView2 && itemsView2.CanPrintAll();


            UpdateSummarizeToolbarButtonVisibility();


            // Accumulators filled by the selection loops. The any-style flags start false and
            // allUnread starts true. categoriesSupported starts true, so views other than event,
            // task and contact leave tagging allowed.
            bool flagged = false, flaggedKnown = false, readOnly = false, pinned = false, anyUnread = false, allUnread = true, anyResendable = false, categoriesSupported = true;

            // Baseline: each selection-driven button starts enabled exactly when something is
            // selected. Most of these are reassigned after the per-view loops. This line alone
            // decides the ones that are not, such as Pin, and DeleteChatMessage outside the chat
            // view.
            stripButton_Delete.Enabled =
        stripButton_MoveToFolder.Enabled =
        stripButton_CopyToFolder.Enabled =
        stripButton_Tag.Enabled =
        stripButton_Reply.Enabled =
        stripButton_ReplyAll.Enabled =
        stripButton_ReplyWithAI.Enabled =
        stripButton_ReplyAllWithAI.Enabled =
        stripButton_MoveToInbox.Enabled =
        stripButton_MoveToJunk.Enabled =
        stripButton_Forward.Enabled =
        stripButton_ForwardAsAttachment.Enabled =
        stripButton_ForwardAsOriginal.Enabled =
        stripButton_Edit.Enabled =
        stripButton_Snooze.Enabled =
        stripButton_Resend.Enabled =
        stripButton_WatchForReply.Enabled =
        stripButton_EditNote.Enabled =
        stripButton_MarkAsCompleted.Enabled =
        stripButton_FollowUp.Enabled =
        stripButton_Pin.Enabled =
        stripButton_MarkAsRead.Enabled =
        stripButton_MarkAsUnread.Enabled =
        stripButton_CreateTaskFromMessage.Enabled =
        stripButton_CreateEventFromMessage.Enabled =
        stripButton_DeleteChatMessage.Enabled = 
        selectedItems;

            // Mail view: gathers read, unread, read-only, flagged, pinned and draft state from the
            // selected messages.
            if (activeViewControl is Controls.MainViewControls.ControlMainViewMail mailView)
            {
                // read and unread actions also depend on the selection of unread/read in the mail control
                bool anyRead = false;
                int selectedCount = 0;
                bool anyDrafts = false;

                // The loop can stop before the end of the selection, so not every selected message
                // is necessarily inspected.
                foreach (var message in mailView.SelectedMessagesLimited)
                {
                    selectedCount++;

                    bool messageFlagged = message.Flags.HasFlag(RenriVel.Storage.MailFlags.Flagged);
                    if (message.Flags.HasFlag(RenriVel.Storage.MailFlags.HasBeenRead))
                    {
                        anyRead = true;
                    }
                    else
                    {
                        anyUnread = true;
                    }

                    anyResendable = anyResendable || messageFlagged;
                    allUnread = allUnread && messageFlagged;

                    // Each of these is an or-accumulation. One message in a read-only folder makes
                    // the whole selection read-only, and one flagged or pinned message marks the
                    // selection as flagged or pinned.
                    readOnly = readOnly || message.Folder.IsReadOnly;
                    flagged = flagged || message.Flagged;
                    pinned = pinned || message.IsPinned;
                    bool draft = message.Flags.HasFlag(RenriVel.Storage.MailFlags.Draft);
                    anyDrafts = anyDrafts || draft;
                    
                    // Stops early once flagged, pinned, anyResendable, anyDrafts and readOnly are
                    // all true and allUnread is false. None of those values can change after that
                    // point.
                    if (flagged && pinned && anyResendable && !allUnread && anyDrafts && readOnly)
                    {
                        break;
                    }

                    // Cap at 1000 messages. Instead of reading the rest, the selection is treated
                    // as containing both read and unread messages, so both Mark as read and Mark
                    // as unread stay available. allUnread is cleared so it does not block Snooze.
                    // For example, selecting 5000 messages that are all read still enables Mark as
                    // read.
                    if (selectedCount == 1000)
                    {
                        anyRead = anyUnread = true;
                        allUnread = false;
                        break;
                    }
                    
                }
                
                // The toolbar label is rewritten only when the button sits directly on the bar
                // rather than under More, or when it has no text yet. The menu item label below is
                // always updated. Any draft in the selection switches both to the edit wording
                // instead of the add wording.
                if ((stripButton_EditNote.Visibility == RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show && stripButton_EditNote.Position != RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore) || stripButton_EditNote.Text.IsNullOrEmpty())
                {
                    stripButton_EditNote.Text = anyDrafts ? Resources.UI.Controls_base.EditNote : Resources.UI.Controls_base.AddNote;
                }
                menuItem_Actions_EditNote.Text = anyDrafts ? Resources.UI.Controls_base.EditNote : Resources.UI.Controls_base.AddNote;

                // Resend overrides the baseline here. Its two menu entries are hidden, not just
                // disabled, when anyResendable is false.
                stripButton_Resend.Enabled = menuItem_Actions_Resend.Visible = menuItem_Forward_Resend.Visible = anyResendable;
                // Mark as read needs at least one unread message, and Mark as unread needs at
                // least one read message. A read-only folder in the selection disables both.
                menuItem_Actions_MarkAsRead.Enabled = menuItem_Mark_MarkAsRead.Enabled = selectedItems && !readOnly && anyUnread;
                menuItem_Actions_MarkAsUnread.Enabled = menuItem_Mark_MarkAsUnread.Enabled = selectedItems && !readOnly && anyRead;
            }
            else
            {
                // Views other than mail take their flagged state from getFlaggedState instead of
                // walking the selection.
                getFlaggedState(out flagged, out flaggedKnown);
               
                    // Event view: collects the scheduling accounts of the selected events into a
                    // set, so each account is checked once, and ors the folders' read-only state.
                    if (activeViewControl is Controls.MainViewControls.ControlMainViewEvent eventMainView)
                    {
                    int count = 0;
                    bool exceededLimit = false;
                    HashSet<ISchedulingAccount> accounts = new HashSet<ISchedulingAccount>();

                    foreach (RenriVel.Storage.Application.Event.EventItem item in eventMainView.SelectedItems)
                    {
                        count++;



                        if (item.Folder.Account is ISchedulingAccount account)
                        {
                            accounts.Add(account);
                        }



                        readOnly = readOnly || item.Folder.IsReadOnly;

                        // At 1000 events the loop stops and exceededLimit forces
                        // categoriesSupported to false. Tagging is therefore disabled for very
                        // large selections instead of checking the rest.
                        if (count == 1000)
                        {
                            exceededLimit = true;
                            break;
                        }

                    }

                    // Categories are allowed only when no account in the selection marks event
                    // categories as unsupported.
                    categoriesSupported = !exceededLimit && accounts.Any(a => a.UnsupportedEventFields.HasFlag(RenriVel.Schedule.Event.UnsupportedFields.Category)) == false;

                    }

                    // This test is separate from the event test above. The else-if that follows
                    // chains off this task test, so the contact branch runs whenever the view is
                    // not a task view.
                    if (activeViewControl is Controls.MainViewControls.ControlMainViewTask taskMainView)
                    {
                    int count = 0;
                    bool exceededLimit = false;
                    HashSet<ISchedulingAccount> accounts = new HashSet<ISchedulingAccount>();

                    // OfType skips selected grid rows that are not task items, so those rows
                    // neither count toward the 1000 cap nor affect read-only.
                    foreach (RenriVel.Storage.Application.Task.TaskItem item in taskMainView.DataGrid.SelectedItems.OfType<RenriVel.Storage.Application.Task.TaskItem>())
                    {
                        count++;



                        if (item.Folder.Account is ISchedulingAccount account)
                        {
                            accounts.Add(account);
                        }

                        readOnly = readOnly || item.Folder.IsReadOnly;

                        if (count == 1000)
                        {
                            exceededLimit = true;
                            break;
                        }

                    }

                    // Example: two tasks from accounts A and B, where B lists Category among its
                    // unsupported task fields. Any is true, so categoriesSupported becomes false.
                    // An empty selection gives Any false and keeps it true.
                    categoriesSupported = !exceededLimit && accounts.Any(a => a.UnsupportedTaskFields.HasFlag(RenriVel.Schedule.Task.UnsupportedFields.Category)) == false;


                    }
                    else if (activeViewControl is Controls.MainViewControls.ControlMainViewContact contactView)
                    {
                        // Contact view: same counting and cap, but over contact accounts and their
                        // contact field support.
                        int count = 0;
                        bool exceededLimit = false;
                        HashSet<IContactAccount> accounts = new HashSet<IContactAccount>();

                        foreach (RenriVel.Storage.Application.Contact.ContactItem item in contactView.DataGrid.SelectedItems.OfType<RenriVel.Storage.Application.Contact.ContactItem>())
                        {
                            count++;



                            if (item.Folder.Account is IContactAccount account)
                            {
                                accounts.Add(account);
                            }

                            // Folders flagged ReadOnly are handled as read-only for
                            // every command gated on readOnly.
                            if (item.Folder.Flags.HasFlag(Storage.FolderFlags.ReadOnly))
                            {
                                readOnly = true;
                            }

                            // Read-only can be reached either through the ReadOnly folder flag
                            // above or through IsReadOnly; either one is enough.
                            readOnly = readOnly || item.Folder.IsReadOnly;

                            if (count == 1000)
                            {
                                exceededLimit = true;
                                break;
                            }

                        }

                        categoriesSupported = !exceededLimit && accounts.Any(a => a.UnsupportedContactFields.HasFlag(RenriVel.Contact.UnsupportedFields.Category)) == false;
                    }
                
            }
            

            // Snooze is reassigned after the loops so it also depends on allUnread. For views
            // other than mail, allUnread keeps its initial true, which leaves Snooze disabled
            // there.
            stripButton_Snooze.Enabled = selectedItems && !allUnread && !readOnly;

            // Commands that change items need a selection with no read-only folder in it. This
            // overrides the baseline for Delete, the move buttons, FollowUp, EditNote and the Mark
            // buttons.
            stripButton_Delete.Enabled =
                menuItem_Actions_MoveToFolder.Enabled =
                stripButton_MoveToFolder.Enabled =
                stripButton_MoveToInbox.Enabled =
                stripButton_MoveToJunk.Enabled =
                stripButton_FollowUp.Enabled =
                stripButton_EditNote.Enabled =
                stripButton_MarkAsRead.Enabled =
                stripButton_MarkAsUnread.Enabled =
                menuItem_Edit_Cut.Enabled =
                menuItem_Actions_QuickMove.Enabled =
                menuItem_Actions_Pin.Enabled =
                menuItem_Actions_FollowUp.Enabled =
                menuItem_Actions_Delete.Enabled =
                menuItem_Actions_Snooze.Enabled =
                menuItem_Actions_MarkCompleted.Enabled = selectedItems && !readOnly;

            // Commands that only read, copy or answer the selection need just a selection, so they
            // stay enabled for items in read-only folders.
            menuItem_Actions_CopyToFolder.Enabled =
                stripButton_CopyToFolder.Enabled =
                menuItem_Actions_Reply.Enabled =
                stripButton_Reply.Enabled =
                menuItem_Actions_ReplyAll.Enabled =
                stripButton_ReplyAll.Enabled =
                stripButton_ReplyWithAI.Enabled =
                stripButton_ReplyAllWithAI.Enabled =
                stripButton_Forward.Enabled =
                stripButton_ForwardAsAttachment.Enabled =
                stripButton_ForwardAsOriginal.Enabled =
                stripButton_Edit.Enabled =
                stripButton_WatchForReply.Enabled =
                stripButton_MarkAsCompleted.Enabled =
                stripButton_CreateTaskFromMessage.Enabled =
                stripButton_CreateEventFromMessage.Enabled =
                stripButton_QuickActions.Enabled =
                menuItem_Actions_Format.Enabled =
                menuItem_Actions_Meeting.Enabled =
                menuItem_Actions_WatchForReply.Enabled =
                menuItem_Actions_EditNote.Enabled =
                menuItem_Actions_Rule.Enabled =
                menuItem_Actions_Task.Enabled =
                menuItem_Actions_Forward.Enabled =
                menuItem_Actions_QuickCopy.Enabled = selectedItems;

            // Hidden outside the chat view. Inside it, this is set again below from whether an
            // account is selected.
            stripButton_ChatChangeStatus.Visibility = GetVisibility(activeViewControl is Controls.MainViewControls.ControlMainViewChat);
            if (activeViewControl is RenriVel.UI.Controls.MainViewControls.ControlMainViewChat controlMainViewChat) {

                var account = controlMainViewChat.SelectedAccount;


                // With no selected account, channel support is false and both action sets fall
                // back to an empty flag value. Every HasFlag check below then yields false.
                bool channelsSupported = account?.SupportsChannels() ?? false;

                // Share, Save and Remind me are hidden in every case here, while their Enabled
                // state is still computed below.
                stripButton_ChatShareMessage.Visibility = GetVisibility(false);                
                
                // A draft message is treated as no selected message. Message actions and the reply
                // checks are then computed as if nothing were selected.
                var message = controlMainViewChat.SelectedMessage;
                if (message is not null && message.Flags.HasFlag(RenriVel.IM.IMFlags.Draft))
                    message = null;

                // The selected channel is passed to the helper only when it is a contact item;
                // otherwise the helper receives null.
                var channelActions = account?.GetSupportedChannelActions(IMAccountExtensions.GetChannelInfoOrEmpty(controlMainViewChat.SelectedChannel as RenriVel.Storage.Application.Contact.ContactItem), null) ?? (RenriVel.Contact.ChatChannelActionType)0;



                stripButton_ChatSaveMessage.Visibility = GetVisibility(false);
                stripButton_ChatRemindMeMessage.Visibility = GetVisibility(false);
                
                var messageActions = account?.GetSupportedMessageActions(message) ?? (RenriVel.ChatMessageActionType)0;

                // These visibilities change only when an account exists. Without one, they keep
                // whatever state the previous call left.
                if (account != null)
                {
                    stripButton_DeleteChatMessage.Visibility = GetVisibility(channelActions.HasFlag(RenriVel.Contact.ChatChannelActionType.DeleteMessage));

                    stripButton_ChatAddReaction.Visibility = GetVisibility(channelActions.HasFlag(RenriVel.Contact.ChatChannelActionType.Reactions));
                    stripButton_ChatThreadReply.Visibility = GetVisibility(channelsSupported);
                    stripButton_ChatInviteMemberMessage.Visibility = GetVisibility(channelsSupported);

                    UpdateChatAccountStatus();
                }


                // These roster-style buttons are shown only for Jabber accounts. They are hidden
                // for any other account type and when no account is selected.
                var status = GetVisibility(account is RenriVel.Protocols.Jabber.JabberAccount);
                stripButton_ChatAuthorizationRequests.Visibility = status;
                stripButton_ChatFileTransfers.Visibility = status;
                stripButton_ChatAddContacts.Visibility = status;
                stripButton_ChatShowProfile.Visibility = status;


                stripButton_ChatChangeStatus.Visibility = GetVisibility(account != null);



                // An account with no supported states, or no account at all, hides every status
                // menu item. The separator and the status-text item depend only on an account
                // being present.
                var imStatuses = account?.SupportedStates ?? [];

                menuItem_ChatStatus_Online.Visible = imStatuses.Contains(RenriVel.IM.OnlineStatus.Online);
                menuItem_ChatStatus_FreeForChat.Visible = imStatuses.Contains(RenriVel.IM.OnlineStatus.FreeForChat);
                menuItem_ChatStatus_Away.Visible = imStatuses.Contains(RenriVel.IM.OnlineStatus.Away);
                menuItem_ChatStatus_NotAvailable.Visible = imStatuses.Contains(RenriVel.IM.OnlineStatus.NotAvailable);
                menuItem_ChatStatus_DoNotDisturb.Visible = imStatuses.Contains(RenriVel.IM.OnlineStatus.DoNotDisturb);
                menuItem_ChatStatus_Offline.Visible = imStatuses.Contains(RenriVel.IM.OnlineStatus.Offline);
                menuItem_ChatStatus_Separator1.Visible = account != null;
                menuItem_ChatStatus_ChangeStatusText.Visible = account != null;



                // Only ordinary messages count: system and draft messages keep reply and share
                // disabled.
                bool showChatMessageActions = message is not null && 
                    !message.Flags.HasFlag(RenriVel.IM.IMFlags.System) &&
                    !message.Flags.HasFlag(RenriVel.IM.IMFlags.Draft);


                // Chat message action buttons

                stripButton_DeleteChatMessage.Enabled = messageActions.HasFlag(RenriVel.ChatMessageActionType.DeleteMessage);

                // Reply-in-thread needs an ordinary message, a contact channel, and the account's
                // permission for that contact's primary IM. Comparing with true makes a null
                // account give false.
                stripButton_ChatThreadReply.Enabled =
                    showChatMessageActions &&
                    controlMainViewChat.SelectedChannel is RenriVel.Storage.Application.Contact.ContactItem contact &&
                    controlMainViewChat.SelectedAccount?.CanReplyToMessage(contact.PrimaryIM) == true;

                stripButton_ChatAddReaction.Enabled = messageActions.HasFlag(RenriVel.ChatMessageActionType.Reactions);
                    
                stripButton_ChatShareMessage.Enabled =
                    showChatMessageActions && channelsSupported;
                stripButton_ChatSaveMessage.Enabled = messageActions.HasFlag(RenriVel.ChatMessageActionType.SaveMessage);
                stripButton_ChatRemindMeMessage.Enabled = messageActions.HasFlag(RenriVel.ChatMessageActionType.RemindMe);

                // Invite needs the channel action and a selected channel. Below, it is also
                // disabled when the selected contact is a room, even if the account supports
                // inviting.
                stripButton_ChatInviteMemberMessage.Enabled = channelActions.HasFlag(RenriVel.Contact.ChatChannelActionType.InviteChannelMember) &&
                    controlMainViewChat.SelectedChannel is not null;

                if (stripButton_ChatInviteMemberMessage.Enabled)
                {
                    if (controlMainViewChat.SelectedChannel is RenriVel.Storage.Application.Contact.ContactItem contactItem)
                    {
                        stripButton_ChatInviteMemberMessage.Enabled =
                            contactItem.PrimaryIM!.EnsureNotNull().ContactType != RenriVel.Contact.IMContactType.Room;
                    }
                }
              
            }

            // Archive only makes sense with selected items.
            if (!selectedItems)
            {
                stripButton_Archive.Enabled = false;
            }

            // Tag commands need category support from the per-view loops as well as a writable
            // selection. For mail and chat views, categoriesSupported stays at its initial true.
            stripButton_Tag.Enabled =
                menuItem_Actions_Tag.Enabled =
                menuItem_Actions_QuickTag.Enabled =
                menuItem_Actions_RemoveAllTags.Enabled = categoriesSupported && selectedItems && !readOnly;

            // We want the Mark button to be enabled only when there
            // are any menu items to show.
            var available = stripButton_Mark.DropDownItems.Cast<ToolStripItem>().Where(x => x.Available);
            // For a writable selection, Mark is enabled only if some drop-down item is Available
            // or the categories menu sits under it. The query is enumerated twice, once for Count
            // and once for FirstOrDefault.
            stripButton_Mark.Enabled = !readOnly && selectedItems &&
                (available.Count() > 0 || IsCategoriesMenuUnderMarkButton);
            // The icon follows the first available drop-down item, matched against a fixed list.
            // With no matching item, it shows the tag icon if categories sit under Mark, and the
            // generic Mark icon otherwise. For example, if Follow up is hidden and Mark as read is
            // the first available item, the Read icon is used.
            var firstAvailable = available.FirstOrDefault();
            if (firstAvailable == menuItem_Mark_FollowUp)
            {
                stripButton_Mark.ImageList = MultiResImageResources.FlagOutline;
            }


            else if (firstAvailable == menuItem_Mark_MarkAsRead)
            {
                stripButton_Mark.ImageList = MultiResImageResources.Read;
            }
            else if (firstAvailable == menuItem_Mark_MarkAsUnread)
            {
                stripButton_Mark.ImageList = MultiResImageResources.Unread;
            }
            else if (firstAvailable == menuItem_Mark_MoveToJunk)
            {
                stripButton_Mark.ImageList = MultiResImageResources.Junk;
            }
            else if (firstAvailable == menuItem_Mark_MoveToInbox)
            {
                stripButton_Mark.ImageList = MultiResImageResources.MoveToInbox;
            }
            else if (firstAvailable == menuItem_Mark_MoveToArchive)
            {
                stripButton_Mark.ImageList = MultiResImageResources.Archive;
            }
            else if (IsCategoriesMenuUnderMarkButton)
            {
                stripButton_Mark.ImageList = MultiResImageResources.TagOutline;
            }
            else
            {
                stripButton_Mark.ImageList = MultiResImageResources.Mark;
            }

            stripButton_Print.Enabled = printableItems;

            // Checked states come from the or-accumulated flags. One flagged item in the selection
            // checks Follow up, and one pinned message checks Pin.
            menuItem_Mark_FollowUp.Checked = stripButton_FollowUp.Checked = flagged;
            stripButton_Pin.Checked = pinned;

            // The Tag button receives the categorizable control's selected categories, the current
            // item type, and the current folder's account when that account supports categories.
            // With no such control, a typed null is passed; the cast selects the
            // ICategorizableItem overload.
            RenriVel.Storage.Application.ItemType type = CurrentItemType();
            var control = getCategorizableControl();
            if (control is not null)
            {
                stripButton_Tag.SetSource(control.SelectedCategoriesItems, type, currentlySelectedFolder?.Account as RenriVel.Accounts.ICategoryAccount);
            }
            else
            {


                stripButton_Tag.SetSource((RenriVel.Storage.Application.ICategorizableItem)null, type, currentlySelectedFolder?.Account as RenriVel.Accounts.ICategoryAccount);
            }

            // Pairs with SuspendLayout at the start, so the toolbar lays out once with all changes
            // applied.
            CenterToolBar.ResumeLayout();

        }

    }
}
