namespace RenriVel.Common.UI.Controls;

/// <summary>
/// Specifices the rounded corners of a control.
/// </summary>
public enum RoundedCorners
{
    /// <summary>
    /// The default rounded corners for the control.
    /// </summary>
    Default = 0,

    /// <summary>
    /// The control uses disabled rounded corners.
    /// </summary>
    Disabled = 1,

    /// <summary>
    /// The control uses normal rounded corners.
    /// </summary>
    Normal = 2,

    /// <summary>
    /// The control uses small rounded corners.
    /// </summary>
    Small = 3,
}
