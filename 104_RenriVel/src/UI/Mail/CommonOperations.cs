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
    }
}
