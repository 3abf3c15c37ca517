/*
 * Quota measured in item counts; subclasses name the kind of item counted.
 */
namespace RenriVel.Accounts.Quota;

public class ItemQuota : ResourceQuota
{
    public ItemQuota(ulong usage, ulong limit) : base(usage, limit)
    {
    }
}
