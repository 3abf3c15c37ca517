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
	}
}
