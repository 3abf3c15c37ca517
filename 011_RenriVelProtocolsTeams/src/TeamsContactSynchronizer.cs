/*
 * Mirrors a Teams account's users, chats, teams and channels into the account's contacts folder
 * through Microsoft Graph, one way only, since uploads and deletes are refused. A full pass
 * fetches the signed-in user, users by delta query, chats and joined teams, hands each set to the
 * synchronize context, then prunes contacts no longer returned and links related ones. StartRtm
 * then runs four ten-second polling loops for user deltas, changed chats, teams and channels, and
 * presence. Members are stored as MEMBER homepages holding component uids, so users must be in the
 * folder before chats and teams are converted.
 */
using RenriVel.Accounts.IM;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Teams.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM;
using RenriVel.Storage.Query;
using RenriVel.Streams;
using Microsoft.Graph;
using Microsoft.Graph.Chats.Item.Messages;
using Microsoft.Graph.Models;
using Microsoft.Graph.Teams.Item.Channels;
using Microsoft.Graph.Teams.Item.Members;
using Microsoft.Kiota.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Teams
{
    /// <summary>
    /// Read-only synchronizer for contact items; every lookup and write goes through
    /// TeamsAccount.ContactsFolder.ContactItems, which the full pass and the polling loops share.
    /// </summary>
    internal class TeamsContactSynchronizer : ItemSynchronizer<ContactItem, IContactRepositoryItem>
    {
        #region Properties

        /// <summary>
        /// One batch processor serves every Graph batch request made while reading teams and
        /// private channels.
        /// </summary>
        private readonly GraphBatchProcessor batchProcessor = new GraphBatchProcessor();

        /// <summary>
        /// DateTime.MinValue marked as UTC; it stands in for any missing Graph date, and
        /// RunTeamsRtm's check against 1900-01-01 recognises it.
        /// </summary>
        private static readonly DateTime DefaultDateTimeUtc = DateTime.SpecifyKind(new DateTime(), DateTimeKind.Utc);

        /// <summary>
        /// Set from the newest chat update seen by the full pass or the chat poll; RunChatsRtm asks
        /// Graph only for chats updated after it.
        /// </summary>
        private DateTime? lastChannelChange;

        /// <summary>
        /// The base class holds the account; the cast assumes the constructor was given a
        /// TeamsAccount, which it enforces by its parameter type.
        /// </summary>
        public TeamsAccount TeamsAccount => (TeamsAccount)account;

        public GraphServiceClient Client => TeamsAccount.GraphClient;

        public TeamsAccountConfiguration TeamsConfiguration => TeamsAccount.TeamsConfiguration;

        #endregion

        #region Constructors

        public TeamsContactSynchronizer(TeamsAccount account)
            : base(account)
        {
        }

        #endregion

        #region Methods

        #region Synchronization

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action,
                                         CancellationToken cancellationToken,
                                         string errorFormat,
                                         params object[] errorParams)
        {
            // Every request runs as a TeamsCommand on this account with the given action and
            // token; the error format and parameters are not passed on.
            return new TeamsCommand(TeamsAccount, action, true, false, cancellationToken);
        }

        /// <summary>
        /// Marks the folder read-only for the base class, so local changes are not pushed back to
        /// Teams.
        /// </summary>
        protected override bool IsReadOnly => true;

        protected override void Delete(IItemDeleteContext<ContactItem> deleteContext, RenriVel.Storage.Application.Folder folder, IEnumerable<ContactItem> items, CancellationToken cancellationToken)
        {
            // Contacts are never deleted on the server from here; any call throws.
            throw new NotSupportedException();
        }

        protected override void Upload(IItemUploadContext<ContactItem> uploadContext, RenriVel.Storage.Application.Folder folder, IEnumerable<ContactItem> items, CancellationToken cancellationToken)
        {
            // Contacts are never created or changed on the server from here; any call throws.
            throw new NotSupportedException();
        }

        protected override void Synchronize(IItemSynchronizeContext<ContactItem> synchronizeContext, RenriVel.Storage.Application.Folder folder, CancellationToken cancellationToken)
        {
            // Blocks the caller's thread until the whole asynchronous pass has finished;
            // exceptions surface unwrapped through GetAwaiter().GetResult().
            SynchronizeAsync(synchronizeContext, folder, cancellationToken).GetAwaiter().GetResult();
        }

        #endregion

        #region Rtm

        /// <summary>
        /// Runs the four polling loops together until the caller cancels or one of them ends;
        /// SynchronizeAsync should run first, since the users loop needs a stored delta token and
        /// the chats loop a lastChannelChange.
        /// </summary>
        public async Task StartRtm(CancellationToken cancellationToken)
        {
            // A linked source lets this method stop all loops itself while still honouring the
            // caller's token.
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            var t1 = RunUsersRtm(cts.Token);
            var t2 = RunChatsRtm(cts.Token);
            var t3 = RunTeamsRtm(cts.Token);
            var t4 = RunPresenceRtm(cts.Token);
            // PollRequest only returns when cancelled or when its action throws, so the first task
            // to finish is either the shared cancellation or a failed loop.
            var completedTask = await Task.WhenAny(t1, t2, t3, t4);
            // Stops the remaining loops; each PollRequest swallows the resulting
            // OperationCanceledException and completes normally.
            cts.Cancel();
            // Waits for every loop to wind down before the linked source is disposed at the end of
            // the method.
            await Task.WhenAll(t1, t2, t3, t4);

            // Surfaces the outcome of the loop that ended first, so a loop failure propagates to
            // the caller.
            await completedTask;
        }

        /// <summary>
        /// Applies user changes from the Graph users delta query to existing user contacts, or adds
        /// new ones, on every poll.
        /// </summary>
        private Task RunUsersRtm(CancellationToken cancellationToken)
        {
            // Paging link carried between polls; it stays set while Graph still reports further
            // pages, so the next poll continues from that page instead of restarting.
            string nextToken = null;
            return PollRequest(async (ct) =>
            {
                // Nothing is polled until a full pass has stored a delta token in GetTeamsUsers.
                if (!string.IsNullOrEmpty(TeamsConfiguration.UsersDeltaToken))
                {
                    // Uses the pending next-page link if one is held, otherwise the stored delta
                    // link, so each request resumes exactly where the previous one stopped.
                    var nextLink = nextToken ?? TeamsConfiguration.UsersDeltaToken;
                    var response = await ((nextLink == null ? Client.Users.Delta : new Microsoft.Graph.Users.Delta.DeltaRequestBuilder(nextLink, Client.RequestAdapter))
                        .ToGetRequestInformation())
                        .GetAsync<Microsoft.Graph.Users.Delta.DeltaGetResponse>(Client, ct).ConfigureAwait(false);
                    if (response.Value != null)
                    {
                        foreach (var user in response.Value)
                        {
                            var avatar = await TryGetUserAvatar(user.Id, ct).ConfigureAwait(false);
                            var t = new TeamsUser(user.Id, user.DisplayName ?? string.Empty, user.Mail, avatar);
                            // Update contact.
                            var contact = FindContact(user.Id);
                            if (contact != null)
                            {
                                UpdateUser(contact, t);
                            }
                            else
                            {
                                contact = ConvertUser(t);
                                TeamsAccount.ContactsFolder.ContactItems.Add(contact);
                            }
                        }
                    }

                    // A next link means more pages of the same round; it is used on the following
                    // poll ten seconds later.
                    if (!string.IsNullOrEmpty(response.OdataNextLink))
                    {
                        // The stored delta token is left unchanged until the final page arrives.
                        nextToken = response.OdataNextLink;
                    }
                    else if (!string.IsNullOrEmpty(response.OdataDeltaLink))
                    {
                        // The last page carries the delta link, which becomes the starting point
                        // for later polls; clearing nextToken makes the next poll start from it.
                        TeamsConfiguration.UsersDeltaToken = response.OdataDeltaLink;
                        nextToken = null;
                    }
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Fetches group and one-on-one chats changed since lastChannelChange and creates, updates
        /// or removes their contacts.
        /// </summary>
        private Task RunChatsRtm(CancellationToken cancellationToken)
        {
            return PollRequest(async (ct) =>
            {
                try
                {
                    // Members and the last message preview are expanded in the same call because
                    // MapToTeamChat needs both to build the caption and read state.
                    var response = await Client.Chats
                                           .ToGetRequestInformation()
                                           .WithExpand("members", "lastMessagePreview")
                                           .WithFilter($"(chatType eq 'group' or chatType eq 'oneOnOne') and lastUpdatedDateTime gt {lastChannelChange:o}")
                                           .GetAsync<ChatCollectionResponse>(Client, ct).ConfigureAwait(false);

                    foreach (var chat in response.Value)
                    {
                        await CreateOrUpdateChat(chat, ct).ConfigureAwait(false);
                    }

                    // With an empty result lastChannelChange stays as it was, so the same filter
                    // is sent again next time.
                    if (response.Value.Count > 0)
                    {
                        // Advances the filter to the newest change returned; a chat without
                        // LastUpdatedDateTime counts as DateTime.MinValue and cannot raise the
                        // maximum.
                        lastChannelChange = response.Value.Max(ch => ch.LastUpdatedDateTime?.UtcDateTime ?? DefaultDateTimeUtc);
                    }
                }
                catch (Microsoft.Graph.ServiceException e) when (e.ResponseStatusCode == 429)
                {
                    // On HTTP 429 the loop pauses before the next poll: 60000 by default, or the
                    // integer in the Retry-After header when one parses; the same value is passed
                    // to Task.Delay.
                    int waitTime = 60000;
                    // If the header is missing the default is kept; if it is present but not
                    // numeric, TryParse zeroes waitTime and the default is restored.
                    if (e.ResponseHeaders.TryGetValues("Retry-After", out var values) && !int.TryParse(values.First(), out waitTime))
                        waitTime = 60000;
                    await Task.Delay(waitTime, ct).ConfigureAwait(false);
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Brings one Graph chat into the folder and returns its contact: a hidden chat with an
        /// existing contact is removed from the folder (and still returned), a visible one is
        /// updated, and an unknown visible chat is added; an unknown hidden chat yields null.
        /// </summary>
        internal async Task<ContactItem> CreateOrUpdateChat(Microsoft.Graph.Models.Chat chat, CancellationToken cancellationToken)
        {
            var contact = FindContact(chat.Id);

            var t = await MapToTeamChat(chat, cancellationToken).ConfigureAwait(false);

            // A viewpoint with IsHidden true means the user hid the chat, so its contact is
            // dropped rather than updated.
            if (chat.Viewpoint is { IsHidden: true } && contact != null)
            {
                TeamsAccount.ContactsFolder.ContactItems.Remove(contact);
            }
            else if (contact != null)
            {
                UpdateChat(contact, t);
            }
            else if (chat.Viewpoint is null || chat.Viewpoint.IsHidden is null or false)
            {
                // Only reached for chats with no contact that are not hidden, including chats
                // whose viewpoint or IsHidden is null.
                contact = ConvertChat(t);
                TeamsAccount.ContactsFolder.ContactItems.Add(contact);
            }
            return contact;
        }

        /// <summary>
        /// Reloads joined teams and their channels, removes teams the user left, then updates or
        /// adds channel contacts (TeamChannel) followed by team contacts (Room).
        /// </summary>
        private Task RunTeamsRtm(CancellationToken cancellationToken)
        {
            return PollRequest(async (ct) =>
            {
                IEnumerable<TeamsChat> joinedTeams;
                try
                {
                    // The list mixes team entries (IMContactType.Channel, built from Team objects)
                    // and channel entries (IMContactType.TeamChannel, built from Channel objects,
                    // whose ParentId holds the team id).
                    joinedTeams = await GetTeams(null, cancellationToken).ConfigureAwait(false);
                    // Team contacts missing from the fresh list are removed together with the
                    // channel contacts their homepages point at.
                    CheckRemovedTeams(joinedTeams);
                }
                catch (Microsoft.Graph.ServiceException e) when (e.ResponseStatusCode == 401)
                {
                    // A 401 is reported on the account and only this round is skipped; the loop
                    // keeps polling.
                    TeamsAccount.ReportError(e);
                    return;
                }

                // Despite the variable name, this selects channel entries, which
                // MapToTeamChat(Channel) builds with ContactType TeamChannel.
                var teams = joinedTeams.Where(t => t.ContactType == IMContactType.TeamChannel);

                foreach (var team in teams)
                {
                    var contact = FindContact(team.Id);
                    if (contact != null)
                    {
                        // Channel entries always carry DefaultDateTimeUtc as Updated, so this
                        // branch is taken for them and a field-by-field comparison decides whether
                        // to update.
                        if (team.Updated < new DateTime(1900, 1, 1))
                        {
                            if (NeedsTeamUpdate(contact, team))
                                UpdateChat(contact, team);
                        }
                        else if (contact.Updated < team.Updated)
                        {
                            // Reached only by an entry carrying a real update time that is newer
                            // than the contact's.
                            UpdateChat(contact, team);
                        }
                    }
                    else
                    {
                        // New channel contact; its component uid is what the team contact will
                        // reference.
                        var teamContact = ConvertChat(team);
                        TeamsAccount.ContactsFolder.ContactItems.Add(teamContact);

                        // A channel without a parent team id gets no link to a team.
                        if (team.ParentId.IsNullOrEmpty())
                            continue;
                        // Create relationship between the team and its channel.
                        var teamC = FindContact(team.ParentId);
                        // Links the channel to its team by a MEMBER homepage holding the channel's
                        // component uid; if the team contact is not in the folder yet, no link is
                        // added here, since new teams are only added by the loop below.
                        teamC?.URIs.Add(new RenriVel.Contact.ContactHomepage(teamContact.ComponentUid, "MEMBER", string.Empty));
                    }
                }

                // Team entries are built with ContactType Room in GetTeamsBatchResponse.
                var channels = joinedTeams.Where(t => t.ContactType == IMContactType.Room);
                foreach (var channel in channels)
                {
                    var contact = FindContact(channel.Id);
                    if (contact != null)
                    {
                        // Team entries carry DateTime.UtcNow as Updated, so a stored contact with
                        // an older Updated value is refreshed on every poll.
                        if (contact.Updated < channel.Updated)
                        {
                            UpdateChat(contact, channel);
                        }
                    }
                    else
                    {
                        // ConvertChat turns the team's Membership entries, which hold channel ids,
                        // into MEMBER links to the channel contacts already found in the folder.
                        var channelContact = ConvertChat(channel);
                        TeamsAccount.ContactsFolder.ContactItems.Add(channelContact);
                    }
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Polls presence for all person contacts in chunks and reports changed statuses, including
        /// the account's own.
        /// </summary>
        private Task RunPresenceRtm(CancellationToken cancellationToken)
        {
            // Selects contacts of ContactType.Contact, which ConvertUser creates; chat and team
            // contacts are DistributionList and are not queried.
            var query = new ContactTypeQuery(ContactType.Contact);
            return PollRequest(async (ct) =>
            {
                var contactItems = TeamsAccount.ContactsFolder.ContactItems;
                // The query is re-run on every poll so contacts added by the other loops are
                // included.
                var items = contactItems.ItemRepository.Find(query);
                // Graph is asked for at most 100 user ids per request.
                foreach (IReadOnlyList<IContactRepositoryItem> chunk in items.Chunk(100))
                {
                    // Contacts without a unique id are left out of the id list; the call itself is
                    // not given the cancellation token.
                    var presences = await Client.Communications.GetPresencesByUserId.PostAsGetPresencesByUserIdPostResponseAsync(new Microsoft.Graph.Communications.GetPresencesByUserId.GetPresencesByUserIdPostRequestBody
                    {
                        Ids = chunk.Where(u => u.UniqueId != null).Select(u => u.UniqueId.StringValue).ToList()
                    }).ConfigureAwait(false);
                    foreach (var presence in presences.Value)
                    {
                        var extPresence = GetExtendedOnlineStatus(presence.Availability, presence.StatusMessage?.Message?.Content);

                        // The previous value is read before the overwrite so unchanged presences
                        // can be skipped below.
                        TeamsAccount.Presences.TryGetValue(presence.Id, out var previous);
                        // The presence cache is updated even when no contact matches the id, so
                        // later polls compare against it.
                        TeamsAccount.Presences.AddOrUpdate(presence.Id, extPresence, (key, value) => extPresence);

                        var teamsContact = TeamsAccount.ContactsFolder.ContactItems.FindItemByUniqueId(presence.Id);
                        if (teamsContact == null)
                            continue;
                        // Status, text and emoji all equal to the cached value means nothing
                        // changed and no event is raised; with no cached value previous is null
                        // and the comparison fails, so the first presence is always reported.
                        if (previous?.Status == extPresence.Status &&
                            previous?.Text == extPresence.Text &&
                            previous?.Emoji == extPresence.Emoji)
                            continue;
                        var pim = teamsContact.PrimaryIM;
                        // The status change is raised on the contact the primary IM's specific uin
                        // points at, which CheckContactSpecialIds and ConvertChat set to the
                        // related chat contact.
                        var c = TeamsAccount.ContactsFolder.ContactItems.FindItemByUniqueId(pim.SpecificUin);
                        if (c != null)
                            TeamsAccount.OnStatusChanged(c, extPresence);
                        // For the account's own user, Invisible (the mapping of "Offline") is
                        // shown as Online for the account status.
                        if (pim.Uin == TeamsAccount.UserUin)
                        {
                            // Example: availability "Offline" maps to Invisible, and for the
                            // account's own user it is shown as Online here.
                            if (extPresence.Status == OnlineStatus.Invisible)
                                extPresence.Status = OnlineStatus.Online;
                            TeamsAccount.Status = extPresence;
                        }
                    }
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Maps an availability string to a status and a chat state. "Offline" maps to Invisible
        /// rather than Offline. Unknown or null strings keep the defaults, Offline and Inactive.
        /// </summary>
        private static ExtendedOnlineStatus GetExtendedOnlineStatus(string availability, string text)
        {
            var chatState = ChatStateType.Inactive;
            OnlineStatus status = OnlineStatus.Offline;
            // Example: "BeRightBack" gives Away with chat state Away; "DoNotDisturb" gives
            // DoNotDisturb with Active; an unknown or null string keeps Offline with Inactive.
            switch (availability)
            {
                case "Available":
                case "AvailableIdle":
                    chatState = ChatStateType.Active;
                    status = OnlineStatus.Online;
                    break;
                case "Busy":
                case "BusyIdle":
                case "DoNotDisturb":
                    chatState = ChatStateType.Active;
                    status = OnlineStatus.DoNotDisturb;
                    break;
                case "Away":
                case "BeRightBack":
                    chatState = ChatStateType.Away;
                    status = OnlineStatus.Away;
                    break;
                case "Offline":
                    chatState = ChatStateType.Paused;
                    status = OnlineStatus.Invisible;
                    break;
                case "PresenceUnknown":
                    chatState = ChatStateType.Away;
                    status = OnlineStatus.Offline;
                    break;
            }
            // A null message becomes an empty text; the emoji is set only when there is text, so
            // an empty status shows no balloon.
            return new ExtendedOnlineStatus(status, text ?? string.Empty, string.Empty, chatState)
            {
                Emoji = text.IsNullOrEmpty() ? null : "speech_balloon" // Teams does not have emojis
            };
        }

        /// <summary>
        /// Runs the action, then waits ten seconds, until cancelled; the delay starts after the
        /// action completes, so slow requests stretch the interval.
        /// </summary>
        private async Task PollRequest(Func<CancellationToken, Task> action, CancellationToken cancellationToken)
        {
            try
            {
                // The check is made between rounds; a cancellation during the action or the delay
                // ends the loop through the exception instead.
                while (!cancellationToken.IsCancellationRequested)
                {
                    await action(cancellationToken).ConfigureAwait(false);
                    // Task.Delay throws OperationCanceledException on cancellation, which the
                    // catch below turns into a normal return.
                    await Task.Delay(10000, cancellationToken).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                // Only cancellation ends the loop quietly; any other exception escapes, faulting
                // the task that StartRtm watches.
                return;
            }
        }

        #endregion

        #region Contacts Synchronization

        /// <summary>
        /// Full pass in a fixed order: user info, organization, own avatar, users, chats, teams and
        /// channels, then cleanup and cross-linking. Users go first because ConvertChat and
        /// UpdateChat look member contacts up in the folder.
        /// </summary>
        private async Task SynchronizeAsync(IItemSynchronizeContext<ContactItem> synchronizeContext, RenriVel.Storage.Application.Folder folder, CancellationToken cancellationToken)
        {
            // UserInfo
            synchronizeContext?.UpdateStatus(Teams_base.SyncStatusUserInfo, string.Empty);
            // The signed-in user's id and name are stored first; MapToTeamChat and ConvertChat
            // read UserId and UserName from the configuration.
            var user = await Client.Me.GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
            // Update user info data
            TeamsConfiguration.UserId = user.Id;
            TeamsConfiguration.UserName = user.DisplayName;

            // Organization info:
            synchronizeContext?.UpdateStatus(Teams_base.SyncOrganizationInfo, string.Empty);
            var organization = await Client.Organization.GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
            // Uses the first organization returned; with none the tenant id becomes an empty
            // string.
            TeamsConfiguration.TenantId = organization?.Value?.FirstOrDefault()?.Id ?? string.Empty;
            // An account name already set is kept; the user's display name is used only when none
            // exists.
            if (TeamsConfiguration.AccountName.IsNullOrEmpty())
            {
                TeamsConfiguration.AccountName = user.DisplayName ?? string.Empty;
            }

            if (user.Id != null)
            {
                synchronizeContext?.UpdateStatus(Teams_base.SyncCurrentUser, string.Empty);
                var userAvatar = await TryGetUserAvatar(user.Id, cancellationToken).ConfigureAwait(false);
                // The SHA-1 hash of the photo decides whether the stored avatar changed; no photo
                // gives a null hash.
                var avatarHash = ComputeHash(userAvatar);
                // When the hashes differ the stored avatar is replaced, including by null when the
                // user no longer has a photo.
                if (TeamsConfiguration.AvatarHash != avatarHash)
                    TeamsConfiguration.Avatar = userAvatar;

                // AvatarType becomes -1 whenever an avatar is stored and is left as it was
                // otherwise.
                TeamsConfiguration.AvatarType = TeamsConfiguration.Avatar == null
                    ? TeamsConfiguration.AvatarType
                    : -1;
                TeamsConfiguration.AvatarHash = avatarHash;
            }

            // Users
            var users = await GetTeamsUsers(synchronizeContext, cancellationToken).ConfigureAwait(false);
            // Users are matched by id; the version string from GetVersionId decides whether
            // UpdateUser runs, and the never-true predicate marks no user for deletion.
            synchronizeContext.Synchronize(
                SynchronizationType.Normal,
                users,
                static t => new UniqueId(t.Id),
                static t => new VersionId(t.GetVersionId()),
                static (t, v) => t.GetVersionId() != v,
                static t => false,
                ConvertUsers,
                UpdateUser);

            // Chats
            var chats = await GetChats(synchronizeContext, cancellationToken).ConfigureAwait(false);
            // Chats are matched by id with the update time as version, but the comparer always
            // returns true, so UpdateChat runs for every existing chat on each pass.
            synchronizeContext.Synchronize(
                SynchronizationType.Normal,
                chats,
                static t => new UniqueId(t.Id),
                static t => new VersionId(t.Updated.ToString("u")),
                static (t, v) => true,
                static t => false,
                ConvertChats,
                UpdateChat);


            // Removes chat contacts that the fetch no longer returned, such as chats the user left
            // or hid.
            CheckRemovedChats(chats);

            // Seeds the chat poll's filter with the newest chat update; the notes chat is in the
            // list but only adds a date at or near DateTime.MinValue.
            if (chats.Any())
                lastChannelChange = chats.Max(ch => ch.Updated);

            // Teams
            var channels = await GetTeams(synchronizeContext, cancellationToken).ConfigureAwait(false);
            // Channel entries are stored before team entries so that ConvertChat on a team can
            // find its channels' contacts and link them.
            synchronizeContext.Synchronize(
                SynchronizationType.Normal,
                channels.Where(t => t.ContactType == IMContactType.TeamChannel),
                static t => new UniqueId(t.Id),
                static t => new VersionId(t.Updated.ToString("u")),
                static (t, v) => t.Updated.ToString("u") != v,
                static t => false,
                ConvertChats,
                UpdateChat);

            // Adds missing MEMBER links from already stored team contacts to their channel
            // contacts.
            CheckCreatedChannelsTeam(channels.Where(t => t.ContactType == IMContactType.TeamChannel));

            // Team entries are synchronised only after their channels, since their Membership
            // entries hold channel ids resolved through FindContact.
            synchronizeContext.Synchronize(
                SynchronizationType.Normal,
                channels.Where(t => t.ContactType == IMContactType.Room),
                static t => new UniqueId(t.Id),
                static t => new VersionId(t.Updated.ToString("u")),
                static (t, v) => t.Updated.ToString("u") != v,
                static t => false,
                ConvertChats,
                UpdateChat);

            // Teams are pruned before channels, and a pruned team also takes the contacts its
            // homepages point at.
            CheckRemovedTeams(channels.Where(t => t.ContactType == IMContactType.Room));
            CheckRemovedTeamChannels(channels.Where(t => t.ContactType == IMContactType.TeamChannel));
            // Cross-linking runs last, once both user and chat contacts exist.
            CheckContactSpecialIds();
        }

        /// <summary>
        /// Removes one-on-one and group chat contacts whose ids are absent from the fetched chats.
        /// </summary>
        private void CheckRemovedChats(IEnumerable<TeamsChat> chats)
        {
            var folder = TeamsAccount.ContactsFolder.ContactItems;

            // Only Chat and Multichat contacts are checked, so team, channel and user contacts are
            // never removed here.
            using var enumerator = folder.ItemRepository.Find(BooleanQuery.MatchAny
                (
                new ImContactTypeQuery(IMContactType.Multichat),
                new ImContactTypeQuery(IMContactType.Chat)
                )
            ).GetEnumerator();

            while (enumerator.MoveNext())
            {
                var chat = enumerator.Current;

                // Ids are compared as strings; an empty fetched list removes every chat contact
                // except none, since nothing matches.
                if (!chats.Any(t => t.Id == chat.UniqueId?.ToString()))
                {
                    // The contact is looked up again by its unique id to get the ContactItem the
                    // folder removes.
                    var item = FindContact((string)chat.UniqueId);
                    folder.Remove(item);
                }
            }
        }

        /// <summary>
        /// Removes team contacts (Room) whose ids are absent from the given list, together with the
        /// contacts their homepages reference.
        /// </summary>
        private void CheckRemovedTeams(IEnumerable<TeamsChat> joinedTeams)
        {
            var folder = TeamsAccount.ContactsFolder.ContactItems;

            // Only contacts of type Room are examined; the list passed in decides which of them
            // stay.
            using var enumerator = folder.ItemRepository.Find(new ImContactTypeQuery(IMContactType.Room)).GetEnumerator();

            while (enumerator.MoveNext())
            {
                var team = enumerator.Current;

                // Ids are compared as strings with the fetched entries; a match keeps the team
                // untouched.
                if (!joinedTeams.Any(t => t.Id == team.UniqueId?.ToString()))
                {
                    // Each homepage URL is treated as a component uid; contacts found by it, such
                    // as the team's channels, are removed before the team itself.
                    foreach (var homepage in team.HomePages)
                    {
                        var teamsChannel = TeamsAccount.ContactsFolder.ContactItems.FindItemByComponentUid(homepage.Url);
                        if (teamsChannel != null)
                        {
                            TeamsAccount.ContactsFolder.ContactItems.Remove(teamsChannel);
                        }
                    }

                    // The team contact is removed last so its homepages were still readable above.
                    var item = FindContact((string)team.UniqueId);
                    folder.Remove(item);
                }
            }
        }

        /// <summary>
        /// Removes channel contacts (IMContactType.TeamChannel) not in channels. The MEMBER link
        /// on the owning team is removed first, so the team keeps no entry pointing at a missing
        /// contact.
        /// </summary>
        private void CheckRemovedTeamChannels(IEnumerable<TeamsChat> channels)
        {
            var folder = TeamsAccount.ContactsFolder.ContactItems;

            using var enumerator = folder.ItemRepository.Find(new ImContactTypeQuery(IMContactType.TeamChannel)).GetEnumerator();

            while (enumerator.MoveNext())
            {
                var channel = enumerator.Current;

                if (!channels.Any(t => t.Id == channel.UniqueId?.ToString()))
                {
                    // The owning team is found from the channel's component uid; when none is
                    // found, the lookup below finds no team and only the channel is removed.
                    var teamId = TeamsAccount.FindTeamId(channel.ComponentUid);
                    var teamContact = TeamsAccount.ContactsFolder.ContactItems.FindItemByUniqueId(teamId ?? string.Empty);

                    if (teamContact != null)
                    {
                        // Remove channel relationship with the team.
                        var homepage = teamContact.URIs.FirstOrDefault(u => u.Url == channel.ComponentUid);
                        if (homepage != null)
                        {
                            teamContact.URIs.Remove(homepage);
                        }
                    }

                    var item = FindContact((string)channel.UniqueId);
                    folder.Remove(item);
                }
            }
        }

        /// <summary>
        /// Ensures each stored team contact has a MEMBER link to every channel contact that names
        /// it as parent.
        /// </summary>
        private void CheckCreatedChannelsTeam(IEnumerable<TeamsChat> channels)
        {
            // Channels without a parent team id are skipped.
            foreach (var channel in channels.Where(ch => !ch.ParentId.IsNullOrEmpty()))
            {
                var channelContact = FindContact(channel.Id);
                var teamContact = FindContact(channel.ParentId);

                // A link is added only when no homepage already holds the channel's component uid,
                // so repeated passes add no duplicates.
                if (teamContact != null && !teamContact.URIs.Any(u => u.Url == channelContact.ComponentUid))
                    // Add channel relationship with the team.
                    teamContact.URIs.Add(new RenriVel.Contact.ContactHomepage(channelContact.ComponentUid, "MEMBER", string.Empty));
            }
        }

        /// <summary>
        /// Pairs each user contact with the one-on-one chat contact of the same name by swapping
        /// uins into their specific uins.
        /// </summary>
        private void CheckContactSpecialIds()
        {
            // Cross-link each chat contact with the contact of the same name through their specific uins.
            foreach (var contact in TeamsAccount.ContactsFolder.ContactItems.Where(c => c.PrimaryIM?.ContactType == IMContactType.Contact))
            {
                // Matching uses the user's FileAs and nickname; only the first chat contact found
                // is used.
                var eqNameItem = TeamsAccount.ContactsFolder.ContactItems.FindItemsByName(contact.FileAs, contact.Name.NickName).FirstOrDefault(c => c.PrimaryIM?.ContactType == IMContactType.Chat);
                if (eqNameItem == null)
                    continue;

                var ch = eqNameItem.PrimaryIM;
                var cp = contact.PrimaryIM;
                // Example: user Uin "u1" and chat Uin "c1" leave the chat with SpecificUin "u1"
                // and the user with SpecificUin "c1"; values already set are not rewritten.
                if (ch.SpecificUin != cp.Uin)
                    eqNameItem.UpdatePrimaryIM(ch.WithSpecificUin(cp.Uin));
                if (cp.SpecificUin != ch.Uin)
                    contact.UpdatePrimaryIM(cp.WithSpecificUin(ch.Uin));
            }
        }

        #endregion

        #region Users

        /// <summary>
        /// Reads all users with the Graph delta query, page by page, downloading each user's photo,
        /// and stores the final delta link for RunUsersRtm.
        /// </summary>
        private async Task<IEnumerable<TeamsUser>> GetTeamsUsers(IItemSynchronizeContext<ContactItem> synchronizeContext, CancellationToken cancellationToken)
        {
            // Holds the last page received, whose delta link is saved after the loop.
            Microsoft.Graph.Users.Delta.DeltaGetResponse response = null;
            string nextToken = null;
            // Set when Graph rejects the delta link, forcing one more iteration even though
            // nextToken is null.
            bool invalidLink = false;
            var users = new List<TeamsUser>();
            synchronizeContext?.UpdateStatus(Teams_base.SyncTeamsUsers, string.Empty);
            do
            {
                try
                {
                    // Without a next link the request starts from the plain delta endpoint, so
                    // this always reads the full user list rather than resuming from the stored
                    // token.
                    response = await ((nextToken == null ? Client.Users.Delta : new Microsoft.Graph.Users.Delta.DeltaRequestBuilder(nextToken, Client.RequestAdapter))
                        .ToGetRequestInformation())
                        .GetAsync<Microsoft.Graph.Users.Delta.DeltaGetResponse>(Client, cancellationToken).ConfigureAwait(false);

                    // An empty page ends paging even if Graph sent a next link.
                    nextToken = response.Value.Count > 0 ? response.OdataNextLink : null;
                    invalidLink = false;
                    if (response.Value.Count > 0)
                    {
                        // The estimate is per page, and progress is reset to zero for each page.
                        synchronizeContext.ItemCountEstimate = response.Value.Count;
                    }
                    synchronizeContext.Progress = 0;

                    // Users without a display name are skipped and never become contacts.
                    using var enumerator = response.Value.Where(u => !string.IsNullOrEmpty(u.DisplayName)).GetEnumerator();

                    // One user at a time, will notify the given progress.
                    while (enumerator.MoveNext())
                    {
                        var user = enumerator.Current;
                        synchronizeContext.UpdateStatus(string.Format(Teams_base.SyncUser, user.DisplayName), string.Empty);
                        // Photo stream
                        var byteArray = await TryGetUserAvatar(user.Id, cancellationToken).ConfigureAwait(false);
                        users.Add(new TeamsUser(user.Id, user.DisplayName ?? string.Empty, user.Mail, byteArray));
                        // Increase Progress.
                        synchronizeContext.Progress += 1;
                        // Progress is flushed after every user so long photo downloads show steady
                        // advance.
                        synchronizeContext.FlushProgress();
                    }
                }
                catch (Microsoft.Graph.Models.ODataErrors.ODataError e)
                when (e.Error?.Message == "Invalid deltaLink.")
                {
                    // The delta link expired (usually lasts a few days).
                    // We reset it and fetch all users again.
                    TeamsConfiguration.UsersDeltaToken = null;
                    // The loop repeats the same request after clearing the stored token.
                    invalidLink = true;
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw;
                }
            } while (nextToken != null || invalidLink);

            // The last page is expected to hold the delta link; RunUsersRtm does nothing while
            // this stays empty.
            TeamsConfiguration.UsersDeltaToken = response.OdataDeltaLink;

            return users;
        }

        /// <summary>
        /// Downloads a user's photo and returns its bytes, or null when there is no photo or the
        /// request fails for any reason.
        /// </summary>
        private async Task<byte[]> TryGetUserAvatar(string userId, CancellationToken cancellationToken)
        {
            try
            {
                // The stream is disposed when the method exits, after its content has been copied.
                using var stream = await Client.Users[userId].Photo.Content.GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
                if (stream != null)
                {
                    using var ms = new ScatteredMemoryStream();
                    // Copies with a 64 KiB buffer into a memory stream, then into a single array.
                    await stream.CopyToAsync(ms, 65536).ConfigureAwait(false);
                    return ms.ToArray();
                }
            }
            catch (Exception)
            {
                // The user does not have a photo.
            }
            // Reached when Graph returns no stream or any exception was caught above.
            return null;
        }

        /// <summary>
        /// Convert a team users collection to <see cref="RenriVel.Storage.Application.Contact.ContactItem"/>
        /// collection.
        /// </summary>
        /// <param name="users">The team users.</param>
        private IEnumerable<ContactItem> ConvertUsers(IEnumerable<TeamsUser> users)
        {
            foreach (var user in users)
            {
                var item = ConvertUser(user);

                yield return item;
            }
        }

        /// <summary>
        /// Convert a user to <see cref="RenriVel.Storage.Application.Contact.ContactItem"/>.
        /// </summary>
        /// <param name="user">The team user.</param>
        private ContactItem ConvertUser(TeamsUser user)
        {
            // One Teams IM entry of type Contact; the user id appears twice, and the second value
            // is the specific uin that ConvertChat and CheckContactSpecialIds later point at a
            // one-on-one chat.
            var im = new[]
            {
                new ContactIM(
                        user.DisplayName,
                        IMType.Teams,
                        user.Id,
                        string.Empty,
                        user.Id,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        null,
                        null,
                        0,
                        IMContactType.Contact,
                        ChatNotificationsType.None,
                        null,
                        null,
                        ChatVisibility.Show,
                        ContactChatFlags.None,
                        ChatChannelActionType.None)
            };

            // The display name fills the two name fields the chat contacts also use, and FileAs
            // below, which CheckContactSpecialIds matches on.
            var cn = new RenriVel.Contact.ContactName(
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                user.DisplayName,
                user.DisplayName,
                string.Empty,
                string.Empty
            );
            // A public person contact carrying only the display name, IM entry and avatar; every
            // other field is empty or default.
            var ci = new ContactComposer(
                ContactType.Contact,
                Gender.Unknown,
                new DateTime(),
                cn,
                user.DisplayName,
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                null,
                null,
                null,
                im,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                null,
                null,
                user.Avatar,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                new DateTime(),
                string.Empty,
                string.Empty,
                new DateTime(),
                new DateTime(),
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                new ContactClass(StandardContactClass.Public));

            //we don't use the contact.ComponentUid as UniqueId cause when we do a Sync for the first time
            //we can't be sure if the UniqueId is set to the ComponentUid.
            var item = new ContactItem(ci, new UniqueId(user.Id), new VersionId(user.GetVersionId()));

            ci.AvatarHash = item.AvatarHash;
            // A null mail leaves the contact's primary address unset.
            if (user.Mail != null)
                item.PrimaryEmailAddress = user.Mail;

            return item;
        }

        /// <summary>
        /// Update <see cref="RenriVel.Storage.Application.Contact.ContactItem"/> data.
        /// </summary>
        private void UpdateUser(ContactItem contact, TeamsUser user)
        {
            // All changes to the contact happen between BeginUpdate and EndUpdate.
            contact.BeginUpdate();
            if (user.Mail != null)
                contact.PrimaryEmailAddress = user.Mail;

            // Name, IM display name and version change only when the caption differs, so a renamed
            // user gets a new version id.
            if (contact.Caption != user.DisplayName)
            {
                contact.FileAs = user.DisplayName;
                contact.Name = new RenriVel.Contact.ContactName(
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    user.DisplayName,
                    user.DisplayName,
                    string.Empty,
                    string.Empty
                );
                // The primary IM is replaced by removing it and adding a copy with the new display
                // name.
                var im = contact.PrimaryIM;
                contact.InstantMessengers.Remove(im);
                contact.InstantMessengers.Add(im.WithDisplayName(user.DisplayName));
                contact.DataObject.VersionId = new VersionId(user.GetVersionId());
            }
            // The avatar and its hash are always overwritten, including with null.
            contact.Avatar = user.Avatar;
            contact.AvatarHash = user.AvatarHash;
            contact.EndUpdate();

            // Update normal user avatar when the respective contact avatar changes.
            var im1 = contact.PrimaryIM;
            // A specific uin different from the uin marks a link to another contact, which gets
            // the same avatar.
            if (im1.SpecificUin != im1.Uin)
            {
                var normalUserItem = FindContact(im1.SpecificUin);
                if (normalUserItem != null)
                {
                    normalUserItem.BeginUpdate();
                    normalUserItem.Avatar = user.Avatar;
                    normalUserItem.AvatarHash = user.AvatarHash;
                    normalUserItem.EndUpdate();
                }
            }

            // Update current user avatar.
            if (user.Id == TeamsAccount.UserUin && TeamsConfiguration.AvatarHash != contact.AvatarHash)
            {
                // When the user is the account owner and the hash changed, the configuration takes
                // the new avatar and the account is notified.
                TeamsConfiguration.Avatar = contact.Avatar;
                TeamsConfiguration.AvatarHash = contact.AvatarHash;
                TeamsAccount.OnOwnAvatarChanged();
            }
        }

        /// <summary>
        /// Returns the Base64 text of the input's SHA-1 digest, 28 characters long, or null for
        /// null input.
        /// </summary>
        string ComputeHash(byte[] input)
        {
            if (input == null)
                return null;
            using (var sha = SHA1.Create())
            {
                var hash = sha.ComputeHash(input);
                return Convert.ToBase64String(hash);
            }
        }

        #endregion

        #region Chats

        /// <summary>
        /// Reads every group and one-on-one chat the user belongs to, then appends a fixed notes
        /// chat for the user.
        /// </summary>
        private async Task<IEnumerable<TeamsChat>> GetChats(IItemSynchronizeContext<ContactItem> synchronizeContext, CancellationToken cancellationToken)
        {
            string nextLink = null;
            var channelsList = new List<TeamsChat>();
            synchronizeContext.UpdateStatus(Teams_base.SyncChats, string.Empty);
            synchronizeContext.Progress = 0;
            // Progress here counts from 0 to 1 for the whole chat fetch, not per chat.
            synchronizeContext.ItemCountEstimate = 1;
            synchronizeContext.FlushProgress();
            do
            {
                // Follows next links page by page with members and last message preview expanded,
                // as MapToTeamChat needs.
                var response = await ((nextLink == null ? Client.Chats : new Microsoft.Graph.Chats.ChatsRequestBuilder(nextLink, Client.RequestAdapter))
                                            .ToGetRequestInformation()
                                            .WithExpand("members", "lastMessagePreview")
                                            .WithFilter("chatType eq 'group' or chatType eq 'oneOnOne'"))
                                            .GetAsync<ChatCollectionResponse>(Client, cancellationToken).ConfigureAwait(false);
                // An empty page ends paging even if a next link is present.
                nextLink = response.Value.Count > 0 ? response.OdataNextLink : null;

                using var enumerator = response.Value.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var chat = enumerator.Current;
                    var viewPoint = chat.Viewpoint;
                    // Hidden chats are skipped, as are chats whose member list is present but
                    // lacks the account user; a chat with no member list is kept.
                    if (viewPoint is { IsHidden: true } || chat.Members != null && !chat.Members.Any(m => m.GetUserId() == TeamsAccount.UserUin))
                    {
                        continue;
                    }

                    var item = await MapToTeamChat(chat, cancellationToken).ConfigureAwait(false);
                    channelsList.Add(item);
                }
            } while (nextLink != null);

            // Notes "saved chat"
            var name = TeamsAccount.TeamsConfiguration.UserName ?? "You";
            // Every date of the notes chat is DateTime.MinValue converted to UTC.
            var time = new DateTime().ToUniversalTime();
            // The notes chat has the fixed id "48:notes" and is added on every pass, so
            // CheckRemovedChats never removes it.
            var notes = new TeamsChat("48:notes", name, name, time, time, null, IMContactType.Chat, StandardContactClass.Public, time);
            // The notes chat lists the user as its only member when the user id is known, which
            // makes ConvertChat treat it as a self chat.
            if (!TeamsAccount.UserUin.IsNullOrEmpty())
                notes.Members.Add(new RenriVel.Protocols.Teams.Membership("", TeamsAccount.UserUin, name));
            channelsList.Add(notes);

            synchronizeContext.Progress = 1;
            synchronizeContext?.FlushProgress();

            return channelsList;
        }

        /// <summary>
        /// Builds a TeamsChat from a Graph chat, choosing its caption, member list, contact class
        /// and read state.
        /// </summary>
        private async Task<TeamsChat> MapToTeamChat(Microsoft.Graph.Models.Chat chat, CancellationToken cancellationToken)
        {
            // The topic is the caption when set; in that case no members are collected, so the
            // resulting contact gets no MEMBER links.
            var name = chat.Topic;
            // The last message time comes from the expanded preview, or DateTime.MinValue without
            // one.
            var lastMessageDate = chat.LastMessagePreview?.CreatedDateTime?.UtcDateTime ?? DefaultDateTimeUtc;
            // One-on-one chats become Chat contacts; every other chat type becomes Multichat.
            var contactType = chat.ChatType == ChatType.OneOnOne ? IMContactType.Chat : IMContactType.Multichat;

            var members = new List<Membership>();

            // Members are read only when the member list was returned and is not empty.
            if (chat.Members?.Count > 0)
            {
                // Chat caption.
                if (contactType == IMContactType.Multichat && chat.Members.Count == 1)
                {
                    // Use current account name, the chat caption is not accessible otherwise.
                    name = TeamsConfiguration.UserName ?? "";
                    var member = chat.Members.First();
                    members.Add(new Membership(member.Id ?? string.Empty, member.GetUserId(), name));
                }
                else if (name.IsNullOrEmpty())
                {
                    // No caption for the channel.
                    var otherMembers = chat.Members
                        .Where(m => m.GetUserId() != TeamsConfiguration.UserId);
                    foreach (var member in otherMembers)
                    {
                        var userName = await GetMemberDisplayNameAsync(member, chat, cancellationToken).ConfigureAwait(false);
                        members.Add(new Membership(member.Id ?? string.Empty, member.GetUserId(), userName));
                    }
                    // Example: a chat without topic whose other members are named "A" and "B" gets
                    // the caption "A, B".
                    name = string.Join(", ", members.Select(m => m.DisplayName));
                }
            }

            // A chat with no member list counts as one the user belongs to; otherwise the account
            // user must be among its members.
            var isMemberOfChat = !(chat.Members?.Count > 0) || chat.Members.Any(m => m.GetUserId() == TeamsAccount.UserUin);

            if (name.IsNullOrEmpty())
            {
                // We can't obtain the caption of certain users, but we can obtain the last sender's name.
                if (chat.LastMessagePreview?.From?.User?.DisplayName.IsNullOrEmpty() is false)
                {
                    name = chat.LastMessagePreview.From.User.DisplayName;
                }
            }
            // The read time comes from the user's viewpoint and stays null when Graph sends none.
            DateTime? lastReadDateTime = chat.Viewpoint?.LastMessageReadDateTime?.UtcDateTime;
            var date = chat.LastUpdatedDateTime?.UtcDateTime ?? DefaultDateTimeUtc;

            // Chats the user is not a member of are stored with the External class.
            var contactClass = isMemberOfChat ? StandardContactClass.Public : StandardContactClass.External;
            // The description and two optional fields are left null; the id becomes the contact's
            // unique id in ConvertChat.
            var item = new TeamsChat(chat.Id, name, null, chat.CreatedDateTime?.UtcDateTime ?? DefaultDateTimeUtc, date, null, contactType, contactClass, lastMessageDate, null, lastReadDateTime);
            item.Members.AddRange(members);

            return item;
        }

        /// <summary>
        /// Finds a name for a chat member: its own display name first, then one taken from chat
        /// messages for external member types, else a fixed label.
        /// </summary>
        private async Task<string> GetMemberDisplayNameAsync(ConversationMember member, Microsoft.Graph.Models.Chat chat, CancellationToken cancellationToken)
        {
            // A member with a display name needs no further lookup.
            if (!member.DisplayName.IsNullOrEmpty())
                return member.DisplayName;
            // Microsoft account members are identified by their user id; the name comes from the
            // last message preview if they sent it, or else from recent messages.
            if (member.OdataType == "#microsoft.graph.microsoftAccountUserConversationMember")
            {
                // The GetMember API method does not support this member type.
                // However we can obtain an external user id from a chat message.
                var id = member.GetUserId();
                // The preview's sender is checked first because it costs no extra request.
                if (id != null && chat.LastMessagePreview?.From?.User?.Id == id)
                {
                    return $"{chat.LastMessagePreview.From.User.DisplayName} (External)";
                }
                else if (id != null)
                {
                    // Falls back to the raw id when no recent message from that user is found.
                    var externalUid = await GetExternalUserName(chat.Id, id, cancellationToken);
                    return $"{externalUid ?? id} (External)";
                }
                // With no id the member is labelled only as external.
                return "External";
            }
            else if (member.OdataType == "#microsoft.graph.skypeUserConversationMember")
            {
                // The GetMember API method does not support this member type.
                // However we can obtain an external user id from a chat message.
                var id = member.BackingStore.Get<string>("skypeId");
                if (id != null && chat.LastMessagePreview?.From?.User?.Id == id)
                {
                    return $"{chat.LastMessagePreview.From.User.DisplayName} (External)";
                }
                else if (id != null)
                {
                    var externalUid = await GetExternalUserName(chat.Id, id, cancellationToken);
                    return $"{externalUid ?? id} (External)";
                }
                return "External";
            }
            else if (member.OdataType == "#microsoft.graph.aadUserConversationMember")
            {
                // The GetMember API method does not support this member type.
                // However there is no way to extract an external user name.
                return "External";
            }
            // Any other member type is labelled "Unknown".
            return "Unknown";
        }

        /// <summary>
        /// Returns the display name of the first of the chat's latest 50 messages sent by the given
        /// user, or null when none of them is.
        /// </summary>
        private async Task<string> GetExternalUserName(string chatId, string userId, CancellationToken cancellationToken)
        {
            // Only one page of at most 50 messages is read.
            var response = await Client.Chats[chatId].Messages.GetAsync((c) => c.QueryParameters.Top = 50, cancellationToken);
            var msg = response?.Value?.FirstOrDefault(m => ((m?.From as IdentitySet)?.User as Identity)?.Id == userId);
            return msg?.From?.User?.DisplayName;
        }

        /// <summary>
        /// Convert a team chats collection to <see cref="RenriVel.Storage.Application.Contact.ContactItem"/>
        /// collection.
        /// </summary>
        /// <param name="chats">The team chat collection.</param>
        private IEnumerable<ContactItem> ConvertChats(IEnumerable<TeamsChat> chats)
        {
            foreach (var chat in chats)
            {
                // Conversion is lazy; each chat is converted when the caller enumerates it.
                yield return ConvertChat(chat);
            }
        }

        /// <summary>
        /// Convert a team chats to <see cref="RenriVel.Storage.Application.Contact.ContactItem"/>.
        /// </summary>
        /// <param name="chat">The team chat.</param>
        internal ContactItem ConvertChat(TeamsChat chat)
        {
            // MEMBER links collected from chat members that already exist as contacts.
            var uris = new List<RenriVel.Contact.ContactHomepage>();
            // The chat's own id is the default for the specific uin when no other member contact
            // is chosen.
            var normalUin = chat.Id;
            byte[] avatarBytes = null;
            string avatarHash = null;
            foreach (var member in chat.Members)
            {
                // Members unknown to the folder get no MEMBER link.
                var item = FindContact(member.UserId);
                if (item != null)
                {
                    // Each link keeps the contact's component uid as URL and the chat membership
                    // id as its third value.
                    uris.Add(new RenriVel.Contact.ContactHomepage(item.ComponentUid, "MEMBER", member.MemberId));
                    // If contact type personal get normal member uin
                    if (chat.ContactType == IMContactType.Chat)
                    {
                        // One on one chat
                        if (chat.Members.Count > 1)
                        {
                            // In a one-on-one chat the member whose FileAs equals the chat caption
                            // is taken as the other person, and its uin becomes the specific uin.
                            if (item.FileAs == chat.Name)
                                normalUin = item.PrimaryIM.Uin;
                        }
                        else // Self chat
                        {
                            // A single-member one-on-one chat, such as the notes chat, points at
                            // the account user.
                            normalUin = TeamsConfiguration.UserId ?? chat.Id;
                        }
                    }
                }
                else if (chat.ContactType == IMContactType.Chat && member.UserId != null && member.UserId != chat.Id && member.UserId != TeamsAccount.UserUin)
                {
                    // A member with no contact can still supply the other person's id, as long as
                    // it is neither the chat id nor the account user.
                    normalUin = member.UserId;
                }
            }

            // Only one-on-one chats link back from the user contact; group chats, teams and
            // channels skip this.
            if (chat.ContactType == IMContactType.Chat)
            {
                var item = FindContact(normalUin);
                if (item != null)
                {
                    // The user contact's specific uin is pointed at this chat, and the chat
                    // contact takes the user's avatar; both happen only when the link is new.
                    if (item.PrimaryIM?.SpecificUin != chat.Id)
                    {
                        var im = item.PrimaryIM;
                        item.BeginUpdate();
                        item.UpdatePrimaryIM(im.WithSpecificUin(chat.Id));
                        item.EndUpdate();
                        avatarBytes = item.Avatar;
                        avatarHash = item.AvatarHash;
                    }
                }
            }
            // The last read time becomes a string of whole milliseconds, or null when the chat has
            // no read time.
            var lr = chat.LastReadTime != null ? ((long)Timestamp.Parse(chat.LastReadTime.Value).TimeSpan.TotalMilliseconds).ToString() : null;
            ContactIM[] instantMessengers = new []
            {
                new ContactIM(
                        chat.Name,
                        IMType.Teams,
                        chat.Id,
                        string.Empty,
                        normalUin,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        chat.LastMessageId,
                        lr,
                        0,
                        chat.ContactType,
                        RenriVel.Contact.ChatNotificationsType.Default,
                        null,
                        null,
                        ChatVisibility.Show,
                        chat.IsArchived ? ContactChatFlags.IsArchived : ContactChatFlags.None,
                        ChatChannelActionType.None)
            };
            var cn = new RenriVel.Contact.ContactName(
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                chat.Name,
                chat.Name,
                string.Empty,
                string.Empty
            );
            // Chats, teams and channels are all stored as distribution lists carrying the MEMBER
            // links, IM entry, avatar, creation and update dates and the contact class.
            var ci = new ContactComposer(
                ContactType.DistributionList,
                Gender.Unknown,
                new DateTime(),
                cn,
                chat.Name,
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                uris,
                null,
                null,
                instantMessengers,
                string.Empty,
                chat.Description,
                string.Empty,
                string.Empty,
                null,
                null,
                null,
                avatarBytes,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                new DateTime(),
                string.Empty,
                string.Empty,
                chat.Created,
                chat.Updated,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                new ContactClass(chat.ContactClass));

            // The unique id is the chat id and the version is the update time in "u" format,
            // matching the selectors in SynchronizeAsync.
            var contactItem = new ContactItem(ci, new UniqueId(chat.Id), new VersionId(chat.Updated.ToString("u")))
            {
                LastSend = chat.LastMessageTime,
                AvatarHash = avatarHash
            };

            return contactItem;
        }

        /// <summary>
        /// Update <see cref="RenriVel.Storage.Application.Contact.ContactItem"/> data.
        /// </summary>
        private void UpdateChat(ContactItem contact, TeamsChat chat)
        {
            // Updates read state, name, archive flag, class and MEMBER links of an existing chat
            // contact inside one BeginUpdate/EndUpdate pair.
            contact.BeginUpdate();
            var initialInfo = contact.PrimaryIM;
            var updatedInfo = initialInfo;
            // Update LastSend
            if ((chat.LastReadTime ?? contact.LastSend) < chat.LastMessageTime)
            {
                // Example: last read at 10:00 and last message at 10:05 mark the chat unread (-1)
                // with the read time stored; without a read time the stored LastSend is compared
                // instead.
                var lr = chat.LastReadTime != null ? ((long)Timestamp.Parse(chat.LastReadTime.Value).TimeSpan.TotalMilliseconds).ToString() : null;
                contact.LastSend = chat.LastMessageTime;
                // LastSend moves forward to the newest message time only in this branch.
                updatedInfo = updatedInfo.WithUnreadCount(-1)
                                         .WithLastRead(lr);
            }
            else
            {
                // Otherwise the chat counts as read, and the stored read time is cleared.
                updatedInfo = updatedInfo.WithUnreadCount(0)
                                         .WithLastRead(null);
            }

            // Update name.
            if (contact.Caption != chat.Name)
            {
                contact.FileAs = chat.Name;
                contact.Name = new RenriVel.Contact.ContactName(
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    chat.Name,
                    chat.Name,
                    string.Empty,
                    string.Empty
                );

                // A version change is recorded only when the caption changes.
                contact.DataObject.VersionId = new VersionId(chat.Updated.ToString("u"));

                updatedInfo = updatedInfo.WithDisplayName(chat.Name);
            }

            // Update archived state.
            if (chat.IsArchived)
                updatedInfo = updatedInfo.WithFlags(updatedInfo.Flags | ContactChatFlags.IsArchived);
            else
                updatedInfo = updatedInfo.WithFlags(updatedInfo.Flags & ~ContactChatFlags.IsArchived);

            // A changed membership status, such as leaving a chat, moves the contact between
            // Public and External.
            if (contact.PrivacyClass.Class != chat.ContactClass)
                contact.PrivacyClass = new RenriVel.Contact.ContactClass(chat.ContactClass);

            // Maps each member contact's component uid to its membership id; members without a
            // contact are dropped, and two memberships resolving to the same contact would make
            // Add throw.
            var members = new Dictionary<string, string>();
            foreach (var team in chat.Members)
            {
                var member = FindContact(team.UserId);
                if (member != null)
                {
                    members.Add(member.ComponentUid, team.MemberId);
                }
            }

            // Update members.
            if (!contact.URIs.Select(h => h.Url).ToHashSet().SetEquals(members.Keys))
            {
                // The links are rebuilt only when the set of component uids differs; a change in
                // membership ids alone keeps the old links.
                contact.URIs.Clear();
                foreach (var member in members)
                    contact.URIs.Add(new RenriVel.Contact.ContactHomepage(member.Key, "MEMBER", member.Value));

            }

            // Update chat status.
            if (initialInfo != updatedInfo)
            {
                // The primary IM is written back only when some field above produced a different
                // value.
                contact.UpdatePrimaryIM(updatedInfo);
            }
            contact.EndUpdate();
        }

        /// <summary>
        /// Looks up a contact by unique id in the account's contacts folder, returning null for a
        /// null or empty id.
        /// </summary>
        private ContactItem FindContact(string uin)
        {
            if (string.IsNullOrEmpty(uin))
                return null;
            return TeamsAccount.ContactsFolder.ContactItems.FindItemByUniqueId(uin);
        }

        #endregion

        #region Teams

        /// <summary>
        /// Returns one Room entry per joined team followed by its channels as TeamChannel entries;
        /// the progress context is optional, since RunTeamsRtm passes null.
        /// </summary>
        private async Task<IEnumerable<TeamsChat>> GetTeams(IItemSynchronizeContext<ContactItem> synchronizeContext, CancellationToken cancellationToken)
        {
            synchronizeContext?.UpdateStatus(Teams_base.SyncTeams, string.Empty);
            // Only the first page of joined teams is read.
            var teams = await Client.Me.JoinedTeams.GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
            var channelsList = new List<TeamsChat>();
            if (synchronizeContext != null)
            {
                // Progress counts teams; each chunk adds its size.
                synchronizeContext.ItemCountEstimate = teams.Value.Count;
                synchronizeContext.Progress = 0;
                synchronizeContext.FlushProgress();
            }

            // To be safe, we limit batches to 6.
            foreach (var chunk in teams.Value.Chunk(6))
            {
                // Chunks are processed one after another, each yielding its teams and their
                // visible channels.
                var steps = await GetTeamsChunk(chunk, cancellationToken).ConfigureAwait(false);
                channelsList.AddRange(steps);

                if (synchronizeContext != null)
                {
                    synchronizeContext.Progress += chunk.Length;
                    synchronizeContext.FlushProgress();
                }
            }

            return channelsList;
        }

        /// <summary>
        /// Fetches batch data for a chunk of teams, then turns each team's data into entries,
        /// keeping team entries ahead of their channels.
        /// </summary>
        private async Task<IEnumerable<TeamsChat>> GetTeamsChunk(IReadOnlyList<Team> chunk, CancellationToken cancellationToken)
        {
            var channelsList = new List<TeamsChat>();
            // Team entries are added to the list while the batches are built, before any channel
            // is processed.
            var batchSteps = await GetTeamsBatchResponse(chunk, channelsList, cancellationToken).ConfigureAwait(false);

            foreach (var step in batchSteps)
                await ProcessTeamBatchStep(step, channelsList, cancellationToken).ConfigureAwait(false);
            return channelsList;
        }

        /// <summary>
        /// Sends one Graph batch per team with three requests: members, channels and team details,
        /// each keyed by a fresh GUID so its response can be picked out.
        /// </summary>
        private async Task<List<TeamBatchStep>> GetTeamsBatchResponse(IReadOnlyList<Team> chunk, List<TeamsChat> channelsList, CancellationToken cancellationToken)
        {
            var batchSteps = new List<TeamBatchStep>();
            // 3 requests per team.
            foreach (var team in chunk)
            {
                // Private teams become Private entries, all others Public.
                var teamType = team.Visibility == TeamVisibilityType.Private ? StandardContactClass.Private : StandardContactClass.Public;
                // The team's update time is the fetch time, and its archive flag is first taken
                // from the joined-teams data, then refined from the details response.
                var teamItem = new TeamsChat(team.Id, team.DisplayName, null, team.CreatedDateTime?.UtcDateTime ?? DefaultDateTimeUtc, DateTime.UtcNow, null, IMContactType.Room, teamType, DefaultDateTimeUtc, null, null, team.IsArchived ?? false);
                channelsList.Add(teamItem);

                var membersRequest = Client.Teams[team.Id].Members.ToGetRequestInformation();
                var membersRequestId = Guid.NewGuid().ToString();
                var channelsRequest = Client.Teams[team.Id].Channels.ToGetRequestInformation(config =>
                {
                    // Only the listed channel fields are requested, which include the membership
                    // type used to tell private channels apart.
                    config.QueryParameters.Select = new[] { "id", "description", "displayName", "createdDateTime", "memberShipType", "tenantId" };
                }); // Expand is not supported.
                var channelsRequestId = Guid.NewGuid().ToString();
                var teamRequest = Client.Teams[team.Id].ToGetRequestInformation();
                var teamDetailsRequestId = Guid.NewGuid().ToString();

                var requests = new Dictionary<string, RequestInformation>
                {
                    { membersRequestId, membersRequest },
                    { channelsRequestId, channelsRequest },
                    { teamDetailsRequestId, teamRequest }
                };

                // The three requests travel in one batch; the teams of a chunk are still sent one
                // batch at a time.
                var batchResponse = await batchProcessor.GetBatchResponse(Client, requests, cancellationToken).ConfigureAwait(false);

                // Each response is mapped by its request id to the expected Graph type.
                var membersRespone = await batchProcessor.MapResponse<ConversationMemberCollectionResponse>(batchResponse[membersRequestId]).ConfigureAwait(false);
                var channelsResponse = await batchProcessor.MapResponse<ChannelCollectionResponse>(batchResponse[channelsRequestId]).ConfigureAwait(false);
                var teamDetailsRespone = await batchProcessor.MapResponse<Team>(batchResponse[teamDetailsRequestId]).ConfigureAwait(false);
                var step = new TeamBatchStep(teamItem, membersRespone, channelsResponse, teamDetailsRespone);
                batchSteps.Add(step);
            }

            return batchSteps;
        }

        /// <summary>
        /// Turns one team's batch data into channel entries and adds each kept channel as a
        /// membership of the team, so ConvertChat links the team to its channels.
        /// </summary>
        private async Task ProcessTeamBatchStep(TeamBatchStep step, List<TeamsChat> channelsList, CancellationToken cancellationToken)
        {
            var channelsResponse = step.ChannelsResponse;
            var membersResponse = step.MembersResponse;
            var teamDetailsRespone = step.TeamDetailsResponse;

            // The details response decides the archive flag; a missing value means not archived.
            step.Team.IsArchived = teamDetailsRespone.IsArchived ?? false;

            var privateChannels = new List<TeamsChat>();
            foreach (var channel in channelsResponse.Value)
            {
                // Every channel starts with the team's full member list and the team id as parent.
                var item = MapToTeamChat(channel, membersResponse.Value, step.Team.Id);

                // Private channels are held back until their own members are known.
                if (item.ContactClass == StandardContactClass.Private)
                {
                    privateChannels.Add(item);
                    continue;
                }

                channelsList.Add(item);

                // The membership holds the channel id as user id, which ConvertChat and UpdateChat
                // resolve to the channel's contact.
                step.Team.Members.Add(new Membership(string.Empty, item.Id, item.Name));
            }

            // HACK for teams private channels
            // To be safe, we limit batches to 20
            var channelsWithMembers = new List<TeamsChat>();
            // Member lists of private channels are requested in batches of at most 20.
            foreach (var chunk in privateChannels.Chunk(20))
            {
                var privateChannelMembers = await GetPrivateChannels(step.Team.Id, chunk, cancellationToken).ConfigureAwait(false);
                channelsWithMembers.AddRange(privateChannelMembers);
            }
            // Only private channels that include the account user reach this point.
            foreach (var privateChannel in channelsWithMembers)
            {
                channelsList.Add(privateChannel);
                step.Team.Members.Add(new Membership(string.Empty, privateChannel.Id, privateChannel.Name));
            }
        }

        /// <summary>
        /// Fetches member lists for private channels in one batch and returns only the channels the
        /// account user belongs to, with their members replaced by the channel's own.
        /// </summary>
        private async Task<List<TeamsChat>> GetPrivateChannels(string teamId, IReadOnlyList<TeamsChat> privateChannels, CancellationToken cancellationToken)
        {
            var requests = new Dictionary<string, RequestInformation>();
            var steps = new Dictionary<string, TeamsChat>();
            var result = new List<TeamsChat>();

            foreach (var channel in privateChannels)
            {
                // Each request id maps back to its channel through the steps dictionary.
                var membersRequest = Client.Teams[teamId].Channels[channel.Id].Members.ToGetRequestInformation();
                var requestId = Guid.NewGuid().ToString();
                requests.Add(requestId, membersRequest);
                steps.Add(requestId, channel);
            }

            var batchResponse = await batchProcessor.GetBatchResponse(Client, requests, cancellationToken).ConfigureAwait(false);
            foreach (var response in batchResponse)
            {
                var memberResponse = await batchProcessor.MapResponse<ConversationMemberCollectionResponse>(response.Value).ConfigureAwait(false);
                // Responses are matched by request id, so their order in the batch does not
                // matter.
                var teamChat = steps[response.Key];
                if (memberResponse?.Value != null)
                {
                    // The team members copied in MapToTeamChat are replaced with the channel's own
                    // members.
                    teamChat.Members.Clear();
                    teamChat.Members.AddRange(memberResponse.Value.Select(m => new Membership(m.Id, m.GetUserId(), m.DisplayName ?? string.Empty)));
                    // A channel whose response has no member list, or whose list lacks the account
                    // user, is dropped.
                    if (teamChat.Members.Any(m => m.UserId == TeamsAccount.UserUin))
                    {
                        result.Add(teamChat);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a TeamChannel entry for a channel, with the given team members and parent team
        /// id.
        /// </summary>
        internal TeamsChat MapToTeamChat(Microsoft.Graph.Models.Channel channel, List<ConversationMember> members, string parentId)
        {
            var teamType = channel.MembershipType == ChannelMembershipType.Private ? StandardContactClass.Private : StandardContactClass.Public;
            // Update and last message times are DefaultDateTimeUtc, which RunTeamsRtm detects to
            // compare fields instead of dates.
            var item = new TeamsChat(channel.Id, channel.DisplayName, channel.Description, channel.CreatedDateTime?.UtcDateTime ?? DefaultDateTimeUtc, DefaultDateTimeUtc, null, IMContactType.TeamChannel, teamType, DefaultDateTimeUtc, parentId);
            // Missing member ids and names become empty strings; user ids may stay null.
            item.Members.AddRange(members.Select(m => new Membership(m.Id ?? string.Empty, m.GetUserId(), m.DisplayName ?? string.Empty)));

            return item;
        }

        #endregion

        #region Compare

        /// <summary>
        /// Tells whether a stored channel contact differs from a fetched channel in name or
        /// members, for entries that carry no usable update time.
        /// </summary>
        internal static bool NeedsTeamUpdate(ContactItem contact, TeamsChat team)
        {
            // A renamed channel always needs an update.
            if (team.Name != contact.FileAs)
            {
                return true;
            }

            // A different number of MEMBER links than members means the member set changed.
            if (team.Members.Count != contact.URIs.Count)
            {
                return true;
            }

            // Member links are resolved through the account's home contact folder, found from the
            // contact's own folder.
            var items = ((TeamsAccount)contact.Folder.Account).GetHomeFolder(FolderType.Contact).ContactItems;
            foreach (var member in contact.URIs)
            {
                // A link whose component uid no longer resolves counts as a change.
                var item = items.FindItemByComponentUid(member.Url);
                if (item == null)
                {
                    return true;
                }

                // Each linked contact's uin must appear among the fetched members' user ids.
                if (!team.Members.Any(m => m.UserId == item.PrimaryIM.Uin))
                {
                    return true;
                }
            }

            // Example: name unchanged, three links and three members, each link resolving to a
            // contact whose uin is a member's user id, so no update is done.
            return false;
        }

        #endregion

        /// <summary>
        /// Holds one team's entry and its three batch responses between fetching and processing.
        /// </summary>
        private record TeamBatchStep(TeamsChat Team, ConversationMemberCollectionResponse MembersResponse, ChannelCollectionResponse ChannelsResponse, Team TeamDetailsResponse);

        #endregion
    }
}
