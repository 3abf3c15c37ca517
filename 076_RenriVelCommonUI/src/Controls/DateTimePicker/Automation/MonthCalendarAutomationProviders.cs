/*
 * Exposes a month calendar's day cells and its previous, next and today buttons to UI Automation
 * as fragment providers under a shared MonthCalendarAutomationProvider root. Each provider keeps
 * only the root and its own position, which is a month and cell index or a button kind. It reads
 * dates, bounds, names and selection from root.Model on every call, so the values follow the
 * calendar's current state. Select and Invoke go to the model, and the ToScreenRectangle extension
 * turns model bounds into screen coordinates against root.Owner.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Automation;
using RenriVel.Common.UI.Controls.MonthCalendar;

namespace RenriVel.Common.UI.Controls.DateTimePicker.Automation
{
    /// <summary>
    /// A single day cell, found by month index and cell index in that month's 7-column grid. It
    /// acts as a grid item, a selection item and an invokable item, and each of those actions ends
    /// in selecting its date.
    /// </summary>
    [ComVisible(true)]
    public sealed class MonthCalendarDayAutomationProvider
        : IRawElementProviderFragment,
          IRawElementProviderSimple,
          IGridItemProvider,
          ISelectionItemProvider,
          IInvokeProvider
    {
        private readonly MonthCalendarAutomationProvider root;
        private readonly int monthIndex;
        /// <summary>
        /// Cells are read row by row, so cell 10 is row 1, column 3.
        /// </summary>
        private readonly int cellIndex;

        internal MonthCalendarDayAutomationProvider(
            MonthCalendarAutomationProvider root,
            int monthIndex,
            int cellIndex)
        {
            this.root = root;
            this.monthIndex = monthIndex;
            this.cellIndex = cellIndex;
        }

        /// <summary>
        /// The month is looked up again on every access rather than cached, so a day provider built
        /// before the model changes still reads the current month.
        /// </summary>
        private MonthCalendarAutomationMonth Month
        {
            get { return root.Model.GetMonth(monthIndex); }
        }

        private DateTime Date
        {
            get { return Month.Grid.GetDate(cellIndex); }
        }

        public UiaRect BoundingRectangle
        {
            get
            {
                // Cell bounds from the grid are shifted to screen coordinates. An empty cell
                // rectangle, or a control without a handle, gives an empty rectangle.
                return RenriVel.Common.UI.Automation.Utils.ToUiaRect(Month.Grid.GetCellBounds(cellIndex).ToScreenRectangle(root.Owner));
            }
        }

        public IRawElementProviderFragmentRoot FragmentRoot
        {
            get { return root; }
        }

        public ProviderOptions ProviderOptions
        {
            get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
        }

        public IRawElementProviderSimple HostRawElementProvider
        {
            get { return null; }
        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object GetPatternProvider(int patternId)
        {
            // This one object serves all three patterns it implements; any other pattern id gets
            // null.
            if (patternId == GridItemPatternIdentifiers.Pattern.Id
                || patternId == SelectionItemPatternIdentifiers.Pattern.Id
                || patternId == InvokePatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.ListItem.Id;
            }

            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                // The accessible name is the long date string of the cell's date in the current
                // culture.
                return Date.ToLongDateString();
            }

            if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
            {
                // Dates the model rejects report as disabled and also as not keyboard focusable.
                return root.Model.IsDateEnabled(Date);
            }

            if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            {
                return root.Model.IsDateEnabled(Date);
            }

            if (propertyId == AutomationElementIdentifiers.HasKeyboardFocusProperty.Id)
            {
                // Only the selected day claims keyboard focus, and only while the owning control
                // itself has focus.
                return root.Owner.Focused && IsSelected;
            }

            if (propertyId == AutomationElementIdentifiers.IsOffscreenProperty.Id)
            {
                // Offscreen follows only the owner's visibility, not whether this cell lies inside
                // the visible area.
                return !root.Owner.Visible;
            }

            return null;
        }

        public int[] GetRuntimeId()
        {
            // The second part packs month and cell into one number with 42 cells per month: month
            // 1, cell 10 gives 5000 + 42 + 10 = 5052.
            return new[] { 3, 5000 + (monthIndex * 6 * 7) + cellIndex };
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.Parent:
                    // A new table provider is built on each call, and the parent is the month's
                    // table rather than the root.
                    return new MonthCalendarTableAutomationProvider(root, monthIndex);
                case NavigateDirection.PreviousSibling:
                    // The first cell's previous sibling is the week-day header row of the same
                    // month. The cast lets both branches of the conditional share one type.
                    return cellIndex == 0
                        ? new MonthCalendarWeekDaysAutomationProvider(root, monthIndex)
                        : (IRawElementProviderFragment)root.GetDayProvider(monthIndex, cellIndex - 1);
                case NavigateDirection.NextSibling:
                    return root.GetDayProvider(monthIndex, cellIndex + 1);
                default:
                    return null;
            }
        }

        public void SetFocus()
        {
            // Focusing a day selects it, which matches HasKeyboardFocus following the selected
            // date.
            Select();
        }

        public int Row
        {
            get { return cellIndex / 7; }
        }

        public int Column
        {
            get { return cellIndex % 7; }
        }

        public int RowSpan
        {
            get { return 1; }
        }

        public int ColumnSpan
        {
            get { return 1; }
        }

        public IRawElementProviderSimple ContainingGrid
        {
            get { return new MonthCalendarTableAutomationProvider(root, monthIndex); }
        }

        public bool IsSelected
        {
            // Only calendar days are compared, so a time of day on either value makes no
            // difference.
            get { return root.Model.SelectedDate.Date == Date.Date; }
        }

        public IRawElementProviderSimple SelectionContainer
        {
            get { return root; }
        }

        /// <summary>
        /// Adding to the selection replaces it with this date through Select, because the model
        /// holds a single SelectedDate.
        /// </summary>
        public void AddToSelection()
        {
            Select();
        }

        public void RemoveFromSelection()
        {
        }

        public void Select()
        {
            root.Model.SelectDate(Date);
        }

        public void Invoke()
        {
            Select();
        }
    }

    /// <summary>
    /// One of the calendar's navigation or today buttons, chosen by Kind. It sits directly under
    /// the root and supports only Invoke.
    /// </summary>
    [ComVisible(true)]
    public sealed class MonthCalendarButtonAutomationProvider
        : IRawElementProviderFragment,
          IRawElementProviderSimple,
          IInvokeProvider
    {
        private readonly MonthCalendarAutomationProvider root;

        internal MonthCalendarButtonAutomationProvider(
            MonthCalendarAutomationProvider root,
            MonthCalendarButtonKind kind)
        {
            this.root = root;
            Kind = kind;
        }

        internal MonthCalendarButtonKind Kind { get; private set; }

        public UiaRect BoundingRectangle
        {
            get
            {
                return RenriVel.Common.UI.Automation.Utils.ToUiaRect(GetBounds().ToScreenRectangle(root.Owner));
            }
        }

        public IRawElementProviderFragmentRoot FragmentRoot
        {
            get { return root; }
        }

        public ProviderOptions ProviderOptions
        {
            get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
        }

        public IRawElementProviderSimple HostRawElementProvider
        {
            get { return null; }
        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object GetPatternProvider(int patternId)
        {
            return patternId == InvokePatternIdentifiers.Pattern.Id ? this : null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.Button.Id;
            }

            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return GetName();
            }

            return null;
        }

        public int[] GetRuntimeId()
        {
            // Button ids are 6000 plus the kind's numeric value.
            return new[] { 3, 6000 + (int)Kind };
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.Parent:
                    return root;
                case NavigateDirection.PreviousSibling:
                    // Siblings come from the root's child list, one position before or after this
                    // button; what lies past either end is up to GetRootChild.
                    return root.GetRootChild(root.GetRootChildIndex(this) - 1);
                case NavigateDirection.NextSibling:
                    return root.GetRootChild(root.GetRootChildIndex(this) + 1);
                default:
                    return null;
            }
        }

        public void SetFocus()
        {
            root.Owner.Focus();
        }

        public void Invoke()
        {
            // Previous and Next move the view one step back or forward through the model, and
            // Today selects today's date; any other kind does nothing.
            switch (Kind)
            {
                case MonthCalendarButtonKind.Previous:
                    root.Model.Navigate(-1);
                    break;
                case MonthCalendarButtonKind.Next:
                    root.Model.Navigate(1);
                    break;
                case MonthCalendarButtonKind.Today:
                    root.Model.SelectToday();
                    break;
            }
        }

        private Rectangle GetBounds()
        {
            // Any kind other than Previous and Next falls through to the today button, and GetName
            // follows the same rule.
            switch (Kind)
            {
                case MonthCalendarButtonKind.Previous:
                    return root.Model.PreviousButtonBounds;
                case MonthCalendarButtonKind.Next:
                    return root.Model.NextButtonBounds;
                default:
                    return root.Model.TodayButtonBounds;
            }
        }

        private string GetName()
        {
            switch (Kind)
            {
                case MonthCalendarButtonKind.Previous:
                    return root.Model.PreviousButtonName;
                case MonthCalendarButtonKind.Next:
                    return root.Model.NextButtonName;
                default:
                    return root.Model.TodayButtonName;
            }
        }
    }

    internal static class MonthCalendarAutomationProviderExtensions
    {
        /// <summary>
        /// Converts a client rectangle of the control to screen coordinates by moving its location
        /// and keeping its size. A rectangle at (10, 20), in a control whose client origin is at
        /// screen (100, 200), becomes (110, 220) with the same size.
        /// </summary>
        internal static Rectangle ToScreenRectangle(this Rectangle rectangle, Control control)
        {
            // Empty input stays empty, and so does any rectangle when the control has no window
            // handle, so no screen position is worked out in that case.
            if (rectangle == Rectangle.Empty || !control.IsHandleCreated)
            {
                return Rectangle.Empty;
            }

            return new Rectangle(control.PointToScreen(rectangle.Location), rectangle.Size);
        }
    }
}
