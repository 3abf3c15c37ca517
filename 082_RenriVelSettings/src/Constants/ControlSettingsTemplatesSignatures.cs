/*
 * Holds one string constant whose value is the same text as its own identifier.
 */
namespace RenriVel.Settings.Constants;

public static class ControlSettingsTemplatesSignatures
{
    public const string ApplyTemplateSignatureToExternalMails = "ApplyTemplateSignatureToExternalMails";
}
