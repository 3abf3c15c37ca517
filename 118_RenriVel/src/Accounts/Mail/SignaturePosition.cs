namespace RenriVel.Accounts.Mail {
    public enum SignaturePosition {
        /// <summary>
        /// The signature is located after the new text but before the quoted text.
        /// </summary>
        BeforeQuotedText,

        /// <summary>
        /// The signature is located at the end of the message.
        /// </summary>
        AfterQuotedText,
    }
}
