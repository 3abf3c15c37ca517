/*
 * How new mail is noticed: unset, manual, foreground, background or push.
 */
namespace RenriVel;

public enum NewMailNotification
{
    Unset,
    Manual,
    Foreground,
    Background,
    Push
}
