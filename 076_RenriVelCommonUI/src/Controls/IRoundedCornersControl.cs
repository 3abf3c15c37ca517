namespace RenriVel.Common.UI.Controls;

/// <summary>
/// Implementation for a <see cref="ControlBase"/> with some paint extras like rounded corners
/// </summary>
public interface IRoundedCornersControl
{
	/// <summary>
	/// Gets or sets a value indicating whether rounded corners are allowed.
	/// </summary>
	/// <value>
	/// <c>true</c> if rounded corners are allowed; otherwise, <c>false</c>.
	/// </value>
	bool AllowRoundedCorners { get; set; }

	/// <summary>
	/// Gets or sets a value representing the radius of the control.
	/// </summary>
	/// <value>
	/// The size of the rounded corner radius.
	/// </value>
	int RoundedCornerRadius { get; set; }

}
