/*
 * Holds a content string together with the content type that describes it.
 */
namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects
{
    public class JoinInformation
    {
        public string ContentType { get; set; }
        public string Content { get; set; }
    }
}
