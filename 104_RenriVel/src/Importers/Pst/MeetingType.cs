/*
 * Names three meeting states with explicit integer values zero to two.
 */
namespace RenriVel.Importers.Pst
{
    public enum MeetingType : int
    {
        Meeting = 0,
        Received = 1,
        Canceled = 2,
    }
}
