/*
 * Translates each of the six GMailCategory values into a Gmail search query and into the matching
 * MailClassification; any other value throws ArgumentException.
 */
using System;
using RenriVel.Mail;
using RenriVel.Mail.Classification;

namespace RenriVel.Protocols.Imap;

internal static class GmailCategoriesExtensions
{
    public static string GetQuery(this GMailCategory category)
    {
        // None has no category of its own, so its query excludes all five named categories; a
        // category added to the enum needs an arm here and a term in that exclusion list.
        return category switch
        {
            GMailCategory.Personal => "category:personal",
            GMailCategory.Social => "category:social",
            GMailCategory.Promotions => "category:promotions",
            GMailCategory.Forums => "category:forums",
            GMailCategory.Updates => "category:updates",
            GMailCategory.None => "-category:personal -category:social -category:promotions -category:forums -category:updates",
            _ => throw new ArgumentException("Invalid GMail category"),
        };
    }

    public static MailClassification GetClassification(this GMailCategory category)
    {
        // The mapping is one-to-one by name, so the order of the arms carries no meaning.
        return category switch
        {
            GMailCategory.Personal => MailClassification.Personal,
            GMailCategory.Social => MailClassification.Social,
            GMailCategory.Promotions => MailClassification.Promotions,
            GMailCategory.Updates => MailClassification.Updates,
            GMailCategory.Forums => MailClassification.Forums,
            GMailCategory.None => MailClassification.None,
            _ => throw new ArgumentException("Invalid GMail category"),
        };
    }
}
