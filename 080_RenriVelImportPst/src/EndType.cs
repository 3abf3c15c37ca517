/*
 * Ways a series ends: after a date, after N occurrences, or never.
 */
namespace RenriVel.Import.Pst
{
    public enum EndType
    {
        EndAfterDate = 0,
        EndAfterNOccurrence =1,
        NeverEnd = 2

    }
}
