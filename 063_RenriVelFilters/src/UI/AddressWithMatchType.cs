using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Metadata;

namespace RenriVel.Filters.UI
{
    /// <summary>
    /// Represents an address in the <see cref="RuleFromAddressControl"/> and its corresponding
    /// match type.
    /// </summary>
    public class AddressWithMatchType : IEquatable<AddressWithMatchType>
    {
        /// <summary>
        /// The address (may contain wildcards)
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// The sieve address with escaped wildcards removed
        /// </summary>
        public string EscapedAddress => Address.Replace("\\\\*", "*").Replace("\\\\?", "?");

        /// <summary>
        /// The corresponding match type
        /// </summary>
        public MatchType MatchType { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sieveAddress">The address as a sieve address</param>
        public AddressWithMatchType(string sieveAddress)
        {
            // Strips escaped wildcards first, so that only unescaped '*' and '?' decide the match
            // type below.
            var rawAddress = sieveAddress.Replace("\\\\*", "").Replace("\\\\?", "");

            // A '*' anywhere but at the ends cannot be expressed as contains, starts-with or
            // ends-with, so it forces the wildcard type.
            var moreStar = rawAddress.Trim('*').Contains('*');

            var addressWithWildCards = sieveAddress.Replace("\\\\*", "*").Replace("\\\\?", "?");
            // Wildcard is checked first; e.g. "a?b*" becomes WildCard even though it ends with
            // '*', and keeps the raw sieve text with its escapes.
            if (rawAddress.Contains('?') || moreStar)
            {
                Address = sieveAddress;
                MatchType = MatchType.WildCard;
            } else if (sieveAddress.StartsWith('*') && sieveAddress.EndsWith('*'))
            {
                // Example: "*foo*" gives Contains with Address "foo". Trim would also remove an
                // unescaped-looking '*' left by unescaping at either end.
                Address = addressWithWildCards.Trim('*');
                MatchType = MatchType.Contains;
            }
            else if (sieveAddress.StartsWith('*'))
            {
                Address = addressWithWildCards.Trim('*');
                MatchType = MatchType.EndsWith;
            }
            else if (!sieveAddress.EndsWith("\\\\*") && sieveAddress.EndsWith('*'))
            {
                Address = addressWithWildCards.Trim('*');
                MatchType = MatchType.StartsWith;
            }
            else if (sieveAddress.StartsWith('@'))
            {
                // Drops only the leading '@'; ToSieve adds it back for the Domain type.
                Address = addressWithWildCards.Substring(1);
                MatchType = MatchType.Domain;
            }
            else
            {
                Address = addressWithWildCards;
                MatchType = MatchType.ExactMatch;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="address">The address</param>
        /// <param name="matchType">The match type</param>
        public AddressWithMatchType(string address, MatchType matchType)
        {
            // Every type except WildCard escapes literal '*' and '?', so that ToSieve output does
            // not turn them into patterns. Example: "a*b" with Contains is stored as "a\\*b".
            Address = matchType == MatchType.WildCard ? address : address.Replace("*", "\\\\*").Replace("?", "\\\\?");
            this.MatchType = matchType;

            // Removes every '@', not just a leading one, because ToSieve always prefixes a single
            // '@'.
            if (matchType == MatchType.Domain)
            {
                Address = Address.Replace("@", "");
            }
        }

        /// <summary>
        /// Converts an address with match type to sieve code
        /// </summary>
        /// <returns>The sieve code</returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public string ToSieve()
        {
            // This is the inverse of the sieve-address constructor: parsing the result should give
            // back the same Address and MatchType.
            return MatchType switch
            {
                MatchType.ExactMatch => Address,
                MatchType.Domain => $"@{Address}",
                MatchType.Contains => $"*{Address}*",
                MatchType.StartsWith => $"{Address}*",
                MatchType.EndsWith => $"*{Address}",
                MatchType.WildCard => Address,
                _ => throw new ArgumentOutOfRangeException(),
            };
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // WildCard shows the raw Address with its escapes; every other type shows
            // EscapedAddress.
            return MatchType switch
            {
                MatchType.ExactMatch => EscapedAddress,
                MatchType.Domain => $"'@{EscapedAddress}' {Resources.Filters.Base.ListMatchTypeDomain}",
                MatchType.Contains => $"{Resources.Filters.Base.ListMatchTypeContains} '{EscapedAddress}'",
                MatchType.StartsWith => $"{Resources.Filters.Base.ListMatchTypeStartsWith} '{EscapedAddress}'",
                MatchType.EndsWith => $"{Resources.Filters.Base.ListMatchTypeEndsWith} '{EscapedAddress}'",
                MatchType.WildCard => $"{Resources.Filters.Base.ListMatchTypeWildCard} '{Address}'",
                _ => throw new ArgumentOutOfRangeException(),
            };
        }

        /// <summary>
        /// Checks if two addresses are equal by calling the typed Equals method
        /// </summary>
        public override bool Equals(object? obj)
        {
            // Any non-AddressWithMatchType object, including null, compares as unequal.
            return Equals(obj as AddressWithMatchType);
        }

        /// <inheritdoc />
        public bool Equals(AddressWithMatchType? other)
        {
            // Comparison is ordinal and case-sensitive on the stored, escaped Address.
            return other != null &&
                    Address == other.Address &&
                    MatchType == other.MatchType;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return HashCode.Combine(Address, MatchType);
        }

        /// <summary>
        /// Checks if two addresses are equal
        /// </summary>
        public static bool operator ==(AddressWithMatchType? left, AddressWithMatchType? right) =>
            EqualityComparer<AddressWithMatchType>.Default.Equals(left, right);

        /// <summary>
        /// Checks if two addresses are unequal
        /// </summary>
        public static bool operator !=(AddressWithMatchType? left, AddressWithMatchType? right) => !(left == right);
    }
}
