using System.Drawing;

namespace RenriVel.Common.UI.Controls;

/// <summary>
/// Provides exposable properties form input control.
/// </summary>
public interface IInputControl
{
	/// <summary>
	/// Border color of control when the control is focused.
	/// </summary>
	Color FocusedBorderColor { get; set; }

	/// <summary>
	/// Border color of control when the control is unfocused.
	/// </summary>
	Color UnfocusedBorderColor { get; set; }

	/// <summary>
	/// Placeholder text of control.
	/// </summary>
	string PlaceholderText { get; set; }


	/// <summary>
	/// Placeholder text color of control.
	/// </summary>
	Color PlaceholderColor { get; set; }
}
