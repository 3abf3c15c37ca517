/*
 * Two ways to filter settings: SourceAware or StrictCrossPlatform.
 */
namespace RenriVel.Settings;

public enum SettingsFilterMode
{
    SourceAware,
    StrictCrossPlatform
}
