/*
 * Fetches free/busy data for a set of mailto attendees from Microsoft Graph and converts it into
 * the schedule library's free/busy objects. The synchronous GetFreebusyInformation blocks on the
 * asynchronous worker. The worker turns the local query window into UTC, posts one getSchedule
 * request for all addresses, and maps each returned schedule to a Freebusy. Each Freebusy's
 * periods come from the schedule items, with Graph statuses translated to standard free/busy
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Protocols.MSGraph;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.TimeZone;
using Microsoft.Graph.Me.Calendar.GetSchedule;
using MsBody = Microsoft.Graph.Me.Calendar.GetSchedule.GetSchedulePostRequestBody;

namespace RenriVel.Protocols.MSGraph
{
	internal class FreeBusyInfo : IFreebusyInfo
	{
		#region Fields

		private readonly MSGraphAccount account;
		/// <summary>
		/// Only absolute mailto URIs among these are queried; URIs with other schemes are silently
		/// skipped when the request is built.
		/// </summary>
		private readonly Uri[] attendees;

		#endregion

		#region Constructors

		public FreeBusyInfo(MSGraphAccount account, Uri[] attendees)
		{
			this.account = account;
			this.attendees = attendees;
		}

		#endregion

		#region Methods

		public IEnumerable<IFreebusy> GetFreebusyInformation(
			DateTime startLocal,
			DateTime endLocal, string maskUid)
		{
			// Blocks the caller until the async work finishes; GetResult rethrows the original
			// exception instead of wrapping it in an AggregateException.
			return GetFreebusyInformationAsync(startLocal, endLocal, maskUid, CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult();
		}

		private async Task<IEnumerable<IFreebusy>> GetFreebusyInformationAsync(
			DateTime startLocal,
			DateTime endLocal,
			string maskUid,
			CancellationToken cancellationToken)
		{
			List<IFreebusy> results = new();

			// Without a Graph client no request is sent and the caller gets an empty sequence.
			if (account.GraphServiceClient == null)
			{
				return results;
			}

			// Include UTC version for iCalendar VFREEBUSY
			DateTime startUtc = TimeZoneConvert.ConvertTimeToUtc(startLocal, TimeZoneInfo.Local);
			// The UTC bounds become the overall range of each Freebusy, while the request itself
			// carries the local times tagged with the local zone.
			DateTime endUtc = TimeZoneConvert.ConvertTimeToUtc(endLocal, TimeZoneInfo.Local);

			// Create request
			MsBody body = new MsBody
			{
				Schedules = attendees
					.Where(a => a.IsAbsoluteUri && a.Scheme == "mailto")
					.Select(a => a.OriginalString[7..]).ToList(),
				StartTime = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(startLocal, TimeZoneInfo.Local),
				EndTime = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(endLocal, TimeZoneInfo.Local)
			};
			// The address list sent here drops the first seven characters of each URI, the mailto:
			// prefix, so each attendee goes out as its bare address.
			GetSchedulePostResponse response = await account.GraphServiceClient.Me.Calendar.GetSchedule
				.PostAsGetSchedulePostResponseAsync(body);

			// A missing response or value list yields an empty result rather than an error.
			if (response is null || response.Value is null)
			{
				return Array.Empty<IFreebusy>();
			}

			// Parse answer
			foreach (var sc in response.Value)
			{
				// Schedules without items or an id are dropped, so fewer Freebusy objects than
				// attendees can come back.
				if (sc.ScheduleItems is not null && sc.ScheduleId is not null)
				{
					RenriVel.Schedule.Freebusy.Freebusy freebusy = new (new Uri("mailto:" + sc.ScheduleId),
							startUtc, endUtc, sc.ScheduleItems.Select(s =>
							{
								var (start, startTimeZone) = FromMSGraphCommonConversion.ParseDateTimeTimeZone(s.Start, default);
								var (end, endTimeZone) = FromMSGraphCommonConversion.ParseDateTimeTimeZone(s.End, default);
								start = TimeZoneConvert.ConvertTimeToTimeZone(startTimeZone, start, TimeZoneInfo.Utc);
								end = TimeZoneConvert.ConvertTimeToTimeZone(endTimeZone, end, TimeZoneInfo.Utc);
								// Out-of-office and working-elsewhere both map to BusyUnavailable;
								// any status not listed becomes None.
								FreebusyType freebusyType = s.Status switch
								{
									Microsoft.Graph.Models.FreeBusyStatus.Free => new FreebusyType(StandardFreebusyType.Free),
									Microsoft.Graph.Models.FreeBusyStatus.Tentative => new FreebusyType(StandardFreebusyType.BusyTentative),
									Microsoft.Graph.Models.FreeBusyStatus.Busy => new FreebusyType(StandardFreebusyType.Busy),
									Microsoft.Graph.Models.FreeBusyStatus.Oof => new FreebusyType(StandardFreebusyType.BusyUnavailable),
									Microsoft.Graph.Models.FreeBusyStatus.WorkingElsewhere => new FreebusyType(StandardFreebusyType.BusyUnavailable),
									_ => new FreebusyType(StandardFreebusyType.None),
								};
								return new FreebusyPeriod(start, end, freebusyType);
							}));
					results.Add(freebusy);
				}
			}

			return results;
		}

		#endregion
	}
}
