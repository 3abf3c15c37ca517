using System.Collections.Generic;
using System.Threading;
using RenriVel.Contact;
using RenriVel.Storage.Application;
using RenriVel.UI.Contacts;

namespace RenriVel.Storage.Query.TextConversion;

/// <summary>
/// Suggests addresses and search terms for what the user is typing.
/// </summary>
public interface ISuggestionProvider
{
    /// <summary>
    /// The folder the suggestions come from, or null when they come from everywhere.
    /// </summary>
    Folder? SuggestionFolder { get; }

    /// <summary>
    /// The kind of contacts suggested, or null for every kind.
    /// </summary>
    ContactType? SuggestionsContactType { get; }

    IEnumerable<QuerySuggestion> GetSuggestions(string text, int limit, CancellationToken token = default);

    List<EmailSuggestion> GetSuggestions(
        string text,
        int limit,
        bool includeRecipientsHistory,
        bool includingContactName,
        bool includeSentFolder,
        bool includeDistributionLists = true,
        IEnumerable<ContactWithAddress>? additionalSources = null,
        CancellationToken token = default);
}
