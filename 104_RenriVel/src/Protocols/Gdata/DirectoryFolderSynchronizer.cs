using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.Gdata
{
    /// <summary>
    /// Provides methods for synchronizing a directory folder of a Gdata account.
    /// </summary>
    internal class DirectoryFolderSynchronizer : Common.FolderSynchronizer
    {
        #region Ctors

        /// <summary>
        /// Constructs an instance of <see cref="DirectoryFolderSynchronizer"/> class
        /// for synchronization of a directory folder of a Gdata account.
        /// </summary>
        /// <param name="account">Gdata account to synchronize folders for.</param>
        public DirectoryFolderSynchronizer(GdataAccount account)
            : base(account, Storage.Application.FolderType.Contact) { }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a command that encapsulates the protocol request to the server folder.
        /// </summary>
        /// <param name="action">Action to execute using the protocol.</param>
        /// <param name="cancellationToken">
        /// Token to cancel the command execution.
        /// </param>
        /// <param name="errorFormat">
        /// Custom error message format in case of command error.
        /// </param>
        /// <param name="errorParams">
        /// Custom error message format parameters in case of command error.
        /// </param>
        /// <returns>
        /// Command that will execute the specified protocol action.
        /// </returns>
        protected override Command CreateRequestCommand(Action<WorkerStatus,
                CancellationToken> action, CancellationToken cancellationToken,
                string errorFormat, params object[] errorParams)
        {
            // The cast assumes the base stores the GdataAccount passed to the constructor; any
            // other account type would throw InvalidCastException here.
            return new GenericGapiCommand((GdataAccount)this.account, action,
                cancellationToken, errorFormat, errorParams);
        }

        /// <summary>
        /// Retrieves the list of the subfolders with folder information.
        /// </summary>
        /// <param name="homeFolder">Home folder to list subfolders for.</param>
        /// <param name="cancellationToken">
        /// Token to cancel the command execution.
        /// </param>
        /// <returns>
        /// List of folders with folder information.
        /// </returns>
        protected override Folder[] GetFolderList(Folder homeFolder,
            CancellationToken cancellationToken)
        {
            // The directory exposes no subfolders, so this always returns an empty array, never
            // null. Callers iterating the result therefore see zero folders for any home folder,
            // and the cancellation token is never checked.
            return new Folder[] { };
        }

        #endregion

        #region Synchronization properties

        /// <summary>
        /// Gets a value indicating whether local changes to the folder are not synchronized to the server.
        /// </summary>
        protected override bool IsReadOnly
        {
            // Fixed at true for every instance, since the directory folder cannot be modified on
            // the server; this keeps local edits from being uploaded.
            get { return true; }
        }

        #endregion

        #region Synchronization members

        /// <summary>
        /// Creates or updates the specified folder on the server.
        /// If the properties for the specified folder do not have a unique identifier,
        /// a new folder is created on the server, otherwise, the existing folder with
        /// the specified folder's unique identifier is updated.
        /// </summary>
        /// <param name="uploadContext">Folder upload context.</param>
        /// <param name="folder">Folder to be created or updated.</param>
        /// <param name="cancellationToken">
        /// Token to cancel the command execution.
        /// </param>
        protected override void Upload(FolderUploadContext uploadContext,
            Folder folder, CancellationToken cancellationToken)
        {
            // Reaching this throw is an error, because IsReadOnly returns true and so local folder
            // changes are not meant to be sent to the server. The directory is never created or
            // updated remotely, so any caller that gets here is broken and must not be given a
            // silent success.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deletes the specified folder from the server.
        /// </summary>
        /// <param name="deleteContext">Folder delete context.</param>
        /// <param name="folder">Folder to delete.</param>
        /// <param name="cancellationToken">
        /// Token to cancel the command execution.
        /// </param>
        protected override void Delete(FolderDeleteContext deleteContext,
            Folder folder, CancellationToken cancellationToken)
        {
            // Deleting the directory folder on the server is refused for the same reason:
            // IsReadOnly is always true, and a local delete has no server counterpart to apply.
            throw new NotSupportedException();
        }

        #endregion
    }
}
