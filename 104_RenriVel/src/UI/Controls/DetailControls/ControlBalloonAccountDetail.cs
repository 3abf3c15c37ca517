namespace RenriVel.UI.Controls.DetailControls;

/// <summary>
/// Balloon shown over the warning icon of an account node in the folder tree: the text of the
/// account's connection or licence problem.
/// </summary>
public class ControlBalloonAccountDetail : ControlBalloonPlainTextDetail
{
}
