/*
 * Holds option flags for building a mail rule. skipAllPages presets all three Skip flags, and each
 * flag can still be changed on its own afterwards.
 */
namespace RenriVel.Filters.UserRules;

public class MailRule(bool skipAllPages = false)
{
	public bool AskForFolder { get; set; }

	public bool UseFrom { get; set; }

	public bool UseSentTo { get; set; }

	public bool UseSubject { get; set; }

	public bool UseAccount { get; set; }

	public bool SkipConditions { get; set; } = skipAllPages;

	public bool SkipActions { get; set; } = skipAllPages;

	public bool SkipExceptions { get; set; } = skipAllPages;
}
