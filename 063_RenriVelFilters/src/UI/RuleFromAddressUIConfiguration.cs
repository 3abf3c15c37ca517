using System.Collections.Generic;

namespace RenriVel.Filters.UI
{
    /// <summary>
    /// UI configuration for the <see cref="RuleFromAddressControl"/>
    /// </summary>
    public record RuleFromAddressUIConfiguration
    {
        /// <summary>
        /// The maximum amount of entries (default == no limit)
        /// </summary>
        public int MaxEntries { get; set; } = int.MaxValue;

        /// <summary>
        /// The allowed <see cref="MatchType"/>s. Note that <see cref="Filters.UI.MatchType.ExactMatch"/> and <see cref="Filters.UI.MatchType.NotExactMatch"/> are exclusive.
        /// </summary>
        public IEnumerable<MatchType> AllowedMatchType { get; set; } = [];

        /// <summary>
        /// Allow only one single entry. The entry can still be edited to change its match type
        /// </summary>
        public bool SingleMatchType { get; set; } = false;

        /// <summary>
        /// The maximum amount of entries with the <see cref="Filters.UI.MatchType.StartsWith"/> match type
        /// </summary>
        public int MaxEntriesStartsWith { get; set; } = int.MaxValue;

        /// <summary>
        /// The maximum amount of entries with the <see cref="Filters.UI.MatchType.EndsWith"/> match type
        /// </summary>
        public int MaxEntriesEndsWith { get; set; } = int.MaxValue;

        /// <summary>
        /// Allow adding new entries
        /// </summary>
        public bool CanAdd { get; set; } = true;

        /// <summary>
        /// Allow removing entries
        /// </summary>
        public bool CanRemove { get; set; } = true;
    }
}
