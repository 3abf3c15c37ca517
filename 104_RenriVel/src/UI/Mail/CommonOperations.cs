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
    }
}
