namespace RenriVel.UI;

/// <summary>
/// The program's help pages.
/// </summary>
internal static class Documentation
{
    /// <summary>Opens the web help in the browser.</summary>
    public static void OpenWebHelp() => UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.WebHelpUrl));
}
