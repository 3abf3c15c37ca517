namespace RenriVel.Storage.Rule
{
    /// <summary>
    /// No explicit values, so members are numbered by position from 0; a new member belongs at the
    /// end.
    /// </summary>
    public enum RuleType
    {
        None,
        Composed,
        Blacklist,
        Whitelist,
        /// <summary>
        /// A rule that is not run; it is not offered for manual execution.
        /// </summary>
        Offline
    }
}
