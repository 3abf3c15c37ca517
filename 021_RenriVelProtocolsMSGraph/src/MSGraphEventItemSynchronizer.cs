/*
 * Keeps calendar events in step between local schedule storage and Microsoft Graph calendars, in
 * both directions. Downloads run a delta query per calendar, fetch full events in batches, load
 * attachments and turn each Graph event into one or more local EventItems. Uploads either post a
 * new event, patch an existing one, or send an accept, tentative or decline reply when the account
 * is only an attendee. After the main write they reconcile attachments and refresh the stored
 * version. Recurring series and their overridden occurrences go through a shared occurrence
 * handler, which tracks pending occurrence deletions between the modification check and the
 * upload.
 */
using RenriVel.Attachments;
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Itip;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Schedule.Query;
using Microsoft.Graph.Models;
using OnlineMeetingInfo = RenriVel.Accounts.OnlineMeeting.OnlineMeetingInfo;
using Folder = RenriVel.Storage.Application.Folder;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using RenriVel.HtmlConversion;
using System.Threading;
using BooleanAlias = System.Boolean;

namespace RenriVel.Protocols.MSGraph;

/// <summary>
/// Graph synchronizer for calendar events; the base class drives the download and upload passes and
/// calls the overrides below.
/// </summary>
internal class MSGraphEventItemSynchronizer : MSGraphItemSynchronizer<EventItem, IScheduleRepositoryItem, Event>
{
    /// <summary>
    /// Changes to these fields alone do not make a recurring item count as modified for upload,
    /// because IsItemModified ignores them.
    /// </summary>
    private static readonly HashSet<string> LocalOnlyModifiedFields = new(StringComparer.Ordinal)
    {
        "overriddenRecurrenceIds",
        "exceptionRecurrenceIds",
        "start",
        "startUtc",
        "end",
        "endUtc",
        "nextReminder",
        "scheduleReminders",
        "componentDtStamp",
        "componentSequence",
        "lastModified"
    };

    /// <summary>
    /// Shared helper for series occurrences: it resolves occurrence ids, tracks and applies
    /// occurrence deletions, and reads a series' recurrence time zone.
    /// </summary>
    private readonly MSGraphEventOccurrenceHandler occurrenceHandler;

    /// <summary>
    /// Integer extended property that GetSingleItemRequest expands on every fetched event and
    /// CreateEventItem reads back, defaulting to 0.
    /// </summary>
    private readonly ExtendedProperty Sequence = new(PropertyType.Integer,
        new Guid("00062002-0000-0000-C000-000000000046"), 33281);

    public MSGraphEventItemSynchronizer(MSGraphAccount account, WorkerStatus workerStatus) : base(account)
    {
        // The handler gets the request builder through a lambda, so it reads the current builder
        // at call time, plus this class's fetch and conversion methods.
        occurrenceHandler = new MSGraphEventOccurrenceHandler(
            () => UserItemRequestBuilder,
            workerStatus,
            GetSingleItemAsync,
            ConvertFromGraphItem);
    }

    protected override BooleanAlias IsItemModified(Folder folder, RepositoryItemPair<IScheduleRepositoryItem> item,
        IEnumerable<string> modifiedFields)
    {
        // Only recurring series masters get the special rules; single and overridden items use the
        // base check unchanged.
        if (item.Item.Type != RecurringItemType.Recurring)
            return base.IsItemModified(folder, item, modifiedFields);

        // The handler may record an occurrence deletion that needs uploading even when the other
        // changed fields would be ignored.
        if (occurrenceHandler.TrackPendingOccurrenceDeletion(item, modifiedFields, LocalOnlyModifiedFields))
            return true;

        // All() is true when every field is local-only, e.g. {"start","lastModified"}, and the
        // item counts as unchanged. It is also true on an empty list, so a recurring item with no
        // listed fields is never uploaded from here. With {"subject","start"} the base check
        // decides.
        return !modifiedFields.All(LocalOnlyModifiedFields.Contains) &&
               base.IsItemModified(folder, item, modifiedFields);
    }

