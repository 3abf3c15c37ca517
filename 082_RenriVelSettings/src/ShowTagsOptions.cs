/*
 * Declares two tag display enums; only the single-line one has Disabled, valued 2.
 */
namespace RenriVel.Settings;

public enum ShowTagsOptionsCompact
{
    Full = 0,
    Icons = 1,
}

public enum ShowTagsOptionsSingleline
{
    Full = 0,
    Icons = 1,
    Disabled = 2,
}
