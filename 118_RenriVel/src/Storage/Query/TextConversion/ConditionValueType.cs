/*
 * Value kinds of a text search condition; the explicit numbers keep each value fixed even if
 * members are reordered.
 */
namespace RenriVel.Storage.Query.TextConversion;

public enum ConditionValueType
{
    None = 0,
    Text = 1,
    Date = 2,
    Size = 3,
    Category = 4,
    Classification = 5,
    Flag = 6,
    Importance = 7,
    Status = 8,
    ChatAttribute = 9,
    RelativeDate = 10,
    Emoji = 11,
}
