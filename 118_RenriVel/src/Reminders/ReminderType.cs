/*
 * Three reminder kinds: for a schedule item, for replied mail, and for unreplied mail.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Reminders
{
    public enum ReminderType
    {
        ScheduleItem,
        MailReplied,
        MailNotReplied
    }
}
