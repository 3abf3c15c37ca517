/*
 * Extends ChatMessagesContext with two settable nullable timestamps, oldest and latest.
 */
using RenriVel.Accounts.IM;
using RenriVel.IM;

namespace RenriVel.Protocols.Teams;

internal class TeamsMessagesContext : ChatMessagesContext
{
    public Timestamp? OldestTimestamp { get; set; }

    public Timestamp? LatestTimestamp { get; set; }
}
