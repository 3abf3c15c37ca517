/*
 * Internal meeting model that groups the ID, start and end times, subject and join URL with the
 * lobby, join-ID and join-information objects. Each nested object starts as a new instance, so its
 * fields can be set directly on a fresh meeting.
 */
using System;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects
{
    internal class OnlineMeeting
    {
        public string Id { get; set; }
        public DateTime EndDateTime { get; set; }
        public DateTime StartDateTime { get; set; }
        public string Subject { get; set; }
        public string JoinWebUrl { get; set; }
        public LobbyBypassSettings LobbyBypassSettings { get; set; } = new LobbyBypassSettings();
        public JoinMeetingIdSettings JoinMeetingIdSettings { get; set; } = new JoinMeetingIdSettings();
        /// <summary>
        /// The flag is nullable, but it starts as false rather than null.
        /// </summary>
        public bool? RecordAutomatically { get; set; } = false;
        public JoinInformation JoinInformation { get; set; } = new JoinInformation();
    }
}
