/*
 * A palette workflow supplies the step it starts with.
 */
namespace RenriVel.UI.CommandPalette
{
    internal interface ICommandPaletteWorkflowSession
    {
        CommandPaletteStep CreateInitialStep();
    }
}
