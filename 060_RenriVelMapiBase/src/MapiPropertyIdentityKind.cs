/*
 * Says whether a property is identified by a tag or by a name.
 */
namespace RenriVel.Mapi.Base
{
    public enum MapiPropertyIdentityKind
    {
        Tag = 0,
        Name = 1
    }
}
