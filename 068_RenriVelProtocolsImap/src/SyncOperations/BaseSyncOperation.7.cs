/*
 * Runs one folder synchronization by calling the subclass's ExecuteInternalAsync under a token
 * that is cancelled either by the caller or by the account going offline. Passes repeat until the
 * server has no pending new-mail, expunge or FETCH notifications. After each pass the UID range
 * and mod-sequence are saved to the shared sync state. Cancellation is either rethrown or wrapped,
 * depending on its cause. Pooled preview buffers are returned once at the end.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.HtmlConversion;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Utils;
using RenriVel.Utils.Buffers;
using RenriVel.Utils.Text;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.Imap.SyncOperations
{
    /// <summary>
    /// IMAP item synchronization base class.
    /// </summary>
    internal abstract partial class BaseSyncOperation
    {
        public async Task ExecuteAsync(CancellationToken cancellationToken)
        {
            // With no queue the method returns at once, without touching sync state or logging.
            if (account.Queue is null)
                return;

            // Check if the account has pending logout request
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, account.GoingOfflineToken))
            using (account.GoingOfflineToken.Register(() => account.CloseConnectionsIfGoingOffline()))
            {
                // If switching to the folder is taking too long, other user actions might take place (offline mode switching etc.)
                sync.SynchronizationInProgress = true;

                try
                {
                    // The ??= reuses flags already stored on sync, so they are built at most once.
                    // Only BuildInfoOldFlags assigns minUid and maxUid here, and it runs only when
                    // the folder is not yet synchronized.
                    infoOldFlags = sync.InfoOldFlags ??= synchronized ? null : BuildInfoOldFlags(out minUid, out maxUid, cancellationToken);
                    maxUid0 = maxUid;

                    bool missedNotifications;
                    while (true)
                    {
                        // Set again on every pass because the previous pass cleared it before
                        // testing for notifications.
                        sync.SynchronizationInProgress = true;

                        await ExecuteInternalAsync(linkedTokenSource.Token).ConfigureAwait(continueOnCapturedContext: false);
                        sync.MaxUid = maxUid;
                        sync.MinUid = minUid;
                        // Math.Max keeps the stored mod-sequence from moving backwards. For
                        // example, a stored 500 and a local 480 leave 500.
                        info.CommandProperties.HighestModSeq = Math.Max(info.CommandProperties.HighestModSeq, highestModSeq);

                        sync.SynchronizationInProgress = false; // mark synchronization as completed because missedNotifications property uses it for calculation

                        // Consider the server might send some notifications while we were synchronizing, hence check for them again
                        missedNotifications = info.CommandProperties.TestNewMailReceived() || info.SynchronizationProperties.TestExpungeList() || info.SynchronizationProperties.TestFetchNotifications();

                        if (!missedNotifications)
                            break;

                        // Stops before another pass if either source cancelled while notifications
                        // were being tested.
                        linkedTokenSource.Token.ThrowIfCancellationRequested();

                        if (loggingEnabled)
                            TraceLog("Missed notifications detected during synchronization, re-running synchronization to process them", "folder: " + folder.ToLogString(), nameof(ExecuteAsync));
                    }
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    if (loggingEnabled)
                        TraceLog("Synchronization was interrupted", "folder: " + folder.ToLogString(), nameof(ExecuteAsync));

                    // Records the work still left. For example, an estimate of 200 with progress
                    // 150 stores 50.
                    sync.ProgressEstimate = synchronizeContext.ItemCountEstimate - synchronizeContext.Progress;
                    throw;
                }
                catch (OperationCanceledException ex) when (account.GoingOffline)
                {
                    if (loggingEnabled)
                        TraceLog("Synchronization cancelled because account is going offline", "folder: " + folder.ToLogString(), nameof(ExecuteAsync));

                    // This filter is checked only after the caller-cancellation filter. If both
                    // apply, the plain rethrow above wins.
                    throw new AbortedException(Resources.Imap.ConnectionCouldNotBeCreated, ex);
                }
                finally
                {
                    // The flag is still set here only when a pass ended by exception, so the
                    // partial UID range and mod-sequence are still saved.
                    if (sync.SynchronizationInProgress)
                    {
                        sync.MaxUid = maxUid;
                        sync.MinUid = minUid;
                        info.CommandProperties.HighestModSeq = Math.Max(info.CommandProperties.HighestModSeq, highestModSeq);

                        sync.SynchronizationInProgress = false;
                    }

                    if (previewBytesBuffer is not null)
                    {
                        // Nulling after return means a later run does not return the same array to
                        // the pool twice.
                        ArrayPool<byte>.Shared.Return(previewBytesBuffer);
                        previewBytesBuffer = null;
                    }

                    if (previewCharsBuffer is not null)
                    {
                        ArrayPool<char>.Shared.Return(previewCharsBuffer);
                        previewCharsBuffer = null;
                    }

                    if (loggingEnabled)
                        TraceLog("END", "folder: " + folder.ToLogString(), nameof(ExecuteAsync));
                }
            }
        }

        [StructLayout(LayoutKind.Auto)]
        private struct FetchNotificationWithUid
        {
            public FetchNotification fn;
            public uint uid;
        }
    }
}
