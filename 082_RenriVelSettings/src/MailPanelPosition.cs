/*
 * Enumerates three panel positions, with Hidden as the zero default value.
 */
namespace RenriVel.Settings;

public enum MailPanelPosition
{
    Hidden = 0,
    Right = 1,
    Bottom = 2,
}
