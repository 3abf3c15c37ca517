namespace RenriVel.Resources.UI
{
    // Texts of the compose window's mail size checks, in their plain English form: the first
    // commit has no .resx for them.
    internal static class MailCompose
    {
        internal static string AttachmentLimitInEmail => "Attachment limit";
        internal static string AttachmentLimitInEmailDescription => "The attachments of this message exceed the limit ({0}).";
        internal static string LargeEmail => "Large message";
        internal static string YouAreSendingALargeAttachmentInEmailServerLimit => "You are sending a message larger than the server limit of {0}.";
        internal static string YouAreSendingALargeEmail => "You are sending a large message.";
    }
}
