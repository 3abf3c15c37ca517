namespace RenriVel.UI.Mail
{
	/// <summary>
	/// Operations on mail that the desktop windows share.
	/// </summary>
	public static partial class CommonOperations
	{
		/// <summary>
		/// The ways of answering or passing on a message that the windows offer.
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
