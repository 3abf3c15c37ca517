/*
 * How a date condition compares: greater or smaller, either by date or by day of year.
 */
namespace RenriVel.Storage.Query.TextConversion;

public enum DateConditionValueSubType
{
    Greater,
    GreaterDayOfYear,
    Smaller,
    SmallerDayOfYear
}
