/*
 * Enumerates three due-date choices numbered from 1, so a zero value names no member.
 */
namespace RenriVel.Settings;

public enum AgendaDefaultTaskDueDateOption
{
    Today = 1,
    Tomorrow = 2,
    Someday = 3
}
