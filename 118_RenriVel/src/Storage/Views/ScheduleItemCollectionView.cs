/*
 * Presents a folder's schedule items as a sorted view. In this view each recurring series is
 * replaced by occurrence items generated within the given time intervals, and an overridden
 * instance takes the place of its generated occurrence. Generated occurrences are cached per
 * series master in a dictionary keyed by occurrence date, so regenerating reuses existing
 * occurrence objects. The constructor subscribes to the collection's add, remove and refresh
 * events and builds the initial sort keys. Each handler works out the affected view items under
 * the list lock and dispatches Add, Remove or Replace notifications to the UI dispatcher; Dispose
 * unsubscribes.
 */
using System.Diagnostics.CodeAnalysis;

using RenriVel.Collections;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.Storage.Views;

public class ScheduleItemCollectionView<TItem> : BaseCollectionView<TItem>
	where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
{
	#region Privates

	private readonly SortField[] sortFields;

	private readonly ItemCollection<TItem, IScheduleRepositoryItem> items;

	private readonly Dictionary<TItem, Dictionary<DateTime, TItem>> generatedOccurrences = [];

	private readonly TimeInterval[] boundaries;

	private readonly int occurrenceCount;

	private bool isDisposed;

	#endregion

	#region Fields

	private readonly Lock listLock;

	private readonly CancellationToken cancellationToken;

	#endregion

	#region Constructor

	internal ScheduleItemCollectionView(Folder folder, ItemCollection<TItem, IScheduleRepositoryItem> itemCollection, TimeInterval[] boundaries, bool nextOccurrenceOnly, IUIDispatcher dispatcher, CancellationToken cancellationToken, SortField[] sortFields)
		: base(dispatcher, new SortKeyComparer(sortFields))
	{
		this.cancellationToken = cancellationToken;
		this.sortFields = sortFields;
		this.boundaries = boundaries;
		// Passed as the count limit to every occurrence generation: 1 when only the next
		// occurrence is wanted, otherwise int.MaxValue.
		occurrenceCount = nextOccurrenceOnly ? 1 : int.MaxValue;
		listLock = new Lock();
		// A ghost folder gets an empty view with no subscriptions; items stays null, which Dispose
		// checks before unregistering.
		if (folder.IsGhost)
		{
			SetSortKeys([]);

			return;
		}

		// Subscribing and building the initial list happen under the same lock the event handlers
		// take, so a handler waits until the cache and keys exist.
		using (var scope = listLock.EnterScope())
		{
			items = itemCollection;

			RegisterNotifications(items);

			List<SortKey> keyList = [];
			foreach (TItem item in GetExpandedItemList(items))
			{
				// On cancellation only the keys built so far are sorted and installed.
				if (cancellationToken.IsCancellationRequested)
					break;
				keyList.Add(CreateSortKey(item));
			}

			keyList.Sort(SortKeyComparer);

			SetSortKeys(keyList);
		}
	}

	#endregion

	#region Methods

	public override void Dispose()
	{
		using (var scope = listLock.EnterScope())
		{
			// isDisposed keeps the handlers from being unregistered twice, while base.Dispose runs
			// on every call.
			if (items != null && !isDisposed)
			{
				UnregisterNotifications(items);

				isDisposed = true;
			}
		}

		base.Dispose();
	}

	public override void Resort()
	{
		// Cached occurrences are told of the time zone change under the lock, then the keys are
		// rebuilt and re-sorted from the view's current items.
		using (var scope = listLock.EnterScope())
		{
			foreach (Dictionary<DateTime, TItem> occurrences in generatedOccurrences.Values)
				foreach (TItem occurrence in occurrences.Values)
					occurrence.OnTimeZoneChangedForRecurringItem();
		}

		List<SortKey> keyList = new(Count);
		foreach (TItem item in this)
			keyList.Add(CreateSortKey(item));
		keyList.Sort(SortKeyComparer);
		SetSortKeys(keyList);
	}

	public override SortKey CreateSortKey(TItem item)
	{
		// One key component per sort field, in the same order as the sortFields given to the
		// SortKeyComparer.
		IComparable[] keys = new IComparable[sortFields.Length];
		for (int i = 0; i < sortFields.Length; i++)
			keys[i] = item.GetKeyFromObject(sortFields[i]);

		return new SortKey(item, keys);
	}

	protected List<TItem> GetExpandedItemList(IEnumerable<TItem> items)
	{
		// Instance wrapper that supplies this view's boundaries, count limit and occurrence cache.
		return GetExpandedItemList(items, boundaries, occurrenceCount, generatedOccurrences);
	}

	private List<TItem> GenerateOccurrences(TItem item)
	{
		return GenerateOccurrences(item, boundaries, occurrenceCount, generatedOccurrences);
	}

	private (List<TItem> Removed, List<TItem> Added) UpdateGeneratedOccurrences(TItem item)
	{
		// Diffs a series' cached occurrences against freshly generated dates. Cached dates no
		// longer produced are dropped and returned as removed, and new dates get new occurrence
		// items returned as added; unchanged dates keep their objects. Example: cached {Mon, Wed}
		// and new {Wed, Fri} give removed [Mon-occurrence] and added [Fri-occurrence].
		List<DateTime> newOccurrenceDates = item.Recurrence.GenerateOccurrences(
			boundaries, item.Recurrence.OverriddenRecurrenceIds, occurrenceCount, true, true);

		var occurrences = GetOccurrenceList(item, generatedOccurrences);
		var newDateSet = newOccurrenceDates.ToHashSet();

		List<TItem> removed = [];
		foreach (var (date, occurrence) in occurrences.Where(o => !newDateSet.Contains(o.Key)).ToList())
		{
			occurrences.Remove(date);
			removed.Add(occurrence);
		}

		List<TItem> added = [];
		foreach (var newDate in newOccurrenceDates)
		{
			if (!occurrences.ContainsKey(newDate))
			{
				var occurrence = item.CreateOccurrenceItem(newDate);
				occurrences[newDate] = occurrence;
				added.Add(occurrence);
			}
		}

		return (removed, added);
	}

	#endregion

	#region Static Functions

	public static List<TItem> GetExpandedItemList(
		IEnumerable<TItem> items, TimeInterval[] boundaries, int occurrenceCount,
		Dictionary<TItem, Dictionary<DateTime, TItem>> generatedOccurrences)
	{
		// An overridden instance displaces a generated occurrence only when its series master was
		// expanded earlier, either in this loop or in an earlier call sharing the cache.
		List<TItem> expandedItems = [];

		foreach (TItem item in items)
		{
			if (item.Type == RecurringItemType.Recurring)
			{
				expandedItems.AddRange(GenerateOccurrences(item, boundaries, occurrenceCount, generatedOccurrences));
			}
			else if (item.Type == RecurringItemType.Overridden)
			{
				TItem seriesMaster = (TItem)item.ParentItem!;
				if (generatedOccurrences.TryGetValue(seriesMaster, out var occurrences))
				{
					// The recurrence id is converted into the master's start time zone so it can
					// be looked up among the master's generated dates.
					var occurrenceStart = TimeZoneConvert.ConvertTimeToTimeZone(
						item.RecurrenceIdTimeZone, item.RecurrenceId, seriesMaster.StartTimeZone);

					if (occurrences.TryGetValue(occurrenceStart, out var generated))
					{
						// The generated occurrence leaves both the result and the cache, and the
						// overridden instance is added in its place.
						expandedItems.Remove(generated);
						occurrences.Remove(occurrenceStart);
					}
				}

				expandedItems.Add(item);
			}
			else
			{
				expandedItems.Add(item);
			}
		}
		return expandedItems;
	}

	private static List<TItem> GenerateOccurrences(
		TItem item, TimeInterval[] boundaries, int occurrenceCount,
		Dictionary<TItem, Dictionary<DateTime, TItem>> generatedOccurrences)
	{
		// Reuses the cached object for each generated date and creates and caches one only for new
		// dates. Unlike UpdateGeneratedOccurrences, it leaves stale cached dates in place. The
		// result follows the order of the generated dates.
		var newDates = item.Recurrence.GenerateOccurrences(
			boundaries, item.Recurrence.OverriddenRecurrenceIds, occurrenceCount, true, true);

		var occurrences = GetOccurrenceList(item, generatedOccurrences);

		List<TItem> occurrenceItems = new(newDates.Count);
		foreach (DateTime date in newDates)
		{
			if (!occurrences.TryGetValue(date, out var occurrenceItem))
			{
				occurrenceItem = item.CreateOccurrenceItem(date);
				occurrences[date] = occurrenceItem;
			}

			occurrenceItems.Add(occurrenceItem);
		}

		return occurrenceItems;
	}

	private static Dictionary<DateTime, TItem> GetOccurrenceList(
		TItem item, Dictionary<TItem, Dictionary<DateTime, TItem>> generatedOccurrences)
	{
		// Creates and stores an empty cache on a series' first use, so callers can always add to
		// the returned dictionary.
		if (!generatedOccurrences.TryGetValue(item, out var occurrences))
			generatedOccurrences[item] = occurrences = [];

		return occurrences;
	}

	#endregion

	#region Event Handlers

	private void RegisterNotifications(IItemCollection<TItem> items)
	{
		// Handlers are attached before Activate(false), and UnregisterNotifications mirrors this
		// by deactivating before detaching them.
		items.NewItems += folder_NewItems;
		items.RemoveItems += folder_RemoveItems;
		items.RefreshItems += folder_RefreshItems;

		items.Activate(false);
	}

	private void UnregisterNotifications(IItemCollection<TItem> items)
	{
		items.Deactivate(false);

		items.NewItems -= folder_NewItems;
		items.RemoveItems -= folder_RemoveItems;
		items.RefreshItems -= folder_RefreshItems;
	}

	private void folder_NewItems(object? sender, ItemEventArgs<TItem> e)
	{
		using (var scope = listLock.EnterScope())
		{
			if (cancellationToken.IsCancellationRequested)
				return;

			// A recurring addition expands to its occurrences. An overridden instance with a
			// cached match hands its DataObject to that generated occurrence, which leaves the
			// cache, and is reported as a Replace instead of an Add; without a match it is added
			// like a single item.
			List<TItem> expanded = [];
			List<TItem> notifyAdded = [];
			foreach (TItem item in e.Items)
			{
				if (item.Type == RecurringItemType.Recurring)
				{
					expanded.AddRange(GenerateOccurrences(item));
				}
				else if (item.Type == RecurringItemType.Overridden)
				{
					var occurrenceStart = TimeZoneConvert.ConvertTimeToTimeZone(
						item.RecurrenceIdTimeZone, item.RecurrenceId, item.ParentItem.StartTimeZone);

					if (item.ParentItem is TItem seriesMaster && generatedOccurrences.TryGetValue(seriesMaster, out var occurrences) &&
						occurrences.TryGetValue(occurrenceStart, out var generated))
					{
						generated.DataObject = item.DataObject;
						occurrences.Remove(occurrenceStart);

						notifyAdded.Add(item);
					}
					else
					{
						expanded.Add(item);
					}
				}
				else
				{
					expanded.Add(item);
				}
			}

			if (expanded.Count > 0)
			{
				var args = new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Add, expanded);
				// Changes are queued on the dispatcher and applied by UpdateAndNotify there, not
				// inside this lock.
				DispatcherQueue.Dispatch(UpdateAndNotify, args);
			}

			if (notifyAdded.Count > 0)
			{
				var args = new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Replace, notifyAdded, notifyAdded);
				DispatcherQueue.Dispatch(UpdateAndNotify, args);
			}
		}
	}

	private void folder_RemoveItems(object? sender, ItemEventArgs<TItem> e)
	{
		using (var scope = listLock.EnterScope())
		{
			if (cancellationToken.IsCancellationRequested)
				return;

			// A removed series removes all its cached occurrences and its cache entry; a series
			// without one contributes nothing. Every other item, including overridden instances,
			// is removed as itself. The Remove notification is dispatched even when the list is
			// empty.
			List<TItem> expanded = [];
			foreach (TItem item in e.Items)
			{
				if (item.Type == RecurringItemType.Recurring)
				{
					if (generatedOccurrences.TryGetValue(item, out var occurrences))
					{
						expanded.AddRange(occurrences.Values);
						generatedOccurrences.Remove(item);
					}
				}
				else
				{
					expanded.Add(item);
				}
			}

			var args = new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Remove, expanded);
			DispatcherQueue.Dispatch(UpdateAndNotify, args);
		}
	}

	private void folder_RefreshItems(object? sender, ItemPropertyChangedEventArgs<TItem> e)
	{
		using (var scope = listLock.EnterScope())
		{
			if (cancellationToken.IsCancellationRequested)
				return;

			// A change to type, parent or recurrence-defining properties rebuilds each item's
			// occurrences from scratch; otherwise only a change to exception or overridden
			// recurrence ids triggers an incremental diff of recurring items.
			bool invalidatesRecurrence = ScheduleItem<TItem>.IsRecurrenceInvalidatingChange(e.PropertyNames);

			List<TItem> changed = [];
			List<TItem> added = [];
			List<TItem> removed = [];

			bool parentChanged = e.PropertyNames.Contains("parent");

			if (e.PropertyNames.Contains("type") || parentChanged || invalidatesRecurrence)
			{
				foreach (TItem item in e.Items)
				{
					lock (generatedOccurrences)
					{
						if (generatedOccurrences.TryGetValue(item, out var occurrences))
						{
							changed.AddRange(occurrences.Values);
							generatedOccurrences.Remove(item);
						}
					}

					// A series is removed and its fresh occurrences added. A single item is
					// re-added, preceded by a removal when its parent changed. An overridden item
					// is affected only by a parent change: its generated occurrence is taken from
					// the cache and removed, and it is itself removed and re-added.
					switch (item.Type)
					{
						case RecurringItemType.Recurring:
							changed.Add(item);
							added.AddRange(GenerateOccurrences(item));
							break;

						case RecurringItemType.Single:
							if (parentChanged)
								removed.Add(item);
							added.Add(item);
							break;

						case RecurringItemType.Overridden:
							if (parentChanged)
							{
								if (TryRemoveGeneratedOccurrence(item, out TItem? occurrence))
									changed.Add(occurrence);
								removed.Add(item);
								added.Add(item);
							}
							break;
					}
				}
			}
			else
			{
				if (e.PropertyNames.Contains("exceptionRecurrenceIds") ||
					e.PropertyNames.Contains("overriddenRecurrenceIds"))
				{
					lock (generatedOccurrences)
					{
						foreach (TItem item in e.Items)
						{
							if (item.Type == RecurringItemType.Recurring)
							{
								(List<TItem> removedOccurrences, List<TItem> addedOccurrences) = UpdateGeneratedOccurrences(item);

								changed.AddRange(removedOccurrences);
								added.AddRange(addedOccurrences);
							}
						}
					}
				}
			}

			// Notifications are queued in this order: Remove for old occurrences, reparented
			// removals, Add, then Replace for every refreshed item.
			if (changed.Count > 0)
			{
				var args = new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Remove, changed);
				DispatcherQueue.Dispatch(UpdateAndNotify, args);
			}

			if (removed.Count > 0)
			{
				// Reparented items are matched by data object id on the dispatcher rather than by
				// reference.
				DispatcherQueue.Dispatch(RemoveReparentedItems, removed);
			}

			if (added.Count > 0)
			{
				var args = new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Add, added);
				DispatcherQueue.Dispatch(UpdateAndNotify, args);
			}

			// Every refreshed item is also sent as a Replace. For a series this sends its current
			// occurrences, reusing cached objects, instead of the series itself.
			List<TItem> updated = new(e.Items.Count);

			foreach (TItem item in e.Items)
			{
				if (item.Type == RecurringItemType.Recurring)
				{
					updated.AddRange(GenerateOccurrences(item));
				}
				else
				{
					updated.Add(item);
				}
			}

			if (updated.Count > 0)
			{
				var args = new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Replace, updated, updated);
				DispatcherQueue.Dispatch(UpdateAndNotify, args);
			}
		}
	}

	private bool TryRemoveGeneratedOccurrence(TItem overriddenItem,
		[NotNullWhen(true)] out TItem? occurrence)
	{
		// Succeeds only if the parent is a TItem whose cache holds an occurrence at the instance's
		// recurrence id, converted to the master's start time zone; that occurrence is then taken
		// out of the cache and returned.
		occurrence = default;

		if (overriddenItem.ParentItem is not TItem seriesMaster)
			return false;

		lock (generatedOccurrences)
		{
			DateTime occurrenceStart = TimeZoneConvert.ConvertTimeToTimeZone(
				overriddenItem.RecurrenceIdTimeZone, overriddenItem.RecurrenceId, seriesMaster.StartTimeZone);

			if (generatedOccurrences.TryGetValue(seriesMaster, out var occurrences))
				return occurrences.Remove(occurrenceStart, out occurrence);

			return false;
		}
	}

	private void RemoveReparentedItems(List<TItem> items)
	{
		// Items still in the view by reference are skipped. For the rest, their data object ids
		// are collected and any view item sharing one is removed. Example: reparented X is not in
		// the view, but X' with the same Oid is, so X' is removed.
		HashSet<ulong> oids = [];
		foreach (TItem item in items)
			if (!Contains(item))
				oids.Add(item.DataObject!.Oid);

		if (oids.Count == 0)
			return;

		List<TItem> toRemove = this
			.Where(i => i.DataObject is { } data && oids.Contains(data.Oid))
			.ToList();

		if (toRemove.Count > 0)
		{
			var args = new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Remove, toRemove);
			// Called directly because this method already runs as a dispatched call.
			UpdateAndNotify(args);
		}
	}

	#endregion
}
