/*
 * Holds an error's code and message, either of which may be null.
 */
namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;

class ErrorDetail
{
    public string? Code { get; set; }
    public string? Message { get; set; }
}
