/*
 * Quota measured as storage, the base for annotation storage quotas.
 */
namespace RenriVel.Accounts.Quota;

public class StorageQuota : ResourceQuota
{
    public StorageQuota(ulong usage, ulong limit) : base(usage, limit)
    {
    }
}
