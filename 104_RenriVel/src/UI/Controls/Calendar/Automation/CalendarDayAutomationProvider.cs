/*
 * Exposes one calendar day to UI Automation as a fragment that sits between the calendar view
 * provider (root) and the providers for that day's events. Event children are built on demand by
 * getProviderForEventItem and cached by an identifier derived from the event, so repeated
 * navigation to the same event yields the same provider object while its entry is present.
 * Navigation moves between sibling days through the root, within its start and end dates, and
 * between child events in the root's sorted order for this date. Selection, focus and scroll
 * values are read from and written to the root's owning control, so this provider keeps only its
 * date, its id and its cache.
 */
using RenriVel.Collections;
using RenriVel.Common.UI.Automation;
using RenriVel.Storage.Application.Event;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.UI.Controls.Calendar.Automation
{
    internal class CalendarDayAutomationProvider : 
        IRawElementProviderFragmentRoot, 
        IRawElementProviderFragment,
        IRawElementProviderSimple,
        IScrollProvider,
        ISelectionProvider
    {
        /// <summary>
        /// Second element of this day's runtime id; event children put it in their own runtime ids,
        /// so it must not change while the provider is in use.
        /// </summary>
        readonly int id = 0;
        readonly DateTime dateTime;
        readonly CalendarViewAutomationProvider root;

        /// <summary>
        /// Cache of event providers keyed by GetProviderIdentifierForEventItem, so a given event
        /// maps to one provider object while its entry is present.
        /// </summary>
        readonly WeakDictionary<int, CalendarEventItemAutomationProvider> cachedEventItems = new();

        public CalendarDayAutomationProvider(CalendarViewAutomationProvider root, DateTime dateTime, int id)
        {
            this.id = id;
            this.root = root;
            this.dateTime = dateTime;
        }

        public DateTime DateTime
        {
            get
            {
                return dateTime;
            }
        }

        public int Id
        {
            get
            {
                return id;
            }
        }

        public CalendarViewAutomationProvider Owner
        {
            get
            {
                return root;
            }
        }

        /// <summary>
        /// Incremented only when a new event provider is created, so children of this day get ids
        /// 1, 2, 3 and so on in creation order, and cache hits consume no id.
        /// </summary>
        int idCounter = 0;
        /// <summary>
        /// A null event returns null, which lets Navigate pass FirstOrDefault and LastOrDefault
        /// results straight through on an empty day. Example: the first distinct event looked up
        /// gets id 1 and the second gets id 2; asking again for the first returns the cached id-1
        /// provider.
        /// </summary>
        internal CalendarEventItemAutomationProvider getProviderForEventItem(EventItem eventItem)
        {
            if (eventItem == null)
            {
                return null;
            }

            int providerIdentifier = GetProviderIdentifierForEventItem(eventItem);

            if (cachedEventItems.TryGetValue(providerIdentifier, out var cachedEventItem))
            {
                return cachedEventItem;
            }

            idCounter++;

            var newCachedEventItem = new CalendarEventItemAutomationProvider(this, eventItem, idCounter);
            cachedEventItems[providerIdentifier] = newCachedEventItem;
            return newCachedEventItem;
        }

        #region IRawElementProviderFragmentRoot

        public UiaRect BoundingRectangle
        {
            get
            {
                // The day rectangle is in client coordinates of the owning control and is moved to
                // screen coordinates, which UI Automation expects for bounds.
                Rectangle dayRectangle = root.GetDayRectangle(dateTime);

                // Until the control's window handle exists, an empty rectangle is reported instead
                // of converting the coordinates.
                return
                    (!root.Owner.IsHandleCreated ? Rectangle.Empty :
                    new Rectangle(root.Owner.PointToScreen(dayRectangle.Location), dayRectangle.Size))
                    .ToUiaRect();
            }
        }

        public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
        {
            // The screen point is truncated to integers and mapped back to client coordinates
            // before the view hit-tests its events; a point that hits no event gives null.
            var EventItem = root.GetEventAtLocation(Owner.Owner.PointToClient(new Point((int)x, (int)y)));

            if (EventItem != null)
            {
                return getProviderForEventItem(EventItem);
            }
            return null;
        }

        /// <summary>
        /// The cache key for an event is its GetHashCode value.
        /// </summary>
        public int GetProviderIdentifierForEventItem(EventItem eventItem)
        {
            return eventItem.GetHashCode();
        }

        #endregion

        #region IRawElementProviderFragment

        /// <summary>
        /// Focus is the provider for the control's selected date, obtained from the root, which
        /// need not be this instance.
        /// </summary>
        public IRawElementProviderFragment GetFocus()
        {
            return root.GetProviderForDay(root.Owner.SelectedDate);
        }

        public IRawElementProviderFragmentRoot FragmentRoot
        {
            get
            {
                return root;
            }
        }
        #endregion

        #region IRawElementProviderSimple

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
                // Returns null because this element is a fragment inside the root and is not
                // hosted directly by a window.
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
            // This same object answers each pattern id listed; any other id gets null.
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
                // A day is reported as a List control whose items are its events, named by its
                // date in the current culture's short date format.
                return ControlType.List.Id;
            }
            else if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return dateTime.ToShortDateString();
            }
            return null;
        }

        #endregion

        #region IRawElementProviderFragment

        public int[] GetRuntimeId()
        {
            // The runtime id is {3, day id}; event children extend it to {3, day id, event id}.
            return new int[2] { 3, id };
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.FirstChild:

                    // Children come from the root's sorted event list for this date; on an empty
                    // day FirstOrDefault gives null and so does the lookup.
                    return getProviderForEventItem(root.GetEventItemsInDaySorted(dateTime).FirstOrDefault());

                case NavigateDirection.LastChild:

                    return getProviderForEventItem(root.GetEventItemsInDaySorted(dateTime).LastOrDefault());

                case NavigateDirection.PreviousSibling:

                    // Example: from the 10th, previous is the 9th; if the root's start date is the
                    // 10th, the comparison fails and navigation returns null.
                    DateTime previous = dateTime.Subtract(new TimeSpan(1, 0, 0, 0));

                    if (previous >= root.GetStartDateTime())
                    {
                        return root.GetProviderForDay(previous);
                    }
                    break;

                case NavigateDirection.NextSibling:

                    // The next day is returned only while it does not pass the root's end date.
                    DateTime next = dateTime.Add(new TimeSpan(1, 0, 0, 0));

                    if (next <= root.GetEndDateTime())
                    {
                        return root.GetProviderForDay(next);
                    }
                    break;

                case NavigateDirection.Parent:

                    return root;

            }

            return null;
        }

        /// <summary>
        /// Focusing a day makes it the control's selected date.
        /// </summary>
        public void SetFocus()
        {
            root.Owner.SelectedDate = dateTime;
        }
        #endregion

        #region IScrollProvider

        public double HorizontalScrollPercent
        {
            get
            {
                // -1 is the value reported when the view cannot scroll horizontally.
                if (!HorizontallyScrollable)
                {
                    return -1;
                }

                // The percent is the scroll Value divided by the client width, e.g. Value 50 and
                // width 200 give 0.25; a zero width gives 0 instead of dividing by zero.
                int width = root.Owner.ClientSize.Width;

                if (width > 0)
                {
                    return (double)root.Owner.HorizontalScroll.Value / width;
                }
                return 0;
            }
        }

        public double VerticalScrollPercent
        {
            get
            {
                if (!VerticallyScrollable)
                {
                    return -1;
                }

                int height = root.Owner.ClientSize.Height;

                if (height > 0)
                {
                    return (double)root.Owner.VerticalScroll.Value / height;
                }
                return 0;
            }
        }

        public double HorizontalViewSize
        {
            get
            {
                // With no horizontal scrolling the whole view is visible (100); otherwise
                // LargeChange / Maximum * 100, e.g. 200 / 800 gives 25.
                if (!HorizontallyScrollable)
                {
                    return 100;
                }
                return (double)root.Owner.HorizontalScroll.LargeChange / (double)root.Owner.HorizontalScroll.Maximum * 100;
            }
        }

        public double VerticalViewSize
        {
            get
            {
                if (!VerticallyScrollable)
                {
                    return 100;
                }
                return (double)root.Owner.VerticalScroll.LargeChange / (double)root.Owner.VerticalScroll.Maximum * 100;
            }
        }

        /// <summary>
        /// A direction counts as scrollable only when its bar is both visible and enabled; the
        /// percent and view-size properties branch on this.
        /// </summary>
        public bool HorizontallyScrollable
        {
            get
            {
                return root.Owner.HorizontalScroll.Visible && root.Owner.HorizontalScroll.Enabled;
            }
        }

        public bool VerticallyScrollable
        {
            get
            {
                return root.Owner.VerticalScroll.Visible && root.Owner.VerticalScroll.Enabled;
            }
        }

        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
        {
        }

        public void SetScrollPercent(double horizontalPercent, double verticalPercent)
        {
        }

        public void ScrollIntoView()
        {
            root.ScrollIntoView();
        }
        #endregion

        #region ISelectionProvider

        public bool CanSelectMultiple
        {
            get
            {
                return true;
            }
        }

        public bool IsSelectionRequired
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The comparison uses the full DateTime, so the time part of both values must match as
        /// well.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return root.Owner.SelectedDate == dateTime;
            }
        }

        public void Select()
        {
            root.Owner.SelectedDate = dateTime;
        }

        /// <summary>
        /// Widens the selected range instead of adding a separate date: a date before the start
        /// moves the start, a date after the end moves the end, and a date inside changes nothing.
        /// Example: with 5th to 7th selected, adding the 3rd gives 3rd to 7th.
        /// </summary>
        public void AddToSelection()
        {


            if (dateTime < root.Owner.SelectedDateStart)
            {
                root.Owner.SelectedDateStart = dateTime;
            }
            else if (dateTime > root.Owner.SelectedDateEnd)
            {
                root.Owner.SelectedDateEnd = dateTime;
            }
        }

        /// <summary>
        /// Shrinks the range from the nearer end. Example: with 1st to 10th selected, the 8th is 7
        /// days from the start and 2 from the end, so the end becomes the 7th; for the 3rd the
        /// start becomes the 4th. Equal distances take the start branch.
        /// </summary>
        public void RemoveFromSelection()
        {
            var startDistance = dateTime.Subtract(root.Owner.SelectedDateStart);
            var endDistance = root.Owner.SelectedDateEnd.Subtract(dateTime);

            if (startDistance > endDistance)
            {
                root.Owner.SelectedDateEnd = dateTime.Subtract(new TimeSpan(1, 0, 0, 0));
            }
            else
            {
                root.Owner.SelectedDateStart = dateTime.AddDays(1);
            }
        }

        /// <summary>
        /// The control's selected events are mapped to this day's event providers; when none are
        /// selected the result is null, not an empty array.
        /// </summary>
        public IRawElementProviderSimple[] GetSelection()
        {
            if (root.Owner.SelectedEvents.Count > 0)
            {
                List<IRawElementProviderSimple> result = new();

                foreach (var item in root.Owner.SelectedEvents)
                {
                    var provider = getProviderForEventItem(item);
                    if (provider != null)
                    {
                        result.Add(provider);
                    }
                }
                return result.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Has no setter or initializer, so it reads as null.
        /// </summary>
        public IRawElementProviderSimple SelectionContainer { get; }

        #endregion

        #region IInvokeProvider

        /// <summary>
        /// Opens the event form for FolderNew at the current time, with the control's parent form
        /// as owner; does nothing when FolderNew is null.
        /// </summary>
        public void Invoke()
        {
            if (root.Owner.FolderNew != null)
            {
                DateTime d = DateTime.Now;
                UI.Forms.formEvent.ShowEventForm(root.Owner.ParentForm, root.Owner.FolderNew, d, true);
            }
        }

        #endregion
    }
}
