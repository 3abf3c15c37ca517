namespace RenriVel.Protocols.IceWarp.Chat;

/// <summary>
/// The message shapes of the IceWarp TeamChat API: a message, the account a link points to, and the
/// user of a reaction (UserConverter, registered on the JSON contexts, reads it from a plain email or an
/// object). Members are those the code reads; the rest of the reply is skipped.
/// </summary>
public class IceWarpMessage
{
    public class Message
    {
        public string Timestamp { get; set; }
        public string User { get; set; }
        public string Text { get; set; }
    }

    public class Account_Link
    {
        public string Username { get; set; }
    }

    public class ReactionUser
    {
        public string Email { get; set; }
        public string? Name { get; set; }
    }
}

/// <summary>
/// Paging of a reply; next_cursor is empty on the last page.
/// </summary>
public class Response_Metadata
{
    public string next_cursor { get; set; }
}
