/*
 * Ordinal positions one to four, plus Last, which is five.
 */
namespace RenriVel.Importers.Pst
{
    public enum OccurrenceType : int
    {
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Last = 5
    }
}
