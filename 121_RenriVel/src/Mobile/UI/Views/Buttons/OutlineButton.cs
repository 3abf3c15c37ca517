using Microsoft.Maui.Controls;

namespace RenriVel.Mobile.UI.Views.Buttons;

/// <summary>
/// Outline button.
/// </summary>
public class OutlineButton : ButtonWithMinWidth
{
    /// <summary>
    /// Initializes a <see cref="OutlineButton"/> instance.
    /// </summary>
    public OutlineButton()
    {
        // The key must exist in the app resources. With no current application the style passed is
        // null.
        this.WithStyle(Application.Current?.Resources["OutlineButton"] as Style);
    }
}
