using System;
using System.Collections.Generic;
using RenriVel.Schedule.Attendee;
using RenriVel.iCalendar;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Event;
using RenriVel.TimeZone;
using RenriVel.Utils;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using MailExceptions;
using System.Linq;

namespace RenriVel.Schedule.Itip
{
    public class ItipProcessor
    {
        /// <summary>
        /// METHOD is matched without regard to case. An unknown method throws.
        /// </summary>
        public static ItipMessage ProcessMessage(Calendar calendarObject, string uid, ItipContext context)
        {
            switch (calendarObject.Method.ToUpper())
            {
                case "REQUEST":
                    return ProcessRequest(calendarObject, uid, context);
                case "REPLY":
                    return ProcessReply(calendarObject, uid, context);
                case "CANCEL":
                    return ProcessCancel(calendarObject, uid, context);
                case "REFRESH":
                    return ProcessRefresh(calendarObject, uid, context);
                case "COUNTER":
                    return ProcessCounter(calendarObject, uid, context);
                case "DECLINECOUNTER":
                    return ProcessDeclineCounter(calendarObject, uid, context);
                case "PUBLISH":
                    return ProcessPublish(calendarObject, uid, context);
                default:
                    throw new MailExceptions.Exception(String.Format(Resources.Schedule.Itip_base.TheMethodIsNotSupported, calendarObject.Method));
            }
        }

        private static ItipMessage ProcessRequest(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem masterItem = null;
            List<ItipMessageItem> items = new List<ItipMessageItem>();

            CompatibilityOptions compatibility = DetectCompatibility(calendarObject);

            foreach (ScheduleComponent sc in calendarObject.ScheduleComponents)
            {
                if (sc.Uid != uid)
                    continue;

                IScheduleObject matchingObject = GetObjectFromStore(calendarObject, sc, context.Store);

                ItipMessageItemType type;
                List<IcalendarComponentDifference> relevantChanges = null;

                if (matchingObject == null)
                {
                    // An instance with a RECURRENCE-ID that has no stored counterpart is valid
                    // only if a master with the same UID is stored. An exception that has no
                    // series to attach to is marked Invalid.
                    if (sc.RecurrenceId != DateTime.MinValue)
                    {
                        if (context.Store.FindScheduleObject(uid) == null)
                        {
                            type = ItipMessageItemType.Invalid;
                        }
                        else
                            type = ItipMessageItemType.RequestInvite;
                    }
                    else
                        type = ItipMessageItemType.RequestInvite;
                }
                else
                {
                    // The comparison runs against OriginalCalendar when it exists, so that local
                    // edits made after receipt do not show up as changes from the organizer.
                    Calendar oldCalendar = matchingObject.OriginalCalendar ?? matchingObject.Calendar;
                    DetectCompatibility(oldCalendar);
                    relevantChanges = IcalendarComparison.CompareComponents(oldCalendar.GetFirstScheduleComponent(), sc, new List<string>(), new List<string>());

                    // Only SEQUENCE decides order here, because DTSTAMP is not compared for
                    // requests. A higher SEQUENCE is newer, an equal one counts as identical and a
                    // lower one as outdated. For example, an incoming SEQUENCE of 3 against a
                    // stored 2 gives a positive result.
                    int compare = CompareObjects(sc, matchingObject, false);
                    if (compare > 0)
                    {
                        if (relevantChanges.Count == 0)
                        {
                            type = ItipMessageItemType.Identical;
                        }
                        else
                        if (HasScheduleDifferences(relevantChanges))
                            type = ItipMessageItemType.RequestReschedule;
                        else
                        {
                            // Changes to DTSTAMP, LAST-MODIFIED or SEQUENCE, and to the user's own
                            // single-value ATTENDEE line, do not count as an update. If only those
                            // changed, a newer request is still reported as Identical.
                            bool hasChanges = false;
                            foreach (IcalendarComponentDifference trivialChange in relevantChanges)
                            {
                                // A difference for a property that was removed carries only
                                // OldValuesProperty, so the name is taken from whichever side is
                                // present.
                                IProperty prop = trivialChange.Property ?? trivialChange.OldValuesProperty;
                                if (
                                    !(prop.CapitalizedName == "DTSTAMP" ||
                                    prop.CapitalizedName == "LAST-MODIFIED" ||
                                    prop.CapitalizedName == "SEQUENCE" ||
                                    (prop.CapitalizedName == "ATTENDEE" && prop.Values.Count == 1 && UriCompare.Equals(((CalAddressValue)prop.Values[0]).CalAddressData, context.UserAddress))
                                    )
                                )
                                {
                                    hasChanges = true;
                                    break;
                                }
                            }
                            if (hasChanges)
                                type = ItipMessageItemType.RequestUpdate;
                            else
                                type = ItipMessageItemType.Identical;
                        }
                    }
                    else if (compare == 0)
                        type = ItipMessageItemType.Identical;
                    else
                        type = ItipMessageItemType.Outdated;
                }

                ItipMessageItemFlags flags = ItipMessageItemFlags.None;

                IAttendee attendee;
                ScheduleUserRole role = ScheduleUtils.GetRoleForAddress(sc, context.UserAddress, out attendee);
                ItipMessageItem item = new ItipMessageItem(sc, matchingObject, type, role, attendee, flags, relevantChanges ?? new List<IcalendarComponentDifference>());

                // The component without a RECURRENCE-ID is the master. If several such components
                // share the UID, the last one wins. If there is none, the message covers single
                // instances only, which selects the *Instance variant below.
                if (sc.RecurrenceId == DateTime.MinValue)
                    masterItem = item;
                items.Add(item);
            }

            ItipMessageObject objectType = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is iCalendar.Event)
                    objectType = ItipMessageObject.Event;
                else if (items[0].Component is iCalendar.Task)
                    objectType = ItipMessageObject.Task;
            }

