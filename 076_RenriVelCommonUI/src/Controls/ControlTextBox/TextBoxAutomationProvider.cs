using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.ControlTextBox;

/// <summary>
/// UI Automation element of a <see cref="ControlTextBox"/>: an edit control; its text ranges
/// (<see cref="TextRangeAutomationProvider"/>) name it as the element that encloses them.
/// </summary>
internal class TextBoxAutomationProvider : UiaSimpleControlBase<ControlTextBox>
{
    public TextBoxAutomationProvider(ControlTextBox owner) : base(owner, UiaControlTypeIds.UIA_EditControlTypeId)
    {
    }
}
