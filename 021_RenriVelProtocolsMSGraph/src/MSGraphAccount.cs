using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Kiota.Http.HttpClientLibrary;
using RenriVel.Accounts;
using RenriVel.Accounts.Rules;
using RenriVel.Commands;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Protocols.MSGraph
{
    /// <summary>
    /// A mail, calendar, contacts, tasks and notes account on Microsoft Graph: the signed-in user's own mailbox,
    /// another mailbox the user may open (<see cref="MSGraphAccountConfiguration.MailboxId"/>), or a set of public
    /// folders (<see cref="MSGraphAccountConfiguration.ListedFolderIds"/>). The Graph client sends the OAuth access
    /// token of the account's credentials; the folder and item synchronizers do the requests.
    /// </summary>
    public sealed class MSGraphAccount : SynchronizableMailAccount, ILimitedSyncAccount, IServerRulesAccount
    {
        /// <summary>
        /// The property set of the program's own extended properties on Graph items and folders (snooze, notes,
        /// colours...); it must never change, or the values written before are lost.
        /// </summary>
        internal static readonly Guid renriVelPropertyGuid = new("6c1f4a8e-3d2b-4f57-9a0e-5b7d2c9e8f14");

        /// <summary>
        /// The local marker on an event asking the server to create the online meeting of the account's default
        /// calendar; the real join address replaces it after upload.
        /// </summary>
        internal static readonly Uri BookIndicationUri = new(ScheduleUtils.ScheduleOnlineMeetingRequestIndicationScheme + ":msgraph/create", UriKind.Absolute);

        /// <summary>
        /// What the account opens: another user's mailbox (Default), the signed-in user's own mailbox (User) or
        /// public folders.
        /// </summary>
        public enum GraphAccountType
        {
            Default,
            User,
            PublicFolders
        }

        private readonly MSGraphFolderSynchronizer folderSynchronizer;
        private readonly MSGraphMailItemSynchronizer mailSynchronizer;
        private readonly MSGraphEventItemSynchronizer eventSynchronizer;
        private readonly MSGraphTaskItemSynchronizer taskSynchronizer;
        private readonly MSGraphNoteItemSynchronizer noteSynchronizer;
        private readonly MSGraphDistributionListSynchronizer distributionListSynchronizer;
        private readonly MSGraphContactItemSynchronizer contactSynchronizer;
        private readonly object clientLock = new();
        private GraphServiceClient? graphServiceClient;
        private string? accessToken;
        private string? userId;

        public MSGraphAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, MSGraphAccountConfiguration configuration, IInteractionController controller)
            : base(localDataStore, roamingDataStore, bindingAccount, configuration, controller)
        {
            MSGraphConfiguration = configuration;
            folderSynchronizer = new MSGraphFolderSynchronizer(this);
            mailSynchronizer = new MSGraphMailItemSynchronizer(this);
            eventSynchronizer = new MSGraphEventItemSynchronizer(this, controller.CreateWorkerStatus(this));
            taskSynchronizer = new MSGraphTaskItemSynchronizer(this);
            noteSynchronizer = new MSGraphNoteItemSynchronizer(this);
            distributionListSynchronizer = new MSGraphDistributionListSynchronizer(this);
            contactSynchronizer = new MSGraphContactItemSynchronizer(this);
        }

        public MSGraphAccountConfiguration MSGraphConfiguration { get; }

        public GraphAccountType MSGraphAccountType =>
            MSGraphConfiguration.ListedFolderIds.Length > 0 ? GraphAccountType.PublicFolders :
            MSGraphConfiguration.MailboxId != null ? GraphAccountType.Default :
            GraphAccountType.User;

        public bool UseServerConversations => MSGraphConfiguration.UseServerConversations;

        public bool LimitedTimeSyncEnabled => MSGraphConfiguration.LimitedSyncEnabled;

        public TimeSpan LimitedSyncWindow => MSGraphConfiguration.LimitedSyncWindow;

        internal IMailClassifier? MailClassifier => Controller.MailClassifier;

        /// <summary>
        /// The online meeting provider of the default calendar, read once from the server and kept for the session.
        /// </summary>
        internal OnlineMeetingProviderType? DefaultOnlineMeetingProvider { get; set; }

        public string UserDisplayName { get; private set; } = string.Empty;

        /// <summary>
        /// The user's addresses as mailto URIs, the primary one first.
        /// </summary>
        public Uri[] UserAddresses => MSGraphConfiguration.UserAddressSet.Select(a => new Uri(Uri.UriSchemeMailto + ":" + a)).ToArray();

        /// <summary>
        /// The Graph client of the account, made on first use: the program's HTTP client (certificate checks, proxy
        /// of the configuration) with the account's access token, answering errors as <see cref="Microsoft.Graph.Models.ODataErrors.ODataError"/>;
        /// the registry value MSGraphServiceUri, when set, names the service's address in place of Graph's own.
        /// </summary>
        public GraphServiceClient GraphServiceClient
        {
            get
            {
                lock (clientLock)
                {
                    if (graphServiceClient == null)
                    {
                        WebProxy? proxy = string.IsNullOrEmpty(MSGraphConfiguration.WebProxy) ? null : new WebProxy(MSGraphConfiguration.WebProxy);
                        HttpClient httpClient = Controller.CreateHttpClient(null, LoggingWriter, false, true, false, proxy, true);
                        var authenticationProvider = new BaseBearerTokenAuthenticationProvider(new AccessTokenProvider(this));
                        var adapter = new HttpClientRequestAdapter(authenticationProvider, httpClient: httpClient);
                        graphServiceClient = new GraphServiceClient(new MSGraphErrorMappingRequestAdapter(adapter), Utils.RegistrySettings.GetValue<string>("MSGraphServiceUri", null));
                    }
                    return graphServiceClient;
                }
            }
        }

        /// <summary>
        /// The request builder of the account's mailbox on the beta endpoint's paths: the configured mailbox, else the
        /// signed-in user (by id once the profile was read, by sign-in name before).
        /// </summary>
        internal Microsoft.Graph.Beta.Users.Item.UserItemRequestBuilder UserItemRequestBuilder
        {
            get
            {
                var client = GraphServiceClient;
                var pathParameters = new Dictionary<string, object>
                {
                    { "baseurl", client.RequestAdapter.BaseUrl },
                    { "user%2Did", MSGraphConfiguration.MailboxId ?? userId ?? Credentials.UserName },
                };
                return new Microsoft.Graph.Beta.Users.Item.UserItemRequestBuilder(pathParameters, client.RequestAdapter);
            }
        }

        /// <summary>
        /// Takes the renewed sign-in: the next request reads the access token from the credentials again.
        /// </summary>
        public void RefreshCredentials()
        {
            lock (clientLock)
                accessToken = null;
        }

        /// <summary>
        /// Takes the user record the folder synchronizer read: display name, id and addresses (the primary mail
        /// address first, then the SMTP proxy addresses).
        /// </summary>
        internal Task UpdateUserProfile(User user, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            userId = user.Id;
            UserDisplayName = user.DisplayName ?? user.UserPrincipalName ?? string.Empty;

            var addresses = new List<string>();
            void Add(string? address)
            {
                if (!string.IsNullOrWhiteSpace(address) && !addresses.Contains(address!, StringComparer.OrdinalIgnoreCase))
                    addresses.Add(address!);
            }

            Add(user.Mail);
            // Proxy addresses read "SMTP:primary" and "smtp:alias"; other kinds (X500, SIP...) are no mail addresses.
            foreach (var proxyAddress in user.ProxyAddresses ?? [])
            {
                if (proxyAddress.StartsWith("smtp:", StringComparison.OrdinalIgnoreCase))
                    Add(proxyAddress.Substring(5));
            }
            Add(user.UserPrincipalName);

            if (!MSGraphConfiguration.UserAddressSet.SequenceEqual(addresses, StringComparer.OrdinalIgnoreCase))
                MSGraphConfiguration.UserAddressSet = addresses.ToArray();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Remembers the server folder of a special folder (by its Graph id).
        /// </summary>
        public void ChangeSpecialFolder(SpecialFolderType type, string? folderId)
        {
            var specialFolderIds = new Dictionary<string, string>(MSGraphConfiguration.SpecialFolderIds);
            if (folderId == null)
            {
                if (!specialFolderIds.Remove(type.ToString()))
                    return;
            }
            else
            {
                if (specialFolderIds.TryGetValue(type.ToString(), out var oldId) && oldId == folderId)
                    return;
                specialFolderIds[type.ToString()] = folderId;
            }

            MSGraphConfiguration.SpecialFolderIds = specialFolderIds;
        }

        public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
        {
            if (AccountFolder != null)
                yield return AccountFolder;
        }

        public override string? GetSpecialFolderPath(SpecialFolderType type)
        {
            return GetSpecialFolder(type, false)?.Path;
        }

        public override Folder? GetSpecialFolder(SpecialFolderType type, bool create)
        {
            if (FolderCache == null || IsDisposed || !MSGraphConfiguration.SpecialFolderIds.TryGetValue(type.ToString(), out var folderId))
                return null;

            return FolderCache.GetFolderByUniqueId(folderId);
        }

        public override SpecialFolderType GetSpecialFolderType(Folder folder)
        {
            string uniqueId = folder.dataObject.UniqueId?.ToString();
            foreach (var pair in MSGraphConfiguration.SpecialFolderIds)
            {
                if (pair.Value == uniqueId && Enum.TryParse(pair.Key, out SpecialFolderType type))
                    return type;
            }

            return SpecialFolderType.Undefined;
        }

        public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
        {
            return folderSynchronizer;
        }

        public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T>? synchronizer)
        {
            // Each server folder holds one kind of item: a folder's views of other kinds are not synchronized.
            synchronizer = (folder.Type & resourceType) == 0 ? null : resourceType switch
            {
                FolderType.Mail => mailSynchronizer as IItemSynchronizer<T>,
                FolderType.Event => eventSynchronizer as IItemSynchronizer<T>,
                FolderType.Task => taskSynchronizer as IItemSynchronizer<T>,
                FolderType.Note => noteSynchronizer as IItemSynchronizer<T>,
                // The personal distribution lists stand in a folder of their own.
                FolderType.Contact when MSGraphFolderSynchronizer.IsDistributionListFolder(folder) => distributionListSynchronizer as IItemSynchronizer<T>,
                FolderType.Contact => contactSynchronizer as IItemSynchronizer<T>,
                _ => null
            };

            return synchronizer != null;
        }

        /// <summary>
        /// Lists the folders, then brings each special folder the account knows up to date.
        /// </summary>
        protected override async Task SynchronizeIntAsync(bool forced)
        {
            if (AccountFolder == null)
                return;

            await folderSynchronizer.SynchronizeSubfoldersAsync(AccountFolder, SynchronizationPriority.ForegroundForced).ConfigureAwait(false);

            foreach (var folderId in MSGraphConfiguration.SpecialFolderIds.Values.Distinct())
            {
                if (IsDisposed || GoingOfflineToken.IsCancellationRequested)
                    return;

                if (FolderCache?.GetFolderByUniqueId(folderId) is Folder folder && folder.IsPhysical)
                    await folder.SynchronizeAsync(true, false).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Reads the user profile and lists the folders (the folder synchronizer), then lets the item synchronizers start.
        /// </summary>
        protected override void GoOnlineInt()
        {
            folderSynchronizer.GoOnlinePre();
            mailSynchronizer.GoOnline();
            eventSynchronizer.GoOnline();
            taskSynchronizer.GoOnline();
            noteSynchronizer.GoOnline();
            distributionListSynchronizer.GoOnline();
            contactSynchronizer.GoOnline();
            folderSynchronizer.GoOnlinePost();
        }

        protected override void GoOfflineInt(OfflineReason reason)
        {
            mailSynchronizer.GoOffline();
            eventSynchronizer.GoOffline();
            taskSynchronizer.GoOffline();
            noteSynchronizer.GoOffline();
            distributionListSynchronizer.GoOffline();
            contactSynchronizer.GoOffline();
            folderSynchronizer.GoOffline();

            lock (clientLock)
            {
                // The next session makes a new client: the proxy, the log or the sign-in may have changed meanwhile.
                graphServiceClient = null;
                accessToken = null;
            }
        }

        public event EventHandler<RuleEventArgs>? RuleAdded;
        public event EventHandler<RuleEventArgs>? RuleRemoved;
        public event EventHandler<RuleEventArgs>? RuleChanged;

        /// <summary>
        /// The inbox message rules of the mailbox; they can be switched off and reordered, but Graph offers no call that
        /// runs a rule on the mail already there.
        /// </summary>
        public bool SupportsServerRules => true;
        public bool SupportsRuleDisable => true;
        public bool SupportsRuleMove => true;
        public bool SupportsRuleExecution => false;

        /// <summary>
        /// Graph message rules hold one flat set of conditions and match no wildcards.
        /// </summary>
        public SieveConversionOptions SieveConversionOptions => SieveConversionOptions.NoNestedTests | SieveConversionOptions.NoWildcardSupport;

        public void GetRulesAsync(Action<CompletionEventArgs, IEnumerable<IRule>> completed, CancellationToken cancellationToken) => mailSynchronizer.GetRulesAsync(completed, cancellationToken);

        public void DeleteRuleAsync(IRule rule, Action<CompletionEventArgs, bool> completed, CancellationToken cancellationToken)
        {
            mailSynchronizer.DeleteRuleAsync(((MSGraphRule)rule).InternalRuleId, (c, deleted) =>
            {
                if (c.CompletionStatus == CompletionStatus.RanToCompletion)
                    RuleRemoved?.Invoke(this, new RuleEventArgs(rule));
                completed(c, deleted);
            }, cancellationToken);
        }

        public void MovePriorityAsync(IRule rule, bool down, Action<CompletionEventArgs, RuleMoveResult> completed, CancellationToken cancellationToken) => mailSynchronizer.MoveRulePriorityAsync((MSGraphRule)rule, down, completed, cancellationToken);

        /// <summary>
        /// Creates the rule on the server when it has no id yet, else updates it; blocks until the server answered.
        /// </summary>
        public CompletionEventArgs SetRule(IRule rule, CancellationToken cancellationToken)
        {
            bool addNew;
            try
            {
                addNew = mailSynchronizer.SetRuleAsync((MSGraphRule)rule, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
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

        public Task LimitedSyncChangedReSynchronizeAsync(Folder folder) => folder.SynchronizeAsync(true, false);

        public async Task<(int ItemCount, DateTime? MinReceived, DateTime? MaxReceived)> LimitedSyncEndRangeCheckAsync(Folder folder, CancellationToken cancellationToken)
        {
            return await mailSynchronizer.LimitedSyncEndRangeCheckAsync(folder, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gmail folders only.
        /// </summary>
        public Task<bool?> LimitedSyncGmailFolderEndCheckAsync(Folder folder, CancellationToken cancellationToken) => Task.FromResult<bool?>(null);

        /// <summary>
        /// Gmail folders only.
        /// </summary>
        public Task<bool> LimitedSyncGmailFolderLoadAllAsync(Folder folder, CancellationToken cancellationToken) => Task.FromResult(false);

        /// <summary>
        /// Hands the access token of the account's credentials to the Graph requests; it is read again after
        /// <see cref="RefreshCredentials"/>.
        /// </summary>
        private sealed class AccessTokenProvider(MSGraphAccount account) : IAccessTokenProvider
        {
            public AllowedHostsValidator AllowedHostsValidator { get; } = new();

            public Task<string> GetAuthorizationTokenAsync(Uri uri, Dictionary<string, object>? additionalAuthenticationContext = null, CancellationToken cancellationToken = default)
            {
                lock (account.clientLock)
                    return Task.FromResult(account.accessToken ??= account.Credentials.Password);
            }
        }
    }
}
