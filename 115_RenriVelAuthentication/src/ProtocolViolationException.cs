namespace RenriVel.Authentication {
    /// <summary>
    ///   The exception that is thrown when a SASL protocol error has occurred.
    /// </summary>
    public class ProtocolViolationException : SaslException {
        /// <summary>
        /// This is a SASL error type, separate from System.Net.ProtocolViolationException despite
        /// the shared name.
        /// </summary>
        public ProtocolViolationException () { }
        public ProtocolViolationException (string message) : base (message) { }
    }
}
