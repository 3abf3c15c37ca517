namespace RenriVel.Common.UI.Controls.ControlButtons;

/// <summary>
/// Provides a simple set of mutually exclusive choices. Allows user to select one option.
/// </summary>
interface IRadioButton
{
    /// <summary>
    /// Gets or sets a value indicating whether the control automatically changes
    /// its appearance and the appearance of other <see cref="ControlRadioButton"/>
    /// controls in the same container when clicked.
    /// </summary>
    bool AutoCheck { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the <see cref="ControlRadioButton"/>
    /// is in the checked state.
    /// </summary>
    bool Checked { get; set; }

    /// <summary>
    /// Gets or sets the group identifier that the control belongs to.
    /// </summary>
    string Group { get; set; }

}
