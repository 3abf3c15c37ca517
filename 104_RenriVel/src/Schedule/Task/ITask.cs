namespace RenriVel.Schedule.Task
{
	using System;

	using RenriVel.Schedule.Recurrence;

	/// <summary>
	/// Describes a task-to-do
	/// </summary>
	public interface ITask : IScheduleObject
	{
		/// <summary>
		/// Gets or sets UTC date-time when the task-to-do was completed.
		/// </summary>
		DateTime Completed { get; set; }

		/// <summary>
		/// Gets or sets the refined status of the progress represented by the
		/// task-to-do.
		/// </summary>
		int PercentComplete { get; set; }
	}
}
