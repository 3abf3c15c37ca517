/*
 * Names four calendar busy states with explicit values zero to three.
 */
namespace RenriVel.Importers.Pst
{
    public enum BusyStatus
    {
        Free = 0,
        Tentative = 1,
        Busy = 2,
        OutOfOffice = 3,
    }
}
