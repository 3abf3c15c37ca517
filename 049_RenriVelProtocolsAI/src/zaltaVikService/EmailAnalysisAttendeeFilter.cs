/*
 * Cleans the attendee list of an email analysis response. Attendees with the user's own address
 * are dropped. Addresses found neither among the sender, To and Cc nor as a whole token in the
 * body are cleared. Entries left with no name and no address are dropped, and a repeated address
 * keeps only its first entry. Apply builds case-insensitive address sets, walks the attendees once
 * and returns a copy of the response; ContainsAddress and its boundary helpers do the body search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Mail;

namespace RenriVel.Protocols.AI.zaltaVikService;

public static class EmailAnalysisAttendeeFilter
{
    public static AnalyzeEmailResponse Apply(
        AnalyzeEmailResponse response,
        EmailAnalysisParticipants participants,
        string mailBody)
    {
        // With no event detection or a null attendee array, the response is returned unchanged.
        if (response.EventDetection?.Attendees is not { } attendees)
            return response;

        var firstPartyAddresses = new HashSet<string>(
            participants.UserAddresses
                .Where(a => !string.IsNullOrWhiteSpace(a))
                .Select(a => a.Trim()),
            StringComparer.OrdinalIgnoreCase);
        // Sender can be null, as in None, so null entries are filtered out before Address is read.
        var participantAddresses = new HashSet<string>(
            new[] { participants.Sender }
                .Concat(participants.To)
                .Concat(participants.Cc)
                .Where(static a => a is not null && !string.IsNullOrWhiteSpace(a.Address))
                .Select(static a => a.Address.Trim()),
            StringComparer.OrdinalIgnoreCase);

        var seenAddresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var filtered = new List<DetectedAttendee>(attendees.Length);

        foreach (var attendee in attendees)
        {
            var name = string.IsNullOrWhiteSpace(attendee.Name) ? null : attendee.Name.Trim();
            var email = string.IsNullOrWhiteSpace(attendee.Email) ? null : attendee.Email.Trim();

            if (email is not null)
            {
                if (firstPartyAddresses.Contains(email))
                    continue;

                // An unbacked address is cleared rather than removing the attendee, so an entry
                // with a name can still survive.
                if (!participantAddresses.Contains(email) &&
                    !ContainsAddress(mailBody, email))
                {
                    email = null;
                }
            }

            if (email is null && name is null)
                continue;

            if (email is null || seenAddresses.Add(email))
                filtered.Add(attendee with { Name = name, Email = email });
        }

        return response with
        {
            EventDetection = response.EventDetection with { Attendees = filtered.ToArray() }
        };
    }

    private static bool ContainsAddress(string text, string address)
    {
        for (var index = text.IndexOf(address, System.StringComparison.OrdinalIgnoreCase);
            index >= 0;
            index = text.IndexOf(address, index + 1, System.StringComparison.OrdinalIgnoreCase))
        {
            if (StartsAtAddressBoundary(text, index) &&
                EndsAtAddressBoundary(text, index + address.Length))
            {
                return true;
            }
        }

        return false;
    }

    private static bool StartsAtAddressBoundary(string text, int index)
    {
        return index == 0 || !IsAddressChar(text[index - 1]);
    }

    private static bool EndsAtAddressBoundary(string text, int end)
    {
        while (end < text.Length && text[end] == '.')
            end++;

        return end >= text.Length || !IsAddressChar(text[end]);
    }

    private static bool IsAddressChar(char c)
    {
        return char.IsLetterOrDigit(c) || "._%+-@!#$&'*/=?^`{|}~".Contains(c);
    }
}

public sealed record EmailAnalysisParticipants(
    MailAddress Sender,
    IReadOnlyList<MailAddress> To,
    IReadOnlyList<MailAddress> Cc,
    IReadOnlyList<string> UserAddresses)
{
    /// <summary>
    /// With a null Sender and empty lists, no address is excluded, and only addresses found in the
    /// body are kept.
    /// </summary>
    public static EmailAnalysisParticipants None { get; } = new(
        null!,
        System.Array.Empty<MailAddress>(),
        System.Array.Empty<MailAddress>(),
        System.Array.Empty<string>());
}