    /// <summary>
    /// Runs after an upload has been committed; only overridden occurrences need the handler's
    /// follow-up.
    /// </summary>
    protected override async Task AfterUploadCommittedAsync(Folder folder, EventItem item, Event updatedGraphItem,
        CancellationToken cancellationToken)
    {
        if (item.Type != RecurringItemType.Overridden)
            return;

        await occurrenceHandler.AfterOverrideUploadCommittedAsync(folder, item, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Applies an iTIP reply taken from a mail as a Graph accept, tentative or decline. The work
    /// runs through RunRequest, which reports to the completed callback.
    /// </summary>
    internal void PerformImportAsync(ItipMessage result, ItipAction action, ItipOptions options,
        MailItem mail, Action<CompletionEventArgs> completed)
    {
        RunRequest(async (status, cancellationToken) =>
        {
            (string? eventId, bool sendResponse) = await ResolveEventAsync(result, mail, cancellationToken).ConfigureAwait(false);
            // When neither the local match nor the mail's linked event gives an id, nothing is
            // posted.
            if (eventId.IsNullOrEmpty())
                return;

            // A reply goes to the organizer only when the event asks for one and the caller has
            // not set DoNotSendReply.
            bool sendUpdate = sendResponse
                              && !options.Options.HasFlag(ItipProcessingOptions.DoNotSendReply);
            // A whitespace-only comment is sent as no comment.
            string? comment = string.IsNullOrWhiteSpace(options.Comment) ? null : options.Comment;
            await PostReplyAsync(eventId!, action.Type, comment, sendUpdate, null, cancellationToken).ConfigureAwait(false);
        }, CancellationToken.None, OperationPriority.Normal, completed, string.Empty);
    }

    /// <summary>
    /// Posts to the Graph endpoint for the reply type. Any other action type makes no request, and
    /// proposedNewTime is used only for a tentative reply.
    /// </summary>
    private async Task PostReplyAsync(
        string eventId,
        ItipActionType actionType,
        string? comment,
        bool sendResponse,
        Microsoft.Graph.Models.TimeSlot? proposedNewTime,
        CancellationToken cancellationToken)
    {
        if (actionType == ItipActionType.ReplyAccept)
        {
            await UserItemRequestBuilder
                .Events[eventId]
                .Accept
                .PostAsync(new Microsoft.Graph.Users.Item.Events.Item.Accept.AcceptPostRequestBody
                {
                    Comment = comment,
                    SendResponse = sendResponse
                }, cancellationToken: cancellationToken)
                .ConfigureAwait(false);
        }
        else if (actionType == ItipActionType.ReplyTentative)
        {
            var body = new Microsoft.Graph.Users.Item.Events.Item.TentativelyAccept.TentativelyAcceptPostRequestBody
            {
                Comment = comment,
                SendResponse = sendResponse
            };
            // The slot is set only when there is one, so a plain tentative reply carries no
            // proposal.
            if (proposedNewTime is not null)
            {
                body.ProposedNewTime = proposedNewTime;
            }

            await UserItemRequestBuilder
                .Events[eventId]
                .TentativelyAccept
                .PostAsync(body, cancellationToken: cancellationToken)
                .ConfigureAwait(false);
        }
        else if (actionType == ItipActionType.ReplyDecline)
        {
            await UserItemRequestBuilder
                .Events[eventId]
                .Decline
                .PostAsync(new Microsoft.Graph.Users.Item.Events.Item.Decline.DeclinePostRequestBody
                {
                    Comment = comment,
                    SendResponse = sendResponse
                }, cancellationToken: cancellationToken)
                .ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Deletes each event on the server one at a time and blocks on each request, then commits or
    /// reverts that item in the delete context.
    /// </summary>
    protected override void Delete(Protocols.Common.IItemDeleteContext<EventItem> deleteContext, Folder folder, IEnumerable<EventItem> items, CancellationToken cancellationToken)
    {
        foreach (var item in items)
        {
            // Items that were never uploaded have no server id and are committed at once without a
            // request.
            if (item.DataObject.UniqueId is not null)
            {
                try
                {
                    UserItemRequestBuilder.Events[item.DataObject.UniqueId.ToString()!].DeleteAsync(
                            (RequestConfiguration<DefaultQueryParameters> rc) =>
                            {
                                // If-Match makes the delete fail when the server copy has changed
                                // since the stored change key.
                                if (item.DataObject.VersionId is not null)
                                {
                                    rc.Headers.Add("If-Match", item.DataObject.VersionId.ToString()!);
                                }
                            }, cancellationToken: cancellationToken)
                        .ConfigureAwait(false).GetAwaiter().GetResult();
                }
                catch (ODataError ex) when (ex.ResponseStatusCode == 404)
                {
                }
                catch (ODataError ex) when (IsChangeKeyConflict(ex))
                {
                    // On a change-key conflict the local deletion is rolled back and not
                    // committed, so the item stays until the newer server version is synced. A 404
                    // above falls through to Commit because the event is already gone; other
                    // errors propagate.
                    deleteContext.Revert(item);
                    continue;
                }
            }

            deleteContext.Commit(item);
        }
    }

    /// <summary>
    /// Finds the Graph event id that a reply should go to, and whether the organizer wants a
    /// response.
    /// </summary>
    private async Task<(string? UniqueId, BooleanAlias SendResponse)> ResolveEventAsync(ItipMessage result,
        MailItem mail, CancellationToken cancellationToken)
    {
        // Prefers the series master's matched local event. Otherwise it takes the first item's
        // match, which gives null when that match is not an EventItem.
        EventItem? eventItem = (result.MasterItem?.MatchingObject as EventItem
                                ?? result.Items.Select(i => i.MatchingObject).FirstOrDefault() as EventItem);
        string? uniqueId = eventItem?.DataObject.UniqueId?.ToString();
        if (!uniqueId.IsNullOrEmpty())
        {
            // The account's own attendee entry decides whether a response is sent; with no entry
            // the default is to send.
            AccountScheduleRole.GetRoleForAccount(eventItem!, MSGraphAccount, out var matchedAttendee);
            return (uniqueId, matchedAttendee?.Rsvp ?? true);
        }

        // Fallback: read the event linked to the mail message on the server.
        string? messageId = mail.DataObject.UniqueId?.ToString();
        if (messageId.IsNullOrEmpty())
            return (null, true);

        var message = await UserItemRequestBuilder
            .Messages[messageId]
            .GetAsync((RequestConfiguration<Microsoft.Graph.Users.Item.Messages.Item.MessageItemRequestBuilder.MessageItemRequestBuilderGetQueryParameters> config) => {
                // Expanding the event navigation of an event message returns the linked event in
                // the same request.
                config.QueryParameters.Expand = ["microsoft.graph.eventMessage/event"];
            }, cancellationToken)
            .ConfigureAwait(false);

        // A message that is not an event message gives no id, and ResolveEventAsync then returns
        // (null, true).
        var graphEvent = (message as EventMessage)?.Event;
        return (graphEvent?.Id, graphEvent?.ResponseRequested ?? true);
    }

    /// <summary>
    /// Runs a paged delta query over one calendar and hands every page to the private Synchronize
    /// overload.
    /// </summary>
    protected override void Synchronize(
        Protocols.Common.IItemSynchronizeContext<EventItem> synchronizeContext,
        Folder folder, CancellationToken cancellationToken)
    {
        // The stored content version carries the delta token, so later runs fetch only the
        // changes.
        var deltaTokenInfo = GetDeltaTokenInfo(synchronizeContext.ContentVersionId);
        var request = UserItemRequestBuilder.Calendars[folder.dataObject.UniqueId.ToString()].Events.Delta.ToGetRequestInformation(config =>
        {
            var q = config.QueryParameters;
            // The window runs from DateTime's minimum to its maximum so the delta covers events at
            // any date.
            q.StartDateTime = default(DateTime).ToString("O");
            q.EndDateTime = DateTime.MaxValue.ToString("O");
        });

        ParsableFactory<Microsoft.Graph.Users.Item.Calendars.Item.Events.Delta.DeltaGetResponse> parser =
            Microsoft.Graph.Users.Item.Calendars.Item.Events.Delta.DeltaGetResponse.CreateFromDiscriminatorValue;
        try
        {
            IterateDeltaPages(synchronizeContext, folder, request, deltaTokenInfo, parser,
                page => page.Value, Synchronize, cancellationToken);
        }
        catch (ODataError ex) when (ex.ResponseStatusCode is 403 or 404)
        {
            // A calendar the account may not read (403) or that no longer exists (404) is logged
            // and skipped, so the rest of the sync goes on.
            LoggingWriter?.WriteLine(
                $"MSGraph calendar skipped: folder={folder.DisplayPath}; status={ex.ResponseStatusCode}; error={ex.Error?.Code}");
        }
    }

    /// <summary>
    /// Handles one delta page: tombstones are kept as they are, all other entries are fetched again
    /// in full, and the merged list goes to the sync context.
    /// </summary>
    private void Synchronize(
        Protocols.Common.IItemSynchronizeContext<EventItem> synchronizeContext,
        Folder folder, SynchronizationType synchronizationType,
        List<Event> events,
        CancellationToken cancellationToken)
    {
        if (!events.Any())
            return;

        var removed = new List<Event>();
        var fetch = new List<RequestInformation>();
        foreach (var e in events)
        {
            // Delta marks deleted events with an "@removed" entry in AdditionalData; these cannot
            // be fetched.
            if (e.AdditionalData?.ContainsKey("@removed") == true)
                removed.Add(e);
            else
                fetch.Add(GetSingleItemRequest(folder, e.Id!));
        }

        if (fetch.Any())
        {
            var fetched = RunAsBatch<Event>(fetch, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
            // The fetched events are added to the tombstone list, so from here "removed" holds
            // every event of the page.
            removed.AddRange(fetched);
        }

        // Blocks until attachments are loaded, because ConvertFromGraphItem reads them while the
        // context synchronizes.
        PrepareDownloadedItemsAsync(folder, removed, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
        // Events are matched by Graph id and versioned by ETag. Entries with "@removed" are
        // deletions, and the rest are converted, one Graph event possibly giving several
        // EventItems.
        synchronizeContext.Synchronize(synchronizationType, removed,
            e => (UniqueId)e.Id!,
            e => (VersionId?)FromMSGraphCommonConversion.GetETag(e),
            null,
            e => e.AdditionalData?.ContainsKey("@removed") == true,
            m => m.SelectMany(e => ConvertFromGraphItem(folder, e)),
            null);
    }

    /// <summary>
    /// Makes sure every non-removed event that reports attachments has its attachment list filled
    /// before conversion.
    /// </summary>
    protected override async Task PrepareDownloadedItemsAsync(Folder folder, IReadOnlyCollection<Event> graphItems,
        CancellationToken cancellationToken)
    {
        foreach (var item in graphItems)
        {
            if (IsRemoved(folder, item))
                continue;

            if (item.HasAttachments == true && item.Id is not null)
            {
                var attachments = item.Attachments;
                // The expanded list can come back empty even when HasAttachments is true; in that
                // case the attachments are read through their own endpoint.
                if (attachments is null || !attachments.Any())
                {
                    attachments = (await this.UserItemRequestBuilder.Events[item.Id].Attachments
                        .GetAsync(null, cancellationToken: cancellationToken).ConfigureAwait(false))?.Value;
                }

                // A null result from that request leaves Attachments null, which
                // ConvertAttachments then receives.
                item.Attachments = attachments;
            }
        }
    }

    /// <summary>
    /// Removes the items together with every stored child found by their Oids, so overridden
    /// occurrences go with their series.
    /// </summary>
    protected override void RemoveRepairedItems(Folder folder,
        IReadOnlyCollection<EventItem> items)
    {
        var children = Repository.Find(new ParentQuery(items.Select(item => item.DataObject.Oid).ToList()));

        Repository.Remove(this, items.Select(item => item.DataObject)
            .Concat(children));
    }

    protected override IEnumerable<EventItem> ConvertFromGraphItem(Folder folder,
        Event e)
    {
        // Single occurrences of a series are not stored; they are expanded locally from the
        // master's recurrence.
        if (e.Type == EventType.Occurrence)
            yield break;

        // An exception instance becomes an overridden item; for other types the composer chooses
        // the type.
        var eventType = e.Type == EventType.Exception ? RecurringItemType.Overridden : (RecurringItemType?)null;
        var newEvent = CreateEventItem(folder, e, eventType);
        yield return newEvent;

        // A series master also yields its expanded exception occurrences. Each gets the master's
        // component uid, so it joins the series, and the master's recurrence time zone.
        if (e.Type == EventType.SeriesMaster && e.ExceptionOccurrences is not null)
        {
            foreach (var exception in e.ExceptionOccurrences)
            {
                yield return CreateEventItem(folder, exception, RecurringItemType.Overridden,
                    newEvent.ComponentUid,
                    e.Recurrence?.Range?.RecurrenceTimeZone);
            }
        }
    }

    /// <summary>
    /// Builds one EventItem from a Graph event: it resolves time zones, converts body, reminder,
    /// recurrence and attendees, then lines up the account's attendee status with the server's
    /// response.
    /// </summary>
    private EventItem CreateEventItem(Folder folder, Event e,
        RecurringItemType? forcedItemType = null, string? componentUidOverride = null, string? seriesRecurrenceTimeZone = null)
    {
        (var startUtc, var startTimeZone) = FromMSGraphCommonConversion.ParseDateTimeTimeZone(e.Start, default);
        (var endUtc, var endTimeZone) = FromMSGraphCommonConversion.ParseDateTimeTimeZone(e.End, default);

        // Without an original start this is default(DateTimeOffset), i.e. DateTime.MinValue in
        // UTC.
        var originalStart = e.OriginalStart.GetValueOrDefault().UtcDateTime;
        // The original start and end zones, when the platform knows them, replace the zones parsed
        // from Start and End.
        if (!e.OriginalStartTimeZone.IsNullOrEmpty() &&
            TimeZoneConvert.TryGetTimeZoneInfo(e.OriginalStartTimeZone,
                out var originalStartTimeZone))
            startTimeZone = originalStartTimeZone;

        if (!e.OriginalEndTimeZone.IsNullOrEmpty() &&
            TimeZoneConvert.TryGetTimeZoneInfo(e.OriginalEndTimeZone,
                out var originalEndTimeZone))
            endTimeZone = originalEndTimeZone;

        // Captured before the all-day change so originalStart is still shown in a real zone; for
        // all-day exceptions the series' recurrence zone is preferred.
        var recurrenceBaseTimeZone = startTimeZone;
        if (e.IsAllDay is true)
        {
            if (!seriesRecurrenceTimeZone.IsNullOrEmpty()
                && TimeZoneConvert.TryGetTimeZoneInfo(seriesRecurrenceTimeZone!, out var seriesTimeZone))
                recurrenceBaseTimeZone = seriesTimeZone;

            // All-day occurrences are floating date spans.
            startTimeZone = endTimeZone = TimeZoneConvert.Floating;
        }

        // Local descriptions are kept as HTML, so plain-text bodies are escaped before they are
        // stored.
        var description = e.Body?.Content ?? string.Empty;
        if (e.Body?.ContentType == BodyType.Text)
        {
            description = HtmlConversion.HtmlConversion.HtmlEscape(description);
        }

        // -1 ticks stands for no reminder. With a 15-minute reminder the value is 15 × 600,000,000
        // = 9,000,000,000 ticks.
        var reminderAlarm = -1L;
        if (e.IsReminderOn == true && e.ReminderMinutesBeforeStart != null)
            reminderAlarm = e.ReminderMinutesBeforeStart.Value * TimeSpan.TicksPerMinute;
        // Cancelled occurrences and the original starts of exceptions are passed on, so the local
        // rule leaves out the instances that are stored separately or deleted.
        var rule = FromMSGraphCommonConversion.ConvertRecurrence(e.Recurrence, e.CancelledOccurrences,
            e.ExceptionOccurrences?.Select(rc => rc.OriginalStart.GetValueOrDefault().UtcDateTime).ToArray(),
            DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(startTimeZone, startUtc), DateTimeKind.Unspecified),
            DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(startTimeZone, endUtc), DateTimeKind.Unspecified),
            startTimeZone);

        // Uid falls back to the series master's uid and then to a fresh GUID. A fresh GUID differs
        // on each conversion of the same event.
        var evtComposer = new EventComposer(null, rule, e.CreatedDateTime.GetValueOrDefault().UtcDateTime,
            DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(startTimeZone, startUtc), DateTimeKind.Unspecified), startUtc, startTimeZone,
            DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(endTimeZone, endUtc), DateTimeKind.Unspecified), endUtc, endTimeZone,
            e.IsCancelled is true ? ScheduleStatus.Cancelled : ScheduleStatus.Confirmed,
            e.Subject ?? string.Empty, description, e.Location?.DisplayName ?? string.Empty, null,
            e.Categories?.Select(c => c).ToList() ?? [],
            FromMSGraphEventConversion.ConvertAttendees(e.Attendees), e.Organizer?.EmailAddress?.Name ?? string.Empty,
            FromMSGraphCommonConversion.EmailAddressToUri(e.Organizer?.EmailAddress),
            FromMSGraphEventConversion.ConvertSensitivity(e.Sensitivity),
            FromMSGraphEventConversion.ConvertBusyStatus(e.ShowAs), TimeSpan.FromTicks(reminderAlarm), DateTime.MinValue,
            DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(recurrenceBaseTimeZone, originalStart), DateTimeKind.Unspecified), originalStart, startTimeZone,
            null,
            e.Uid ?? componentUidOverride ?? Guid.NewGuid().ToString(),
            ExtendedProperty.GetExtendedPropertyValue<int>(e.SingleValueExtendedProperties, Sequence, 0),
            DateTime.Now,
            e.LastModifiedDateTime.GetValueOrDefault().DateTime);

        // Attachment metadata was filled by PrepareDownloadedItemsAsync or by the expand in the
        // single-item request.
        foreach (var a in FromMSGraphEventConversion.ConvertAttachments(e.Attachments))
            evtComposer.Attachments.Add(a);

        // The server's join URL is used when the event is an online meeting. Otherwise a meeting
        // link is looked for in the description.
        if (e.IsOnlineMeeting == true)
        {
            if (e.OnlineMeeting?.JoinUrl is not null)
                evtComposer.OnlineMeetingUri = new Uri(e.OnlineMeeting.JoinUrl);
        }
        else
        {
            var uri = ScheduleConvert.ExtractOnlineMeetingUriFromDescription(evtComposer.Description);
            if (uri is not null)
                evtComposer.OnlineMeetingUri = uri;
        }

        // Only single and recurring items have rule boundaries to calculate; overridden items do
        // not.
        if (evtComposer.Type is RecurringItemType.Single or RecurringItemType.Recurring)
            evtComposer.Recurrence.CalculateRuleBoundaries();

        // The Graph id and change key become the local unique id and version id.
        var newEvent = new EventItem(evtComposer, e.Id, e.ChangeKey);
        // The forced type is set after composing, so it overrides what the composer derived.
        if (forcedItemType.HasValue)
            newEvent.DataObject.Type = forcedItemType.Value;
        // Once an item has attendees it stays marked as previously scheduled; the flag is never
        // cleared here.
        newEvent.PreviouslyScheduled |= newEvent.Attendees.Count > 0;

        AccountScheduleRole.GetRoleForAddress(newEvent, MSGraphAccount.UserAddresses, out var authenticatedAttendee);
        var partStatus = FromMSGraphEventConversion.ResponseTypeToAttendeePartStatus(e.ResponseStatus?.Response);
        // The server's response fills in the account's attendee only when the local status is
        // still None, so a status already set locally is kept.
        if (partStatus != StandardAttendeePartStatus.None && authenticatedAttendee is not null &&
            authenticatedAttendee.PartStatus.PartStatus == StandardAttendeePartStatus.None)
        {
            // The attendee is replaced by removing it and adding a modified copy made with
            // WithPartStatusAndRsvp.
            newEvent.Attendees.Remove(authenticatedAttendee);
            authenticatedAttendee = authenticatedAttendee.WithPartStatusAndRsvp(new AttendeePartStatus(partStatus), authenticatedAttendee.Rsvp);
            newEvent.Attendees.Add(authenticatedAttendee);
        }

        // The Rsvp flag follows the server's ResponseRequested whenever the server reports it.
        if (e.ResponseRequested.HasValue && authenticatedAttendee is not null)
        {
            bool responseRequested = e.ResponseRequested.Value;
            if (authenticatedAttendee.Rsvp != responseRequested)
            {
                newEvent.Attendees.Remove(authenticatedAttendee);
                newEvent.Attendees.Add(authenticatedAttendee.WithPartStatusAndRsvp(authenticatedAttendee.PartStatus, responseRequested));
            }
        }

        return newEvent;
    }

    /// <summary>
    /// Builds the Graph payload for uploads. Organizers send the full event, while an attendee's
    /// update to an existing event carries only personal fields.
    /// </summary>
    protected override Event ConvertToGraphItem(EventItem item)
    {
        var role = AccountScheduleRole.GetRoleForAccount(item, MSGraphAccount, out var matchedAttendee);
        if (item.DataObject.UniqueId is not null && role == ScheduleUserRole.Attendee)
            return ConvertAttendeeUpdateToGraphItem(item);

        // All-day times are sent in UTC and regular ones in their own zones.
        var allDay = ScheduleUtils.IsAllDay(item);
        var primaryReminder = item.ScheduleReminders.GetPrimaryRelativeDisplayReminder();
        var hasReminder = primaryReminder is not null;

        var e = new Event
        {
            AdditionalData = new Dictionary<string, object?>(),
            IsAllDay = allDay,
            Start = allDay
                ? ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.Start, TimeZoneInfo.Utc)
                : ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.Start, item.StartTimeZone),
            End = allDay
                ? ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.End, TimeZoneInfo.Utc)
                : ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.End, item.EndTimeZone),

            Subject = item.Summary,
            Body = new ItemBody
            {
                ContentType = BodyType.Html,
                Content = item.Description
            },
            IsCancelled = item.Status == ScheduleStatus.Cancelled,
            Location = new Location
            {
                DisplayName = item.Location
            },
            Categories = item.CategoryNames.ToList(),
            Sensitivity = ToMSGraphEventConversion.ConvertSensitivity(item.Class),
            ShowAs = ToMSGraphEventConversion.ConvertBusyStatus(item.Transparency),
            IsReminderOn = hasReminder,
            Attendees = ToMSGraphEventConversion.ConvertAttendees(item.Attendees)
        };

        // Whole minutes are sent; the cast drops seconds, so 90 seconds becomes 1.
        if (hasReminder)
            e.ReminderMinutesBeforeStart = (int)primaryReminder!.ReminderAdvance.TotalMinutes;

        // A series is sent from its recurrence start and duration instead of the item's current
        // start and end.
        if (item.Type == RecurringItemType.Recurring)
        {
            e.Recurrence = ToMSGraphCommonConversion.ConvertRecurrence(item.Recurrence, item.StartTimeZone);
            e.Start = allDay
                ? ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.Recurrence.RecurrenceStart, TimeZoneInfo.Utc)
                : ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.Recurrence.RecurrenceStart, item.StartTimeZone);
            e.End = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(
                item.Recurrence.RecurrenceStart + item.Recurrence.RecurrenceDuration, item.StartTimeZone);
        }

        if (item.OrganizerAddress is not null)
        {
            e.Organizer = new Recipient
            {
                EmailAddress = ToMSGraphEventConversion.NameAndUriToEmailAddress(item.OrganizerDisplayName ?? string.Empty,
                    item.OrganizerAddress)
            };
        }

        // The account's booking marker URI asks the server to create an online meeting with the
        // default provider.
        if (item.OnlineMeetingUri == MSGraphAccount.BookIndicationUri)
        {
            e.IsOnlineMeeting = true;
            e.OnlineMeetingProvider = GetDefaultOnlineMeetingProvider(item);
        }

        return e;
    }

    /// <summary>
    /// Returns the account's cached default provider. On the first call it blocks to read the
    /// item's calendar and stores the result on the account.
    /// </summary>
    private OnlineMeetingProviderType? GetDefaultOnlineMeetingProvider(EventItem item)
    {
        if (MSGraphAccount.DefaultOnlineMeetingProvider is { } provider)
            return provider;

        var calendar = UserItemRequestBuilder.Calendars[item.Folder.dataObject.UniqueId.ToString()].GetAsync()
            .ConfigureAwait(false)
            .GetAwaiter()
            .GetResult();
        MSGraphAccount.DefaultOnlineMeetingProvider = calendar.DefaultOnlineMeetingProvider;
        return calendar.DefaultOnlineMeetingProvider;
    }

    /// <summary>
    /// Payload for an attendee patching an event it does not organize: only categories, sensitivity
    /// and reminder.
    /// </summary>
    private static Event ConvertAttendeeUpdateToGraphItem(EventItem item)
    {
        var primaryReminder = item.ScheduleReminders.GetPrimaryRelativeDisplayReminder();
        var hasReminder = primaryReminder is not null;
        var graphEvent = new Event
        {
            Categories = item.CategoryNames.ToList(),
            Sensitivity = ToMSGraphEventConversion.ConvertSensitivity(item.Class),
            IsReminderOn = hasReminder
        };
        if (hasReminder)
            graphEvent.ReminderMinutesBeforeStart = (int)primaryReminder!.ReminderAdvance.TotalMinutes;

        return graphEvent;
    }

    /// <summary>
    /// After an organizer upload, makes the server's attachments match the local ones and refreshes
    /// the stored version when anything changed.
    /// </summary>
    protected override async Task UploadAdditionalDataAsync(
        Event updatedGraphItem,
        EventItem item,
        CancellationToken cancellationToken)
    {
        var role = AccountScheduleRole.GetRoleForAccount(item, MSGraphAccount, out _);
        if (item.DataObject.UniqueId is not null && role == ScheduleUserRole.Attendee)
            return;

        // Only id, content type, name and size are requested, enough to match and delete
        // attachments without loading their content.
        var attachments = await this.UserItemRequestBuilder.Events[updatedGraphItem.Id!].Attachments
            .GetAsync(config => config.QueryParameters.Select = ["id", "contentType", "name", "size"], cancellationToken: cancellationToken).ConfigureAwait(false) is { } attachmentCollectionResponse ? attachmentCollectionResponse.Value : [];
        attachments ??= [];

        var newOrUpdatedAttachments = false;
        foreach (var attachment in item.Attachments)
        {
            // Attachments match on file name and content type only, so a changed file with the
            // same name and type is not uploaded again.
            var matchingAttachment = attachments.FirstOrDefault(a => a.Name == attachment.Filename && a.ContentType == attachment.ContentType);
            if (matchingAttachment is null)
            {
                newOrUpdatedAttachments = true;
                await UserItemRequestBuilder.Events[updatedGraphItem.Id!].Attachments.PostAsync(
                        ToMSGraphCommonConversion.ConvertAttachment(attachment), cancellationToken: cancellationToken)
                    .ConfigureAwait(false);
            }
            else
            {
                // Matched server attachments are taken out of the list, so whatever remains
                // afterwards exists only on the server.
                attachments.Remove(matchingAttachment);
            }
        }

        var tasks = new List<Task>();
        // The remaining server attachments are deleted concurrently. With local {a.pdf, b.png} and
        // server {a.pdf, c.txt}, b.png is posted and c.txt deleted.
        foreach (var attachment in attachments)
        {
            newOrUpdatedAttachments = true;
            tasks.Add(UserItemRequestBuilder.Events[updatedGraphItem.Id!].Attachments[attachment.Id].DeleteAsync(
                cancellationToken: cancellationToken));
        }

        await Task.WhenAll(tasks).ConfigureAwait(false);
        if (newOrUpdatedAttachments)
        {
            // Attachment changes give the event a new ETag, so it is read again (id only) to store
            // the current version.
            updatedGraphItem = await UserItemRequestBuilder
                .Events[updatedGraphItem.Id!].GetAsync(config => config.QueryParameters.Select = ["id"], cancellationToken)
                .ConfigureAwait(false);
            item.DataObject.VersionId = (VersionId?)FromMSGraphCommonConversion.GetETag(updatedGraphItem);
        }
    }

    /// <summary>
    /// Uploads one item and returns the resulting Graph event plus the names of local fields that
    /// the upload itself changed.
    /// </summary>
    protected override async Task<(Event, string[])> UploadItemAsync(Folder folder,
        EventItem item,
        CancellationToken cancellationToken)
    {
        string? serverEventId = item.DataObject.UniqueId?.ToString();
        // An overridden occurrence without its own server id gets that id from the series through
        // the occurrence handler.
        if (serverEventId is null && item.Type == RecurringItemType.Overridden)
            serverEventId = await occurrenceHandler.ResolveOccurrenceIdAsync(item, cancellationToken)
                .ConfigureAwait(false);

        // The handler decides from the Oid and server id whether only an occurrence deletion is
        // pending; in that case nothing is posted or patched here.
        bool deleteOnlyOccurrenceUpload = occurrenceHandler.IsDeleteOnlyUpload(item.DataObject.Oid, serverEventId);
        var role = AccountScheduleRole.GetRoleForAccount(item, MSGraphAccount, out var matchedAttendee);
        // An attendee whose item has the status bit set sends a reply instead of patching the
        // event.
        if (serverEventId is not null && role == ScheduleUserRole.Attendee && ShouldSendStatusUpdate(item))
        {
            return await UploadAtendee(serverEventId, item, matchedAttendee, cancellationToken);
        }

        Event graphEvent;
        if (deleteOnlyOccurrenceUpload)
        {
            // The current server event is fetched so the pending deletion can be applied to it
            // below.
            graphEvent = await GetSingleItemAsync(folder, serverEventId!, cancellationToken).ConfigureAwait(false);
        }
        else if (serverEventId is null)
        {
            // An item without a server id is created in the calendar of its folder.
            var graphItem = ConvertToGraphItem(item);
            graphEvent = await UserItemRequestBuilder.Calendars[folder.dataObject.UniqueId.ToString()].Events.PostAsync(
                graphItem, cancellationToken: cancellationToken);
        }
        else
        {
            var graphItem = ConvertToGraphItem(item);
            // For an existing all-day series the start, end and range are restated in the series'
            // recurrence zone kept on the server.
            if (item.Type == RecurringItemType.Recurring
                && graphItem.IsAllDay == true
                && graphItem.Recurrence?.Range is not null)
            {
                await KeepRecurrenceTimeZoneAsync(graphItem, item, serverEventId, cancellationToken)
                    .ConfigureAwait(false);
            }

            graphEvent = await UserItemRequestBuilder
                .Events[serverEventId].PatchAsync(graphItem,
                    rc =>
                    {
                        if (item.DataObject.VersionId is not null
                            // If we update a series master item and send this VersionId in the If-Match header, updating the series master works but updating or creating an item in the series fails with response status 412.
                            // This might be a Microsoft bug because the documentation for Patch event states that the If-Match header is supported. If we don't send the If-Match header for series masters though,
                            // the series master item won't get updated if it is updated by another client but the event items will still be updated.
                            // For this reason, series masters are updated last and if we came here because a series master is updated the If-Match header isn't sent.
                            // For the update to fail, upload one other item from the series after an upload failed due to the server returning 412 because another client updated the series.
                            && item.Type != RecurringItemType.Recurring)
                        {
                            rc.Headers.Add("If-Match",
                                item.DataObject.VersionId.ToString()!);
                        }
                    }, cancellationToken);
        }

        // Pending occurrence deletions are applied to the result of every path above and may
        // replace the event that is returned.
        graphEvent = await occurrenceHandler.ApplyPendingOccurrenceDeletionAsync(folder, item, serverEventId, graphEvent,
                cancellationToken)
            .ConfigureAwait(false);

        var additionalUpdatedFields = new List<string>();
        // When a meeting was requested, the link created by the server is stored locally.
        // OnlineMeetingUrl is tried first, then the join URL.
        if (item.OnlineMeetingUri == MSGraphAccount.BookIndicationUri
            && Uri.TryCreate(graphEvent.OnlineMeetingUrl, UriKind.RelativeOrAbsolute, out var onlineMeetingUri))
        {
            item.DataObject.OnlineMeetingUri = onlineMeetingUri;
            additionalUpdatedFields.Add("onlineMeetingUri");
        }
        else if (item.OnlineMeetingUri == MSGraphAccount.BookIndicationUri && graphEvent.OnlineMeeting is not null
               && Uri.TryCreate(graphEvent.OnlineMeeting.JoinUrl, UriKind.RelativeOrAbsolute, out var conferenceCallUri))
        {
            item.DataObject.OnlineMeetingUri = conferenceCallUri;
            additionalUpdatedFields.Add("onlineMeetingUri");
        }

        return (graphEvent, additionalUpdatedFields.ToArray());
    }


    /// <summary>
    /// Moves an all-day series payload from UTC into the zone the server series already uses,
    /// unless that zone is floating.
    /// </summary>
    private async Task KeepRecurrenceTimeZoneAsync(Event graphItem, EventItem item, string serverEventId,
        CancellationToken cancellationToken)
    {
        TimeZoneInfo? certifiedRecurrenceTimeZone =
            await occurrenceHandler.GetRecurrenceTimeZoneAsync(serverEventId, cancellationToken)
                .ConfigureAwait(false);
        // A floating series zone leaves the UTC values from ConvertToGraphItem as they are.
        if (TimeZoneInfo.Equals(certifiedRecurrenceTimeZone, TimeZoneConvert.Floating))
            return;

        var recurrenceStart = item.Recurrence.RecurrenceStart;
        graphItem.Start = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(recurrenceStart, certifiedRecurrenceTimeZone);
        graphItem.End = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(
            recurrenceStart + item.Recurrence.RecurrenceDuration, certifiedRecurrenceTimeZone);
        // The range zone is set to the name written into Start, so start and recurrence use the
        // same zone.
        graphItem.Recurrence!.Range!.RecurrenceTimeZone = graphItem.Start.TimeZone;
    }

    /// <summary>
    /// Tests the bit with value 2 in the item's synchronization flags.
    /// </summary>
    private static bool ShouldSendStatusUpdate(EventItem item) =>
        (item.DataObject.SynchronizationFlags & 2ul) != 0;

    /// <summary>
    /// Sends the account's reply for an event it attends, then reads the event again and stores the
    /// busy status the server gives.
    /// </summary>
    private async Task<(Event Event, string[] AdditionalUpdatedFields)> UploadAtendee(
        string uniqueId, EventItem item, RenriVel.Schedule.Attendee.Attendee? matchedAttendee, CancellationToken cancellationToken)
    {
        string? comment = item.Comment.IsNullOrEmpty() ? null : item.Comment;
        if (matchedAttendee is not null)
        {
            // A time proposal is only looked for when a response will be sent.
            bool sendResponse = matchedAttendee.Rsvp;
            Microsoft.Graph.Models.TimeSlot? proposedNewTime = sendResponse
                ? await GetProposedNewTimeAsync(uniqueId, item, cancellationToken).ConfigureAwait(false)
                : null;
            // A proposal makes the reply tentative; a status with no reply type sends nothing.
            var actionType = GetReplyActionType(matchedAttendee.PartStatus.PartStatus, proposedNewTime is not null);
            if (actionType is not null)
            {
                await PostReplyAsync(uniqueId, actionType.Value, comment, sendResponse, proposedNewTime, cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        // The event is read again whether or not a reply was sent, because a reply can change its
        // ShowAs value.
        Event graphEvent = await UserItemRequestBuilder.Events[uniqueId]
            .GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false);

        item.DataObject.Transparency = FromMSGraphEventConversion.ConvertBusyStatus(graphEvent.ShowAs);

        // "transparency" is returned as an extra changed field so the base class saves the copied
        // value.
        return (graphEvent, ["transparency"]);
    }

    private static ItipActionType? GetReplyActionType(StandardAttendeePartStatus partStatus, bool proposesNewTime)
    {
        // For example, an Accepted status with a proposed time gives ReplyTentative, because only
        // tentative replies carry a proposal.
        if (proposesNewTime)
            return ItipActionType.ReplyTentative;

        return partStatus switch
        {
            StandardAttendeePartStatus.Tentative => ItipActionType.ReplyTentative,
            StandardAttendeePartStatus.Accepted => ItipActionType.ReplyAccept,
            StandardAttendeePartStatus.Declined => ItipActionType.ReplyDecline,
            _ => null
        };
    }

    /// <summary>
    /// Returns the local start and end as a proposal when the server allows proposals and the local
    /// times differ from the server's; otherwise null.
    /// </summary>
    private async Task<Microsoft.Graph.Models.TimeSlot?> GetProposedNewTimeAsync(string uniqueId, EventItem item,
        CancellationToken cancellationToken)
    {
        // Series never carry a proposal.
        if (item.Type == RecurringItemType.Recurring)
            return null;

        var graphEvent = await UserItemRequestBuilder.Events[uniqueId].GetAsync(cancellationToken: cancellationToken)
            .ConfigureAwait(false);
        if (graphEvent?.AllowNewTimeProposals != true)
            return null;

        DateTime startUtc = FromMSGraphCommonConversion.ParseDateTimeTimeZone(graphEvent.Start, DateTime.MinValue).Item1;
        DateTime endUtc = FromMSGraphCommonConversion.ParseDateTimeTimeZone(graphEvent.End, DateTime.MinValue).Item1;
        // Both sides are compared in UTC; if they are equal the attendee has not moved the event.
        if (startUtc == item.StartUtc
            && endUtc == item.EndUtc)
            return null;

        bool allDay = ScheduleUtils.IsAllDay(item);
        var proposedTimeSlot = new Microsoft.Graph.Models.TimeSlot
        {
            Start = allDay
                ? ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.Start, TimeZoneInfo.Utc)
                : ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.Start, item.StartTimeZone),
            End = allDay
                ? ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.End, TimeZoneInfo.Utc)
                : ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.End, item.EndTimeZone)
        };

        return proposedTimeSlot;
    }

    /// <summary>
    /// Sends the same request that batch fetches use, so single and batched downloads get the same
    /// fields.
    /// </summary>
    protected override async Task<Event> GetSingleItemAsync(
        Folder folder, string uniqueId, CancellationToken cancellationToken)
    {
        return await GraphServiceClient.RequestAdapter.SendAsync(GetSingleItemRequest(folder, uniqueId),
            Event.CreateFromDiscriminatorValue, cancellationToken: cancellationToken);
    }

    protected override RequestInformation GetSingleItemRequest(
        Folder folder, string uniqueId)
    {
        var getEventRequest = UserItemRequestBuilder
            .Events[uniqueId].ToGetRequestInformation((config) =>
            {
                // Exceptions, attachments and the Sequence property are expanded so conversion
                // needs no further requests.
                config.QueryParameters.Expand =
                [
                    "exceptionOccurrences", "attachments",
                    ExtendedProperty.ExtendedPropertiesExpandString([Sequence])
                ];
                // The select list holds every field CreateEventItem and the reply logic read; a
                // field left out here arrives as null.
                config.QueryParameters.Select =
                [
                    "id", "changeKey", "createdDateTime", "lastModifiedDateTime", "subject", "body",
                    "isReminderOn", "reminderMinutesBeforeStart", "isAllDay", "isCancelled",
                    "start", "end", "originalStart", "originalStartTimeZone", "originalEndTimeZone",
                    "recurrence", "cancelledOccurrences", "exceptionOccurrences",
                    "categories", "attendees", "organizer", "sensitivity", "showAs", "uid", "type",
                    "hasAttachments", "isOnlineMeeting", "onlineMeeting", "location",
                    "responseStatus", "responseRequested"
                ];
            });
        return getEventRequest;
    }

    /// <summary>
    /// Creates a one-hour online meeting starting now in the default calendar and returns its join
    /// link, or an info object carrying an error text.
    /// </summary>
    internal async Task<OnlineMeetingInfo> ScheduleInstantMeeting(CancellationToken cancellationToken)
    {
        var folder = MSGraphAccount.GetSpecialFolder(SpecialFolderType.DefaultCalendar);
        if (folder == null)
            return new OnlineMeetingInfo("no default calendar folder");

        var calendar = await UserItemRequestBuilder.Calendars[folder.dataObject.UniqueId.ToString()]
            .GetAsync().ConfigureAwait(false);
        if (calendar == null)
            return new OnlineMeetingInfo("no default calendar");

        // The provider comes from the calendar, and the event has no reminder.
        var newEvent = new Event
        {
            IsOnlineMeeting = true,
            OnlineMeetingProvider = calendar.DefaultOnlineMeetingProvider,
            Start = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(DateTime.Now, TimeZoneInfo.Local),
            End = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(DateTime.Now.AddHours(1), TimeZoneInfo.Local),
            Subject = RenriVel.Schedule.Resources.Base.InstantMeeting,
            IsReminderOn = false
        };

        var evt = await UserItemRequestBuilder.Calendars[calendar.Id!].Events
            .PostAsync(newEvent, cancellationToken: cancellationToken).ConfigureAwait(false);

        if (evt?.OnlineMeeting?.JoinUrl is null)
            return new OnlineMeetingInfo("no join url");

        // The join URL is turned into the result through OnlineMeetingInfo's explicit conversion
        // from Uri.
        return (OnlineMeetingInfo)new Uri(evt.OnlineMeeting.JoinUrl);
    }
}
