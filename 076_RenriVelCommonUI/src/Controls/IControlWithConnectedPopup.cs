using System.Drawing;

namespace RenriVel.Common.UI.Controls;

/// <summary>
/// Implementation for a <see cref="ControlBase"/> that is or contains one or more
/// popups with some paint extras like rounded corners, use connected-style border.
/// </summary>
public interface IControlWithConnectedPopup : IRoundedCornersControl
{
    /// <summary>
    /// Gets the value indicating whether the current control is connected to a <see cref="IControlWithConnectedPopup.ConnectedPopupOpen"/>.
    /// </summary>
    bool ConnectPopupToControl { get; }

    /// <summary>
    /// Gets the value indicating whether a <see cref="Controls.ConnectedPopup"/> is opened.
    /// </summary>
    bool ConnectedPopupOpen { get; }

    /// <summary>
    /// Gets the value indicating whether the <see cref="Controls.ConnectedPopup"/> is above or below.
    /// </summary>
    bool ConnectedPopupAbove { get; }

    /// <summary>
    /// Indicates whether to draw the popup border using the same color as the source control's focused border.
    /// When false, uses the source control's UnfocusedBorderColor.
    /// </summary>
    bool UseFocusedPopupBorderColor { get; set; }

    /// <summary>
    /// Indicates whether to draw the source control border when the popup has no visible source border.
    /// </summary>
    bool DrawConnectedPopupSourceBorder { get; set; }

    /// <summary>
    /// Gets the focused border color of this control.
    /// </summary>
    Color FocusedBorderColor { get; }

    /// <summary>
    /// Gets the unfocused border color of this control.
    /// </summary>
    Color UnfocusedBorderColor { get; }

}
