/*
 * Holds one privacy list in memory: a fixed name, changeable flags and the item collection it was
 * given, with the oid kept by the RepositoryItem base.
 */
using RenriVel.Storage.Data;
using System;
using System.Collections.Generic;

namespace RenriVel.Storage.IM.Data
{
    public class PrivacyListRepositoryItem : RenriVel.Storage.Data.RepositoryItem, IPrivacyListRepositoryItem
    {
        private RenriVel.IM.PrivacyListFlags flags;
        private readonly string name;
        private readonly ICollection<RenriVel.IM.PrivacyItem> items;

        /// <summary>
        /// Passes oid 0, which is the same value Copy uses.
        /// </summary>
        public PrivacyListRepositoryItem(string name, RenriVel.IM.PrivacyListFlags flags, ICollection<RenriVel.IM.PrivacyItem> items) : this(0, name, flags, items) { }

        public PrivacyListRepositoryItem(ulong oid, string name, RenriVel.IM.PrivacyListFlags flags, ICollection<RenriVel.IM.PrivacyItem> items) : base(oid)
        {
            this.name = name;
            this.flags = flags;
            this.items = items;
        }

        public string Name { get => this.name; }

        public RenriVel.IM.PrivacyListFlags Flags { get => this.flags; set => this.flags = value; }

        public virtual ICollection<RenriVel.IM.PrivacyItem> Items => this.items;

        public override IRepositoryItem Copy()
        {
            // The items are copied into a new List, so adding to or removing from the copy's
            // collection leaves this one unchanged; the copy gets oid 0.
            var privacyItemsList = new List<RenriVel.IM.PrivacyItem>(this.Items);
            return new PrivacyListRepositoryItem(0, this.name, this.flags, privacyItemsList);
        }
    }
}
