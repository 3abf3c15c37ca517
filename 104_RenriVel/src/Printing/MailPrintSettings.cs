using System.Windows.Forms;
using Xilium.CefGlue;

namespace RenriVel.Printing;

/// <summary>
/// This class is used to get and set mail print settings.
/// These settings are used for e.g. printing ("Print" command).
/// </summary>
public static class MailPrintSettings
{
    /// <summary>
    /// The conversion factor. Stored margin values get divided by this
    /// value when they are converted to print settings margins.
    /// </summary>
    private const float k = 100;

    /// <summary>
    /// This member variable holds the default margin that is in effect when printing
    /// pages - by either the user using the "Print" command or programmatically.
    /// </summary>
    public static readonly Padding DefaultMargins = new(50);

    /// <summary>
    /// This method gets print settings and returns an instance of <see cref="CefPdfPrintSettings"/>
    /// by those settings provided.
    /// </summary>
    /// <returns>
    /// Returns print settings.
    /// If no margins have been defined yet or they cannot be read,
    /// the default margins will be used.</returns>
    public static CefPdfPrintSettings GetPrintSettings()
    {
        var margins = default(Padding?);

        var paddingConverter = new PaddingConverter();

        // Try to get print margins from settings.
        //
        try
        {
            // The default margins, as a string, are passed to the settings lookup. A null result
            // becomes an empty string, and the converter is expected to give no Padding for it, so
            // the defaults below still apply. A string that cannot be parsed throws and is caught.
            margins = paddingConverter.ConvertFromString(Program.Settings.GetMailPrintMargin(paddingConverter.ConvertToString(DefaultMargins)) ?? string.Empty) as Padding?;
        }
        catch
        {
            // Skip the error and use default margin sizes instead (s. below).
        }

        // Use default margin sizes if no margin has been defined already.
        //
        if (!margins.HasValue)
        {
            // The default Padding of 50 gives 0.5 for each edge once it is divided by k.
            margins = DefaultMargins;
        }

        // Define print settings using print margins and margin type.
        //
        // Print settings are used e.g. in Print() command.
        // All in all print settings contain printing page orientation, headers, footers and margins.
        var printSettings = new CefPdfPrintSettings
        {
            Landscape = Program.Settings.MailPrintLandscape,
            MarginType = CefPdfPrintMarginType.Custom,
            MarginLeft = margins!.Value.Left / k,
            MarginRight = margins!.Value.Right / k,
            MarginTop = margins!.Value.Top / k,
            MarginBottom = margins!.Value.Bottom / k,
            DisplayHeaderFooter = Program.Settings.MailPrintHeaderFooter
        };

        return printSettings;
    }

    /// <summary>
    /// This method saves print settings persistently:
    /// print margins, page orientation and header/footer display.
    /// </summary>
    public static void SavePrintSettings(CefPdfPrintSettings settings)
    {
        // Stored margins are the print margins times 100, truncated to int; GetPrintSettings
        // divides by k (100) to get them back. Example: 0.5 becomes 50, and 50 reads back as 0.5.
        // Fractions below 0.01 are dropped.
        var printMargins = new Padding(
            left: (int)(100.0 * settings.MarginLeft),
            top: (int)(100.0 * settings.MarginTop),
            right: (int)(100.0 * settings.MarginRight),
            bottom: (int)(100.0 * settings.MarginBottom)
        );

        // The same PaddingConverter string format must be used here as in GetPrintSettings, or
        // stored values will fail to parse and fall back to the defaults.
        var paddingConverter = new PaddingConverter();
        Program.Settings.SetMailPrintMargin(paddingConverter.ConvertToString(printMargins));
        Program.Settings.MailPrintLandscape = settings.Landscape;
        Program.Settings.MailPrintHeaderFooter = settings.DisplayHeaderFooter;
    }
}
