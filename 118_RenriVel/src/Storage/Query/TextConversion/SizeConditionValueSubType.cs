namespace RenriVel.Storage.Query.TextConversion;

/// <summary>
/// Which side of the given size a size condition matches.
/// </summary>
public enum SizeConditionValueSubType
{
    Larger,
    Smaller
}
