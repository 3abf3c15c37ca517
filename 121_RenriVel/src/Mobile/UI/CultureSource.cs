using System.Globalization;

namespace RenriVel.Mobile.UI;

// this is necessary as otherwise the AttachmentSizeConverter cannot refresh when the culture changes
public class CultureSource : ICurrentCultureSource
{
    /// <summary>
    /// Returns the UI culture, so sizes follow the display language rather than the formatting
    /// culture.
    /// </summary>
    public CultureInfo CurrentCulture => CultureInfo.CurrentUICulture;
}
