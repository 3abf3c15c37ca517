using RenriVel.Utils.Text;
using System.Globalization;

namespace RenriVel.Accounts;

/// <summary>
/// Event arguments for when <see cref="GlobalTextProvider.CurrentCulture"/> changes.
/// </summary>
public class CultureChangedEventArgs : EventArgs
{
    /// <summary>
    /// Gets the culture that has changed.
    /// </summary>
    public CultureInfo Culture { get; private set; }

    /// <summary>
    /// Initializes a new instance of <see cref="CultureChangedEventArgs"/>.
    /// </summary>
    /// <param name="culture">The culture that has changed.</param>
    public CultureChangedEventArgs(CultureInfo culture)
    {
        // The culture is fixed at construction; the setter is private.
        this.Culture = culture;
    }
}
