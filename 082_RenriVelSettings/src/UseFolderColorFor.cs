/*
 * Enumerates four folder color scopes, with None as the zero default value.
 */
namespace RenriVel.Settings;

public enum UseFolderColorFor
{
    None = 0,
    Icon = 1,
    IconAndTextExcludingCalendars = 2,
    IconAndText = 3
}
