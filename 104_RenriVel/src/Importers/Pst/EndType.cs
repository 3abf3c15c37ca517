/*
 * Names the three ways a recurrence series can end.
 */
namespace RenriVel.Importers.Pst
{
    public enum EndType
    {
        EndAfterDate = 0,
        EndAfterNOccurrence = 1,
        NeverEnd = 2,
    }
}
