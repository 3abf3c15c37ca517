/*
 * The presence states; Unknown is 0 and therefore the default value.
 */
namespace RenriVel.IM
{
    public enum OnlineStatus
    {
        Unknown,
        Offline,
        NotAuthorized,
        CallOut,
        Invisible,
        DoNotDisturb,
        NotAvailable,
        Away,
        Online,
        FreeForChat
    }
}
