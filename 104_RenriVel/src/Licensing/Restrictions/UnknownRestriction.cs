namespace RenriVel.Licensing.Restrictions
{
    /// <summary>
    /// A stored restriction of a kind this version does not know (see
    /// <see cref="JsonRestrictionConverter"/>); it is read so the others still load, and it limits
    /// nothing.
    /// </summary>
    public class UnknownRestriction : Restriction
    {
    }
}
