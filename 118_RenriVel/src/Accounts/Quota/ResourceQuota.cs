/*
 * Base for all quotas: unsigned usage and limit, fixed at construction; only subclasses can
 * construct it.
 */
namespace RenriVel.Accounts.Quota;

public class ResourceQuota
{
    private readonly ulong usage;

    private readonly ulong limit;

    protected ResourceQuota(ulong usage, ulong limit)
    {
        this.usage = usage;
        this.limit = limit;
    }

    public ulong Usage => usage;

    public ulong Limit => limit;
}
