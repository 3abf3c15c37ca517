using System.Collections.Generic;
using System.Linq;

namespace RenriVel.IM;

/// <summary>
/// One page of a paged chat listing (channels, channel members, users): the items and the cursor of the
/// next page, null when there is none.
/// </summary>
public class ChatPage<T>
{
    public ChatPage(IEnumerable<T> items, object? nextPage)
    {
        Items = items;
        NextPage = nextPage;
    }

    /// <summary>
    /// Has no items and no further pages.
    /// </summary>
    public static ChatPage<T> Empty { get; } = new(Enumerable.Empty<T>(), null);

    public IEnumerable<T> Items { get; }

    /// <summary>
    /// The cursor to pass back for the next page; its type is the account's own (an offset, a batch token).
    /// </summary>
    public object? NextPage { get; }

    public bool HasMore => NextPage != null;
}
