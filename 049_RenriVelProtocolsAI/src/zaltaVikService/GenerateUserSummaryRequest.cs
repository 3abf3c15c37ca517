/*
 * Request body pairing a name with an address string; Create copies only the Address text from the
 * MailAddress.
 */
using RenriVel.Mail;

namespace RenriVel.Protocols.AI.zaltaVikService;

internal sealed class GenerateUserSummaryRequest
{
    public static GenerateUserSummaryRequest Create(string name, MailAddress emailAddress)
    {
        return new GenerateUserSummaryRequest
        {
            Name = name,
            EmailAddress = emailAddress.Address
        };
    }

    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Marked required, so every object initializer must set it, while Name falls back to empty.
    /// </summary>
    public required string EmailAddress { get; set; }
}
