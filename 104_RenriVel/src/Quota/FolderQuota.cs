namespace RenriVel.Quota
{
    /// <summary>
    /// Contains details about a quota.
    /// </summary>
    public class ResourceQuota
    {
        /// <summary>
        /// Usage and limit are fixed at construction. Their unit depends on the subclass: items for
        /// ItemQuota and bytes for StorageQuota.
        /// </summary>
        private readonly ulong usage;
        private readonly ulong limit;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceQuota"/> class.
        /// </summary>
        /// <param name="usage">The current resource usage.</param>
        /// <param name="limit">The maximum allowed usage.</param>
        protected ResourceQuota(ulong usage, ulong limit)
        {
            this.usage = usage;
            this.limit = limit;
        }

        /// <summary>
        /// Gets the current resource usage.
        /// </summary>
        public ulong Usage
        {
            get { return usage; }
        }

        /// <summary>
        /// Gets the maximum allowed usage.
        /// </summary>
        public ulong Limit
        {
            get { return limit; }
        }
    }

    /// <summary>
    /// Contains detail about a item count quota.
    /// </summary>
    public class ItemQuota : ResourceQuota
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemQuota"/> class.
        /// </summary>
        /// <param name="usage">The current resource usage, in items.</param>
        /// <param name="limit">The maximum allowed number of items.</param>
        public ItemQuota(ulong usage, ulong limit) : base(usage, limit)
        {
        }
    }

    /// <summary>
    /// Contains information about a folder quota.
    /// </summary>
    public class QuotaInformation
    {
        private readonly string quotaRoot;
        /// <summary>
        /// This holds the caller's array itself, not a copy, so changes the caller makes to it are
        /// visible through ResourceQuotas.
        /// </summary>
        private readonly ResourceQuota[] resourceQuotas;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuotaInformation"/> class.
        /// </summary>
        /// <param name="quotaRoot">The quota root.</param>
        /// <param name="resourceQuotas">The resource quotas.</param>
        public QuotaInformation(string quotaRoot, ResourceQuota[] resourceQuotas)
        {
            this.quotaRoot = quotaRoot;
            // Both values are kept as given, and neither is checked for null.
            this.resourceQuotas = resourceQuotas;
        }

        /// <summary>
        /// Gets the quota root.
        /// </summary>
        public string QuotaRoot
        {
            get { return quotaRoot; }
        }

        /// <summary>
        /// Gets the resource quotas.
        /// </summary>
        public ResourceQuota[] ResourceQuotas
        {
            get { return resourceQuotas; }
        }
    }

    /// <summary>
    /// Contains detail about a storage quota.
    /// </summary>
    public class StorageQuota : ResourceQuota
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StorageQuota"/> class.
        /// </summary>
        /// <param name="usage">The current resource usage, in bytes.</param>
        /// <param name="limit">The maximum allowed size, in bytes.</param>
        public StorageQuota(ulong usage, ulong limit) : base(usage, limit)
        {
        }
    }
}
