using RenriVel.Contact;

namespace RenriVel.IM;

/// <summary>
/// What the chat window knows of a channel, thread or space: its id, name, kind, size, and the user's
/// standing in it. Empty stands for "no particular channel".
/// </summary>
public class ChannelInfo
{
    public static ChannelInfo Empty { get; } = new() { Uid = string.Empty, Name = string.Empty };

    public required string Uid { get; init; }

    public required string Name { get; init; }

    public string? Description { get; init; }

    public IMContactType ContactType { get; init; }

    public int MembersCount { get; init; }

    public bool IsMember { get; init; }

    public bool IsArchived { get; init; }

    public bool IsPrivate { get; init; }

    public bool IsEmpty => string.IsNullOrEmpty(Uid);
}

/// <summary>
/// What a new channel is made with: its name, whether it is private or encrypted, and the parent channel
/// when it is a thread.
/// </summary>
public class CreateChannelInfo
{
    public CreateChannelInfo(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public bool IsPrivate { get; init; }

    public string? ParentId { get; init; }

    public bool Encrypted { get; init; }
}
