/*
 * Tracks occurrence deletions made locally on recurring events, carries them out against Microsoft
 * Graph, and resolves Graph instance ids for overridden occurrences.
 * TrackPendingOccurrenceDeletion records newly deleted recurrence ids per item Oid in a concurrent
 * dictionary. IsDeleteOnlyUpload reads that entry and ApplyPendingOccurrenceDeletionAsync removes
 * and consumes it, so tracking has to happen before the upload that applies it. An occurrence is
 * found by listing the series' instances in a window that starts at the recurrence id's UTC time
 * and keeping the instance whose originalStart matches exactly. After an override upload, the
 * local override is dropped and the series is refetched from Graph and refreshed locally.
 */
using System.Collections.Concurrent;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.MSGraph.Resources;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Schedule;
using Microsoft.Graph.Models;
using Microsoft.Graph.Users.Item;
using Microsoft.Graph.Users.Item.Events.Item;

namespace RenriVel.Protocols.MSGraph;

internal sealed class MSGraphEventOccurrenceHandler(
    Func<UserItemRequestBuilder> getUserItemRequestBuilder,
    WorkerStatus workerStatus,
    Func<Storage.Application.Folder, string, CancellationToken, Task<Event>> getSingleItemAsync,
    Func<Storage.Application.Folder, Event, IEnumerable<EventItem>> convertFromGraphItem)
{
    /// <summary>
    /// Keyed by the local item's Oid. An entry lives from tracking until
    /// ApplyPendingOccurrenceDeletionAsync removes it.
    /// </summary>
    private readonly ConcurrentDictionary<ulong, PendingOccurrenceDeletion> pendingOccurrenceDeletions = [];

    public bool TrackPendingOccurrenceDeletion(RepositoryItemPair<IScheduleRepositoryItem> item, IEnumerable<string> modifiedFields, ISet<string> localOnlyModifiedFields)
    {
        if (TryTrackPendingOccurrenceDeletion(item, modifiedFields, localOnlyModifiedFields, out PendingOccurrenceDeletion? pendingOccurrenceDeletion))
        {
            // Overwrites any earlier pending set for the same item, so only the latest change set
            // is applied.
            pendingOccurrenceDeletions[item.Item.Oid] = pendingOccurrenceDeletion;
            return true;
        }

        // Exception ids changed but nothing new was found to delete, for example when an exception
        // was restored or overridden ids changed too. The stale entry is dropped so a later apply
        // does not delete occurrences that are no longer pending.
        if (modifiedFields.Contains("exceptionRecurrenceIds"))
        {
            pendingOccurrenceDeletions.TryRemove(item.Item.Oid, out _);
        }

        return false;
    }

    public bool IsDeleteOnlyUpload(ulong itemOid, string? serverEventId)
    {
        // True only for an item already on the server whose modified fields were all local-only,
        // so the upload consists solely of instance deletions.
        return serverEventId is not null &&
            pendingOccurrenceDeletions.TryGetValue(itemOid, out PendingOccurrenceDeletion? pendingOccurrenceDeletion) &&
            pendingOccurrenceDeletion.DeletesOnly;
    }

    public async Task<Event> ApplyPendingOccurrenceDeletionAsync(Storage.Application.Folder folder, EventItem item, string? serverEventId, Event storedEvent, CancellationToken cancellationToken)
    {
        // The entry is removed whatever happens next, so a repeated call does not repeat the
        // deletions.
        pendingOccurrenceDeletions.TryRemove(item.DataObject.Oid, out PendingOccurrenceDeletion? pendingOccurrenceDeletion);
        
        // A recurring series that has no server id yet has just been created with no exceptions on
        // the server, so all of its exception ids are deleted. Otherwise only the newly tracked
        // ids are deleted.
        DateTime[]? recurrenceIds = serverEventId is null && item.Type == RecurringItemType.Recurring ?
            item.Recurrence.ExceptionRecurrenceIds : 
            pendingOccurrenceDeletion?.RecurrenceIds;

        if (recurrenceIds is null || recurrenceIds.Length is 0)
        {
            return storedEvent;
        }

        // Prefers the id of the event returned by the upload over the previously known server id.
        string? parentEventId = storedEvent.Id ?? serverEventId;
        if (parentEventId.IsNullOrEmpty())
        {
            throw new InvalidOperationException(MSGraph_base.CannotDeleteOccurrenceWithoutSeries);
        }

        // For a new series, an exception id with no matching server instance is skipped rather
        // than treated as an error.
        int deleted = await DeleteOccurrencesAsync(
            parentEventId,
            item,
            recurrenceIds,
            skipMissing: serverEventId is null,
            cancellationToken).ConfigureAwait(false);

        // Refetches the series so the result reflects the removed instances. With zero deletions
        // the stored event is returned unchanged.
        return deleted > 0 ?
            await getSingleItemAsync(folder, parentEventId, cancellationToken).ConfigureAwait(false) :
            storedEvent;
    }

    public async Task AfterOverrideUploadCommittedAsync(Storage.Application.Folder folder, EventItem item, CancellationToken cancellationToken)
    {
        if (item.ParentItem is not EventItem parentItem)
        {
            return;
        }

        string? parentId = parentItem.DataObject.UniqueId?.ToString();
        if (parentId.IsNullOrEmpty())
        {
            return;
        }

        Event parentEvent = await getSingleItemAsync(folder, parentId, cancellationToken).ConfigureAwait(false);
        EventItem[] parentItems = convertFromGraphItem(folder, parentEvent).ToArray();
        if (parentItems.Length is 0)
        {
            return;
        }

        // The local override is removed from the folder's repository before the series is
        // refreshed from the converted items of the freshly fetched parent.
        using (new ThreadSynchronizerContext(true, null, null))
        {
            ((ScheduleItemCollection<EventItem>)(object)folder.GetItems<EventItem>())
                .ItemRepository
                .Remove([item.DataObject]);
        }

        using UploadedSeriesRefreshContext version = new(folder, workerStatus);
        version.Refresh(parentItems);
    }

    public async Task<string> ResolveOccurrenceIdAsync(EventItem item, CancellationToken cancellationToken)
    {
        // For anything other than an override with an EventItem parent, the item's own unique id
        // is used as the Graph id.
        if (item.Type != RecurringItemType.Overridden
            || item.ParentItem is not EventItem parentItem)
        {
            return item.DataObject.UniqueId?.ToString()!;
        }

        string? parentId = parentItem.DataObject.UniqueId?.ToString();
        if (string.IsNullOrEmpty(parentId))
        {
            throw new InvalidOperationException(MSGraph_base.CannotUpdateOccurrenceWithoutSeries);
        }

        // The search window spans the series' occurrence duration, or else this occurrence's own
        // start-to-end span.
        TimeSpan duration = parentItem.Recurrence?.RecurrenceDuration
            ?? item.EndUtc - item.StartUtc;

        string? occurrenceId = await FindOccurrenceIdAsync(parentId, item.RecurrenceIdUtc, duration, cancellationToken).ConfigureAwait(false);
        // A floating recurrence id may have been converted to UTC differently from the server. The
        // lookup is retried using the series' recurrence time zone, but only when that gives a
        // different UTC instant.
        if (occurrenceId is null && Equals(item.RecurrenceIdTimeZone, TimeZoneConvert.Floating))
        {
            TimeZoneInfo recurrenceTimeZone = await GetRecurrenceTimeZoneAsync(parentId, cancellationToken).ConfigureAwait(false);
            DateTime fallbackUtc = TimeZoneConvert.ConvertTimeToUtc(item.RecurrenceId, recurrenceTimeZone);

            if (fallbackUtc != item.RecurrenceIdUtc)
            {
                occurrenceId = await FindOccurrenceIdAsync(parentId, fallbackUtc, duration, cancellationToken).ConfigureAwait(false);
            }
        }

        return occurrenceId ?? throw new InvalidOperationException(MSGraph_base.CannotFindOccurrence);
    }

    private static bool TryTrackPendingOccurrenceDeletion(
        RepositoryItemPair<IScheduleRepositoryItem> item,
        IEnumerable<string> modifiedFields,
        ISet<string> localOnlyModifiedFields,
        out PendingOccurrenceDeletion? pendingOccurrenceDeletion)
    {
        pendingOccurrenceDeletion = null;
        // Reuses the caller's set when one is passed; otherwise builds an ordinal set for the
        // lookups below.
        ISet<string> modifiedFieldSet = modifiedFields as ISet<string>
            ?? modifiedFields.ToHashSet(StringComparer.Ordinal);

        // Only changes that add exceptions without touching overridden ids count as occurrence
        // deletions.
        if (!modifiedFieldSet.Contains("exceptionRecurrenceIds") ||
            modifiedFieldSet.Contains("overriddenRecurrenceIds"))
        {
            return false;
        }

        IRepositoryRecurrenceRule? recurrence = item.Item.Recurrence;
        IRepositoryRecurrenceRule? originalRecurrence = item.OriginalItem?.Recurrence;
        if (recurrence is null || originalRecurrence is null)
        {
            return false;
        }

        // Set difference: original exceptions {A} and current {A, B} give [B]. Removed exceptions
        // are not included.
        DateTime[] deletedOccurrences = [..recurrence.ExceptionRecurrenceIds.Except(originalRecurrence.ExceptionRecurrenceIds)];
        if (deletedOccurrences.Length == 0)
        {
            return false;
        }

        // DeletesOnly is true when every modified field is one of the local-only fields.
        pendingOccurrenceDeletion = new PendingOccurrenceDeletion(
            deletedOccurrences,
            modifiedFieldSet.All(localOnlyModifiedFields.Contains));
        return true;
    }

    private async Task<int> DeleteOccurrencesAsync(
        string parentEventId,
        EventItem parentItem,
        IEnumerable<DateTime> recurrenceIds,
        bool skipMissing,
        CancellationToken cancellationToken)
    {
        int deleted = 0;

        TimeSpan duration = parentItem.Recurrence?.RecurrenceDuration
            ?? parentItem.EndUtc - parentItem.StartUtc;
        // A zero or negative duration would make an empty or reversed query window, so one minute
        // is used instead.
        if (duration <= TimeSpan.Zero)
        {
            duration = TimeSpan.FromMinutes(1);
        }

        // Recurrence ids of a floating series are interpreted in the series' recurrence time zone
        // read from Graph.
        TimeZoneInfo recurrenceTimeZone = Equals(parentItem.StartTimeZone, TimeZoneConvert.Floating)
            ? await GetRecurrenceTimeZoneAsync(parentEventId, cancellationToken).ConfigureAwait(false)
            : parentItem.StartTimeZone;

        foreach (DateTime recurrenceId in recurrenceIds)
        {
            DateTime recurrenceIdUtc = TimeZoneConvert.ConvertTimeToUtc(recurrenceId, recurrenceTimeZone);
            string? occurrenceId = await FindOccurrenceIdAsync(
                parentEventId,
                recurrenceIdUtc,
                duration,
                cancellationToken).ConfigureAwait(false);
            
            if (occurrenceId is null)
            {
                if (!skipMissing)
                {
                    throw new InvalidOperationException(MSGraph_base.CannotFindOccurrence);
                }

                continue;
            }

            // Each instance is deleted with its own request. If a request fails, earlier deletions
            // stay done and the exception propagates.
            await getUserItemRequestBuilder()
                .Events[occurrenceId]
                .DeleteAsync(cancellationToken: cancellationToken)
                .ConfigureAwait(false);
            deleted++;
        }

        return deleted;
    }

    public async Task<TimeZoneInfo> GetRecurrenceTimeZoneAsync(string parentId, CancellationToken cancellationToken)
    {
        // Only the recurrence property is requested.
        Event? parent = await getUserItemRequestBuilder()
            .Events[parentId]
            .GetAsync(rc => rc.QueryParameters.Select = ["recurrence"], cancellationToken).ConfigureAwait(false);
        
        string? tzid = parent?.Recurrence?.Range?.RecurrenceTimeZone;

        // Falls back to Floating when the server gives no time zone id or an unrecognised one.
        return !tzid.IsNullOrEmpty() && TimeZoneConvert.TryGetTimeZoneInfo(tzid, out TimeZoneInfo? tz)
            ? tz
            : TimeZoneConvert.Floating;
    }

    private async Task<string?> FindOccurrenceIdAsync(
        string parentId,
        DateTime recurrenceIdUtc,
        TimeSpan duration,
        CancellationToken cancellationToken)
    {
        if (duration <= TimeSpan.Zero)
        {
            duration = TimeSpan.FromMinutes(1);
        }

        EventCollectionResponse? response = await getUserItemRequestBuilder()
            .Events[parentId]
            .Instances.GetAsync(rc =>
            {
                // The "O" round-trip format keeps full precision, and a UTC-kind value carries a
                // trailing Z.
                rc.QueryParameters.StartDateTime = recurrenceIdUtc.ToString("O");
                rc.QueryParameters.EndDateTime = recurrenceIdUtc.Add(duration).ToString("O");
                rc.QueryParameters.Select = ["id", "originalStart", "type"];
            }, cancellationToken).ConfigureAwait(false);

        // The window can contain other overlapping instances, so only an exact originalStart match
        // counts. Null is returned when none matches.
        return response?.Value?.FirstOrDefault(e =>
                e.OriginalStart?.UtcDateTime == recurrenceIdUtc)?.Id;
    }

    /// <summary>
    /// RecurrenceIds holds the newly added exception ids. DeletesOnly marks that every changed
    /// field was local-only.
    /// </summary>
    private sealed record PendingOccurrenceDeletion(DateTime[] RecurrenceIds, bool DeletesOnly);
}
