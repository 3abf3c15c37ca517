namespace RenriVel.Licensing.Restrictions
{
    /// <summary>
    /// The mail restriction kind that stored restriction lists may name (see
    /// <see cref="JsonRestrictionConverter"/>); no feature check of this version reads it.
    /// </summary>
    public class MailRestriction : Restriction
    {
    }
}
