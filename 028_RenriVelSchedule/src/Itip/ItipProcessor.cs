/*
 * Reads incoming iTIP calendars against a schedule store and builds the outgoing iTIP calendars
 * that answer them. ProcessMessage picks a routine from the calendar's METHOD. That routine walks
 * every schedule component with the requested UID and looks up the stored object that matches it.
 * It then classifies the component by comparing sequence numbers, and sometimes property
 * differences, and records the user's role. The results form an ItipMessage, and its type depends
 * on whether a master component, one without a recurrence id, was present. UpdatingCreateResponse
 * takes that message and a chosen action, re-matches the items after synchronization, writes to
 * the store through StoreComponents, and produces the outbound calendar with the Create*Message
 * helpers. CreateResponse builds the same outbound calendars starting from a stored object instead
 * of a received message, and the ItipContext carries the store, user address and sender address
 * that every step shares.
 */
using RenriVel.Objects;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Resources;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.Utils;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Comparison;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;
using RenriVel.VObject.Values;
using System.Net.Mail;
using Uri = System.Uri;
using DateTime = System.DateTime;

namespace RenriVel.Schedule.Itip
{
    // https://tools.ietf.org/html/rfc6047

    public class ItipProcessor
    {
        /// <summary>
        /// Property names whose appearance in a difference makes a request count as a reschedule
        /// rather than a plain update. HasScheduleDifferences matches them case-insensitively, so a
        /// difference on a property named "dtend" still counts.
        /// </summary>
        private static readonly string[] scheduleProperties = new[]
            {
                "DTSTART",
                "DTEND",
                "RRULE",
                "EXDATE",
                "EXRULE",
                "DUE",
            };

        /// <summary>
        /// Bit flags: each value is a distinct power of two so options can be combined with bitwise
        /// OR, for example SendReplyWithComment | Accept gives 12.
        /// </summary>
        [Flags]
        public enum ItipResponseOptions
        {
            SendReply = 1,
            DoNotSendReply = 2,
            SendReplyWithComment = 4,
            Accept = 8,
            Tentative = 16,
            Decline = 32,
            AllowCounter = 64,
            Delegate = 128
        }

        /// <summary>
        /// Builds the context that every later step reads its store, user identity and sender
        /// address from. When syncBeforeResponse is true, the store is synchronized before the
        /// context is returned, so the first store lookups in ProcessMessage see current data.
        /// </summary>
        public static ItipContext CreateContext(ItipStore store, string? userAddressName, Uri userAddress, ItipContextFlags flags, Uri? senderAddress, bool syncBeforeResponse)
        {
            ItipContext context = new(store, userAddressName, userAddress, flags, senderAddress);

            if (syncBeforeResponse)
            {
                context.SynchronizeStore();
            }

            return context;
        }

        public static ItipMessage ProcessMessage(Calendar calendarObject, string uid, ItipContext context)
        {
            // METHOD is read as a string that may be null when the calendar carries no METHOD
            // property.
            string? method = (string?)calendarObject.Method;

            // Matching is case-insensitive through ToUpper. A null or unrecognised method throws
            // UnsupportedMethodException, with the text "null" standing in for a missing METHOD so
            // the exception always carries a message.
            return method?.ToUpper() switch
            {
                "REQUEST" => ProcessRequest(calendarObject, uid, context),
                "REPLY" => ProcessReply(calendarObject, uid, context),
                "CANCEL" => ProcessCancel(calendarObject, uid, context),
                "REFRESH" => ProcessRefresh(calendarObject, uid, context),
                "COUNTER" => ProcessCounter(calendarObject, uid, context),
                "DECLINECOUNTER" => ProcessDeclineCounter(calendarObject, uid, context),
                "PUBLISH" => ProcessPublish(calendarObject, uid, context),
                _ => throw new UnsupportedMethodException(method ?? "null")
            };
        }

        /// <summary>
        /// Builds one item per component carrying the given UID: stored match, classification, user
        /// role and attendee, and property differences. The message is RequestAll when a master
        /// component was seen and RequestInstance otherwise, and the object kind comes from the
        /// first item only.
        /// </summary>
        private static ItipMessage ProcessRequest(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem? masterItem = null;
            List<ItipMessageItem> items = new();

            // Components with other UIDs in the same calendar are skipped, so only the object
            // named by uid is processed even when the calendar carries several.
            foreach (ScheduleComponent scheduleComponent in calendarObject.Components.FindAll<ScheduleComponent>())
            {
                if (scheduleComponent.Uid != uid)
                {
                    continue;
                }

                // The lookup is done per component, so the master and each overridden instance are
                // matched against their own stored objects.
                IScheduleObject? matchingObject = context.Store.FindScheduleObject(scheduleComponent);

                // The differences list is filled only when a stored match exists; for a new
                // invitation it stays empty.
                ItipMessageItemType itemType = DetectItemTypeForRequest(context, scheduleComponent, matchingObject, out List<Difference>? differences);

                ItipMessageItemFlags itemFlags = ItipMessageItemFlags.None;

                // The role and the user's attendee entry both come from the incoming component,
                // not from the stored copy.
                ScheduleUserRole role = GetRoleForAddress(scheduleComponent, context.UserAddress, out Attendee.Attendee? attendee);

                // When the user is neither organizer nor a listed attendee, a placeholder attendee
                // is built from the context's user name and address with NEEDS-ACTION status and a
                // required-participant role. Later code then has an attendee record for the user
                // to work with.
                if (role == ScheduleUserRole.Independent && attendee == null)
                {
                    attendee = new Attendee.Attendee(context.UserAddressName, context.UserAddress, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), true, Array.Empty<Uri>(), Array.Empty<Uri>(), null, 0, DateTime.MinValue);
                }

                ItipMessageItem item = new(scheduleComponent, matchingObject, itemType, role, attendee, itemFlags, differences);

                // A default DateTime recurrence id marks the master. If several components lack
                // one, the last of them becomes the master item.
                if (scheduleComponent.RecurrenceId == (DateTime)default)
                {
                    masterItem = item;
                }

                items.Add(item);
            }

