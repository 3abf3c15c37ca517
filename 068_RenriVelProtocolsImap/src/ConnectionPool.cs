using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// Represents connection pool for IMAP communication.
/// </summary>
internal sealed class ConnectionPool : IDisposable, IAsyncDisposable
{
    /// <summary>
    /// Associated IMAP account.
    /// </summary>
    private readonly ImapAccount account;

    /// <summary>
    /// Lookup table of acquired and spare connections.
    /// </summary>
    private readonly Dictionary<Folder, ConnectionPoolEntry> connectionPool = [];
    
    /// <summary>
    /// Gets a token that is cancelled when connection pool is closing IDLE connections.
    /// </summary>
    private CancellationToken CloseToken => this.cancellationTokenSource.Token;

    /// <summary>
    /// Cancellation token source that gets cancelled when client is going offline and IDLE needs to stop.
    /// </summary>
    private readonly CancellationTokenSource cancellationTokenSource = new();
    
    /// <summary>
    /// Synchronization object.
    /// </summary>
    private readonly System.Threading.Lock connectionPoolLock = new();
    
    /// <summary>
    /// Id for a new connection.
    /// </summary>
    private int lastConnectionId = 1;
    
    /// <summary>
    /// Flag set to true if client is going offline. No new IMAP connections will 
    /// be created.
    /// </summary>
    private bool noNewConnections;
    
    /// <summary>
    /// Interval between O365 heartbeat sub-commands.
    /// </summary>
    internal HeartbeatInterval? heartbeatInterval;

    /// <summary>
    /// Initializes a new instance of the ConnectionPool class.
    /// </summary>
    /// <param name="account">Associated account.</param>
    public ConnectionPool(ImapAccount account)
    {
        this.account = account;
    }

    /// <summary>
    /// Get an existing connection from the pool.
    /// </summary>
    /// <param name="folder">Folder that the connection should be selected.</param>
    /// <param name="connection">Acquired connection.</param>
    /// <returns>True, if an existing connection was found.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool TryGetConnection(Folder folder, [NotNullWhen(true)] out ConnectionPoolEntry? connection)
    {
        // Plain lookup. Callers check IsDead themselves and hold the lock.
        return this.connectionPool.TryGetValue(folder, out connection);
    }
    
