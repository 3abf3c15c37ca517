/*
 * Holds the app's fixed brand text, version strings, feature flags, and the help, purchase and
 * service addresses that the rest of the app reads. Most members are expression-bodied and return
 * a literal on each read. The three auto-properties with initializers are computed once, when the
 * class is first used, and then always return that same value.
 */
using RenriVel.Commands;
using RenriVel.Utils;

namespace RenriVel;

public static partial class BrandingUtils
{
    public static string BrandName => "Acme Mail Pocket";
    public static string ShortBrandName => "Acme Mail";
    public static string ShortVersion => "10.2.1710.0";
    public static string BrandImageSource => "ic_small.png";
    public static string SupportUrl => "https://www.acmemail.example/support";
    public static string FaqUrl => "https://www.acmemail.example/mobile-faq";
    public static string PrivacyPolicyUrl => "https://www.acmemail.example/privacy-policy";
    public static string TermsOfUseUrl => "http://www.acmemail.example/terms-of-use";
    /// <summary>
    /// This is evaluated once, at type initialization. The query value is the name of the
    /// PlatformID member for the running OS, such as Unix or Win32NT.
    /// </summary>
    public static string ReleaseHistoryUrl { get; } = $"https://www.acmemail.example/release-history?os={Environment.OSVersion.Platform}";
    /// <summary>
    /// Six flags are combined with bitwise OR, so any feature flag left out of this list is simply
    /// absent from the value when its bit is tested.
    /// </summary>
    public static ApplicationFeatures Features => ApplicationFeatures.TranslationsSupport | ApplicationFeatures.KeybookSupport | ApplicationFeatures.Classification | ApplicationFeatures.Chat | ApplicationFeatures.QuickActions | ApplicationFeatures.AI;
    public static string ExternalContentInfoUrl => "https://www.acmemail.example/application/settings/external-content";
    public static string EmailTrackingInfoUrl => "https://www.acmemail.example/application/settings/email-tracking";
    public static string SetupEncryptionInfoUrl => "https://www.acmemail.example/application/wizard/setup-encryption";
    public static string PGPKeyPairInfoUrl => "https://www.acmemail.example/application/wizard/create-new-pgp-keypair";
    public static string PGPEncryptionKeySizeInfoUrl => "https://www.acmemail.example/application/wizard/encryption-key-size";
    public static string PGPSharePublicKeyInfoUrl => "https://www.acmemail.example/application/wizard/share-your-public-key";
    public static string PGPSavePrivateKeyInfoUrl => "https://www.acmemail.example/application/wizard/save-your-private-key";
    public static string QRCodeExportInfoUrl => "https://www.acmemail.example/application/qr-code-export";
    public static string WizardWelcomeUrl => "https://www.acmemail.example/application/wizard-welcome";
    public static string WizardLayoutUrl => "https://www.acmemail.example/application/wizard-layout";
    public static string WizardConversationsUrl => "https://www.acmemail.example/application/wizard-conversations";
    public static string WizardCategoriesUrl => "https://www.acmemail.example/application/wizard-categories";
    public static string WizardAIUrl => "https://www.acmemail.example/application/wizard-ai";
    public static string WizardRecentUrl => "https://www.acmemail.example/application/wizard-recent";
    public static string WizardWhatsNewUrl => "https://www.acmemail.example/application/wizard-whats-new";
    public static string QRCodeExportApiUrl => "https://sync.acmemail.example/api/SynchronizeSettings";
    /// <summary>
    /// This is a composite format string, so callers must fill the {0} slot, for example through
    /// string.Format, before using it. Used as it stands, it still contains the literal
    /// placeholder.
    /// </summary>
    public static string QRCodeExportTransferUrl => "https://acmemail.example/qrcode/import/{0}";
    public static string ExchangeUserIsAuthenticatedButNotConnectedLearnMoreUrl => "https://acmemail.example/application/errors/exchange-user-is-authenticated-but-not-connected";
    /// <summary>
    /// Being const, this value is copied into referencing code at compile time, unlike the
    /// surrounding properties, which are read at run time.
    /// </summary>
    public const string AzureTranslatorTokenUrl = "https://api.cognitive.microsoft.com/sts/v1.0/issueToken";
    public static string BuyExtraAICreditsUrl => "https://www.acmemail.example/application/buy-extra-ai-credits";
    public static string BuyAIAddonUrl => "https://www.acmemail.example/application/buy-ai-addon";
    public static string BuyAiAddonForTrialUrl => "https://www.acmemail.example/application/buy-ai-addon-for-trial";
    public static string PreferredAIService => "zaltaVikAIService";
    /// <summary>
    /// This is a fixed product/version token that is not derived from ShortVersion, so changing one
    /// leaves the other unchanged.
    /// </summary>
    public static string UserAgentProductPart { get; } = "acmemail-pocket/10.2.0.0";
    /// <summary>
    /// The array is created once, and every read returns that same instance, so any change to its
    /// elements is seen by all readers.
    /// </summary>
    public static string[] TrustedImageDomains { get; } = new[] { "acmemail.example", "www.acmemail.example", "licensing.acmemail.example" };
}
