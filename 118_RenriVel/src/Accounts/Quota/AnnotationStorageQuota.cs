/*
 * Storage quota for annotations, with usage and limit passed unchanged to StorageQuota.
 */
namespace RenriVel.Accounts.Quota;

public class AnnotationStorageQuota : StorageQuota
{
    public AnnotationStorageQuota(ulong usage, ulong limit) : base(usage, limit)
    {

    }
}
