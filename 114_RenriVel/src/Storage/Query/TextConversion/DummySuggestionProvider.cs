/*
 * An ISuggestionProvider that offers nothing: the folder and contact type stay null, and both
 * GetSuggestions overloads return empty results whatever the text, limit, flags or token.
 */
using RenriVel.UI.Contacts;

namespace RenriVel.Storage.Query.TextConversion;

public class DummySuggestionProvider : ISuggestionProvider
{
    public Application.Folder? SuggestionFolder { get; }
    public RenriVel.Contact.ContactType? SuggestionsContactType { get; }

    /// <summary>
    /// The yield break makes this an iterator, so it returns an empty sequence and ignores the
    /// token.
    /// </summary>
    public IEnumerable<QuerySuggestion> GetSuggestions(string text, int limit, CancellationToken token = default)
    {
        yield break;
    }

    public List<EmailSuggestion> GetSuggestions(
        string text,
        int limit,
        bool includeRecipientsHistory,
        bool includingContactName,
        bool includeSentFolder,
        bool includeDistributionLists = true,
        IEnumerable<ContactWithAddress>? additionalSources = null,
        CancellationToken token = default)
    {
        return [];
    }
}
