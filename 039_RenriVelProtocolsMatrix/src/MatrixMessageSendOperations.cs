/*
 * Sends chat messages or edits of them one at a time, and reports each result through a completion
 * callback instead of throwing. SendMessageAsync holds sendMessageSemaphore, which has a single
 * slot, around SendMessageCoreAsync, so concurrent callers queue and go out in the order they
 * acquire it. The core first offers the message to the injected encrypted-send delegate. Only when
 * that returns false does it convert the text to Matrix HTML and call the chat client's edit or
 * send. Dispose releases the semaphore.
 */
using System;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Protocols.Matrix.Models;
using System.Web;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.Matrix
{
    // SendMessageAsync, serialized through sendMessageSemaphore.
    internal sealed partial class MatrixMessageSendOperations : IDisposable
    {
        private readonly MatrixAccount account;
        private readonly MessageSynchronizer messageSynchronizer;
        /// <summary>
        /// A true result means the delegate has already handled the message, so the plain-text send
        /// is skipped.
        /// </summary>
        private readonly Func<IIMMessage, ContactItem, ContactIM, Task<bool>> sendEncryptedMessageAsync;
        /// <summary>
        /// An initial and maximum count of 1 makes this a mutex around each send.
        /// </summary>
        private readonly SemaphoreSlim sendMessageSemaphore = new SemaphoreSlim(1, 1);


        public MatrixMessageSendOperations(MatrixAccount account,
                                           MessageSynchronizer messageSynchronizer,
                                           Func<IIMMessage, ContactItem, ContactIM, Task<bool>> sendEncryptedMessageAsync)
        {
            this.account = account;
            this.messageSynchronizer = messageSynchronizer;
            this.sendEncryptedMessageAsync = sendEncryptedMessageAsync;
        }

        public async Task SendMessageAsync(IIMMessage msg, Action<CompletionEventArgs> completed)
        {
            // If the account token is cancelled while waiting, WaitAsync throws before the try, so
            // completed is never invoked and nothing is released, because the slot was never
            // taken.
            await sendMessageSemaphore.WaitAsync(account.CancellationToken).ConfigureAwait(false);
            try
            {
                await SendMessageCoreAsync(msg, completed).ConfigureAwait(false);
            }
            finally
            {
                // Releasing in finally frees the next sender even if the completion callback
                // itself throws from the catch block.
                sendMessageSemaphore.Release();
            }
        }

        /// <summary>
        /// Sends the message to its channel's room: through the encrypted path when the room is
        /// encrypted, else as plain text (an edit of the message with that UniqueId when it has one).
        /// A message whose channel is unknown or whose send fails completes with the error.
        /// </summary>
        private async Task SendMessageCoreAsync(IIMMessage msg, Action<CompletionEventArgs> completed)
        {
            try
            {
                // A PrimaryIM that is not a ContactIM yields null here and ends in the "not known"
                // exception.
                var im = msg.Channel?.PrimaryIM as ContactIM;
                var channel = im?.Uin == null ? null : account.ContactsFolder.ContactItems.FindItemByUniqueId(im.Uin);
                if (channel == null || im == null)
                    throw new InvalidOperationException("The channel of the message is not known.");

                if (!await sendEncryptedMessageAsync(msg, channel, im).ConfigureAwait(false))
                {
                    // The mentions are passed only to EditMessage; SendMessage takes the text, the
                    // HTML flag and the thread.
                    var text = messageSynchronizer.ToMatrixHtml(msg.Message, out var isHtml, out var mentions);
                    // A non-null UniqueId marks an edit of that existing event instead of a new
                    // message.
                    if (msg.UniqueId is not null)
                        await account.ChatClient.EditMessage(im.Uin!, msg.UniqueId, text, isHtml, msg.Thread, mentions, account.CancellationToken).ConfigureAwait(false);
                    else
                        await account.ChatClient.SendMessage(im.Uin!, text, isHtml, msg.Thread, account.CancellationToken).ConfigureAwait(false);
                }
                // This is reached both after the delegate's encrypted send and after the plain
                // send.
                completed?.Invoke(CompletionEventArgs.Completed);
            }
            catch (Exception ex)
            {
                // Every exception, including cancellation raised by the chat client, is handed to
                // the callback instead of propagating.
                completed?.Invoke(new CompletionEventArgs(ex));
            }
        }

        public void Dispose()
        {
            sendMessageSemaphore.Dispose();
        }
    }
}
