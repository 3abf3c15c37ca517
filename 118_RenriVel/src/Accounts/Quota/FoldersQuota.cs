/*
 * Item quota counting folders, with usage and limit stored by ResourceQuota.
 */
namespace RenriVel.Accounts.Quota;

public class FoldersQuota: ItemQuota
{
    public FoldersQuota(ulong usage, ulong limit) : base(usage, limit)
    {
    }
}
