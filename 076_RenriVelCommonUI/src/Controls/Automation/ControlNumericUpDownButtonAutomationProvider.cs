using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.Automation;

/// <summary>
/// Wraps a <see cref="ControlNumericUpDownButtonAutomationProvider"/> for each button of a <see cref="ControlNumericUpDown"/>.
/// </summary>
/// <remarks>
/// Instantiates a new instance of the <see cref="ControlNumericUpDownButtonAutomationProvider"/> class.
/// </remarks>
/// <param name="root">The <see cref="ControlNumericUpDownAutomationProvider"/> that owns the current buttons.</param>
/// <param name="direction">The direction used to navigate (increase or decrease).</param>
public class ControlNumericUpDownButtonAutomationProvider(ControlNumericUpDownAutomationProvider root, string direction) : IRawElementProviderFragment, IInvokeProvider
{
    /// <summary>
    /// The back-reference to the root supplies the owner control for bounds, focus and value
    /// changes, and is what Parent navigation returns.
    /// </summary>
    private readonly ControlNumericUpDownAutomationProvider root = root;
    /// <summary>
    /// Only "up" is tested; any other string, including "down", acts as the down button for bounds,
    /// runtime ID and Invoke.
    /// </summary>
    private readonly string direction = direction;

    #region IRawElementProviderFragment - Implementation

    /// <summary>
    /// Gets for .NET Framework 3.0 the attribute which describes an option for <see cref="IRawElementProviderSimple"/>.
    /// </summary>
    /// <value>The attribute which describes an option for <see cref="IRawElementProviderSimple"/>.</value>
    public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

    /// <summary>
    /// Gets the parent object provider only for an <see cref="T:System.Windows.Automation.Provider.IRawElementProviderSimple" /> instance that hosts child elements and for which the HWND is not equal to the HWND of its parent.
    /// </summary>
    /// <value>The parent object provider for an <see cref="T:System.Windows.Automation.Provider.IRawElementProviderSimple" /> instance, or null if the <see cref="T:System.Windows.Automation.Provider.IRawElementProviderSimple" /> does not host child elements with an HWND different from that of the parent.</value>
    public IRawElementProviderSimple? HostRawElementProvider => null;

    /// <summary>
    /// Gets a <see cref="UiaRect" /> structure that represents the bounding rectangle.
    /// </summary>
    /// <value>A <see cref="UiaRect" /> structure that represents the bounding rectangle.</value>
    public UiaRect BoundingRectangle
    {
        get
        {
            // The owner reports button rectangles in its own client coordinates, so the location
            // is shifted to screen coordinates before being returned.
            Rectangle rect = this.direction == "up" ? this.root.Owner.GetUpButtonRect() : this.root.Owner.GetDownButtonRect();
            rect = new Rectangle(this.root.Owner.PointToScreen(rect.Location), rect.Size);
            return rect.ToUiaRect();
        }
    }

    /// <summary>
    /// Gets the root object that is associated with the current object.
    /// </summary>
    /// <value>
    /// The root object that is associated with the current object.
    /// </value>
    public IRawElementProviderFragmentRoot FragmentRoot => this.root;

    /// <summary>
    /// Returns an <see cref="IRawElementProviderSimple"/> object specified by the propertyId.
    /// </summary>
    /// <param name="patternId">The property ID.</param>
    /// <returns>An <see cref="IRawElementProviderSimple"/> object or null if such property doesn't exist.</returns>
    [return: MarshalAs(UnmanagedType.IUnknown)]
    public object? GetPatternProvider(int patternId)
    {
        // Only the Invoke pattern is exposed, so clients can press the button but not read or set
        // a value through it.
        if (patternId == InvokePatternIdentifiers.Pattern.Id)
            return this;

        return null;
    }

    /// <summary>
    /// Returns the value for the passed attribute.
    /// </summary>
    /// <param name="propertyId">The property of the control to retrieve.</param>
    /// <returns>A value that is a bridge between a UI Automation property and the underlying Win32 implementation.</returns>
    public object? GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
        {
            return ControlType.Button.Id;
        }
        else if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
        {
            // The name is the raw direction string, so screen readers announce "up" or "down" as
            // given.
            return this.direction;
        }
        else if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
        {
            return false;
        }
        return null;
    }

    /// <summary>
    /// Navigate to create a more complete control tree.
    /// </summary>
    /// <param name="direction">The direction to navigate.</param>
    /// <returns>The <see cref="IRawElementProviderFragment"/> object whose relationship is specified by the <see cref="NavigateDirection"/>, or null if there is no object in that direction.</returns>
    public IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        // The two buttons form a two-item list under the root: "up" only has a next sibling and
        // "down" only has a previous one, both taken from the root's own child navigation.
        switch (direction)
        {
            case NavigateDirection.Parent: return this.root;
            case NavigateDirection.NextSibling: return (this.direction == "up") ? this.root.Navigate(NavigateDirection.LastChild) : null;
            case NavigateDirection.PreviousSibling: return (this.direction == "down") ? this.root.Navigate(NavigateDirection.FirstChild) : null;
            default: return null;
        }
    }

    /// <summary>
    /// Retrieves a runtime identifier.
    /// </summary>
    public int[] GetRuntimeId() => [3, (this.direction == "up") ? 1 : 2];

    /// <summary>
    /// Navigate to child elements that are hosted in another UI framework.
    /// </summary>
    /// <returns>A set of elements.</returns>
    public IRawElementProviderSimple[]? GetEmbeddedFragmentRoots() => null;

    /// <summary>
    /// Causes the UI Automation framework to set the focus on the underlying UI element.
    /// </summary>
    public void SetFocus()
    {
        // Both branches focus the owner control, since the buttons have no focus of their own.
        if (this.direction == "up")
        {
            this.root.Owner.Focus();
        }
        else
        {
            this.root.Owner.Focus();
        }
    }

    #endregion

    #region IInvokeProvider - Implementation

    /// <summary>
    /// Moves the value of the owner control up or down, depending on the button.
    /// </summary>
    public void Invoke()
    {
        // Each invoke moves the value by one step of the owner, the same as a click on that
        // button.
        if (this.direction == "up")
            this.root.Owner.MoveUp();
        else
            this.root.Owner.MoveDown();
    }

    #endregion
}
