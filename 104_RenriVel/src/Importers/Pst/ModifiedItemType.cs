/*
 * Each member is a distinct power of two, so members can be ORed to mark several changed fields at
 * once.
 */
namespace RenriVel.Importers.Pst
{
    /// <summary>
    /// http://www.microsoft.com/mspress/books/sampchap/0735625123.aspx - search for ExceptionsDiffer
    /// </summary>
    public enum ModifiedItemType : int
    {
        /// <summary>
        /// Values run from 1 to 512, one bit each; Subject with Location gives 17.
        /// </summary>
        Subject = 1,
        MeetingType = 2,
        ReminderDelta = 4,
        Reminder = 8,
        Location = 16,
        BusyStatus = 32,
        Attachment = 64,
        SubType = 128,
        AppointmentColor = 256,
        ExceptionalBody = 512,
    }
}
