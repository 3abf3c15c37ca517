namespace RenriVel.Common.UI.Controls.Animation;

/// <summary>
/// Enum that defines how control should be animated
/// </summary>
public enum AnimationKind
{
    /// <summary>
    /// Rotation angle in degree
    /// </summary>
    Rotation,
    /// <summary>
    /// Scale of a control
    /// </summary>
    Scale,
    /// <summary>
    /// To X offset
    /// </summary>
    OffsetX,
    /// <summary>
    /// To Y offset
    /// </summary>
    OffsetY,
}
