/*
 * Two-valued hover state, in which Normal is the default zero value.
 */
namespace RenriVel.Mobile.UI.Effects;

public enum HoverState
{
    Normal,

    Hovered
}
