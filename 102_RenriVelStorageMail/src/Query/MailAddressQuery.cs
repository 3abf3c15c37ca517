/*
 * Query condition on a message's people that matches by address type, display name and address,
 * optionally allowing wildcards. All four values are fixed at construction, and at least one of
 * display name and address must be supplied. It reports "people" as its only used property.
 * Equality and hashing use all four settings.
 */
using System;
using System.Collections.Generic;
using RenriVel.Collections;
using RenriVel.Mail;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    [Serializable]
    public class MailAddressQuery : QueryCondition
    {
        private bool allowWildcards;
        private MailAddressType type;
        private string displayName;
        private string address;

        public MailAddressQuery(MailAddressType type, string displayName, string address) : this(type, displayName, address, false)
        { }

        public MailAddressQuery(MailAddressType type, string displayName, string address, bool allowWildcards)
        {
            // Either part may be null, but not both. For example, (type, null, null) throws an
            // ArgumentNullException that carries no parameter name.
            if (displayName == null && address == null)
            {
                throw new ArgumentNullException();
            }

            this.type = type;
            this.displayName = displayName;
            this.address = address;
            this.allowWildcards = allowWildcards;
        }

        public bool AllowWildcards
        {
            get
            {
                return this.allowWildcards;
            }
        }

        /// <summary>
        /// These two properties test the stored text itself and do not look at AllowWildcards,
        /// which only records the caller's choice.
        /// </summary>
        public bool DisplayNameContainsWildcards
        {
            get { return IsWildCardExpression(DisplayName); }
        }

        public bool AddressContainsWildcards
        {
            get { return IsWildCardExpression(Address); }
        }

        public MailAddressType Type
        {
            get
            {
                return this.type;
            }
        }

        public string DisplayName
        {
            get
            {
                return this.displayName;
            }
        }

        public string Address
        {
            get
            {
                return this.address;
            }
        }

        protected override IEnumerable<string> GetUsedPropertyNames()
        {
            yield return "people";
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(AllowWildcards, Type, DisplayName, Address);
        }

        public override bool Equals(object obj)
        {
            // Objects that are not a MailAddressQuery fall back to the base comparison.
            // string.Equals compares ordinally and case-sensitively, so "A@x" and "a@x" make
            // different queries.
            if (!(obj is MailAddressQuery b)) return base.Equals(obj);
            return AllowWildcards.Equals(b.AllowWildcards) && Type.Equals(b.Type) && string.Equals(DisplayName, b.DisplayName) &&
                   string.Equals(Address, b.Address);
        }
    }
}
