namespace RenriVel.Common.UI.Controls.DateTimePicker.Automation
{
	/// <summary>
	/// Specifies the type of navigation buttons to show in view mode.
	/// </summary>
	public enum MonthCalendarButtonKind
	{
		/// <summary>
		/// The previous button, which is shown in the top left corner.
		/// </summary>
		Previous,

		/// <summary>
		/// The next button, which is shown in the top right corner.
		/// </summary>
		Next,

		/// <summary>
		/// The today button.
		/// </summary>
		Today
	}
}
