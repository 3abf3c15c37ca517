using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Imap.Base;
using RenriVel.Protocols.Resources.Protocols;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.Imap
{
	/// <summary>
	/// Pools IMAP connections keyed by folder; an idle connection is parked under the account root
	/// folder and handed to the next folder that needs one.
	/// </summary>
	internal sealed class ConnectionPool : IDisposable
	{
		private CancellationTokenSource cancellationTokenSource;
		private ImapAccount account;
		private Dictionary<Folder, ConnectionPoolEntry> connectionPool;
		private object connectionPoolLock;
		private bool noNewConnections;
		internal HearbeatInterval heartbeatInterval;

		public ConnectionPool(ImapAccount account)
		{
			this.account = account;
			this.connectionPoolLock = new object();
			this.connectionPool = new Dictionary<Folder, ConnectionPoolEntry>();
			cancellationTokenSource = new CancellationTokenSource();
		}

		#region IDisposable Members

		public void Dispose()
		{
			CloseConnections();
			GC.SuppressFinalize(this);
		}

		#endregion

		private ConnectionPoolEntry CreateNewConnection()
		{
			return new ConnectionPoolEntry(account);
		}

		/// <summary>
		/// The pool lock guards only the lookup and reference counting; connecting and selecting
		/// run under the entry's own lock, so a slow server does not block other folders.
		/// </summary>
		private ConnectionPoolEntry AcquireConnection(Folder mailFolder, bool idle, bool forStore)
		{
			ConnectionPoolEntry connection = null;

			// avoid waiting while holding a lock
			// also avoid concurrently connecting
			// over the same single connection
			lock (connectionPoolLock)
			{
				if (noNewConnections)
					throw new AbortedException(Imap_base.ConnectionCouldNotBeCreated);

				/// The folder we acquire a connection for is AccountFolder (the IMAP account root folder).
				if (mailFolder == account.AccountFolder)
				{
					// look for any live connection in the pool
					connection = connectionPool
						.Select(kv => kv.Value)
						.Where(pe => !pe.IsDead)
						.FirstOrDefault();

					// if none could be found, create a new one
					if (connection == null)
					{
						connection = CreateNewConnection();
						connectionPool[mailFolder] = connection;
					}
				}
				/// The folder we acquire a connection for is any other but AccountFolder.
				else
				{
					// if there's no connection to this folder, try the account folder's one.
					// if neither found, open a new one
					if (!connectionPool.TryGetValue(mailFolder, out connection) || connection.IsDead)
					{
						if (connectionPool.TryGetValue(account.AccountFolder, out connection))
						{
							// remove the connection of the account folder; it'll get re-added when released
							// or a new one acquired for that account
							connectionPool.Remove(account.AccountFolder);
							if (connection.IsDead)
								// though the account folder connection is there, it's dead, create a new connection for mailFolder
								connection = CreateNewConnection();
						}
						else
							connection = CreateNewConnection();

						connectionPool[mailFolder] = connection;
					}
				}

				// The acquisition is counted before unlocking, so a concurrent release cannot drop
				// the count to zero and park or close the entry.
				connection.Acquire(idle);
			}

			/// Make interlocked operations on Connection properties.
			lock (connection)
			{
				try
				{
					connection.Connect(cancellationTokenSource.Token);
					if (connection.IsDead)
						throw new AbortedException(Imap_base.ConnectionCouldNotBeCreated);

					// select the folder unless we are trying to acquire an IMAP store connection (root folder)
					if (mailFolder != account.AccountFolder && !forStore)
						connection.SelectFolder(mailFolder);

					if (connection.IsDead)
						throw new AbortedException(Imap_base.ConnectionCouldNotBeCreated);

					// we are unable to proceed with IMAP root folder if personal namespace has not been determined
					if (account.personalNamespace == null)
						throw new AbortedException(Imap_base.ConnectionCouldNotBeCreated);
				}
				catch (ObjectDisposedException)
				{
					// A disposed connection is also closed, so the pool does not reuse it.
					connection.Release(idle);
					connection.Close();

					throw new AbortedException(Imap_base.ConnectionCouldNotBeCreated);
				}
				catch (Exception)
				{
					connection.Release(idle);

					throw;
				}
			}

			lock (connectionPoolLock)
			{
				// Checked again because CloseConnections may have run while this thread was
				// connecting outside the pool lock.
				if (noNewConnections)
				{
					connection.Release(idle);
					connection.Close();
					throw new AbortedException(Imap_base.ConnectionCouldNotBeCreated);
				}

				// The first successfully connected entry decides, by its IDLE capability, how the
				// shared heartbeat behaves.
				if (heartbeatInterval == null)
					heartbeatInterval = new HearbeatInterval(connection.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.Idle));

				heartbeatInterval.AddConnection(connection);
			}

			return connection;
		}

		public ConnectionPoolEntry AcquireStoreConnection()
		{
			return AcquireConnection(account.AccountFolder, false, false);
		}

		public ConnectionPoolEntry AcquireFolderConnection(Folder mailFolder)
		{
			return AcquireConnection(mailFolder, false, false);
		}

		public ConnectionPoolEntry AcquireFolderOrStoreConnection(Folder mailFolder)
		{
			return AcquireConnection(mailFolder, false, true);
		}

		public ConnectionPoolEntry AcquireIdleConnection(Folder mailFolder)
		{
			return AcquireConnection(mailFolder, true, false);
		}

		private void ReleaseConnection(Folder mailFolder, ConnectionPoolEntry connection, bool idle)
		{
			bool closeConnection = false;
			lock (connectionPoolLock)
			{
				// With no connection passed in, as for an idle release, the entry is looked up by
				// folder; a missing entry makes the release a no-op.
				if (connection == null && !connectionPool.TryGetValue(mailFolder, out connection))
					return;

				if (connection.Release(idle) == 0)
				{
					if (connection.IsDead)
					{
						connectionPool.Remove(mailFolder);
						closeConnection = true;
					}
					else
					{
						/// remove the entry of the folder
						/// for which we've released the connection.
						/// put the entry back in the connection pool
						/// under the entry of the IMAP account root folder.

						connectionPool.Remove(mailFolder);
						// Only one spare connection is kept under the root; a second one is
						// closed.
						if (!connectionPool.ContainsKey(account.AccountFolder))
							connectionPool.Add(account.AccountFolder, connection);
						else
							closeConnection = true;
					}
				}
			}

			// closing the connection without 
			// leaving the connection pool locked in

			if (closeConnection)
				connection.Close();
		}

		public void CloseFolders(Folder mailFolder)
		{
			lock (connectionPoolLock)
			{
				ConnectionPoolEntry connection;
				if (connectionPool.TryGetValue(mailFolder, out connection))
				{
					connection.Close();
					connectionPool.Remove(mailFolder);
				}
				else
				{
					if (connectionPool.TryGetValue(account.AccountFolder, out connection) &&
					    object.Equals(mailFolder, connection.ActiveFolder))
					{
						// The shared root connection stays open; only its folder selection is
						// dropped.
						connection.CloseFolder();
					}
				}
			}
		}

		public void ReleaseConnection(Folder mailFolder, ConnectionPoolEntry connection)
		{
			ReleaseConnection(mailFolder, connection, false);
		}

		/// <summary>
		/// Use this if none of the two overloads above can be used.
		/// This version will determine the folder for which the connection
		/// should be released.
		/// </summary>
		public void ReleaseConnection(ConnectionPoolEntry connection)
		{
			ReleaseConnection(
				connection.ActiveFolder != null ? connection.ActiveFolder : account.AccountFolder,
				connection,
				false);
		}

		public void ReleaseIdleConnection(Folder mailFolder)
		{
			ReleaseConnection(mailFolder, null, true);
		}

		public void CloseConnections()
		{
			// Cancelling first aborts any Connect in progress, and the flag set below makes the
			// post-connect check reject it.
			cancellationTokenSource.Cancel();

			List<ConnectionPoolEntry> treatedEntries;
			lock (connectionPoolLock)
			{
				// though the collection enumeration is not
				// thread safe, this is safe since the entries are not visible
				// to other threads after Clear

				treatedEntries = new List<ConnectionPoolEntry>(connectionPool.Values);
				connectionPool.Clear();

				noNewConnections = true;
			}

			foreach (ConnectionPoolEntry connection in treatedEntries)
				connection.Close();
		}
	}
}
