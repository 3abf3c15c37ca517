namespace RenriVel.Common.UI.Controls.Automation;

/// <summary>
/// Represents an automated control that can open a picker.
/// </summary>
public interface IPickable
{

    /// <summary>
    /// Opens up the color picker dialog.
    /// </summary>
    /// <exception cref="InvalidOperationException">The automated control is a <see cref="ControlColorPicker"/> but it is invalid.</exception>
    void Pick();

}
