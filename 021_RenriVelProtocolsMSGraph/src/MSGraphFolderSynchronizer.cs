/*
 * Builds and keeps in step the folder tree of a Microsoft Graph account: mail folders, To Do
 * lists, contact folders, calendar groups and calendars, plus a virtual folder for distribution
 * lists. Listing runs the mail and task reads in parallel, then contacts and then calendars,
 * because each later batch stores parent links as one-based positions counted from the start of
 * the combined list. Upload, delete and move map each local folder type to its own Graph endpoint.
 * The synchronous overrides block on async helpers, and public entry points queue their work
 * through RunRequest. Calendar permissions and user search back the access-control and sharing
 * interfaces.
 */
using RenriVel.Protocols.Common;
using RenriVel.Protocols.MSGraph.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Graph.Users.Item.MailFolders.Item.Move;
using Microsoft.Kiota.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Calendar = Microsoft.Graph.Models.Calendar;
using Contact = Microsoft.Graph.Models.Contact;
using ContactFolder = Microsoft.Graph.Models.ContactFolder;
using Folder = RenriVel.Storage.Application.Folder;
using Group = Microsoft.Graph.Models.Group;
using MailboxSettings = Microsoft.Graph.Models.MailboxSettings;
using Message = Microsoft.Graph.Models.Message;
using User = Microsoft.Graph.Models.User;

namespace RenriVel.Protocols.MSGraph
{
    /// <summary>
    /// Folder synchronizer for one MSGraphAccount. The base class calls the protected overrides,
    /// and every request made through RunRequest is wrapped in a GenericMSGraphCommand by
    /// CreateRequestCommand. Folders hold server ids in dataObject.UniqueId.
    /// dataObject.ParentFolderId holds a one-based position in the list that GetFolderListAsync
    /// returns, not a server id.
    /// </summary>
    internal class MSGraphFolderSynchronizer : FolderSynchronizer, Storage.Synchronization.IAccessControlSynchronizer, Storage.Synchronization.ISharingSynchronizer
    {
        /// <summary>
        /// Every folder is reported readable. No server check is made.
        /// </summary>
        bool global::RenriVel.Storage.Synchronization.IAccessControlSynchronizer.IsFolderReadable(Folder folder) => true;

        // Extended properties
        private readonly ExtendedProperty folderColorProperty = new(PropertyType.Integer, MSGraphAccount.renriVelPropertyGuid, "Color");

        /// <summary>
        /// These property names are passed to uploadContext.Commit after a folder is created,
        /// because SetFolderNameFromId has just rewritten both the Name and the DisplayName of the
        /// local folder.
        /// </summary>
        private static readonly string[] ModifiedNameProperties = ["name", "displayName"];

        // Calendar folder properties.
        private const string CalendarGroupIdPropertyName = "calendarGroupId";
        /// <summary>
        /// Stores the calendar owner's address on event folders. HasSharing compares it with the
        /// account's first address to decide whether sharing is offered.
        /// </summary>
        private const string CalendarOwnerAddressPropertyName = "calendarOwnerAddress";

        // Shared calendar
        private const string SharedCalendarODataType = "#microsoft.graph.sharedCalendar";

        // Distribution lists
        internal const string DistributionListFolderId = "zaltavik-msgraph-distribution-lists";
        /// <summary>
        /// Value of the customFolderType property on the virtual distribution-list folder. It is
        /// set only by CreateDistributionListFolder. The folder is recognised by its UniqueId, not
        /// by this value.
        /// </summary>
        private const string DistributionListFolderType = "distribution-lists";

        // Well-known name of the conversation history folder, whose subfolders are not requested.
        private const string ConversationHistoryWellKnownName = "conversationhistory";


        /// <summary>
        /// Maps Graph well-known mail folder names to special folder types. ProcessMailFolder looks
        /// up each listed folder's WellKnownName here and calls ChangeSpecialFolder on a hit. Names
        /// that are not in the table are ignored. The last three keys are only reached if a mail
        /// folder reports one of those names.
        /// </summary>
        internal static readonly IDictionary<string, RenriVel.Storage.Application.SpecialFolderType> wellKnownFolderNames =
            new Dictionary<string, RenriVel.Storage.Application.SpecialFolderType>()
            {
                {"inbox", Storage.Application.SpecialFolderType.Inbox},
                {"drafts", Storage.Application.SpecialFolderType.Draft},
                {"deleteditems", Storage.Application.SpecialFolderType.Trash},
                {"sentitems", Storage.Application.SpecialFolderType.Sent},
                {"junkemail", Storage.Application.SpecialFolderType.Spam},
                {"archive", Storage.Application.SpecialFolderType.Archive},
                {"calendar", Storage.Application.SpecialFolderType.DefaultCalendar},
                {"tasks", Storage.Application.SpecialFolderType.DefaultTasks},
                {"contacts", Storage.Application.SpecialFolderType.DefaultContacts}
            };

        /// <summary>
        /// Tells the base class that folder colors are kept. The color travels as the integer
        /// extended property in folderColorProperty, which is expanded on reads and patched on
        /// uploads.
        /// </summary>
        protected override bool SupportsFolderColor => true;

        /// <summary>
        /// Casts the base account field on every access. The constructor only accepts an
        /// MSGraphAccount, so the cast holds for folders created here.
        /// </summary>
        public MSGraphAccount MSGraphAccount => (MSGraphAccount)account;

        private Microsoft.Graph.GraphServiceClient GraphServiceClient => MSGraphAccount.GraphServiceClient;

        /// <summary>
        /// Request builder taken from the account for the beta endpoint tree. Most folder calls use
        /// it. Calendar creation rewrites its URI to v1.0 in CreateCalendarAsync.
        /// </summary>
        private Microsoft.Graph.Beta.Users.Item.UserItemRequestBuilder UserItemRequestBuilder => MSGraphAccount.UserItemRequestBuilder;

        /// <summary>
        /// Registers mail, event, task, contact and note folders as the folder types this
        /// synchronizer handles.
        /// </summary>
        public MSGraphFolderSynchronizer(MSGraphAccount account)
            : base(account, Storage.Application.FolderType.Mail | Storage.Application.FolderType.Event | Storage.Application.FolderType.Task | Storage.Application.FolderType.Contact | Storage.Application.FolderType.Note)
        {
        }

        /// <summary>
        /// After the base handling, a non-offline deactivation of a folder with the Mail flag
        /// queues a background request. That request may remove the folder's locally stored data.
        /// </summary>
        protected override void FolderDeactivated(Folder folder, bool goingOffline = false)
        {
            base.FolderDeactivated(folder, goingOffline);

            // The bitwise test also matches combined flag values that include Mail. Going offline
            // never triggers removal.
            if (!goingOffline && (folder.Type & Storage.Application.FolderType.Mail) > 0)
            {
                RunRequest((Commands.WorkerStatus status, CancellationToken cancellationToken) =>
                {
                    // The request runs later on a worker and blocks on the async controller call
                    // inside the action.
                    var limits = account.Controller.GetLimitedSyncMinNumberOfMessagesToKeepInFolderAsync(folder, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();

                    // Re-checked inside the queued action because the folder may have been
                    // activated again before the request ran. In that case nothing is removed.
                    if (!folder.IsActivated)
                    {
                        // Data is removed when there are no limits, or when no limit entry has
                        // Item1 equal to int.MaxValue.
                        if (limits == null || !limits.Any(limit => limit.Item1 == int.MaxValue))
                        {
                            // Removes stored items that match both the sync-flags query and this
                            // folder's Oid. Only the AND of the two queries is deleted.
                            Accounts.AccountUtils.RemoveFolderData(account.ItemRepositories, Storage.Query.BooleanQuery.MatchAll(new Storage.Query.SyncFlagsQuery(32ul), new Storage.Query.FolderIdQuery(folder.Oid)));
                        }
                    }
                }, CancellationToken.None, Commands.OperationPriority.Background, false, null, string.Empty);
            }
        }

        /// <summary>
        /// The profile read is queued before the base pre-online steps run. Later requests
        /// therefore see the updated user profile and the IsPersonalAccount flag.
        /// </summary>
        public override void GoOnlinePre()
        {
            ReadUserProfile();

            base.GoOnlinePre();
        }

        /// <summary>
        /// Every RunRequest call in this class goes through here, so each action runs inside a
        /// GenericMSGraphCommand bound to this account with the given error format.
        /// </summary>
        protected override Commands.Command CreateRequestCommand(Action<Commands.WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            return new Protocols.MSGraph.GenericMSGraphCommand(MSGraphAccount, action, cancellationToken, errorFormat, errorParams);
        }

        /// <summary>
        /// Queues GetArchiveFolderRootAsync at normal priority and returns its result through the
        /// task from RunRequest.
        /// </summary>
        public Task<string> GetArchiveFolderRoot(CancellationToken cancellationToken)
        {
            return RunRequest(async (Commands.WorkerStatus status, CancellationToken ct) =>
            {
                return await GetArchiveFolderRootAsync(ct).ConfigureAwait(false);
            }, cancellationToken, Commands.OperationPriority.Normal, string.Empty);
        }

        internal async Task<string> GetArchiveFolderRootAsync(CancellationToken cancellationToken)
        {
            // Reads the Exchange settings of the signed-in user. If the settings response is null,
            // the null-conditional operator makes the result null.
            return (await GraphServiceClient.Me.Settings.Exchange.GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false))?.InPlaceArchiveMailboxId;
        }

        /// <summary>
        /// Public entry for the public-folder browser. It queues the internal listing at normal
        /// priority with an empty error format.
        /// </summary>
        public Task<Accounts.PublicFolder[]> GetPublicFoldersAsync(string parentFolderId, string[] listedFolderIds, CancellationToken cancellationToken)
        {
            return RunRequest(
                async (Commands.WorkerStatus status, CancellationToken ct) => { return await GetPublicFoldersInternalAsync(parentFolderId, listedFolderIds, ct).ConfigureAwait(false); },
            cancellationToken, Commands.OperationPriority.Normal, string.Empty);
        }

        /// <summary>
        /// Lists one level of public folders under parentFolderId. The first call passes an empty
        /// parent and starts at the public-folders root.
        /// </summary>
        private async Task<Accounts.PublicFolder[]> GetPublicFoldersInternalAsync(string parentFolderId, string[] listedFolderIds, CancellationToken cancellationToken)
        {
            string folderId = parentFolderId;
            if (string.IsNullOrEmpty(folderId))
            {
                // We are loading for the first time, PublicFoldersRoot is required to get a proper folder-id.
                var folder = await UserItemRequestBuilder.MailFolders["publicfoldersroot"].GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
                // If the root request returns null, folderId stays null and the check below
                // returns an empty array.
                folderId = folder?.Id;
            }

            if (string.IsNullOrEmpty(folderId))
            {
                return Array.Empty<Accounts.PublicFolder>();
            }

            // One level only. Grandchildren are fetched by a later call that passes a child's id
            // as parentFolderId.
            var childFolders = await UserItemRequestBuilder.MailFolders[folderId].ChildFolders.GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false);

            if (childFolders == null)
            {
                return Array.Empty<Accounts.PublicFolder>();
            }

            // A null listedFolderIds gives an empty set, so every folder is then reported as not
            // subscribed.
            var subscribedFolderIds = new HashSet<string>(listedFolderIds ?? Array.Empty<string>());
            var publicFolders = new List<Accounts.PublicFolder>();

