/*
 * Enumerates three meeting type defaults, with AlwaysAsk as the zero default value.
 */
namespace RenriVel.Settings;

public enum DefaultMeetingTypeOptions
{
    AlwaysAsk = 0,
    StandardEvent = 1,
    OnlineMeeting = 2,
}
