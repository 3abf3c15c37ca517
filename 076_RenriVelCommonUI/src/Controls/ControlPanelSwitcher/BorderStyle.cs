using System.ComponentModel;
using RenriVel.Common.UI.Design;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher;

/// <summary>
/// Describes a border style for each tab.
/// </summary>
[Flags]
[Editor(typeof(FlagEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
public enum BorderStyle
{
	/// <summary>
	/// No border should be shown.
	/// </summary>
	None = 0,

	/// <summary>
	/// Left border should be shown.
	/// </summary>
	Left = 1,

	/// <summary>
	/// Right border should be shown.
	/// </summary>
	Right = 2,

	/// <summary>
	/// Top border should be shown.
	/// </summary>
	Top = 4,

	/// <summary>
	/// Bottom border should be shown.
	/// </summary>
	Bottom = 8,
}
