/*
 * Describes a calendar by Id, with its default and allowed online meeting providers.
 */
namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;

class Calendar
{
    public OnlineMeetingProvider DefaultOnlineMeetingProvider { get; set; }
    public OnlineMeetingProvider[] AllowedOnlineMeetingProviders { get; set; }
    public string Id { get; set; } = string.Empty;
}
