/*
 * Enumerates three scrollbar styles, with UseThemeColors as the zero default value.
 */
namespace RenriVel.Settings;

public enum ScrollbarsStyleOptions
{
    UseThemeColors = 0,
    UseNarrowScrollbars = 1,
    UseWideScrollbars = 2
}
