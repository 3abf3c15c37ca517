/*
 * Flag set of button states where MouseOver|MouseDown gives 3, Default 0.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
    [Flags]
	public enum ButtonState
	{
        Default = 0,
		MouseOver = 1,
        MouseDown = 2
	}
}
