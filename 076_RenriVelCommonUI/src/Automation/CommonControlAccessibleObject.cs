using System.Windows.Forms;

namespace RenriVel.Common.UI.Automation;

/// <summary>
/// Accessible object for a <see cref="Control"/> control.
/// </summary>
/// <seealso cref="Control.ControlAccessibleObject" />
public class CommonControlAccessibleObject(Control ownerControl) : Control.ControlAccessibleObject(ownerControl)
{

    /// <summary>
    /// Gets or sets the name of the control.
    /// </summary>
    /// <returns>The name of the control. The default is the control name.</returns>
    public override string Name
    {
        get
        {
            // With no owner the base name is used; otherwise the shared naming rules apply, so the
            // name agrees with the one reported by the UIA providers.
            if (Owner != null)
                return Utils.GetAccessibleControlName(Owner)!;

            return base.Name;
        }
        set
        {
            base.Name = value;
        }
    }
}
