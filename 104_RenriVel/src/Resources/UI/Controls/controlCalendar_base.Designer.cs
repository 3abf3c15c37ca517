namespace RenriVel.Resources.UI.Controls {
	// Plain strings: the first commit has no .resx for this resource class.
	public class controlCalendar_base {
		internal controlCalendar_base() {
		}

		public static string DueDate => "Due date";

		public static string EndDate => "End date";

		public static string EnterTitle => "Enter a title";

		public static string NewEvent => "New event";

		public static string None => "None";

		public static string ReminderTime => "Reminder time";

		public static string SortTasksBy => "Sort tasks by";

		public static string StartDate => "Start date";

		public static string Tasks => "Tasks";

		public static string TasksActive => "Tasks ({0} active)";

		public static string TasksActiveCompleted => "Tasks ({0} active, {1} completed)";

		public static string TypeANewTask => "Type a new task";
	}
}