            // Retrieve all public folders, else it'll be stuck on the first 50 only.
            var pageIterator = Microsoft.Graph.PageIterator<MailFolder, MailFolderCollectionResponse>.CreatePageIterator(
                    GraphServiceClient,
                    childFolders,
                    (MailFolder folder) =>
                    {
                        // Folders without an id are skipped. The callback still returns true so
                        // paging goes on.
                        if (folder.Id != null)
                        {
                            // HasChildren is true only when ChildFolderCount is above zero. A null
                            // count compares false. The last argument marks folders whose id is
                            // already in the listed set.
                            publicFolders.Add(new Accounts.PublicFolder(folder.Id, folder.DisplayName ?? string.Empty, folder.ChildFolderCount > 0, subscribedFolderIds.Contains(folder.Id)));
                        }
                        return true;
                    }
            );

            // Walks every page, following next links, and calls the callback once for each folder.
            await pageIterator.IterateAsync(cancellationToken).ConfigureAwait(false);

            return publicFolders.ToArray();
        }

        /// <summary>
        /// Reads the publicFolderHierarchyMailboxId from the Exchange settings,
        /// which is the target mailbox for the Public Folders hierarchy.
        /// Returns null if the property is absent.
        /// </summary>
        internal async Task<string> GetPublicFoldersRootAsync(CancellationToken cancellationToken)
        {
            // publicFolderHierarchyMailboxId is not a typed member of ExchangeSettings, so it is
            // read from AdditionalData. A value that is not a string also yields null.
            ExchangeSettings response = await GraphServiceClient.Me.Settings.Exchange
                .GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false);

