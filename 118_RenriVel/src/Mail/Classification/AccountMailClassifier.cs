using System.Runtime.CompilerServices;
using RenriVel.Accounts;
using RenriVel.Storage.Classification;
using RenriVel.Storage.Classification.Data;

namespace RenriVel.Mail.Classification;

/// <summary>
/// The classifier of one account: the account's own rules (its classifications repository) decide
/// first - the sender's rule for received mail, the first recipient with a rule for sent mail or
/// drafts - and the general classifier decides the rest.
/// </summary>
public sealed class AccountMailClassifier : IMailClassifier
{
    private static readonly ConditionalWeakTable<IAccount, AccountMailClassifier> classifiers = new();

    private readonly IMailClassificationsRepository repository;
    private readonly IMailClassifier classifier;

    private AccountMailClassifier(IMailClassificationsRepository repository, IMailClassifier classifier)
    {
        this.repository = repository;
        this.classifier = classifier;
    }

    /// <summary>
    /// The account's classifier over the repository and the general classifier; one per account,
    /// made again when the account gets another repository or general classifier.
    /// </summary>
    public static AccountMailClassifier GetOrCreate(IMailClassificationsRepository repository, IMailClassifier classifier, IAccount account)
    {
        // A classifier already wrapped is not wrapped twice.
        if (classifier is AccountMailClassifier accountClassifier)
            classifier = accountClassifier.classifier;

        lock (classifiers)
        {
            if (classifiers.TryGetValue(account, out var existing))
            {
                if (ReferenceEquals(existing.repository, repository) && ReferenceEquals(existing.classifier, classifier))
                    return existing;
                classifiers.Remove(account);
            }

            var created = new AccountMailClassifier(repository, classifier);
            classifiers.Add(account, created);
            return created;
        }
    }

    public string[] RequiredHeaders => classifier.RequiredHeaders;

    public MailClassification Classify(IMailEnvelope envelope, MailHeaderDictionary headers, bool sentOrDraft)
    {
        if (envelope != null)
        {
            if (!sentOrDraft)
            {
                if (envelope.From != null && repository.GetClassification(envelope.From, MailSource.From) is MailClassification fromClassification)
                    return fromClassification;
            }
            else if (envelope.To != null)
            {
                foreach (var to in envelope.To)
                {
                    if (repository.GetClassification(to, MailSource.To) is MailClassification toClassification)
                        return toClassification;
                }
            }
        }

        return classifier.Classify(envelope, headers, sentOrDraft);
    }
}
