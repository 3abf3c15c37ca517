/*
 * Subclasses that expose the base buttons' addState and removeState publicly, each followed by
 * Invalidate so the button repaints in its new state.
 */
using RenriVel.Common.UI.Controls.ControlToolStrip;
using ButtonState = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonState;

namespace RenriVel.ThemeEditor.UI.Controls
{
	public class ControlToolStripButtonWithState : ControlToolStripButton
	{
		public void AddState(ButtonState state)
		{
			addState(state);
			Invalidate();
		}

		public void RemoveState(ButtonState state)
		{
			removeState(state);
			Invalidate();
		}
	}

	public class ControlToolStripUnderlinedButtonWithState : ControlToolStripUnderlinedButton
	{
		public void AddState(ButtonState state)
		{
			addState(state);
			Invalidate();
		}

		public void RemoveState(ButtonState state)
		{
			removeState(state);
			Invalidate();
		}
	}
}
