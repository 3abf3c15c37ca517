/*
 * Actions offered on a chat message; each value is a distinct power of two.
 */
namespace RenriVel;

public enum ChatMessageActionType
{
    None = 0,
    RemindMe = 1,
    Reactions = 2,
    SaveMessage = 4,
    EditMessage = 8,
    DeleteMessage = 16,
    Report = 32,
    Copy = 64,
    Reply = 128,
    Select = 256,
    ShowInContext = 512,

}
