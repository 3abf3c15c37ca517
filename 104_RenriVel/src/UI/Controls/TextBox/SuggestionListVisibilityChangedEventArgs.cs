using System;
using System.Drawing;

namespace RenriVel.UI.Controls.TextBox;

/// <summary>
/// Raised when a text box's suggestion list is shown or hidden, with the size the list wants, so a
/// host can make room for it.
/// </summary>
public class SuggestionListVisibilityChangedEventArgs : EventArgs
{
    public SuggestionListVisibilityChangedEventArgs(bool visible, Size preferredSize)
    {
        Visible = visible;
        PreferredSize = preferredSize;
    }

    public bool Visible { get; }

    public Size PreferredSize { get; }
}
