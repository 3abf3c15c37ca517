/*
 * Item quota counting messages, with usage and limit stored by ResourceQuota.
 */
namespace RenriVel.Accounts.Quota;
public class MessagesQuota : ItemQuota
{
    public MessagesQuota(ulong usage, ulong limit) : base(usage, limit)
    {
    }
}
