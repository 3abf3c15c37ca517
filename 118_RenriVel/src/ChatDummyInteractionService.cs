using System.Collections.Generic;

namespace RenriVel;

/// <summary>
/// Chat interaction service for controllers that cannot show dialogs (tests, background indexing):
/// every verification request is left unanswered (null).
/// </summary>
public sealed class ChatDummyInteractionService : IChatInteractionService
{
    public static ChatDummyInteractionService Instance { get; } = new ChatDummyInteractionService();

    private ChatDummyInteractionService() { }

    public bool? ShowSasVerificationDialog(IEnumerable<(string Unicode, string Description)> sasEmojiSequence) => null;

    public bool? ShowSasVerificationRequest(string deviceName, string deviceId, string deviceIp) => null;
}
