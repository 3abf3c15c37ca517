/*
 * Enumerates three calendar choices numbered from 1, so a zero value names no member.
 */
namespace RenriVel.Settings;

public enum CalendarsInIMIPPreview
{
    AccountDefault = 1,
    AllInAccount = 2,
    SelectedInCalendarSection = 3
}
