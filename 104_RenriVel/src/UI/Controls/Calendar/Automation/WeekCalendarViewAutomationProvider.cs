/*
 * Adds the Selection pattern to the week view provider, reporting single selection and no selected
 * elements. Focus is the provider for SelectedDate. The first and last children are the providers
 * for the view's start and end dates.
 */
using RenriVel.Common.UI.Automation;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.UI.Controls.Calendar.Automation;

internal class WeekCalendarViewAutomationProvider : CalendarViewAutomationProvider, ISelectionProvider {
    public WeekCalendarViewAutomationProvider(controlCalendar owner) : base(owner) {
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
    public override object GetPatternProvider(int patternId) {
        return patternId is UIAutomationPatternIDs.SelectionPattern
            ? this
            : base.GetPatternProvider(patternId);
    }

    public override IRawElementProviderFragment GetFocus() {
        return GetProviderForDay(Owner.SelectedDate);
    }

    public override IRawElementProviderFragment Navigate(NavigateDirection direction) {
        return direction switch {
            NavigateDirection.FirstChild => GetProviderForDay(GetStartDateTime()),
            NavigateDirection.LastChild => GetProviderForDay(GetEndDateTime()),
            _ => null
        };
    }

    #region Selection provider members

    public bool CanSelectMultiple {
        get { return false; }
    }

    public bool IsSelectionRequired {
        get { return false; }
    }

    /// <summary>
    /// Null means no elements are reported as selected in week view.
    /// </summary>
    public IRawElementProviderSimple[] GetSelection() {
        return null;
    }

    #endregion
}
