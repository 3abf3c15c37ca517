using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Schedule;
using RenriVel.Schedule.Itip;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Task;
using RenriVel.UI;
using RenriVel.UI.Commands;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Abstractions.UI.Schedule;

public static partial class CommonOperations
{
    public static void TimeShiftScheduleObject<TScheduleObject>(TScheduleObject scheduleObject, TimeSpan timeDiff)
        where TScheduleObject : ScheduleItem<TScheduleObject>, IItemCreation<TScheduleObject, IScheduleRepositoryItem>, new()
    {
        // For a recurring master, only the rule's start and Until are shifted. The occurrences
        // move with the rule, and the master's own start and end are not touched.
        if (scheduleObject.Type == RecurringItemType.Recurring)
        {
            // Recurrent object. Apply offset to the recurrence rule.
            scheduleObject.BeginUpdate();
            scheduleObject.Recurrence.RecurrenceStart = DateTimeUtils.DateTimeSafeAddTimeSpan(scheduleObject.Recurrence.RecurrenceStart, timeDiff);
            // DateTime.MinValue means there is no end date, so it must not be shifted into a real
            // date.
            if (scheduleObject.Recurrence.Until != DateTime.MinValue)
            {
                scheduleObject.Recurrence.Until = DateTimeUtils.DateTimeSafeAddTimeSpan(scheduleObject.Recurrence.Until, timeDiff);
            }
            scheduleObject.EndUpdate();
            return;
        }

        scheduleObject.SetStartAndEndLocal(DateTimeUtils.DateTimeSafeAddTimeSpan(scheduleObject.StartLocal, timeDiff), DateTimeUtils.DateTimeSafeAddTimeSpan(scheduleObject.EndLocal, timeDiff));
    }
    public static Dictionary<IOnlineMeetingProvider, string> GetOnlineMeetingProvidersForFolder(Protocols.OnlineMeeting.OnlineMeetingManager.IOnlineMeetingManager onlineMeetingManager, Folder folder)
    {
        var result = new Dictionary<IOnlineMeetingProvider, string>();
        if (folder == null)
        {
            return result;
        }

        // First find any online meeting providers that are associated with the folder account and sorted in the order they were selected.
        var sortedOnlineMeetingProviders = new List<IOnlineMeetingProvider>();
        // When the folder's own account can host meetings, it is the only one preferred, and its
        // bound mail account's sub-accounts are not consulted.
        if (folder.Account is IOnlineMeetingProvider accountOnlineMeetingProvider && accountOnlineMeetingProvider.SupportsOnlineMeeting && accountOnlineMeetingProvider.OnlineMeetingEnabled)
        {
            sortedOnlineMeetingProviders.Add(accountOnlineMeetingProvider);
        }
        else if (AccountUtils.GetBindingAccount<MailAccount>(folder.Account) is { } mailAccount)
        {
            var grasp = from a in mailAccount.Accounts.OfType<IOnlineMeetingProvider>()
                        where a.SupportsOnlineMeeting && a.OnlineMeetingEnabled
                        select a;
            sortedOnlineMeetingProviders.AddRange(grasp);
        }

        // Then add the remaning online meeting providers ordering by "belongs to the folder account user" descending then by AccountName then Username
        // folder account accounts are added first with sorted selection order then folder user accounts ordered by AccountName then Username
        sortedOnlineMeetingProviders.AddRange(
            from o in onlineMeetingManager.GetOnlineMeetingProviders()
            orderby o.Configuration.Credentials != null && o.Configuration.Credentials.Username == folder.Account.Configuration.Credentials.Username descending, o.Configuration.AccountName, o.Configuration.Credentials?.Username // first by user then by AccountName then Username
            select o);
        // Providers are grouped by runtime type. A type with a single instance is labelled by its
        // service name, and a type with several instances also shows the username. Dictionary.Add
        // throws if the same provider object appears twice in the list, for example once from the
        // folder account and again from the manager.
        foreach (var grouped in sortedOnlineMeetingProviders.GroupBy(g => g.GetType()))
        {
            foreach (var provider in grouped)
            {
                // If only one account is of that online meeting provider type then use the service name otherwise show account and username to disambiguate them.
                if (grouped.Count() == 1)
                {
                    result.Add(provider, provider.OnlineMeetingProviderName);
                }
                else
                {
                    result.Add(provider, provider.OnlineMeetingProviderNameWithUsername);
                }
            }
        }

        return result;
    }
    public static async Task<OnlineMeetingInfo> ScheduleOnlineMeetingRequestAsync(EventItem eventItem, Folder folder, OnlineMeetingOptions onlineMeetingOptions, IOnlineMeetingProvider provider, CancellationToken cancellationToken)
    {
        return await provider.ScheduledOnlineMeetingRequestedAsync(eventItem, onlineMeetingOptions, cancellationToken).ConfigureAwait(false);
    }
    public static void ScheduleOnlineMeetingSetDescription(OnlineMeetingInfo onlineMeetingInfo, EventItem eventItem, OnlineMeetingOptions onlineMeetingOptions)
    {
        // The "zaltavik" scheme is excluded from description writing, as is a missing meeting URI.
        if (eventItem.OnlineMeetingUri != null && eventItem.OnlineMeetingUri.Scheme != "zaltavik")
        {
            // If a generated description is already present, it is inserted as-is and none of the
            // join details below are rebuilt.
            if (onlineMeetingOptions.GeneratedDescription != null)
            {
                // Reuse the description we are generating when the user is changing the online meeting without changing the event/meeting specifics.
                if (eventItem.Description.Contains("</html>", StringComparison.OrdinalIgnoreCase))
                {
                    eventItem.Description = eventItem.Description.Replace("</html>", onlineMeetingOptions.GeneratedDescription, StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    // Support SmartEditor - HTML tag should be added automatically.
                    eventItem.Description += onlineMeetingOptions.GeneratedDescription;
                }
            }
            else
            {
                string dialInformation = string.Empty;
                if (onlineMeetingInfo?.DialInInformation != null)
                {
                    var dialInsb = StringBuilderCache.Acquire();
                    dialInsb.Append("<br /><br />");
                    if (onlineMeetingInfo.DialInInformation.Passcode != null)
                    {
                        dialInsb.Append(string.Format(RenriVel.Protocols.OnlineMeeting.Resources.Base.DialInDescriptionStringWithPasscode, onlineMeetingInfo.DialInInformation.MeetingId, onlineMeetingInfo.DialInInformation.Passcode));
                    }
                    else
                    {
                        dialInsb.Append(string.Format(RenriVel.Protocols.OnlineMeeting.Resources.Base.DialInDescriptionStringWithoutPasscode, onlineMeetingInfo.DialInInformation.MeetingId));
                    }
                    dialInsb.Append("<br />");

                    foreach (var item in onlineMeetingInfo.DialInInformation.DialInNumbers)
                    {
                        dialInsb.Append($"{item.CountryName} {item.Number}");
                        if (item.TollFree)
                        {
                            dialInsb.Append($" ({RenriVel.Protocols.OnlineMeeting.Resources.Base.DialInDescriptionTollFreeNumber})");
                        }
                        dialInsb.Append("<br />");
                    }
                    dialInformation = dialInsb.ToString();
                    // The builder goes back to the cache only after ToString has copied its
                    // contents, so it must not be used after Release.
                    StringBuilderCache.Release(dialInsb);
                }

                // The order of preference is the explicit join id, then the event's stored id, and
                // finally an empty id text.
                var meetingIdText = onlineMeetingOptions.JoinMeetingId ?? eventItem.OnlineMeetingId ?? string.Empty;
                var meetingId = "<br/><br/>" + string.Format(RenriVel.Protocols.OnlineMeeting.Resources.Base.YourMeetingIdIs, meetingIdText) + "<br/>";
                var requestedPassword = string.Empty;
                if (!string.IsNullOrWhiteSpace(onlineMeetingOptions.RequestedPassword))
                {
                    requestedPassword = string.Format(RenriVel.Protocols.OnlineMeeting.Resources.Base.UseThisPasswordForMeeting, onlineMeetingOptions.RequestedPassword) + "<br/>";
                }

                // The description field contains HTML - if it does not contain HTML we need to append meeting link only, the UI will sort out the conversion then.
                if (eventItem.Description.Contains("</html>", StringComparison.OrdinalIgnoreCase))
                {
                    // The replacement re-emits "</html>" at the end so the document stays closed.
                    // Every occurrence of the tag is replaced, not only the last one.
                    var onlineMeetingInfoTag = $"<div x-em-onlineMeetingInfo><hr><div>{RenriVel.Resources.UI.Forms.FormEventOnlineMeetingDescriptionText} <a href=\"{eventItem.OnlineMeetingUri.AbsoluteUri}\">{eventItem.OnlineMeetingUri}</a>{meetingId}{requestedPassword}{dialInformation}</div></div></html>";
                    eventItem.Description = eventItem.Description.Replace("</html>", onlineMeetingInfoTag, StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    // A blank line is only added to separate the link from existing text, so an
                    // empty description does not start with breaks.
                    if (eventItem.Description != string.Empty)
                    {
                        eventItem.Description += "<br /><br />";
                    }
                    eventItem.Description += $"{RenriVel.Resources.UI.Forms.FormEventOnlineMeetingDescriptionText} <a href=\"{eventItem.OnlineMeetingUri.AbsoluteUri}\">{eventItem.OnlineMeetingUri}</a>{meetingId}{requestedPassword}{dialInformation}";
                }
            }
        }
    }
    public static DateTime? CalculateReminderAdvance(TaskReminderAdvance? advance)
    {
        if (advance == null)
        {
            // Default reminder is 1 hour ahead
            return DateTime.Now.AddHours(1);
        }

        switch (advance.Value)
        {
            case TaskReminderAdvance.None:
                return null;
            case TaskReminderAdvance.In30Minutes:
                return DateTime.Now.AddMinutes(30);
            case TaskReminderAdvance.In1Hour:
                return DateTime.Now.AddHours(1);
            case TaskReminderAdvance.In3Hours:
                return DateTime.Now.AddHours(3);
            case TaskReminderAdvance.LaterToday:
                DateTime reminder = DateTime.Now.Date.AddHours(18);
                // 18:00 today is only accepted if it is still more than an hour away. For example,
                // at 17:30 the check compares 17:00 against now and falls through to the tomorrow
                // option.
                if (reminder.AddHours(-1) < DateTime.Now)
                {
                    //choice 'Hours18TOday' is not valid as it causes snooze immediately
                    return CalculateReminderAdvance(TaskReminderAdvance.Tomorrow);
                }
                else
                {
                    return reminder;
                }
            case TaskReminderAdvance.Tomorrow:
                // Despite the option name, this is exactly 24 hours from now and is not set to
                // 18:00.
                return DateTime.Now.AddDays(1);
            case TaskReminderAdvance.In3Days:
                return DateTime.Now.AddDays(3);
            case TaskReminderAdvance.InAWeek:
                return DateTime.Now.AddDays(7);
            case TaskReminderAdvance.InAMonth:
                return DateTime.Now.AddMonths(1);
            case TaskReminderAdvance.In3Months:
                return DateTime.Now.AddMonths(3);
        }
        // Any enum value not listed above falls back to the same one-hour default used for null.
        return DateTime.Now.AddHours(1);
    }
    public static bool IsRelevantScheduleChange(IReadOnlyList<string> propertyNames)
    {
        var relevantPropertiesChanged = false;
        foreach (var changedProperty in propertyNames)
        {
            switch (changedProperty)
            {
                case "uniqueId":
                case "versionId":
                case "syncFlags":
                case "syncFolder":
                    // These four are sync bookkeeping fields. Any other name, including an unknown
                    // one, counts as relevant. An empty list returns false.
                    break; // Those don't indicate a user change in this service - it is a system administration action.
                default:
                    // Relevant property changed in this service
                    relevantPropertiesChanged = true;
                    break;
            }
        }
        return relevantPropertiesChanged;
    }
    /// <summary>
    /// A new item copied from item for folder; within the same account the copy gets a new uid so
    /// it does not collide with the source.
    /// </summary>
    public static TItem CreateCopy<TItem>(TItem item, Folder folder)
        where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
        => CreateCopy(item, folder, makeSingleFromOccurrence: false);

    /// <summary>
    /// Like CreateCopy, but an occurrence or exception becomes a standalone, non-recurring item.
    /// </summary>
    public static TItem CreateNonrecurring<TItem>(TItem item, Folder folder)
        where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
        => CreateCopy(item, folder, makeSingleFromOccurrence: true);

    private static TItem CreateCopy<TItem>(TItem item, Folder folder, bool makeSingleFromOccurrence)
        where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
    {
        var copy = (TItem)(item is RenriVel.Schedule.Task.ITask task ? (object)new TaskItem(task, makeSingleFromOccurrence) : new EventItem((RenriVel.Schedule.Event.IEvent)item, makeSingleFromOccurrence));
        if (Equals(item.Folder?.Account, folder.Account))
        {
            copy.ResetUid();
        }
        return copy;
    }
    public static TItem CreateFollowingSeries<TItem>(TItem recurringItem, TItem occurrence)
        where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
    {
        TItem copy = CreateCopy(recurringItem, recurringItem.Folder);
        // The occurrence's recurrence id is converted into the copy's start time zone and marked
        // Unspecified. That way, the new RecurrenceStart is read as wall-clock time in that zone.
        var occurrenceRecurrenceId = DateTime.SpecifyKind(RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeToTimeZone(occurrence.RecurrenceIdTimeZone, occurrence.RecurrenceId, copy.StartTimeZone), DateTimeKind.Unspecified);
        // A count-limited rule has to be re-counted for the remainder. A rule bounded by Until, or
        // with no end, keeps its bound unchanged.
        if (recurringItem.Recurrence.Count > 0)
        {
            copy.Recurrence.Count = GetFollowingCount(recurringItem.Recurrence, occurrenceRecurrenceId);
        }
        copy.Recurrence.RecurrenceStart = occurrenceRecurrenceId;
        return copy;
    }
    public static int GetFollowingCount(IRecurrenceRule recurrence, DateTime followingRecurrenceStart)
    {
        List<DateTime> occurrences = recurrence.GenerateOccurrences(new[] { new TimeInterval(DateTime.SpecifyKind(recurrence.RecurrenceStart, DateTimeKind.Unspecified), followingRecurrenceStart) }, recurrence.Count);
        // Subtracts the occurrences that fall before the split point from the original count, with
        // a floor of 1. For example, a Count of 10 with 3 occurrences generated before the split
        // gives 7 for the new series. If every occurrence comes earlier, the floor still leaves
        // the new series one instance.
        return Math.Max(1, recurrence.Count - occurrences.Count); // We are creating a new series with the series start at the recurrence id. An horrible way of saying the existing series should become the first instance of the new series.
    }
    public static void TrimRecurrence<TItem>(TItem recurringItem, DateTime trimValueUtc) where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
    {
        DateTime until;
        // This relies on the RecurrenceFrequency ordering, where Daily and every value above it count as
        // "daily or coarser".
        if (recurringItem.Recurrence.Frequency >= RecurrenceFrequency.Daily)
        {
            // Daily or larger frequency - this shouldn't truncate the current occurrence if it happens on this day but future ones.
            until = trimValueUtc.AddDays(-1);
        }
        else
        {
            // For sub-daily frequencies, the series ends one second before the trimmed occurrence.
            until = trimValueUtc.AddSeconds(-1);
        }

        // If the new end falls before the series start, the rule would yield no occurrences at
        // all.
        if (until >= recurringItem.StartUtc)
        {
            // We are updating the recurrence rule to end the recurrence before the occurrence being moved/changed.
            recurringItem.BeginUpdate();
            // Count is cleared so that Until alone bounds the series, because a rule carries
            // either a count or an end date.
            recurringItem.Recurrence.Count = 0;
            recurringItem.Recurrence.Until = until;
            recurringItem.EndUpdate();
        }
        else
        {
            // There is only one occurrence as per the rule we are using to trim the original series - remove it.
            var removed = recurringItem.Folder.GetItems<TItem>().Remove(recurringItem);
        }
    }
    public static RenriVel.UI.Commands.ICommandWithUndo? CreateRemoveCommand<TItem>(Settings.Settings settings, ILongOperationService longOperationService, IList<TItem> toremove, Folder folder, out Action? removeAction) where TItem : Item<TItem, IScheduleRepositoryItem>, IItemCreation<TItem, IScheduleRepositoryItem>, IScheduleObject, IPersistentIdProviderForUndo, new()
    {
        removeAction = null;

        List<TItem> occurrences = [];
        List<TItem> masters = [];

        foreach (var item in toremove)
        {
            // Exceptions and single occurrences are removed directly and without undo. Everything
            // else goes through the trash command.
            if ((item.Type == RecurringItemType.Overridden || item.Type == RecurringItemType.Occurrence))
            {
                occurrences.Add(item);
            }
            else
            {
                masters.Add(item);
            }

        }

        if (occurrences.Count > 0)
        {
            // The removal is deferred, so the caller decides when it runs. It is null when no
            // occurrences were selected.
            removeAction = () => { folder.GetItems<TItem>().RemoveRange(occurrences); };
        }

        if (masters.Count > 0)
        {
            return RenriVel.UI.Commands.MoveToTrashCommand<TItem, IScheduleRepositoryItem>.Create(masters, true, false, true, settings.MarkMessagesReadMovedToTrash, longOperationService);
        }
        else
        {
            // All to be removed are occurrences, only remove.
            return null;
        }
    }
    public static ISchedulingAccount? GetSchedulingAccountForItip(ItipMessage result)
    {
        // Acknowledgements never resolve to an account.
        if (result.Type == ItipType.Acknowledgement)
        {
            return null;
        }

        ISchedulingAccount? schedulingAccount = null;
        EventItem? eventItem = null;
        // The lookup order is the matched master, then the first matched occurrence with a
        // scheduling account, then the message's event store, then its task store. The first match
        // wins.
        if (result.MasterItem != null)
        {
            eventItem = result.MasterItem.MatchingObject as EventItem;
            if (eventItem != null)
            {
                schedulingAccount = eventItem.Folder.Account as ISchedulingAccount;
            }
        }

        // This branch is skipped when a master event matched, even if that event's account is not
        // a scheduling account. In that case the store fallbacks below still apply.
        if (eventItem == null)
        {
            foreach (var occurance in result.Items)
            {
                if (occurance.MatchingObject is EventItem eventOccurance)
                {
                    if (eventOccurance.Folder.Account is ISchedulingAccount occuranceAccount)
                    {
                        schedulingAccount = occuranceAccount;
                        break;
                    }
                }
            }
        }

        if (schedulingAccount == null)
        {
            if (result.Context.Store is EventItemCollection eventStore)
            {
                if (eventStore.Folder.Account is ISchedulingAccount eventStoreAccount)
                {
                    schedulingAccount = eventStoreAccount;
                }
            }
        }

        if (schedulingAccount == null)
        {
            if (result.Context.Store is TaskItemCollection taskStore)
            {
                if (taskStore.Folder.Account is ISchedulingAccount taskStoreAccount)
                {
                    schedulingAccount = taskStoreAccount;
                }
            }
        }

        return schedulingAccount;
    }
    public static IViewProvider? GetFoldersForImipFreeBusy(ItipMessage result, CalendarsInIMIPPreview selectedOption)
    {
        if (selectedOption != CalendarsInIMIPPreview.AccountDefault && selectedOption != CalendarsInIMIPPreview.AllInAccount)
        {
            return null;
        }

        var schedulingAccount = GetSchedulingAccountForItip(result);
        // A null result or an account without folders gives null, and the caller then falls back
        // to network free/busy.
        if (schedulingAccount == null || schedulingAccount is not IAccountWithFolder schedulingAccountWithFolder)
        {
            return null; //Account not supporting folders, just get the general availability over the internet.
        }

        if (selectedOption == CalendarsInIMIPPreview.AccountDefault)
        {
            return schedulingAccountWithFolder.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);
        }
        else if (selectedOption == CalendarsInIMIPPreview.AllInAccount)
        {
            return schedulingAccountWithFolder.FolderCache.AllItemFolder;
        }
        else
        {
            // This branch cannot be reached because of the guard at the top.
            return null; // Never
        }
    }
    public static Task<IScheduleObject?> FindMatchingObjectForProposal(ItipMessage itipMessage)
    {
        // This runs on the thread pool because the rematch waits and blocks.
        return Task.Run(() =>
        {
            IScheduleObject? matchingObject = null;
            var firstItem = itipMessage.Items.FirstOrDefault();
            // The matching object is only re-read after a rematch when nothing was matched at
            // first.
            if (firstItem?.MatchingObject == null)
            {
                // Any failure during the rematch is swallowed, and the result stays null.
                try
                {
                    // We need to give a chance to matching - if a proposal is being handled by this code before the system had a chance to update matching (event created in the same second as a proposal arrive) the user receives a message with no options.
                    ItipProcessor.WaitAndRematchItems(itipMessage);
                    matchingObject = firstItem?.MatchingObject;
                }
                catch
                {
                }
            }
            else
            {
                matchingObject = firstItem?.MatchingObject;
            }
            return matchingObject;
        });
    }
    public static async Task<OnlineMeetingInfo> ScheduleOnlineMeeting(EventItem eventItem, Folder folder, IOnlineMeetingProvider provider, OnlineMeetingOptions onlineMeetingOptions, CancellationToken cancellationToken)
    {
        try
        {
            OnlineMeetingInfo onlineMeetingInfo = await CommonOperations.ScheduleOnlineMeetingRequestAsync(eventItem, folder, onlineMeetingOptions, provider, cancellationToken).ConfigureAwait(false);

            CommonOperations.ScheduleOnlineMeetingSetDescription(onlineMeetingInfo, eventItem, onlineMeetingOptions);
            // Meeting properties are only saved as the last used ones after the description has
            // been written successfully.
            if (provider.Configuration is Protocols.OnlineMeeting.IOnlineMeetingAccountConfiguration accountConfiguration)
            {
                accountConfiguration.LastUsedMeetingProperties = onlineMeetingOptions.OnlineMeetingProperties;
            }

            return onlineMeetingInfo;
        }
        catch (TaskCanceledException)
        {
            // Operation was cancelled. Return OnlineMeetingInfo with ErrorMessage field set to "Cancelled".
            return new OnlineMeetingInfo(RenriVel.Resources.UI.Forms.Cancelled);
        }
        catch (Exception ex)
        {
            // Every other failure is also returned as an error result carrying the exception
            // message. Callers must check it rather than catch.
            return new OnlineMeetingInfo(ex.Message);
        }
    }
}
