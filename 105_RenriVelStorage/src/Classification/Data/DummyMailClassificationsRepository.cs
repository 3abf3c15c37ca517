using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Classification.Data;

/// <summary>
/// The classification rules of an account without storage: none, and none can be added.
/// </summary>
public class DummyMailClassificationsRepository : DummyRepository<IClassificationRuleRepositoryItem>, IMailClassificationsRepository
{
    public static readonly DummyMailClassificationsRepository Instance = new DummyMailClassificationsRepository();

    private DummyMailClassificationsRepository()
    {
    }

    public void ClassifyFromAs(MailAddress address, MailClassification classification) => throw new System.NotSupportedException();

    public void ClassifyToAs(MailAddress address, MailClassification classification) => throw new System.NotSupportedException();

    public void RemoveFrom(MailAddress address)
    {
        // There are no rules to remove.
    }

    public void RemoveTo(MailAddress address)
    {
        // There are no rules to remove.
    }

    public MailClassification? GetClassification(MailAddress address, MailSource source) => null;
}
