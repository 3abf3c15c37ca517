// A mention in a Teams chat message, which MessageTextFormatter collects but the first commit does not declare:
// its number in the message (the "at" id), the mentioned user, the mentioned text as shown, and where the text
// starts in the message (-1 while unknown).
namespace RenriVel.Protocols.Teams;

public sealed record ChatMention(int Id, string Uin, string Text, int Offset);
