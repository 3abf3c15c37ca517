/*
 * Enumerates four spam move actions, with Ask as the zero default value.
 */
namespace RenriVel.Settings;

public enum DefaultMoveToSpamAction
{
    Ask = 0,
    JustMove = 1,
    MoveAndBlacklistEmail = 2,
    MoveAndBlacklistDomain = 3
}
