namespace RenriVel.Authentication {
    /// <summary>
    ///   Defines an exception type for authentication related errors.
    /// </summary>
    public class AuthenticationException : SaslException {
        /// <summary>
        /// Derives from SaslException, so a handler for SaslException also catches authentication
        /// failures.
        /// </summary>
        public AuthenticationException () { }
        public AuthenticationException (string message) : base (message) { }
    }
}
