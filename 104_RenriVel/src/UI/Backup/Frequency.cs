/*
 * Backup intervals from one day to six months; Day1 is the default.
 */
namespace RenriVel.UI.Backup
{
    public enum Frequency
    {
        Day1,
        Day3,
        Week1,
        Week2,
        Month1,
        Month2,
        Month3,
        Month6,
    }
}
