using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.Utils
{
	/// <summary>
	/// Date intervals for the agenda (task due presets): the future local-date groups of the data grid,
	/// each ending at its upper boundary, with the open-ended "no date" group last.
	/// </summary>
	public static class DateTimeGroupUtils
	{
		/// <summary>
		/// Today, tomorrow, the rest of the week by day name, next week and in two weeks, then a group
		/// with no upper boundary (no date). With includePast the past groups (in the past, yesterday)
		/// come first.
		/// </summary>
		public static IList<DataGridGroupInterval> GetGroupIntervalsForAgenda(bool includePast)
		{
			DateTime today = DateTime.Today;
			List<DataGridGroupInterval> intervals = DataGridGroup.GetGroupIntervalsForFutureLocalDate()
				.Where(i => i.UpperBoundary is DateTime d && d >= (includePast ? today.AddDays(-1) : today.AddDays(1)))
				.ToList();
			intervals.Add(new DataGridGroupInterval(null, Resources.UI.Controls_base.NoDate));
			return intervals;
		}
	}
}
