namespace RenriVel.Protocols.Jabber.Resources
{
    /// <summary>
    /// The Jabber account's texts (the first commit has no .resx), in their plain English form.
    /// </summary>
    public static class Jabber_base
    {
        public static string CannotAddContact => "The contact cannot be added.";

        public static string CantSend => "The message could not be sent";

        public static string StandardLoginFormInstructions => "Choose a user name and a password to register on this server.";

        public static string UserSentYouAFile => "The user sent you a file.";

        public static string UserSentYouAFileWithDescription => "The user sent you a file: {0}";

        public static string YouAreNotConnectedToAJabberAccount => "You are not connected to the Jabber account.";
    }
}
