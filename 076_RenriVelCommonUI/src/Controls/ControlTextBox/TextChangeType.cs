/*
 * Records what caused a text change: drag-drop, key press, other.
 */
namespace RenriVel.Common.UI.Controls.ControlTextBox
{
	public enum TextChangeType
	{
		DragDrop,
		KeyPress,
		Other
	}
}
