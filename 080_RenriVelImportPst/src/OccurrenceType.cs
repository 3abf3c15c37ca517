/*
 * Ordinal choices numbered from 1, with Last following Fourth as 5.
 */
namespace RenriVel.Import.Pst
{
    public enum OccurrenceType
    {
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Last = 5

    }
}
