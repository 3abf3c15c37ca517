using System.Collections.Generic;

namespace RenriVel;

/// <summary>
/// Interface for chat interaction service
/// </summary>
/// <remarks>
/// This interface is designed to provide services during chat interactions, such as confirmation of SAS emoticons.
/// </remarks>
public interface IChatInteractionService
{
    /// <summary>
    /// Returns a nullable bool, so null is a third result besides accept and reject. Each emoji is
    /// paired with its description.
    /// </summary>
    bool? ShowSasVerificationDialog(IEnumerable<(string Unicode, string Description)> sasEmojiSequence);
    bool? ShowSasVerificationRequest(string deviceName, string deviceId, string deviceIp);
}
