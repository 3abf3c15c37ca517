/*
 * Marks a pointer entering or leaving an element in hover handling.
 */
namespace RenriVel.Mobile.UI.Effects;

public enum HoverStatus
{
    Entered,
    Exited
}
