namespace RenriVel.Authentication {
    using System;

    /// <summary>
    ///   An exception that can be thrown by SASL mechanisms.
    /// </summary>
    public class SaslException : Exception {
        public SaslException () { }
        public SaslException (string message) : base (message) { }
        /// <summary>
        /// Keeps the underlying failure available to callers through InnerException.
        /// </summary>
        public SaslException (string message, Exception innerException) : base (message, innerException) { }
    }
}
