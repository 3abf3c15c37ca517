using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Mail;

namespace RenriVel.UI.Mail
{
    /// <summary>
    /// Reads how to leave a mailing list from a message's headers (List-Unsubscribe, RFC 2369;
    /// List-Unsubscribe-Post, RFC 8058; List-Id, RFC 2919) and sends the one-click request.
    /// </summary>
    public static class ListUnsubscribeHelper
    {
        private const string OneClickValue = "List-Unsubscribe=One-Click";

        /// <summary>
        /// The address to unsubscribe with: the https address when the list takes the one-click
        /// POST (<paramref name="post"/>), else a mailto address, else a web address.
        /// <paramref name="oneClick"/> tells a Google group, which is left in one step. False when
        /// the message names no usable address.
        /// </summary>
        public static bool TryGetListUnsubscribeUri(MailHeaderDictionary headers, out Uri uri, out bool oneClick, out bool post)
        {
            uri = null!;
            oneClick = false;
            post = false;

            string? value = headers?.GetFirstValue("List-Unsubscribe");
            if (string.IsNullOrEmpty(value))
                return false;

            var uris = new List<Uri>();
            int start = value!.IndexOf('<');
            while (start >= 0)
            {
                int end = value.IndexOf('>', start + 1);
                if (end < 0)
                    break;
                if (Uri.TryCreate(value.Substring(start + 1, end - start - 1).Trim(), UriKind.Absolute, out Uri? candidate))
                    uris.Add(candidate);
                start = value.IndexOf('<', end + 1);
            }

            Uri? https = uris.Find(u => u.Scheme.Equals("https", StringComparison.OrdinalIgnoreCase));
            Uri? mailto = uris.Find(u => u.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase));
            Uri? web = https ?? uris.Find(u => u.Scheme.Equals("http", StringComparison.OrdinalIgnoreCase));

            string? postValue = headers!.GetFirstValue("List-Unsubscribe-Post");
            if (https != null && postValue != null && postValue.IndexOf(OneClickValue, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                uri = https;
                post = true;
            }
            else if (mailto != null)
            {
                uri = mailto;
            }
            else if (web != null)
            {
                uri = web;
            }
            else
            {
                return false;
            }

            oneClick = TryGetListId(headers, out ListId listId) && listId.Id.EndsWith(".googlegroups.com", StringComparison.OrdinalIgnoreCase);
            return true;
        }

        /// <summary>The list the message came through (its List-Id header); false when it names none.</summary>
        public static bool TryGetListId(MailHeaderDictionary headers, out ListId listId)
        {
            listId = null!;
            string? value = headers?.GetFirstValue("List-Id");
            if (string.IsNullOrWhiteSpace(value))
                return false;

            listId = ListId.FromDisplayString(value!.Trim());
            return !string.IsNullOrEmpty(listId.Id);
        }

        /// <summary>
        /// Sends the one-click unsubscribe request (an HTTPS POST with "List-Unsubscribe=One-Click",
        /// RFC 8058); true when the list answered with success.
        /// </summary>
        public static async Task<bool> OneClickUnsubscribeAsync(HttpClient httpClient, Uri uri, CancellationToken cancellationToken)
        {
            try
            {
                using var content = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("List-Unsubscribe", "One-Click") });
                using var response = await httpClient.PostAsync(uri, content, cancellationToken).ConfigureAwait(false);
                return response.IsSuccessStatusCode;
            }
            catch (HttpRequestException)
            {
                return false;
            }
            catch (TaskCanceledException)
            {
                return false;
            }
        }
    }
}
