/*
 * Names a line's place in a block: first, middle, last, single.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
	public enum LineType
	{
		First,
		Middle,
		Last,
		Single
	}
}
