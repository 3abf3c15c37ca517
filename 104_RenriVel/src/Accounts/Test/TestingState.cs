namespace RenriVel.Accounts.Test
{
    /// <summary>
    /// Possible enums of configuration testing process
    /// </summary>
    public enum TestingState
    {
        /// <summary>
        /// Unknown
        /// </summary>
        None,
        /// <summary>
        /// Connecting to the host
        /// </summary>
        Connecting,
        /// <summary>
        /// Authenticating to the host
        /// </summary>
        Authenticating,
        /// <summary>
        /// All clear
        /// </summary>
        Ok,
        /// <summary>
        /// Default for "Something went wrong", can be used when Socket error of serious error occurs
        /// </summary>
        Failed,
    }
}
