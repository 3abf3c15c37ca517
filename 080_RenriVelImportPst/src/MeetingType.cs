/*
 * Meeting states numbered 0 to 2: Meeting, Received and Canceled.
 */
namespace RenriVel.Import.Pst
{
    public enum MeetingType
    {
        Meeting = 0,
        Received = 1,
        Canceled = 2

    }
}
