namespace RenriVel.Mail.Classification
{
    /// <summary>
    /// A minimal implementation of <see cref="IMailClassifier"/> that reports every classification as missing
    /// and requires no headers for evaluation.
    /// </summary>
    public class NullMailClassifier : IMailClassifier
    {
        /// <inheritdoc/>
        public string[] RequiredHeaders => [];

        /// <inheritdoc/>
        public MailClassification Classify(IMailEnvelope envelope, MailHeaderDictionary headers, bool sentOrDraft) => MailClassification.Missing;
    }
}
