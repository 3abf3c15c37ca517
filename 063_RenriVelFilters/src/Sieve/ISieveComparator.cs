namespace RenriVel.Filters.Sieve
{
	/// <summary>
    /// Represents a SIEVE comparator (RFC 4790).
    /// </summary>
    interface ISieveComparator
    {
        /// <summary>
        /// Performs a comparison of the value and the key, conforming to the
        /// rules for the comparator's identifier.
        /// <para>
        /// Returns an integer less than zero if the value is "less than" the key
        /// according to the comparator, an integer equal to zero if the value
        /// and key match, and an integer greater than zero if the value follows
        /// the key according to the comparator.
        /// </para>
        /// </summary>
        /// <param name="value">Value of comparison</param>
        /// <param name="key">Key of comparison</param>
        /// <returns>See "returns" in function description</returns>
        int Compare(string value, string key);

        /// <summary>
        /// Performs a basic exact match comparison, conforming to the rules for
        /// the comparator's identifier.
        /// <para>The comparator returns true if the value is equal to the key, and false
        /// if it is not.
        /// </para>
        /// </summary>
        /// <param name="value">Value of comparison</param>
        /// <param name="key">Key of comparison</param>
        /// <returns>See "returns" in function description</returns>
        bool Matches(string value, string key);

        /// <summary>
        /// Performs a simple substring comparison, conforming to the rules for
        /// the comparator's identifier. If the value contains the key, the
        /// comparator returns true, otherwise it returns false.
        /// </summary>
        /// <param name="value">Value of comparison</param>
        /// <param name="key">Key of comparison</param>
        /// <returns>See "returns" in function description</returns>
        bool Contains(string value, string key);
    }
}
