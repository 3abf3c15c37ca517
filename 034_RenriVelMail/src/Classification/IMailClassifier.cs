namespace RenriVel.Mail.Classification
{
    /// <summary>
    /// Provides logic to classify a mail into one of the known classification types.
    /// </summary>
    public interface IMailClassifier
    {
        /// <summary>
        /// Gets the message headers required by this classifier for performing accurate evaluation.
        /// </summary>
        string[] RequiredHeaders { get; }

        /// <summary>
        /// Classifies a mail message based on its envelope, headers, and metadata state.
        /// </summary>
        /// <param name="envelope">The mail envelope containing sender/recipient info.</param>
        /// <param name="headers">The full mail header dictionary retrieved from the server.</param>
        /// <param name="sentOrDraft">True if the mail is in Sent, Drafts, or Trash folders; otherwise false.</param>
        /// <returns>The classification of the message.</returns>
        MailClassification Classify(IMailEnvelope envelope, MailHeaderDictionary headers, bool sentOrDraft);
    }

    /// <summary>
    /// Classification of a whole mail through any <see cref="IMailClassifier"/> (net48 has no default interface members).
    /// </summary>
    public static class MailClassifierExtensions
    {
        /// <summary>
        /// Classifies a mail message directly using the mail headers and envelope.
        /// </summary>
        /// <param name="mail">The mail message to be classified.</param>
        /// <param name="sentOrDraft">True if the mail is in a carbon directory like Sent, Drafts, or Trash.</param>
        /// <returns>The <see cref="MailClassification"/> of the message.</returns>
        public static MailClassification Classify(this IMailClassifier classifier, IMail mail, bool sentOrDraft) => classifier.Classify(mail.Envelope, mail.Headers, sentOrDraft);
    }
}