            return response?.AdditionalData
                ?.TryGetValue("publicFolderHierarchyMailboxId", out object value) == true
                ? value as string
                : null;
        }

        /// <summary>
        /// Queues a request that loads the user profile and then probes the organization endpoint
        /// to set IsPersonalAccount. The caller does not wait for it.
        /// </summary>
        internal void ReadUserProfile()
        {
            RunRequest(async (Commands.WorkerStatus ws, CancellationToken ct) =>
            {
                User me;

                // With a configured MailboxId the profile of that mailbox is read instead of the
                // signed-in user. The select adds proxyAddresses to all default properties.
                if (MSGraphAccount.MSGraphConfiguration.MailboxId != null)
                {
                    try
                    {
                        me = await GraphServiceClient.Users[MSGraphAccount.MSGraphConfiguration.MailboxId].GetAsync(rc => rc.QueryParameters.Select = ["*", "proxyAddresses"], ct);
                    }
                    catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (ode.ResponseStatusCode == 404)
                    {
                        // A 404 for the configured mailbox does not fail the request. A minimal
                        // User carrying the MailboxId as both its principal name and its id is
                        // built, so UpdateUserProfile still runs.
                        me = new User { UserPrincipalName = MSGraphAccount.MSGraphConfiguration.MailboxId, Id = MSGraphAccount.MSGraphConfiguration.MailboxId };
                    }
                }
                else
                {
                    me = await GraphServiceClient.Me.GetAsync(rc => rc.QueryParameters.Select = ["*", "proxyAddresses"], ct);
                }

                // Runs before the organization probe. A failure of the probe cannot undo the
                // profile update.
                await MSGraphAccount.UpdateUserProfile(me, ct).ConfigureAwait(false);

                // Determine if user is personal account.
                try
                {
                    // Test access to organization info, will throw on personal accounts.
                    // https://learn.microsoft.com/en-us/graph/api/organization-list?view=graph-rest-1.0
                    await GraphServiceClient.Organization.GetAsync(cancellationToken: ct);
                    // Reached only when the organization read succeeds. Any exception at all, not
                    // only a permission error, sets the flag to true in the catch below.
                    MSGraphAccount.MSGraphConfiguration.IsPersonalAccount = false;
                }
                catch
                {
                    MSGraphAccount.MSGraphConfiguration.IsPersonalAccount = true;
                }
            }, CancellationToken.None, Commands.OperationPriority.Normal, string.Empty);
        }

        /// <summary>
        /// Blocks the calling thread until DeleteAsync has finished. Exceptions from the Graph call
        /// surface here.
        /// </summary>
        protected override void Delete(IFolderDeleteContext deleteContext, Folder folder, CancellationToken cancellationToken)
        {
            DeleteAsync(deleteContext, folder, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        private async Task DeleteAsync(IFolderDeleteContext deleteContext, Folder folder, CancellationToken cancellationToken)
        {
            // The virtual distribution-list folder has no server object, so the delete is
            // committed locally without a request.
            if (IsDistributionListFolder(folder))
            {
                deleteContext.Commit();
                return;
            }

            // Matches the exact type value. A combined flag value or a note folder falls to
            // default and throws NotSupportedException before anything is committed.
            switch (folder.Type)
            {
                case Storage.Application.FolderType.Mail:
                    // UniqueId is cast to string. It holds the Graph id that ConvertMailFolder or
                    // an upload stored.
                    await UserItemRequestBuilder.MailFolders[(string)folder.dataObject.UniqueId].DeleteAsync(cancellationToken: cancellationToken);
                    break;
                case Storage.Application.FolderType.Event:
                    await UserItemRequestBuilder.Calendars[(string)folder.dataObject.UniqueId].DeleteAsync(cancellationToken: cancellationToken);
                    break;
                case Storage.Application.FolderType.Task:
                    await UserItemRequestBuilder.Todo.Lists[(string)folder.dataObject.UniqueId].DeleteAsync(cancellationToken: cancellationToken);
                    break;
                case Storage.Application.FolderType.Contact:
                    await UserItemRequestBuilder.ContactFolders[(string)folder.dataObject.UniqueId].DeleteAsync(cancellationToken: cancellationToken);
                    break;
                default:
                    throw new NotSupportedException();
            }
            // Commit runs only after the server delete has succeeded. A Graph exception skips it,
            // so the local delete is not confirmed.
            deleteContext.Commit();
        }

        /// <summary>
        /// Only the virtual distribution-list folder is refused here. Every other folder passes to
        /// the base removal.
        /// </summary>
        protected override void VerifyRemove(Folder folder)
        {
            if (IsDistributionListFolder(folder))
            {
                ThrowReadOnlyException(folder);
            }
        }

        /// <summary>
        /// Renaming the distribution-list folder throws before the base rename runs. Other folders
        /// use the base behaviour.
        /// </summary>
        public override bool Rename(Folder folder, string newName)
        {
            if (IsDistributionListFolder(folder))
            {
                ThrowReadOnlyException(folder);
            }

            return base.Rename(folder, newName);
        }

        /// <summary>
        /// Checks where a new folder may be created. Each case either returns to allow the creation
        /// or throws an OperationException with a localized message.
        /// </summary>
        protected override void VerifyCreate(Folder folder)
        {
            // Mail folders may be created anywhere. UploadMailFolder then picks either the top
            // level or the parent's child folders.
            if (folder.Type == Storage.Application.FolderType.Mail)
            {
                return;
            }

            if (folder.Type == Storage.Application.FolderType.Event)
            {
                // A calendar directly under the account root is refused. Calendars must sit under
                // a calendar group or under the default calendar.
                if (folder.ParentFolder?.Type == Storage.Application.FolderType.Root)
                {
                    throw new Storage.Application.OperationException(MSGraph_base.CannotCreateEventFolderAtRoot);
                }
            }

            if (folder.Type == Storage.Application.FolderType.Event)
            {
                // Calendar-group folders carry customFolderType "account-root" (see
                // ConvertCalendarGroupFolder), so a calendar may be created inside any group.
                if ((folder.ParentFolder?.CustomType?.Contains("account-root") ?? false))
                {
                    // https://learn.microsoft.com/en-us/graph/api/user-post-calendars?view=graph-rest-beta&tabs=powershell
                    return;
                }
            }

            // To Do lists are flat. A task folder is allowed only at the root, and any other
            // parent throws.
            if (folder.Type == Storage.Application.FolderType.Task)
            {
                if (folder.ParentFolder?.Type == Storage.Application.FolderType.Root)
                {
                    // https://learn.microsoft.com/en-us/graph/api/todo-post-lists?view=graph-rest-beta&tabs=http
                    return;
                }
                throw new Storage.Application.OperationException(MSGraph_base.CannotCreateTaskSubFolder);
            }

            // https://learn.microsoft.com/en-us/graph/api/user-post-contactfolders?view=graph-rest-1.0&tabs=http
            // https://learn.microsoft.com/en-us/graph/api/contactfolder-post-childfolders?view=graph-rest-beta&tabs=http
            if ((folder.ParentFolder?.dataObject.Properties.TryGetValue("isDefaultGraphFolder", out var isDefaultGraphFolder) ?? false) && isDefaultGraphFolder is true)
            {
                return;
            }

            // Reached for contact and note folders whose parent is not a default folder, and for
            // calendars under a non-default calendar.
            throw new Storage.Application.OperationException(MSGraph_base.CannotCreateFolderOutsideDefault);
        }

        /// <summary>
        /// The homeFolder argument is not used. The full list is rebuilt on every call by blocking
        /// on GetFolderListAsync.
        /// </summary>
        protected override Folder[] GetFolderList(IListFoldersProgress progress, Folder homeFolder, CancellationToken cancellationToken)
        {
            return GetFolderListAsync(progress, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult().ToArray();
        }

        /// <summary>
        /// The order of the steps fixes parent indexes. The mail batch comes first, so its
        /// positions start at 1 without an offset. Tasks follow, then contacts are offset by the
        /// mail and task count, and calendars by everything before them.
        /// </summary>
        protected async Task<IEnumerable<Folder>> GetFolderListAsync(IListFoldersProgress progress, CancellationToken cancellationToken)
        {
            var mailFolders = GetMailFolderListAsync(cancellationToken);
            var taskFolders = GetTaskFolderListAsync(cancellationToken);

            var folderReads = new[] { mailFolders, taskFolders };

            // WhenAll returns the results in array order, mail then tasks, whichever request
            // finishes first. The mail indexes depend on this.
            var folderBatches = await Task.WhenAll(folderReads).ConfigureAwait(false);

            var nonContactFolders = folderBatches.SelectMany(f => f).ToList();

            // Worked example: with 4 mail folders and 2 task lists the offset is 6, so the first
            // top-level contact folder gets parent index 7 for its children.
            var contactFolders = await GetContactFolderListAsync((ulong)nonContactFolders.Count, cancellationToken).ConfigureAwait(false);
            var nonCalendarFolders = nonContactFolders.Concat(contactFolders).ToList();
            var calendarFolders = await GetCalendarFolderListAsync((ulong)nonCalendarFolders.Count, cancellationToken).ConfigureAwait(false);

            return nonCalendarFolders.Concat(calendarFolders).ToList();
        }

        /// <summary>
        /// Public-folder accounts list only the ids subscribed in configuration. Other accounts
        /// list the whole mailbox tree under msgfolderroot.
        /// </summary>
        internal async Task<IEnumerable<Folder>> GetMailFolderListAsync(CancellationToken cancellationToken)
        {
            if (MSGraphAccount.MSGraphAccountType == MSGraphAccount.GraphAccountType.PublicFolders)
            {
                return await GetListedMailFolderListAsync(MSGraphAccount.MSGraphConfiguration.ListedFolderIds, cancellationToken).ConfigureAwait(false);
            }

            // Get all mail folders.
            // https://learn.microsoft.com/en-us/graph/api/mailfolder-list-childfolders?view=graph-rest-1.0&tabs=csharp#example-1-list-all-child-folders-of-a-top-level-mail-folder

            string rootFolderId;
            try
            {
                // Mailbox root folder is not included in mailFolders[...]/childFolder list.
                // https://learn.microsoft.com/en-us/graph/api/resources/mailfolder?view=graph-rest-1.0#properties
                var msgRootFolder = await UserItemRequestBuilder.MailFolders["msgfolderroot"].GetAsync(cancellationToken: cancellationToken);

                // The root id decides which folders count as top level in ProcessMailFolder.
                // Without it, or on a 404, the mail batch is empty and the later offsets shrink to
                // match.
                rootFolderId = msgRootFolder?.Id;
                if (rootFolderId == null)
                {
                    return Array.Empty<Folder>();
                }
            }
            catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (ode.ResponseStatusCode == 404)
            {
                return Array.Empty<Folder>();
            }

            var folders = new List<Folder>();
            var folderToIndexMap = new Dictionary<string, int>();
            var foldersWithParent = new Dictionary<string, List<Folder>>();
            // The first listing expands the color property so that ConvertMailFolder can read it.
            // Subfolder requests built by CreateMailChildFoldersRequest expand the same property.
            var folderResponse = await UserItemRequestBuilder.MailFolders.GetAsync((config) =>
                {
                    config.QueryParameters.Expand = [ExtendedProperty.ExtendedPropertiesExpandString(folderColorProperty)];
                },
                cancellationToken);

            if (folderResponse == null)
            {
                return folders;
            }

            var mailFolders = new List<MailFolder>();
            var pageIterator = PageIterator<MailFolder, MailFolderCollectionResponse>.CreatePageIterator(
                   GraphServiceClient,
                   folderResponse,
                   (MailFolder folder) =>
                   {
                       mailFolders.Add(folder);
                       return true;
                   });

            // Collects every page of the first listing before looking for missing subfolders, so
            // the child counts below see all of them.
            await pageIterator.IterateAsync(cancellationToken);
            // Fills mailFolders in place with the deeper levels. Processing starts only after the
            // whole tree is present.
            await AddMissingMailSubfoldersAsync(mailFolders, cancellationToken);

            foreach (var folder in mailFolders)
            {
                // Top-level folders get their positions here. The others wait in foldersWithParent
                // until AttachMailSubfolders can place them.
                ProcessMailFolder(folder, rootFolderId, folders, folderToIndexMap, foldersWithParent);
            }

            AttachMailSubfolders(folders, folderToIndexMap, foldersWithParent);

            return folders;
        }

        /// <summary>
        /// Breadth-first expansion of the mail tree using Graph JSON batches. Each round sends one
        /// child-folder request per folder whose reported child count is higher than the children
        /// already known, plus next-page requests. Rounds end when a round queues nothing new.
        /// </summary>
        private async Task AddMissingMailSubfoldersAsync(List<MailFolder> mailFolders, CancellationToken cancellationToken)
        {
            var folderIds = mailFolders
            .Where(folder => folder.Id != null)
            .Select(folder => folder.Id)
            .ToHashSet();
            // Counts how many children of each parent are already in the list. A parent is
            // requested only when ChildFolderCount exceeds this number. A null count counts as 0,
            // so such a folder is never expanded.
            var childCounts = mailFolders
                .Where(folder => folder.ParentFolderId != null)
                .GroupBy(folder => folder.ParentFolderId)
                .ToDictionary(group => group.Key, group => group.Count());
            
            // Children of the conversation history folder are never requested. Folders without an
            // id are skipped because they cannot be addressed.
            var requests = mailFolders
                .Where(folder => folder.Id != null && folder.WellKnownName != ConversationHistoryWellKnownName && (folder.ChildFolderCount ?? 0) > childCounts.GetValueOrDefault(folder.Id))
                .Select(folder => (folder.Id, CreateMailChildFoldersRequest(folder.Id)))
                .ToList();

            while (requests.Count > 0)
            {
                var nextRequests = new List<(string ParentFolderId, Microsoft.Kiota.Abstractions.RequestInformation Request)>();

                // Pages come back tagged with the parent id of the request, so children that lack
                // ParentFolderId can still be linked.
                foreach (var batchResult in await GetMailChildFolderPagesAsync(requests, cancellationToken))
                {
                    var parentFolderId = batchResult.ParentFolderId;
                    var page = batchResult.Page;

                    foreach (var childFolder in page.Value ?? new List<MailFolder>())
                    {
                        // HashSet.Add returns false for an id seen before, so a folder returned
                        // twice, for example by an earlier round, is added only once.
                        if (childFolder.Id != null && folderIds.Add(childFolder.Id))
                        {
                            // Keeps the parent the server reported. Only a missing value is filled
                            // from the request's parent.
                            childFolder.ParentFolderId ??= parentFolderId;
                            mailFolders.Add(childFolder);

                            if ((childFolder.ChildFolderCount ?? 0) > childCounts.GetValueOrDefault(childFolder.Id) &&
                                childFolder.WellKnownName != ConversationHistoryWellKnownName)
                            {
                                // Queues the next level for this child in the following round,
                                // unless it is the conversation history folder.
                                nextRequests.Add((childFolder.Id, CreateMailChildFoldersRequest(childFolder.Id)));
                            }
                        }
                    }

                    if (page.OdataNextLink != null)
                    {
                        // A further page of the same parent is fetched in the next round with the
                        // same parent tag.
                        nextRequests.Add((parentFolderId, CreateNextPageRequest(page.OdataNextLink)));
                    }
                }

                requests = nextRequests;
            }
        }

        /// <summary>
        /// Builds, without sending, a GET request for one folder's child folders with the color
        /// property expanded, so it can be added as a batch step.
        /// </summary>
        private Microsoft.Kiota.Abstractions.RequestInformation CreateMailChildFoldersRequest(string folderId)
        {
            return UserItemRequestBuilder.MailFolders[folderId].ChildFolders.ToGetRequestInformation((config) =>
            {
                config.QueryParameters.Expand = [ExtendedProperty.ExtendedPropertiesExpandString(folderColorProperty)];
            });
        }

        private static Microsoft.Kiota.Abstractions.RequestInformation CreateNextPageRequest(string nextLink)
        {
            var request = new Microsoft.Kiota.Abstractions.RequestInformation
            {
                HttpMethod = Microsoft.Kiota.Abstractions.Method.GET,
                UrlTemplate = nextLink
            };
            // Batch steps need an explicit Accept header. The typed builders add one themselves,
            // but this hand-built request would carry none.
            request.Headers.Add("Accept", new[] { "application/json" });

            return request;
        }

        /// <summary>
        /// Sends the requests as Graph batches and returns the pages that came back, each tagged
        /// with its parent id. 404 steps are dropped. Throttled steps are retried after waiting
        /// until every request has an answer or a 404.
        /// </summary>
        private async Task<List<(string ParentFolderId, MailFolderCollectionResponse Page)>> GetMailChildFolderPagesAsync(List<(string ParentFolderId, Microsoft.Kiota.Abstractions.RequestInformation Request)> requests, CancellationToken cancellationToken)
        {
            // The collection splits the steps into batches of at most 20 requests each.
            var batchRequestContent = new BatchRequestContentCollection(GraphServiceClient, 20);
            for (var i = 0; i < requests.Count; i++)
            {
                // The step id is the request's index as text. The loop below uses the same index
                // to match each response to its parent.
                await batchRequestContent.AddBatchRequestStepAsync(requests[i].Request, i.ToString());
            }

            var batchResponseContent = await GraphServiceClient.Batch.PostAsync(batchRequestContent, cancellationToken);

            // A missing status entry leaves statusCode at its default value. That passes both
            // checks below and falls through to the body read.
            var responseStatusCodes = await batchResponseContent.GetResponsesStatusCodesAsync();
            var pages = new List<(string ParentFolderId, MailFolderCollectionResponse Page)>();
            var retryRequests = new List<(string ParentFolderId, Microsoft.Kiota.Abstractions.RequestInformation Request)>();
            double retryDelaySeconds = 0;

            for (var i = 0; i < requests.Count; i++)
            {
                var responseId = i.ToString();
                responseStatusCodes.TryGetValue(responseId, out var statusCode);

                // 429 means the step was throttled. It is queued for retry, and the longest
                // Retry-After delta among all throttled steps is kept, so one wait covers them
                // all.
                if (statusCode == (System.Net.HttpStatusCode)429)
                {
                    using var retryResponse = await batchResponseContent.GetResponseByIdAsync(responseId);
                    retryRequests.Add(requests[i]);
                    var retryDelay = retryResponse.Headers.RetryAfter?.Delta?.TotalSeconds;
                    if (retryDelay > retryDelaySeconds)
                    {
                        retryDelaySeconds = retryDelay.Value;
                    }
                    continue;
                }

                // A folder deleted between listing and batch returns 404. Its children are skipped
                // and do not stop the batch.
                if (statusCode == System.Net.HttpStatusCode.NotFound)
                {
                    continue;
                }

                var folderResponse = await batchResponseContent.GetResponseByIdAsync<MailFolderCollectionResponse>(responseId);

                if (folderResponse != null)
                {
                    pages.Add((requests[i].ParentFolderId, folderResponse));
                }
            }

            if (retryRequests.Count > 0)
            {
                // Example: steps throttled with Retry-After 3 and 7 wait 7 seconds. If no delta
                // was given, the wait is 1 second. The retry recurses with only the throttled
                // requests.
                await Task.Delay(TimeSpan.FromSeconds(retryDelaySeconds > 0 ? retryDelaySeconds : 1), cancellationToken);

                pages.AddRange(await GetMailChildFolderPagesAsync(retryRequests, cancellationToken));
            }

            return pages;
        }

        /// <summary>
        /// Builds the tree for a public-folder account from the configured folder ids. Each id is
        /// fetched on its own, and a folder whose parent is also listed is nested under that
        /// parent.
        /// </summary>
        private async Task<IEnumerable<Folder>> GetListedMailFolderListAsync(string[] listedFolderIds, CancellationToken cancellationToken)
        {
            var folders = new List<Folder>();
            var folderToIndexMap = new Dictionary<string, int>();
            var foldersWithParent = new Dictionary<string, List<Folder>>();
            var listedFolders = new List<MailFolder>();
            var obsoleteFolderIds = new List<string>();

            // Folders listed from the "Public Folders" root are queried by their folder-id.
            foreach (var listedFolderId in listedFolderIds)
            {
                try
                {
                    var f = await UserItemRequestBuilder.MailFolders[listedFolderId].GetAsync((config) =>
                    {
                        config.QueryParameters.Expand = [ExtendedProperty.ExtendedPropertiesExpandString(folderColorProperty)];
                    }, cancellationToken).ConfigureAwait(false);
                    if (f != null)
                    {
                        listedFolders.Add(f);
                    }
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (ode.ResponseStatusCode == 404)
                {
                    // Folder no longer exists. Continue with other folders.
                    obsoleteFolderIds.Add(listedFolderId);
                }
            }

            // Remove obsolete ids.
            if (obsoleteFolderIds.Count > 0)
            {
                // Ids that returned 404 are removed from the configuration so later listings do
                // not request them again. Other errors propagate.
                MSGraphAccount.MSGraphConfiguration.ListedFolderIds = listedFolderIds.Except(obsoleteFolderIds).ToArray();
            }

            var folderIds = listedFolders
                .Where(folder => folder.Id != null)
                .Select(folder => folder.Id)
                .ToHashSet();
            foreach (var folder in listedFolders)
            {
                if (folder.Id == null)
                {
                    continue;
                }

                var mailFolder = ConvertMailFolder(folder);

                // A folder whose parent was not itself listed is placed at the top, even if it is
                // nested deeper on the server.
                if (folder.ParentFolderId == null || !folderIds.Contains(folder.ParentFolderId))
                {
                    // Parent folder is not listed -> this folder is shown at the root.
                    folders.Add(mailFolder);
                    // The position is one-based: Count is read after the add. Children later take
                    // this number as their ParentFolderId.
                    folderToIndexMap[folder.Id] = folders.Count;
                }
                else
                {
                    // This public folder has a parent, so we need to store it to attach to its parent later.
                    AddMailFolderWithParent(folder.ParentFolderId, mailFolder, foldersWithParent);
                }
            }

            // Nests listed folders under listed parents, depth by depth.
            AttachMailSubfolders(folders, folderToIndexMap, foldersWithParent);

            return folders;
        }

        /// <summary>
        /// Lists calendar groups as container folders, then the default calendar, then the other
        /// calendars. parrentOffset is the number of folders before this batch, so group positions
        /// match the combined list.
        /// </summary>
        private async Task<IEnumerable<Folder>> GetCalendarFolderListAsync(ulong parrentOffset, CancellationToken cancellationToken)
        {
            if (MSGraphAccount.MSGraphAccountType == MSGraphAccount.GraphAccountType.PublicFolders)
            {
                return Array.Empty<Folder>();
            }
            var folders = new List<Folder>();
            var calendars = new List<Calendar>();
            var calendarGroups = new List<CalendarGroup>();

            try
            {
                // Calendar groups are optional. A 400 or 404 is caught below and leaves the group
                // list empty, so all calendars fall back to the root.
                var calendarGroupResponse = await UserItemRequestBuilder.CalendarGroups.GetAsync(cancellationToken: cancellationToken);
                if (calendarGroupResponse != null)
                {
                    var calendarGroupPageIterator = PageIterator<CalendarGroup, CalendarGroupCollectionResponse>.CreatePageIterator(
                        GraphServiceClient,
                        calendarGroupResponse,
                        (CalendarGroup calendarGroup) =>
                        {
                            calendarGroups.Add(calendarGroup);
                            return true;
                        });

                    await calendarGroupPageIterator.IterateAsync(cancellationToken);
                }
            }
            catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (ode.ResponseStatusCode == 400 || ode.ResponseStatusCode == 404)
            {
                // Resource not found - Occurs when trying to read CalendarGroups in public folder context.
                calendarGroups.Clear();
            }

            CalendarCollectionResponse response;
            try
            {
                // A 404 on calendars, unlike a null response, returns a new empty array.
                response = await UserItemRequestBuilder.Calendars.GetAsync((config) =>
                {
                    config.QueryParameters.Expand = [ExtendedProperty.ExtendedPropertiesExpandString(folderColorProperty)];
                }, cancellationToken);

                if (response == null)
                {
                    return folders;
                }
            }
            catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (ode.ResponseStatusCode == 404)
            {
                return Array.Empty<Folder>();
            }

            var pageIterator = PageIterator<Calendar, CalendarCollectionResponse>.CreatePageIterator(
                GraphServiceClient,
                response,
                (Calendar calendar) =>
                {
                    calendars.Add(calendar);
                    return true;
                });

            await pageIterator.IterateAsync(cancellationToken);

            // Only the first calendar with IsDefaultCalendar true is treated as default. A null
            // flag counts as false.
            var defaultCalendar = calendars.FirstOrDefault(calendar => calendar.IsDefaultCalendar.GetValueOrDefault());
            var defaultCalendarGroupId = defaultCalendar?.CalendarGroupId;
            var calendarGroupToIndexMap = new Dictionary<string, ulong>();

            foreach (var calendarGroup in calendarGroups)
            {
                if (string.IsNullOrEmpty(calendarGroup.Id))
                {
                    continue;
                }

                // Folders without an id are skipped. Each group becomes a container folder, and
                // its position is recorded for the calendars below.
                var calendarGroupFolder = ConvertCalendarGroupFolder(calendarGroup, string.Equals(calendarGroup.Id, defaultCalendarGroupId, StringComparison.Ordinal));
                folders.Add(calendarGroupFolder);
                // Example: with an offset of 10 and no earlier groups, the first group is added as
                // folders[0] and gets index 11.
                calendarGroupToIndexMap[calendarGroup.Id] = (ulong)folders.Count + parrentOffset;
            }

            if (defaultCalendar != null)
            {
                var defaultCalendarFolder = ConvertEventFolder(defaultCalendar);
                // The default calendar is added before all other calendars so that it always comes
                // first in this batch.
                SetCalendarGroupParent(defaultCalendarFolder, defaultCalendar.CalendarGroupId, defaultCalendarGroupId, calendarGroupToIndexMap);
                folders.Add(defaultCalendarFolder);

                // Recorded only when a default calendar exists. Without one, the special folder,
                // meeting provider and provider name are left unchanged.
                ApplyDefaultCalendarMetadata(defaultCalendar);
            }

            foreach (var calendar in calendars)
            {
                // Skips the default calendar, which was added already, and shared calendars that
                // have no owner address.
                if (calendar.Id == defaultCalendar?.Id || IsSharedCalendarWithoutOwner(calendar))
                {
                    continue;
                }

                var eventFolder = ConvertEventFolder(calendar);
                SetCalendarGroupParent(eventFolder, calendar.CalendarGroupId, defaultCalendarGroupId, calendarGroupToIndexMap);
                folders.Add(eventFolder);
            }

            return folders;
        }

        /// <summary>
        /// To Do lists are read only for the signed-in user's own account. A configured MailboxId
        /// or any account type other than User gives an empty batch.
        /// </summary>
        private async Task<IEnumerable<Folder>> GetTaskFolderListAsync(CancellationToken cancellationToken)
        {
            if (MSGraphAccount.MSGraphConfiguration.MailboxId != null)
            {
                return Array.Empty<Folder>();
            }

            if (MSGraphAccount.MSGraphAccountType != MSGraphAccount.GraphAccountType.User)
            {
                return Array.Empty<Folder>();
            }

            var folders = new List<Folder>();
            TodoTaskListCollectionResponse response;
            try
            {
                // A 403 gives an empty batch. Any other error status propagates to the listing
                // caller.
                response = await UserItemRequestBuilder.Todo.Lists.GetAsync(cancellationToken: cancellationToken);

                if (response == null)
                {
                    return folders;
                }
            }
            catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (ode.ResponseStatusCode == 403)
            {
                return Array.Empty<Folder>();
            }

            var pageIterator = PageIterator<TodoTaskList, TodoTaskListCollectionResponse>.CreatePageIterator(
                GraphServiceClient,
                response,
                (TodoTaskList todoList) =>
                {
                    // Task lists never set a ParentFolderId, so they all sit at the top of the
                    // tree.
                    folders.Add(ConvertTaskFolder(todoList));
                    if (todoList.WellknownListName.HasValue)
                    {
                        if (todoList.WellknownListName.Value == WellknownListName.DefaultList)
                        {
                            // The default list becomes the DefaultTasks special folder as it is
                            // read. A list without a WellknownListName is only added.
                            MSGraphAccount.ChangeSpecialFolder(Storage.Application.SpecialFolderType.DefaultTasks, todoList.Id);
                        }
                    }
                    return true;
                });

            await pageIterator.IterateAsync(cancellationToken);

            return folders;
        }

        /// <summary>
        /// Lists contact folders and appends the virtual distribution-list folder. Parent indexes
        /// add parrentOffset because mail and task folders come before contacts in the combined
        /// list.
        /// </summary>
        private async Task<IEnumerable<Folder>> GetContactFolderListAsync(ulong parrentOffset, CancellationToken cancellationToken)
        {
            if (MSGraphAccount.MSGraphAccountType == MSGraphAccount.GraphAccountType.PublicFolders)
            {
                // + public does not support contact lists.
                return Array.Empty<Folder>();
            }

            var folders = new List<Folder>();
            var folderToIndexMap = new Dictionary<string, ulong>();
            var foldersWithParent = new Dictionary<string, List<Folder>>();
            ContactFolderCollectionResponse response = null;

            try
            {
                response = await UserItemRequestBuilder.ContactFolders.GetAsync((config) =>
                {
                    config.QueryParameters.Expand = [ExtendedProperty.ExtendedPropertiesExpandString(folderColorProperty)];
                }, cancellationToken);
            }
            catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (ode.ResponseStatusCode is 403 or 404)
            {
                // A 403 or 404 leaves out the whole batch, including the distribution-list folder.
                // Other errors propagate.
                return Array.Empty<Folder>();
            }

            if (response == null)
            {
                return folders;
            }

            // Get all contact folders.
            var pageIterator = PageIterator<ContactFolder, ContactFolderCollectionResponse>.CreatePageIterator(
                   GraphServiceClient,
                   response,
                   (ContactFolder contactFolder) =>
                   {
                       // ProcessContactFolder always returns true, so the iterator reads every
                       // page.
                       return ProcessContactFolder(contactFolder, folders, folderToIndexMap, foldersWithParent, parrentOffset);
                   });

            await pageIterator.IterateAsync(cancellationToken);

            // Runs after all pages so that every parent position is known before children are
            // linked.
            AttachContactSubfolders(folderToIndexMap, foldersWithParent);

            // Added last, so it never shifts the positions already recorded for the real contact
            // folders.
            folders.Add(CreateDistributionListFolder());

            return folders;
        }

        /// <summary>
        /// Lists OneNote notebooks, each followed by its sections, with parent links offset by
        /// parentOffset. Any Graph error returns the folders read up to that point.
        /// </summary>
        private async Task<IEnumerable<Folder>> GetNoteFolderListAsync(ulong parentOffset, CancellationToken cancellationToken)
        {
            var folders = new List<Folder>();

            // see https://learn.microsoft.com/en-us/graph/api/onenote-list-notebooks?view=graph-rest-1.0&tabs=http
            await Task.Delay(1);

            try
            {
                // Expanding sections returns each notebook's sections in the same response, so no
                // request per notebook is needed.
                var response = await UserItemRequestBuilder.Onenote.Notebooks.GetAsync((rc) => rc.QueryParameters.Expand = ["sections"], cancellationToken);
                if (response == null)
                {
                    return folders;
                }

                var pageIterator = PageIterator<Notebook, NotebookCollectionResponse>.CreatePageIterator(
                       GraphServiceClient,
                       response,
                       (Notebook notebook) =>
                       {
                           return ProcessNotebook(notebook, folders, parentOffset);
                       });

                await pageIterator.IterateAsync(cancellationToken);

                return folders;
            }
            catch (Microsoft.Graph.Models.ODataErrors.ODataError ode)
            {
                var code = ode.Error?.Code;
                // The error is swallowed. A failure part way through paging returns the notebooks
                // and sections added before it.
                return folders;
            }
        }


        // Helper method to process contact folders
        private bool ProcessContactFolder(ContactFolder contactFolder, List<Folder> folders, Dictionary<string, ulong> folderToIndexMap, Dictionary<string, List<Folder>> foldersWithParent, ulong parentOffset)
        {
            var contactFolderEnt = ConvertContactFolder(contactFolder);

            // Check if folder has no parent or is its own parent
            if (string.IsNullOrEmpty(contactFolder.ParentFolderId) || contactFolder.ParentFolderId == contactFolder.Id)
            {
                // Add folder to list
                folders.Add(contactFolderEnt);

                // Update index map to store this folder and its index
                if (contactFolder.Id != null)
                {
                    // Example: with offset 6, the first contact folder is folders[0] and gets
                    // index 7.
                    folderToIndexMap[contactFolder.Id] = parentOffset + (ulong)folders.Count;
                }
            }
            else
            {
                // Add folder to list
                folders.Add(contactFolderEnt);

                // Update index map to store this folder and its index
                if (contactFolder.Id != null)
                {
                    folderToIndexMap[contactFolder.Id] = parentOffset + (ulong)folders.Count;
                }

                // Add this folder to the folders with parent list
                AddContactFolderWithParent(contactFolder.ParentFolderId, contactFolderEnt, foldersWithParent);
            }

            // Handle well-known folders
            if (contactFolder.WellKnownName != null)
            {
                switch (contactFolder.WellKnownName)
                {
                    case "contacts":
                        // The folder with WellKnownName "contacts" becomes the DefaultContacts
                        // special folder. Other well-known names are ignored.
                        MSGraphAccount.ChangeSpecialFolder(Storage.Application.SpecialFolderType.DefaultContacts, contactFolder.Id);
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Groups folders by parent server id. The list for a parent is created on first use.
        /// </summary>
        private void AddContactFolderWithParent(string parentFolderId, Folder folder, Dictionary<string, List<Folder>> foldersWithParent)
        {
            if (!foldersWithParent.ContainsKey(parentFolderId))
            {
                foldersWithParent[parentFolderId] = new List<Folder>();
            }
            foldersWithParent[parentFolderId].Add(folder);
        }

        /// <summary>
        /// Sets each queued contact folder's ParentFolderId to its parent's offset index. Only one
        /// pass is needed because every contact folder is already in the list with an index.
        /// </summary>
        private void AttachContactSubfolders(Dictionary<string, ulong> folderToIndexMap, Dictionary<string, List<Folder>> foldersWithParent)
        {
            foreach (var parentEntry in foldersWithParent)
            {
                // Determine parent folder id, default to 0 if it's under root

                folderToIndexMap.TryGetValue(parentEntry.Key, out var parentFolderId);

                foreach (var folder in parentEntry.Value)
                {
                    folder.dataObject.ParentFolderId = parentFolderId;
                }
            }
        }

        /// <summary>
        /// Adds folders directly under the mailbox root at once with a one-based index. All others
        /// are queued by parent id. Also records well-known folders as special folders. Always
        /// returns true.
        /// </summary>
        private bool ProcessMailFolder(MailFolder folder, string rootFolderId, List<Folder> folders,
                               Dictionary<string, int> folderToIndexMap,
                               Dictionary<string, List<Folder>> foldersWithParent)
        {
            var mailFolder = ConvertMailFolder(folder);

            if (folder.ParentFolderId == rootFolderId)
            {
                folders.Add(mailFolder);
                // Mail positions need no offset because the mail batch starts the combined list.
                folderToIndexMap[folder.Id] = folders.Count;
            }
            else
            {
                AddMailFolderWithParent(folder.ParentFolderId, mailFolder, foldersWithParent);
            }

            if (folder.WellKnownName != null && wellKnownFolderNames.ContainsKey(folder.WellKnownName))
            {
                // Example: a folder with WellKnownName "sentitems" is recorded as the Sent special
                // folder under its own id.
                MSGraphAccount.ChangeSpecialFolder(wellKnownFolderNames[folder.WellKnownName], folder.Id);
            }

            return true;
        }

        private void AddMailFolderWithParent(string parentFolderId, Folder folder, Dictionary<string, List<Folder>> foldersWithParent)
        {
            if (!foldersWithParent.ContainsKey(parentFolderId))
            {
                foldersWithParent[parentFolderId] = new List<Folder>();
            }

            foldersWithParent[parentFolderId].Add(folder);
        }

        /// <summary>
        /// Attaches queued folders level by level. Each pass places the children of every parent
        /// that already has a position, which in turn lets their own children be placed in the next
        /// pass.
        /// </summary>
        private void AttachMailSubfolders(List<Folder> folders, Dictionary<string, int> folderToIndexMap, Dictionary<string, List<Folder>> foldersWithParent)
        {
            while (foldersWithParent.Any())
            {
                var processedParents = new HashSet<string>();

                foreach (var parentEntry in foldersWithParent)
                {
                    // A parent is resolved once it has a position, either as a top-level folder or
                    // as a child placed in an earlier pass.
                    if (folderToIndexMap.ContainsKey(parentEntry.Key))
                    {
                        var parentFolderId = folderToIndexMap[parentEntry.Key];

                        foreach (var folder in parentEntry.Value)
                        {
                            // Children are appended after all the top-level folders, and each is
                            // recorded under its own id so its children can be resolved in a later
                            // pass.
                            folder.dataObject.ParentFolderId = (ulong)parentFolderId;
                            folders.Add(folder);
                            folderToIndexMap[folder.dataObject.UniqueId.ToString()] = folders.Count;
                        }

                        // The entry is removed only after the enumeration, because the dictionary
                        // cannot change while the foreach is reading it.
                        processedParents.Add(parentEntry.Key);
                    }
                }

                // If no parents were resolved, break the loop to avoid an infinite loop
                if (processedParents.Count == 0)
                {
                    // Folders whose parent never appears stay in foldersWithParent and are left
                    // out of the returned list.
                    break;
                }

                foreach (var processedParent in processedParents)
                {
                    foldersWithParent.Remove(processedParent);
                }
            }
        }

        /// <summary>
        /// Appends the notebook and then its sections. The notebook's one-based position in this
        /// batch, plus the offset, becomes the sections' parent. Returns true so paging goes on.
        /// </summary>
        private bool ProcessNotebook(Notebook notebook, List<Folder> folders, ulong parentOffset)
        {
            var notebookFolder = ConvertNotebookFolder(notebook);
            folders.Add(notebookFolder);

            var notebookIndex = (ulong)folders.Count;

            AddNotebookSections(notebook, folders, parentOffset, notebookIndex);

            return true;
        }

        private void AddNotebookSections(Notebook notebook, List<Folder> folders, ulong parentOffset, ulong notebookIndex)
        {
            if (notebook.Sections == null)
            {
                return;
            }

            foreach (var section in notebook.Sections)
            {
                var sectionFolder = ConvertNotebookSectionFolder(section);
                // Example: with an offset of 10, the first notebook is at position 1, so its
                // sections get ParentFolderId 11.
                sectionFolder.dataObject.ParentFolderId = parentOffset + notebookIndex;

                folders.Add(sectionFolder);
            }
        }

        /// <summary>
        /// Converts a Graph mail folder to a local one. The local Name is the hex form of the UTF-8
        /// server id, or of the display name when there is no id. The display name and UniqueId are
        /// stored separately.
        /// </summary>
        private Folder ConvertMailFolder(MailFolder mailFolder)
        {
            var displayName = mailFolder.DisplayName;
            var result = new Folder(account, Storage.Application.FolderType.Mail, SanitizeFolderName(mailFolder.Id ?? displayName));
            result.dataObject.DisplayName = displayName;
            result.dataObject.UniqueId = mailFolder.Id;
            result.dataObject.VersionId = null;
            // The unseen flag is only added. A null or zero count leaves the flags as the
            // constructor set them.
            if (mailFolder.UnreadItemCount > 0)
            {
                result.Flags |= Storage.FolderFlags.HasUnseen;
            }

            // Without the property the default null is returned, and the color the constructor set
            // stays in place.
            var folderColor = ExtendedProperty.GetExtendedPropertyValue(mailFolder.SingleValueExtendedProperties, folderColorProperty, default(int?));
            if (folderColor != null)
            {
                result.Color = folderColor;
            }

            return result;
        }

        /// <summary>
        /// Converts a calendar. Alongside the name and id it stores the group id, the change key as
        /// version, the default mark and the owner address, which VerifyCreate,
        /// ResolveCalendarGroupId and HasSharing read later.
        /// </summary>
        private Folder ConvertEventFolder(Calendar calendar)
        {
            var displayName = calendar.Name;
            var result = new Folder(account, Storage.Application.FolderType.Event, SanitizeFolderName(calendar.Id ?? displayName));
            result.dataObject.DisplayName = displayName;
            if (!string.IsNullOrEmpty(calendar.CalendarGroupId))
            {
                result.dataObject.Properties[CalendarGroupIdPropertyName] = calendar.CalendarGroupId;
            }
            result.dataObject.UniqueId = calendar.Id;
            result.dataObject.VersionId = calendar.ChangeKey;
            if (calendar.IsDefaultCalendar == true)
            {
                result.dataObject.Properties["isDefaultGraphFolder"] = true;
            }

            // Store "Owner" property
            if (calendar.Owner?.Address != null)
            {
                result.dataObject.Properties[CalendarOwnerAddressPropertyName] = calendar.Owner?.Address;
            }

            // The color from our own extended property takes precedence. The server's HexColor is
            // used only when that property is absent and parses.
            var folderColor = ExtendedProperty.GetExtendedPropertyValue(calendar.SingleValueExtendedProperties, folderColorProperty, default(int?));
            if (folderColor != null)
            {
                result.Color = folderColor;
            }
            else
            {
                if (ColorConvert.TryParseColor(calendar.HexColor, out var c))
                {
                    result.Color = c;
                }
            }

            // Only an explicit false marks the folder read-only. A null CanEdit leaves it
            // writable.
            if (calendar.CanEdit == false)
            {
                result.Flags |= Storage.FolderFlags.ReadOnly;
            }

            return result;
        }

        // Any other user's default calendar does not have owner property.
        private static bool IsSharedCalendarWithoutOwner(Calendar calendar)
        {
            // Only calendars of the sharedCalendar OData type with an empty owner address match.
            // Listing skips these.
            return calendar.OdataType == SharedCalendarODataType && string.IsNullOrEmpty(calendar.Owner?.Address);
        }

        /// <summary>
        /// A calendar group becomes a container folder with no item type. The "account-root" custom
        /// type lets VerifyCreate accept new calendars inside it, and its group id lets
        /// ResolveCalendarGroupId target it.
        /// </summary>
        private Folder ConvertCalendarGroupFolder(CalendarGroup calendarGroup, bool isDefaultCalendarGroup)
        {
            var displayName = calendarGroup.Name;
            var result = new Folder(account, Storage.Application.FolderType.None, SanitizeFolderName(calendarGroup.Id ?? displayName));
            result.dataObject.DisplayName = displayName;
            result.dataObject.Properties["customFolderType"] = "account-root";
            result.dataObject.Properties[CalendarGroupIdPropertyName] = calendarGroup.Id;
            result.dataObject.UniqueId = calendarGroup.Id;
            result.dataObject.VersionId = calendarGroup.ChangeKey;

            return result;
        }

        /// <summary>
        /// Calendars in the default group keep the ParentFolderId the constructor gave them. Others
        /// are placed under their group's folder when that group was listed.
        /// </summary>
        private static void SetCalendarGroupParent(Folder calendarFolder, string calendarGroupId, string defaultCalendarGroupId, Dictionary<string, ulong> calendarGroupToIndexMap)
        {
            if (string.Equals(calendarGroupId, defaultCalendarGroupId, StringComparison.Ordinal))
            {
                return;
            }

            // A group id that was not listed, for example after groups failed with 400 or 404,
            // leaves the parent unchanged.
            if (!string.IsNullOrEmpty(calendarGroupId) && calendarGroupToIndexMap.TryGetValue(calendarGroupId, out var parentFolderId))
            {
                calendarFolder.dataObject.ParentFolderId = parentFolderId;
            }
        }

        private void ApplyDefaultCalendarMetadata(Calendar calendar)
        {
            MSGraphAccount.ChangeSpecialFolder(Storage.Application.SpecialFolderType.DefaultCalendar, calendar.Id);
            MSGraphAccount.DefaultOnlineMeetingProvider = calendar.DefaultOnlineMeetingProvider;
            // The provider name is set to a fixed string whatever provider the calendar reports.
            MSGraphAccount.MSGraphConfiguration.OnlineMeetingProviderName = "Microsoft Teams";
        }

        /// <summary>
        /// Returns null when the property is missing or is not a string.
        /// </summary>
        private static string GetCalendarGroupId(Folder folder)
        {
            if (folder.dataObject.Properties.TryGetValue(CalendarGroupIdPropertyName, out var value))
            {
                return value as string;
            }

            return null;
        }

        /// <summary>
        /// Chooses the calendar group for a new calendar. That is the parent's group id when the
        /// parent is a group or grouped calendar, otherwise the group of the current default
        /// calendar. The result may be null, in which case the calendar is created without a group.
        /// </summary>
        private string ResolveCalendarGroupId(Folder folder)
        {
            // Looked up through the base SynchronizableAccount view. The second argument is passed
            // as false to GetSpecialFolder.
            var accountRootFolder = (MSGraphAccount as RenriVel.Protocols.Common.SynchronizableAccount).GetSpecialFolder(Storage.Application.SpecialFolderType.DefaultCalendar, false) as Folder;
            string defaultCalendarGroupId = (accountRootFolder != null) ? GetCalendarGroupId(accountRootFolder) : null;

            if (folder.ParentFolder == null || folder.ParentFolder.Type.HasFlag(Storage.Application.FolderType.Root))
            {
                return defaultCalendarGroupId;
            }

            return GetCalendarGroupId(folder.ParentFolder) ?? defaultCalendarGroupId;
        }

        /// <summary>
        /// Converts a To Do list. VersionId is cleared, and the default list gets the
        /// isDefaultGraphFolder mark used by VerifyCreate.
        /// </summary>
        private Folder ConvertTaskFolder(TodoTaskList todoTaskList)
        {
            var displayName = todoTaskList.DisplayName;
            var result = new Folder(account, Storage.Application.FolderType.Task, SanitizeFolderName(todoTaskList.Id ?? displayName));
            result.dataObject.DisplayName = displayName;
            result.dataObject.UniqueId = todoTaskList.Id;
            result.dataObject.VersionId = null;
            if (todoTaskList.WellknownListName == WellknownListName.DefaultList)
            {
                result.dataObject.Properties["isDefaultGraphFolder"] = true;
            }
            return result;
        }

        /// <summary>
        /// Converts a contact folder. Unlike mail, the color is always assigned, so a missing
        /// extended property sets it to null.
        /// </summary>
        private Folder ConvertContactFolder(ContactFolder contactList)
        {
            var displayName = contactList.DisplayName;
            var result = new Folder(account, Storage.Application.FolderType.Contact, SanitizeFolderName(contactList.Id ?? displayName));
            result.dataObject.DisplayName = displayName;
            result.dataObject.UniqueId = contactList.Id;
            if (contactList.WellKnownName == "contacts")
            {
                result.dataObject.Properties["isDefaultGraphFolder"] = true;
            }
            var folderColor = ExtendedProperty.GetExtendedPropertyValue(contactList.SingleValueExtendedProperties, folderColorProperty, default(int?));
            result.Color = folderColor;
            return result;
        }

        /// <summary>
        /// Builds the virtual contact folder for distribution lists. Its fixed id is used as both
        /// the local Name and the UniqueId, unsanitized. The Virtual flag is set, and the id is
        /// what IsDistributionListFolder checks.
        /// </summary>
        private Folder CreateDistributionListFolder()
        {
            var displayName = MSGraph_base.DistributionListsFolderName;
            var result = new Folder(account, Storage.Application.FolderType.Contact, DistributionListFolderId)
            {
                dataObject = { DisplayName = displayName }
            };
            result.dataObject.UniqueId = DistributionListFolderId;
            result.dataObject.Properties["customFolderType"] = DistributionListFolderType;
            result.Flags |= Storage.FolderFlags.Virtual;
            return result;
        }

        /// <summary>
        /// Compares the UniqueId text ordinally with the fixed id. A folder without a UniqueId
        /// never matches.
        /// </summary>
        internal static bool IsDistributionListFolder(Folder folder)
        {
            var folderId = folder.dataObject.UniqueId?.ToString();
            return string.Equals(folderId, DistributionListFolderId, StringComparison.Ordinal);
        }

        /// <summary>
        /// Notebooks become container folders of type None with customFolderType "notebook". A null
        /// display name becomes empty before it is used in the Name.
        /// </summary>
        private Folder ConvertNotebookFolder(Notebook notebook)
        {
            var displayName = notebook.DisplayName ?? "";
            var folder = new Folder(account, Storage.Application.FolderType.None, SanitizeFolderName(notebook.Id ?? displayName))
            {
                dataObject = { DisplayName = displayName, Properties = { ["customFolderType"] = "notebook" } }
            };
            folder.dataObject.UniqueId = notebook.Id;
            return folder;
        }

        /// <summary>
        /// Unlike other folder types, the section's Name is its raw id, not the hex form.
        /// </summary>
        private Folder ConvertNotebookSectionFolder(OnenoteSection section)
        {
            var folder = new Folder(account, Storage.Application.FolderType.Note, section.Id)
            {
                dataObject = { Properties = { ["customFolderType"] = "section" }, DisplayName = section.DisplayName }
            };
            folder.dataObject.UniqueId = section.Id;
            return folder;
        }

        /// <summary>
        /// Sends local folder changes to the server. The exact folder type picks the helper, which
        /// blocks until done. Each helper ends by committing, reverting or reporting failure on the
        /// upload context.
        /// </summary>
        protected override void Upload(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
        {
            switch (folder.Type)
            {
                case Storage.Application.FolderType.Mail:
                    UploadMailFolder(uploadContext, folder, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                    break;
                case Storage.Application.FolderType.Event:
                    UploadCalendarAsync(uploadContext, folder, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                    break;
                case Storage.Application.FolderType.Task:
                    UploadTodoListAsync(uploadContext, folder, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                    break;
                case Storage.Application.FolderType.Contact:
                    UploadContactFolderAsync(uploadContext, folder, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                    break;
                case Storage.Application.FolderType.Note:
                    UploadNoteFolderAsync(uploadContext, folder, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// With a UniqueId the folder is patched with its color and, for non-special folders, its
        /// name. Without one it is created under its parent or at the top level.
        /// </summary>
        private async Task UploadMailFolder(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
        {
            if (folder.dataObject.UniqueId != null)
            {
                var update = new MailFolder
                {
                    SingleValueExtendedProperties = [
                        new SingleValueLegacyExtendedProperty{Id = folderColorProperty.ToString(), Value = folder.Color?.ToString()}
                    ]
                };

                // Special folders such as the inbox keep their server name. Only the color is sent
                // for them.
                if (folder.SpecialType == SpecialFolderType.Undefined)
                {
                    update.DisplayName = folder.DisplayName;
                }

                try
                {
                    await UserItemRequestBuilder.MailFolders[folder.dataObject.UniqueId.ToString()].PatchAsync(update, cancellationToken: cancellationToken);
                    uploadContext.Commit();
                    return;
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (ode.ResponseStatusCode == 400)
                {
                    // 400 error when special characters are sent as single value properties.
                    var update2 = new MailFolder
                    {
                        SingleValueExtendedProperties = [
                            new SingleValueLegacyExtendedProperty{Id = folderColorProperty.ToString(), Value = folder.Color?.ToString()}
                        ]
                    };

                    await UserItemRequestBuilder.MailFolders[folder.dataObject.UniqueId.ToString()].PatchAsync(update2, cancellationToken: cancellationToken);
                    uploadContext.Commit();
                }
            }
            else
            {
                try
                {
                    var attributes = new MailFolder
                    {
                        DisplayName = folder.DisplayName
                    };

                    if (folder.Color != null)
                    {
                        attributes.SingleValueExtendedProperties = [
                            new SingleValueLegacyExtendedProperty{Id = folderColorProperty.ToString(), Value = folder.Color.ToString()},
                        ];
                    }

                    MailFolder rep;

                    // A parent that is the root, or no parent at all, creates the folder at the
                    // top level.
                    if (folder.ParentFolder != null && !folder.ParentFolder.Type.HasFlag(Storage.Application.FolderType.Root))
                    {
                        if (folder.ParentFolder.dataObject.UniqueId == null)
                        {
                            // Can only create subfolders, if the parent folder already exists.
                            return;
                        }

                        rep = await UserItemRequestBuilder.MailFolders[folder.ParentFolder.dataObject.UniqueId.ToString()].ChildFolders.PostAsync(attributes, cancellationToken: cancellationToken);
                    }
                    else
                    {
                        rep = await UserItemRequestBuilder.MailFolders.PostAsync(attributes, cancellationToken: cancellationToken);
                    }

                    folder.dataObject.UniqueId = rep.Id;
                    folder.dataObject.VersionId = null;
                    // Runs after UniqueId is set, so the local Name becomes the hex form of the
                    // new server id, the same Name a later listing produces.
                    SetFolderNameFromId(folder);

                    uploadContext.Commit(false, ModifiedNameProperties);
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (IsRefusedByServer(ode))
                {
                    uploadContext.FailedToCreate(ode.Message);
                }
            }
        }

        /// <summary>
        /// Uploads a calendar. Default and other special folders are committed without a request.
        /// Existing calendars are patched and re-read. New ones are created in the resolved group
        /// through the v1.0 endpoint.
        /// </summary>
        private async Task UploadCalendarAsync(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
        {
            switch (folder.SpecialType)
            {
                case SpecialFolderType.DefaultCalendar:
                case SpecialFolderType.DefaultTasks:
                case SpecialFolderType.DefaultContacts:
                case SpecialFolderType.DefaultNotes:
                case SpecialFolderType.Birthdays:
                    uploadContext.Commit();
                    return;
            }

            var calendar = new Calendar
            {
                Name = folder.DisplayName,
            };

            if (folder.dataObject.UniqueId != null)
            {
                Calendar rep;

                try
                {
                    calendar.SingleValueExtendedProperties = [
                        new SingleValueLegacyExtendedProperty{Id = folderColorProperty.ToString(), Value = folder.Color != null ? folder.Color.ToString() : null},
                    ];

                    // The patch carries the name and color. The color value is null when the
                    // folder has none.
                    await UserItemRequestBuilder.Calendars[(string)folder.dataObject.UniqueId].PatchAsync(calendar, cancellationToken: cancellationToken);

                    // Re-reads the calendar to get the new ChangeKey and group id, which the patch
                    // call does not return here.
                    rep = await UserItemRequestBuilder.Calendars[(string)folder.dataObject.UniqueId].GetAsync(cancellationToken: cancellationToken);
                    folder.dataObject.VersionId = rep.ChangeKey;
                    if (!string.IsNullOrEmpty(rep.CalendarGroupId))
                    {
                        folder.dataObject.Properties[CalendarGroupIdPropertyName] = rep.CalendarGroupId;
                    }

                    uploadContext.Commit();
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (IsRefusedByServer(ode))
                {
                    // On a 404 the calendar is gone, so the upload fails. For other refusals the
                    // server copy is fetched and the local folder is reverted to it.
                    Calendar serverFolder = IsNotFound(ode)
                        ? null
                        : await UserItemRequestBuilder.Calendars[(string)folder.dataObject.UniqueId].GetAsync(cancellationToken: cancellationToken);

                    if (serverFolder != null)
                    {
                        var serverSideFolder = ConvertEventFolder(serverFolder);
                        uploadContext.RevertTo(serverSideFolder);
                    }
                    else
                    {
                        uploadContext.FailedToCreate(ode.Message);
                    }
                }
            }
            else
            {
                try
                {
                    if (folder.Color != null)
                    {
                        calendar.SingleValueExtendedProperties = [
                            new SingleValueLegacyExtendedProperty{Id = folderColorProperty.ToString(), Value = folder.Color.ToString()},
                        ];
                    }

                    var calendarGroupId = ResolveCalendarGroupId(folder);
                    // CreateCalendarAsync posts to the group's calendars when calendarGroupId is
                    // set, otherwise to the user's calendars.
                    Calendar rep = await CreateCalendarAsync(calendar, calendarGroupId, cancellationToken);

                    folder.dataObject.UniqueId = rep.Id;
                    folder.dataObject.VersionId = rep.ChangeKey;

                    // Falls back to the requested group when the response carries none, so the
                    // folder keeps a group id for later creations beneath it.
                    var calendarGroupIdFromResult = string.IsNullOrEmpty(rep.CalendarGroupId) ? calendarGroupId : rep.CalendarGroupId;

                    if (!string.IsNullOrEmpty(calendarGroupIdFromResult))
                    {
                        folder.dataObject.Properties[CalendarGroupIdPropertyName] = calendarGroupIdFromResult;
                    }
                    SetFolderNameFromId(folder);

                    uploadContext.Commit(false, ModifiedNameProperties);
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (IsRefusedByServer(ode))
                {
                    uploadContext.FailedToCreate(ode.Message);
                }
            }
        }

        // Calendars are created through the v1.0 endpoint, so the beta request URI is rewritten.
        // See https://learn.microsoft.com/en-us/graph/api/user-post-calendars
        private Task<Calendar> CreateCalendarAsync(Calendar calendar, string calendarGroupId, CancellationToken cancellationToken)
        {
            // The builders only produce the request information. Nothing is sent until SendAsync
            // below.
            var requestInformation = string.IsNullOrEmpty(calendarGroupId)
                ? UserItemRequestBuilder.Calendars.ToPostRequestInformation(calendar)
                : UserItemRequestBuilder.CalendarGroups[calendarGroupId].Calendars.ToPostRequestInformation(calendar);

            requestInformation.URI = ToV1Uri(requestInformation.URI);

            // Sent through the Graph client's adapter, and the response is parsed as a Calendar.
            return GraphServiceClient.RequestAdapter.SendAsync(requestInformation, Calendar.CreateFromDiscriminatorValue, null, cancellationToken);
        }
        /// <summary>
        /// Example: a URI whose path is /beta/me/calendars becomes the same scheme and host with
        /// /v1.0/me/calendars, query kept. A path not starting with /beta/ (any case) is returned
        /// unchanged.
        /// </summary>
        private static Uri ToV1Uri(Uri betaUri)
        {
            string path = betaUri.PathAndQuery;
            const string betaRoot = "/beta/";

            if (!path.StartsWith(betaRoot, StringComparison.OrdinalIgnoreCase))
            {
                return betaUri;
            }

            return new Uri(betaUri.GetLeftPart(UriPartial.Authority) + "/v1.0/" + path.Substring(betaRoot.Length));
        }

        /// <summary>
        /// Uploads a To Do list. The default list is committed without a request, existing lists
        /// are renamed, and new ones are created at the top level.
        /// </summary>
        private async Task UploadTodoListAsync(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
        {
            if (folder.SpecialType == SpecialFolderType.DefaultTasks)
            {
                // Can't change the name of the default todo-folder
                uploadContext.Commit();
                return;
            }

            var folderList = new TodoTaskList
            {
                DisplayName = folder.DisplayName,
            };

            if (folder.dataObject.UniqueId != null)
            {
                try
                {
                    await UserItemRequestBuilder.Todo.Lists[(string)folder.dataObject.UniqueId].PatchAsync(folderList, cancellationToken: cancellationToken);
                    uploadContext.Commit();
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (IsRefusedByServer(ode))
                {
                    // Same pattern as calendars: a 404 reports failure, any other refusal reverts
                    // to the list the server holds.
                    TodoTaskList serverFolder = IsNotFound(ode)
                        ? null
                        : await UserItemRequestBuilder.Todo.Lists[(string)folder.dataObject.UniqueId].GetAsync(cancellationToken: cancellationToken);

                    if (serverFolder != null)
                    {
                        var serverSideFolder = ConvertTaskFolder(serverFolder);
                        uploadContext.RevertTo(serverSideFolder);
                    }
                    else
                    {
                        uploadContext.FailedToCreate(ode.Message);
                    }
                }
            }
            else
            {
                try
                {
                    var rep = await UserItemRequestBuilder.Todo.Lists.PostAsync(folderList, cancellationToken: cancellationToken);

                    // Unlike calendars, VersionId is not updated here.
                    folder.dataObject.UniqueId = rep.Id;
                    SetFolderNameFromId(folder);
                    uploadContext.Commit(false, ModifiedNameProperties);
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (IsRefusedByServer(ode))
                {
                    uploadContext.FailedToCreate(ode.Message);
                }
            }
        }

        /// <summary>
        /// Uploads a contact folder. The virtual distribution-list folder and the default contacts
        /// folder commit without a request. Existing folders are patched with name and color, and
        /// new ones are created under an uploaded parent or at the top level.
        /// </summary>
        private async Task UploadContactFolderAsync(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
        {
            if (IsDistributionListFolder(folder))
            {
                uploadContext.Commit();
                return;
            }

            if (folder.SpecialType == SpecialFolderType.DefaultContacts)
            {
                // Can't change the name of the default contact folder
                uploadContext.Commit();
                return;
            }

            var attributes = new ContactFolder
            {
                DisplayName = folder.DisplayName,
            };

            if (folder.dataObject.UniqueId != null)
            {
                // The color is always sent on update. A folder without a color sends a null value.
                attributes.SingleValueExtendedProperties = [
                    new SingleValueLegacyExtendedProperty{Id = folderColorProperty.ToString(), Value = folder.Color?.ToString()}
                ];

                try
                {
                    await UserItemRequestBuilder.ContactFolders[(string)folder.dataObject.UniqueId].PatchAsync(attributes, cancellationToken: cancellationToken);
                    uploadContext.Commit();
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (IsRefusedByServer(ode))
                {
                    ContactFolder serverFolder = IsNotFound(ode)
                        ? null
                        : await UserItemRequestBuilder.ContactFolders[(string)folder.dataObject.UniqueId].GetAsync(cancellationToken: cancellationToken);

                    if (serverFolder != null)
                    {
                        var serverSideFolder = ConvertContactFolder(serverFolder);
                        uploadContext.RevertTo(serverSideFolder);
                    }
                    else
                    {
                        uploadContext.FailedToCreate(ode.Message);
                    }
                }
            }
            else
            {
                try
                {
                    if (folder.Color != null)
                    {
                        attributes.SingleValueExtendedProperties = [
                            new SingleValueLegacyExtendedProperty{Id = folderColorProperty.ToString(), Value = folder.Color.ToString()}
                        ];
                    }

                    ContactFolder rep;

                    if (folder.ParentFolder != null && !folder.ParentFolder.Type.HasFlag(Storage.Application.FolderType.Root))
                    {
                        if (folder.ParentFolder.dataObject.UniqueId == null)
                        {
                            // Can only create subfolders, if the parent folder already exists.
                            return;
                        }

                        rep = await UserItemRequestBuilder.ContactFolders[folder.ParentFolder.dataObject.UniqueId.ToString()].ChildFolders.PostAsync(attributes, cancellationToken: cancellationToken);
                    }
                    else
                    {
                        rep = await UserItemRequestBuilder.ContactFolders.PostAsync(attributes, cancellationToken: cancellationToken);
                    }

                    folder.dataObject.UniqueId = rep.Id;
                    SetFolderNameFromId(folder);

                    uploadContext.Commit(false, ModifiedNameProperties);
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (IsRefusedByServer(ode))
                {
                    uploadContext.FailedToCreate(ode.Message);
                }
            }
        }

        /// <summary>
        /// Uploads a OneNote section. Existing sections are patched by id. New ones are posted to
        /// the user's sections collection, not to a chosen notebook.
        /// </summary>
        private async Task UploadNoteFolderAsync(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
        {
            // https://learn.microsoft.com/en-us/graph/api/onenote-post-sections?view=graph-rest-1.0&tabs=http
            var attributes = new OnenoteSection
            {
                DisplayName = folder.DisplayName
            };

            if (folder.dataObject.UniqueId != null)
            {
                try
                {
                    await UserItemRequestBuilder.Onenote.Sections[folder.dataObject.UniqueId.ToString()].PatchAsync(attributes, cancellationToken: cancellationToken);
                    uploadContext.Commit();
                    return;
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (IsRefusedByServer(ode))
                {
                    // A 404 reports failure. Other refusals fetch the server section and revert to
                    // it.
                    var serverFolder = IsNotFound(ode) ? null : await UserItemRequestBuilder.Onenote.Sections[(string)folder.dataObject.UniqueId].GetAsync(cancellationToken: cancellationToken);
                    if (serverFolder != null)
                    {
                        var serverSideFolder = ConvertNotebookSectionFolder(serverFolder);
                        uploadContext.RevertTo(serverSideFolder);
                    }
                    else
                    {
                        uploadContext.FailedToCreate(ode.Message);
                    }
                }
            }
            else
            {
                try
                {
                    var rep = await UserItemRequestBuilder.Onenote.Sections.PostAsync(attributes, cancellationToken: cancellationToken);

                    folder.dataObject.UniqueId = rep.Id;
                    // After this the Name is the hex form of the id, while listing gives sections
                    // their raw id as Name.
                    SetFolderNameFromId(folder);

                    uploadContext.Commit(false, ModifiedNameProperties);
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError ode) when (IsRefusedByServer(ode))
                {
                    uploadContext.FailedToCreate(ode.Message);
                }
            }
        }

        /// <summary>
        /// Treats client errors as a refusal of this change. Example: 400, 403 and 404 return true,
        /// while 401 and 5xx return false, so those exceptions propagate.
        /// </summary>
        private static bool IsRefusedByServer(Microsoft.Graph.Models.ODataErrors.ODataError e)
        {
            var statusCode = e.ResponseStatusCode;
            return statusCode >= 400 && statusCode < 500 && statusCode != 401; // skipping "unauthorized" error code
        }

        private static bool IsNotFound(Microsoft.Graph.Models.ODataErrors.ODataError e)
        {
            return e.ResponseStatusCode == 404;
        }


        /// <summary>
        /// Only mail folders can be moved. The distribution-list folder throws before the type
        /// check.
        /// </summary>
        protected override bool SupportsMoveFolder(Folder folder)
        {
            if (IsDistributionListFolder(folder))
            {
                ThrowReadOnlyException(folder);
            }

            return folder.Type == Storage.Application.FolderType.Mail;
        }

        /// <summary>
        /// Called right after a server create. The name the user entered, held in Name, moves to
        /// DisplayName, and Name becomes the hex form of the new server id. A folder with no
        /// UniqueId is left unchanged.
        /// </summary>
        private static void SetFolderNameFromId(Folder folder)
        {
            // We need to fill the folder Name with valid characters.
            // When the folder was created, folder name was sanitized and set as id.
            // When content is downloaded from server, sanitized name should be equal to the firstly generated name.
            var serverId = folder.dataObject.UniqueId?.ToString();
            if (serverId != null)
            {
                folder.dataObject.DisplayName = folder.dataObject.Name;
                folder.dataObject.Name = SanitizeFolderName(serverId);
            }
        }

        /// <summary>
        /// Returns the hex text that ToHex makes from the UTF-8 bytes of the name. The result holds
        /// only hex characters whatever the server id contains.
        /// </summary>
        internal static string SanitizeFolderName(string name)
        {
            var bytes = Encoding.UTF8.GetBytes(name);
            return bytes.ToHex();
        }

        /// <summary>
        /// Blocks until the mail folder move has finished. SupportsMoveFolder limits callers to
        /// mail folders.
        /// </summary>
        protected override void Move(FolderMoveContext moveContext, Folder folder, Folder oldParentFolder, CancellationToken cancellationToken)
        {
            MoveAsync(moveContext, folder, oldParentFolder, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        private async Task MoveAsync(FolderMoveContext moveContext, Folder folder, Folder oldParentFolder, CancellationToken cancellationToken)
        {
            // A folder not yet on the server is not moved and the move context gets no commit.
            if (folder.dataObject.UniqueId != null)
            {
                string destinationFolderId;
                if (folder.ParentFolder.Type.HasFlag(Storage.Application.FolderType.Root))
                {
                    // The well-known name msgfolderroot addresses the mailbox root, so moving
                    // under the local root puts the folder at the top level.
                    destinationFolderId = "msgfolderroot";
                }
                else
                {
                    destinationFolderId = folder.ParentFolder.dataObject.UniqueId.ToString();
                }

                var moveBody = new MovePostRequestBody
                {
                    DestinationId = destinationFolderId
                };

                await UserItemRequestBuilder.MailFolders[folder.dataObject.UniqueId.ToString()].Move.PostAsync(moveBody, cancellationToken: cancellationToken);
                moveContext.Commit();
            }
        }

        /// <summary>
        /// No folder is reported as having an ACL, though GetAclAsync can still read calendar
        /// permissions.
        /// </summary>
        public bool HasAcl(Folder folder)
        {
            return false;
        }

        /// <summary>
        /// Searches users for the permission editor. The completion callback always fires: with the
        /// results, with an empty array when aborted, or with null when no list was built.
        /// </summary>
        public void GetPrincipalsAsync(Folder folder, string searchText, CancellationToken cancellationToken, Action<Commands.CompletionEventArgs, IList<Accounts.AccessControl.PrincipalReference>> completed)
        {
            List<Accounts.AccessControl.PrincipalReference> principals = null;

            RunRequest(async (Commands.WorkerStatus status, CancellationToken ct) =>
            {
                // An empty search returns an empty list without calling the server.
                if (string.IsNullOrEmpty(searchText))
                {
                    principals = new List<Accounts.AccessControl.PrincipalReference>();
                    return;
                }

                var client = MSGraphAccount.GraphServiceClient;
                if (client == null)
                {
                    // principals stays null here, so the callback below reports null unless the
                    // request was aborted.
                    return;
                }

                var users = await MSGraphUserSearch.SearchAsync(client, searchText, MaxSearchResults, ct).ConfigureAwait(false);
                principals = new List<Accounts.AccessControl.PrincipalReference>();

                var seenEmails = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                // Entries are deduplicated by address ignoring case. Users with neither mail nor
                // principal name are skipped, and a missing display name falls back to the
                // address.
                foreach (var user in users)
                {
                    var email = user.Mail ?? user.UserPrincipalName;
                    if (string.IsNullOrEmpty(email) || !seenEmails.Add(email))
                    {
                        continue;
                    }

                    var displayName = string.IsNullOrEmpty(user.DisplayName) ? email : user.DisplayName;
                    principals.Add(new Accounts.AccessControl.PrincipalReference(
                        new Accounts.AccessControl.Principal(email, displayName)));
                }
            }, cancellationToken,
            status =>
            {
                if (principals != null)
                {
                    completed(status, principals);
                }
                else if (status.CompletionStatus == Commands.CompletionStatus.Aborted)
                {
                    completed(status, Array.Empty<Accounts.AccessControl.PrincipalReference>());
                }
                else
                {
                    completed(status, null);
                }
            }, "{0}", Array.Empty<object>());
        }


        /// <summary>
        /// Reads a calendar's permissions into access-control entries. It assumes the folder's
        /// UniqueId is a calendar id. On success the callback gets every MSGraph privilege and a
        /// grant-only restriction.
        /// </summary>
        public void GetAclAsync(Folder folder, CancellationToken cancellationToken, Action<Commands.CompletionEventArgs, Accounts.AccessControl.PrivilegeMap, Accounts.AccessControl.Restrictions, Accounts.AccessControl.AccessControlList> completed)
        {
            IList<Accounts.AccessControl.AccessControlEntry> aces = null;

            RunRequest(async (Commands.WorkerStatus worker, CancellationToken cancellationToken1) =>
            {
                var uniqueId = (string)folder.dataObject.UniqueId;
                var result = await UserItemRequestBuilder.Calendars[uniqueId].CalendarPermissions.GetAsync(cancellationToken: cancellationToken1).ConfigureAwait(false);
                // A null response gives an empty list, not null, so success is reported even when
                // nothing came back.
                aces = result?.Value?.Select(PermissionToAce).ToList() ?? new List<Accounts.AccessControl.AccessControlEntry>();
            }, cancellationToken,
            status =>
            {
                if (aces != null)
                {
                    completed(status, new Accounts.AccessControl.PrivilegeMap(MSGraphPrivileges.All.AggregatedPrivileges.ToArray()), new Accounts.AccessControl.Restrictions(Accounts.AccessControl.Restriction.GrantOnly), new Accounts.AccessControl.AccessControlList(aces));
                }
                else
                {
                    // aces stays null only when the request failed before assigning it. That is
                    // reported as aborted with no map, restrictions or list.
                    completed(Commands.CompletionEventArgs.Aborted, null, null, null);
                }
            }, RenriVel.Protocols.Resources.Protocols.Common.UnableToGetAcl, Array.Empty<object>());
        }

        /// <summary>
        /// Converts one calendar permission. An empty address maps to the Self principal and a
        /// named address to a principal with that name. Each role maps to one privilege.
        /// </summary>
        private static Accounts.AccessControl.AccessControlEntry PermissionToAce(CalendarPermission permission)
        {
            Accounts.AccessControl.PrincipalReference principal;
            var address = permission.EmailAddress?.Address;
            if (string.IsNullOrEmpty(address))
            {
                principal = new Accounts.AccessControl.PrincipalReference(Accounts.AccessControl.PrincipalReferenceType.Self);
            }
            else
            {
                principal = new Accounts.AccessControl.PrincipalReference(new Accounts.AccessControl.Principal(address, permission.EmailAddress?.Name ?? address));
            }

            var privileges = new List<Accounts.AccessControl.Privilege>();
            // A role not listed here, such as None, gives an entry with no privileges.
            switch (permission.Role)
            {
                case CalendarRoleType.FreeBusyRead:
                    privileges.Add(MSGraphPrivileges.FreeBusyRead); break;
                case CalendarRoleType.LimitedRead:
                    privileges.Add(MSGraphPrivileges.LimitedRead); break;
                case CalendarRoleType.Read:
                    privileges.Add(MSGraphPrivileges.Read); break;
                case CalendarRoleType.Write:
                    privileges.Add(MSGraphPrivileges.Write); break;
                case CalendarRoleType.DelegateWithoutPrivateEventAccess:
                    privileges.Add(MSGraphPrivileges.DelegateWithoutPrivateEventAccess); break;
                case CalendarRoleType.DelegateWithPrivateEventAccess:
                    privileges.Add(MSGraphPrivileges.DelegateWithPrivateEventAccess); break;
                case CalendarRoleType.Custom:
                    privileges.Add(MSGraphPrivileges.Custom); break;
            }

            return new Accounts.AccessControl.AccessControlEntry(principal, Accounts.AccessControl.AccessControlType.Grant, privileges, string.IsNullOrEmpty(address), string.Empty); // Cannot set an ACE for any. It will result in duplicates.
        }

        /// <summary>
        /// Always completes through the callback with a NotSupportedException, without throwing.
        /// </summary>
        public void SetAclAsync(Folder folder, Accounts.AccessControl.AccessControlList acl, CancellationToken cancellationToken, Action<Commands.CompletionEventArgs> completed)
        {
            // Bulk ACL replacement is not supported; per-entry Share is used instead.
            completed(new Commands.CompletionEventArgs(new NotSupportedException()));
        }

        /// <summary>
        /// Posts one permission for the ACE to the calendar's permissions. Errors are reported
        /// through completed with the set-ACL message.
        /// </summary>
        public void Share(Folder folder, Accounts.AccessControl.AccessControlEntry ace, string subject, CancellationToken cancellationToken, Action<Commands.CompletionEventArgs> completed)
        {
            RunRequest(
                async (worker, cancellationToken1) =>
                {
                    var uniqueId = (string)folder.dataObject.UniqueId;
                    var permission = AceToPermission(ace);

                    await UserItemRequestBuilder.Calendars[uniqueId].CalendarPermissions.PostAsync(permission, cancellationToken: cancellationToken1).ConfigureAwait(false);
                },
                cancellationToken, completed, RenriVel.Protocols.Resources.Protocols.Common.UnableToSetAcl, Array.Empty<object>());
        }

        /// <summary>
        /// Picks the single strongest role the ACE holds, testing from Custom down to FreeBusyRead.
        /// Example: an ACE with Read and Write becomes Write. An ACE with none of these gives role
        /// None.
        /// </summary>
        private static CalendarPermission AceToPermission(Accounts.AccessControl.AccessControlEntry ace)
        {
            var principal = ace.Principal.ReferencedPrincipal;
            CalendarRoleType role = CalendarRoleType.None;

            if (ace.AllPrivileges.Contains(MSGraphPrivileges.Custom))
            {
                role = CalendarRoleType.Custom;
            }
            else if (ace.AllPrivileges.Contains(MSGraphPrivileges.DelegateWithPrivateEventAccess))
            {
                role = CalendarRoleType.DelegateWithPrivateEventAccess;
            }
            else if (ace.AllPrivileges.Contains(MSGraphPrivileges.DelegateWithoutPrivateEventAccess))
            {
                role = CalendarRoleType.DelegateWithoutPrivateEventAccess;
            }
            else if (ace.AllPrivileges.Contains(MSGraphPrivileges.Write))
            {
                role = CalendarRoleType.Write;
            }
            else if (ace.AllPrivileges.Contains(MSGraphPrivileges.Read))
            {
                role = CalendarRoleType.Read;
            }
            else if (ace.AllPrivileges.Contains(MSGraphPrivileges.LimitedRead))
            {
                role = CalendarRoleType.LimitedRead;
            }
            else if (ace.AllPrivileges.Contains(MSGraphPrivileges.FreeBusyRead))
            {
                role = CalendarRoleType.FreeBusyRead;
            }

            // The principal's UniqueId is sent as the email address, and the chosen role is the
            // only allowed role.
            return new CalendarPermission
            {
                EmailAddress = new EmailAddress
                {
                    Address = principal?.UniqueId,
                    Name = principal?.DisplayName
                },
                Role = role,
                AllowedRoles = new List<CalendarRoleType?> { role }
            };
        }

        /// <summary>
        /// Throws NotSupportedException at once instead of reporting through the callback.
        /// </summary>
        public void GetShareAclAsync(Folder folder, CancellationToken cancellationToken, Action<Commands.CompletionEventArgs, Accounts.AccessControl.PrivilegeMap, Accounts.AccessControl.Restrictions, Accounts.AccessControl.AccessControlList> completed)
        {
            // calendars must be owned by that other user in order to share
            throw new NotSupportedException();
        }

        /// <summary>
        /// Upper limit on the users MSGraphUserSearch returns for one principal search.
        /// </summary>
        private const int MaxSearchResults = 50;

        /// <summary>
        /// Sharing is offered only for event folders of the signed-in user's own business account,
        /// and only when the stored owner address equals the first address in the user's address
        /// set as plain string equality.
        /// </summary>
        public bool HasSharing(Folder folder)
        {
            return MSGraphAccount.MSGraphConfiguration.MailboxId == null &&
                   folder.Type.HasFlag(Storage.Application.FolderType.Event) &&
                   !MSGraphAccount.MSGraphConfiguration.IsPersonalAccount &&
                   folder.dataObject.Properties.TryGetValue(CalendarOwnerAddressPropertyName, out object ownerAddress) &&
                   ownerAddress != null &&
                   ownerAddress.ToString() == MSGraphAccount.MSGraphConfiguration.UserAddressSet.First();
        }

        /// <summary>
        /// Reports completion with null info, so no invitation details are ever returned.
        /// </summary>
        public void GetSharingInvitationInfo(Storage.Application.Mail.MailItem invitationMessage, CancellationToken cancellationToken, Action<Commands.CompletionEventArgs, Storage.Application.FolderSharingInvitationInfo> completed)
        {
            completed(RenriVel.Commands.CompletionEventArgs.Completed, null);
        }

        /// <summary>
        /// Accepting a sharing invitation throws NotSupportedException at once.
        /// </summary>
        public void AcceptSharingInvitation(Storage.Application.Mail.MailItem invitationMessage, CancellationToken cancellationToken, Action<Commands.CompletionEventArgs, Folder> completed)
        {
            throw new NotSupportedException();
        }
    }
}
