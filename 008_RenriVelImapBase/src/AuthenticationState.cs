namespace RenriVel.Imap.Base
{
    /// <summary>
    ///     Describes current state of IMAP server authentication
    /// </summary>
    public enum AuthenticationState
    {
        /// <summary>
        ///     Authentication state is unknown
        /// </summary>
        Unknown,

        /// <summary>
        ///     Server is non-authenticated
        /// </summary>
        NonAuthenticated,

        /// <summary>
        ///     Server is authenticated (user logged in)
        /// </summary>
        Authenticated
    }
}
