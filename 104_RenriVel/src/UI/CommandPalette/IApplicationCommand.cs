namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// A command the command palette (or a menu) asks the application to run; the mediator hands it
    /// to the dispatcher of its type.
    /// </summary>
    public interface IApplicationCommand
    {
    }
}
