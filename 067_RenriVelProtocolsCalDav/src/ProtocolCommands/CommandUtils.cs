namespace RenriVel.Protocols.CalDav.ProtocolCommands {
    internal static class CommandUtils {

        /// <summary>
        /// Wraps the value in double quotes unless its first or last character is already a quote,
        /// e.g. abc becomes "abc" and "abc" stays as is. An empty input throws because index 0 does
        /// not exist.
        /// </summary>
        internal static string EnsureQuotedString(string input) {
            // Note: This method will fail in the case of input containing quotes within the string.
            return input[0] != '"' && input[input.Length - 1] != '"' ? "\"" + input + "\"" : input;
        }
    }
}
