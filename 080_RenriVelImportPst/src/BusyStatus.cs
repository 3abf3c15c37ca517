/*
 * Busy states numbered 0 to 3, from Free to OutOfOffice.
 */
namespace RenriVel.Import.Pst
{
    public enum BusyStatus
    {
        Free = 0,
        Tentative = 1,
        Busy = 2,
        OutOfOffice = 3

    }
}
