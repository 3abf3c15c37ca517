/*
 * Enumerates three close behaviors, with Ask as the zero default value.
 */
namespace RenriVel.Settings;

public enum SendBeforeClose
{
    Ask = 0,
    CloseImmediately = 1,
    SendAndClose = 2,
}
