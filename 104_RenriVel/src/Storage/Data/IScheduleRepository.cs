/*
 * Declares storage for schedule items, their attendees and named binary properties, and lets
 * schedule items be categorized.
 */
using System.Collections.Generic;
using RenriVel.Schedule.Attendee;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Views;
using RenriVel.Storage.Query;
using RenriVel.Storage.Application.Schedule;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Storage interface for <see cref="ScheduleItem"/> schedule instances.
	/// </summary>
	public interface IScheduleRepository : IRepository<IScheduleRepositoryItem>, ICategoriesItemRepository<IScheduleRepositoryItem>
	{
		/// <summary>
		/// Returns the added attendees, and targetList receives them as well.
		/// </summary>
		IEnumerable<Attendee> AddAttendee(IScheduleRepositoryItem parentItem, IEnumerable<Attendee> items, List<Attendee> targetList);

		List<Attendee> LoadAttendees(IScheduleRepositoryItem parentItem);

		void ModifyAttendee(IScheduleRepositoryItem parentItem, IEnumerable<Attendee> items, IEnumerable<string> propertyNames);

		/// <summary>
		/// Properties are raw byte arrays keyed by item oid and property name, with no separate
		/// property id as in the contact repository.
		/// </summary>
		byte[] LoadProperty(ulong itemId, string propertyName);

		void StoreProperty(ulong itemId, string propertyName, byte[] propertyData);
	}
}
