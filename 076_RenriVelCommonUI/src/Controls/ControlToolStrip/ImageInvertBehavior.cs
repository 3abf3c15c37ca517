using System;
using System.ComponentModel;
using System.Drawing.Design;

using RenriVel.Common.UI.Design;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Flags, so several states can trigger inversion together; the editor lets designers tick each
	/// state.
	/// </summary>
	[Editor(typeof(FlagEnumEditor), typeof(UITypeEditor))]
	[Flags]
	public enum ImageInvertBehavior
	{
		Never = 0,
		InvertNormal = 1,
		InvertOnMouseOver = 2,
		InvertIfPressed = 4,
		InvertIfChecked = 8,
		InvertIfDisabled = 16,
		/// <summary>
		/// Always combines all five state bits (31); add any new state bit here as well.
		/// </summary>
		Always = InvertNormal | InvertOnMouseOver | InvertIfPressed | InvertIfChecked | InvertIfDisabled,
		/// <summary>
		/// Not a state bit: a disabled button draws its image as it is instead of greyed out.
		/// </summary>
		NoDisabledImage = 32
	}
}
