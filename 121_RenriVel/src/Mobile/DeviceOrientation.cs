/*
 * Lists screen orientations, with Unknown as the default zero value.
 */
namespace RenriVel.Mobile;

public enum DeviceOrientation
{
    Unknown,

    Portrait,

    Landscape
}
