/*
 * Wraps one ErrorDetail, which stays null until an error is set.
 */
namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;

class ErrorResponse
{
    public ErrorDetail? Error { get; set; }
}
