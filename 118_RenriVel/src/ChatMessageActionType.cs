namespace RenriVel;

/// <summary>
/// The values are powers of two but there is no [Flags] attribute, so ToString on a combination
/// prints a number.
/// </summary>
public enum ChatMessageActionType
{
    None = 0,
    RemindMe = 1,
    Reactions = 2,
    SaveMessage = 4,
    EditMessage = 8,
    DeleteMessage = 16
}
