/*
 * Sensitivity levels backed by uint, from Normal 0 to Confidential 3.
 */
namespace RenriVel.Import.Pst.Rule
{
    public enum SensitivityType : uint
    {
        Normal = 0,
        Personal = 1,
        Private = 2,
        Confidential = 3
    }
}
