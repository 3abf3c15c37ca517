/*
 * Handles the actions and context menus of the mail display control, its attachment strip, zoom,
 * find, translation and category editing, mostly by handing work to shared helpers and to
 * JavaScript run in the embedded browser page. Most action handlers read the message id kept in
 * menuActions.Tag, while the watch-for-reply and category members work on contextMenuMailItem.
 * Attachments travel one way and back: loadAttachments fetches them off the UI thread, and
 * addAttachments numbers them into the message's AttachmentIDs and writes "messageId/number" ids
 * into the page. The id-parsing helpers turn such ids back into Attachment objects, so they find
 * nothing for a message until addAttachments has run for it.
 */
using System.Globalization;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Common.UI.Preview;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Contact;
using RenriVel.ErrorReporter;
using RenriVel.HtmlOperations;
using RenriVel.Licensing.Restrictions;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Smtp;
using RenriVel.QuickActions;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.UI.Commands;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.UI.MailDetail;
using RenriVel.UI.Notifications;
using RenriVel.UI.Rules;
using RenriVel.UI.Tasks;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using RenriVel.Utils.Threading;


namespace RenriVel.UI.Controls.ControlMessageDetail
{
    /// <summary>
    /// Display an email
    /// </summary>
    public partial class ControlMessageDetail
        : AutomationViewUserControl,
          IUIDispatcher,
          ICategoryGroupEditable,
          IMailDetailView
    {
        
        ///////////////////////////////
        //
        // Private Methods
        //
        
        /// <summary>
        /// On action menu item available actions drop down opening.
        /// </summary>
        private void menuItem_Actions_WatchForReply_DropDownOpening(object? sender, EventArgs e)
        {
            // The menu opens for one mail item, so contextMenuMailItem must already be set. The
            // null-forgiving operator assumes this.
            var mailItem = this.contextMenuMailItem!;

            // NotifyWhenReplied uses DateTime.MinValue as its marker for "watching for a reply".
            // NotifyWhenNotReplied holds the moment of the reminder, or null when no reminder is
            // set.
            var previousNotificationOnMatchingReply = mailItem.NotifyWhenReplied;
            var previousNotificationOnMissingReply = mailItem.NotifyWhenNotReplied;

            // The item is checked only when the marker is exactly DateTime.MinValue. A null value
            // or any other date leaves it unchecked.
            this.menuItem_Actions_WatchForReply_NotifyWhenReplied.Checked = previousNotificationOnMatchingReply.HasValue && previousNotificationOnMatchingReply == DateTime.MinValue;
            // These two items are mutually exclusive: exactly one of them is checked, depending on
            // whether a no-reply reminder time exists.
            this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_NoNotification.Checked = !previousNotificationOnMissingReply.HasValue;
            this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Checked = previousNotificationOnMissingReply.HasValue;

            if (previousNotificationOnMissingReply.HasValue)
            {
                // The current-setting item and its separator are shown together or hidden
                // together.
                this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible =
                    this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = true;
                // The stored reminder time is converted to local time before formatting, so the
                // menu text shows the user's own clock.
                this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Text = previousNotificationOnMissingReply.Value.ToLocalTime().ToDayAndTimeFormatString();
                // Returning here skips the hiding below, which applies only when no reminder is
                // set.
                return;
            }

            this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_CurrentSetting.Visible =
                this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_SeparatorCurrentSetting.Visible = false;
        }

        private void menuItem_Actions_WatchForReply_NotifyWhenNotReplied_DropDownOpening(object? sender, EventArgs e)
        {
            // This computes the moment the "later today" option would fire, using the same helper
            // that applies the option.
            var notifyTime = RenriVel.Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(RenriVel.Reminders.Common.MailNotificationNotifyWhenNotRepliedOptions.LaterToday);
           
            // "Later today" is offered only while that moment still falls on the current day. When
            // it would roll past the end of the day, the item is hidden. The day numbers of the
            // computed time and of the current UTC time are compared, not full dates.
            this.menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday.Visible = notifyTime.Day == DateTime.UtcNow.Day;
        }

        /// <summary>
        /// On Action Item Watch for Reply click.
        /// </summary>
        private void menuItem_Actions_WatchForReply_Click(object? sender, EventArgs e)
        {
            // The Checked state read here is the state before the click, so an unchecked item
            // means the user is turning watching on. The license check runs only in that case, and
            // switching watching off is never restricted.
            if (!this.menuItem_Actions_WatchForReply_NotifyWhenReplied.Checked &&
                Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.WatchForReply, true))
            {
                return;
            }

            // Turning on stores the MinValue marker. Turning off clears the field to null.
            this.contextMenuMailItem!.NotifyWhenReplied = !this.menuItem_Actions_WatchForReply_NotifyWhenReplied.Checked ? DateTime.MinValue : null;

            // Every main mail window is updated, not only the one hosting this control.
            foreach (var mainForm in UIUtils.FindMainForms(ItemType.Mail))
            {
                if (!this.menuItem_Actions_WatchForReply_NotifyWhenReplied.Checked)
                {
                    // Watching was just enabled, so the reply-notification folder is shown.
                    mainForm.ShowSpecialFolder(SpecialFolderType.ReplyNotification);
                }
                else
                {
                    // Watching was just disabled. The folder is hidden only when no other watched
                    // message remains in it.
                    mainForm.HideSpecialFolderIfEmpty(SpecialFolderType.ReplyNotification);
                }
            }
        }

