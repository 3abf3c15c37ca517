#region Usings

using System;
using System.Threading;

using RenriVel.Storage.Application;
using RenriVel.Quota;

using Command = RenriVel.Commands.Command;
using CompletionEventArgs = RenriVel.Commands.CompletionEventArgs;
using WorkCompletedHandler = RenriVel.Commands.WorkCompletedHandler<RenriVel.Commands.CompletionEventArgs, RenriVel.Quota.QuotaInformation[]>;

#endregion


namespace RenriVel.Storage.Synchronization {

    /// <summary>
    /// Provides methods for retrieving folder quota informations from server.
    /// </summary>
    interface IQuotaSynchronizer {

        /// <summary>
        /// Gets the specified folder quota information asynchronously.
        /// </summary>
        /// <param name="folder">Folder to request quota information</param>
        /// <param name="cancellationToken">Token used for cancellation asynchronous operation.</param>
        /// <param name="completed">A completion method called after the work is finished.</param>
        void GetQuotaInformationAsync(Folder folder, CancellationToken cancellationToken, Action<CompletionEventArgs, QuotaInformation[]> completed);
    }
}
