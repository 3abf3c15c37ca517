using RenriVel.Accounts;
using RenriVel.Accounts.Rules;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.RalroVan.Folder.Objects;
using RenriVel.Protocols.RalroVan.Objects;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.RalroVan
{
    /// <summary>
    /// A RalroVan groupware account: REST requests on <see cref="HttpClient"/> (relative to the configured server
    /// address, with the access token of the account's credentials), server-sent events followed by the
    /// <see cref="RalroVanServerSideEventsWatcher"/>, address lookup by the <see cref="RalroVanAddressResolver"/>.
    /// Its calendars come in through the <see cref="RalroVanFolderSynchronizer"/> and their events through the
    /// <see cref="RalroVanCalendarItemSynchronizer"/>; a server event synchronizes the folder it names. The server
    /// rules are not part of this build (no rule requests), so the account has none.
    /// </summary>
    public sealed class RalroVanAccount : SynchronizableMailAccount, IServerRulesAccount, IAddressLookupAccount
    {
        private readonly object clientLock = new object();
        private readonly RalroVanAddressResolver addressResolver;
        private readonly RalroVanServerSideEventsWatcher serverSideEventsWatcher;
        private readonly RalroVanFolderSynchronizer folderSynchronizer;
        private readonly RalroVanCalendarItemSynchronizer calendarItemSynchronizer;
        private HttpClient? httpClient;
        private HttpClient? serverSentEventsHttpClient;

        public RalroVanAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, RalroVanAccountConfiguration configuration, IInteractionController controller)
            : base(localDataStore, roamingDataStore, bindingAccount, configuration, controller)
        {
            RalroVanAccountConfiguration = configuration;
            addressResolver = new RalroVanAddressResolver(this);
            serverSideEventsWatcher = new RalroVanServerSideEventsWatcher(this);
            folderSynchronizer = new RalroVanFolderSynchronizer(this);
            calendarItemSynchronizer = new RalroVanCalendarItemSynchronizer(this);
        }

        public RalroVanAccountConfiguration RalroVanAccountConfiguration { get; }

        /// <summary>
        /// The accounts bound next to this one (the delegate accounts are among them).
        /// </summary>
        public IEnumerable<IAccount> Accounts => BindingAccount == null ? Enumerable.Empty<IAccount>() : BindingAccount.Accounts.OfType<IAccount>();

        /// <summary>A delegate account opens another user's mailbox or calendar and may not change it.</summary>
        public override bool IsReadOnly => RalroVanAccountConfiguration.DelegateEmailAccount != null || RalroVanAccountConfiguration.DelegateCalendarAccount != null;

        /// <summary>
        /// The client of the REST requests, made on first use: the program's HTTP client, the configured server
        /// address as base and the access token of the credentials as bearer.
        /// </summary>
        internal HttpClient HttpClient
        {
            get
            {
                lock (clientLock)
                {
                    return httpClient ??= CreateClient(LoggingWriter != null);
                }
            }
        }

        /// <summary>The client of the server-sent events feed; it keeps its connection open, so it is its own.</summary>
        internal HttpClient ServerSentEventsHttpClient
        {
            get
            {
                lock (clientLock)
                {
                    return serverSentEventsHttpClient ??= CreateClient(false);
                }
            }
        }

        /// <summary>
        /// The REST client when the account has signed in (its credentials hold an access token), else null.
        /// </summary>
        public HttpClient? GetAuthenticatedHttpClient()
        {
            if (string.IsNullOrEmpty(Credentials?.Password))
                return null;
            return HttpClient;
        }

        private HttpClient CreateClient(bool log)
        {
            var client = Controller.CreateHttpClient(null, log ? LoggingWriter : null);
            if (Uri.TryCreate(RalroVanAccountConfiguration.ServerUrl, UriKind.Absolute, out var baseAddress))
                client.BaseAddress = baseAddress;
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Credentials.Password);
            return client;
        }

        /// <summary>
        /// Asks the owners of the given address for access to their calendar. Returns whether the server took the
        /// request.
        /// </summary>
        public async Task<bool> RequectCalendarAccess(MailAddress address, CancellationToken cancellationToken)
        {
            var request = new RequestCalendarAccess { OwnerEmails = { address.Address } };
            using var response = await HttpClient.PostAsJsonAsync("calendars/request-access", request, cancellationToken).ConfigureAwait(false);
            return response.IsSuccessStatusCode;
        }

        internal void ProcessMailServerEvent(Storage.Application.Folder folder, string remoteId, EventType eventType, CancellationToken cancellationToken)
            => SynchronizeOnServerEvent("mail", folder, remoteId, eventType);

        internal void ProcessCalendarServerEvent(Storage.Application.Folder folder, string remoteId, EventType eventType, bool isRecurrenceDeleted, CancellationToken cancellationToken)
            => SynchronizeOnServerEvent(isRecurrenceDeleted ? "calendar (recurrence deleted)" : "calendar", folder, remoteId, eventType);

        internal void ProcessContactServerEvent(Storage.Application.Folder folder, string remoteId, EventType eventType, CancellationToken cancellationToken)
            => SynchronizeOnServerEvent("contact", folder, remoteId, eventType);

        /// <summary>
        /// The server changed an item of the folder: the folder is synchronized at once (the watcher's own background
        /// synchronization afterwards skips a folder synchronized a moment ago).
        /// </summary>
        private void SynchronizeOnServerEvent(string kind, Storage.Application.Folder folder, string remoteId, EventType eventType)
        {
            LoggingWriter?.WriteLine($"[RalroVan] {kind} event {eventType} for item {remoteId} in folder {folder.Path}");
            folder.Synchronize(true, false);
        }

        public void LookupAddressesAsync(AddressType addressType, string searchText, CancellationToken cancellationToken, Action<CompletionEventArgs, AddressLookup[]> completed)
            => addressResolver.LookupAddressesAsync(addressType, searchText, cancellationToken, completed);

        public Task RemoveAddressAsync(AddressLookup address, CancellationToken cancellationToken)
            => addressResolver.RemoveAddressAsync(address, cancellationToken);

        protected override void GoOnlineInt()
        {
            base.GoOnlineInt();
            folderSynchronizer.GoOnlinePre();
            calendarItemSynchronizer.GoOnline();
            folderSynchronizer.GoOnlinePost();
            serverSideEventsWatcher.GoOnline(LoggingWriter);
        }

        protected override void GoOfflineInt(OfflineReason reason)
        {
            serverSideEventsWatcher.GoOffline();
            calendarItemSynchronizer.GoOffline();
            folderSynchronizer.GoOffline();
            lock (clientLock)
            {
                httpClient?.Dispose();
                httpClient = null;
                serverSentEventsHttpClient?.Dispose();
                serverSentEventsHttpClient = null;
            }
        }

        public override IEnumerable<Storage.Application.Folder> GetHomeSet(FolderType folderType)
        {
            if (AccountFolder != null)
                yield return AccountFolder;
        }

        public override string GetSpecialFolderPath(SpecialFolderType type)
        {
            return GetSpecialFolder(type, false)?.Path;
        }

        public override Storage.Application.Folder GetSpecialFolder(SpecialFolderType type, bool create)
        {
            if (FolderCache == null || IsDisposed || !RalroVanAccountConfiguration.SpecialFolderIds.TryGetValue(type.ToString(), out var folderId))
                return null;

            return FolderCache.GetFolderByUniqueId(folderId);
        }

        public override SpecialFolderType GetSpecialFolderType(Storage.Application.Folder folder)
        {
            string uniqueId = folder.dataObject.UniqueId?.ToString();
            foreach (var pair in RalroVanAccountConfiguration.SpecialFolderIds)
            {
                if (pair.Value == uniqueId && Enum.TryParse(pair.Key, out SpecialFolderType type))
                    return type;
            }

            return SpecialFolderType.Undefined;
        }

        public override IFolderSynchronizer GetFolderSynchronizer(Storage.Application.Folder folder)
        {
            return folderSynchronizer;
        }

        public override bool TryGetItemSynchronizer<T>(Storage.Application.Folder folder, FolderType resourceType, out IItemSynchronizer<T> synchronizer)
        {
            synchronizer = resourceType == FolderType.Event && (folder.Type & FolderType.Event) != 0 ? calendarItemSynchronizer as IItemSynchronizer<T> : null;
            return synchronizer != null;
        }

        /// <summary>Lists the calendars, then brings each of them up to date.</summary>
        protected override async Task SynchronizeIntAsync(bool forced)
        {
            if (AccountFolder == null)
                return;

            await folderSynchronizer.SynchronizeSubfoldersAsync(AccountFolder, SynchronizationPriority.ForegroundForced).ConfigureAwait(false);
            foreach (var folder in AccountFolder.Subfolders.Where(f => (f.Type & FolderType.Event) != 0).ToList())
            {
                if (IsDisposed || GoingOfflineToken.IsCancellationRequested)
                    return;
                await folder.SynchronizeAsync(forced, false).ConfigureAwait(false);
            }
        }

        public event EventHandler<RuleEventArgs>? RuleAdded;
        public event EventHandler<RuleEventArgs>? RuleRemoved;
        public event EventHandler<RuleEventArgs>? RuleChanged;

        public bool SupportsServerRules => false;
        public bool SupportsRuleDisable => false;
        public bool SupportsRuleMove => false;
        public bool SupportsRuleExecution => false;
        public SieveConversionOptions SieveConversionOptions => SieveConversionOptions.NoNestedTests | SieveConversionOptions.NoWildcardSupport;

        public void GetRulesAsync(Action<CompletionEventArgs, IEnumerable<IRule>> completed, CancellationToken cancellationToken)
            => completed(CompletionEventArgs.Aborted, Array.Empty<IRule>());

        public void DeleteRuleAsync(IRule rule, Action<CompletionEventArgs, bool> completed, CancellationToken cancellationToken)
            => completed(CompletionEventArgs.Aborted, false);

        public CompletionEventArgs SetRule(IRule rule, CancellationToken cancellationToken) => CompletionEventArgs.Aborted;

        public void MovePriorityAsync(IRule rule, bool down, Action<CompletionEventArgs, RuleMoveResult> completed, CancellationToken cancellationToken)
            => completed(CompletionEventArgs.Aborted, default);
    }
}
