namespace RenriVel.Storage.Rule
{
    /// <summary>
    /// Explicit values fix the stored numbers, so reordering members keeps the same meaning.
    /// </summary>
    public enum RuleScope : int
    {
        AllLocalAccounts = 0,
        SpecifiedAccount = 1,
        AllAccounts = 2,
        /// <summary>
        /// A rule kept on the server of its account.
        /// </summary>
        ServerAccount = 3
    }
}
