using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls;

/// <summary>
/// Optional control extension which resolves a source surface for connected popup visuals.
/// </summary>
public interface IConnectedPopupSourceProvider
{
    /// <summary>
    /// Attempts to resolve the control bounds that should be reused by the connected popup visual.
    /// </summary>
    /// <param name="popupControl">The popup root control requesting the source surface.</param>
    /// <param name="sourceControl">When this method returns, contains the source control if resolved.</param>
    /// <param name="sourceClientBounds">When this method returns, contains the source surface bounds in popup control coordinates.</param>
    /// <returns><b>True</b> when a valid source surface was resolved; otherwise <b>false</b>.</returns>
    bool TryGetConnectedPopupSource(
        IControlWithConnectedPopup popupControl,
        out Control? sourceControl,
        out Rectangle sourceClientBounds);
}
