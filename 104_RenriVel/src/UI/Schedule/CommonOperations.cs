using System.Windows.Forms;
using RenriVel.Schedule.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Schedule
{
	/// <summary>
	/// Operations on events and tasks that the desktop windows share.
	/// </summary>
	public static partial class CommonOperations
	{
		/// <summary>
		/// Opens the item in its window: an event in the event window, a task in the task window.
		/// </summary>
		public static void ShowEditScheduleObjectDialog(IWin32Window owner, object scheduleObject)
		{
			ShowEditScheduleObjectDialog(scheduleObject);
		}

		/// <summary>
		/// Opens the item in its window: an event in the event window, a task in the task window.
		/// </summary>
		public static void ShowEditScheduleObjectDialog(object scheduleObject)
		{
			switch (scheduleObject)
			{
				case TaskItem task:
					formTask.ShowTaskForm(task);
					break;
				case IEvent evnt:
					formEvent.ShowEventForm(evnt);
					break;
			}
		}
	}
}
