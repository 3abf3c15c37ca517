/*
 * Scopes a pooled IMAP connection to a using block. Each constructor acquires a
 * ConnectionPoolEntry from the account's ConnectionPool at once, the properties read through to
 * that entry, and Dispose hands it back. The account-only constructor asks for a connection on the
 * account root folder. The folder constructor asks for one with that folder selected.
 * CreateForStore asks for one kept under the folder but with no SELECT sent. Dispose releases
 * under the folder when one was given; otherwise the pool picks the folder from the entry's active
 * folder.
 */
using System;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.Imap
{
	internal class ConnectionContext : IDisposable
	{
		#region Fields (4)

		ImapAccount account;
		ConnectionPoolEntry connection;
		ConnectionPool connectionPool;
		Folder folder;

		#endregion Fields

		#region Properties (5)

		public ImapAccount Account
		{
			get
			{
				return account;
			}
		}

		public RenriVel.Imap.Base.Connection Connection
		{
			get
			{
				return connection.Connection;
			}
		}

		public bool UseIdle
		{
			get
			{
				return connection.UseIdle;
			}
		}

		public ImapCapabilities Capabilities
		{
			get
			{
				return connection.Capabilities;
			}
		}

		public ImapServerType ServerType
		{
			get
			{
				return connection.ServerType;
			}
		}

		/// <summary>
		/// Returns true if the current folder of this connection is equal to folder passed as constructor parameter, otherwise false.
		/// </summary>
		public bool IsFolderSelected
		{
			get
			{
				// Always false for a context built from an account alone, because folder stays
				// null there.
				return folder != null && object.Equals(connection.ActiveFolder, folder);
			}
		}

		#endregion Properties

		#region Constructors (4)

		public ConnectionContext(ImapAccount account)
		{
			this.account = account;
			this.connectionPool = account.ConnectionPool;
			// The connection is acquired inside the constructor. If the pool throws, for example
			// an AbortedException after CloseConnections, no context exists and there is nothing
			// to dispose.
			connection = connectionPool.AcquireStoreConnection();
		}

		private ConnectionContext(ImapAccount account, Folder folder, bool forStore)
		{
			this.folder = folder;
			this.account = account;
			this.connectionPool = account.ConnectionPool;
			// Only CreateForStore passes true. The pool then keeps the entry under the folder but
			// skips SelectFolder.
			if (forStore)
				connection = connectionPool.AcquireFolderOrStoreConnection(folder);
			else
				connection = connectionPool.AcquireFolderConnection(folder);
		}

		/// <summary>
		/// Constructor for acquiring connections
		/// for specified IMAP folder.
		/// </summary>
		public ConnectionContext(ImapAccount account, Folder folder)
			:
			this(account, folder, false)
		{ }

		/// <summary>
		/// Constructor for acquiring connections
		/// for IMAP server.
		/// </summary>
		public static ConnectionContext CreateForStore(ImapAccount account, Folder folder)
		{
			return new ConnectionContext(account, folder, true);
		}

		#endregion Constructors

		#region Methods (1)

		// Public Methods (1) 

		public void Dispose()
		{
			if (connection != null)
			{
				// Release under the same key the entry was acquired with. The pool stores entries
				// by folder, and once the use count drops to zero it moves an entry from that
				// folder to the account root folder.
				if (folder == null)
					connectionPool.ReleaseConnection(connection);
				else
					connectionPool.ReleaseConnection(folder, connection);
			}
			GC.SuppressFinalize(this);
		}

		#endregion Methods
	}
}
