namespace RenriVel.Protocols.Slack.Client;

/// <summary>
/// Cursor paging of the Slack Web API: the cursor of the page to fetch (null or empty for the first page) and
/// the page size ("limit").
/// </summary>
public class PageInfo
{
    public PageInfo(string? nextCursor, int pageSize)
    {
        NextCursor = nextCursor;
        PageSize = pageSize;
    }

    public string? NextCursor { get; }

    public int PageSize { get; }
}
