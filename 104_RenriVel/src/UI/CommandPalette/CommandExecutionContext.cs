namespace RenriVel.UI.CommandPalette;

/// <summary>
/// The base of the view contexts a palette command runs in (the mail, calendar, contact, task and
/// note views each describe their view, form, folder and selection in a derived context).
/// </summary>
public abstract class CommandExecutionContext
{
}
