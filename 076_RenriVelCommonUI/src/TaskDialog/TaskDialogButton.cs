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

		public int ButtonId { get; set; }

		public string ButtonText { get; set; }
	}
}
