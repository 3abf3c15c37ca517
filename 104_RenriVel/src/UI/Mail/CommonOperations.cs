namespace RenriVel.UI.Mail
{
    /// <summary>
    /// Operations on mail messages shared by the message list, the conversation list, the message
    /// detail and the mail window.
    /// </summary>
    public static partial class CommonOperations
    {
        /// <summary>
        /// What a reply or forward made from a message is: the kind of reply or forward, and for a
        /// reply whether its text comes from a quick text, a prompt, the AI writer or a suggestion.
        /// </summary>
        public enum MailActionType
        {
            Reply,
            ReplyAll,
            Forward,
            ForwardAsAttachment,
            ForwardAsOriginal,
            ForwardWithCustomSetting,
            Resend,
            ReplyWithQuickText,
            ReplyAllWithQuickText,
            ReplyWithPrompt,
            ReplyAllWithPrompt,
            ReplyWithAI,
            ReplyAllWithAI,
            ReplyAllWithContextualSuggestion
        }

        /// <summary>
        /// Makes the reply, forward or resend windows of <paramref name="mails"/> for the action
        /// <paramref name="actionType"/>: one window per mail, but one window holding all of them for
        /// a forward as attachment. A quick text reply takes the quick text, a reply with AI the
        /// variant and its additional text, a contextual-suggestion reply the suggestion as
        /// <paramref name="additionalParameters"/>. With <paramref name="userInput"/> the windows
        /// are shown; otherwise the caller (a quick action) fills in and sends them.
        /// </summary>
        public static async System.Threading.Tasks.Task<System.Collections.Generic.List<RenriVel.UI.Forms.formSendMail>> PerformMailActionAsync(
            System.Collections.Generic.IEnumerable<RenriVel.Mail.IMail> mails, MailActionType actionType, System.Windows.Forms.IWin32Window owner,
            RenriVel.Storage.Application.Template.Template? template = null, RenriVel.Storage.Application.Snippet.Snippet? signature = null,
            bool userInput = true, object?[]? additionalParameters = null)
        {
            var forms = new System.Collections.Generic.List<RenriVel.UI.Forms.formSendMail>();
            var mailList = System.Linq.Enumerable.ToList(mails);
            object? firstParameter = additionalParameters is { Length: > 0 } ? additionalParameters[0] : null;
            bool attach = actionType == MailActionType.ForwardAsAttachment
                || (actionType == MailActionType.ForwardWithCustomSetting
                    && Program.Settings.OriginalMessageOnForwardStyleOptions == RenriVel.Settings.OriginalMessageOnForwardStyle.Attach);

            if (attach)
            {
                if (mailList.Count > 0)
                    forms.Add(RenriVel.UI.Forms.formSendMail.CreateForwardAsAttachment(mailList, template, signature));
            }
            else
            {
                foreach (var mail in mailList)
                {
                    RenriVel.UI.Forms.formSendMail? form;
                    switch (actionType)
                    {
                        case MailActionType.Forward:
                        case MailActionType.ForwardWithCustomSetting:
                            form = await RenriVel.UI.Forms.formSendMail.CreateForwardAsync(mail, owner, template, signature);
                            break;
                        case MailActionType.ForwardAsOriginal:
                            form = await RenriVel.UI.Forms.formSendMail.CreateForwardAsOriginalAsync(mail);
                            break;
                        case MailActionType.Resend:
                            form = mail is RenriVel.Storage.Application.Mail.MailItem mailItem ? await RenriVel.UI.Forms.formSendMail.ResendAsync(mailItem, owner) : null;
                            break;
                        case MailActionType.ReplyWithAI:
                        case MailActionType.ReplyAllWithAI:
                            form = await RenriVel.UI.Forms.formSendMail.CreateReplyAsync(mail, actionType == MailActionType.ReplyAllWithAI, owner, template, signature,
                                firstParameter as RenriVel.Protocols.AI.ReplyWithAI?, additionalParameters is { Length: > 1 } ? additionalParameters[1] as string : null);
                            break;
                        default:
                            bool toAll = actionType is MailActionType.ReplyAll or MailActionType.ReplyAllWithQuickText or MailActionType.ReplyAllWithPrompt
                                or MailActionType.ReplyAllWithContextualSuggestion;
                            form = await RenriVel.UI.Forms.formSendMail.CreateReplyAsync(mail, toAll, owner, template, signature);
                            if (form == null)
                                break;
                            if (actionType is MailActionType.ReplyWithQuickText or MailActionType.ReplyAllWithQuickText && firstParameter is RenriVel.Storage.Application.Snippet.Snippet quickText)
                                form.AddQuickText(quickText);
                            else if (actionType is MailActionType.ReplyWithPrompt or MailActionType.ReplyAllWithPrompt)
                                form.SetupWritingAssistantPrompt();
                            else if (actionType == MailActionType.ReplyAllWithContextualSuggestion && firstParameter is string suggestion)
                                form.SetupContextualSuggestionReply(mail, suggestion);
                            break;
                    }

                    if (form != null)
                        forms.Add(form);
                }
            }

            if (userInput)
            {
                foreach (var form in forms)
                    form.Show();
            }

            return forms;
        }

        /// <summary>
        /// Replies (to all) to the selected mails with a text the AI writes, of the kind
        /// <paramref name="replyWithAI"/>; nothing happens when the licence restricts AI (the user
        /// is told).
        /// </summary>
        public static async void ReplyWithAiToSelectedMail(RenriVel.UI.Controls.MainViewControls.controlMessagesContainer messages, bool fromContextMenu, bool replyAll,
            RenriVel.Protocols.AI.ReplyWithAI? replyWithAI, System.Windows.Forms.Control owner)
        {
            if (Program.LicensingManager.IsFeatureRestricted(owner, RenriVel.Licensing.Restrictions.FeatureRestriction.RestrictedFeature.AI, false))
            {
                RenriVel.Licensing.zaltaVikLicenseSource.ShowAIFeatureRestrictedDialog(owner);
                return;
            }

            await messages.PerformMailAction(fromContextMenu, replyAll ? MailActionType.ReplyAllWithAI : MailActionType.ReplyWithAI, null, null, true,
                RenriVel.UI.Controls.Mail.ReplyWithAIMenu.GetParameters(replyWithAI));
        }

        /// <summary>
        /// Shows the mail view in the conversations mode: the list shows conversations only when
        /// they are on everywhere, the message detail shows whole conversations unless they are
        /// off, and the header takes the menus of the list now shown.
        /// </summary>
        public static void SetConversationsModeUi(RenriVel.UI.Controls.MainViewControls.controlMessagesContainer messages,
            RenriVel.UI.Controls.ControlMessageDetail.ControlMessageDetail messageDetail, RenriVel.UI.Controls.ControlFilterAndFolderHeader header,
            RenriVel.Settings.ConversationsModeOptions mode)
        {
            messages.UseConversations = mode == RenriVel.Settings.ConversationsModeOptions.Everywhere;
            messageDetail.UseConversations = mode != RenriVel.Settings.ConversationsModeOptions.Disable;
            header.FilterContextMenu = messages.GetFilterContextMenu();
            header.ContextMenuStrip = messages.GetColumnHeaderContextMenu();
        }

        /// <summary>
        /// Asks what the add-note quick action does with a note the item already has: append, overwrite
        /// or keep it (null when cancelled). rememberAction: the choice is kept for the items that
        /// follow (offered when more remain); applyToCurrent: keeping the note finishes this item.
        /// </summary>
        public static RenriVel.QuickActions.AddNoteActionExistingNote? PromptForExistingNoteAction(System.Windows.Forms.IWin32Window owner, int count, string title, bool openForm, bool moreRemaining, out bool applyToCurrent, out bool rememberAction)
        {
            var choices = new[] { RenriVel.QuickActions.AddNoteActionExistingNote.Append, RenriVel.QuickActions.AddNoteActionExistingNote.Overwrite, RenriVel.QuickActions.AddNoteActionExistingNote.Ignore };
            var dialog = new RenriVel.Common.UI.TaskDialog.TaskDialog
            {
                WindowTitle = Resources.UI.Forms.RuleActionAddNote,
                MainInstruction = string.IsNullOrEmpty(title) ? Resources.UI.Forms.RuleActionAddNote : title,
                Content = count == 1 ? "The item already has a note." : string.Format("{0} items already have a note.", count),
                MainIcon = System.Windows.Forms.MessageBoxIcon.Question,
                Buttons = new[]
                {
                    new RenriVel.Common.UI.TaskDialog.TaskDialogButton(100, RenriVel.QuickActions.Resources.Base.AddNoteExistingAppend),
                    new RenriVel.Common.UI.TaskDialog.TaskDialogButton(101, RenriVel.QuickActions.Resources.Base.AddNoteExistingOverwrite),
                    new RenriVel.Common.UI.TaskDialog.TaskDialogButton(102, RenriVel.QuickActions.Resources.Base.AddNoteExistingIgnore),
                },
                CommonButtons = RenriVel.Common.UI.TaskDialog.TaskDialogCommonButtons.Cancel,
                DefaultButton = 100,
                VerificationText = moreRemaining ? "Do this for the remaining items" : null,
            };

            int result = dialog.Show(owner);
            rememberAction = moreRemaining && dialog.VerificationFlagChecked;
            if (result < 100 || result > 102)
            {
                applyToCurrent = false;
                return null;
            }

            var chosen = choices[result - 100];
            applyToCurrent = chosen == RenriVel.QuickActions.AddNoteActionExistingNote.Ignore;
            return chosen;
        }
    }
}
