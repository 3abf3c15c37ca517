/*
 * Extension helpers for the Slack client: building the next page request from a response's cursor,
 * conditionally appending to a StringBuilder, checking and trimming its tail, and sending HTTP
 * requests with an optional timeout. SendAsync chooses between SendAsyncSimple and
 * SendAsyncWithTimeout; the timeout path links its own token with the caller's.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Contact;

namespace RenriVel.Protocols.Slack.Client;

static class ExtensionMethods
{
    public static PageInfo GetNextPageInfo(this SlackRootWithPage root, int pageSize = 20, string? nextCursor = null)
    {
        // The response's cursor wins. The passed nextCursor is used only when root, its metadata
        // or the cursor is null.
        return new PageInfo(root?.response_metadata?.next_cursor ?? nextCursor, pageSize);
    }

    public static void AppendNotEmpty(this StringBuilder sb, string text)
    {
        // Null, empty and whitespace-only text is skipped entirely.
        if (!string.IsNullOrWhiteSpace(text))
            sb.Append(text);
    }

    public static void AppendLineNotEmpty(this StringBuilder sb, string text)
    {
        if (!string.IsNullOrWhiteSpace(text))
            sb.AppendLine(text);
    }

    public static bool EndsWith(this StringBuilder sb, string text)
    {
        // This early return keeps ToString from being called with a negative start index.
        if (sb.Length < text.Length)
            return false;

        return sb.ToString(sb.Length - text.Length, text.Length) == text;
    }

    public static bool EndsWith(this StringBuilder sb, char ch)
    {
        if (sb.Length == 0)
            return false;

        return sb[sb.Length - 1] == ch;
    }

    public static void RemoveLast(this StringBuilder sb, int numberOfCharactersToRemove)
    {
        if (sb.Length == 0)
            return;

        // Clamped so an oversized count empties the builder instead of throwing. For example,
        // length 3 with a request of 5 removes 3.
        int numberOfCharactersToActuallyRemove = Math.Min(sb.Length, numberOfCharactersToRemove);
        sb.Remove(sb.Length - numberOfCharactersToActuallyRemove, numberOfCharactersToActuallyRemove);
    }

    public static async Task<HttpResponseMessage> SendAsync(this HttpClient client, HttpRequestMessage request, CancellationToken cancellationToken, TimeSpan? timeout)
    {
        // On macOS, or with no timeout given, the request is bounded only by the caller's token.
        if (OperatingSystem.IsMacOS() || timeout == null)
            return await client.SendAsyncSimple(request, cancellationToken).ConfigureAwait(false);

        return await client.SendAsyncWithTimeout(request, cancellationToken, timeout.Value).ConfigureAwait(false);

    }

    public static async Task<HttpResponseMessage> SendAsyncSimple(this HttpClient client, HttpRequestMessage request, CancellationToken cancellationToken)
    {
        return await client.SendAsync(request, cancellationToken).ConfigureAwait(false);
    }

    public static async Task<HttpResponseMessage> SendAsyncWithTimeout(this HttpClient client, HttpRequestMessage request, CancellationToken cancellationToken, TimeSpan timeout)
    {
        using CancellationTokenSource timeoutTokenSource = new CancellationTokenSource(timeout);
        using CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(timeoutTokenSource.Token, cancellationToken);

        // The linked token cancels when either the timeout elapses or the caller cancels. Both
        // sources are disposed after the await completes.
        return await client.SendAsync(request, cts.Token).ConfigureAwait(false);
    }


    public static ContactIM GetContactIM(this IContact contact)
    {
        return contact.PrimaryIM;
    }
}
