/*
 * Exposes a ControlDataGrid to UI Automation as a List control type.
 */
using System.Windows.Automation;

namespace RenriVel.Common.UI.Controls.ControlDataGrid.Automation;

public class ControlDataGridListAutomationProvider(ControlDataGrid owner) : ControlDataGridBaseAutomationProvider(owner, ControlType.List)
{
}
