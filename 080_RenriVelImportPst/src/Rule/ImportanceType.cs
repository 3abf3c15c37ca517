/*
 * Importance levels backed by uint, rising from Low 0 to High 2.
 */
namespace RenriVel.Import.Pst.Rule
{
    public enum ImportanceType : uint
    {
        Low = 0,
        Normal = 1,
        High = 2
    }
}
