namespace RenriVel.UI.Controls.Calendar
{
	/// <summary>
	/// The edge of an event that a resize drags in the week view: its start (top) or its end
	/// (bottom).
	/// </summary>
	public enum ResizeDirection
	{
		Up,
		Down
	}
}
