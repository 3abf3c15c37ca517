/*
 * Enumerates three tab layout presets, with GmailStyle as the zero default value.
 */
namespace RenriVel.Settings;

public enum MailClassificationTabsDefaultOptions
{
    GmailStyle = 0,
    OutlookStyle = 1,
    Custom = 2,
}
