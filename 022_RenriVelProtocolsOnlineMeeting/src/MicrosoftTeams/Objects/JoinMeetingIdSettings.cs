/*
 * Holds a join meeting ID, its passcode, and whether a passcode is required.
 */
namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects
{
    public class JoinMeetingIdSettings
    {
        public bool IsPasscodeRequired { get; set; }
        public string Passcode { get; set; }
        public string JoinMeetingId { get; set; }
    }
}
