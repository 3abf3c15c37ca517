using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.Common.UI.Automation;

/// <summary>
/// Represents the base class for a basic control host automation provider.
/// </summary>
/// <typeparam name="T">The type of the control to automate.</typeparam>
/// <seealso cref="UiaSimpleControlBase{T}" />
/// <seealso cref="IRawElementProviderFragmentRoot" />
[ComVisibleAttribute(true)]
public abstract class UiaRootControlBase<T> : UiaSimpleControlBase<T>, IRawElementProviderFragmentRoot where T : Control
{
	/// <summary>
	/// Gets a <see cref="UiaRect" /> structure that represents the bounding rectangle.
	/// </summary>
	/// <value>A <see cref="UiaRect" /> structure that represents the bounding rectangle.</value>
	public UiaRect BoundingRectangle
	{
		get
		{
			// An empty rectangle is reported once disposed or before the handle exists, because
			// PointToScreen needs a handle; otherwise the control's client origin is mapped to
			// screen coordinates with its full size.
			return (IsDisposed || !Owner!.IsHandleCreated ? Rectangle.Empty : new Rectangle(Owner.PointToScreen(Point.Empty), Owner.Size)).ToUiaRect();
		}
	}

	/// <summary>
	/// Retrieves the fragment root element.
	/// </summary>
	/// <value>The fragment root element for this provider.</value>
	public IRawElementProviderFragmentRoot FragmentRoot => this;

	/// <summary>
	/// Returns the top-level element in the UI Automation tree containing the specified screen coordinates, or root if the coordinates are not within the fragment.
	/// </summary>
	/// <param name="x">The x-coordinate.</param>
	/// <param name="y">The y-coordinate.</param>
	/// <returns>If successful, returns the element containing the specified coordinates, or root if the coordinates are not within the boundary element.</returns>
	public virtual IRawElementProviderFragment? ElementProviderFromPoint(double x, double y)
	{
		return null;
	}

	/// <summary>
	/// Retrieves child elements of the UI Automation element that are also fragment roots and are hosted in a different element.
	/// </summary>
	/// <returns>A set of elements.</returns>
	public virtual IRawElementProviderSimple[]? GetEmbeddedFragmentRoots()
	{
		return null;
	}

	/// <summary>
	/// Retrieves the element in the fragment returned by the <see cref="M:System.Windows.Automation.Provider.IRawElementProviderFragmentRoot.ElementProviderFromPoint(System.Double,System.Double)" /> method that currently has keyboard input focus.
	/// </summary>
	/// <returns>The top-level element within the fragment root that contains the observed UI element that has keyboard-focus, or that should receive keyboard focus.</returns>
	public virtual IRawElementProviderFragment? GetFocus()
	{
		return null;
	}

	/// <summary>
	/// Retrieves a runtime identifier.
	/// </summary>
	public int[]? GetRuntimeId()
	{
		// A null runtime ID leaves UIA to build one from the host window.
		return null;
	}

	/// <summary>
	/// Navigates to a specified UI Automation element.
	/// </summary>
	/// <param name="direction">A value from the NavigateDirection enumeration that specifies the direction in which to move (parent, child, sibling, etc.).</param>
	/// <returns>If successful, returns this provider; otherwise, returns null if no further navigation is possible in the specified direction.</returns>
	public virtual IRawElementProviderFragment? Navigate(NavigateDirection direction)
	{
		return null;
	}

	/// <summary>
	/// Sets the keyboard input focus on the target element.
	/// </summary>
	public virtual void SetFocus()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="UiaRootControlBase{T}" /> class.
	/// </summary>
	/// <param name="owner">Value that indicates the owner of this instance.</param>
	/// <param name="controlType">Value that indicates the control type descriptor.</param>
	public UiaRootControlBase(T owner, int controlType) : base(owner, controlType)
	{
	}
}
