using System.Windows.Forms;
using RenriVel.Protocols.AI;

namespace RenriVel.UI.AI
{
	/// <summary>
	/// The AI settings as the UI reads them: whether AI is on, and the chat service of the
	/// configuration in force.
	/// </summary>
	public static class AISettingsUtils
	{
		/// <summary>
		/// AI is on when the brand offers it and the user has not turned it off.
		/// </summary>
		public static bool AIEnabled => BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) && Program.Settings.EnableArtificialIntelligence;

		/// <summary>
		/// Gives the chat service when AI is on and a service can be made from the configuration.
		/// When none can be made and forceReconfiguration is set, the AI settings are opened so
		/// the user can complete them.
		/// </summary>
		public static bool TryGetChatService(AIServiceManager manager, IWin32Window owner, out IChatAIService chatService, bool forceReconfiguration = false)
		{
			chatService = null;
			if (!AIEnabled || manager == null)
				return false;

			chatService = manager.GetChatService();

			if (chatService == null && forceReconfiguration)
				UISettingsManager.ShowSettings("AIGeneral");

			return chatService != null;
		}

		/// <summary>Suggested replies are shown for a message of a mail account while AI is on and the user keeps them on.</summary>
		public static bool IsContextualRepliesEnabled(RenriVel.Accounts.Mail.MailAccount? account) => AIEnabled && account != null && Program.Settings.EnableContextualReplies;

		/// <summary>Events are detected in a message of a mail account while AI is on and the user keeps detection on.</summary>
		public static bool IsEventDetectionEnabled(RenriVel.Accounts.Mail.MailAccount? account) => AIEnabled && account != null && Program.Settings.EnableAIEventDetection;

		/// <summary>Tasks are detected in a message of a mail account while AI is on and the user keeps detection on.</summary>
		public static bool IsTaskDetectionEnabled(RenriVel.Accounts.Mail.MailAccount? account) => AIEnabled && account != null && Program.Settings.EnableAITaskDetection;

		/// <summary>
		/// A message of a mail account can be summarized while AI is on and it is not in spam or trash;
		/// for the summarize button the user must also keep the button shown.
		/// </summary>
		public static bool CanSummarizeMessage(RenriVel.Accounts.Mail.MailAccount? account, bool forButton, bool isSpamOrTrash)
			=> AIEnabled && account != null && !isSpamOrTrash && (!forButton || Program.Settings.ShowAISummarizeButton);

		/// <summary>The analyses asked for a message of the account: those whose settings are on.</summary>
		public static EmailAnalysisConfiguration GetEmailAnalysisConfiguration(RenriVel.Accounts.Mail.MailAccount? account)
			=> new EmailAnalysisConfiguration(
				(IsContextualRepliesEnabled(account) ? EmailAnalysisTypes.QuickReplySuggestions : EmailAnalysisTypes.None)
				| (IsTaskDetectionEnabled(account) ? EmailAnalysisTypes.TaskDetection : EmailAnalysisTypes.None)
				| (IsEventDetectionEnabled(account) ? EmailAnalysisTypes.EventDetection : EmailAnalysisTypes.None));
	}

	/// <summary>The analysis types asked for a message; the cached analysis is found by them and the message id.</summary>
	public sealed class EmailAnalysisConfiguration
	{
		public EmailAnalysisConfiguration(EmailAnalysisTypes analysisTypes) => AnalysisTypes = analysisTypes;

		public EmailAnalysisTypes AnalysisTypes { get; }

		public string BuildCacheKey(string messageId) => AICache.BuildEmailAnalysisKey(messageId, AnalysisTypes);
	}
}
