/*
 * Marks the start and the completion of a touch interaction.
 */
namespace RenriVel.Mobile.UI.Effects;

public enum TouchInteractionStatus
{
    Started,
    Completed
}
