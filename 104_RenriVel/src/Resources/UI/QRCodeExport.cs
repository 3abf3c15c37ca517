/*
 * Supplies the fixed English texts of the QR code export dialogs as static read-only properties,
 * each returning a literal instead of querying a ResourceManager, so no culture is consulted and
 * every call yields the same string. Names are grouped by prefix for each dialog: Settings_,
 * Account_ and Accounts_, Certificate_ and Templates_, with one unprefixed message shared by all
 * of them.
 */
namespace RenriVel.Resources.UI
{
    // The texts of the QR code export dialogs (settings, accounts, certificates, templates), in their
    // plain English form: the first commit has no resources for them.
    internal static class QRCodeExport
    {
        /// <summary>
        /// Each Settings_Include...Option text labels one kind of data that the settings export can
        /// carry.
        /// </summary>
        internal static string Settings_Title => "Export settings by QR code";
        internal static string Settings_Description => "Scan the QR code with the mobile app to transfer the selected settings.";
        internal static string Settings_IncludeSettingsOption => "Include settings";
        internal static string Settings_IncludeAccountsOption => "Include accounts";
        internal static string Settings_IncludeSignaturesOption => "Include signatures";
        internal static string Settings_IncludeQuicktextsOption => "Include quick texts";
        internal static string Settings_IncludeTemplatesOption => "Include templates";
        internal static string Settings_IncludeTagsOption => "Include tags";
        internal static string Settings_IncludeBlacklistOption => "Include blacklist";
        internal static string Settings_IncludeSearchFoldersOption => "Include search folders";
        internal static string Settings_IncludeCertificatesOption => "Include certificates";
        /// <summary>
        /// Private keys have their own label apart from certificates, so the two can be offered as
        /// separate choices.
        /// </summary>
        internal static string Settings_IncludePrivateKeysOption => "Include private keys";
        /// <summary>
        /// Singular and plural titles are separate properties; the caller picks the one that
        /// matches how many accounts are exported.
        /// </summary>
        internal static string Account_Title => "Export account by QR code";
        internal static string Accounts_Title => "Export accounts by QR code";
        internal static string Account_Description => "Scan the QR code with the mobile app to transfer the account.";
        internal static string Account_IncludePasswordsOption => "Include passwords";
        internal static string Account_IncludeAvatarOption => "Include avatar";
        internal static string Account_IncludeAvatarsOption => "Include avatars";
        internal static string Account_IncludeCertificatesOption => "Include certificates";
        internal static string Account_IncludeSignaturesOption => "Include signatures";
        internal static string Account_IncludeTemplatesOption => "Include templates";
        internal static string Certificate_Title => "Export certificate by QR code";
        internal static string Certificate_Desription => "Scan the QR code with the mobile app to transfer the certificate.";
        internal static string Certificate_IncludePrivateKeyOption => "Include private key";
        internal static string Templates_Title => "Export templates by QR code";
        internal static string Templates_Description => "Scan the QR code with the mobile app to transfer the selected templates.";
        /// <summary>
        /// Unlike the other options, this one is about where the templates are used, not their
        /// content.
        /// </summary>
        internal static string Templates_IncludeUsesOption => "Include where the templates are used";
        /// <summary>
        /// Has no dialog prefix, so any of the export dialogs can show it when the selection does
        /// not fit.
        /// </summary>
        internal static string ExportedPayloadTooLargeMessage => "The selected data is too large for a QR code. Select less data and try again.";
    }
}
