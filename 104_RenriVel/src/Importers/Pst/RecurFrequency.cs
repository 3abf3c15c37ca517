/*
 * Recurrence frequencies from daily to yearly, numbered zero to three.
 */
namespace RenriVel.Importers.Pst
{
    public enum RecurFrequency : int
    {
        Daily = 0,
        Weekly = 1,
        Monthly = 2,
        Yearly = 3
    }
}
