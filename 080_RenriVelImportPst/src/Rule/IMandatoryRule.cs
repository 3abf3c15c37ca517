namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Marks a rule element that can stand as a part every Outlook rule holds (not a choice of condition, action or exception).
/// </summary>
public interface IMandatoryRule
{
}
