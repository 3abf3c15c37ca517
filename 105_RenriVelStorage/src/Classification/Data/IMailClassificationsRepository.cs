using RenriVel.Mail;
using RenriVel.Storage.Classification;
using RenriVel.Storage.Data;

namespace RenriVel.Mail.Classification;

/// <summary>
/// The classification rules of an account, one per address and direction.
/// </summary>
public interface IMailClassificationsRepository : IRepository<IClassificationRuleRepositoryItem>
{
    /// <summary>Mail from the address gets the classification (replacing the address's rule).</summary>
    void ClassifyFromAs(MailAddress address, MailClassification classification);

    /// <summary>Mail sent to the address gets the classification (replacing the address's rule).</summary>
    void ClassifyToAs(MailAddress address, MailClassification classification);

    /// <summary>Drops the rule for mail from the address.</summary>
    void RemoveFrom(MailAddress address);

    /// <summary>Drops the rule for mail sent to the address.</summary>
    void RemoveTo(MailAddress address);

    /// <summary>The classification the rules give the address in the direction, null without a rule.</summary>
    MailClassification? GetClassification(MailAddress address, MailSource source);
}
