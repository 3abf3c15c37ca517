namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Marks a rule element that can stand as an exception of an Outlook rule.
/// </summary>
public interface IExceptionRule
{
}
