/*
 * Adds the Selection pattern to the month view provider, where the selection is the inclusive day
 * range from SelectedDateStart to SelectedDateEnd. Focus is reported as the provider for
 * SelectedDate, and other patterns fall back to the base calendar provider.
 */
using System;
using System.Collections.Generic;
using RenriVel.Common.UI.Automation;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.UI.Controls.Calendar.Automation;

internal class MonthCalendarViewAutomationProvider : CalendarViewAutomationProvider, ISelectionProvider {
    public MonthCalendarViewAutomationProvider(controlCalendar owner)
        : base(owner) {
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

    #region Selection provider members

    public bool CanSelectMultiple {
        get { return true; }
    }

    public bool IsSelectionRequired {
        get { return false; }
    }

    /// <summary>
    /// Returns null when either end of the range is unset. Otherwise it returns one day provider
    /// per date, both ends included. For example, a range from the 3rd to the 5th yields three
    /// providers.
    /// </summary>
    public IRawElementProviderSimple[] GetSelection() {
        if (Owner.SelectedDateStart == default || Owner.SelectedDateEnd == default) {
            return null;
        }

        List<IRawElementProviderSimple> selectedProviders = new List<IRawElementProviderSimple>();
        for (DateTime date = Owner.SelectedDateStart; date <= Owner.SelectedDateEnd; date = date.AddDays(1)) {
            CalendarDayAutomationProvider provider = GetProviderForDay(date);
            selectedProviders.Add(provider);
        }

        return selectedProviders.ToArray();
    }

    #endregion
}
