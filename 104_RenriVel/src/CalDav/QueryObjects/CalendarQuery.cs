/*
 * A calendar query condition, constructed from any number of component queries.
 */
using RenriVel.Storage.Query;

namespace RenriVel.CalDav.QueryObjects
{
	public class CalendarQuery : QueryCondition
	{
		public CalendarQuery(params CompQuery[] query)
		{ }
	}
}
