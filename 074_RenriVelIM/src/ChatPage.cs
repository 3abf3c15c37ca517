/*
 * Carries one page of conversation messages with its next-page cursor, boundary messages and error
 * details; shared static instances stand for empty and failed results.
 */
using System.Collections.Generic;

namespace RenriVel.IM;

public class ChatPage
{
    /// <summary>
    /// The empty collection expression gives an empty message list, never null.
    /// </summary>
    public ChatPage() : this([])
    {
    }

    public ChatPage(IEnumerable<IIMMessage> messages) : this(messages, null, false)
    {
    }

    public ChatPage(IEnumerable<IIMMessage> messages, string? nextPageCursor, bool hasMorePages, IIMMessage? oldestMessage = null, IIMMessage? latestMessage = null)
    {
        Messages = messages;
        NextPageCursor = nextPageCursor;
        HasMorePages = hasMorePages;
        OldestMessage = oldestMessage;
        LatestMessage = latestMessage;
    }

    /// <summary>
    /// Empty and Failed are single shared instances, and ArchiveLoading stays settable on them, so
    /// setting it changes it for every holder.
    /// </summary>
    public static readonly ChatPage Empty = new();

    public static readonly ChatPage Failed = new()
    {
        HasError = true
    };

    public IEnumerable<IIMMessage> Messages { get; }

    public string? NextPageCursor { get; }

    public bool HasMorePages { get; }

    public IIMMessage? OldestMessage { get; }

    public IIMMessage? LatestMessage { get; }

    public bool ArchiveLoading { get; set; }

    public bool HasError { get; init; }

    public string? LocalizedError { get; init; }
}
