namespace RenriVel.Common.UI.TaskDialog
{
	/// <summary>
	/// A custom button of a task dialog: the id that Show returns when it is clicked, and its text.
	/// </summary>
	public struct TaskDialogButton
	{
		public TaskDialogButton(int buttonId, string buttonText)
		{
			ButtonId = buttonId;
			ButtonText = buttonText;
		}

		/// <summary>
		/// A button that also offers a choice of further buttons in a drop-down: choosing one of
		/// <paramref name="dropDownItems"/> (id, text) returns its id.
		/// </summary>
		public TaskDialogButton(int buttonId, string buttonText, System.Collections.Generic.IList<System.Tuple<int, string>> dropDownItems)
			: this(buttonId, buttonText)
		{
			DropDownItems = dropDownItems;
		}

		public int ButtonId { get; set; }

		/// <summary>The choices the button offers in a drop-down; none when null or empty.</summary>
		public System.Collections.Generic.IList<System.Tuple<int, string>> DropDownItems { get; set; }

		public string ButtonText { get; set; }
	}
}
