/*
 * Pools IMAP connections for one account, keyed by folder, and hands them out under a reference
 * count taken by each acquire. The account folder key holds a spare store connection: releasing a
 * folder connection's last reference parks it there, and a later folder acquire takes it over.
 * AcquireConnection reserves an entry under the pool lock, connects and selects the folder under
 * the entry's own lock, then registers it with the shared heartbeat under the pool lock again.
 * CloseConnections empties the pool and sets a flag that makes every later acquire throw
 * AbortedException.
 */
using System;
using System.Collections.Generic;
using RenriVel.Imap.Base;
using RenriVel.Imap.Base.Requests;
using RenriVel.Imap.Base.Responses;
using RenriVel.Mail;
using RenriVel.Sasl;
using MailExceptions = RenriVel.MailExceptions;

namespace RenriVel.Imap
{
    /// <summary>
    /// A pool of IMAP connections
    /// </summary>
    internal sealed class ConnectionPool : IDisposable
    {
        private readonly ImapAccount account;
        /// <summary>
        /// Each key owns at most one entry; the account folder key holds the store connection or
        /// the parked spare.
        /// </summary>
        private readonly Dictionary<Storage.Application.Folder, ConnectionPoolEntry> connectionPool;
        private readonly object connectionPoolLock;
        /// <summary>
        /// Set only by CloseConnections and never cleared, so after disposal every acquire fails.
        /// </summary>
        private bool noNewConnections;
        /// <summary>
        /// Created by the first acquire that gets through; later connections only join it.
        /// </summary>
        internal HearbeatInterval heartbeatInterval;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionPool" /> class.
        /// </summary>
        /// <param name="account">The ImapAccount.</param>
        public ConnectionPool(ImapAccount account)
        {
            this.account = account;
            connectionPoolLock = new object();
            connectionPool = new Dictionary<Storage.Application.Folder, ConnectionPoolEntry>();
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            CloseConnections();
            GC.SuppressFinalize(this);
        }

        private ConnectionPoolEntry CreateNewConnection()
        {
            return new ConnectionPoolEntry(account);
        }

        /// <summary>
        /// Order matters: the entry is reserved and its count raised under the pool lock, so a
        /// concurrent release cannot drop it while it connects outside that lock.
        /// </summary>
        private ConnectionPoolEntry AcquireConnection(Storage.Application.Folder mailFolder, bool idle, bool forStore)
        {
            ConnectionPoolEntry ce = null;
            lock (connectionPoolLock)
            {
                if (noNewConnections)
                    throw new MailExceptions.AbortedException(RenriVel.Resources.Protocols.Imap_base.ConnectionCouldNotBeCreated);

                if (mailFolder == account.AccountFolder)
                {
                    // A store request takes the first live entry under any key, so it may share a
                    // connection that a folder already holds.
                    foreach (KeyValuePair<Storage.Application.Folder, ConnectionPoolEntry> i in connectionPool)
                    {
                        if (!i.Value.IsDead)
                        {
                            ce = i.Value;

                            break;
                        }
                    }

                    if (ce == null)
                    {
                        ce = CreateNewConnection();
                        connectionPool[mailFolder] = ce;
                    }
                }
                else
                {
                    // A missing or dead folder entry is replaced. For example, with a live spare
                    // under the account folder, acquiring Inbox moves the spare to the Inbox key,
                    // leaving the account folder slot empty.
                    if (!connectionPool.TryGetValue(mailFolder, out ce) || ce.IsDead)
                    {
                        if (connectionPool.TryGetValue(account.AccountFolder, out ce))
                        {
                            connectionPool.Remove(account.AccountFolder);

                            if (ce.IsDead)
                                ce = CreateNewConnection();
                        }
                        else
                        {
                            ce = CreateNewConnection();
                        }

                        connectionPool[mailFolder] = ce;
                    }
                }

                // The idle flag is passed on to the entry's Acquire here and to the matching
                // Release calls below.
                ce.Acquire(idle);
            }

            // Connect and select are serialized per entry, so two callers sharing one entry never
            // interleave commands.
            lock (ce)
            {
                try
                {
                    ce.Connect();

                    if (ce.IsDead)
                        throw new MailExceptions.AbortedException(RenriVel.Resources.Protocols.Imap_base.ConnectionCouldNotBeCreated);

                    // Store connections and forStore requests stay unselected; forStore still
                    // files the entry under mailFolder.
                    if (mailFolder != account.AccountFolder && !forStore)
                        ce.SelectFolder(mailFolder);

                    if (ce.IsDead)
                        throw new MailExceptions.AbortedException(RenriVel.Resources.Protocols.Imap_base.ConnectionCouldNotBeCreated);

                    // A connection that reports no personal namespace is treated as unusable.
                    if (account.personalNamespace == null)
                        throw new MailExceptions.AbortedException(RenriVel.Resources.Protocols.Imap_base.ConnectionCouldNotBeCreated);
                }
                catch (ObjectDisposedException)
                {
                    // A disposed entry is closed before the abort, so it cannot be reused.
                    ce.Release(idle);
                    ce.Close();

                    throw new MailExceptions.AbortedException(RenriVel.Resources.Protocols.Imap_base.ConnectionCouldNotBeCreated);
                }
                catch (Exception)
                {
                    // Other failures only undo this caller's reference and keep the original
                    // exception.
                    ce.Release(idle);

                    throw;
                }
            }

            lock (connectionPoolLock)
            {
                // CloseConnections may have run while this entry was connecting; it cleared the
                // pool without this caller's knowledge, so the entry is closed here.
                if (noNewConnections)
                {
                    ce.Release(idle);
                    ce.Close();

                    throw new MailExceptions.AbortedException(RenriVel.Resources.Protocols.Imap_base.ConnectionCouldNotBeCreated);
                }

                if (heartbeatInterval == null)
                    heartbeatInterval = new HearbeatInterval(ce.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.Idle));

                heartbeatInterval.AddConnection(ce);
            }

