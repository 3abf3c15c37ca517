/*
 * Recurrence frequencies from Daily as 0 to Yearly as 3.
 */
namespace RenriVel.Import.Pst
{
    public enum RecurFrequency
    {
        Daily = 0,
        Weekly = 1,
        Monthly = 2,
        Yearly = 3

    }
}
