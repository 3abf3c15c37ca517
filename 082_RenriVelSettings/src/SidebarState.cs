/*
 * Enumerates three sidebar states, with Hidden as the zero default value.
 */
namespace RenriVel.Settings;

public enum SidebarState
{
    Hidden = 0,
    Minimized = 1,
    Expanded = 2,
}
