namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Marks a rule element that can stand as a condition of an Outlook rule.
/// </summary>
public interface IConditionRule
{
}
