namespace RenriVel.Authentication.Properties {
    /// <summary>
    ///   The SASL mechanisms' messages, in their plain English form (the first commit has no .resx).
    /// </summary>
    internal static class Resources {
        internal static string GotAnUnexpectedServer => "Got an unexpected server message.";
        internal static string InvalidState => "The authentication exchange is in an invalid state.";
        internal static string GotTheSharedSecretTwice => "Got the shared secret twice.";
        internal static string InvalidServerChallenge => "The server sent an invalid challenge.";
        internal static string InvalidServerSignature => "The server signature is invalid.";
        internal static string MechanismNotSupported => "The {0} mechanism is not supported on this platform.";
    }
}
