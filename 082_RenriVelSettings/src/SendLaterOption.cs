/*
 * Enumerates send-later choices: SendImmediately is -1, SelectedDateAndTime is 0, and the rest use
 * 1, 2, 3, 5 and 10.
 */
namespace RenriVel.Settings;

public enum SendLaterOption
{
    SendImmediately = -1,
    SelectedDateAndTime = 0,

    In1Minute = 1,
    In2Minutes = 2,
    In3Minutes = 3,
    In5Minutes = 5,
    In10Minutes = 10,
}
