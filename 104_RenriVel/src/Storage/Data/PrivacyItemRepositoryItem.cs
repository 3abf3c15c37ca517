using System;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Repository item holding a single privacy list entry.
    /// </summary>
    public class PrivacyItemRepositoryItem : RepositoryItem
    {
        /// <summary>
        /// Member store for the type.
        /// </summary>
        protected RenriVel.IM.PrivacyItemType type;
        /// <summary>
        /// Member store for the resource identifier.
        /// </summary>
        protected string resourceIdentifier;
        /// <summary>
        /// Member store for the flags.
        /// </summary>
        protected RenriVel.IM.PrivacyItemFlags flags;
        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyItemRepositoryItem"/> class.
        /// </summary>
        /// <param name="oid">The oid.</param>
        /// <param name="item">The item.</param>
        public PrivacyItemRepositoryItem(ulong oid, RenriVel.IM.IPrivacyItem item)
            : this(oid, item.Type, item.ResourceIdentifier, item.Flags) { } 
        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyItemRepositoryItem"/> class.
        /// </summary>
        /// <param name="oid">The oid.</param>
        /// <param name="type">The type.</param>
        /// <param name="resourceIdentifier">The resource identifier.</param>
        /// <param name="flags">The flags.</param>
        public PrivacyItemRepositoryItem(ulong oid, RenriVel.IM.PrivacyItemType type, string resourceIdentifier, RenriVel.IM.PrivacyItemFlags flags)
            : base(oid)
        {
            this.type = type;
            this.resourceIdentifier = resourceIdentifier;
            this.flags = flags;
        }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public virtual RenriVel.IM.PrivacyItemType Type
        {
            get { return type; }
            set { this.type = value; }
        }
        /// <summary>
        /// Gets or sets the resource identifier.
        /// </summary>
        public virtual string ResourceIdentifier
        {
            get { return resourceIdentifier; }
            set { resourceIdentifier = value; }
        }
        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        public virtual RenriVel.IM.PrivacyItemFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }
        /// <summary>
        /// Copies this instance.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            // The copy gets oid 0 and the same values, so it stores as a new entry.
            return new PrivacyItemRepositoryItem(0, Type, ResourceIdentifier, Flags);
        }

        public virtual bool IsEmpty()
        {
            // An entry with a null or empty resource identifier counts as empty, whatever its type
            // and flags.
            return string.IsNullOrEmpty(ResourceIdentifier);
        }
    }
}
