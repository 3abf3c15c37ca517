using System.Windows.Forms;

namespace RenriVel.Common.UI;

/// <summary>
/// Provides ways to store localizable controls that are out of the <see cref="Control.Controls"/> control collection.
/// </summary>
public interface ILocalizableControlsContainer
{

    /// <summary>
    /// Gets the collection with extra controls that are not in the collection of the <see cref="Control.Controls"/> control.
    /// </summary>
    /// <value>The collection with extra controls that are not in the collection of the <see cref="Control.Controls"/> control.</value>
    IEnumerable<Control> ExtraLocalizableControls { get; }
}
