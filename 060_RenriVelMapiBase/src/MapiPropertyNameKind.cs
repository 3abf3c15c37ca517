/*
 * Says whether a property name is numeric (0) or a string (1).
 */
namespace RenriVel.Mapi.Base
{
    public enum MapiPropertyNameKind
    {
        Numeric = 0,
        String = 1
    }
}