        /// <summary>
        /// On action menu item reply click.
        /// </summary>
        private void menuItem_Actions_Reply_Click(object? sender, EventArgs e)
        {
            // menuActions.Tag holds the id of the message the actions menu was opened for. The "as
            // string" cast yields null if the tag is anything else, and the called methods receive
            // that null.
            this.reply(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item reply with tone click.
        /// </summary>
        private void menuItem_Actions_Reply_ReplyWithAI_Click(object? sender, EventArgs e)
        {
            // Reply and Reply-all with AI share menuItem_ReplyWithAI and differ only in the action
            // type they pass.
            this.menuItem_ReplyWithAI(menuActions.Tag as string, RenriVel.UI.Mail.CommonOperations.MailActionType.ReplyWithAI, sender, e);
        }
        
        /// <summary>
        /// On action menu item 'Reply With Prompt' click.
        /// </summary>
        private void menuItem_Actions_Reply_ReplyWithPrompt_Click(object? sender, EventArgs e)
        {
            // The prompt variant goes straight to PerformMailAction with its own action type
            // instead of through a dedicated reply method.
            PerformMailAction(this.menuActions.Tag as string, RenriVel.UI.Mail.CommonOperations.MailActionType.ReplyWithPrompt);
        }

        /// <summary>
        /// On action menu item reply all click.
        /// </summary>
        private void menuItem_Actions_ReplyAll_Click(object? sender, EventArgs e)
        {
            this.replyAll(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item reply all with tone click.
        /// </summary>
        private void menuItem_Actions_ReplyAll_ReplyWithAI_Click(object? sender, EventArgs e)
        {
            this.menuItem_ReplyWithAI(menuActions.Tag as string, RenriVel.UI.Mail.CommonOperations.MailActionType.ReplyAllWithAI, sender, e);
        }

        /// <summary>
        /// On action menu item 'Reply all With Prompt' click.
        /// </summary>
        private void menuItem_Actions_ReplyAll_ReplyWithPrompt_Click(object? sender, EventArgs e)
        {
            PerformMailAction(this.menuActions.Tag as string, RenriVel.UI.Mail.CommonOperations.MailActionType.ReplyAllWithPrompt);
        }

        /// <summary>
        /// On action menu item forward click.
        /// </summary>
        private void menuItem_Actions_Forward_Click(object? sender, EventArgs e)
        {
            this.forward(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item forward as original click.
        /// </summary>
        private void menuItem_Actions_ForwardAsOriginal_Click(object? sender, EventArgs e)
        {
            this.forwardAsOriginal(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item resend click.
        /// </summary>
        private void menuItem_Actions_Resend_Click(object? sender, EventArgs e)
        {
            this.Resend(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item forward as attachment click.
        /// </summary>
        private void menuItem_Actions_ForwardAsAttachment_Click(object? sender, EventArgs e)
        {
            this.forwardAsAttachment(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item delete click.
        /// </summary>
        private void menuItem_Actions_Delete_Click(object? sender, EventArgs e)
        {
            this.delete(this.menuActions.Tag as string);
        }

        private void menuItem_Actions_CreateTaskFromMessage_Click(object? sender, EventArgs e)
        {
            this.createTask(this.menuActions.Tag as string);
        }

        private void menuItem_Actions_CreateMeetingFromMessage_Click(object? sender, EventArgs e)
        {
            this.createMeeting(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item view source click.
        /// </summary>
        private void menuItem_Actions_ViewMailSource_Click(object? sender, EventArgs e)
        {
            this.viewSource(this.menuActions.Tag as string);
        }
        
        /// <summary>
        /// On action menu item view header click.
        /// </summary>
        private void menuItem_Actions_ViewMailHeader_Click(object? sender, EventArgs e)
        {
            this.viewHeader(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item follow up click.
        /// </summary>
        private void menuItem_Actions_FollowUp_Click(object? sender, EventArgs e)
        {
            this.followUp(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item pin click.
        /// </summary>
        private void menuItem_Actions_Pin_Click(object? sender, EventArgs e)
        {
            this.Pin(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item mark as read click.
        /// </summary>
        private void menuItem_Actions_MarkAsRead_Click(object? sender, EventArgs e)
        {
            this.markAsRead(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item mark as unread click.
        /// </summary>
        private void menuItem_Actions_MarkAsUnread_Click(object? sender, EventArgs e)
        {
            this.markAsUnread(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item print click.
        /// </summary>
        private void menuItem_Actions_Print_Click(object? sender, EventArgs e)
        {
            this.print(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item save as click.
        /// </summary>
        private async void menuItem_Actions_SaveAs_Click(object sender, EventArgs e)
        {
            // The handler is async void so the menu click returns at once while saving goes on.
            await this.SaveAsAsync(this.menuActions.Tag as string);
        }
        
        /// <summary>
        /// On action menu item save attachments click.
        /// </summary>
        private async void menuItem_Actions_SaveAttachments_Click(object sender, EventArgs e)
        {
            // Nothing happens when the tagged message is no longer among the shown mails.
            if (this.tryGetMail(menuActions.Tag as string, out var mail))
            {
                // This saves only the attachments already registered for the message. Those are
                // the ones addAttachments put into AttachmentIDs.
                await RenriVel.UI.Mail.CommonOperations.SaveAttachmentsAsync(this.GetDialogOwner(), mail.AttachmentIDs.Values);
            }
        }

        /// <summary>
        /// On action menu item collapse all click.
        /// </summary>
        private void menuItem_Actions_CollapseAll_Click(object? sender, EventArgs e)
        {
            // Folding is done by a function inside the page script, not by the control.
            // ExecuteJavaScriptWithTest is the same route used for zoom and the attachment strip.
            this.ExecuteJavaScriptWithTest("collapseAll();");
        }

        /// <summary>
        /// On action menu item expand all click.
        /// </summary>
        private void menuItem_Actions_ExpandAll_Click(object? sender, EventArgs e)
        {
            this.ExecuteJavaScriptWithTest("expandAll();");
        }

        /// <summary>
        /// On action menu item properties click.
        /// </summary>
        private void menuItem_Actions_Properties_Click(object? sender, EventArgs e)
        {
            this.viewProperties(this.menuActions.Tag as string);
        }

        /// <summary>
        /// On action menu item move to folder click.
        /// </summary>
        private void menuItem_Actions_MoveToFolder_Click(object? sender, EventArgs e)
        {
            this.moveOrCopyToFolder(this.menuActions.Tag as string, true);
        }

        /// <summary>
        /// On action menu item move to junk click.
        /// </summary>
        private void menuItem_Actions_MoveToJunk_Click(object? sender, EventArgs e)
        {
            // The plain "Move to junk" entry behaves exactly like its "just move" sub-item.
            menuItem_Actions_MoveToJunk_MoveToJunk_Click(sender, e);
        }
        
        /// <summary>
        /// On action menu item move to junk, move to junk click.
        /// </summary>
        private void menuItem_Actions_MoveToJunk_MoveToJunk_Click(object? sender, EventArgs e)
        {
            this.MoveToJunk(this.menuActions.Tag as string, MoveToSpamCommand.MoveToSpamType.JustMove);
        }
        
        /// <summary>
        /// On action menu item move to junk, 'Move and Blacklist Email' click.
        /// </summary>
        private void menuItem_Actions_MoveToJunk_MoveAndBlacklistEmail_Click(object? sender, EventArgs e)
        {
            this.MoveToJunk(this.menuActions.Tag as string, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail);
        }
        
        /// <summary>
        /// On action menu item move to junk, 'Move and Blacklist Domain' click.
        /// </summary>
        private void menuItem_Actions_MoveToJunk_MoveAndBlacklistDomain_Click(object? sender, EventArgs e)
        {
            this.MoveToJunk(this.menuActions.Tag as string, MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain);
        }

        /// <summary>
        /// On action menu item copy to folder click.
        /// </summary>
        private void menuItem_Actions_CopyToFolder_Click(object? sender, EventArgs e)
        {
            this.moveOrCopyToFolder(this.menuActions.Tag as string, false);
        }

        private void menuItem_Actions_MoveToArchive_Click(object? sender, EventArgs e)
        {
            // Unlike the other actions, archiving takes no message id from the menu tag.
            MoveToArchive();
        }

        private void menuItem_Actions_OpenDraft_Click(object? sender, EventArgs e)
        {
            // A draft can be opened only when the display info is backed by a stored MailItem.
            if (this.tryGetMail(menuActions.Tag as string, out var mail)
                && mail.MailItem is not null)
            {
                RenriVel.UI.Mail.CommonOperations.Open(this, null, ViewModifiers.Default, null, mail.MailItem);
            }
        }

        private void webBrowser_ZoomChanged(object? sender, EventArgs e)
        {
            // Listeners of this control's ZoomChanged event hear about every zoom change the
            // browser reports.
            this.ZoomChanged?.Invoke(this, EventArgs.Empty);
        }

        private void webBrowser_ZoomChanging(object? sender, ZoomChangingEventArgs e)
        {
            // Marking the event handled keeps the browser from applying the zoom itself. The page
            // scales its content through setZoom instead.
            e.Handled = true;

            // The percentage becomes a factor. For example, NewValue 125 gives "1.25", and the
            // invariant culture keeps the decimal point from turning into a comma on some locales.
            this.ExecuteJavaScriptWithTest("setZoom(" + (e.NewValue / 100f).ToString(CultureInfo.InvariantCulture) + "); ");
        }

        private string getDisplayNameForContact(string displayText)
        {
            // When the text parses as a display-form address with a name, only the name part is
            // returned.
            if (MailAddress.TryCreateFromDisplay(displayText, out var mailAddress))
            {
                return mailAddress.Name;
            }

            // Text that does not parse comes back unchanged.
            return displayText;
        }

        /// <summary>
        /// Returns list of attachments and their IDs.
        /// </summary>
        private Dictionary<Attachment, string> GetAttachmentsWithIdsFromAttachmentIds(string? attachmentIDs)
        {
            // Null or empty input gives an empty dictionary, never null.
            if (string.IsNullOrEmpty(attachmentIDs))
            {
                return new Dictionary<Attachment, string>();
            }

            // The input is a ';'-separated list of ids in the "messageId/attachmentKey" form that
            // addAttachments writes into the page.
            var ids = attachmentIDs.Split(';');

            if (ids.Length > 0)
            {
                // The position of the first '/' is found in the first id only and reused for every
                // id. All ids are therefore expected to name the same message, with a prefix of
                // the same length.
                var separatorIndex = ids[0].IndexOf("/", StringComparison.Ordinal);
                var messageId = ids[0].Substring(0, separatorIndex);

                // An unknown message id yields an empty result.
                if (this.tryGetMail(messageId, out var mailInfo))
                {
                    Dictionary<Attachment, string> listOfAttachments = new();
                    foreach (var id in ids)
                    {
                        // The part after the '/' is the key under which addAttachments registered
                        // the attachment. For example, "m1/2" gives key "2".
                        var clipUri = id.Substring(separatorIndex + 1);
                        // Keys with no registered attachment are skipped silently.
                        if (mailInfo.AttachmentIDs.TryGetValue(clipUri, out var attachment))
                        {
                            // Each Attachment maps to the full page id it came from. If the same
                            // attachment appears twice, the later id replaces the earlier one.
                            listOfAttachments[attachment] = id;
                        }
                    }
                    return listOfAttachments;
                }
            }

            return new Dictionary<Attachment, string>();
        }

        private List<Attachment> getAttachmentsFromAttachmentIds(string? attachmentIDs)
        {
            // Only the attachments are kept, without their page ids. The order follows the
            // dictionary's enumeration.
            return GetAttachmentsWithIdsFromAttachmentIds(attachmentIDs).Keys.ToList();
        }

        /// <summary>
        /// The message is resolved from the first id's prefix alone. The remaining ids are not
        /// examined.
        /// </summary>
        private MailDisplayInfo? getMailDisplayInfoFromAttachmentIds(string? attachmentIDs)
        {
            if (string.IsNullOrEmpty(attachmentIDs))
            {
                return null;
            }

            var ids = attachmentIDs.Split(';');

            if (ids.Length > 0)
            {
                var separatorIndex = ids[0].IndexOf("/", StringComparison.Ordinal);
                var messageId = ids[0].Substring(0, separatorIndex);

                if (tryGetMail(messageId, out var mailInfo))
                {
                    return mailInfo!;
                }
            }

            return null;
        }

        /// <summary>
        /// Once the frame of the message shown under <paramref name="messageId"/> has loaded, loads the
        /// message's attachments for the view it is shown in and lists them in the message's block.
        /// </summary>
        internal void loadAttachments(string? messageId)
        {
            // A message that is not shown here is ignored.
            if (!this.tryGetMail(messageId, out MailDisplayInfo? info))
                return;

            // The token belongs to this message's display, so a later reload or removal of the
            // message can stop the pending work.
            System.Threading.CancellationToken ct = this.GetMessageCancellationToken(messageId!);
            // Loading runs on the thread pool. Passing the token to Task.Run also prevents the
            // task from starting if the token is already cancelled.
            _ = System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    var attachments = await RenriVel.UI.Attachments.MailAttachmentExtensions.LoadAttachmentsAsync(info!.Mail, info.View);
                    // The result is discarded if the message was cancelled meanwhile, and an empty
                    // list adds no strip. addAttachments touches the page, so it is posted back to
                    // the UI thread.
                    if (!ct.IsCancellationRequested && attachments.Count > 0)
                        this.SafeBeginInvoke(() => this.addAttachments(messageId!, attachments));
                }
                catch (Exception) { }
            }, ct);
        }

        /// <summary>
        /// Registers the attachments under the ids "0", "1", ... (the page knows them as "messageId/id")
        /// and shows their names and sizes in the message's attachment strip, between header and body.
        /// </summary>
        private void addAttachments(string messageId, IEnumerable<Attachment> attachments)
        {
            // The message is looked up again because it may have left the view between loading and
            // this call.
            if (!this.tryGetMail(messageId, out MailDisplayInfo? info))
                return;

            // Clearing first restarts numbering at "0" and drops ids from an earlier load of the
            // same message.
            info!.AttachmentIDs.Clear();
            var html = new StringBuilder("<div class='attachments_container'>");
            foreach (Attachment att in attachments)
            {
                // The next id is the current count, so ids run "0", "1", "2" in enumeration order.
                // For example, the third attachment of message "m1" gets id "2" and page id
                // "m1/2".
                string id = info.AttachmentIDs.Count.ToString(CultureInfo.InvariantCulture);
                info.AttachmentIDs[id] = att;
                // The page id and the display name are HTML-encoded. An attachment without a name
                // shows the unnamed-attachment text.
                html.Append("<div class='attachment' id='").Append(System.Net.WebUtility.HtmlEncode(messageId + "/" + id)).Append("'>")
                    .Append(System.Net.WebUtility.HtmlEncode(att.DisplayName ?? Controls_base.UnnamedAttachment))
                    .Append(att.Size != -1 ? " (" + BaseTextHelpers.SizeToString(att.Size) + ")" : string.Empty).Append("</div>");
            }
            html.Append("</div>");

            // The script finds the element whose id is the message id and does nothing if it is
            // missing. It removes an existing strip so repeated calls never stack, and inserts the
            // new one before the message's iframe. Both the id and the built HTML are
            // JavaScript-string-encoded before being embedded.
            this.ExecuteJavaScriptWithTest("(function(){var d=document.getElementById('" + JsUtils.JavaScriptStringEncode(messageId)
                + "');if(!d)return;var o=d.querySelector('.attachments');if(o)o.parentNode.removeChild(o);var a=document.createElement('div');"
                + "a.className='additional_info attachments';a.innerHTML='" + JsUtils.JavaScriptStringEncode(html.ToString())
                + "';d.insertBefore(a,d.querySelector('iframe'));})();");
        }
        
        ///////////////////////////////
        //
        // Protected Methods
        //

        /// <summary>
        /// Shows ask mail editing dialog.
        /// </summary>
        protected bool AskMailEdit()
        {
            // When the setting is off, no dialog is shown and editing is allowed.
            if (Program.Settings.AskBeforeMailModification)
            {
                var taskDialog = new TaskDialog();
                taskDialog.Content = global::RenriVel.Resources.UI_base.AskModifyEmail;
                taskDialog.MainIcon = MessageBoxIcon.Question;
                taskDialog.WindowTitle = Controls_base.Confirmation;
                taskDialog.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
                // Yes is the default button, so pressing Enter confirms the edit.
                taskDialog.DefaultButton = (int)DialogResult.Yes;
                taskDialog.VerificationFlagChecked = false;
                taskDialog.VerificationText = Controls_base.DontAskMeAgain;

                // The "don't ask again" box is applied only on Yes. With the box checked, the
                // setting turns off, and later calls return true at once.
                if (taskDialog.Show(this.GetDialogOwner()) == (int)DialogResult.Yes)
                {
                    Program.Settings.AskBeforeMailModification = !taskDialog.VerificationFlagChecked;
                    return true;
                }

                // No, or closing the dialog, refuses the edit and leaves the setting unchanged.
                return false;
            }

            return true;
        }
        
        ///////////////////////////////
        //
        // Event Handlers
        //
        
        private void menuItem_Context_Classification_DropDownOpening(object? sender, EventArgs e)
        {
            // The handler serves any classification submenu, and the owning menu's Tag is read to
            // find the message.
            if (sender is not ToolStripMenuItem item) return;

            // The old sub-items are disposed, not merely removed, because the list is rebuilt on
            // every opening.
            CommonUIUtils.ClearAndDispose(item.DropDownItems);
            // When the message is unknown or has no stored MailItem, the submenu stays empty.
            if ((!tryGetMail(item.GetCurrentParent()?.Tag as string, out var mail)
                || mail.MailItem is not { } mailItem))
            {
                return;
            }

            // update classification items
            item.DropDown.SuspendLayout();
            // This is read once so that the current classification can mark the checked entry.
            var markerClassification = mailItem.Classification;

            // None is never offered. The entries appear in the order given by GetNaturalOrder, not
            // in enum order.
            foreach (var classification in Enum.GetValues<MailClassification>()
                .Except([MailClassification.None]).OrderBy(c => c.GetNaturalOrder()))
            {
                // The Tag carries the enum value that the click handler reads back.
                var classificationItem = new ToolStripMenuItemEx(classification.GetDisplayName())
                {
                    Tag      = classification,
                    Checked  = markerClassification == classification,
                };

                item.DropDownItems.Add(classificationItem);
            }
            // This pairs with the SuspendLayout above, so the submenu lays itself out once after
            // all items are added.
            item.DropDown.ResumeLayout();
        }

        private void menuItem_Context_Classification_DropDownItemClicked(object? sender,
            ToolStripItemClickedEventArgs e)
        {
            if (sender is not ToolStripMenuItem item) return;

            // Only items built by the opening handler, which carry a MailClassification tag, are
            // acted on.
            if (e.ClickedItem is not ToolStripMenuItemEx subItem
                || e.ClickedItem.Tag is not MailClassification classification)
            {
                return;
            }

            if (!tryGetMail(item.GetCurrentParent()?.Tag as string, out var mail)
                || mail.MailItem is not { } mailItem)
            {
                return;
            }

            // Shift marks the message as ham, and Alt asks that no retraining take place. Both are
            // read from the keys held at the moment of the click.
            bool markAsHam = ModifierKeys.HasFlag(Keys.Shift);
            bool dontRetrain = ModifierKeys.HasFlag(Keys.Alt);

            // Clicking the classification the message already has does nothing unless Shift is
            // held. With Shift, the same class is applied again with the ham flag.
            if (subItem.Checked && !markAsHam)
            {
                return;
            }

            // The permission or confirmation check runs before anything changes. When it refuses,
            // the message keeps its classification.
            if (!RenriVel.UI.Mail.Classification.CommonOperations.CanReclassifyMessagesFromContextMenu(
                    this.GetDialogOwner(), classification))
            {
                return;
            }

            // Only this one mail item is reclassified, and the remaining optional arguments are
            // passed as null.
            RenriVel.UI.Mail.Classification.CommonOperations.ReclassifyMessages(
                this.GetDialogOwner(), null, [mailItem], null, null,
                classification, markAsHam, dontRetrain);
        }

        private void menuItem_Context_Format_DropDownOpening(object? sender, EventArgs e)
        {
            // The context menu and the actions menu entries are checked together, so both menus
            // show the same format.
            this.menuItem_Context_Format_Html.Checked =
            this.menuItem_Actions_Format_Html.Checked = GetPreferredMessageFormat() == MessageFormatType.HTML;
            this.menuItem_Context_Format_PlainText.Checked =
            this.menuItem_Actions_Format_PlainText.Checked = GetPreferredMessageFormat() == MessageFormatType.PlainText;
        }

        private void UpdateRulesMenuItem(RuleFromMessageToolStripItem toolStripItem, string? messageId)
        {
            // When the message cannot be found, the rule item is hidden and keeps whatever mail it
            // had before.
            var collectRulesFromMessageAvail = this.tryGetMail(
                messageId, out var mailInfo);

            toolStripItem.Visible = collectRulesFromMessageAvail;
                
            if (collectRulesFromMessageAvail)
            {
                toolStripItem.Mail = mailInfo!.Mail;
                // The account is null when the display info has no stored MailItem.
                toolStripItem.Account = mailInfo.MailItem?.GetMailAccount();
                // Dialogs from the rule item are owned by DialogOwner when one is set, and by the
                // hosting form otherwise.
                toolStripItem.ParentForm = DialogOwner ?? this.ParentForm;
            }
        }

        /// <summary>
        /// Invoked when 'Format | HTML' toolbar button or item is clicked.
        /// </summary>
        private void menuItem_Context_Format_Html_Click(object? _, EventArgs __)
        {
            // Both format handlers go through ForceRefreshWithPreferredMessageFormat, and only the
            // format they pass differs.
            ForceRefreshWithPreferredMessageFormat(MessageFormatType.HTML);
        }

        /// <summary>
        /// Invoked when 'Format | Plain Text' toolbar button or item is clicked.
        /// </summary>
        private void menuItem_Context_Format_PlainText_Click(object? _, EventArgs __)
        {
            ForceRefreshWithPreferredMessageFormat(MessageFormatType.PlainText);
        }

        /// <summary>
        /// The requested format is stored first, then the view is refreshed. A null format is
        /// accepted and stored as given.
        /// </summary>
        public virtual void ForceRefreshWithPreferredMessageFormat(MessageFormatType? messageFormat)
        {
            // set desired message format
            this.desiredMessageFormat = messageFormat;
            // refresh
            this.refresh(false);
        }
        
        /// <summary>
        /// Returns preferred message format - HTML or Plain Text
        /// </summary>
        public MessageFormatType GetPreferredMessageFormat()
        {
            // Plain text wins whenever ShouldReadInPlainText says so. In every other case HTML is
            // preferred.
            return ShouldReadInPlainText()
                ? MessageFormatType.PlainText
                : MessageFormatType.HTML;
        }

        /// <summary>
        /// This yields the context-menu mail item when one is set, and nothing otherwise. It is
        /// never more than one item.
        /// </summary>
        public virtual IEnumerable<ICategorizableItem> ActiveCategoriesItems
        {
            get
            {
                if (contextMenuMailItem is not null) { yield return contextMenuMailItem; }
            }
        }

        /// <summary>
        /// The selection is the same as the active item, so category commands act on the
        /// context-menu mail.
        /// </summary>
        public virtual IEnumerable<ICategorizableItem> SelectedCategoriesItems => ActiveCategoriesItems;

    ///////////////////////////////////////////////////
    // ICategoryGroupEditable Interface Implementation

        public void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            // The three group operations hand the items to the shared category helpers unchanged.
            RenriVel.UI.Categories.CommonOperations.AddCategories(items, categories);
        }

        public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            RenriVel.UI.Categories.CommonOperations.RemoveCategories(items, categories);
        }

        public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
        {
            RenriVel.UI.Categories.CommonOperations.ToggleCategory(items, category);
        }

    /////////////////////////////////////////
    // IUIDispatcher Interface Implementation
    //

        void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
        {
            // The delegate runs later on the UI thread through a late-bound DynamicInvoke call,
            // and the caller does not wait for it.
            this.SafeBeginInvoke(() => { methodDelegate.DynamicInvoke(parameters); });
        }

        bool IUIDispatcher.CheckAccess()
        {
            // This returns true when the calling thread may touch the control directly, that is,
            // when no invoke is required.
            return !this.SafeInvokeRequired();
        }

        /// <summary>
        /// The itip link of an invitation names the uid of the scheduling message (its last
        /// segment): the event of the mail's iTIP part with that uid is opened in the event window
        /// when the calendar holds it.
        /// </summary>
        private void ShowEventDialog(IMail mail, Uri itipUri)
        {
            // The last path segment is unescaped to get the uid. For example, a link ending in
            // "a%20b" gives the uid "a b".
            string uid = Uri.UnescapeDataString(itipUri.Segments[itipUri.Segments.Length - 1]);
            // The account is null when the mail is not a stored MailItem, and that null is passed
            // on to ProcessMessage.
            MailAccount account = (mail as MailItem)?.GetMailAccount();
            foreach (IMimePart part in RenriVel.Schedule.Imip.ImipProcessor.FindImipPartsByHeader(mail.MimeStructure))
            {
                foreach (RenriVel.Schedule.Itip.ItipMessage message in RenriVel.Schedule.Imip.ImipProcessor.ProcessMessage(part, mail, account))
                {
                    // Uids are compared without regard to case. The first match whose master item
                    // resolves to an event opens the window, and the search stops there.
                    if (string.Equals(message.Uid, uid, StringComparison.OrdinalIgnoreCase) && message.MasterItem?.MatchingObject is RenriVel.Schedule.Event.IEvent evnt)
                    {
                        formEvent.ShowEventForm(evnt);
                        return;
                    }
                }
            }
        }

        public virtual bool ZoomIn()
        {
            // Stepping in and out is left to the browser control, and its result is returned as
            // is.
            return this.WebBrowser.ZoomIn();
        }

        public virtual bool ZoomOut()
        {
            return this.WebBrowser.ZoomOut();
        }

        public virtual bool ZoomReset()
        {
            // The old zoom is kept so the call returns true only when the reset actually changed
            // the zoom.
            int old = this.WebBrowser.Zoom;
            this.WebBrowser.Zoom = defaultZoom;
            return this.WebBrowser.Zoom != old;
        }

        /// <summary>
        /// Asks for a text and finds it in the shown messages; the browser marks the first match.
        /// </summary>
        public void Find()
        {
            using var inputBox = new RenriVel.UI.Forms.FormInputBox(Resources.UI.Controls_base.Search, Resources.UI.Controls_base.Search + ":");
            // Cancelling the box or entering empty text ends the search.
            if (inputBox.ShowDialog(GetDialogOwner()) != DialogResult.OK || string.IsNullOrEmpty(inputBox.Result))
                return;

            // The search runs forward, ignores case and starts as a new search. Nothing happens
            // when the browser or its host does not exist yet.
            this.WebBrowser.Browser?.GetHost()?.Find(inputBox.Result, true, false, false);
        }

        private static string ReadManifestResourceTextFile(string path)
        {
            // The resource is looked up first in the executing assembly, then in the assembly that
            // holds WebBrowserJsUtils. The second lookup passes through EnsureNotNull.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path)
                ?? typeof(WebBrowserJsUtils).Assembly.GetManifestResourceStream(path).EnsureNotNull())
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// This uses the same two-assembly lookup as ReadManifestResourceTextFile, but streams the
        /// text into the given builder instead of returning a string.
        /// </summary>
        private static void AppendManifestResourceTextFile(StringBuilder sb, string path)
        {
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path)
                ?? typeof(WebBrowserJsUtils).Assembly.GetManifestResourceStream(path).EnsureNotNull())
            using (var reader = new StreamReader(stream))
            {
                sb.AppendReaderContent(reader);
            }
        }

        public bool PreviewSelectedAttachments()
        {
            // This returns false when nothing is selected or the preview panel is not supported.
            if (this.selectedAttachmentIDs.Length > 0 && PreviewPanel.IsSupported)
            {
                // The selected ids are joined back into the ';' form, so they resolve through the
                // same parser as ids coming from the page.
                var attachments
                    = this.getAttachmentsFromAttachmentIds(string.Join(';', this.selectedAttachmentIDs));
                // Ids that no longer map to a registered attachment are dropped. If none remain,
                // the result is false.
                if (attachments.Count > 0)
                {
                    return RenriVel.UI.Mail.CommonOperations.PreviewAttachments(this.GetDialogOwner(), attachments);
                }
            }
            return false;
        }

        private void TranslateWithLanguageSelection(string? messageId)
        {
            // This requires a message id that is shown in this control.
            if (messageId is null
                || !this.tryGetMail(messageId, out var displayInfo))
            {
                return;
            }

            // The frame may be null, in which case the selected text is read from the browser's
            // main frame instead.
            var frame = getFrameByMessageId(messageId);

            this.WebBrowser.GetSelectedText((string selectedText) =>
            {
                string? detectedLanguage = null;
                // The language is detected from the selected text only when there is a selection.
                // Detection runs inside a long-operation call.
                if (!string.IsNullOrWhiteSpace(selectedText))
                {
                    Program.LongOperationService.InitOperation("", (_) =>
                    {
                        detectedLanguage = Program.TranslateHelper.DetectLanguage(selectedText);
                    });
                }

                // Without a selection, or when detection yields nothing, the language comes from
                // the translation cache entry for the message's Message-ID.
                if (detectedLanguage is null)
                {
                    MailTranslationsCache.TryGetBasicInfo(displayInfo.Mail.Envelope.MessageId!,
                                                          out detectedLanguage, out _);
                }

                // The language dialog must be shown on the UI thread, so the rest is posted there.
                this.SafeBeginInvoke(() => {
                    var (sourceLanguageCode, destinationLanguageCode) 
                        = global::RenriVel.UI.Forms.FormTranslate.SelectTranslateLanguage(this.DialogOwner, detectedLanguage);

                    // Translation starts only when both languages were chosen and they differ.
                    // Cancelling the dialog or choosing the same language twice does nothing.
                    if (sourceLanguageCode is not null
                        && destinationLanguageCode is not null
                        && sourceLanguageCode != destinationLanguageCode)
                    {
                        // started stays true when no frame translation is attempted. The banners
                        // below then change anyway.
                        bool started = true;

                        // The frame content is translated only when the message has a detected
                        // language and its frame was found.
                        if (!string.IsNullOrEmpty(displayInfo.DetectedLanguage) && frame is not null)
                        {
                            started = translateFrameContent(frame, sourceLanguageCode, destinationLanguageCode,
                                                            messageId);
                        }

                        if (started)
                        {
                            // The page swaps the message's "translate" banner for the
                            // "translating" one. The message id is encoded for a single-quoted
                            // JavaScript string.
                            this.WebBrowser.ExecuteJavaScript(
                                $"hideAdditionalInfo('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false)}', 'info_translate');"
                                + $"showAdditionalInfo('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false)}', 'info_translating');");
                        }
                    }
                });
            }, frame ?? this.WebBrowser.Browser.GetMainFrame().EnsureNotNull());
        }
    }
}
