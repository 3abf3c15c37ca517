/*
 * Computes busy periods for a time window from the events in a folder. The query keeps events that
 * start no later than the window end and end no earlier than its start, comparing local bounds
 * where the time zone id is -2 and UTC bounds otherwise. The filtered events are expanded into
 * occurrences, and opaque ones not matching maskUid become busy periods in a single Freebusy
 * result. GetAccountFreebusyInfo applies the same logic over all items of an account and its child
 * accounts.
 */
using System;
using System.Collections.Generic;
using RenriVel.Schedule;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.Recurrence;
using RenriVel.Accounts;
using RenriVel.Storage.Query;
using RenriVel.Accounts.Mail;

namespace RenriVel.Storage.Application.Event
{
	public class FreebusyInfo : IFreebusyInfo
	{
		private EventItemCollection eventCollection;
		
		public FreebusyInfo(EventItemCollection eventCollection)
		{
			this.eventCollection = eventCollection;
		}

		#region IFreebusyInfo Members

		public IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid)
		{
			// Example: for a 09:00–10:00 window, an event from 08:30 to 09:15 passes both bounds,
			// while one starting at 10:30 fails the start bound.
			Folder filtered = eventCollection.Folder.CreateFilteredFolder(new QueryDefinition(new BooleanQuery(
				true,
				new BooleanQuery(false,
					new BooleanQuery(true,
						// e.startTzId == -2 AND e.startUtc <= endUtc
						new FieldQuery<string>("startTzId", "-2"),
						new DateQuery("startUtc", DateTime.MinValue, endLocal)
					),
					new BooleanQuery(true,
						// e.startTzId != -2 AND e.startUtc <= endUtc
						new NotQuery(
							new FieldQuery<string>("startTzId", "-2")
						),
						new DateQuery("startUtc", DateTime.MinValue, endLocal.ToUniversalTime())
					)
				),
				new BooleanQuery(false,
					new BooleanQuery(true,
						// e.endTzId == -2 AND e.endUtc >= startTimeUtc
						new FieldQuery<string>("endTzId", "-2"),
						new DateQuery("endUtc", startLocal, DateTime.MaxValue)
					),
					new BooleanQuery(true,
						// e.endTzId != -2 AND e.endUtc >= startTimeUtc
						new NotQuery(
							new FieldQuery<string>("endTzId", "-2")
						),
						new DateQuery("endUtc", startLocal.ToUniversalTime(), DateTime.MaxValue)
					)
				)
			)));
			List<IFreebusyPeriod> ret = new List<IFreebusyPeriod>();
			// Recurrences are expanded inside the window with a count limit of int.MaxValue and a
			// fresh occurrence cache.
			foreach (EventItem eventItem in RenriVel.Storage.Views.ScheduleItemCollectionView<EventItem>.GetExpandedItemList(filtered.EventItems,
				new TimeInterval[] { new TimeInterval(startLocal, endLocal) }, int.MaxValue, new Dictionary<EventItem, Dictionary<DateTime, EventItem>>()))
			{
				if (eventItem.Transparency == RenriVel.Schedule.ScheduleTransparency.Opaque
					&& eventItem.ComponentUid != maskUid)
				{
					ret.Add(new FreebusyPeriod(
						eventItem.StartUtc, eventItem.StartLocal,
						eventItem.EndUtc, eventItem.EndLocal,
						new FreebusyType(StandardFreebusyType.Busy)));
				}
			}

			return new Freebusy[] { 
				new Freebusy(new Uri("mailto:myself@invalid.invalid"),
						  startLocal.ToUniversalTime(), endLocal.ToUniversalTime(),
						  ret)
			};
		}

		public static IFreebusyInfo GetAccountFreebusyInfo(MailAccount account)
		{
			List<string> accountIds = new List<string>();
			accountIds.Add(account.Configuration.ConfigurationUID.ToString());
			// Only direct child accounts are added; their own children are not visited.
			foreach (IAccount child in account.Accounts)
				accountIds.Add(child.Configuration.ConfigurationUID.ToString());

			QueryDefinition all = new QueryDefinition(new ListQuery("account", accountIds), null, null);

			// Matches items whose account is any of the collected ids.
			return Folder.AllItems.CreateFilteredFolder(all).EventItems.FreebusyInformation;
		}

		#endregion
	}
}
