/*
 * Exposes ControlDisplayContact to UI Automation as a read-only pane. Its Name comes from
 * DisplayString, and its Value pattern returns PartStatus. All other patterns and properties fall
 * back to the base control provider.
 */
using RenriVel.Common.UI.Automation;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using λ = RenriVel.Resources.UI.Forms;

namespace RenriVel.UI.Controls.Automation;

public class ControlDisplayContactAutomationProvider
    : UiaSimpleControlBase<ControlDisplayContact>,
        IValueProvider {

    public ControlDisplayContactAutomationProvider(ControlDisplayContact control)
        : base(control, ControlType.Pane.Id) {
    }

    [return: MarshalAs(UnmanagedType.IUnknown)]
    public override object GetPatternProvider(int patternId) {
        return (patternId == ValuePatternIdentifiers.Pattern.Id
            ? this
            : base.GetPatternProvider(patternId));
    }

    public override object GetPropertyValue(int propertyId) {
        return (propertyId == AutomationElementIdentifiers.NameProperty.Id
            ? Owner.DisplayString
            : base.GetPropertyValue(propertyId));
    }

    #region IValueProvider interface members

    public void SetValue([MarshalAs(UnmanagedType.LPWStr)] string value) {
        // No-op
    }

    public string Value { get { return Owner.PartStatus; } }

    /// <summary>
    /// Reporting read-only matches SetValue ignoring its input.
    /// </summary>
    public bool IsReadOnly { get { return true; } }

    #endregion
}
