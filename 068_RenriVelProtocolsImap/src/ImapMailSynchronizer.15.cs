/*
 * Asks the IMAP server to authorize a URL for one message, returning null when the item, account,
 * connection or server can't support that. The URL is built locally from host, port, folder path,
 * UID and escaped username before any connection opens. A record reports a move's outcome.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils.Text;
using RenriVel.Imap;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Storage.Mail;

namespace RenriVel.Protocols.Imap
{
    internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailSearchSynchronizer, IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer
    {
        private async Task<Uri> GetGlobalUrlAsync(IMailRepositoryItem item, Folder folder)
        {
            // Returns null early when the item has no UID, OldFolderId is nonzero, or no
            // namespaces are loaded.
            if (item.UniqueId == null || item.OldFolderId != 0 || ImapAccount.namespaces == null)
                return null;

            var builder = new UriBuilder("imap", ImapAccount.IMAPConfiguration.Host, ImapAccount.IMAPConfiguration.Port,
                ImapAccount.GetSelectPath(folder));

            // For example, UID 42 in a path ending in INBOX gives a path ending in INBOX/;uid=42.
            builder.Path += $"/;uid={item.UniqueId}";

            builder.UserName = Uri.EscapeDataString(ImapAccount.IMAPConfiguration.Credentials.Username);

            // This is checked after building the URL but before connecting, so nothing is
            // attempted offline.
            if (!ImapAccount.GetOnlineState(out _))
                return null;

            var uri = builder.Uri;

            await using (var context = await ConnectionContext.CreateContextAsync(ImapAccount).ConfigureAwait(false))
            {
                Uri globalUrl = null;

                // Without the URL capability the server isn't asked, and null is returned.
                if (context.Capabilities.HasCapability(ImapCapabilities.Url))
                {
                    var response = await context.Connection.RunGenUrlAuthCommandAsync(uri.ToString(),
                        ImapAccount.IMAPConfiguration.Credentials.Username).ConfigureAwait(false);

                    // Only Item2 of the response is used; a null notification also yields null.
                    var notification = response.Item2;

                    if (notification != null)
                    {
                        globalUrl = new ImapUrl(notification.AuthorizedUrl);
                    }
                }

                return globalUrl;
            }
        }

        /// <summary>
        /// What a move did: the items now in the target folder, the items that could not be moved,
        /// and the items deleted from the source folder.
        /// </summary>
        internal sealed record MoveResult(IEnumerable<MailItem>? succeededItems, IEnumerable<MailItem>? failedItems, IEnumerable<MailItem>? deletedItems);
    }
}
