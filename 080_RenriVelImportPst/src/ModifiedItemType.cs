/*
 * Each member is its own bit, so values combine with bitwise OR: Subject | Location gives 0x11.
 */
namespace RenriVel.Import.Pst
{
    public enum ModifiedItemType
    {
        Subject = 0x1,
        MeetingType = 0x2,
        ReminderDelta = 0x4,
        Reminder = 0x8,
        Location = 0x10,
        BusyStatus = 0x20,
        Attachment = 0x40,
        SubType = 0x80,
        AppointmentColor = 0x100,
        ExceptionalBody = 0x200

    }
}
