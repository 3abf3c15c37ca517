/*
 * Enumerates three invitation choices numbered from 1, so a zero value names no member.
 */
namespace RenriVel.Settings;

public enum ScheduleItemInvitationOptions
{
    AlwaysAsk = 1,
    AlwaysSend = 2,
    NeverSend = 3,
}
