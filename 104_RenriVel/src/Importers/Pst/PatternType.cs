/*
 * Names eight recurrence pattern kinds with explicit values zero to seven.
 */
namespace RenriVel.Importers.Pst
{
    public enum PatternType : int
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
