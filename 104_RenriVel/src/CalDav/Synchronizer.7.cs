/*
 * Uploads a folder's locally changed items to a CalDav server and settles failed uploads by asking
 * the user. Execute runs each pending item through a small state machine. DoUpload sends a PUT. On
 * failure, AskUser shows a dialog, and the choice decides whether to retry with overwrite,
 * download the server copy, skip, delete, go offline or leave the item for later. FolderInfo holds
 * the per-folder state the command reads, including the synchronization actions stored in the
 * folder's record. The Upload sync flag is cleared before each PUT and set again on any failure,
 * so an unfinished item stays pending.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.CalDav.DataProtocols;
using RenriVel.CalDav.ProtocolCommands;
using RenriVel.Collections;
using RenriVel.Commands;
using MailExceptions;
using RenriVel.Extensibility;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Schedules;
using RenriVel.Sieve;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Events;
using RenriVel.Storage.Network;
using RenriVel.Storage.Repository;
using RenriVel.Storage.Repository.Events;
using RenriVel.Storage.Synchronization;
using RenriVel.Threading;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Theme;
using RenriVel.Mail.Schedules;

namespace RenriVel.CalDav {
    /// <summary>
    /// CalDav synchronizer class.
    /// </summary>
    internal partial class Synchronizer : IFolderSynchronizer, IAccessControlSynchronizer {
        /// <summary>
        /// Per-folder bookkeeping: the folder, slots for pending folder commands, separate lock
        /// objects for folder, item and command work, and an activation counter; the class itself
        /// never takes these locks.
        /// </summary>
        private class FolderInfo {
            internal Folder folder;

            public bool foldersSynchronized;

            public CreateFolderCommand createFolderCommand = null;
            public DeleteFolderCommand deleteFolderCommand = null;
            public RenameFolderCommand renameFolderCommand = null;
            public PatchFolderPropertiesCommand patchFolderCommand = null;
            public SynchronizeFoldersCommand synchronizeFoldersCommand = null;
            public Command synchronizeItemsCommand = null;

            public object folderLock = new object();
            public object itemsLock = new object();
            public object commandsLock = new object();

            public int activationCount = 0;

            public FolderInfo(Folder folder) {
                this.folder = folder;
            }

            public Folder Folder {
                get { return folder; }
            }

            /// <summary>
            /// Exposes the folder record's SynchronizationFlags as SynchronizeActions; the setter
            /// writes and persists through the folder repository only when the value differs, so
            /// assigning the same value causes no store write.
            /// </summary>
            public SynchronizeActions Actions {
                get { return (SynchronizeActions)folder.dataObject.SynchronizationFlags; }
                set {
                    if ((ulong)value != folder.dataObject.SynchronizationFlags) {
                        folder.dataObject.SynchronizationFlags = (ulong)value;
                        RepositoryFactory.FolderRepository.Modify(new IFolder[] { folder.dataObject }, "syncFlags");
                    }
                }
            }
        }

        #region UploadCommand

        /// <summary>
        /// Upload command.
        /// </summary>
        private partial class UploadCommand<TStorageItem> : Command
            where TStorageItem : class, ISynchronizableRepositoryItem, IRepositoryItemWithFolder, IRepositoryItemWithAccount {
            /// <summary>
            /// Values double as dialog button ids: AskUser casts them to int for TaskDialogButton
            /// and casts the answer from status.Ask back, so every value must stay distinct.
            /// </summary>
            private enum AskUserResult {
                Cancel = 2,
                CreateFolder = 100,
                SkipItem = 102,
                GoOffline = 103,
                DeleteItem = 104,
                OverwriteLocal = 105,
                OverwriteRemote = 106,
                UploadLater = 107
            }

            /// <summary>
            /// States of the per-item loop in Execute; CreateFolder only routes back to AskUser.
            /// </summary>
            private enum UploadItemState {
                UploadItem,
                Done,
                AskUser,
                CreateFolder
            }

            /// <summary>
            /// Executes the command.
            /// </summary>
            /// <param name="status">The command status.</param>
            public override void Execute(WorkerStatus status) {
                // While the folder itself is still marked for creation, nothing is uploaded and
                // the items keep their Upload flag untouched.
                if ((folderInfo.Actions & SynchronizeActions.CreateFolder) != 0)
                    return;

                this.status = status;

                // Collection URI under which DoUpload places items that have no server URI yet.
                Uri selectPath = GetFullPath(synchronizer.Account, folderInfo.Folder);

                PutResponse response = null;

                status.UpdateStatus(Resources.Protocols.CalDav.Synchronizer.UploadingItemsCaption, string.Format(CultureInfo.InvariantCulture, Resources.Protocols.CalDav.Synchronizer.UploadingItemsDetail, string.Empty, folderInfo.Folder.DisplayPath));

                try {
                    status.Progress = 0;
                    status.ProgressMaximum = itemsToUpload.Count;

                    // preserveResult, result and remove live outside the item loop, so once the
                    // user ticks "use this choice for all" or confirms a deletion, later failing
                    // items reuse that answer without a new dialog.
                    bool preserveResult = false;
                    AskUserResult result = AskUserResult.UploadLater;

                    bool remove = false;

                    foreach (TStorageItem item in itemsToUpload) {
                        // Items already marked deleted locally are skipped and do not advance the
                        // progress counter; the finally block fills the bar anyway.
                        if ((item.Flags & ItemFlags.Deleted) == ItemFlags.Deleted)
                            continue;

                        UploadItemState state = UploadItemState.UploadItem;
                        bool overwrite = false;

                        while (state != UploadItemState.Done) {
                            // The abort is raised as AbortedException and swallowed by the catch
                            // below, so an aborted run ends quietly with progress set to full.
                            if (IsAborted())
                                throw new AbortedException("Command aborted");

                            switch (state) {
                                case UploadItemState.UploadItem:
                                    response = DoUpload(selectPath, item, overwrite);
                                    if (response.Success)
                                        state = UploadItemState.Done;
                                    else
                                        state = UploadItemState.AskUser;
                                    break;
                                case UploadItemState.Done:
                                    break;
                                case UploadItemState.AskUser:
                                    // A stored answer is reused except for an edit conflict (412
                                    // Precondition Failed on an item that already has a server
                                    // URI), which asks again every time.
                                    if (!preserveResult || (response.StatusCode == HttpStatusCode.PreconditionFailed && item.UniqueId is string))
                                        result = AskUser(false, selectPath, item, response, out preserveResult);

                                    if (result == AskUserResult.Cancel)
                                        state = UploadItemState.Done;
                                    else if (result == AskUserResult.CreateFolder)
                                        state = UploadItemState.CreateFolder;
                                    else if (result == AskUserResult.SkipItem) {
                                        // Skipping drops the Upload flag and persists it, so the
                                        // item no longer counts as pending upload.
                                        item.SynchronizationFlags &= ~(ulong)SynchronizationFlags.Upload;
                                        synchronizer.Repository.ModifyItem(item, "syncFlags");
                                        state = UploadItemState.Done;
                                    }
                                    else if (result == AskUserResult.GoOffline) {
                                        // Going offline ends only this item's loop; the foreach
                                        // continues with the next item.
                                        AccountManager.Instance.UserOnline = false;
                                        state = UploadItemState.Done;
                                    }
                                    else if (result == AskUserResult.DeleteItem) {
                                        // The delete confirmation is asked at most once with a Yes
                                        // per run; a refusal sends the item back to the question
                                        // dialog.
                                        if (!remove)
                                            remove = AskRemoveConfirmation();

                                        if (remove) {
                                            synchronizer.DeleteItem(item);
                                            state = UploadItemState.Done;
                                        }
                                        else
                                            state = UploadItemState.AskUser;
                                    }
                                    else if (result == AskUserResult.OverwriteLocal) {
                                        // Keeping the server version fetches it by the item's
                                        // stored URI, then deletes the local item.
                                        DownloadItem(folderInfo, new Uri(item.UniqueId as string), CancellationToken);
                                        synchronizer.DeleteItem(item);
                                        state = UploadItemState.Done;
                                    }
                                    else if (result == AskUserResult.OverwriteRemote) {
                                        // Retries the PUT with overwrite set, which PutCommand
                                        // receives as its last argument.
                                        overwrite = true;
                                        state = UploadItemState.UploadItem;
                                    }
                                    else if (result == AskUserResult.UploadLater)
                                        state = UploadItemState.Done;
                                    break;
                                case UploadItemState.CreateFolder:
                                    state = UploadItemState.AskUser;
                                    break;
                            }
                        }

                        // Each item's response is disposed here; the finally block disposes the
                        // last one held when the loop leaves through an exception.
                        response.Dispose();

                        // Math.Min keeps Progress from passing ProgressMaximum.
                        status.Progress = Math.Min(status.Progress + 1, status.ProgressMaximum);
                    }
                }
                catch (AbortedException) {
                }
                finally {
                    if (response != null)
                        response.Dispose();

                    status.Progress = status.ProgressMaximum;
                    status.Detail = Resources.Commands.Done;
                }
            }

            /// <summary>
            /// Uploads the item.
            /// </summary>
            private PutResponse DoUpload(Uri selectPath, TStorageItem item, bool overwrite) {
                // The Upload flag is cleared and persisted before the PUT, then set again on a
                // thrown exception or a failed response, so only a successful upload leaves it
                // cleared.
                item.SynchronizationFlags &= ~(ulong)SynchronizationFlags.Upload;
                synchronizer.Repository.ModifyItem(item, "syncFlags");

                string mimeType;
                string payload = synchronizer.GetPayload(folderInfo.Folder, item, out mimeType);
                string uid = synchronizer.GetPayloadUid(item);
                // Without a UID from the payload, a new GUID names the resource.
                if (uid == null)
                    uid = Guid.NewGuid().ToString();
                Uri itemPath;
                // Items with no server URI get one built from the collection URI, the UID and
                // GetSuffix: with UID abc and a suffix of .ics under a collection path ending in
                // /cal/, the result ends in /cal/abc.ics. Items already on the server reuse their
                // stored URI.
                if (item.UniqueId is DBNull || item.UniqueId == null)
                    itemPath = new Uri(selectPath, uid + synchronizer.GetSuffix(item));
                else
                    itemPath = new Uri(item.UniqueId as string);
                // VersionId, the stored ETag, goes in as a string; a DBNull or null VersionId
                // arrives as null through the as cast.
                PutCommand putCommand = new PutCommand(itemPath, item.VersionId as string, payload, mimeType, overwrite);

                PutResponse putResponse;
                try {
                    putResponse = synchronizer.Account.Connector.RunCommand(synchronizer.Account, putCommand, CancellationToken) as PutResponse;
                }
                catch (Exception) {
                    item.SynchronizationFlags |= (ulong)SynchronizationFlags.Upload;
                    synchronizer.Repository.ModifyItem(item, "syncFlags");
                    throw;
                }

                if (!putResponse.Success) {
                    item.SynchronizationFlags |= (ulong)SynchronizationFlags.Upload;
                    synchronizer.Repository.ModifyItem(item, "syncFlags");
                }
                else {
                    // The URI returned by the server becomes UniqueId and OldFolderId is reset to
                    // 0; both are persisted together as uniqueId and syncFolder.
                    item.UniqueId = putResponse.Uri.ToString();
                    item.OldFolderId = 0;
                    synchronizer.Repository.ModifyItem(item, new[] { "uniqueId", "syncFolder" });

                    string eTag = putResponse.ETag;
                    // With no ETag in the reply there is no version to record, so the local item
                    // is replaced by a fresh download.
                    if (String.IsNullOrEmpty(eTag)) {
                        RedownloadItem(item, putResponse.Uri);
                        return putResponse;
                    }

                    // A weak ETag (prefixed W/) is not stored directly; a GET built from it
                    // supplies the ETag kept instead, and a failed GET falls back to a
                    // re-download.
                    if (eTag.StartsWith("W/")) {
                        GetCommand getCommand = new GetCommand(eTag, putResponse.Uri, true);
                        using (GetResponse getResponse = synchronizer.Account.Connector.RunCommand(synchronizer.Account, getCommand, CancellationToken) as GetResponse) {
                            if (getResponse.Success)
                                eTag = getResponse.ETag;
                            else {
                                RedownloadItem(item, putResponse.Uri);
                                return putResponse;
                            }
                        }
                    }

                    // The ETag is saved as VersionId, the value handed to PutCommand on this
                    // item's next upload.
                    item.VersionId = eTag;
                    synchronizer.Repository.ModifyItem(item, "versionId");
                }

                return putResponse;
            }

            /// <summary>
            /// Fetches one resource and turns it into local items via CreateItem. A format error,
            /// or any failure other than 404, is written to the status detail. Those cases and 404
            /// all return an empty sequence.
            /// </summary>
            private IEnumerable<TStorageItem> DownloadItem(FolderInfo folderInfo, Uri uri, CancellationToken cancellationToken) {
                GetCommand getCommand = new GetCommand(uri, false);
                using (GetResponse getResponse = synchronizer.Account.Connector.RunCommand(synchronizer.Account, getCommand, cancellationToken) as GetResponse) {
                    if (getResponse.Success) {
                        try {
                            return synchronizer.CreateItem(folderInfo.Folder, getResponse, cancellationToken);
                        }
                        catch (FormatException ex) {
                            status.Detail = String.Format(CultureInfo.InvariantCulture, Resources.Protocols.CalDav.Synchronizer.SyncOfItem0FailedDueTo, uri, ex.Message);
                        }
                    }
                    else if (getResponse.StatusCode != HttpStatusCode.NotFound)
                        status.Detail = String.Format(CultureInfo.InvariantCulture, Resources.Protocols.CalDav.Synchronizer.SyncOfItem0FailedDueTo, uri, getResponse.StatusCode);
                }

                return Enumerable.Empty<TStorageItem>();
            }

            /// <summary>
            /// Replaces the local item with whatever the server holds at uri. The download is
            /// copied into a list before the local item is deleted. If the old item carried a
            /// pending Delete sync flag, that flag and the Deleted item flag are set on the primary
            /// of the new items (the first created item, or its primary) and persisted. When
            /// nothing was created, a background sync of the folder is requested instead.
            /// </summary>
            private void RedownloadItem(TStorageItem item, Uri uri) {
                List<TStorageItem> createdItems = new List<TStorageItem>(DownloadItem(folderInfo, uri, CancellationToken));

                synchronizer.DeleteItem(item);

                if (createdItems.Count > 0) {
                    if ((item.SynchronizationFlags & (ulong)SynchronizationFlags.Delete) != 0) {
                        TStorageItem primaryItem = synchronizer.IsPrimary(createdItems.First()) ? createdItems.First() : synchronizer.GetPrimary(createdItems.First());
                        primaryItem.SynchronizationFlags |= (ulong)SynchronizationFlags.Delete;
                        primaryItem.Flags |= ItemFlags.Deleted;
                        synchronizer.Repository.Modify(new TStorageItem[] { primaryItem }, new[] { "flags", "syncFlags" });
                    }
                    return;
                }

                synchronizer.Synchronize(folderInfo.Folder, SynchronizationPriority.Background, null);
            }

            /// <summary>
            /// Shows one of three dialogs and returns the chosen button. A 412 on an item with a
            /// server URI gets the conflict dialog, and includeCreate gets the create-folder
            /// dialog. Any other failure gets the retry, skip or delete dialog, the only one with a
            /// "use this choice for all" checkbox. preserveResult is set from that checkbox after
            /// the dialog closes.
            /// </summary>
            private AskUserResult AskUser(bool includeCreate, Uri selectPath, TStorageItem item, PutResponse response, out bool preserveResult) {
                TaskDialog taskDialog = new TaskDialog();
                taskDialog.WindowTitle = string.Format(Resources.Protocols.CalDav.Synchronizer.SynchronizationOfFolder, folderInfo.folder.DisplayPath);
                taskDialog.MainInstruction = string.Format(Resources.Protocols.CalDav.Synchronizer.FailedToUploadMesssage3, synchronizer.GetTitle(item));
                if (response.StatusCode == HttpStatusCode.PreconditionFailed && item.UniqueId is string) {
                    taskDialog.Content = string.Format(Resources.Protocols.CalDav.Synchronizer.ItemWasnTUploadedToCaldav5);
                    taskDialog.Buttons = new[]
                    {
                        new TaskDialogButton((int)AskUserResult.OverwriteLocal, Resources.Protocols.CalDav.Synchronizer.OverwriteLocal),
                        new TaskDialogButton((int)AskUserResult.OverwriteRemote, Resources.Protocols.CalDav.Synchronizer.OverwriteRemote)
                    };
                    taskDialog.DefaultButton = (int)AskUserResult.OverwriteRemote;
                    preserveResult = false;
                }
                else if (includeCreate) {
                    taskDialog.Content = string.Format(Resources.Protocols.CalDav.Synchronizer.ItemWasnTUploadedToCaldav3, selectPath);
                    taskDialog.Buttons = new[]
                    {
                        new TaskDialogButton((int)AskUserResult.CreateFolder, Resources.Protocols.CalDav.Synchronizer.CreateFolder),
                        new TaskDialogButton((int)AskUserResult.SkipItem, Resources.Protocols.CalDav.Synchronizer.SkipUpload)
                    };
                    taskDialog.DefaultButton = (int)AskUserResult.CreateFolder;
                    preserveResult = false;
                }
                else {
                    taskDialog.Content = string.Format(Resources.Protocols.CalDav.Synchronizer.ItemWasnTUploadedToCaldav4, response.StatusMessage, response.StatusCode);
                    taskDialog.Buttons = new[]
                    {
                        new TaskDialogButton((int)AskUserResult.UploadLater, Resources.Protocols.CalDav.Synchronizer.UploadLater),
                        new TaskDialogButton((int)AskUserResult.SkipItem, Resources.Protocols.CalDav.Synchronizer.SkipUpload2),
                        new TaskDialogButton((int)AskUserResult.DeleteItem, Resources.Protocols.CalDav.Synchronizer.DeleteItem)
                    };
                    taskDialog.VerificationText = Resources.Protocols.CalDav.Synchronizer.UseThisChoiceForAllItem;
                    taskDialog.DefaultButton = (int)AskUserResult.UploadLater;
                }

                AskUserResult result = (AskUserResult)status.Ask(taskDialog);
                preserveResult = taskDialog.VerificationFlagChecked;
                return result;
            }

            /// <summary>
            /// Yes/No confirmation before deleting an item; only Yes returns true.
            /// </summary>
            private bool AskRemoveConfirmation() {
                TaskDialog taskDialog = new TaskDialog();
                taskDialog.WindowTitle = Resources.Protocols.CalDav.Synchronizer.DeleteCaption;
                taskDialog.MainInstruction = Resources.Protocols.CalDav.Synchronizer.YouChoseToResolveTheUpload;
                taskDialog.Content = Resources.Protocols.CalDav.Synchronizer.AreYouSureYouWantToDelete;
                taskDialog.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
                taskDialog.DefaultButton = (int)TaskDialogResult.Yes;

                return status.Ask(taskDialog) == (int)TaskDialogResult.Yes;
            }
        }

        #endregion
    }
}
