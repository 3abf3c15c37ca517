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
    /// rules are read and written under emails/rules.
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

        public bool SupportsServerRules => true;
        public bool SupportsRuleDisable => true;
        public bool SupportsRuleMove => true;
        public bool SupportsRuleExecution => false;
        public SieveConversionOptions SieveConversionOptions => SieveConversionOptions.NoNestedTests | SieveConversionOptions.NoWildcardSupport;

        /// <summary>The server's rules in their order (GET emails/rules).</summary>
        public void GetRulesAsync(Action<CompletionEventArgs, IEnumerable<IRule>> completed, CancellationToken cancellationToken)
        {
            var rules = new List<IRule>();
            RunRulesRequest((status, ct) =>
            {
                var serverRules = HttpClient.GetFromJsonAsync("emails/rules", RalroVanJsonSourceGenerationContext.Default.ListRule, ct).ConfigureAwait(false).GetAwaiter().GetResult();
                rules.AddRange(serverRules.Select(r => new RalroVanRule(r, this)));
            }, cancellationToken, c => completed(c, rules), Protocols.Resources.Protocols.Common.ServerRulesGetError);
        }

        /// <summary>Removes the rule by its name on the server (DELETE emails/rules/NAME).</summary>
        public void DeleteRuleAsync(IRule rule, Action<CompletionEventArgs, bool> completed, CancellationToken cancellationToken)
        {
            RunRulesRequest((status, ct) =>
            {
                using var response = HttpClient.DeleteAsync("emails/rules/" + Uri.EscapeDataString(((RalroVanRule)rule).OriginalName), ct).ConfigureAwait(false).GetAwaiter().GetResult();
                response.EnsureSuccessStatusCode();
            }, cancellationToken, c =>
            {
                if (c.CompletionStatus == CompletionStatus.RanToCompletion)
                    RuleRemoved?.Invoke(this, new RuleEventArgs(rule));
                completed(c, c.CompletionStatus == CompletionStatus.RanToCompletion);
            }, Protocols.Resources.Protocols.Common.ServerRulesDeleteError);
        }

        /// <summary>
        /// Upserts the rule by its original name (PUT emails/rules/NAME; a new rule has none and goes by its name): the server
        /// answers 201 for a rule it did not have. Blocks until the server answered.
        /// </summary>
        public CompletionEventArgs SetRule(IRule rule, CancellationToken cancellationToken)
        {
            var ralroVanRule = (RalroVanRule)rule;
            bool addNew;
            try
            {
                string name = string.IsNullOrEmpty(ralroVanRule.OriginalName) ? ralroVanRule.Name : ralroVanRule.OriginalName;
                using var response = HttpClient.PutAsJsonAsync("emails/rules/" + Uri.EscapeDataString(name), ralroVanRule.ServerRule, RalroVanJsonSourceGenerationContext.Default.Rule, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                response.EnsureSuccessStatusCode();
                addNew = response.StatusCode == System.Net.HttpStatusCode.Created;
                ralroVanRule.OriginalName = ralroVanRule.Name;
            }
            catch (OperationCanceledException)
            {
                return CompletionEventArgs.Aborted;
            }
            catch (Exception e)
            {
                return new CompletionEventArgs(e);
            }

            (addNew ? RuleAdded : RuleChanged)?.Invoke(this, new RuleEventArgs(rule));
            return CompletionEventArgs.Completed;
        }

        /// <summary>Moves the rule one place in the server's order: the order is read and sent back changed (POST emails/rules/sort).</summary>
        public void MovePriorityAsync(IRule rule, bool down, Action<CompletionEventArgs, RuleMoveResult> completed, CancellationToken cancellationToken)
        {
            var result = RuleMoveResult.Failed;
            RunRulesRequest((status, ct) =>
            {
                var names = HttpClient.GetFromJsonAsync("emails/rules", RalroVanJsonSourceGenerationContext.Default.ListRule, ct).ConfigureAwait(false).GetAwaiter().GetResult().Select(r => r.Name).ToList();
                int index = names.IndexOf(((RalroVanRule)rule).OriginalName), other = index + (down ? 1 : -1);
                if (index < 0 || other < 0 || other >= names.Count)
                    return;
                (names[index], names[other]) = (names[other], names[index]);
                using var response = HttpClient.PostAsJsonAsync("emails/rules/sort", new Mail.Objects.RuleSort { Names = names }, RalroVanJsonSourceGenerationContext.Default.RuleSort, ct).ConfigureAwait(false).GetAwaiter().GetResult();
                response.EnsureSuccessStatusCode();
                result = RuleMoveResult.OK;
            }, cancellationToken, c => completed(c, result), "{0}");
        }

        /// <summary>Queues a rules request as a <see cref="GenericRalroVanCommand"/>, as the account's request issuers do; offline it is aborted.</summary>
        private void RunRulesRequest(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, Action<CompletionEventArgs> completed, string errorFormat)
        {
            var command = new GenericRalroVanCommand(this, action, cancellationToken, errorFormat);
            command.Completed += (sender, e) => completed(e);
            RunIfOnline(() => Queue?.AddCommand(command, OperationPriority.Foreground), () => command.Abort());
        }
    }
}
