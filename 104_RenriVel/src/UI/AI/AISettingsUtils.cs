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
	}
}
