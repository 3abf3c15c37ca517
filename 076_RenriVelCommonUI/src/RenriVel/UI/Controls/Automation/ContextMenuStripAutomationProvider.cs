/*
 * Exposes a ContextMenuStrip to UI Automation as a menu element that always reports keyboard
 * focus, passing every other property query to the base class.
 */
using System.Windows.Forms;
using RenriVel.Common.UI.Automation;

namespace RenriVel.UI.Controls.Automation;

public class ContextMenuStripAutomationProvider : UiaSimpleControlBase<ContextMenuStrip>
{
    /// <inheritdoc />
    public override object? GetPropertyValue(int propertyId)
    {
        if(propertyId == 30008) // UIA_HasKeyboardFocusPropertyId
        {
            // Answered without checking the menu's actual focus state.
            return true;
        }

        return base.GetPropertyValue(propertyId);
    }

    /// <inheritdoc />
    public ContextMenuStripAutomationProvider(ContextMenuStrip contextMenu) : base(contextMenu, UiaControlTypeIds.UIA_MenuControlTypeId) // 50009
    {
    }
}
