/*
 * Scroll event kinds in WinForms ScrollEventType order, plus ScrollWheel last.
 */
namespace RenriVel.Common.UI.Controls.ControlScrollbar
{
	public enum ScrollEventTypeEx
	{
		SmallDecremen,
		SmallIncrement,
		LargeDecrement,
		LargeIncrement,
		ThumbPosition,
		ThumbTrack,
		First,
		Last,
		EndScroll,
		ScrollWheel
	}
}
