namespace RenriVel.Common.UI.Controls.Animation;

/// <summary>
/// Interface that provides control animation functionality
/// </summary>
public interface IAnimationControl
{
    /// <summary>
    /// Set animation stap
    /// </summary>
    void SetAnimationStep(AnimationKind kind, float value);
}
