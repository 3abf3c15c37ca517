using RenriVel.Storage.Classification;
using RenriVel.Storage.Data;

namespace RenriVel.Mail.Classification;

/// <summary>
/// A classification rule of an account: mail from (or sent to) the address in
/// <see cref="Pattern"/> gets <see cref="Classification"/>.
/// </summary>
public interface IClassificationRuleRepositoryItem : IRepositoryItem
{
    /// <summary>The mail address the rule matches, lower case.</summary>
    string Pattern { get; }

    /// <summary>The classification given to the matching mail.</summary>
    MailClassification Classification { get; set; }

    /// <summary>Whether the rule matches the sender or the recipients.</summary>
    MailSource Source { get; }
}
