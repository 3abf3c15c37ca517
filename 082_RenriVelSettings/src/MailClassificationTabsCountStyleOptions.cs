/*
 * Enumerates three tab count styles, with Badge as the zero default value.
 */
namespace RenriVel.Settings;

public enum MailClassificationTabsCountStyleOptions
{
    Badge = 0,
    Parenthesis = 1,
    Dot = 2
}
