namespace RenriVel.Accounts.Test
{
    /// <summary>
    /// Describes available results of configuration tester
    /// </summary>
    public enum ConfigurationTestResult
    {
        /// <summary>
        ///     Configuration seems to be okay
        /// </summary>
        Ok,
        /// <summary>
        ///     Configuration failed because invalid credentials
        /// </summary>
        InvalidCredentials,
        /// <summary>
        ///     Configuration failed because of socket error
        /// </summary>
        Socket,
        /// <summary>
        ///     Configuration failed because of possibly some troubles with server
        ///     communications.
        /// </summary>
        Failed,
        /// <summary>
        ///     Test has been cancelled
        /// </summary>
        Cancelled
    }
}