    /// <summary>
    /// Close all established connections.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        // Disposal uses the offline path, so CloseToken is cancelled as well.
        await this.CloseConnectionsAsync(true).ConfigureAwait(false);

        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Close all established connections.
    /// </summary>
    public void Dispose()
    {
        // Blocks the calling thread until all connections are closed.
        this.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
    
    /// <summary>
    /// Create a new connection instance.
    /// </summary>
    /// <returns>New connection.</returns>
    private ConnectionPoolEntry CreateNewConnection()
    {
        // Ids count up from 1 per pool, so the first entry gets 1.
        return new ConnectionPoolEntry(this.account, this.lastConnectionId++);
    }

    /// <summary>
    /// Acquire new or an existing connection from the connection pool with select request
    /// sent (unless the connection was newly created).
    /// </summary>
    /// <param name="mailFolder">Folder to select.</param>
    /// <param name="noSelect">Do not send SELECT command.</param>
    /// <returns>Acquired connection from the connection pool.</returns>
    /// <exception cref="ObjectDisposedException">Object was disposed.</exception>
    /// <exception cref="OperationCanceledException">Connection creation or SELECT command was cancelled.</exception>
    public async Task<ConnectionPoolEntry> AcquireConnectionAsync(Folder mailFolder, bool noSelect = false)
    {
        ConnectionPoolEntry acquiredConnection;
        var created = false;

        using (this.connectionPoolLock.EnterScope())
        {
            // TryAcquireFolderConnection takes the same lock again, and System.Threading.Lock lets
            // the owning thread re-enter.
            if (!this.TryAcquireFolderConnection(mailFolder, out acquiredConnection!))
            {
                // We need to save it now, before we will allow any other request to access the pool.
                acquiredConnection = this.connectionPool[mailFolder] = this.CreateNewConnection();
                acquiredConnection.Acquire(this.account.AdvancedParameters.SynchronizeOpenFoldersOnly ? mailFolder.IsVisible : mailFolder.IsActivated);
                created = true;
            }
        }

        try
        {
            // Connecting an entry that is already connected returns the same task.
            await acquiredConnection.ConnectAsync(this.CloseToken).ConfigureAwait(false);

            // The first connection creates the pool's heartbeat interval; every new connection
            // takes its keep-alive interval from it.
            if (created)
            {
                (this.heartbeatInterval ??= new HeartbeatInterval(acquiredConnection.UseIdle)).AddConnection(acquiredConnection);
            }

            // ConnectAsync ran without the pool lock, so the entry may have been removed
            // meanwhile, e.g. by CloseConnectionsAsync clearing the pool. Throwing here keeps
            // SELECT off a released connection and sends control to the catch below. The entry
            // sits under the folder's key or is found through HasEntry.
            using (this.connectionPoolLock.EnterScope())
            {
                // We do not allow commands to be sent to the server after this connection was released.
                if (!(this.TryGetConnection(mailFolder, out var pooled) && Equals(pooled, acquiredConnection)) && !this.HasEntry(acquiredConnection))
                {
                    // Connection will be closed elsewhere.
                    throw new ObjectDisposedException(nameof(ConnectionPool));
                }
            }

            // With noSelect the entry is returned connected, without SELECT. SELECT is not sent
            // again for a folder already selected on the entry.
            if (!noSelect)
            {
                await acquiredConnection.SelectFolderAsync(mailFolder).ConfigureAwait(false);
            }

            return acquiredConnection;
        }
        catch
        {
            // Every failure closes the entry and takes it out of the pool. Removing again is
            // harmless because Remove on a missing key returns false.
            using (this.connectionPoolLock.EnterScope())
            {
                _ = this.connectionPool.Remove(mailFolder);
            }

            await acquiredConnection.CloseNowAsync("AcquireConnection failed").ConfigureAwait(false);

            throw;
        }
    }
    
    /// <summary>
    /// Check whether the connection is currently associated with the connection pool.
    /// </summary>
    /// <param name="entry">Connection to check.</param>
    /// <returns>True, if the connection is associated with the connection pool.</returns>
    internal bool HasEntry(ConnectionPoolEntry entry)
    {
        using var _ = this.connectionPoolLock.EnterScope();

        // && binds tighter than ||. The entry matches if it sits under its ActiveFolder key or in
        // the spare slot. IsDead is not checked.
        return entry.ActiveFolder is { } af && this.TryGetConnection(af, out var aec) && Equals(aec, entry) || this.TryGetConnection(this.account.AccountFolder, out var tec) && Equals(tec, entry);
    }

    /// <summary>
    /// Check <see cref="ConnectionPoolEntry.WillBeClosed"/> state.
    /// </summary>
    /// <param name="entry">Connection to check.</param>
    /// <returns>Current <see cref="ConnectionPoolEntry.WillBeClosed"/> state.</returns>
    internal bool IsClosing(ConnectionPoolEntry entry)
    {
        // WillBeClosed is written under this lock, so the value read here is the one set together
        // with the release decision.
        using var _ = this.connectionPoolLock.EnterScope();

        return entry.WillBeClosed;
    }

    /// <summary>
    /// Check whether a connection associated with the given folder exists in the connection pool.
    /// </summary>
    /// <param name="folder">Mail folder.</param>
    /// <returns>True, if a connection for that folder exists.</returns>
    internal bool HasEntry(Folder folder)
    {
        using var _ = this.connectionPoolLock.EnterScope();

        // True for a live entry under the folder's key, or for a live spare whose active folder is
        // this folder.
        return this.TryGetConnection(folder, out var entry) && !entry.IsDead || this.TryGetConnection(this.account.AccountFolder, out var accountEntry) && accountEntry.ActiveFolder == folder && !accountEntry.IsDead;
    }

    /// <summary>
    /// Acquire connection from the connection pool if existing.
    /// </summary>
    /// <param name="mailFolder">Folder on which to acquire a connection.</param>
    /// <param name="connection">Acquired connection.</param>
    /// <returns>True, if a connection was both found and acquired.</returns>
    public bool TryAcquireFolderConnection(Folder mailFolder, [NotNullWhen(true)] out ConnectionPoolEntry? connection)
    {
        using (this.connectionPoolLock.EnterScope())
        {
            // Connection of the folder itself
            if (this.TryGetConnection(mailFolder, out connection) && !connection.IsDead
                ||
                // Account folder connection with the folder active
                this.TryGetConnection(this.account.AccountFolder, out connection) && !connection.IsDead && Equals(connection.ActiveFolder, mailFolder)
               )
            {
                connection.Acquire(this.account.AdvancedParameters.SynchronizeOpenFoldersOnly ? mailFolder.IsVisible : mailFolder.IsActivated);
                    
                return true;
            }
        }

        // On false, connection may still hold a dead or non-matching entry.
        return false;
    }

    /// <summary>
    /// Check whether a live connection exists for the folder, either its own or the account folder
    /// connection with the folder active, and evaluate the predicate on it.
    /// </summary>
    /// <param name="mailFolder">Folder on which to look up a connection.</param>
    /// <param name="predicate">Predicate function to evaluate for the found connection.</param>
    /// <returns>Result of the predicate, or false if no connection was found.</returns>
    public bool HasConnection(Folder mailFolder, Func<ConnectionPoolEntry, bool> predicate)
    {
        using (this.connectionPoolLock.EnterScope())
        {
            if (
                // Connection of the folder itself
                this.TryGetConnection(mailFolder, out var connection) && !connection.IsDead
                ||
                // Account folder connection with the folder active
                this.TryGetConnection(this.account.AccountFolder, out connection) && !connection.IsDead && Equals(connection.ActiveFolder, mailFolder)
               )
            {
                // The predicate runs while the pool lock is held, so a slow predicate stalls every
                // other pool operation.
                return predicate.Invoke(connection);
            }
        }

        return false;
    }

    /// <summary>
    /// Release acquired connection and close if it is associated with a different folder.
    /// </summary>
    /// <param name="connection">Acquired connection to release.</param>
    public async Task ReleaseConnectionAsync(ConnectionPoolEntry? connection)
    {
        // A null connection is ignored.
        if (connection == null)
        {
            return;
        }

        bool closeConnection;

        using (this.connectionPoolLock.EnterScope())
        {
            this.ReleaseConnectionInternal(connection, out closeConnection);
            // Set inside the same lock as the release decision, so IsClosing never sees one
            // without the other.
            connection.WillBeClosed = closeConnection;
        }

        if (closeConnection)
        {
            // Closing happens after leaving the lock because a Lock scope cannot be held across an
            // await.
            await connection.CloseAsync($"ReleaseConnectionAsync(connection.ActiveFolder: {connection.ActiveFolder?.ToLogString() ?? "null"})").ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Caller must hold connectionPoolLock. close ends up true only for a live connection that gets
    /// no place in the pool. Dead connections are never closed here, only stripped of folder info.
    /// In the branch where released is true, only the timers are reset.
    /// </summary>
    private void ReleaseConnectionInternal(ConnectionPoolEntry connection, out bool close)
    {
        close = false;

        var open = connection.ActiveFolder;

        // Release connection.
        if (connection.TryRelease(out var released) && !released)
        {
            bool isDead = connection.IsDead;

            // Dead connections lose their folder info and are never closed here.
            if (isDead)
            {
                connection.ReleaseFolderInfo();
            }

            close = !isDead;

            // With SynchronizeOnlyOpenedFolders, there is no reason to keep any connection, because even connections for
            // the same folder will be reacquired for each operation.
            if (this.account.AdvancedParameters.SynchronizeOpenFoldersOnly)
            {
                close = true;
                connection.RemovedAt = "ReleaseConnectionInternal - SynchronizeAndReatainOnlyVisuallyActivatedFolders";
                return;
            }

            if (open == null)
            {
                // If this connection already is the spare, it stays unless dead, in which case it
                // is removed. close is false either way.
                if (this.TryGetConnection(this.account.AccountFolder, out var entry) && Equals(entry, connection))
                {
                    if (isDead && this.connectionPool.Remove(this.account.AccountFolder, out var acc))
                    {
                        acc.RemovedAt = "ReleaseConnectionInternal - dead account folder 1";
                    }
                    else
                    {
                        this.account.Logger?.EnqueueMessage($">>> Connection {connection.Connection.Id} is now spare");

                        connection.ResetTimers(false);

                        if (this.account.IMAPConfiguration is IceWarpArchiveImapAccountConfiguration)
                        {
                            // For the archive account configuration tested here, the spare is
                            // closed two seconds later. The task is not awaited.
                            _ = this.CloseForTimeoutAsync();
                        }
                    }

                    close = false;
                    return;
                }

                // A live connection takes the spare slot only when the slot is empty. If another
                // entry already holds it, close stays true and the released connection is closed.
                if (!isDead && (!this.connectionPool.Keys.Any() || !this.connectionPool.ContainsKey(this.account.AccountFolder)))
                {
                    this.connectionPool.Add(this.account.AccountFolder, connection);
                    close = false;
                    this.account.Logger?.EnqueueMessage($">>> Connection {connection.Connection.Id} is now spare");

                    connection.ResetTimers(false);

                    if (this.account.IMAPConfiguration is IceWarpArchiveImapAccountConfiguration)
                    {
                        _ = this.CloseForTimeoutAsync();
                    }
                }
            }
            else
            {
                if (this.TryGetConnection(open, out var specific))
                {
                    // The folder's own key is removed only when it still maps to this connection.
                    if (Equals(connection, specific) && this.connectionPool.Remove(open, out var con))
                    {
                        con.RemovedAt = "ReleaseConnectionInternal - released folder";
                    }
                }

                // The released connection becomes the spare when the slot is empty or holds a dead
                // entry, which is dropped first. If a different live connection holds the slot, a
                // live released connection is closed.
                if (!this.TryGetConnection(this.account.AccountFolder, out var entry) || entry.IsDead)
                {
                    if (entry != null && entry.IsDead)
                    {
                        entry.ReleaseFolderInfo();
                        entry.RemovedAt = "ReleaseConnectionInternal - dead account folder 2";
                        this.connectionPool.Remove(this.account.AccountFolder);
                    }

                    if (!isDead)
                    {
                        connection.RemovedAt = null;
                        this.connectionPool.Add(this.account.AccountFolder, connection);
                        close = false;
                        this.account.Logger?.EnqueueMessage($">>> Connection {connection.Connection.Id} is now spare");

                        connection.ResetTimers(false);

                        if (this.account.IMAPConfiguration is IceWarpArchiveImapAccountConfiguration)
                        {
                            _ = this.CloseForTimeoutAsync();
                        }
                    }
                }
                else if (!isDead && Equals(entry, connection))
                {
                    // Resurrection
                    connection.RemovedAt = null;
                    // Already the spare and alive, so it stays in place and is not closed.
                    close = false;
                    this.account.Logger?.EnqueueMessage($">>> Connection {connection.Connection.Id} is now spare");

                    connection.ResetTimers(false);

                    if (this.account.IMAPConfiguration is IceWarpArchiveImapAccountConfiguration)
                    {
                        _ = this.CloseForTimeoutAsync();
                    }
                }
            }
        }
        else if (released)
        {
            connection.ResetTimers(false);
        }
    }
    
    /// <summary>
    /// Close specific connection (used for deleted folder).
    /// </summary>
    /// <param name="folder">Folder for which to close the connection.</param>
    public async Task CloseFolderAsync(Folder folder)
    {
        // This does not apply to virtual mailboxes (folders).
        if (!folder.IsPhysical)
        {
            return;
        }

        ConnectionPoolEntry? connection = null;

        using (this.connectionPoolLock.EnterScope())
        {
            // A folder's own connection is removed and fully closed; the spare is examined only
            // when there was none.
            if (this.connectionPool.Remove(folder, out connection))
            {
                connection.RemovedAt = "CloseFolderAsync - 1";
            }
        }

        if (connection != null)
        {
            await connection.CloseAsync("CloseFolderAsync(folder: " + folder.ToLogString() + ")").ConfigureAwait(false);
            return;
        }

        using (this.connectionPoolLock.EnterScope())
        {
            // The folder may be active on the account folder connection.
            if (this.TryGetConnection(this.account.AccountFolder, out connection) && Equals(folder, connection.ActiveFolder))
            {
                // The spare is taken out of the pool while its folder is closed, so no acquisition
                // can pick it up meanwhile.
                if (this.connectionPool.Remove(this.account.AccountFolder, out var old))
                {
                    old.RemovedAt = "CloseFolderAsync - 2";
                }

                connection.ResetTimers(true);
            }
            else
            {
                connection = null;
            }
        }

        if (connection != null)
        {
            try
            {
                await connection.CloseFolderAsync().ConfigureAwait(false);

                using (this.connectionPoolLock.EnterScope())
                {
                    // It goes back as spare only if the slot is still empty or holds a dead entry.
                    if (!this.TryGetConnection(this.account.AccountFolder, out var accountEntry))
                    {
                        this.connectionPool[this.account.AccountFolder] = connection;
                    }
                    else if (accountEntry.IsDead)
                    {
                        accountEntry.ReleaseFolderInfo();
                        accountEntry.RemovedAt = "CloseFolderAsync - 3";
                        this.connectionPool[this.account.AccountFolder] = connection;
                    }
                }
            }
            catch
            {
                // Any failure while closing the folder closes the whole connection.
                await connection.CloseAsync("CloseFolderAsync(folder: " + folder.ToLogString() + ") failed").ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Close spare connections for all deleted folders.
    /// </summary>
    public async Task CloseDeletedFoldersAsync()
    {
        List<(Folder, ConnectionPoolEntry)>? deleted = null;

        using (this.connectionPoolLock.EnterScope())
        {
            foreach (var (f, c) in this.connectionPool)
            {
                // An entry is kept when its key folder is not deleted and its active folder is
                // either the key itself or not deleted. So entries are collected when the key
                // folder is deleted, or when a different active folder is deleted.
                if ((f.Flags & FolderFlags.Deleted) == 0 && (Equals(c.ActiveFolder, f) || ((c.ActiveFolder?.Flags ?? default) & FolderFlags.Deleted) == 0))
                {
                    continue;
                }

                (deleted ??= new()).Add((f, c));

                c.ResetTimers(true);
            }

            // Removal runs after the enumeration because changing a Dictionary while enumerating
            // it throws InvalidOperationException.
            if (deleted != null)
            {
                foreach (var (f, _) in deleted)
                {
                    if (this.connectionPool.Remove(f, out var old))
                    {
                        old.RemovedAt = "CloseDeletedFoldersAsync - 1";
                    }
                }
            }
        }

        if (deleted != null)
        {
            // When deleted-folder entries were found, the spare's active folder is not examined in
            // this call.
            await Task.WhenAll(deleted.Select(t => t.Item2.CloseAsync("Folder was deleted"))).ConfigureAwait(false);
            return;
        }

        ConnectionPoolEntry? connection = null;

        using (this.connectionPoolLock.EnterScope())
        {
            if (this.TryGetConnection(this.account.AccountFolder, out connection) && connection.ActiveFolder is { Flags: var cf } && (cf & FolderFlags.Deleted) != 0)
            {
                connection.ResetTimers(true);

                if (this.connectionPool.Remove(this.account.AccountFolder, out var old))
                {
                    old.RemovedAt = "CloseDeletedFoldersAsync - 2";
                }
            }
            else
            {
                connection = null;
            }
        }

        if (connection != null)
        {
            try
            {
                await connection.CloseFolderAsync().ConfigureAwait(false);

                bool close = true;

                using (this.connectionPoolLock.EnterScope())
                {
                    // Reused as spare only if still alive and the slot is empty or dead; otherwise
                    // it is closed.
                    if (!connection.IsDead)
                    {
                        if (!this.TryGetConnection(this.account.AccountFolder, out var accountEntry) || accountEntry.IsDead)
                        {
                            if (accountEntry != null && accountEntry.IsDead)
                            {
                                accountEntry.RemovedAt = "CloseDeletedFoldersAsync - 3, overwrite dead AccountFolder connection";
                                accountEntry.ReleaseFolderInfo();
                            }

                            this.connectionPool[this.account.AccountFolder] = connection;
                            connection.ResetTimers(false);
                            close = false;
                        }
                    }
                }
                
                if (close)
                {
                    await connection.CloseAsync("Folder was deleted and spare connection is already set").ConfigureAwait(false);
                }
            }
            catch
            {
                await connection.CloseAsync("Folder was deleted and connection failed to close it").ConfigureAwait(false);
            }
        }
    }

    /// <summary>
    /// Activate given folder.
    /// </summary>
    /// <param name="folder">Mail folder to activate.</param>
    public void Activate(Folder folder)
    {
    }

    /// <summary>
    /// Deactivate given folder.
    /// </summary>
    /// <param name="folder">Folder to deactivate.</param>
    public void Deactivate(Folder folder)
    {
        bool close = false;
        ConnectionPoolEntry? connection;

        using (this.connectionPoolLock.EnterScope())
        {
            // Only the folder's own entry is affected. A spare with this folder active is left
            // alone.
            if (this.TryGetConnection(folder, out connection) && connection.Deactivate())
            {
                // Released connection associated with folder.
                this.ReleaseConnectionInternal(connection, out close);
                connection.WillBeClosed = close;
            }
        }

        if (connection != null && close)
        {
            // Blocks the calling thread until the close finishes, after the lock is released.
            connection.CloseAsync($"Deactivate(connection.ActiveFolder: {connection.ActiveFolder?.ToLogString() ?? "null"})").GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Notify connection pool that client is going offline and connections should
    /// be stopped gracefully.
    /// </summary>
    public void GoingOffline()
    {
        // Going offline only shortens timeouts to one second so pending commands end quickly.
        // Nothing is closed here.
        this.noNewConnections = true;

        using (this.connectionPoolLock.EnterScope())
        {
            foreach (var connection in this.connectionPool.Values)
            {
                connection.Connection.TimeOut = TimeSpan.FromSeconds(1);
            }
        }
    }

    /// <summary>
    /// Close all established connections.
    /// </summary>
    /// <param name="goingOffline">Stop server requests.</param>
    public async Task CloseConnectionsAsync(bool goingOffline = true)
    {
        // Cancelling CloseToken is permanent, so pending and later CloseForTimeoutAsync delays end
        // at once and close nothing.
        if (goingOffline)
        {
            this.noNewConnections = true;
            this.cancellationTokenSource.CancelSafely();
        }

        // One 3-second budget is shared by all closes.
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(3));

        List<ConnectionPoolEntry>? connections = null;

        using (this.connectionPoolLock.EnterScope())
        {
            // The snapshot is taken before Clear so the closes can run outside the lock.
            connections = new(this.connectionPool.Values);

            string reason = $"{nameof(CloseConnectionsAsync)}(goingOffline: {goingOffline})";

            foreach (var c in this.connectionPool.Values)
            {
                c.RemovedAt = reason;

                // Closed unconditionally no matter in which state.
                c.ResetTimers(true);
            }
            
            this.connectionPool.Clear();
        }

        try
        {
            // Timeout cancellation is swallowed; other exceptions from the closes propagate.
            await Task.WhenAll(connections.Select(c => c.CloseAsync(nameof(CloseConnectionsAsync), cts.Token))).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Timeout expired.
        }
    }

    /// <summary>
    /// Closes the spare connection after a short delay.
    /// </summary>
    private async Task CloseForTimeoutAsync()
    {
        try
        {
            // Any exception, including cancellation of the delay, is swallowed because the task is
            // never awaited.
            await Task.Delay(TimeSpan.FromSeconds(2), this.CloseToken).ConfigureAwait(false);

            bool close = false;

            ConnectionPoolEntry? spare;

            using (this.connectionPoolLock.EnterScope())
            {
                // Whatever holds the spare slot after the delay is removed, not necessarily the
                // connection that started this task. A dead entry is removed but not closed.
                if (this.connectionPool.Remove(this.account.AccountFolder, out spare))
                {
                    spare.RemovedAt = "ReleaseConnectionInternal - idle spare connection for IW Archive account";
                    
                    close = !spare.IsDead;
                }
            }

            if (close)
            {
                await spare!.CloseAsync("ReleaseConnectionAsync: idle spare connection for IW Archive account").ConfigureAwait(false);
            }
        }
        catch
        {
        }
    }
}
