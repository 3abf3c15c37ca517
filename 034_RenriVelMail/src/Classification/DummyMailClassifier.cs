namespace RenriVel.Mail.Classification
{
    /// <summary>
    /// A minimal implementation of <see cref="IMailClassifier"/> that returns no classifications
    /// and requires no headers for evaluation.
    /// </summary>
    public class DummyMailClassifier : IMailClassifier
    {
        /// <inheritdoc/>
        public string[] RequiredHeaders => [];

        /// <inheritdoc/>
        public MailClassification Classify(IMailEnvelope envelope, MailHeaderDictionary headers, bool sentOrDraft) => MailClassification.None;
    }
}
