/*
 * Exposes one calendar event as a UI Automation list item under its day provider, and as the root
 * of a fragment whose children are text elements for the event's individual properties.
 * GetEventItemPropertyTypeValue produces a property's raw text, and GetEventItemPropertyValue adds
 * a localized label; the property elements use the labeled text as their Name, and
 * GetNotEmptySibling uses it to skip properties that have no text during navigation. Property
 * providers are created on demand and cached by property type. Sibling navigation between events
 * re-reads the day's sorted event list on every call, and selection, focus and invocation act on
 * the calendar control reached through root.Owner.Owner.
 */
using RenriVel.Collections;
using RenriVel.Common.UI.Automation;
using RenriVel.Resources.UI;
using RenriVel.Resources.UI.Controls;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Event;
using RenriVel.UI.Schedule;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using FormsResources = RenriVel.Resources.UI.Forms;

namespace RenriVel.UI.Controls.Calendar.Automation
{
    internal class CalendarEventItemAutomationProvider : 
        IInvokeProvider, 
        IRawElementProviderFragmentRoot, 
        IRawElementProviderFragment,
        IRawElementProviderSimple,
        IScrollItemProvider,
        ISelectionItemProvider
    {
        /// <summary>
        /// Ids for property children, incremented only when a new property provider is created.
        /// </summary>
        int idCounter = 0;
        readonly EventItem eventItem;
        readonly CalendarDayAutomationProvider root;
        readonly int id = 0;
        /// <summary>
        /// At most one cached provider per property type of this event.
        /// </summary>
        readonly WeakDictionary<EventItemPropertyType, CalendarEventItemPropertyAutomationProvider> cachedEventItemProperties = new();

        public CalendarEventItemAutomationProvider(CalendarDayAutomationProvider root, EventItem eventItem, int id)
        {
            this.eventItem = eventItem;
            this.root = root;
            this.id = id;
        }

        public int Id
        {
            get
            {
                return id;
            }
        }

        public EventItem EventItem
        {
            get
            {
                return eventItem;
            }
        }


        /// <summary>
        /// Example: the first property type requested gets id 1, the next distinct type id 2, and a
        /// repeated type returns its cached provider.
        /// </summary>
        internal CalendarEventItemPropertyAutomationProvider getProviderForEventItemProperty(EventItemPropertyType eventItemPropertyType)
        {
            if (cachedEventItemProperties.TryGetValue(eventItemPropertyType, out var cachedEventItemPropertyType))
            {
                return cachedEventItemPropertyType;
            }

            idCounter++;

            var newCachedEventItemPropertyType = new CalendarEventItemPropertyAutomationProvider(this, eventItemPropertyType, idCounter);

            cachedEventItemProperties[eventItemPropertyType] = newCachedEventItemPropertyType;
            return newCachedEventItemPropertyType;
        }

        /// <summary>
        /// Returns null for a type not handled below, and also when Recurrence, Reminder or
        /// attachments have nothing to show. Start and end show only the short date for all-day
        /// events and the full local date and time otherwise.
        /// </summary>
        public string GetEventItemPropertyTypeValue(EventItem eventItem, EventItemPropertyType eventItemPropertyType)
        {
            if (eventItemPropertyType == EventItemPropertyType.Summary)
            {
                return eventItem.Summary;
            }
            else if (eventItemPropertyType == EventItemPropertyType.DateTimeStart)
            {
                if (ScheduleUtils.IsAllDay(eventItem))
                {
                    return eventItem.StartLocal.ToShortDateString();
                }
                return eventItem.StartLocal.ToString();
            }
            else if (eventItemPropertyType == EventItemPropertyType.DateTimeEnd)
            {
                if (ScheduleUtils.IsAllDay(eventItem))
                {
                    return eventItem.EndLocal.ToShortDateString();
                }
                return eventItem.EndLocal.ToString();
            }
            else if (eventItemPropertyType == EventItemPropertyType.Description)
            {
                return eventItem.Description;
            }
            else if (eventItemPropertyType == EventItemPropertyType.Location)
            {
                return eventItem.Location;
            }
            else if (eventItemPropertyType == EventItemPropertyType.Recurrence)
            {
                // Recurrence is read from the item's ParentItem, and text is produced only when
                // its frequency is something other than NoRecurrence.
                if (eventItem.ParentItem != null)
                {
                    if (eventItem.ParentItem.Recurrence != null)
                    {
                        if (eventItem.ParentItem.Recurrence.Frequency != RecurrenceFrequency.NoRecurrence)
                        {
                            return RecurrenceUtils.RecurrenceText(eventItem.ParentItem.Recurrence.Frequency,
                                eventItem.ParentItem.Recurrence.Interval);
                        }
                    }
                }
            }
            else if (eventItemPropertyType == EventItemPropertyType.Reminder)
            {
                if (eventItem.HasReminder)
                {
                    return ReminderUtils.ReminderInText(eventItem.ReminderAdvance);
                }
            }
            else if (eventItemPropertyType == EventItemPropertyType.HasAtleastOneAttachment)
            {
                if (eventItem.HasAttachments)
                {
                    return AttachmentsUtils.AttachmentsCountText(eventItem.Attachments.Count);
                }
            }
            return null;
        }

        /// <summary>
        /// A null or empty value becomes null, which is the signal GetNotEmptySibling uses to skip
        /// a property. Otherwise the text is "Label: value", e.g. the Location label, a colon, then
        /// the location; a type with no label here returns the raw value.
        /// </summary>
        public string GetEventItemPropertyValue(EventItem eventItem, EventItemPropertyType eventItemPropertyType)
        {
            string value = GetEventItemPropertyTypeValue(eventItem, eventItemPropertyType);

            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            string pName = null;
            if (eventItemPropertyType == EventItemPropertyType.Summary)
            {
                pName = FormsResources.Summary;
            }
            else if (eventItemPropertyType == EventItemPropertyType.DateTimeStart)
            {
                pName = controlCalendar_base.StartDate;
            }
            else if (eventItemPropertyType == EventItemPropertyType.DateTimeEnd)
            {
                pName = controlCalendar_base.EndDate;
            }
            else if (eventItemPropertyType == EventItemPropertyType.Description)
            {
                pName = FormsResources.Description;
            }
            else if (eventItemPropertyType == EventItemPropertyType.Location)
            {
                pName = FormsResources.Location;
            }
            else if (eventItemPropertyType == EventItemPropertyType.Recurrence)
            {
                pName = FormsResources.Recurrence;
            }
            else if (eventItemPropertyType == EventItemPropertyType.Reminder)
            {
                pName = controlCalendar_base.ReminderTime;
            }
            else if (eventItemPropertyType == EventItemPropertyType.HasAtleastOneAttachment)
            {
                pName = FormsResources.Attachments;
            }

            if (pName == null)
            {
                return value;
            }
            return (pName + ": " + value);
        }

        #region IRawElementProviderFragmentRoot

        /// <summary>
        /// The point is mapped to client coordinates and hit-tested by the view; the result is this
        /// day's provider for the event found, not one of this event's property children.
        /// </summary>
        public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
        {
            var EventItem = root.Owner.GetEventAtLocation(Owner.Owner.Owner.PointToClient(new Point((int)x, (int)y)));

            if (EventItem != null)
            {
                return root.getProviderForEventItem(EventItem);
            }
            return null;
        }

        #endregion

        #region IRawElementProviderFragment

        public IRawElementProviderFragment GetFocus()
        {
            // Focus is the day's provider for the control's SelectedEvent, or null when none is
            // selected.
            return root.getProviderForEventItem(root.Owner.Owner.SelectedEvent);
        }

        /// <summary>
        /// Positions 0 through 7 of the array from Enum.GetValues count as valid; anything else
        /// ends a search.
        /// </summary>
        bool IsIndexOutOfEventItemPropertyType(int index)
        {
            if (index < 0 || index > 7)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Steps through the property types from currentType by iteratorStepValue (+1 forward, -1
        /// backward) and returns the first whose labeled text is non-null, or null after running
        /// out of range. includeFirst false starts one step away, as sibling navigation needs.
        /// Example: from Location forward with includeFirst false, a null Recurrence is skipped and
        /// a set Reminder is returned.
        /// </summary>
        public EventItemPropertyType? GetNotEmptySibling(EventItem eventItem, EventItemPropertyType currentType, int iteratorStepValue, bool includeFirst = true)
        {
            var enums = Enum.GetValues<EventItemPropertyType>();

            // Positions follow the order Enum.GetValues returns, which is sorted by the enum's
            // underlying values.
            int index = Array.IndexOf(enums, currentType);

            if (!includeFirst)
            {
                index += iteratorStepValue;
            }

            if (IsIndexOutOfEventItemPropertyType(index))
            {
                return null;
            }

            var nextPropertyType = enums[index];

            while (GetEventItemPropertyValue(eventItem, nextPropertyType) == null)
            {
                index += iteratorStepValue;

                if (IsIndexOutOfEventItemPropertyType(index))
                {
                    return null;
                }
                nextPropertyType = enums[index];
            }

            return nextPropertyType;
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.FirstChild:

                    // First child: search forward starting at Summary itself.
                    var first = GetNotEmptySibling(eventItem, EventItemPropertyType.Summary, 1, true);

                    if (first != null)
                    {
                        return getProviderForEventItemProperty(first.Value);
                    }
                    return null;


                case NavigateDirection.LastChild:

                    // Last child: search backward starting at HasAtleastOneAttachment itself.
                    var last = GetNotEmptySibling(eventItem, EventItemPropertyType.HasAtleastOneAttachment, -1, true);

                    if (last != null)
                    {
                        return getProviderForEventItemProperty(last.Value);
                    }
                    return null;

                case NavigateDirection.PreviousSibling:

                    // Keeps the last event seen before this one in the day's sorted list; when
                    // this event comes first it stays null and navigation returns null.
                    EventItem previousSibling = null;

                    foreach (var item in root.Owner.GetEventItemsInDaySorted(root.DateTime))
                    {
                        if (item == eventItem)
                        {
                            break;
                        }
                        previousSibling = item;
                    }

                    return root.getProviderForEventItem(previousSibling);

                case NavigateDirection.NextSibling:

                    EventItem nextSibling = null;

                    // Set on a match so that the following iteration takes the next event; when
                    // this event is last, nextSibling stays null.
                    bool shouldBreakLoop = false;

                    foreach (var item in root.Owner.GetEventItemsInDaySorted(root.DateTime))
                    {
                        if (shouldBreakLoop)
                        {
                            nextSibling = item;
                            break;
                        }

                        if (item == eventItem)
                        {
                            shouldBreakLoop = true;
                        }
                    }

                    return root.getProviderForEventItem(nextSibling);

                case NavigateDirection.Parent:

                    return root;
            }
            return null;
        }
        #endregion

        #region IRawElementProviderSimple

        public UiaRect BoundingRectangle
        {
            get
            {
                // The event's rectangle within this day is converted to screen coordinates, or
                // left empty while the control has no window handle.
                Rectangle eventRectangle = root.Owner.GetEventItemRectangle(eventItem, root.DateTime);

                return
                    (!root.Owner.Owner.IsHandleCreated ? Rectangle.Empty :
                    new Rectangle(root.Owner.Owner.PointToScreen(eventRectangle.Location), eventRectangle.Size))
                    .ToUiaRect();
            }

        }

        public IRawElementProviderFragmentRoot FragmentRoot
        {
            get
            {
                return root;
            }
        }

        public ProviderOptions ProviderOptions
        {
            get
            {
                return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
            }
        }

        public IRawElementProviderSimple HostRawElementProvider
        {
            get
            {
                return null;
            }
        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object GetPatternProvider(int patternId)
        {
            switch (patternId)
            {
                case UIAutomationPatternIDs.ScrollItemPattern:
                    return this;
                case UIAutomationPatternIDs.SelectionItemPattern:
                    return this;
                case 10005:
                    return this;
            }
            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                // An event is a ListItem named by its Summary.
                return ControlType.ListItem.Id;
            }
            else if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return eventItem.Summary.ToString();
            }
            return null;
        }

        public int[] GetRuntimeId()
        {
            // Event ids are only counted within their day, so the day id in the middle keeps
            // runtime ids distinct across days.
            return new int[3] { 3, root.Id, id };
        }

        #endregion

        public CalendarDayAutomationProvider Owner
        {
            get
            {
                return root;
            }
        }

        #region IScrollItemProvider

        /// <summary>
        /// Focusing an event makes it the control's single SelectedEvent.
        /// </summary>
        public void SetFocus()
        {
            root.Owner.Owner.SelectedEvent = eventItem;
        }

        public void ScrollIntoView()
        {
            root.Owner.ScrollOnEvent(eventItem);
        }
        #endregion
        #region ISelectionItemProvider

        public bool IsSelected
        {
            get
            {
                return root.Owner.Owner.SelectedEvent == eventItem;
            }
        }

        public void Select()
        {
            root.Owner.Owner.SelectedEvent = eventItem;
        }

        /// <summary>
        /// Adds to the control's SelectedEvents only when the event is absent, so no duplicate
        /// entries appear; Select instead replaces SelectedEvent.
        /// </summary>
        public void AddToSelection()
        {
            if (!root.Owner.Owner.SelectedEvents.Contains(eventItem))
            {
                root.Owner.Owner.SelectedEvents.Add(eventItem);
            }
        }

        public void RemoveFromSelection()
        {
            if (root.Owner.Owner.SelectedEvents.Contains(eventItem))
            {
                root.Owner.Owner.SelectedEvents.Remove(eventItem);
            }
        }

        /// <summary>
        /// The day provider is reported as the container of this selectable item.
        /// </summary>
        public IRawElementProviderSimple SelectionContainer
        {
            get
            {
                return root;
            }
        }
        #endregion

        #region IInvokeProvider

        /// <summary>
        /// Opens the edit dialog for this event with the calendar control as owner.
        /// </summary>
        public void Invoke()
        {
            if (eventItem != null)
            {
                CommonOperations.ShowEditScheduleObjectDialog(root.Owner.Owner, eventItem);
            }
        }
        #endregion
    }
}
