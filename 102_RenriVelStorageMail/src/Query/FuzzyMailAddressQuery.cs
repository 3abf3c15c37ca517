/*
 * Holds an address type, a display name or address text and a phrase flag as a query condition
 * that reports only the people property as used.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query;

[Serializable]
public class FuzzyMailAddressQuery(MailAddressType type, string displayNameOrAddress, bool isPhrase) : QueryCondition
{
    private readonly MailAddressType type = type;
    private readonly string displayNameOrAddress = displayNameOrAddress;

    public bool IsPhrase { get; init; } = isPhrase;

    public MailAddressType Type => type;
    public string DisplayNameOrAddress => displayNameOrAddress;

    protected override IEnumerable<string> GetUsedPropertyNames()
    {
        yield return "people";
    }

    /// <summary>
    /// Hashes the same three values that Equals compares, so equal conditions share a hash.
    /// </summary>
    public override int GetHashCode()
        => HashCode.Combine(Type, DisplayNameOrAddress, IsPhrase);
    public override bool Equals(object? obj)
    {
        // Any object that is not a FuzzyMailAddressQuery falls back to the base comparison instead
        // of returning false.
        if (obj is not FuzzyMailAddressQuery other)
            return base.Equals(obj);

        return Type.Equals(other.Type) &&
            string.Equals(DisplayNameOrAddress, other.DisplayNameOrAddress) &&
            IsPhrase.Equals(other.IsPhrase);
    }
}
