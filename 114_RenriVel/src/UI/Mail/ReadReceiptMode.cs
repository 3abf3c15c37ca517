/*
 * Read receipt policy with three modes: never, always, or notify.
 */
namespace RenriVel.UI.Mail;

public enum ReadReceiptMode
{
    Never,
    Always,
    Notify
}
