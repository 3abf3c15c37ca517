/*
 * Enumerates undo-send delays as sequential codes 1 to 7, not seconds; SendImmediately is -1 and
 * zero names no member.
 */
namespace RenriVel.Settings;

public enum UndoSendOption
{
    SendImmediately = -1,

    In3Seconds = 1,
    In5Seconds = 2,
    In10Seconds = 3,
    In15Seconds = 4,
    In20Seconds = 5,
    In30Seconds = 6,
    In45Seconds = 7,
}
