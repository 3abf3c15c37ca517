/*
 * Two-valued touch state, in which Normal is the default zero value.
 */
namespace RenriVel.Mobile.UI.Effects;

public enum TouchState
{
    Normal,

    Pressed
}