            return ce;
        }

        /// <summary>
        /// Acquires a store <see cref="ConnectionPoolEntry" />.
        /// </summary>
        /// <returns>The connection.</returns>
        public ConnectionPoolEntry AcquireStoreConnection()
        {
            return AcquireConnection(account.AccountFolder, false, false);
        }

        /// <summary>
        /// Acquires a folder <see cref="ConnectionPoolEntry" />.
        /// </summary>
        /// <returns>The connection.</returns>
        public ConnectionPoolEntry AcquireFolderConnection(Storage.Application.Folder mailFolder)
        {
            return AcquireConnection(mailFolder, false, false);
        }

        /// <summary>
        /// Acquires a store <see cref="ConnectionPoolEntry" /> or a folder <see cref="ConnectionPoolEntry" /> if one already exists.
        /// </summary>
        /// <returns>The connection.</returns>
        public ConnectionPoolEntry AcquireFolderOrStoreConnection(Storage.Application.Folder mailFolder)
        {
            // forStore is true, so an entry is found or parked under mailFolder but no folder is
            // selected on it.
            return AcquireConnection(mailFolder, false, true);
        }

        /// <summary>
        /// Acquires an idle <see cref="ConnectionPoolEntry" />.
        /// </summary>
        /// <returns>The connection.</returns>
        public ConnectionPoolEntry AcquireIdleConnection(Storage.Application.Folder mailFolder)
        {
            return AcquireConnection(mailFolder, true, false);
        }

        /// <summary>
        /// With a null connection the entry is looked up by folder, and an unknown folder is
        /// ignored.
        /// </summary>
        private void ReleaseConnection(Storage.Application.Folder mailFolder, ConnectionPoolEntry connection, bool idle)
        {
            bool close = false;

            lock (connectionPoolLock)
            {
                if (connection == null)
                {
                    if (!connectionPool.TryGetValue(mailFolder, out connection))
                        return;
                }

                // Only the last reference decides the entry's fate; earlier releases just lower
                // the count.
                if (connection.Release(idle) == 0)
                {
                    if (connection.IsDead)
                    {
                        connectionPool.Remove(mailFolder);
                        close = true;
                    }
                    else
                    {
                        // For the account folder itself this removes and re-adds the same key, so
                        // the store connection stays pooled.
                        connectionPool.Remove(mailFolder);

                        // Only one spare is kept: with a spare already parked, this connection is
                        // closed.
                        if (!connectionPool.ContainsKey(account.AccountFolder))
                            connectionPool.Add(account.AccountFolder, connection);
                        else
                            close = true;
                    }
                }
            }

            // Close runs outside the pool lock, so a slow close does not block other acquires and
            // releases.
            if (close)
                connection.Close();
        }

        /// <summary>
        /// Releases a connection.
        /// </summary>
        /// <param name="mailFolder">The MailFolder of the connection.</param>
        public void ReleaseConnection(Storage.Application.Folder mailFolder, ConnectionPoolEntry connection)
        {
            ReleaseConnection(mailFolder, connection, false);
        }

        /// <summary>
        /// Releases a connection.
        /// </summary>
        /// <param name="connection">The connection to release.</param>
        public void ReleaseConnection(ConnectionPoolEntry connection)
        {
            // The active folder is used as the key, so a connection that never selected a folder
            // is released under the account folder.
            ReleaseConnection(connection.ActiveFolder ?? account.AccountFolder, connection, false);
        }

        /// <summary>
        /// Releases an idle connection.
        /// </summary>
        /// <param name="mailFolder">The MailFolder of the connection.</param>
        public void ReleaseIdleConnection(Storage.Application.Folder mailFolder)
        {
            // Idle releases pass no connection, so the entry is found by folder.
            ReleaseConnection(mailFolder, null, true);
        }

        /// <summary>
        /// Closes the connections.
        /// </summary>
        public void CloseConnections()
        {
            List<ConnectionPoolEntry> connections;

            lock (connectionPoolLock)
            {
                // The snapshot lets the connections be closed after the lock is released.
                connections = new List<ConnectionPoolEntry>(connectionPool.Values);
                connectionPool.Clear();

                noNewConnections = true;
            }

            foreach (ConnectionPoolEntry i in connections)
                i.Close();
        }
    }
}
