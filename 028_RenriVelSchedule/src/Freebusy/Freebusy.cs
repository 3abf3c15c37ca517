using RenriVel.Schedule.TimeZone;
using TimeZoneConverter;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;
using RenriVel.VObject.Values;
using VO=RenriVel.VObject;
using DateTime = System.DateTime;
using Uri = System.Uri;
using System;
using System.Collections.Generic;
using System.Linq;

// NOTE:
// RFC 6638 3.2.9:
// If the matched recipient also has a busy time service advertising
// free/busy information in the well-known DAV location [RFC6764], the
// calendar service can provide this information by use of a VFREEBUSY
// reply to the Schedule Outbox.  If this information is not available,
// the organizer's calendar service MUST reply to any free/busy request
// with a REPLY method containing a VFREEBUSY component that conveys the
// best approximation of the busy time of the attendee that is possible
// from the organizer's calendar user agent.  If no such Free/Busy
// information is available, the attendee's free/busy request MUST be
// responded to with a REPLY method containing a VFREEBUSY component
// with no FREEBUSY properties and a REQUEST-STATUS property of
// "2.0;Success".  This latter case indicates that no information is
// available about the attendee.  Otherwise, the REPLY method MUST
// contain a VFREEBUSY component that conveys the best information about
// busy time that is available from the organizer.  The VFREEBUSY
// component consists of the following properties:
//
//  - UID of the request;
//  - Contact information about the attendee;
//  - Start of the free/busy period;
//  - End of the free/busy period;
//  - One or more FREEBUSY properties indicating the attendee's
//    busy time;
//  - Optionally, one or more FREEBUSY properties indicating the
//    attendee's availability information;
//  - A REQUEST-STATUS property with the value "2.0;Success
//    Status description.", as well as other success or error codes
//    that are more applicable.
namespace RenriVel.Schedule.Freebusy
{
	public class Freebusy : IFreebusy
	{
		private Uri attendee;
		private DateTime startUtc;
		private DateTime endUtc;
		private List<IFreebusyPeriod> periods;
		private string requestStatus;

		public Freebusy(VO.CalendarComponents.FreeBusy clonedComponent)
		{
			// Falls back to a placeholder address when the component has no ATTENDEE, so Attendee
			// is never null.
			this.attendee = clonedComponent.Properties.Find<VO.CalendarProperties.Attendee>()?.Address ?? new Uri("mailto:nobody@invalid.invalid");
			// Both casts throw if the component lacks a start or end, so a VFREEBUSY without
			// DTSTART or DTEND cannot be wrapped.
			this.startUtc = (DateTime)clonedComponent.Start;
			this.endUtc = (DateTime)clonedComponent.End;

			var rs = clonedComponent.Properties.Find<RequestStatus>();
			if (rs != null)
			{
				// Rebuilds the REQUEST-STATUS value by joining its text parts with semicolons, for
				// example "2.0" and "Success" become "2.0;Success".
				this.requestStatus = string.Join(";", rs.Text);
			}
			else {
				// With no REQUEST-STATUS present, the success status is assumed, matching the
				// reply that means no information is available.
				this.requestStatus = "2.0;Success";
			}

			this.periods = new List<IFreebusyPeriod>();
			foreach (VO.CalendarProperties.FreeBusy freebusy in clonedComponent.Properties.FindAll<VO.CalendarProperties.FreeBusy>())
			{
				// A FREEBUSY property without FBTYPE counts as busy; unrecognised FBTYPE values
				// are kept as custom types rather than dropped.
				var fbType = freebusy.Type?.Value switch
				{
					"FREE" => new FreebusyType(StandardFreebusyType.Free),
					"BUSY" => new FreebusyType(StandardFreebusyType.Busy),
					"BUSY-UNAVAILABLE" => new FreebusyType(StandardFreebusyType.BusyUnavailable),
					"BUSY-TENTATIVE" => new FreebusyType(StandardFreebusyType.BusyTentative),
					null => new FreebusyType(StandardFreebusyType.Busy),
					_ => new FreebusyType(freebusy.Type!.Value)
				};
				// One FREEBUSY property may list several periods; each becomes its own entry
				// sharing the same type.
				foreach (Period period in freebusy.Periods)
				{
					// Periods given as start plus duration are turned into an explicit end; a
					// period with neither end nor duration throws here.
					this.periods.Add(new FreebusyPeriod(period.Start, period.End ?? (period.Start + period.Duration!.Value), fbType));
				}
			}
		}

		/// <summary>
		/// Defaults the request status to success.
		/// </summary>
		public Freebusy(Uri attendee, DateTime startUtc, DateTime endUtc, IEnumerable<IFreebusyPeriod> periods)
			: this(attendee, startUtc, endUtc, periods, "2.0;Success")
		{
		}

		/// <summary>
		/// Rejects null attendee, periods or status; start and end are taken as given, without
		/// checking their order.
		/// </summary>
		public Freebusy(Uri attendee, DateTime startUtc, DateTime endUtc, IEnumerable<IFreebusyPeriod> periods, string requestStatus)
		{
			if (attendee == null)
			{
				throw new ArgumentNullException(nameof(attendee));
			}
			if (periods == null)
			{
				throw new ArgumentNullException(nameof(periods));
			}
			if (requestStatus == null)
			{
				throw new ArgumentNullException(nameof(requestStatus));
			}
			this.attendee = attendee;
			this.startUtc = startUtc;
			this.endUtc = endUtc;
			// Copies the periods into a new list, so later changes to the caller's sequence do not
			// affect this instance.
			this.periods = new List<IFreebusyPeriod>(periods);
			this.requestStatus = requestStatus;
		}

		public Uri Attendee => this.attendee;

		public DateTime StartUtc => this.startUtc;

		public DateTime EndUtc => this.endUtc;

		public IEnumerable<IFreebusyPeriod> Periods => this.periods;

		public string RequestStatus => this.requestStatus;
	}
}
