using System.Collections.Generic;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using RenriVel.UI;
using RenriVel.UI.Themes;
using RenriVel.Common.UI.Themes;
using BrandResources = RenriVel.Branding.RalroVan.Branding;

namespace RenriVel;

/// <summary>
/// The desktop's branding values, beside the shared ones (121 BrandingUtils.cs): the window icons and
/// the About image from the brand's resources, the licensing keys from the licensing resources, the
/// default theme and the brand's web pages.
/// </summary>
public static partial class BrandingUtils
{
    public static string BrandFullName => BrandName;

    public static string UserAgent { get; } = $"{ShortBrandName.Replace(" ", string.Empty)}/{ShortVersion}";

    public static string ApplicationUriScheme => "acmemail";

    public static string MpcEnvironmentVariablesPrefix => "ACMEMAIL_MCP";

    public static string Copyright => $"Copyright © {BrandFullName}";

    public static Icon ApplicationIcon => BrandResources.application;

    public static Icon ApplicationTitlebarIcon => BrandResources.application_titlebar;

    public static Bitmap About => BrandResources.about;

    /// <summary>
    /// The About window's client area, unscaled: the size of the About image.
    /// </summary>
    public static Size AboutSize => About?.Size ?? new Size(480, 320);

    public static Bitmap ShareWithFriendsBackground => BrandResources.about;

    public static string ShareWithFriendsHeader => $"Share {BrandName} with your friends";

    public static string ShareWithFriendsDescription => $"Tell your friends about {BrandName}.";

    /// <summary>
    /// The licence server's signing key and the client's decryption key, as the licensing resources
    /// hold them (XML). Licences are verified against them; without them nothing verifies.
    /// </summary>
    public static string ServerPublicKey => Licensing.Keys.ServerPublic;

    public static string ClientPrivateKey => Licensing.Keys.ZaltaVikPrivate;

    /// <summary>The licence server's ECDSA key for the signed (V2) licences, as the licensing resources hold it.</summary>
    public static string LicensingServerEcdsaPublicKey => Licensing.Keys.LicensingServerEcdsaPublic;

    public static string? ThemesUrl => "https://www.acmemail.example/themes";
    public static string UpsellUrl => "https://www.acmemail.example/buy";
    public static string WebHelpUrl => "https://www.acmemail.example/help";
    public static string WhatsNewUrl => "https://www.acmemail.example/application/whats-new";
    public static string AIInfoUrl => "https://www.acmemail.example/application/settings/ai";
    public static string AIChatWhatElseCanIAskUrl => "https://www.acmemail.example/application/ai-chat-what-else-can-i-ask";
    public static string EncryptionInfoUrl => "https://www.acmemail.example/application/settings/encryption";
    public static string BlogUrl => "https://www.acmemail.example/blog";
    public static string ForumUrl => "https://www.acmemail.example/forum";
    public static string VideoTutorialsUrl => "https://www.acmemail.example/help/videos";
    public static string FeedbackUrl => "https://www.acmemail.example/feedback";

    /// <summary>
    /// The brand's own themes, listed ahead of the common ones: the light theme.
    /// </summary>
    public static IEnumerable<UITheme> DefaultThemes => new[]
    {
        new UITheme(Resources.UI.Forms.LightTheme, "light", BrandResources.screen_light_win, UIThemeCategory.Defaults),
    };

    public static IColorTheme GetDefaultColorTheme() => ThemeSettingsLoader.GetBuiltInTheme("light");

    /// <summary>
    /// The client certificates the brand presents to an SMTP server; the brand has none.
    /// </summary>
    public static X509Certificate2Collection GetSMTPClientCertificateCollection(string host) => new X509Certificate2Collection();

    /// <summary>
    /// Adds the standard query and the user's hardware id to a link to the brand's web pages.
    /// </summary>
    public static string AppendUserQueryParamsToUrl(string url) =>
        UIUtils.AddStandardUrlQuery(url, ("hwguid", Licensing.LicensingManager.HwGuid));
}
