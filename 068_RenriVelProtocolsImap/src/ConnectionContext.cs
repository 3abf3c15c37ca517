using System;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using RenriVel.Imap.Base;
using static RenriVel.Imap.Base.Command;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.Imap
{
    /// <summary>
    /// Encapsulates a pooled connection and exposes convenience properties for IMAP operations.
    /// </summary>
    internal class ConnectionContext : IDisposable, IAsyncDisposable
    {
        /// <summary>
        /// This is null once the context has been released and non-null from a successful
        /// CreateContextAsync until then.
        /// </summary>
        private ConnectionPoolEntry? connection;
        private readonly ConnectionPool connectionPool;
        private readonly Folder? folder;

        /// <summary>
        /// Gets the information about the folder associated with this context.
        /// </summary>
        public FolderInfo FolderInfo => (connection ?? throw new ObjectDisposedException(nameof(ConnectionContext))).ActiveFolderInfo;
        
        /// <summary>
        /// Gets the account configuration this context was created for.
        /// </summary>
        public ImapAccount Account { get; }
        
        
        /// <summary>
        /// Gets a value indicating whether the server supports custom flags (keywords).
        /// </summary>
        public bool SupportsUnlimitedCustomFlags => Account.SupportsUnlimitedCustomFlags;
        
        /// <summary>
        /// Gets a value indicating whether custom flags are treated as tags instead of flags on Gmail accounts.
        /// </summary>
        public bool SupportsCustomFlagsAsTags => Account.SupportsCustomFlagsAsTags;
        
        /// <summary>
        /// Gets a value indicating whether custom keywords are serialized in the simple tags format.
        /// </summary>
        internal bool UseSimpleCustomTags => Account.UseSimpleCustomTags;
        
        
        /// <summary>
        /// Gets the underlying IMAP connection.
        /// </summary>
        public Connection Connection => (connection ?? throw new ObjectDisposedException(nameof(ConnectionContext))).Connection ?? throw new ObjectDisposedException(nameof(ConnectionContext));

        /// <summary>
        /// Runs the command on the context's connection; the notifications it brings go to the
        /// connection's listeners (the folder info of the selected folder).
        /// </summary>
        public Task<BasicResponse> RunCommandAsync(Command command) => Connection.RunCommandAsync(command);

        /// <summary>
        /// \Deleted on the given uids, then UID EXPUNGE (RFC 4315) of them; true when the server
        /// confirms both, and then the set is emptied, as every uid in it is gone. Otherwise the set keeps the uids.
        /// </summary>
        public async Task<bool> RunUidExpungeCommand(SequenceSet uids)
        {
            bool expunged = await RunUidStorePlusDeletedCommand(uids).ConfigureAwait(false)
                && await RunCommandAsync(new Command("UID EXPUNGE", uids)).ConfigureAwait(false);
            if (expunged)
                uids.Clear();
            return expunged;
        }

        /// <summary>\Deleted on the set, then EXPUNGE of every message flagged \Deleted in the selected folder; nothing is sent for an empty set.</summary>
        public async Task<bool> RunExpungeCommand(SequenceSet expungeSet) => expungeSet.IsEmpty || (await RunUidStorePlusDeletedCommand(expungeSet).ConfigureAwait(false) && await RunCommandAsync(new Command("EXPUNGE")).ConfigureAwait(false));

        /// <summary>Sets \Deleted on the given uids.</summary>
        public async Task<bool> RunUidStorePlusDeletedCommand(SequenceSet uids) => await RunCommandAsync(Command.UidStore(uids, PlusFlagsSilent, new[] { "\\Deleted" })).ConfigureAwait(false);

        /// <summary>Clears \Deleted on the given uids.</summary>
        public async Task<bool> RunUidStoreMinusDeletedCommand(SequenceSet uids) => await RunCommandAsync(Command.UidStore(uids, MinusFlagsSilent, new[] { "\\Deleted" })).ConfigureAwait(false);

        /// <summary>CREATE of the folder on the server; true when the server confirms it.</summary>
        public async Task<bool> RunCreateCommandAsync(Folder folder, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return await RunCommandAsync(new Command("CREATE", new FolderNameParameter(Account.GetSelectPath(folder)))).ConfigureAwait(false);
        }

        private static readonly GMailCategory[] GmailCategories = [GMailCategory.Personal, GMailCategory.Social, GMailCategory.Promotions, GMailCategory.Updates, GMailCategory.Forums];

        /// <summary>The Gmail category (inbox tab) of the message with the uid and Gmail message id; None when it is in no tab.</summary>
        public async Task<GMailCategory> GetGmailCategory(uint uid, string msgId, CancellationToken cancellationToken)
        {
            foreach (var category in GmailCategories)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var (response, uids) = await Connection.RunUidGmailSearchCommand(category.GetQuery(), msgId).ConfigureAwait(false);
                if (response && uids.Contains(uid))
                    return category;
            }
            return GMailCategory.None;
        }

        /// <summary>Fills uidToCategory with the Gmail category of each of the uids; uids in no tab get None.</summary>
        public async Task UpdateGmailCategories(SequenceSet uids, Dictionary<uint, GMailCategory> uidToCategory, CancellationToken cancellationToken)
        {
            foreach (var category in GmailCategories)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await Connection.RunUidGmailSearchCommand(category.GetQuery(), uids, 0, found =>
                {
                    foreach (var uid in found)
                        uidToCategory[uid] = category;
                }).ConfigureAwait(false);
            }
            foreach (var uid in uids)
            {
                if (!uidToCategory.ContainsKey(uid))
                    uidToCategory[uid] = GMailCategory.None;
            }
        }

        /// <summary>UID SEARCH among the given uids (narrowed by query when given), as ESEARCH where the server has it.</summary>
        public async Task<(BasicResponse response, SequenceSet? searchResults)> RunUidSearchUidsCommandAsync(SequenceSet uidSet, string? query = null)
            => query == null
                ? await Connection.RunUidSearchUidsCommandAsync(uidSet, Capabilities.CanESearch).ConfigureAwait(false)
                : await Connection.RunUidSearchUidsCommandAsync(uidSet, query, Capabilities.CanESearch).ConfigureAwait(false);

        /// <summary>
        /// UID SEARCH for the messages with the given Message-ID header. A known origination date
        /// narrows the search to the messages sent from the day before to the day after it, which
        /// leaves room for the sender's time zone.
        /// </summary>
        public async Task<(BasicResponse response, SequenceSet? searchResults)> RunMessageIdSearchCommandAsync(string messageId, DateTime originationDate)
        {
            var query = "HEADER Message-ID \"" + messageId.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            if (originationDate > DateTime.MinValue.AddDays(1) && originationDate < DateTime.MaxValue.AddDays(-2))
                query += " SENTSINCE " + originationDate.Date.AddDays(-1).ToImapString() + " SENTBEFORE " + originationDate.Date.AddDays(2).ToImapString();

            return await RunUidSearchCommandAsync(query).ConfigureAwait(false);
        }

        /// <summary>ESEARCH (RFC 7377) in all personal mailboxes; the uids found per mailbox path.</summary>
        public Task<(BasicResponse, IReadOnlyDictionary<string, SequenceSet>)> RunMultiSearchCommandAsync(IImapSearchQuery query, int limit)
            => Connection.RunUidMultiSearchCommand(query, limit);

        /// <summary>ESEARCH (RFC 7377) in the folder, with subtree in it and all its subfolders.</summary>
        public Task<(BasicResponse, IReadOnlyDictionary<string, SequenceSet>)> RunMultiSearchCommandAsync(Folder folder, bool subtree, IImapSearchQuery query, int limit)
            => Connection.RunUidMultiSearchCommand(Account.GetSelectPath(folder), subtree, query, limit);

        /// <summary>ESEARCH (RFC 7377) in the given folders.</summary>
        public Task<(BasicResponse, IReadOnlyDictionary<string, SequenceSet>)> RunMultiSearchCommandAsync(IEnumerable<Folder> folders, IImapSearchQuery query, int limit)
            => Connection.RunUidMultiSearchCommand(folders.Select(Account.GetSelectPath).ToList(), query, limit);

        /// <summary>UID SEARCH for the query, as ESEARCH where the server has it.</summary>
        public Task<(BasicResponse, SequenceSet)> RunUidSearchCommandAsync(string query) => Connection.RunUidSearchCommandAsync(query, Capabilities.CanESearch);

        /// <summary>
        /// The quotas of the folder's quota root (GETQUOTAROOT): STORAGE, which the server counts
        /// in units of 1024 bytes, and MESSAGE.
        /// </summary>
        public async Task<RenriVel.Accounts.Quota.QuotaInformation[]> RunQuotaCommandAsync(Folder folder)
        {
            var (_, notification) = await Connection.RunGetQuotaCommandAsync(false, Account.GetSelectPath(folder)).ConfigureAwait(false);
            if (notification == null)
                return [];

            var resourceQuotas = new System.Collections.Generic.List<RenriVel.Accounts.Quota.ResourceQuota>();
            foreach (var quota in notification.Quotas)
            {
                if (quota.Name == "STORAGE")
                    resourceQuotas.Add(new RenriVel.Accounts.Quota.StorageQuota(quota.Usage * 1024UL, quota.Limit * 1024UL));
                else if (quota.Name == "MESSAGE")
                    resourceQuotas.Add(new RenriVel.Accounts.Quota.ItemQuota(quota.Usage, quota.Limit));
            }

            return [new RenriVel.Accounts.Quota.QuotaInformation(notification.QuotaRoot, resourceQuotas.ToArray())];
        }

        /// <summary>UID SEARCH for the query, as ESEARCH where the server has it.</summary>
        public Task<(BasicResponse, SequenceSet)> RunUidSearchCommandAsync(IImapSearchQuery query) => Connection.RunUidSearchCommandAsync(query, Capabilities.CanESearch);
        
        /// <summary>
        /// Gets a value indicating whether IMAP IDLE should be used for this connection.
        /// </summary>
        public bool UseIdle => (connection ?? throw new ObjectDisposedException(nameof(ConnectionContext))).UseIdle;
        
        /// <summary>
        /// Gets the IMAP server capabilities associated with the current connection.
        /// </summary>
        public IImapCapabilities Capabilities => (connection ?? throw new ObjectDisposedException(nameof(ConnectionContext))).Capabilities ?? throw new ObjectDisposedException(nameof(ConnectionContext));
        
        /// <summary>
        /// Gets the detected IMAP server type.
        /// </summary>
        public ImapServerType ServerType => (connection ?? throw new ObjectDisposedException(nameof(ConnectionContext))).ServerType;
        
        /// <summary>
        /// Gets a value indicating whether the folder associated with this context is currently selected.
        /// </summary>
        public bool IsFolderSelected => folder != null && Equals((connection ?? throw new ObjectDisposedException(nameof(ConnectionContext))).ActiveFolder, folder);

        /// <summary>
        /// Gets a value indicating whether silent store operations are enabled.
        /// </summary>
        public bool SilentStoreEnabled { get; private set; }
        
        /// <summary>
        /// Gets a value indicating whether UID-only mode is active (RFC 9586 UIDONLY).
        /// </summary>
        public bool UidOnlyEnabled => connection?.UidOnlyEnabled == true;

        /// <summary>
        /// Gets a value indicating whether QRESYNC was activated for the selected folder.
        /// </summary>
        public bool QResyncActive => connection?.QResyncActive == true;

        /// <summary>
        /// Gets a value indicating whether the standard <c>THREADID</c> capability should be used.
        /// <para>
        /// Resolves to <see langword="true"/> when the server advertises <c>THREADID</c>,
        /// the account configuration enables it and the server is not Gmail.
        /// </para>
        /// </summary>
        public bool UseThreadId
        {
            get
            {
                // Capabilities throws ObjectDisposedException once the context is released, so
                // UseThreadId does too.
                var caps = Capabilities;
                // HasCapability takes its argument by ref, so the static value is copied into a
                // local first.
                var thread = ImapCapabilities.ThreadId;
                bool hasThreadId =
                    caps.HasCapability(ref thread) &&
                    Account.IMAPConfiguration.UseThreadId &&
                    !ServerType.IsGmail();
                return hasThreadId;
            }
        }

        private ConnectionContext(ImapAccount account)
        {
            // Checking here fails before any connection is acquired, so a failed construction
            // never has to return anything to the pool.
            if (account.ConnectionPool == null)
            {
                throw new InvalidOperationException("ImapAccount was not properly initialized");
            }
            
            Account = account;
            connectionPool = account.ConnectionPool;
            
            // This is read once per context. The silent and non-silent item names below depend on
            // it for the context's whole lifetime.
            SilentStoreEnabled = !account.AdvancedParameters.DisableSilentStore;
        }

        private ConnectionContext(ImapAccount account, Folder? folder) : this(account)
        {
            this.folder = folder;
        }

        /// <summary>
        /// Creates a connection context for work that does not require a specific folder.
        /// </summary>
        /// <param name="account">The account producing the connection.</param>
        /// <returns>An initialized <see cref="ConnectionContext"/>.</returns>
        public static async Task<ConnectionContext> CreateContextAsync(ImapAccount account)
        {
            var context = new ConnectionContext(account);

            try
            {
                // No folder is stored and noSelect is true, so IsFolderSelected is always false
                // for this context.
                context.connection = await context.connectionPool.AcquireConnectionAsync(account.AccountFolder, true).ConfigureAwait(false);
            }
            catch
            {
                // The acquisition failed, so the context holds no connection and is thrown away.
                // Suppressing finalization keeps the finalizer from running for an object with
                // nothing to release.
                GC.SuppressFinalize(context);
                throw;
            }
            
            return context;
        }
        
        /// <summary>
        /// Creates a connection context bound to the supplied folder.
        /// </summary>
        /// <param name="account">The account producing the connection.</param>
        /// <param name="folder">The folder that should be selected for subsequent operations.</param>
        /// <param name="noSelect">When <see langword="true"/>, avoids re-selecting the folder because it is already active.</param>
        /// <returns>An initialized <see cref="ConnectionContext"/>.</returns>
        public static async Task<ConnectionContext> CreateContextAsync(ImapAccount account, Folder? folder, bool noSelect = false)
        {
            var context = new ConnectionContext(account, folder);

            try
            {
                // A null folder falls back to the account folder for the acquisition. The folder
                // field stays null, so IsFolderSelected is then false.
                context.connection = await context.connectionPool.AcquireConnectionAsync(folder ?? account.AccountFolder, noSelect).ConfigureAwait(false);
            }
            catch
            {
                // The acquisition failed, so the context holds no connection and is thrown away.
                // Suppressing finalization keeps the finalizer from running for an object with
                // nothing to release.
                GC.SuppressFinalize(context);
                throw;
            }
            
            return context;
        }
        
        /// <summary>
        /// Releases the underlying connection back to the pool.
        /// </summary>
        public void Dispose()
        {
            // Swapping the field to null atomically means only one of Dispose, DisposeAsync or the
            // finalizer ever releases the connection, even when they race or run repeatedly. From
            // then on most properties throw ObjectDisposedException, while UidOnlyEnabled and
            // QResyncActive return false.
            var conn = Interlocked.Exchange(ref connection, null);
            if (conn != null)
            {
                // This blocks until the pool finishes the release, because a synchronous Dispose
                // cannot await. The finalizer also reaches this call on the finalizer thread.
                connectionPool.ReleaseConnectionAsync(conn).GetAwaiter().GetResult();
            }
            // Suppression runs on every call, even when the connection was already taken, so the
            // finalizer never repeats the work.
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Asynchronously releases the underlying connection back to the pool using the configured capture context.
        /// </summary>
        /// <param name="continueOncapturedContext">
        /// <para> 
        ///   If <c>true</c>, attempt to marshal the continuation back to the original captured context;otherwise, <c>false</c>.
        /// </para>
        /// <para>
        ///   The default is <c>false</c>.
        /// </para>
        /// </param>
        /// <returns>A <see cref="T:System.Runtime.CompilerServices.ConfiguredValueTaskAwaitable" />.</returns>
        public ValueTask DisposeAsync() => DisposeInternalAsync();

        public ConfiguredValueTaskAwaitable DisposeAsync(bool continueOncapturedContext = false)
        {
            // The default of false lets the release resume without returning to the caller's
            // synchronization context.
            return DisposeInternalAsync().ConfigureAwait(continueOncapturedContext);
        }

        /// <summary>
        /// The finalizer returns the connection to the pool when a caller never disposes the
        /// context.
        /// </summary>
        ~ConnectionContext()
        {
            Dispose();
        }

        /// <summary>
        /// Gets the command item used to add flags, with silent variant support.
        /// </summary>
        public ItemName PlusFlagsSilent => SilentStoreEnabled ? ItemName.PLUSFLAGSSILENT : ItemName.PLUSFLAGS;
        
        /// <summary>
        /// Gets the command item used to remove flags, with silent variant support.
        /// </summary>
        public ItemName MinusFlagsSilent => SilentStoreEnabled ? ItemName.MINUSFLAGSSILENT : ItemName.MINUSFLAGS;
        
        /// <summary>
        /// Gets the command item used to add Gmail labels, with silent variant support.
        /// </summary>
        public ItemName XGmlabelsPlusSilent => SilentStoreEnabled ? ItemName.XGMLABELSPLUSSILENT : ItemName.XGMLABELSPLUS;
        
        /// <summary>
        /// Gets the command item used to remove Gmail labels, with silent variant support.
        /// </summary>
        public ItemName XGmlabelsMinusSilent => SilentStoreEnabled ? ItemName.XGMLABELSMINUSSILENT : ItemName.XGMLABELSMINUS;

        private async ValueTask DisposeInternalAsync()
        {
            var conn = Interlocked.Exchange(ref connection, null);
            if (conn != null)
            {
                await connectionPool.ReleaseConnectionAsync(conn).ConfigureAwait(false);
            }
            // Suppression runs on every call, even when the connection was already taken, so the
            // finalizer never repeats the work.
            GC.SuppressFinalize(this);
        }
    }
}