            // The message type depends only on whether a master component was present, not on how
            // the items were classified.
            return new ItipMessage(context, (masterItem != null) ? ItipType.RequestAll : ItipType.RequestInstance, ItipMessageFlags.None, objectType, uid, masterItem, items, calendarObject);
        }

        private static ItipMessage ProcessReply(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem masterItem = null;
            List<ItipMessageItem> items = new List<ItipMessageItem>();

            foreach (ScheduleComponent sc in calendarObject.ScheduleComponents)
            {
                if (sc.Uid != uid)
                    continue;

                IScheduleObject matchingObject = GetObjectFromStore(calendarObject, sc, context.Store);

                IAttendee attendee;
                ScheduleUserRole role = ScheduleUtils.GetRoleForAddress(sc, context.UserAddress, out attendee);

                ItipMessageItemType type;

                if(matchingObject == null)
                {
                    type = ItipMessageItemType.Invalid;
                }
                else
                if (sc.Sequence >= matchingObject.ComponentSequence)
                {
                    type = ItipMessageItemType.Reply;
                    // Participation status is copied into the stored attendees only when the user
                    // is not an attendee, that is, when the reply answers an item the user
                    // organizes, and only when the context allows store updates.
                    if (role != ScheduleUserRole.Attendee && (context.Flags & ItipContextFlags.NoStoreUpdate) == 0)
                    {
                        // REPLY is from us to one of our attendees
                        IAttendee incomingAttendee = null;
                        // Only the first ATTENDEE of the reply is used, since a reply names the
                        // single attendee who answers.
                        foreach (IAttendee incomingAttendee2 in sc.Attendees)
                        {
                            incomingAttendee = incomingAttendee2;
                            break;
                        }
                        if (incomingAttendee != null)
                        {
                            foreach (var matchingAttendee in matchingObject.Attendees)
                            {
                                // Every stored attendee with a matching address is updated, so
                                // duplicate attendee entries all receive the new status.
                                if (UriCompare.Equals(matchingAttendee.AttendeeAddress, incomingAttendee.AttendeeAddress))
                                    matchingAttendee.PartStatus = incomingAttendee.PartStatus;
                            }
                        }
                    }
                }
                else 
                    type = ItipMessageItemType.Outdated;

                ItipMessageItemFlags flags = ItipMessageItemFlags.None;
                ItipMessageItem item = new ItipMessageItem(sc, matchingObject, type, role, attendee, flags, new List<IcalendarComponentDifference>());
                if (sc.RecurrenceId == DateTime.MinValue)
                    masterItem = item;
                items.Add(item);
            }

            ItipMessageObject objectType = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is iCalendar.Event)
                    objectType = ItipMessageObject.Event;
                else if (items[0].Component is iCalendar.Task)
                    objectType = ItipMessageObject.Task;
            }

            return new ItipMessage(context, ItipType.Reply, ItipMessageFlags.None, objectType, uid, masterItem, items, calendarObject);
        }

        private static ItipMessage ProcessCancel(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem masterItem = null;
            List<ItipMessageItem> items = new List<ItipMessageItem>();

            foreach (ScheduleComponent sc in calendarObject.ScheduleComponents)
            {
                if (sc.Uid != uid)
                    continue;

                IScheduleObject matchingObject = GetObjectFromStore(calendarObject, sc, context.Store);

                ItipMessageItemType type;

                if (matchingObject == null)
                {
                    type = ItipMessageItemType.Invalid;
                }
                else if (CompareObjects(sc, matchingObject, false) >= 0)
                {
                    type = ItipMessageItemType.Cancel;
                }
                else
                    type = ItipMessageItemType.Outdated;

                ItipMessageItemFlags flags = ItipMessageItemFlags.None;

                IAttendee attendee;
                ScheduleUserRole role = ScheduleUtils.GetRoleForAddress(sc, context.UserAddress, out attendee);

                ItipMessageItem item = new ItipMessageItem(sc, matchingObject, type, role, attendee, flags, new List<IcalendarComponentDifference>());
                if (sc.RecurrenceId == DateTime.MinValue)
                    masterItem = item;
                items.Add(item);
            }

            ItipMessageObject objectType = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is iCalendar.Event)
                    objectType = ItipMessageObject.Event;
                else if (items[0].Component is iCalendar.Task)
                    objectType = ItipMessageObject.Task;
            }

            return new ItipMessage(context, (masterItem != null) ? ItipType.CancelAll : ItipType.CancelInstance, ItipMessageFlags.None, objectType, uid, masterItem, items, calendarObject);
        }

        private static ItipMessage ProcessRefresh(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem masterItem = null;
            List<ItipMessageItem> items = new List<ItipMessageItem>();

            foreach (ScheduleComponent sc in calendarObject.ScheduleComponents)
            {
                if (sc.Uid != uid)
                    continue;

                IScheduleObject matchingObject = GetObjectFromStore(calendarObject, sc, context.Store);

                ItipMessageItemType type;

                if (matchingObject == null)
                {
                    type = ItipMessageItemType.Invalid;
                }
                else
                    type = ItipMessageItemType.Refresh;

                ItipMessageItemFlags flags = ItipMessageItemFlags.None;

                IAttendee attendee;
                ScheduleUserRole role = ScheduleUtils.GetRoleForAddress(sc, context.UserAddress, out attendee);

                ItipMessageItem item = new ItipMessageItem(sc, matchingObject, type, role, attendee, flags, new List<IcalendarComponentDifference>());
                if (sc.RecurrenceId == DateTime.MinValue)
                    masterItem = item;
                items.Add(item);
            }

            ItipMessageObject objectType = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is iCalendar.Event)
                    objectType = ItipMessageObject.Event;
                else if (items[0].Component is iCalendar.Task)
                    objectType = ItipMessageObject.Task;
            }

            return new ItipMessage(context, (masterItem != null) ? ItipType.RefreshAll : ItipType.RefreshInstance, ItipMessageFlags.None, objectType, uid, masterItem, items, calendarObject);
        }

        private static ItipMessage ProcessCounter(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem masterItem = null;
            List<ItipMessageItem> items = new List<ItipMessageItem>();

            foreach (ScheduleComponent sc in calendarObject.ScheduleComponents)
            {
                if (sc.Uid != uid)
                    continue;

                IScheduleObject matchingObject = GetObjectFromStore(calendarObject, sc, context.Store);

                ItipMessageItemType type;
                List<IcalendarComponentDifference> differences = null;

                if (matchingObject == null)
                {
                    type = ItipMessageItemType.Invalid;
                }
                else
                {
                    // Differences are kept with the item so that the proposed changes can be shown
                    // against the stored state.
                    differences = IcalendarComparison.CompareComponents((matchingObject.OriginalCalendar ?? matchingObject.Calendar).GetFirstScheduleComponent(), sc, new List<string>(), new List<string>());

                    // DTSTAMP also breaks ties when the stored object keeps an OriginalCalendar.
                    // With equal SEQUENCE values, a counter whose DTSTAMP is older than the stored
                    // one is outdated.
                    if (CompareObjects(sc, matchingObject, matchingObject.OriginalCalendar != null) >= 0)
                    {
                        type = ItipMessageItemType.Counter;
                    }
                    else
                        type = ItipMessageItemType.Outdated;
                }

                ItipMessageItemFlags flags = ItipMessageItemFlags.None;

                IAttendee attendee;
                ScheduleUserRole role = ScheduleUtils.GetRoleForAddress(sc, context.UserAddress, out attendee);

                ItipMessageItem item = new ItipMessageItem(sc, matchingObject, type, role, attendee, flags, differences ?? new List<IcalendarComponentDifference>());
                if (sc.RecurrenceId == DateTime.MinValue)
                    masterItem = item;
                items.Add(item);
            }

            ItipMessageObject objectType = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is iCalendar.Event)
                    objectType = ItipMessageObject.Event;
                else if (items[0].Component is iCalendar.Task)
                    objectType = ItipMessageObject.Task;
            }

            return new ItipMessage(context, (masterItem != null) ? ItipType.CounterAll : ItipType.CounterInstance, ItipMessageFlags.None, objectType, uid, masterItem, items, calendarObject);
        }

        private static ItipMessage ProcessDeclineCounter(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem masterItem = null;
            List<ItipMessageItem> items = new List<ItipMessageItem>();

            foreach (ScheduleComponent sc in calendarObject.ScheduleComponents)
            {
                if (sc.Uid != uid)
                    continue;

                IScheduleObject matchingObject = GetObjectFromStore(calendarObject, sc, context.Store);

                ItipMessageItemType type;

                if (matchingObject == null)
                {
                    type = ItipMessageItemType.Invalid;
                }
                else
                {
                    if (CompareObjects(sc, matchingObject, matchingObject.OriginalCalendar != null) >= 0)
                    {
                        type = ItipMessageItemType.DeclineCounter;
                    }
                    else
                        type = ItipMessageItemType.Outdated;
                }

                ItipMessageItemFlags flags = ItipMessageItemFlags.None;

                IAttendee attendee;
                ScheduleUserRole role = ScheduleUtils.GetRoleForAddress(sc, context.UserAddress, out attendee);

                ItipMessageItem item = new ItipMessageItem(sc, matchingObject, type, role, attendee, flags, new List<IcalendarComponentDifference>());
                if (sc.RecurrenceId == DateTime.MinValue)
                    masterItem = item;
                items.Add(item);
            }

            ItipMessageObject objectType = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is iCalendar.Event)
                    objectType = ItipMessageObject.Event;
                else if (items[0].Component is iCalendar.Task)
                    objectType = ItipMessageObject.Task;
            }

            return new ItipMessage(context, (masterItem != null) ? ItipType.DeclineCounterAll : ItipType.DeclineCounterInstance, ItipMessageFlags.None, objectType, uid, masterItem, items, calendarObject);
        }

        private static ItipMessage ProcessPublish(Calendar calendarObject, string uid, ItipContext context)
        {
            // Publish is processed like a Request, with the item types mapped to their publish counterparts.

            ItipMessage requestMessage = ProcessRequest(calendarObject, uid, context);
            // Only the request types are mapped. Identical, Outdated and Invalid items keep their
            // type under publish.
            switch(requestMessage.Type)
            {
                case ItipType.RequestAll:
                    requestMessage.Type = ItipType.PublishAll;
                    break;
                case ItipType.RequestInstance:
                    requestMessage.Type = ItipType.PublishInstance;
                    break;
            }
            foreach(ItipMessageItem msgItem in requestMessage.Items)
            {
                switch(msgItem.Type)
                {
                    case ItipMessageItemType.RequestInvite:
                        msgItem.Type = ItipMessageItemType.PublishAdd;
                        break;
                    case ItipMessageItemType.RequestReschedule:
                    case ItipMessageItemType.RequestUpdate:
                        msgItem.Type = ItipMessageItemType.PublishUpdate;
                        break;
                }
            }
            return requestMessage;
        }

        private static bool HasScheduleDifferences(ICollection<IcalendarComponentDifference> differences)
        {
            foreach (IcalendarComponentDifference diff in differences)
            {
                string name = "";
                if (diff.Property != null)
                    name = diff.Property.CapitalizedName;
                else if (diff.OldValuesProperty != null)
                    name = diff.OldValuesProperty.CapitalizedName;
                // A difference in any property listed in scheduleProperties turns an update into a
                // reschedule, because the timing of the item changes.
                if (Array.Exists<string>(scheduleProperties, delegate(string propName) { return name == propName; }))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// DUE is included because tasks are rescheduled through their due date, not DTEND.
        /// </summary>
        private static string[] scheduleProperties = new string[] { "DTSTART", "DTEND", "RRULE", "EXDATE", "EXRULE", "DUE" };

        private static IScheduleObject GetObjectFromStore(Calendar calendarObject, ScheduleComponent scheduleComponent, ItipStore store)
        {
            // DateTime.MinValue stands for "no RECURRENCE-ID", so the lookup targets the master
            // object. Otherwise the RECURRENCE-ID is first normalized to UTC using the calendar's
            // time zones.
            if (scheduleComponent.RecurrenceId == DateTime.MinValue)
            {
                return store.FindScheduleObject(scheduleComponent.Uid);
            }
            else
                return store.FindScheduleObject(scheduleComponent.Uid, ScheduleComponent.GetUtcRecurrenceId(calendarObject, scheduleComponent));
        }

        [Flags]
        private enum CompatibilityOptions
        {
            None = 0x00,
            IgnoreDtStamp = 0x01
        }

        private static CompatibilityOptions DetectCompatibility(Calendar calendarObj)
        {
            string prodId = calendarObj.Properties.GetTextValueProperty("PRODID");
            // The PRODID prefix check is case-insensitive and applies only when PRODID is present
            // and non-empty.
            if (!String.IsNullOrEmpty(prodId) && prodId.StartsWith("-//Google Inc//Google Calendar", StringComparison.InvariantCultureIgnoreCase))
            {
                return CompatibilityOptions.IgnoreDtStamp;
            }
            return CompatibilityOptions.None;
        }

        public static Calendar UpdatingCreateResponse(ItipMessage result, ItipAction action)
        {
            if (action.Type == ItipActionType.Default || action.Type == ItipActionType.RequestAttendee)
            {
                Calendar requestCal = null;
                if (result.MasterItem != null)
                {
                    if (result.MasterItem.MatchingObject != null)
                    {
                        requestCal = result.MasterItem.MatchingObject.Calendar;
                        if (result.MasterItem.MatchingObject.Type == RecurringItemType.Recurring)
                        {
                            // For a recurring master, stored exceptions are merged into the
                            // master's calendar, so that the outgoing request carries the whole
                            // series.
                            foreach (IScheduleObject exceptionObj in result.Context.Store.FindAll(result.MasterItem.MatchingObject.ComponentUid))
                            {
                                ScheduleUtils.MergeCalendars(requestCal, exceptionObj.Calendar);
                            }
                        }
                    }
                }
                else
                {
                    // Without a master, a request is built only from the instances that already
                    // exist in the store. New instances are left out.
                    requestCal = new Calendar();
                    foreach (ItipMessageItem item in result.Items)
                    {
                        if (item.MatchingObject != null)
                        {
                            ScheduleUtils.MergeCalendars(requestCal, item.MatchingObject.Calendar);
                        }
                    }
                }
                return ItipProcessor.CreateRequestMessage(requestCal, action, result.Context);
            }
            else if (action.Type == ItipActionType.ImportRequest ||
                action.Type == ItipActionType.ReplyAccept ||
                action.Type == ItipActionType.ReplyTentative ||
                action.Type == ItipActionType.ReplyDecline ||
                action.Type == ItipActionType.ReplyInProcess ||
                action.Type == ItipActionType.ReplyCompleted)
            {
                // For replies, the user's own ATTENDEE lines in the incoming calendar get a
                // PARTSTAT that matches the chosen answer, and RSVP is removed before the calendar
                // is stored and sent. An import leaves the attendee lines unchanged.
                if (action.Type != ItipActionType.ImportRequest)
                {
                    foreach (ScheduleComponent scheduleComponent in result.Calendar.ScheduleComponents)
                    {
                        foreach (IProperty prop in scheduleComponent.Properties.FindAll("ATTENDEE"))
                        {
                            if (prop.Values.Count > 0 && UriCompare.Equals(((CalAddressValue)prop.Values[0]).CalAddressData, result.Context.UserAddress))
                            {
                                prop.Parameters.Remove("RSVP");
                                string partStat = "";
                                switch (action.Type)
                                {
                                    case ItipActionType.ReplyAccept:
                                        partStat = "ACCEPTED";
                                        break;
                                    case ItipActionType.ReplyTentative:
                                        partStat = "TENTATIVE";
                                        break;
                                    case ItipActionType.ReplyDecline:
                                        partStat = "DECLINED";
                                        break;
                                    case ItipActionType.ReplyInProcess:
                                        partStat = "IN-PROGRESS";
                                        break;
                                    case ItipActionType.ReplyCompleted:
                                        partStat = "COMPLETED";
                                        break;
                                }
                                prop.Parameters.SetParameterValueParameter("PARTSTAT", partStat, false);
                            }
                        }
                    }
                }

                bool haveMatchingObject = false;

                foreach (ItipMessageItem item in result.Items)
                {
                    if (item.MatchingObject != null)
                    {
                        haveMatchingObject = true;
                        break;
                    }
                }

                // Declining an invitation that was never stored does not create a local item.
                // Every other answer stores the components, creating them if needed.
                if (haveMatchingObject || action.Type != ItipActionType.ReplyDecline)
                    ItipProcessor.StoreComponents(result, action);

                if (action.Type == ItipActionType.ImportRequest)
                    return null;
                else
                    return ItipProcessor.CreateReplyMessage(result.Calendar, action, result.Context);
            }
            else if (action.Type == ItipActionType.ReplyDelegate)
            {
                throw new MailExceptions.Exception(String.Format("Scheduling action '{0}' not supported.", action.Type.ToString()));
            }
            else if (action.Type == ItipActionType.Cancel ||
                action.Type == ItipActionType.CancelAttendee)
            {
                Calendar cancelCal = new Calendar();
                if (result.MasterItem != null)
                {
                    // Time zone definitions are copied so that the cancelled component's time
                    // references still resolve in the new calendar.
                    foreach (Component component in result.Calendar.Components)
                    {
                        if (component is RenriVel.iCalendar.TimeZone)
                            cancelCal.Components.Add(component);
                    }
                    cancelCal.Components.Add(result.MasterItem.Component);
                }
                else
                {
                    // Time zones are added again for every instance, so a calendar with several
                    // instances carries repeated time zone components.
                    foreach (ItipMessageItem item in result.Items)
                    {
                        foreach (Component component in result.Calendar.Components)
                        {
                            if (component is RenriVel.iCalendar.TimeZone)
                                cancelCal.Components.Add(component);
                        }
                        cancelCal.Components.Add(item.Component);
                    }
                }
                return ItipProcessor.CreateCancelMessage(cancelCal, action, result.Context, action.Type == ItipActionType.CancelAttendee);
            }
            else if (action.Type == ItipActionType.Refresh)
            {
                Calendar refreshCal = new Calendar();
                if (result.MasterItem != null)
                {
                    foreach (Component component in result.Calendar.Components)
                    {
                        if (component is RenriVel.iCalendar.TimeZone)
                            refreshCal.Components.Add(component);
                    }
                    refreshCal.Components.Add(result.MasterItem.Component);
                }
                else
                {
                    foreach (ItipMessageItem item in result.Items)
                    {
                        foreach (Component component in result.Calendar.Components)
                        {
                            if (component is RenriVel.iCalendar.TimeZone)
                                refreshCal.Components.Add(component);
                        }
                        refreshCal.Components.Add(item.Component);
                        // A refresh asks for the whole object, so only the first instance is
                        // included when there is no master.
                        break;
                    }
                }
                return ItipProcessor.CreateRefreshMessage(refreshCal, action, result.Context);
            }
            else if (action.Type == ItipActionType.Counter)
            {
                Calendar counterCal = null;
                if (result.MasterItem != null)
                {
                    if (result.MasterItem.MatchingObject != null)
                    {
                        counterCal = result.MasterItem.MatchingObject.Calendar;
                    }
                    else throw new MailExceptions.Exception(String.Format(Resources.Schedule.Itip_base.CannotFindMatchingScheduleItem, result.MasterItem.Component.Summary));
                }
                else
                {
                    counterCal = new Calendar();
                    foreach (ItipMessageItem item in result.Items)
                    {
                        // The first stored instance's calendar replaces the empty one. If none is
                        // stored, an empty calendar is sent.
                        if (item.MatchingObject != null)
                        {
                            counterCal = item.MatchingObject.Calendar;
                            break;
                        }
                    }
                }
                return ItipProcessor.CreateCounterMessage(counterCal, action, result.Context);
            }
            else if (action.Type == ItipActionType.DeclineCounter)
            {
                Calendar declineCounterCal = new Calendar();
                if (result.MasterItem != null)
                {
                    foreach (Component component in result.Calendar.Components)
                    {
                        if (component is RenriVel.iCalendar.TimeZone)
                            declineCounterCal.Components.Add(component);
                    }
                    declineCounterCal.Components.Add(result.MasterItem.Component);
                }
                else
                {
                    foreach (ItipMessageItem item in result.Items)
                    {
                        foreach (Component component in result.Calendar.Components)
                        {
                            if (component is RenriVel.iCalendar.TimeZone)
                                declineCounterCal.Components.Add(component);
                        }
                        declineCounterCal.Components.Add(item.Component);
                        break;
                    }
                }
                return ItipProcessor.CreateDeclineCounterMessage(declineCounterCal, action, result.Context);
            }
            else if (action.Type == ItipActionType.Remove)
            {
                foreach (ItipMessageItem item in result.Items)
                {
                    if (item.MatchingObject != null)
                    {
                        result.Context.Store.RemoveScheduleObject(item.MatchingObject);
                    }
                }
                return null;
            }
            else if (action.Type == ItipActionType.AcceptCounter)
            {
                // Counters flagged OutlookOriginated are applied by copying only the proposed
                // start and end into stored non-recurring items. Other counters are stored in
                // full.
                if ((result.Flags & ItipMessageFlags.OutlookOriginated) == ItipMessageFlags.OutlookOriginated)
                {
                    foreach (ItipMessageItem item in result.Items)
                    {
                        if (item.MatchingObject != null)
                        {
                            if (item.MatchingObject.Type != RenriVel.Schedule.Recurrence.RecurringItemType.Recurring)
                            {
                                EventItem eventItem = item.MatchingObject as EventItem;
                                if (eventItem != null)
                                {
                                    // BeginUpdate and EndUpdate group the start and end changes
                                    // into one update. The finally block ensures that EndUpdate
                                    // runs even if a time zone lookup throws.
                                    eventItem.BeginUpdate();
                                }
                                try
                                {
                                    TimeZoneInfo timeZone = GetTimeZone(result, item.Component.Start, item.Component.StartTzId);

                                    // The proposed start is converted from its own time zone into
                                    // the stored item's start time zone, and the Kind is cleared
                                    // so that the value is read as wall-clock time in that zone.
                                    item.MatchingObject.Start = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(timeZone, item.Component.Start, item.MatchingObject.StartTimeZone), DateTimeKind.Unspecified);
                                    iCalendar.Event eventCal = item.Component as iCalendar.Event;
                                    if (eventCal != null)
                                    {
                                        // End comes from DTEND if present, else from DURATION. If
                                        // neither is given, an all-day start lasts one day and a
                                        // timed start has zero length.
                                        if (eventCal.End != DateTime.MinValue)
                                        {
                                            timeZone = GetTimeZone(result, eventCal.End, eventCal.EndTzId);
                                            item.MatchingObject.End = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(timeZone, eventCal.End, item.MatchingObject.EndTimeZone), DateTimeKind.Unspecified);
                                        }
                                        else if (eventCal.Duration != default(TimeSpan))
                                        {
                                            item.MatchingObject.Duration = eventCal.Duration;
                                        }
                                        else if (eventCal.StartIsDate)
                                            item.MatchingObject.End = item.MatchingObject.Start.AddDays(1);
                                        else item.MatchingObject.End = item.MatchingObject.Start;
                                    }
                                }
                                finally
                                {
                                    if (eventItem != null)
                                    {
                                        eventItem.EndUpdate();
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    ItipProcessor.StoreComponents(result, action);
                }
                if (result.MasterItem != null)
                {
                    return ItipProcessor.CreateRequestMessage(result.MasterItem.MatchingObject.Calendar, action, result.Context);
                }
                else
                {
                    // With no master, the request is built from the first item only. Its
                    // MatchingObject must have been set when the components were stored.
                    foreach (ItipMessageItem item in result.Items)
                    {
                        return ItipProcessor.CreateRequestMessage(item.MatchingObject.Calendar, action, result.Context);
                    }
                    return null;
                }
            }
            else throw new MailExceptions.Exception(String.Format("Scheduling action '{0}' not supported.", action.Type.ToString()));
        }

        private static TimeZoneInfo GetTimeZone(ItipMessage result, DateTime dtValue, string tzId)
        {
            TimeZoneInfo timeZone;
            // A TZID is resolved first from the VTIMEZONE components inside the message, then as
            // an Olson name, then as a system time zone. If none matches, a FormatException is
            // thrown.
            if(tzId != null)
            {
                RenriVel.iCalendar.TimeZone iCalTimeZone = result.Calendar.GetTimeZone(tzId);
                if (iCalTimeZone != null)
                {
                    timeZone = RenriVel.TimeZone.TimeZoneConvert.FromiCalendar(iCalTimeZone);
                }
                else if (!TimeZoneConvert.TryGetOlsonTimeZone(tzId, out timeZone) &&
                    !TimeZoneConvert.TryGetSystemTimeZone(tzId, out timeZone))
                    throw new FormatException(String.Format(Resources.Protocols.CalDav.Synchronizer.TheCalendarDoesntContainATimezone, tzId));
            }
            else if (dtValue.Kind == DateTimeKind.Utc)
                timeZone = TimeZoneInfo.Utc;
            else
                timeZone = TimeZoneConvert.Floating;
            return timeZone;
        }

        public static Calendar CreateResponse(IScheduleObject scheduleObject, ItipAction action, ItipContext context)
        {
            if (action.Type == ItipActionType.Default || 
                action.Type == ItipActionType.RequestAttendee || 
                action.Type == ItipActionType.AcceptCounter)
            {
                Calendar requestCal = scheduleObject.Calendar;
                if (scheduleObject.Type == RecurringItemType.Recurring)
                {
                    // The object itself is skipped because its calendar is the target of the
                    // merge.
                    foreach (IScheduleObject exceptionObj in context.Store.FindAll(scheduleObject.ComponentUid))
                    {
                        if(!exceptionObj.Equals(scheduleObject))
                            ScheduleUtils.MergeCalendars(requestCal, exceptionObj.Calendar);
                    }

                }
                return ItipProcessor.CreateRequestMessage(requestCal, action, context);
            }
            else if (action.Type == ItipActionType.ImportRequest ||
                action.Type == ItipActionType.ReplyAccept ||
                action.Type == ItipActionType.ReplyTentative ||
                action.Type == ItipActionType.ReplyDecline ||
                action.Type == ItipActionType.ReplyInProcess ||
                action.Type == ItipActionType.ReplyCompleted)
            {
                List<IScheduleObject> allObjects = new List<IScheduleObject>();
                // For a recurring item, the status is set on the master and on every stored
                // exception, so that all instances answer alike.
                if (scheduleObject.Type == RecurringItemType.Recurring)
                {
                    foreach (IScheduleObject scObject in context.Store.FindAll(scheduleObject.ComponentUid))
                    {
                        allObjects.Add(scObject);
                    }
                }
                else
                {
                    allObjects.Add(scheduleObject);
                }

                foreach (IScheduleObject scObject in allObjects)
                {
                    foreach (IAttendee att in scObject.Attendees)
                    {
                        if (UriCompare.Equals(att.AttendeeAddress, context.UserAddress))
                        {
                            switch (action.Type)
                            {
                                case ItipActionType.ReplyAccept:
                                    att.PartStatus = new AttendeePartStatus(StandardAttendeePartStatus.Accepted);
                                    break;
                                case ItipActionType.ReplyDecline:
                                    att.PartStatus = new AttendeePartStatus(StandardAttendeePartStatus.Declined);
                                    break;
                                case ItipActionType.ReplyTentative:
                                    att.PartStatus = new AttendeePartStatus(StandardAttendeePartStatus.Tentative);
                                    break;
                                case ItipActionType.ReplyInProcess:
                                    att.PartStatus = new AttendeePartStatus(StandardAttendeePartStatus.InProcess);
                                    break;
                                case ItipActionType.ReplyCompleted:
                                    att.PartStatus = new AttendeePartStatus(StandardAttendeePartStatus.Completed);
                                    break;
                            }
                            // Only the first matching attendee of each object is updated.
                            break;
                        }
                    }
                }
                Calendar replyCal = scheduleObject.Calendar;
                foreach (IScheduleObject scObject in allObjects)
                {
                    if (!scObject.Equals(scheduleObject))
                        ScheduleUtils.MergeCalendars(replyCal, scObject.Calendar);
                }
                if (action.Type == ItipActionType.ImportRequest)
                    return null;
                else
                    return ItipProcessor.CreateReplyMessage(replyCal, action, context);
            }
            else if (action.Type == ItipActionType.ReplyDelegate)
            {
                throw new NotSupportedException();
            }
            else if (action.Type == ItipActionType.Cancel)
            {
                return ItipProcessor.CreateCancelMessage(scheduleObject.Calendar, action, context, false);
            }
            else if (action.Type == ItipActionType.CancelAttendee)
            {
                return ItipProcessor.CreateCancelMessage(scheduleObject.Calendar, action, context, true);
            }
            else if (action.Type == ItipActionType.Refresh)
            {
                return ItipProcessor.CreateRefreshMessage(scheduleObject.Calendar, action, context);
            }
            else if (action.Type == ItipActionType.Counter)
            {
                return ItipProcessor.CreateCounterMessage(scheduleObject.Calendar, action, context);
            }
            else if (action.Type == ItipActionType.Remove)
            {
                return null;
            }
            else if (action.Type == ItipActionType.DeclineCounter)
            {
                return ItipProcessor.CreateDeclineCounterMessage(scheduleObject.Calendar, action, context);
            }
            throw new NotSupportedException();
        }

        public static void StoreComponents(ItipMessage result, ItipAction action)
        {
            // A full replacement treats the incoming items as the complete set. Stored instances
            // of the UID with no incoming item of the same UTC RECURRENCE-ID are deleted.
            if (result.Type == ItipType.RequestAll || result.Type == ItipType.CounterAll || result.Type == ItipType.Default)
            {
                List<IScheduleObject> scheduleObjects = new List<IScheduleObject>(result.Context.Store.FindAll(result.Uid));

                foreach (ItipMessageItem newItem in result.Items)
                {
                    DateTime recurrenceIdUtc;
                    if (newItem.MatchingObject != null)
                    {
                        recurrenceIdUtc = newItem.MatchingObject.RecurrenceIdUtc;
                    }
                    else
                    {
                        // For a new item, its RECURRENCE-ID is converted to UTC so that it can be
                        // matched against stored objects. The master's MinValue matches the stored
                        // master.
                        TimeZoneInfo timeZone = GetTimeZone(result, newItem.Component.RecurrenceId, newItem.Component.RecurrenceIdTzId);

                        recurrenceIdUtc = TimeZoneConvert.ConvertTimeToTimeZone(timeZone, newItem.Component.RecurrenceId, TimeZoneInfo.Utc);
                    }
                    scheduleObjects.RemoveAll(delegate(IScheduleObject o) { return o.RecurrenceIdUtc == recurrenceIdUtc; });
                }
                foreach (IScheduleObject removedItem in scheduleObjects)
                {
                    result.Context.Store.RemoveScheduleObject(removedItem);
                }

                IScheduleObject newMasterObject = null;
                // Requires a MasterItem, which a *All type or the Default type must supply. The
                // master is created before the instances, because new exceptions are attached to
                // it as their parent.
                if (result.MasterItem.MatchingObject != null)
                {
                    result.MasterItem.MatchingObject.UpdateObject(result.Calendar, result.MasterItem.Component);
                    newMasterObject = result.MasterItem.MatchingObject;
                }
                else
                {
                    newMasterObject = CreateScheduleObject(result.Calendar, result.MasterItem.Component, null);
                    if (newMasterObject == null)
                        throw new OperationException(Resources.Schedule.Itip_base.InvalidScheduleItem);
                    result.MasterItem.MatchingObject = result.Context.Store.AddScheduleObject(newMasterObject);
                    // Assignment rather than a bitwise OR, so that the master carries only
                    // ObjectCreated.
                    result.MasterItem.Flags = ItipMessageItemFlags.ObjectCreated;
                }
                foreach (ItipMessageItem item in result.Items)
                {
                    if (item == result.MasterItem)
                        continue;
                    if (item.MatchingObject != null)
                    {
                        item.MatchingObject.UpdateObject(result.Calendar, item.Component);
                    }
                    else
                    {
                        item.MatchingObject = result.Context.Store.AddScheduleObject(CreateScheduleObject(result.Calendar, item.Component, result.MasterItem.MatchingObject));
                        item.Flags |= ItipMessageItemFlags.ObjectCreated;
                    }
                }
            }

            if (result.Type == ItipType.RequestInstance || result.Type == ItipType.CounterInstance || result.Type == ItipType.PublishInstance)
            {
                foreach (ItipMessageItem item in result.Items)
                {
                    if (item.MatchingObject != null)
                    {
                        item.MatchingObject.UpdateObject(result.Calendar, item.Component);
                    }
                    else
                    {
                        // A new instance without a stored master cannot be attached to a series,
                        // so the operation fails with InvalidScheduleItem.
                        IScheduleObject masterObject = result.Context.Store.FindScheduleObject(item.Component.Uid);
                        if (masterObject != null)
                        {
                            item.MatchingObject = result.Context.Store.AddScheduleObject(CreateScheduleObject(result.Calendar, item.Component, masterObject));
                            item.Flags |= ItipMessageItemFlags.ObjectCreated;
                        }
                        else throw new OperationException(Resources.Schedule.Itip_base.InvalidScheduleItem);
                    }
                }
            }
        }

        private static IScheduleObject CreateScheduleObject(Calendar calendarObject, ScheduleComponent component, IScheduleObject parentItem)
        {
            iCalendar.Event eventComponent = component as iCalendar.Event;
            if (eventComponent != null)
            {
                // Anything other than an event or a task yields null. Callers of the master path
                // turn that into an OperationException.
                return new EventComposer(calendarObject, eventComponent, parentItem as IEvent, true);
            }
            iCalendar.Task taskComponent = component as iCalendar.Task;
            if (taskComponent != null)
            {
                return new TaskComposer(calendarObject, taskComponent, parentItem as ITask, true);
            }

            return null;
        }

        /// <summary>
        /// Modifies and returns the calendar that was passed in, so callers who hand over a stored
        /// object's calendar change that instance.
        /// </summary>
        public static Calendar CreateRequestMessage(Calendar updatedCalendar, ItipAction action, ItipContext context)
        {
            PurgeOutboundCalendar(updatedCalendar);
            updatedCalendar.Method = "REQUEST";
            return updatedCalendar;
        }

        public static Calendar CreateReplyMessage(Calendar updatedCalendar, ItipAction action, ItipContext context)
        {
            foreach (ScheduleComponent scheduleObject in updatedCalendar.ScheduleComponents)
            {
                // Alarms are local to the user and are removed from every outgoing reply.
                scheduleObject.Components.RemoveAll("VALARM");
                foreach (IProperty prop in scheduleObject.Properties.FindAll("ATTENDEE"))
                {
                    // A reply keeps only the user's own ATTENDEE lines. Lines without a value are
                    // removed as well.
                    if (prop.Values.Count == 0 || !UriCompare.Equals(((CalAddressValue)prop.Values[0]).CalAddressData, context.UserAddress))
                    {
                        scheduleObject.Properties.Remove(prop);
                    }
                }
            }
            PurgeOutboundCalendar(updatedCalendar);
            updatedCalendar.Method = "REPLY";
            return updatedCalendar;
        }

        public static Calendar CreateCancelMessage(Calendar updatedCalendar, ItipAction action, ItipContext context, bool cancelAttendee)
        {
            foreach (ScheduleComponent scheduleObject in updatedCalendar.ScheduleComponents)
            {
                // SEQUENCE is increased so that recipients treat the cancel as newer than the
                // request they hold.
                scheduleObject.Sequence += 1;
                scheduleObject.Components.RemoveAll("VALARM");
                if (cancelAttendee)
                {
                    foreach (IProperty prop in scheduleObject.Properties.FindAll("ATTENDEE"))
                    {
                        // A cancel for a single attendee keeps only that attendee, named by
                        // action.CalendarUser, so that only that attendee is removed from the
                        // meeting.
                        if (prop.Values.Count > 0 && !UriCompare.Equals(((CalAddressValue)prop.Values[0]).CalAddressData, action.CalendarUser))
                        {
                            scheduleObject.Properties.Remove(prop);
                        }
                    }
                }
            }
            PurgeOutboundCalendar(updatedCalendar);
            updatedCalendar.Method = "CANCEL";
            return updatedCalendar;
        }

        public static Calendar CreateRefreshMessage(Calendar updatedCalendar, ItipAction action, ItipContext context)
        {
            // Only the first schedule component is reduced. Any further components are sent as
            // they are.
            ScheduleComponent scheduleObject = updatedCalendar.GetFirstScheduleComponent();
            scheduleObject.Components.RemoveAll("VALARM");
            // The property list is copied first because properties are removed while it is
            // enumerated.
            foreach (IProperty prop in new List<IProperty>(scheduleObject.Properties))
            {
                if (prop.CapitalizedName == "ATTENDEE" && prop.Values.Count > 0 && !UriCompare.Equals(((CalAddressValue)prop.Values[0]).CalAddressData, action.CalendarUser) &&
                    prop.CapitalizedName != "DTSTAMP" &&
                    prop.CapitalizedName != "ORGANIZER" &&
                    prop.CapitalizedName != "UID" &&
                    prop.CapitalizedName != "RECURRENCE-ID")
                {
                    scheduleObject.Properties.Remove(prop);
                }
            }
            PurgeOutboundCalendar(updatedCalendar);
            updatedCalendar.Method = "REFRESH";
            return updatedCalendar;
        }

        public static Calendar CreateCounterMessage(Calendar updatedCalendar, ItipAction action, ItipContext context)
        {
            PurgeOutboundCalendar(updatedCalendar);
            updatedCalendar.Method = "COUNTER";
            return updatedCalendar;
        }

        public static Calendar CreateDeclineCounterMessage(Calendar updatedCalendar, ItipAction action, ItipContext context)
        {
            ScheduleComponent scheduleObject = updatedCalendar.GetFirstScheduleComponent();
            scheduleObject.Components.RemoveAll("VALARM");
            // A decline of a counter keeps only the identifying properties: ATTENDEE, DTSTAMP,
            // ORGANIZER, UID, RECURRENCE-ID and SEQUENCE.
            foreach (IProperty prop in new List<IProperty>(scheduleObject.Properties))
            {
                if (prop.CapitalizedName != "ATTENDEE" &&
                    prop.CapitalizedName != "DTSTAMP" &&
                    prop.CapitalizedName != "ORGANIZER" &&
                    prop.CapitalizedName != "UID" &&
                    prop.CapitalizedName != "RECURRENCE-ID" &&
                    prop.CapitalizedName != "SEQUENCE")
                {
                    scheduleObject.Properties.Remove(prop);
                }
            }
            PurgeOutboundCalendar(updatedCalendar);
            updatedCalendar.Method = "DECLINECOUNTER";
            return updatedCalendar;
        }

        /// <summary>
        /// X-MS-OLK-SENDER is removed from every top-level component before a calendar leaves the
        /// client. This modifies the calendar that was passed in.
        /// </summary>
        private static void PurgeOutboundCalendar(Calendar calendarObject)
        {
            foreach (Component component in calendarObject.Components)
            {
                component.Properties.RemoveAll(delegate(IProperty prop) { return prop.CapitalizedName == "X-MS-OLK-SENDER"; });
            }
        }

        private static int CompareObjects(ScheduleComponent scheduleComponent, IScheduleObject scheduleObject, bool compareDtStamp)
        {
            // SEQUENCE takes precedence. DTSTAMP is consulted only when the SEQUENCE values are
            // equal and compareDtStamp is set. A result of 0 means neither is newer.
            if (scheduleComponent.Sequence != scheduleObject.ComponentSequence)
                return scheduleComponent.Sequence.CompareTo(scheduleObject.ComponentSequence);
            if (compareDtStamp)
            {
                if (scheduleComponent.Stamp != scheduleObject.ComponentDtStamp)
                    return scheduleComponent.Stamp.CompareTo(scheduleObject.ComponentDtStamp);
            }
            return 0;
        }
    }
}
