/*
 * Collects chat contacts from one folder that match typed text, for use as suggestions. Each
 * folder contact first passes several filters: chat must be enabled, and the contact type, IM type
 * flags, channel membership and the ShowContacts switch are checked. The text is then matched
 * against the caption, the address or the uin. Entries from additionalSources follow the folder
 * contacts, skipping contacts already suggested. The list stops growing at limit and is sorted
 * before it is returned. The ISuggestionProvider overload wraps each result as a QuerySuggestion
 * built from its mail address name and address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;

namespace RenriVel.Storage.Query.TextConversion;

/// <summary>
/// Suggests the chat contacts of one contact folder whose name, uin or mail address contains the
/// typed text, optionally only those of some IM contact types, of one contact type, or the
/// members of one channel. The detail of a suggestion is the contact's localized online status.
/// </summary>
public class ChatContactSuggestionProvider : ISuggestionProvider
{
    private readonly IMContactType? contactFilter;
    private readonly IOnlineStatusLocalizer? localizer;

    /// <summary>
    /// A null folder is kept as given and makes GetSuggestions return an empty list.
    /// </summary>
    public ChatContactSuggestionProvider(Folder folder, ContactType? suggestionsContactType = null, IMContactType? contactFilter = null, IOnlineStatusLocalizer? localizer = null)
    {
        SuggestionFolder = folder;
        SuggestionsContactType = suggestionsContactType;
        this.contactFilter = contactFilter;
        this.localizer = localizer;
    }

    public Folder? SuggestionFolder { get; }

    public ContactType? SuggestionsContactType { get; }

    /// <summary>
    /// When set, only contacts whose uin is among the channel's member URIs are suggested.
    /// </summary>
    public ContactItem? Channel { get; set; }

    /// <summary>
    /// Whether plain contacts (not chat channels) are suggested too.
    /// </summary>
    public bool ShowContacts { get; set; } = true;

    public IEnumerable<QuerySuggestion> GetSuggestions(string text, int limit, CancellationToken token = default)
    {
        // Calls the full overload with contact-name matching on and no additional sources.
        foreach (var suggestion in GetSuggestions(text, limit, false, true, false, false, null, token))
        {
            yield return new QuerySuggestion(suggestion.MailAddress.Name, suggestion.MailAddress.Address, suggestion, null);
        }
    }

    public List<EmailSuggestion> GetSuggestions(string text, int limit, bool includeRecipientsHistory, bool includingContactName, bool includeSentFolder,
        bool includeDistributionLists = true, IEnumerable<ContactWithAddress>? additionalSources = null, CancellationToken token = default)
    {
        var suggestions = new List<EmailSuggestion>();
        // Null text gives an empty list, while empty text matches every contact that passes the
        // filters.
        if (SuggestionFolder == null || text == null)
            return suggestions;

        // Channel URIs are compared case-insensitively, so a member URI "Bob@x" admits uin
        // "bob@x".
        HashSet<string>? members = Channel == null
            ? null
            : new HashSet<string>(Channel.URIs.Select(u => u.Url), StringComparer.OrdinalIgnoreCase);
        var account = SuggestionFolder.Account as IIMAccount;

        foreach (ContactItem contact in SuggestionFolder.ContactItems)
        {
            token.ThrowIfCancellationRequested();
            // Checked before each contact, so a limit of zero or less yields nothing here or from
            // the additional sources.
            if (suggestions.Count >= limit)
                break;

            ContactIM? im = contact.PrimaryIM;
            if (contact.IsChatDisabled())
                continue;
            if (SuggestionsContactType != null && contact.Type != SuggestionsContactType)
                continue;
            // contactFilter is a flag mask: a contact is kept when its IM type shares any flag
            // with it, and a contact without an IM is dropped.
            if (contactFilter != null && (im == null || (im.ContactType & contactFilter.Value) == 0))
                continue;
            // With ShowContacts off, a contact passes only if its IM type is not Contact; a
            // contact without an IM is dropped.
            if (!ShowContacts && (im == null || im.ContactType == IMContactType.Contact))
                continue;
            if (members != null && (im == null || !members.Contains(im.Uin)))
                continue;

            string caption = contact.FileAs ?? string.Empty;
            // The primary mail address is preferred, then the uin, then an empty string.
            string address = !string.IsNullOrEmpty(contact.PrimaryEmailAddress) ? contact.PrimaryEmailAddress : im?.Uin ?? string.Empty;
            // The caption is compared culture-aware, the address and uin ordinally, all ignoring
            // case.
            bool matches = text.Length == 0
                || (includingContactName && caption.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                || address.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
                || (im?.Uin?.IndexOf(text, StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;
            if (!matches)
                continue;

            // The localized status needs an IM, an IIMAccount and a localizer all at once;
            // otherwise the detail is the address.
            string detail = im != null && account != null && localizer != null
                ? localizer.GetLocalizedOnlineStatus(account.GetUinOnlineStatus(im).Status)
                : address;
            // Names starting with the text rank above names only containing it.
            double score = caption.StartsWith(text, StringComparison.CurrentCultureIgnoreCase) ? 1 : 0.5;
            // With empty text every caption starts with it, so every folder contact scores 1.
            suggestions.Add(new EmailSuggestion(caption, detail, new MailAddress(caption, address), contact, score));
        }

        if (additionalSources != null)
        {
            foreach (ContactWithAddress source in additionalSources)
            {
                if (suggestions.Count >= limit)
                    break;
                // Duplicates are found by contact reference only, so a source without a contact is
                // never skipped.
                if (source.Contact != null && suggestions.Any(s => s.Contact == source.Contact))
                    continue;
                string name = source.Address?.Name ?? source.Contact?.FileAs ?? string.Empty;
                string address = source.Address?.Address ?? string.Empty;
                // Sources ignore includingContactName and always score 0.5.
                if (name.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0 || address.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                    suggestions.Add(new EmailSuggestion(name, address, new MailAddress(name, address), source.Contact, 0.5));
            }
        }

        // The order comes from EmailSuggestion's own comparison.
        suggestions.Sort();
        return suggestions;
    }
}
