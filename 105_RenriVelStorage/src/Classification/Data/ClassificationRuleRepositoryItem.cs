/*
 * Holds one classification rule: an address pattern, the direction it applies to, and a
 * classification, which is the only part that can change after construction. An oid of 0 marks a
 * rule that is not yet stored, and Copy returns such an unstored copy of the same values.
 */
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Classification.Data;

public class ClassificationRuleRepositoryItem : RepositoryItem, IClassificationRuleRepositoryItem
{
    public ClassificationRuleRepositoryItem(ulong oid, string pattern, MailClassification classification, MailSource source) : base(oid)
    {
        Pattern = pattern;
        Classification = classification;
        Source = source;
    }

    public ClassificationRuleRepositoryItem(string pattern, MailClassification classification, MailSource source) : this(0, pattern, classification, source)
    {
    }

    public ClassificationRuleRepositoryItem(ulong oid, IClassificationRuleRepositoryItem item) : this(oid, item.Pattern, item.Classification, item.Source)
    {
    }

    public string Pattern { get; }

    public MailClassification Classification { get; set; }

    public MailSource Source { get; }

    public override IRepositoryItem Copy()
    {
        return new ClassificationRuleRepositoryItem(0, this);
    }
}
