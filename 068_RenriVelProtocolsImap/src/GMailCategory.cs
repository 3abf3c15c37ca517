/*
 * Public Gmail category values; the default value, zero, is Unknown, which is a separate value
 * from None.
 */
namespace RenriVel.Protocols.Imap;

public enum GMailCategory
{
    Unknown,
    None,
    Personal,
    Social,
    Promotions,
    Updates,
    Forums
}
