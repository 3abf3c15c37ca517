using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Storage.Synchronization
{
    using Task = System.Threading.Tasks.Task;
    /// <summary>
    /// Defines method for recovering email items.
    /// </summary>
    public interface IRecoverEmailsSynchronizer
    {
        /// <summary>
        /// Returns a bool indicating if the specified folder supports email recovery operations.
        /// </summary>
        /// <exception cref="ArgumentNullException">If folder is null.</exception>
        bool SupportsEmailRecovery(Folder folder);

        /// <summary>
        /// Gets the email items that can be recovered from the specified folder.
        /// </summary>
        /// <param name="folder">The folder to recover items from.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> used to cancel the operation.</param>
        /// <returns>A <see cref="Task"/> that asynchronously returns the known <see cref="RecoveredMail"/> items.</returns>
        /// <exception cref="ArgumentNullException">If folder is null.</exception>
        /// <exception cref="InvalidOperationException">If the folder doesn't support recovery operations. Use <see cref="SupportsEmailRecovery(Folder)"/> to detect.</exception>
        Task<List<RecoveredMail>> GetItemsForRecovery(Folder folder, CancellationToken cancellationToken);

        /// <summary>
        /// Deletes the specified recovery email items. This action is permanent and can't be undone.
        /// </summary>
        /// <param name="folder">The folder of the email recovery items.</param>
        /// <param name="list">The recovery email items to delete.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> used to cancel the operation.</param>
        /// <returns>A <see cref="Task"/> that asynchronously deletes the email items.</returns>
        /// <exception cref="ArgumentNullException">If folder is null.</exception>
        /// <exception cref="ArgumentNullException">If list is null.</exception>
        /// <exception cref="InvalidOperationException">If the folder doesn't support recovery operations. Use <see cref="SupportsEmailRecovery(Folder)"/> to detect.</exception>
        Task DeleteRecoveryItems(Folder folder, List<RecoveredMail> list, CancellationToken cancellationToken);

        /// <summary>
        /// Recovers the specified recovery email items from a folder to the destination folder.
        /// </summary>
        /// <param name="folder">The folder of the email recovery items.</param>
        /// <param name="list">The recovery email items to recover.</param>
        /// <param name="destinationFolder">The folder which the items should be recovered to.</param>
        /// <param name="cancellationToken">A <see cref="CancellationToken"/> used to cancel the operation.</param>
        /// <returns>A <see cref="Task"/> that asynchronously recovers the email items.</returns>
        /// <exception cref="ArgumentNullException">If folder is null.</exception>
        /// <exception cref="ArgumentNullException">If list is null.</exception>
        /// <exception cref="ArgumentNullException">If destinationFolder is null.</exception>
        /// <exception cref="InvalidOperationException">If the folder doesn't support recovery operations. Use <see cref="SupportsEmailRecovery(Folder)"/> to detect.</exception>
        Task RecoverItems(Folder folder, List<RecoveredMail> list, Folder destinationFolder, CancellationToken cancellationToken);
    }
}
