namespace RenriVel.Schedule.Freebusy
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using RenriVel.iCalendar;

	/// <summary>
	/// Provides Free/Busy information about all attendees of an event.
	/// </summary>
	public interface IFreebusyInfo
	{
		/// <summary>
		/// Retrieves freebusy information from attendees.
		/// </summary>
		/// <param name="startLocal"></param>
		/// <param name="endLocal"></param>
		/// <returns></returns>
		IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid);
	}
	
	/// <summary>
	/// Freebusy information.
	/// </summary>
	public interface IFreebusy
	{
		/// <summary>
		/// Gets who this information belongs to.
		/// </summary>
		Uri Attendee { get; }

		/// <summary>
		/// Gets start of freebusy period, this information describes.
		/// </summary>
		DateTime StartUtc { get; }
		

		/// <summary>
		/// Gets end of freebusy period, this information describes.
		/// </summary>
		DateTime EndUtc { get; }

		/// <summary>
		/// Gets freebusy periods.
		/// </summary>
		IEnumerable<IFreebusyPeriod> Periods { get; }

		/// <summary>
		/// Gets status of request.
		/// </summary>
		/// <remarks>
		/// Request statuses:
		/// 0 must be supported
		/// 1 must be supported
		/// 2 not understood (pre-condition)
		/// 2 not recognized (post-condition)
		/// 3 short form error
		/// 4 long format error
		/// 5.0 invalid calendar component type (e.g. VEVENT, VTODO).
		/// Freebusy request is not defined for this kind of scheduling operation
		/// 5.1 specified attendee was not found within request users middle layer.
		/// 5.2 specified/supported scope is not supported. Used by http where SCOPE is not specified
		/// 5.3 refers to fact that the system is unable to supply calendar users data due to privacy
		/// compliants.
		/// </remarks>
		string RequestStatus { get; }
	}

	/// <summary>
	/// Freebusy period. Can represent free, or busy period.
	/// </summary>
	public interface IFreebusyPeriod
	{
		/// <summary>
		/// Gets freebusy period interval in UTC.
		/// </summary>
		DateTime StartUtc { get;}

		/// <summary>
		/// Gets freebusy period interval in UTC.
		/// </summary>
		DateTime EndUtc { get; }

		/// <summary>
		/// Gets freebusy period interval start converted to local time.
		/// </summary>
		DateTime StartLocal { get; }

		/// <summary>
		/// Gets freebusy period interval end converted to local time.
		/// </summary>
		DateTime EndLocal { get; }

		/// <summary>
		/// Gets freebusy type of period (free, busy, etc.).
		/// </summary>
		/// <remarks>
		/// Only items Free and Busy (StandardFreebusyType.Free, StandardFreebusyType.Busy) must be supported.
		/// </remarks>
		FreebusyType Type { get; }
	}

	/// <summary>
	/// Describes group of free and busy data.
	/// </summary>
	public enum StandardFreebusyType
	{
		/// <summary>
		/// Not specified
		/// </summary>
		None,
		/// <summary>
		/// Free time
		/// </summary>
		Free,
		/// <summary>
		/// Busy
		/// </summary>
		Busy,
		/// <summary>
		/// Busy, not available, or attendee is not available
		/// </summary>
		BusyUnavailable,
		/// <summary>
		/// Tentatively busy time
		/// </summary>
		BusyTentative,
	}
}