            // The kind stays UnsupportedObject when no component had the UID or when the first
            // item is neither an event nor a to-do.
            ItipMessageObject itemObject = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is VObject.CalendarComponents.Event)
                {
                    itemObject = ItipMessageObject.Event;
                }
                else if (items[0].Component is Todo)
                {
                    itemObject = ItipMessageObject.Task;
                }
            }

            // The master's presence decides between RequestAll and RequestInstance.
            // StoreComponents relies on this, because it reads MasterItem without a null check
            // only for the "All" types.
            return new ItipMessage(context, masterItem == null ? ItipType.RequestInstance : ItipType.RequestAll, ItipMessageFlags.None, itemObject, uid, masterItem, items, calendarObject);
        }

        /// <summary>
        /// Classifies a request component against the stored copy. No stored match gives
        /// RequestInvite. A higher incoming sequence gives Identical when nothing differs,
        /// RequestReschedule when a schedule property changed, and otherwise RequestUpdate only if
        /// some difference is more than bookkeeping. An equal sequence gives Identical whatever the
        /// content, and a lower one gives Outdated. Example: stored sequence 2 against incoming 3
        /// with a new LOCATION gives RequestUpdate, incoming 3 with only DTSTAMP changed gives
        /// Identical, and incoming 1 gives Outdated.
        /// </summary>
        private static ItipMessageItemType DetectItemTypeForRequest(
            ItipContext context, ScheduleComponent scheduleComponent, IScheduleObject? matchingObject, out List<Difference>? differences)
        {
            // Initialised up front so callers always get a list, even for a new invitation.
            differences = new List<Difference>();
            ItipMessageItemType itemType;

            if (matchingObject == null)
            {
                itemType = ItipMessageItemType.RequestInvite;
            }
            else
            {
                // The stored OriginalCalendar is preferred over the current Calendar when present,
                // and only its first schedule component is compared.
                ScheduleComponent sc1 = (matchingObject.OriginalCalendar ?? matchingObject.Calendar).Components.Find<ScheduleComponent>();
                // The stored component is the first argument and the incoming one the second, so
                // Property holds the new value and OldProperty the old one.
                differences = ComponentComparer.CompareComponents(sc1, scheduleComponent, null, null, null);

                // DTSTAMP is left out, so the ordering rests on SEQUENCE alone.
                int status = CompareObjects(scheduleComponent, matchingObject, false);

                if (status > 0)
                {
                    if (differences.Count == 0)
                    {
                        itemType = ItipMessageItemType.Identical;
                    }
                    else if (HasScheduleDifferences(differences))
                    {
                        itemType = ItipMessageItemType.RequestReschedule;
                    }
                    else
                    {
                        bool isUpdate = false;

                        foreach (Difference difference in differences)
                        {
                           // A property that was removed appears only as OldProperty, so the code
                           // falls back to it to learn what changed.
                           RenriVel.VObject.Property? prop = difference.Property ?? difference.OldProperty;

                            // DTSTAMP, LAST-MODIFIED and SEQUENCE are skipped, as are ATTENDEE
                            // lines for addresses other than the user. A difference in any of
                            // these alone leaves the item Identical.
                            if (prop is DtStamp ||
                                prop is LastModified ||
                                prop is Sequence ||
                                (prop is VObject.CalendarProperties.Attendee attendee && !UriCompare.UriEquals((attendee).Address, context.UserAddress)))
                            {
                                continue;
                            }

                            isUpdate = true;
                            // One qualifying difference is enough, so the scan stops at the first
                            // one.
                            break;
                        }

                        itemType = isUpdate ? ItipMessageItemType.RequestUpdate : ItipMessageItemType.Identical;
                    }
                }
                else if (status == 0)
                {
                    itemType = ItipMessageItemType.Identical;
                }
                else
                {
                    itemType = ItipMessageItemType.Outdated;
                }
            }

            return itemType;
        }

        /// <summary>
        /// Classifies each reply component. No stored object gives Invalid, an incoming sequence
        /// greater than or equal to the stored one gives Reply, and a lower one gives Outdated.
        /// When the user is the organizer and the context allows store updates, the replying
        /// attendee's participation status is copied into the stored attendee list at once, during
        /// classification, before any action is chosen.
        /// </summary>
        private static ItipMessage ProcessReply(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem? masterItem = null;
            List<ItipMessageItem> items = new();

            foreach (ScheduleComponent scheduleComponent in calendarObject.Components.FindAll<ScheduleComponent>())
            {
                if (scheduleComponent.Uid != uid)
                {
                    continue;
                }

                IScheduleObject? matchingObject = context.Store.FindScheduleObject(scheduleComponent);

                ItipMessageItemType itemType;
                ScheduleUserRole role = GetRoleForAddress(scheduleComponent, context.UserAddress, out Attendee.Attendee? attendee);

                if (matchingObject == null)
                {
                    itemType = ItipMessageItemType.Invalid;
                }
                else if ((int)scheduleComponent.Sequence! >= matchingObject.ComponentSequence)
                {
                    itemType = ItipMessageItemType.Reply;

                    // The NoStoreUpdate context flag keeps classification read-only by skipping
                    // the write below.
                    if (role == ScheduleUserRole.Organizer && (context.Flags & ItipContextFlags.NoStoreUpdate) == 0)
                    {
                        // Replies must reference an attendee otherwise we do not know who the reply is from
                        Attendee.Attendee? replyAttendee = null;
                        // Only the first ATTENDEE in the reply is treated as the replier; any
                        // further ones are ignored.
                        foreach (VObject.CalendarProperties.Attendee at in scheduleComponent.Attendees)
                        {
                            replyAttendee = ScheduleConvert.ConvertAttendee(at);
                            break;
                        }

                        if (replyAttendee != null)
                        {
                            foreach (Attendee.Attendee organizerAttendee in matchingObject.Attendees)
                            {
                                if (UriCompare.UriEquals(organizerAttendee.AttendeeAddress, replyAttendee.AttendeeAddress))
                                {
                                    // The store is touched only when the status actually changed,
                                    // so a repeated identical reply causes no update.
                                    if (!replyAttendee.PartStatus.Equals(organizerAttendee.PartStatus))
                                    {
                                        // The old entry is removed and the value returned by
                                        // WithPartStatus is added in its place. The UpdateScope
                                        // spans both calls.
                                        using (new UpdateScope(matchingObject))
                                        {
                                            matchingObject.Attendees.Remove(organizerAttendee);
                                            matchingObject.Attendees.Add(organizerAttendee.WithPartStatus(replyAttendee.PartStatus!));
                                        }
                                    }

                                    // Stops at the first stored attendee whose address matches.
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    itemType = ItipMessageItemType.Outdated;
                }

                ItipMessageItemFlags itemFlags = ItipMessageItemFlags.None;

                // Replies carry no differences, so an empty list is passed.
                ItipMessageItem item = new(scheduleComponent, matchingObject, itemType, role, attendee, itemFlags, new List<VObject.Comparison.Difference>());

                if (scheduleComponent.RecurrenceId == (DateTime)default)
                {
                    masterItem = item;
                }

                items.Add(item);
            }

            ItipMessageObject itemObject = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is VObject.CalendarComponents.Event)
                {
                    itemObject = ItipMessageObject.Event;
                }
                else if (items[0].Component is Todo)
                {
                    itemObject = ItipMessageObject.Task;
                }
            }

            // Reply messages always get ItipType.Reply, whether or not a master component was
            // present.
            return new ItipMessage(context, ItipType.Reply, ItipMessageFlags.None, itemObject, uid, masterItem, items, calendarObject);
        }

        /// <summary>
        /// Classifies each cancel component. No stored object gives Invalid, and a sequence at
        /// least equal to the stored one gives Cancel. A lower sequence gives Outdated. Example:
        /// stored sequence 3 with a cancel at 3 or 4 gives Cancel, and a cancel at 2 gives
        /// Outdated. The message is CancelAll with a master and CancelInstance without one.
        /// </summary>
        private static ItipMessage ProcessCancel(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem? masterItem = null;
            List<ItipMessageItem> items = new();

            foreach (ScheduleComponent scheduleComponent in calendarObject.Components.FindAll<ScheduleComponent>())
            {
                if (scheduleComponent.Uid != uid)
                {
                    continue;
                }

                IScheduleObject? matchingObject = context.Store.FindScheduleObject(scheduleComponent);

                ItipMessageItemType itemType;

                if (matchingObject == null)
                {
                    itemType = ItipMessageItemType.Invalid;
                }
                else if (CompareObjects(scheduleComponent, matchingObject, false) >= 0)
                {
                    itemType = ItipMessageItemType.Cancel;
                }
                else
                {
                    itemType = ItipMessageItemType.Outdated;
                }

                ItipMessageItemFlags itemFlags = ItipMessageItemFlags.None;

                ScheduleUserRole role = GetRoleForAddress(scheduleComponent, context.UserAddress, out Attendee.Attendee? attendee);

                ItipMessageItem item = new(scheduleComponent, matchingObject, itemType, role, attendee, itemFlags, new List<VObject.Comparison.Difference>());

                if (scheduleComponent.RecurrenceId == (DateTime)default)
                {
                    masterItem = item;
                }

                items.Add(item);
            }

            ItipMessageObject itemObject = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is VObject.CalendarComponents.Event)
                {
                    itemObject = ItipMessageObject.Event;
                }
                else if (items[0].Component is Todo)
                {
                    itemObject = ItipMessageObject.Task;
                }
            }

            return new ItipMessage(context, masterItem == null ? ItipType.CancelInstance : ItipType.CancelAll, ItipMessageFlags.None, itemObject, uid, masterItem, items, calendarObject);
        }

        /// <summary>
        /// Classifies each refresh component. Any stored match gives Refresh regardless of
        /// sequence, and no match gives Invalid. The All or Instance type again follows the
        /// presence of a master component.
        /// </summary>
        private static ItipMessage ProcessRefresh(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem? masterItem = null;
            List<ItipMessageItem> items = new();

            foreach (ScheduleComponent scheduleComponent in calendarObject.Components.FindAll<ScheduleComponent>())
            {
                if (scheduleComponent.Uid != uid)
                {
                    continue;
                }

                IScheduleObject? matchingObject = context.Store.FindScheduleObject(scheduleComponent);

                ItipMessageItemType itemType;

                if (matchingObject == null)
                {
                    itemType = ItipMessageItemType.Invalid;
                }
                else
                {
                    itemType = ItipMessageItemType.Refresh;
                }

                ItipMessageItemFlags itemFlags = ItipMessageItemFlags.None;

                ScheduleUserRole role = GetRoleForAddress(scheduleComponent, context.UserAddress, out Attendee.Attendee? attendee);

                ItipMessageItem item = new(scheduleComponent, matchingObject, itemType, role, attendee, itemFlags, new List<VObject.Comparison.Difference>());

                if (scheduleComponent.RecurrenceId == (DateTime)default)
                {
                    masterItem = item;
                }

                items.Add(item);
            }

            ItipMessageObject itemObject = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is VObject.CalendarComponents.Event)
                {
                    itemObject = ItipMessageObject.Event;
                }
                else if (items[0].Component is Todo)
                {
                    itemObject = ItipMessageObject.Task;
                }
            }

            return new ItipMessage(context, masterItem == null ? ItipType.RefreshInstance : ItipType.RefreshAll, ItipMessageFlags.None, itemObject, uid, masterItem, items, calendarObject);
        }

        /// <summary>
        /// Same per-component loop as the request path, but classification comes from
        /// DetectItemTypeForCounter. The message is CounterAll with a master and CounterInstance
        /// without one.
        /// </summary>
        private static ItipMessage ProcessCounter(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem? masterItem = null;
            List<ItipMessageItem> items = new();

            foreach (ScheduleComponent scheduleComponent in calendarObject.Components.FindAll<ScheduleComponent>())
            {
                if (scheduleComponent.Uid != uid)
                {
                    continue;
                }

                IScheduleObject? matchingObject = context.Store.FindScheduleObject(scheduleComponent);

                ItipMessageItemType itemType = DetectItemTypeForCounter(scheduleComponent, matchingObject, out List<Difference> differences);

                ItipMessageItemFlags itemFlags = ItipMessageItemFlags.None;

                ScheduleUserRole role = GetRoleForAddress(scheduleComponent, context.UserAddress, out Attendee.Attendee? attendee);

                ItipMessageItem item = new(scheduleComponent, matchingObject, itemType, role, attendee, itemFlags, differences);

                if (scheduleComponent.RecurrenceId == (DateTime)default)
                {
                    masterItem = item;
                }

                items.Add(item);
            }

            ItipMessageObject itemObject = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is VObject.CalendarComponents.Event)
                {
                    itemObject = ItipMessageObject.Event;
                }
                else if (items[0].Component is Todo)
                {
                    itemObject = ItipMessageObject.Task;
                }
            }

            return new ItipMessage(context, masterItem == null ? ItipType.CounterInstance : ItipType.CounterAll, ItipMessageFlags.None, itemObject, uid, masterItem, items, calendarObject);
        }

        /// <summary>
        /// Classifies a counter proposal. No stored object gives Invalid, a counter at least as new
        /// as the stored object gives Counter, and an older one gives Outdated. Differences against
        /// the stored component are returned so the caller can show what the counter proposes.
        /// </summary>
        private static ItipMessageItemType DetectItemTypeForCounter(ScheduleComponent scheduleComponent, IScheduleObject? matchingObject, out List<VObject.Comparison.Difference> differences)
        {
            differences = new List<VObject.Comparison.Difference>();
            ItipMessageItemType itemType;
            if (matchingObject == null)
            {
                itemType = ItipMessageItemType.Invalid;
            }
            else
            {
                // As in the request path, the stored OriginalCalendar is preferred and only its
                // first schedule component is compared.
                ScheduleComponent sc1 = (matchingObject.OriginalCalendar ?? matchingObject.Calendar).Components.Find<ScheduleComponent>();
                differences = ComponentComparer.CompareComponents(sc1, scheduleComponent, null, null, null);

                // DTSTAMP joins the comparison only when the stored object has an
                // OriginalCalendar. Example: with equal sequences and an OriginalCalendar present,
                // a counter stamped earlier than the stored stamp is Outdated and a later one is
                // Counter. Without an OriginalCalendar, equal sequences always give Counter.
                int status = CompareObjects(scheduleComponent, matchingObject, matchingObject.OriginalCalendar != null);

                if (status >= 0)
                {
                    itemType = ItipMessageItemType.Counter;
                }
                else
                {
                    itemType = ItipMessageItemType.Outdated;
                }
            }

            return itemType;
        }

        /// <summary>
        /// Classifies each decline-counter component. Only an exact sequence match with the stored
        /// object gives DeclineCounter, while a missing object gives Invalid. Example: stored 4
        /// with an incoming 4 gives DeclineCounter, but 3 or 5 both give Outdated.
        /// </summary>
        private static ItipMessage ProcessDeclineCounter(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessageItem? masterItem = null;
            List<ItipMessageItem> items = new();

            foreach (ScheduleComponent scheduleComponent in calendarObject.Components.FindAll<ScheduleComponent>())
            {
                if (scheduleComponent.Uid != uid)
                {
                    continue;
                }

                IScheduleObject? matchingObject = context.Store.FindScheduleObject(scheduleComponent);

                ItipMessageItemType itemType;

                if (matchingObject == null)
                {
                    itemType = ItipMessageItemType.Invalid;
                }
                else if (((int)scheduleComponent.Sequence!).CompareTo(matchingObject.ComponentSequence) == 0)
                {
                    itemType = ItipMessageItemType.DeclineCounter;
                }
                else
                {
                    itemType = ItipMessageItemType.Outdated;
                }

                ItipMessageItemFlags itemFlags = ItipMessageItemFlags.None;

                ScheduleUserRole role = GetRoleForAddress(scheduleComponent, context.UserAddress, out Attendee.Attendee? attendee);

                ItipMessageItem item = new(scheduleComponent, matchingObject, itemType, role, attendee, itemFlags, new List<VObject.Comparison.Difference>());

                if (scheduleComponent.RecurrenceId == (DateTime)default)
                {
                    masterItem = item;
                }

                items.Add(item);
            }

            ItipMessageObject itemObject = ItipMessageObject.UnsupportedObject;

            if (items.Count > 0)
            {
                if (items[0].Component is VObject.CalendarComponents.Event)
                {
                    itemObject = ItipMessageObject.Event;
                }
                else if (items[0].Component is Todo)
                {
                    itemObject = ItipMessageObject.Task;
                }
            }

            return new ItipMessage(context, masterItem == null ? ItipType.DeclineCounterInstance : ItipType.DeclineCounterAll, ItipMessageFlags.None, itemObject, uid, masterItem, items, calendarObject);
        }

        /// <summary>
        /// Treats a PUBLISH as a request, reusing the same matching, role detection and placeholder
        /// attendee, and then renames the types. RequestAll and RequestInstance become PublishAll
        /// and PublishInstance. RequestInvite becomes PublishAdd, and both RequestReschedule and
        /// RequestUpdate become PublishUpdate. Identical and Outdated pass through unchanged.
        /// </summary>
        private static ItipMessage ProcessPublish(Calendar calendarObject, string uid, ItipContext context)
        {
            ItipMessage result = ProcessRequest(calendarObject, uid, context);

            result.Type = result.Type switch
            {
                ItipType.RequestAll => ItipType.PublishAll,
                ItipType.RequestInstance => ItipType.PublishInstance,
                _ => result.Type
            };

            foreach (ItipMessageItem item in result.Items)
            {
                item.Type = item.Type switch
                {
                    ItipMessageItemType.RequestInvite => ItipMessageItemType.PublishAdd,
                    ItipMessageItemType.RequestReschedule or ItipMessageItemType.RequestUpdate => ItipMessageItemType.PublishUpdate,
                    _ => item.Type
                };
            }

            return result;
        }

        /// <summary>
        /// Returns true as soon as any difference names one of the schedule properties, on either
        /// the new or the old side.
        /// </summary>
        private static bool HasScheduleDifferences(ICollection<Difference> differences)
        {
            foreach (VObject.Comparison.Difference difference in differences)
            {
                // Stays empty when a difference has neither property, and an empty name never
                // matches the list.
                string name = "";
                if (difference.Property != null)
                {
                    name = difference.Property.Name;
                }
                else if (difference.OldProperty != null)
                {
                    name = difference.OldProperty.Name;
                }
                if (Array.Exists(scheduleProperties, propName => name.Equals(propName, StringComparison.OrdinalIgnoreCase)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Delegates straight to the store, and the component alone determines the result.
        /// </summary>
        private static IScheduleObject? GetObjectFromStore(Calendar calendarObject, ScheduleComponent scheduleComponent, ItipStore store)
        {
            return store.FindScheduleObject(scheduleComponent);
        }

        /// <summary>
        /// Clears SENT-BY from the organizer and every attendee of each VEVENT in the calendar;
        /// VTODO components are not visited. The reply path calls this before it sets the user's
        /// own SENT-BY from the context's sender address, so that value is the only SENT-BY left on
        /// events.
        /// </summary>
        private static void ClearSentByFromCalendar(Calendar calendar)
        {
            foreach (VObject.CalendarComponents.Event scheduleComponent in calendar.Components.FindAll<VObject.CalendarComponents.Event>())
            {
                if (scheduleComponent.Organizer != null)
                {
                    scheduleComponent.Organizer.SentBy = null;
                }

                foreach (VObject.CalendarProperties.Attendee attendee in scheduleComponent.Attendees)
                {
                    attendee.SentBy = null;
                }
            }
        }

        /// <summary>Creates an iTIP response if a reply is required and updates the store.</summary>
        /// <param name="result">The iTIP message.</param>
        /// <param name="action">The selected iTIP action.</param>
        /// <param name="options">Options related to processing this message.</param>
        /// <param name="itemProcessingCallback">
        /// Callback for notification of a single item process in the result.
        /// This is called after an item is successfully changed, but before committing any other changes to the store.
        /// The callback can perform additional validations on the matching data item and abort all changes by throwing an exception.
        /// </param>
        public static Calendar? UpdatingCreateResponse(ItipMessage result, ItipAction action, ItipOptions options, Action<ItipMessageItem>? itemProcessingCallback = null)
        {
            // Notifies the caller once per item, in item order. The branches that do not write
            // through StoreComponents use it so the callback still fires.
            void SignalProcessCallbacks()
            {
                if (itemProcessingCallback != null)
                {
                    foreach (ItipMessageItem item in result.Items)
                    {
                        itemProcessingCallback(item);
                    }
                }
            }

            // Builds an outgoing request from the stored data, not from the received calendar.
            // With a master match, the master's stored calendar is used, and for a recurring
            // master every stored object with the same UID is merged into it. Without a master,
            // each matched instance's stored calendar is merged into a fresh calendar.
            if (action.Type == ItipActionType.Request || action.Type == ItipActionType.RequestAttendee)
            {
                Calendar? objects = null;
                if (result.MasterItem != null)
                {
                    if (result.MasterItem.MatchingObject != null)
                    {
                        objects = result.MasterItem.MatchingObject.Calendar;
                        if (result.MasterItem.MatchingObject.Type == RecurringItemType.Recurring)
                        {
                            foreach (IScheduleObject obj in result.Context.Store.FindAll(result.MasterItem.MatchingObject.ComponentUid))
                            {
                                ScheduleUtils.MergeCalendars(objects, obj.Calendar);
                            }
                        }
                    }
                }
                else
                {
                    objects = new Calendar();
                    foreach (ItipMessageItem item in result.Items)
                    {
                        if (item.MatchingObject != null)
                        {
                            ScheduleUtils.MergeCalendars(objects, item.MatchingObject.Calendar);
                        }
                    }
                }

                return CreateRequestMessage(objects!, action, result.Context);

            }

            // Reply and import actions first re-match the items against a synchronized store, so a
            // change made elsewhere since classification raises ItemChangedException before
            // anything is written.
            if (action.Type == ItipActionType.ImportRequest ||
               action.Type == ItipActionType.ReplyAccept ||
               action.Type == ItipActionType.ReplyTentative ||
               action.Type == ItipActionType.ReplyDecline ||
               action.Type == ItipActionType.ReplyInProcess ||
               action.Type == ItipActionType.ReplyCompleted)
            {
                WaitAndRematchItems(result);

                // Outgoing SENT-BY values from the received calendar are dropped before the user's
                // own status is written.
                ClearSentByFromCalendar(result.Calendar);

                // ImportRequest keeps the received participation data unchanged and only stores
                // it.
                if (action.Type != ItipActionType.ImportRequest)
                {
                    // Action to status mapping: accept gives ACCEPTED with busy status BUSY, and
                    // tentative gives TENTATIVE with busy status TENTATIVE. Decline, in-process
                    // and completed set only the participation status, leaving the busy status to
                    // come from any intended-status property found below.
                    PartStat? newStatus = null;
                    Value? intendedStatus = null;

                    switch (action.Type)
                    {
                        case ItipActionType.ReplyAccept:
                            newStatus = VObject.CalendarParameters.PartStat.Accepted;
                            intendedStatus = new Text("BUSY");
                            break;
                        case ItipActionType.ReplyTentative:
                            newStatus = VObject.CalendarParameters.PartStat.Tentative;
                            intendedStatus = new Text("TENTATIVE");
                            break;
                        case ItipActionType.ReplyDecline:
                            newStatus = VObject.CalendarParameters.PartStat.Declined;
                            break;
                        case ItipActionType.ReplyInProcess:
                            newStatus = VObject.CalendarParameters.PartStat.InProcess;
                            break;
                        case ItipActionType.ReplyCompleted:
                            newStatus = VObject.CalendarParameters.PartStat.Completed;
                            break;
                    }

                    // Every schedule component in the received calendar is updated, not only those
                    // that became items.
                    foreach (ScheduleComponent scheduleComponent in result.Calendar.Components.FindAll<ScheduleComponent>())
                    {
                        // The user's ATTENDEE is found by address. RSVP is then removed so the
                        // stored copy no longer asks for a response.
                        VObject.CalendarProperties.Attendee? attendee = scheduleComponent.Properties.FindAll<VObject.CalendarProperties.Attendee>().Where(a => UriCompare.UriEquals(a.Address, result.Context.UserAddress)).FirstOrDefault();

                        if (attendee != null)
                        {
                            attendee.Parameters.RemoveAll("RSVP");

                            // With TwoStepAttendeeReply, the old participation status is kept in
                            // an X-PREV-PARTSTAT parameter before it is overwritten, defaulting to
                            // NEEDS-ACTION when the attendee had none.
                            if ((options.Options & ItipProcessingOptions.TwoStepAttendeeReply) != 0)
                            {
                                attendee.Parameters.Add(new XParameter("X-PREV-PARTSTAT", attendee.ParticipationStatus?.Value ?? "NEEDS-ACTION"));
                            }

                            attendee.ParticipationStatus = newStatus;

                            if (result.Context.SenderAddress != null)
                            {
                                attendee.SentBy = new(result.Context.SenderAddress);
                            }
                        }
                        else
                        {
                            // When the user is not listed, an ATTENDEE is added carrying the new
                            // status and, if known, the sender address as SENT-BY.
                            VObject.CalendarProperties.Attendee attendee0 = new(result.Context.UserAddress)
                            {
                                CommonName = result.Context.UserAddressName,
                                ParticipationStatus = newStatus,

                                SentBy = result.Context.SenderAddress != null ? new(result.Context.SenderAddress) : null,
                            };

                            scheduleComponent.Properties.Add(attendee0);
                        }

                        // If participation status is part of intended status, remove intended status
                        XProperty? intendedStatusProp = scheduleComponent.Properties.Find<XProperty>("X-MICROSOFT-CDO-INTENDEDSTATUS");
                        // An intended-status X property in the received component is always
                        // removed. Its value becomes the busy status only when the action did not
                        // supply one. Example: a decline on a component whose intended status is
                        // FREE writes a busy status of FREE.
                        if (intendedStatusProp != null)
                        {
                            scheduleComponent.Properties.RemoveAll("X-MICROSOFT-CDO-INTENDEDSTATUS");

                            intendedStatus ??= intendedStatusProp.Value;
                        }

                        // Any earlier busy-status X property is replaced rather than duplicated.
                        if (intendedStatus != null)
                        {
                            scheduleComponent.Properties.RemoveAll("X-MICROSOFT-CDO-BUSYSTATUS");
                            scheduleComponent.Properties.Add(new XProperty("X-MICROSOFT-CDO-BUSYSTATUS", intendedStatus));
                        }
                    }
                }

                // The store is written when any item already has a stored object, or when the
                // action is anything but a decline. Declining an object the store never held
                // leaves it unstored, and callbacks are still signalled.
                if (result.Items.Any(item => item.MatchingObject != null) || action.Type != ItipActionType.ReplyDecline)
                {
                    StoreComponents(result, action, itemProcessingCallback);
                }
                else
                {
                    // If the user has declined something the store has never seen we'll auto-delete the item
                    SignalProcessCallbacks();
                }

                // ImportRequest stores without producing a response, so it returns null.
                return action.Type == ItipActionType.ImportRequest ? null : CreateReplyMessage(result.Calendar, action, result.Context);
            }

            if (action.Type == ItipActionType.ReplyDelegate)
            {
                throw new UnsupportedMethodException(action.Type.ToString());
            }

            // Cancel builds a new calendar from the received components. With a master, it holds
            // the time zones plus the master component only. Without one, the received time zones
            // are added again for every item, next to that item's component. Callbacks run before
            // the cancel calendar is finished, and nothing is written to the store here.
            if (action.Type == ItipActionType.Cancel || action.Type == ItipActionType.CancelAttendee)
            {
                Calendar calendar = new();

                if (result.MasterItem != null)
                {
                    foreach (Component component in result.Calendar.Components.FindAll<VObject.CalendarComponents.TimeZone>())
                    {
                        calendar.Components.Add(component);
                    }

                    calendar.Components.Add(result.MasterItem.Component);
                }
                else
                {
                    foreach (ItipMessageItem item in result.Items)
                    {
                        foreach (Component component in result.Calendar.Components.FindAll<VObject.CalendarComponents.TimeZone>())
                        {
                            calendar.Components.Add(component);
                        }

                        calendar.Components.Add(item.Component);
                    }
                }

                SignalProcessCallbacks();

                // Only CancelAttendee narrows the attendee list in the cancel message.
                return CreateCancelMessage(calendar, action, result.Context, action.Type == ItipActionType.CancelAttendee);
            }

            // Refresh sends only one component: the master when present, otherwise the first item,
            // since the loop breaks after a single pass.
            if (action.Type == ItipActionType.Refresh)
            {
                Calendar calendar = new();

                if (result.MasterItem != null)
                {
                    foreach (Component component in result.Calendar.Components.FindAll<VObject.CalendarComponents.TimeZone>())
                    {
                        calendar.Components.Add(component);
                    }

                    calendar.Components.Add(result.MasterItem.Component);
                }
                else
                {
                    foreach (ItipMessageItem item in result.Items)
                    {
                        foreach (Component component in result.Calendar.Components.FindAll<VObject.CalendarComponents.TimeZone>())
                        {
                            calendar.Components.Add(component);
                        }

                        calendar.Components.Add(item.Component);
                        break;
                    }
                }

                SignalProcessCallbacks();

                return CreateRefreshMessage(calendar, action, result.Context);
            }

            // Counter uses a stored calendar. A master item without a stored object throws
            // MissingMasterException. Without a master, the first matched instance's calendar is
            // used, and an empty calendar is used when no instance matched.
            if (action.Type == ItipActionType.Counter)
            {
                Calendar? calendar;

                if (result.MasterItem != null)
                {
                    if (result.MasterItem.MatchingObject != null)
                    {
                        calendar = result.MasterItem.MatchingObject.Calendar;
                    }
                    else
                    {
                        throw new MissingMasterException();
                    }
                }
                else
                {
                    calendar = new Calendar();
                    foreach (ItipMessageItem item in result.Items)
                    {
                        if (item.MatchingObject != null)
                        {
                            calendar = item.MatchingObject.Calendar;
                            break;
                        }
                    }
                }

                SignalProcessCallbacks();

                return CreateCounterMessage(calendar, action, result.Context);
            }

            // DeclineCounter works on the result of Clone() rather than on the stored calendar
            // itself, because CreateDeclineCounterMessage strips alarms and sets METHOD on what it
            // receives. With no matched item at all, First throws InvalidOperationException.
            if (action.Type == ItipActionType.DeclineCounter)
            {
                Calendar? calendar;

                if (result.MasterItem != null && result.MasterItem.MatchingObject != null)
                {
                    calendar = result.MasterItem.MatchingObject.Calendar.Clone() as Calendar;
                }
                else
                {
                    calendar = result.Items.First(i => i.MatchingObject != null).MatchingObject?.Calendar.Clone() as Calendar;
                }

                SignalProcessCallbacks();

                return CreateDeclineCounterMessage(calendar!);
            }

            // Processing a received decline-counter re-matches, stores the DeclineCounter items,
            // and returns the received calendar unchanged.
            if (action.Type == ItipActionType.DeclineCounterProcess)
            {
                WaitAndRematchItems(result);
                StoreComponents(result, action, itemProcessingCallback);
                return result.Calendar;
            }

            // Removes the stored object for every matched item; unmatched items are ignored. No
            // message is produced.
            if (action.Type == ItipActionType.Remove)
            {
                foreach (ItipMessageItem item in result.Items)
                {
                    if (item.MatchingObject != null)
                    {
                        result.Context.Store.RemoveScheduleObject(item.MatchingObject, true);
                    }
                }

                return null;
            }

            // Accepting a counter increments the sequence on every item's component, so the
            // request sent back supersedes the version being countered. Example: a counter at
            // sequence 2 is stored and resent at 3.
            if (action.Type == ItipActionType.AcceptCounter)
            {
                WaitAndRematchItems(result);

                // With CounterUpdateStartEndOnly, only start and end timing is written, and only
                // for matched objects that are not recurring masters. Nothing goes through
                // StoreComponents on this path.
                if ((result.Flags & ItipMessageFlags.CounterUpdateStartEndOnly) != 0)
                {
                    foreach (ItipMessageItem item in result.Items)
                    {
                        item.Component.Sequence = new Sequence((int)item.Component.Sequence! + 1);

                        if (item.MatchingObject != null && item.MatchingObject.Type != RecurringItemType.Recurring)
                        {
                            using (new UpdateScope(item.MatchingObject))
                            {
                                // The counter's start is converted from its own time zone into the
                                // stored start time zone, and the kind is set to Unspecified so it
                                // reads as a wall-clock time in that zone.
                                TimeZoneInfo timeZone = ScheduleConvert.GetTimeZone(((RecurringComponent)item.Component).Start);
                                item.MatchingObject.Start = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(timeZone, ((RecurringComponent)item.Component).Start, item.MatchingObject.StartTimeZone), DateTimeKind.Unspecified);
                                if (item.Component is VObject.CalendarComponents.Event eventComponent)
                                {
                                    // The end comes from DTEND when present. Failing that,
                                    // DURATION is used, then a date-only start ends one day after
                                    // the converted start, and otherwise the end equals the start.
                                    if (eventComponent.End != null && eventComponent.End != DateTime.MinValue)
                                    {
                                        timeZone = ScheduleConvert.GetTimeZone(eventComponent.End);
                                        item.MatchingObject.End = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(timeZone, eventComponent.End, item.MatchingObject.EndTimeZone), DateTimeKind.Unspecified);
                                    }
                                    else if (eventComponent.Duration != null)
                                    {
                                        item.MatchingObject.Duration = eventComponent.Duration.DurationValue;
                                    }
                                    else if (eventComponent.Start.IsDate)
                                    {
                                        item.MatchingObject.End = item.MatchingObject.Start.AddDays(1);
                                    }
                                    else
                                    {
                                        item.MatchingObject.End = item.MatchingObject.Start;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (ItipMessageItem item in result.Items)
                    {
                        // Without the start/end-only flag, sequences are bumped and every item is
                        // fully stored.
                        item.Component.Sequence = new Sequence((int)item.Component.Sequence! + 1);
                    }
                    StoreComponents(result, action, itemProcessingCallback);
                }

                // The request is built from the master's stored calendar. Otherwise the loop
                // returns on its first pass, using the first item's stored calendar. Null is
                // returned only when there are no items.
                if (result.MasterItem != null)
                {
                    return CreateRequestMessage(result.MasterItem.MatchingObject!.Calendar, action, result.Context);
                }
                else
                {
                    foreach (ItipMessageItem item in result.Items)
                    {
                        return CreateRequestMessage(item.MatchingObject!.Calendar, action, result.Context);
                    }
                }

                return null;
            }

            throw new UnsupportedMethodException(action.Type.ToString());
        }

        /// <summary>
        /// Waits for synchronization, then re-finds each item's stored object. If an object that
        /// matched before is gone, ItemChangedException is thrown. If a different or newly appeared
        /// object now matches and is newer than the item's component, ItemChangedException is also
        /// thrown; otherwise the item is retargeted to it. Example: an item at sequence 3 against a
        /// stored object now at 4 throws, while a stored object at 3 is accepted.
        /// </summary>
        public static void WaitAndRematchItems(ItipMessage result)
        {
            result.Context.WaitForSynchronization();

            foreach (ItipMessageItem item in result.Items)
            {
                IScheduleObject? updatedObject = result.Context.Store.FindScheduleObject(item.Component);

                if (updatedObject == null)
                {
                    if (item.MatchingObject != null)
                    {
                        throw new ItemChangedException(Resources.Itip.ItipProcessor.CorrespondingItemWasRemoved);
                    }
                }
                else if (item.MatchingObject == null || !item.MatchingObject.Equals(updatedObject))
                {
                    // DTSTAMP is ignored, so only a higher stored sequence counts as a conflicting
                    // modification.
                    if (CompareObjects(item.Component, updatedObject, false) < 0)
                    {
                        throw new ItemChangedException(Resources.Itip.ItipProcessor.CorrespondingItemWasModified);
                    }

                    item.MatchingObject = updatedObject;
                }
            }
        }

        /// <summary>
        /// Builds an outgoing calendar from a stored object instead of a received message. Every
        /// calendar is taken at instance scope with time zones trimmed, and recurring objects are
        /// merged with the other stored objects sharing their UID where a full series is needed.
        /// Reply actions change the user's stored participation status before the calendar is read,
        /// so the reply carries the new status.
        /// </summary>
        public static Calendar? CreateResponse(IScheduleObject scheduleObject, ItipAction action, ItipContext context)
        {
            if (action.Type == ItipActionType.Request || action.Type == ItipActionType.RequestAttendee || action.Type == ItipActionType.AcceptCounter)
            {
                Calendar calendar = scheduleObject.GetCalendar(CalendarScope.Instance, ScheduleConvertOptions.TrimTimeZone);

                // For a recurring master, each other stored object with the same UID is merged in;
                // the object itself is skipped because it is already in the calendar.
                if (scheduleObject.Type == RecurringItemType.Recurring)
                {
                    foreach (IScheduleObject obj in context.Store.FindAll(scheduleObject.ComponentUid))
                    {
                        if (!obj.Equals(scheduleObject))
                        {
                            ScheduleUtils.MergeCalendars(calendar, obj.Calendar);
                        }
                    }
                }

                return CreateRequestMessage(calendar, action, context);
            }

            if (action.Type == ItipActionType.ImportRequest ||
                action.Type == ItipActionType.ReplyAccept ||
                action.Type == ItipActionType.ReplyTentative ||
                action.Type == ItipActionType.ReplyDecline ||
                action.Type == ItipActionType.ReplyInProcess ||
                action.Type == ItipActionType.ReplyCompleted)
            {
                List<IScheduleObject> objects = new();

                // A recurring master gathers every stored object with its UID, while a single
                // object or instance stands alone.
                if (scheduleObject.Type == RecurringItemType.Recurring)
                {
                    foreach (IScheduleObject obj in context.Store.FindAll(scheduleObject.ComponentUid))
                    {
                        objects.Add(obj);
                    }
                }
                else
                {
                    objects.Add(scheduleObject);
                }

                foreach (IScheduleObject obj in objects)
                {
                    foreach (Attendee.Attendee attendee in scheduleObject.Attendees)
                    {
                        if (UriCompare.UriEquals(attendee.AttendeeAddress, context.UserAddress))
                        {
                            // ImportRequest maps to no status, so no attendee is changed and
                            // nothing is sent.
                            AttendeePartStatus? newStatus = null;

                            switch (action.Type)
                            {
                                case ItipActionType.ReplyAccept:
                                    newStatus = new AttendeePartStatus(StandardAttendeePartStatus.Accepted);
                                    break;
                                case ItipActionType.ReplyDecline:
                                    newStatus = new AttendeePartStatus(StandardAttendeePartStatus.Declined);
                                    break;
                                case ItipActionType.ReplyTentative:
                                    newStatus = new AttendeePartStatus(StandardAttendeePartStatus.Tentative);
                                    break;
                                case ItipActionType.ReplyInProcess:
                                    newStatus = new AttendeePartStatus(StandardAttendeePartStatus.InProcess);
                                    break;
                                case ItipActionType.ReplyCompleted:
                                    newStatus = new AttendeePartStatus(StandardAttendeePartStatus.Completed);
                                    break;
                            }

                            if (newStatus != null)
                            {
                                // The user's entry on scheduleObject is removed and replaced by
                                // the value from WithPartStatus inside one UpdateScope.
                                using (new UpdateScope(scheduleObject))
                                {
                                    scheduleObject.Attendees.Remove(attendee);
                                    scheduleObject.Attendees.Add(attendee.WithPartStatus(newStatus!));
                                }
                            }

                            // Only the first attendee entry with the user's address is changed.
                            break;
                        }
                    }
                }

                // The calendar is read after the status change so the reply reflects it.
                Calendar calendar = scheduleObject.GetCalendar(CalendarScope.Instance, ScheduleConvertOptions.TrimTimeZone);

                foreach (IScheduleObject obj in objects)
                {
                    if (!obj.Equals(scheduleObject))
                    {
                        ScheduleUtils.MergeCalendars(calendar, obj.Calendar);
                    }
                }

                // ImportRequest returns null; the other reply actions strip the calendar down to
                // the user's own attendee.
                return action.Type == ItipActionType.ImportRequest ? null : CreateReplyMessage(calendar, action, context);
            }

            if (action.Type == ItipActionType.ReplyDelegate)
            {
                // Delegation is not handled; here it throws NotSupportedException, whereas
                // UpdatingCreateResponse throws UnsupportedMethodException for it.
                throw new NotSupportedException();
            }

            if (action.Type == ItipActionType.Counter)
            {
                return CreateCounterMessage(scheduleObject.GetCalendar(CalendarScope.Instance, ScheduleConvertOptions.TrimTimeZone), action, context);
            }

            if (action.Type == ItipActionType.Cancel)
            {
                return CreateCancelMessage(scheduleObject.GetCalendar(CalendarScope.Instance, ScheduleConvertOptions.TrimTimeZone), action, context, false);
            }

            // CancelAttendee narrows the cancel to the action's calendar user, while plain Cancel
            // keeps all attendees.
            if (action.Type == ItipActionType.CancelAttendee)
            {
                return CreateCancelMessage(scheduleObject.GetCalendar(CalendarScope.Instance, ScheduleConvertOptions.TrimTimeZone), action, context, true);
            }

            if (action.Type == ItipActionType.Refresh)
            {
                return CreateRefreshMessage(scheduleObject.GetCalendar(CalendarScope.Instance, ScheduleConvertOptions.TrimTimeZone), action, context);
            }

            // Remove produces no message and does not touch the store on this path.
            if (action.Type == ItipActionType.Remove)
            {
                return null;
            }

            if (action.Type == ItipActionType.DeclineCounter)
            {
                return CreateDeclineCounterMessage(scheduleObject.GetCalendar(CalendarScope.Instance, ScheduleConvertOptions.TrimTimeZone));
            }

            // Any other action, including DeclineCounterProcess, throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes a classified message into the store according to its type. The codeblock variable
        /// tracks progress, and any exception gets it attached as Data["CodeblockReached"] before
        /// being rethrown with its original stack trace. Reply, Cancel and Refresh message types
        /// fall through every branch and write nothing.
        /// </summary>
        public static void StoreComponents(ItipMessage result, ItipAction action, Action<ItipMessageItem>? itemProcessingCallback = null)
        {
            string codeblock = nameof(StoreComponents);
            try
            {
                codeblock = result.Type.ToString();

                // The "All" types are produced only when a master item exists, and the unchecked
                // MasterItem accesses below rely on that. This branch replaces the whole series:
                // stored objects with the UID that no item accounts for are deleted, then the
                // master and the instances are updated or created.
                if (result.Type == ItipType.RequestAll ||
                result.Type == ItipType.CounterAll ||
                result.Type == ItipType.PublishAll)
                {
                    // Starts from every stored object with the UID and strikes out those that an
                    // item accounts for. What remains is deleted. Example: the store holds the
                    // master plus instances A and B, the message carries the master and A, so B is
                    // removed.
                    List<IScheduleObject> removedObjs = new(result.Context.Store.FindAll(result.Uid));

                    foreach (ItipMessageItem item in result.Items)
                    {
                        // MinValue stands for the master, since an item without a recurrence id is
                        // matched against stored objects whose RecurrenceIdUtc is MinValue.
                        DateTime recurrenceIdUtc = DateTime.MinValue;

                        if (item.MatchingObject != null)
                        {
                            // A matched object supplies its own UTC recurrence id. An unmatched
                            // item's RECURRENCE-ID is converted from its time zone to UTC so both
                            // sides compare in the same zone.
                            recurrenceIdUtc = item.MatchingObject.RecurrenceIdUtc;
                        }
                        else if (item.Component.RecurrenceId != null)
                        {
                            if (item.Component.RecurrenceId != (DateTime)default)
                            {
                                TimeZoneInfo timeZone = ScheduleConvert.GetTimeZone(item.Component.RecurrenceId);

                                recurrenceIdUtc = TimeZoneConvert.ConvertTimeToTimeZone(timeZone, item.Component.RecurrenceId, TimeZoneInfo.Utc);
                            }
                        }

                        removedObjs.RemoveAll(o => o.RecurrenceIdUtc == recurrenceIdUtc);
                    }

                    codeblock = "RequestAll1";
                    foreach (IScheduleObject obj in removedObjs)
                    {
                        result.Context.Store.RemoveScheduleObject(obj, false);
                    }

                    IScheduleObject? masterObject = null;

                    // An existing master is updated in place, with reminders kept. The callback is
                    // handed to UpdateObject rather than called directly.
                    if (result.MasterItem.MatchingObject != null)
                    {
                        codeblock = "RequestAll2a";
                        result.MasterItem.MatchingObject.UpdateObject(result.Calendar, result.MasterItem.Component, () =>
                        {
                            itemProcessingCallback?.Invoke(result.MasterItem);
                        }, ScheduleConvertOptions.DoNotRemoveReminders);

                        masterObject = result.MasterItem.MatchingObject;
                    }
                    else
                    {
                        codeblock = "RequestAll2b";
                        // CreateScheduleObject returns null for components that are neither events
                        // nor to-dos, and that case ends in MissingMasterException.
                        masterObject = CreateScheduleObject(result.Calendar, result.MasterItem.Component, null) 
                            ?? throw new MissingMasterException();

                        // The item is pointed at whatever the store returns from
                        // AddScheduleObject. It is flagged ObjectCreated so callers can tell
                        // creation from update, and the callback runs only after the add.
                        result.MasterItem.MatchingObject = result.Context.Store.AddScheduleObject(masterObject);
                        result.MasterItem.Flags |= ItipMessageItemFlags.ObjectCreated;
                        itemProcessingCallback?.Invoke(result.MasterItem);
                    }

                    codeblock = "RequestAll3";
                    foreach (ItipMessageItem messageItem in result.Items)
                    {
                        // The master was handled above, so it is skipped here.
                        if (messageItem != result.MasterItem)
                        {
                            if (messageItem.MatchingObject != null)
                            {
                                messageItem.MatchingObject.UpdateObject(result.Calendar, messageItem.Component, () =>
                                {
                                    itemProcessingCallback?.Invoke(messageItem);
                                }, ScheduleConvertOptions.DoNotRemoveReminders);
                            }
                            else
                            {
                                // New instances are created with the master's stored object as
                                // parent, which is set by this point in both master paths.
                                IScheduleObject childObject = CreateScheduleObject(result.Calendar, messageItem.Component, result.MasterItem.MatchingObject)!;

                                messageItem.MatchingObject = result.Context.Store.AddScheduleObject(childObject);
                                messageItem.Flags |= ItipMessageItemFlags.ObjectCreated;
                                itemProcessingCallback?.Invoke(messageItem);
                            }
                        }
                    }

                    codeblock = "RequestAll4";
                }
                else if (result.Type == ItipType.RequestInstance ||
                    result.Type == ItipType.CounterInstance ||
                    result.Type == ItipType.PublishInstance)
                {
                    // Instance messages touch only their own items: matched objects are updated
                    // and unmatched ones are created. Other stored instances of the series are
                    // left alone.
                    foreach (ItipMessageItem messageItem in result.Items)
                    {
                        if (messageItem.MatchingObject != null)
                        {
                            codeblock = "RequestInstanceMatchingObjectNotNull";
                            messageItem.MatchingObject.UpdateObject(result.Calendar, messageItem.Component, () =>
                            {
                                itemProcessingCallback?.Invoke(messageItem);
                            }, ScheduleConvertOptions.DoNotRemoveReminders);
                        }
                        else
                        {
                            codeblock = $"RequestInstanceMatchingObjectNull";
                            // The parent is looked up by UID alone and is kept only when it is a
                            // recurring master.
                            IScheduleObject? parentObject = result.Context.Store.FindScheduleObject((string?)messageItem.Component.Uid);
                            codeblock = $"RequestInstanceMatchingObjectNull-1";
                            // Check that the parent object is a master object, if not assume no parent object
                            if (parentObject != null && parentObject.Type != RecurringItemType.Recurring)
                            {
                                parentObject = null;
                            }
                            codeblock = $"RequestInstanceMatchingObjectNull-2";
                            IScheduleObject childObject = CreateScheduleObject(result.Calendar, messageItem.Component, parentObject)!;
                            // Without a parent, the new object's recurrence id is cleared so it is
                            // stored as a standalone object.
                            if (childObject.RecurrenceId != DateTime.MinValue && parentObject == null)
                            {
                                // remove recurrence id from child object as there is no parent object
                                childObject.RecurrenceId = DateTime.MinValue;
                            }
                            codeblock = $"RequestInstanceMatchingObjectNull-3";
                            messageItem.MatchingObject = result.Context.Store.AddScheduleObject(childObject);
                            messageItem.Flags |= ItipMessageItemFlags.ObjectCreated;
                            itemProcessingCallback?.Invoke(messageItem);
                            codeblock = $"RequestInstanceMatchingObjectNull-4";
                        }
                    }
                }
                else if (action.Type == ItipActionType.DeclineCounterProcess)
                {
                    codeblock = "DeclineCounterProcess-1";
                    foreach (ItipMessageItem messageItem in result.Items.Where(i => i.Type == ItipMessageItemType.DeclineCounter))
                    {
                        if (messageItem.MatchingObject != null)
                        {
                            messageItem.MatchingObject.UpdateObject(result.Calendar, messageItem.Component, () =>
                            {
                                itemProcessingCallback?.Invoke(messageItem);
                            }, ScheduleConvertOptions.DoNotRemoveReminders);
                        }
                    }

                    codeblock = "DeclineCounterProcess-2";
                }
            }
            catch (Exception ex)
            {
                // The last progress marker reached is attached so the failing step can be
                // identified; throw without an argument keeps the original stack trace.
                ex.Data["CodeblockReached"] = codeblock;
                throw;
            }
        }

        /// <summary>
        /// Wraps a component in a store object: events get EventComposer and to-dos get
        /// TaskComposer. The parent is cast with as, so a parent of the other kind is passed as
        /// null, and any other component kind returns null.
        /// </summary>
        private static IScheduleObject? CreateScheduleObject(Calendar calendarObject, ScheduleComponent component, IScheduleObject? parentItem)
        {
            if (component is VObject.CalendarComponents.Event)
            {
                return new EventComposer(calendarObject, ((VObject.CalendarComponents.Event)component), parentItem as IEvent, true);
            }

            if (component is Todo)
            {
                return new TaskComposer(calendarObject, ((Todo)component), parentItem as ITask, true,ScheduleConvertOptions.None);
            }

            return null;
        }

        /// <summary>
        /// Changes the given calendar in place and returns it. Only the sender X property is
        /// removed and METHOD is set to REQUEST.
        /// </summary>
        public static Calendar CreateRequestMessage(Calendar updatedCalendar, ItipAction action, ItipContext context)
        {
            PurgeOutboundCalendar(updatedCalendar);
            updatedCalendar.Method = VObject.CalendarProperties.Method.Request;
            return updatedCalendar;
        }

        /// <summary>
        /// Strips each schedule component down for a reply by removing its alarms and every
        /// ATTENDEE other than the user. The reply then carries only the user's own participation,
        /// before METHOD is set to REPLY.
        /// </summary>
        public static Calendar CreateReplyMessage(Calendar updatedCalendar, ItipAction action, ItipContext context)
        {
            foreach (ScheduleComponent scheduleComponent in updatedCalendar.Components.FindAll<ScheduleComponent>())
            {
                scheduleComponent.Components.RemoveAll("VALARM");

                scheduleComponent.Properties.RemoveAll(prop => prop is VObject.CalendarProperties.Attendee && !UriCompare.UriEquals(((VObject.CalendarProperties.Attendee)prop).Address, context.UserAddress));
            }

            PurgeOutboundCalendar(updatedCalendar);
            updatedCalendar.Method = VObject.CalendarProperties.Method.Reply;
            return updatedCalendar;
        }

        /// <summary>
        /// Raises SEQUENCE by one on every schedule component, so a cancel at sequence 2 goes out
        /// at 3, and removes alarms. For an attendee cancel, only ATTENDEE lines matching the
        /// action's calendar user are kept. When none remain, one is added for that user with
        /// NEEDS-ACTION and the context's sender as SENT-BY.
        /// </summary>
        public static Calendar CreateCancelMessage(Calendar updatedCalendar, ItipAction action, ItipContext context, bool cancelAttendee)
        {
            foreach (ScheduleComponent scheduleComponent in updatedCalendar.Components.FindAll<ScheduleComponent>())
            {
                scheduleComponent.Sequence = new Sequence((int)scheduleComponent.Sequence! + 1);

                scheduleComponent.Components.RemoveAll("VALARM");

                if (cancelAttendee)
                {
                    // ToList takes a snapshot so properties can be removed while iterating.
                    foreach (VObject.CalendarProperties.Attendee attendee in scheduleComponent.Properties.FindAll<VObject.CalendarProperties.Attendee>().ToList())
                    {
                        if (!UriCompare.UriEquals(attendee.Address, action.CalendarUser))
                        {
                            scheduleComponent.Properties.Remove(attendee);
                        }
                    }

                    if (!scheduleComponent.Attendees.Any())
                    {
                        scheduleComponent.Properties.Add(new VObject.CalendarProperties.Attendee(action.CalendarUser)
                        {
                            CommonName = action.CalendarUserName,
                            ParticipationStatus = VObject.CalendarParameters.PartStat.NeedsAction,

                            SentBy = context.SenderAddress != null ? new(context.SenderAddress) : null,
                        });
                    }
                }
            }

            PurgeOutboundCalendar(updatedCalendar);
            updatedCalendar.Method = VObject.CalendarProperties.Method.Cancel;
            return updatedCalendar;
        }

        /// <summary>
        /// Trims only the first schedule component in the calendar, whose alarms are removed.
        /// DTSTAMP, ORGANIZER, UID and RECURRENCE-ID are kept. Of the rest, only ATTENDEE lines
        /// whose address differs from the action's calendar user survive, so that user's own
        /// ATTENDEE is removed along with every other property.
        /// </summary>
        public static Calendar CreateRefreshMessage(Calendar updatedCalendar, ItipAction action, ItipContext context)
        {
            ScheduleComponent scheduleComponent = updatedCalendar.Components.Find<ScheduleComponent>();
            scheduleComponent.Components.RemoveAll("VALARM");

            // Iterates over a copy so removing properties does not disturb the enumeration.
            foreach (VObject.Property prop in new List<VObject.Property>(scheduleComponent.Properties))
            {
                if (prop is DtStamp || prop is Organizer || prop is Uid || prop is RecurrenceId)
                {
                    continue;
                }
                if (!(prop is VObject.CalendarProperties.Attendee attendee && !UriCompare.UriEquals(attendee.Address, action.CalendarUser)))
                {
                    scheduleComponent.Properties.Remove(prop);
                }
            }

            PurgeOutboundCalendar(updatedCalendar);
            updatedCalendar.Method = VObject.CalendarProperties.Method.Refresh;
            return updatedCalendar;
        }

        /// <summary>
        /// Sends the calendar with only the sender X property removed and METHOD set to COUNTER.
        /// </summary>
        public static Calendar CreateCounterMessage(Calendar updatedCalendar, ItipAction action, ItipContext context)
        {
            PurgeOutboundCalendar(updatedCalendar);
            updatedCalendar.Method = VObject.CalendarProperties.Method.Counter;
            return updatedCalendar;
        }

        /// <summary>
        /// Alarms are removed from the first schedule component only. METHOD is then set to
        /// DECLINECOUNTER on the same calendar, which the callers pass in as a clone or as a
        /// calendar freshly read from the store.
        /// </summary>
        public static Calendar CreateDeclineCounterMessage(Calendar originalCalendar)
        {
            ScheduleComponent sc = originalCalendar.Components.Find<ScheduleComponent>();

            sc.Components.RemoveAll("VALARM");

            PurgeOutboundCalendar(originalCalendar);
            originalCalendar.Method = VObject.CalendarProperties.Method.DeclineCounter;
            return originalCalendar;
        }

        /// <summary>
        /// Removes the sender X property from each component directly in the calendar's component
        /// list; nested components such as alarms are not visited.
        /// </summary>
        private static void PurgeOutboundCalendar(Calendar calendarObject)
        {
            foreach (VObject.Component component in calendarObject.Components)
            {
                component.Properties.RemoveAll("X-MS-OLK-SENDER");
            }
        }

        /// <summary>
        /// Orders an incoming component against a stored object. SEQUENCE is compared first. Only
        /// when the sequences are equal and compareDtStamp is set is DTSTAMP compared. The sign is
        /// positive when the component is newer, zero when it counts as the same, and negative when
        /// it is older. Example: component sequence 5 against stored 3 gives a positive value
        /// without looking at DTSTAMP.
        /// </summary>
        private static int CompareObjects(ScheduleComponent scheduleComponent, IScheduleObject scheduleObject, bool compareDtStamp)
        {
            // The null-forgiving casts assume SEQUENCE, and DTSTAMP when compared, are present on
            // the component.
            if ((int)scheduleComponent.Sequence! != scheduleObject.ComponentSequence)
            {
                return ((int)scheduleComponent.Sequence!).CompareTo(scheduleObject.ComponentSequence);
            }

            if (compareDtStamp && (DateTime)scheduleComponent.Stamp! != scheduleObject.ComponentDtStamp)
            {
                return ((DateTime)scheduleComponent.Stamp!).CompareTo(scheduleObject.ComponentDtStamp);
            }

            return 0;
        }

        /// <summary>
        /// Finds the user's role in a component. An ORGANIZER matching the user gives Organizer,
        /// even when the user is also listed as an attendee. A listed attendee in a component
        /// without ORGANIZER also gives Organizer, while a listed attendee with a different
        /// ORGANIZER gives Attendee. Anyone else is Independent, with a null attendee.
        /// </summary>
        private static ScheduleUserRole GetRoleForAddress(ScheduleComponent component, Uri userAddress, out Attendee.Attendee? matchedAttendee)
        {
            matchedAttendee = null;

            foreach (VObject.CalendarProperties.Attendee attendee in component.Attendees)
            {
                // Only the first ATTENDEE with the user's address is converted and returned.
                if (UriCompare.UriEquals(userAddress, attendee.Address))
                {
                    matchedAttendee = ScheduleConvert.ConvertAttendee(attendee);
                    break;
                }
            }

            // A missing ORGANIZER passes a null address to the comparison.
            if (UriCompare.UriEquals(userAddress, component.Organizer?.Address))
            {
                return ScheduleUserRole.Organizer;
            }

            if (matchedAttendee != null)
            {
                if (component.Organizer == null)
                {
                    return ScheduleUserRole.Organizer;
                }

                return ScheduleUserRole.Attendee;
            }

            return ScheduleUserRole.Independent;
        }
    }
}
