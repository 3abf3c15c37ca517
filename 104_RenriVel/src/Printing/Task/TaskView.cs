/*
 * Defines an abstract print view over a list of tasks. Setting its sort order hands the held list
 * to the matching TaskSorting routine.
 */
using RenriVel.Common.UI.Forms;
using RenriVel.Schedule.Task;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.Printing.Task
{
	public abstract class TaskView : PrintView<ITask>
	{
		protected SortParameter sortParam;

		public TaskView() : base() { }
		public TaskView(List<ITask> values) : base(values) { }
		/// <summary>
		/// The value is stored before sorting, so the getter returns it even for a parameter that
		/// reaches the default branch and leaves the list unchanged.
		/// </summary>
		public override SortParameter SortBy
		{
			get
			{
				return this.sortParam;
			}
			set
			{
				this.sortParam = value;
				switch (value)
				{
					default:
						break;
					case SortParameter.Start:
						TaskSorting.SortByStart(this.values);
						break;
					case SortParameter.Due:
						TaskSorting.SortByDue(this.values);
						break;
					case SortParameter.Percentage:
						TaskSorting.SortByPercentage(this.values);
						break;
					case SortParameter.Location:
						TaskSorting.SortByLocation(this.values);
						break;
					case SortParameter.Summary:
						TaskSorting.SortBySummary(this.values);
						break;
				}
			}
		}

	}
}
