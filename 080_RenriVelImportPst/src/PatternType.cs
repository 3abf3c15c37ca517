/*
 * Recurrence pattern kinds numbered 0 to 7; the Hj members follow the three month kinds.
 */
namespace RenriVel.Import.Pst
{
    public enum PatternType
    {
        Day = 0,
        Week = 1,
        Month = 2,
        MonthEnd = 3,
        MonthNth = 4,
        HjMonth = 5,
        HjMonthNth = 6,
        HjMonthEnd = 7

    }
}
