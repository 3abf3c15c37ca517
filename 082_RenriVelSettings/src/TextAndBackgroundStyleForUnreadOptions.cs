/*
 * Enumerates three unread styling choices, with UseThemeColors as the zero default value.
 */
namespace RenriVel.Settings;

public enum TextAndBackgroundStyleForUnreadOptions
{
    UseThemeColors = 0,
    UseDifferentColors = 1,
    DontUseDifferentColors = 2
}
