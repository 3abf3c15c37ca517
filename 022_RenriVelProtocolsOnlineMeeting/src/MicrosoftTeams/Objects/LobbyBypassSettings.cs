/*
 * Holds the lobby bypass scope, which starts as the everyone member of LobbyBypassSettingsScope.
 */
namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects
{
    public class LobbyBypassSettings
    {
        public LobbyBypassSettingsScope Scope { get; set; } = LobbyBypassSettingsScope.everyone;
    }
}
