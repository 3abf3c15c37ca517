/*
 * Exposes one property of a calendar event as a UI Automation text element that is a child of an
 * event provider. Its Name is the owner's labeled text for that property, computed on each
 * request. Siblings are found by asking the owner for the next or previous property type with
 * non-null text, then taking the owner's cached provider for that type. It reports an empty
 * bounding rectangle, answers no hit test and has no children.
 */
using RenriVel.Storage.Application.Event;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.UI.Controls.Calendar.Automation
{
    internal class CalendarEventItemPropertyAutomationProvider :
        IRawElementProviderFragment,
        IRawElementProviderSimple
    {
        /// <summary>
        /// The property this element shows; fixed for the provider's life and the key under which
        /// the owner caches it.
        /// </summary>
        readonly EventItemPropertyType eventItemPropertyType;
        readonly CalendarEventItemAutomationProvider root;
        readonly int id = 0;

        public CalendarEventItemPropertyAutomationProvider(CalendarEventItemAutomationProvider root, EventItemPropertyType eventItemPropertyType, int id)
        {
            this.id = id;
            this.root = root;
            this.eventItemPropertyType = eventItemPropertyType;
        }

        public CalendarEventItemAutomationProvider Owner
        {
            get
            {
                return root;
            }
        }

        #region IRawElementProviderFragment

        /// <summary>
        /// An empty rectangle: the element reports no on-screen area of its own.
        /// </summary>
        public UiaRect BoundingRectangle
        {
            get
            {
                return new UiaRect();
            }
        }

        public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
        {
            return null;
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
                return null;
            }
        }


        public void SetFocus()
        {

        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object GetPatternProvider(int patternId)
        {
            if (patternId == 10005)
            {
                return this;
            }
            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.Text.Id;
            }
            else if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                // Recomputed on every request, so it follows the current event data and is null
                // when the property has no text.
                return root.GetEventItemPropertyValue(root.EventItem, eventItemPropertyType);
            }
            return null;
        }

        public int[] GetRuntimeId()
        {
            // Runtime id {3, day id, event id, property id}, extending the event's three-part id
            // by one level.
            return new int[4] { 3, root.Owner.Id, root.Id, id };
        }
        #endregion

        #region IRawElementProviderFragment

        /// <summary>
        /// Searches start one step from this type (includeFirst false). Example: on Summary with a
        /// start date present, NextSibling gives DateTimeStart. FirstChild and LastChild reach the
        /// final return and give null, so the element is a leaf.
        /// </summary>
        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.NextSibling:

                    var nextSibling = root.GetNotEmptySibling(root.EventItem, eventItemPropertyType, 1, false);

                    if (nextSibling != null)
                    {
                        return root.getProviderForEventItemProperty(nextSibling.Value);
                    }
                    return null;

                case NavigateDirection.PreviousSibling:

                    var prevSibling = root.GetNotEmptySibling(root.EventItem, eventItemPropertyType, -1, false);

                    if (prevSibling != null)
                    {
                        return root.getProviderForEventItemProperty(prevSibling.Value);
                    }
                    return null;

                case NavigateDirection.Parent:

                    return root;
            }
            return null;
        }
        #endregion
    }
}
