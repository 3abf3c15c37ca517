namespace RenriVel.Licensing.Restrictions
{
    /// <summary>
    /// The translation service restriction kind that older stored restriction lists may name (see
    /// <see cref="JsonRestrictionConverter"/>; the settings transformation drops it); no feature
    /// check of this version reads it.
    /// </summary>
    public class TranslationServiceRestriction : Restriction
    {
    }
}
