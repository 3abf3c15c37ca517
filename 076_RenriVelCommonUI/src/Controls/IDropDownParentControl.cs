using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls;

/// <summary>
/// Implementation for a <see cref="ControlBase"/> that contains a popup.
/// </summary>
public interface IDropDownParentControl
{

    /// <summary>
    /// Gets the contained child control.
    /// </summary>
    Control? GetContainedControl();
}
