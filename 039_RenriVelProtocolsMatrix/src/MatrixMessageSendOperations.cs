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
        private readonly Func<IIMMessage, ContactItem, ContactIM, Task<bool>> sendEncryptedMessageAsync;
        private readonly SemaphoreSlim sendMessageSemaphore = new SemaphoreSlim(1, 1);


        public MatrixMessageSendOperations(MatrixAccount account,
                                           MessageSynchronizer messageSynchronizer,
                                           Func<IIMMessage, ContactItem, ContactIM, Task<bool>> sendEncryptedMessageAsync)
        {
            this.account = account;
            this.messageSynchronizer = messageSynchronizer;
            this.sendEncryptedMessageAsync = sendEncryptedMessageAsync;
        }

        /// <summary>
        /// Only one send runs at a time, so messages go out in the order callers reached the
        /// semaphore. Waiting stops when the account token is cancelled, and the core send never
        /// runs in that case.
        /// </summary>
        public async Task SendMessageAsync(IIMMessage msg, Action<CompletionEventArgs> completed)
        {
            await sendMessageSemaphore.WaitAsync(account.CancellationToken).ConfigureAwait(false);
            try
            {
                await SendMessageCoreAsync(msg, completed).ConfigureAwait(false);
            }
            finally
            {
                // Released in finally so a send that throws does not block every later send.
                sendMessageSemaphore.Release();
            }
        }

        public void Dispose()
        {
            sendMessageSemaphore.Dispose();
        }
    }
}
