using System;
using VObject.Properties;
using VObject.CalendarParameters;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// An event attendee.
	/// </summary>
	public class Attendee : CalAddressProperty
	{
		/// <summary>
		/// Constructs an attendee
		/// </summary>
		/// <param name="address">The attendee's address value</param>
		public Attendee(Uri address)
			: base("ATTENDEE", address)
		{
		}

		/// <summary>
		/// Constructs an attendee
		/// </summary>
		/// <param name="parameters">The attendee's parameters</param>
		/// <param name="address">The attendee's address value</param>
		public Attendee(ParameterCollection parameters, Uri address)
			: base("ATTENDEE", parameters, address)
		{
		}

		/// <summary>
		/// Constructs an attendee from a value
		/// </summary>
		/// <param name="parameters">The attendee's parameters</param>
		/// <param name="value">The attendee value</param>
		public Attendee(ParameterCollection parameters, VObject.Values.Value value)
			: base("ATTENDEE", parameters, value)
		{
		}

		/// <summary>
		/// The attendee's type
		/// </summary>
		public CuType UserType
		{
			// Each getter returns null when the parameter is absent; the setters replace by name
			// so duplicates do not build up.
			get { return Parameters.Find<CuType>(); }
			// The name passed here must match the parameter's own name, or Find and Replace would
			// address different entries.
			set { Parameters.Replace("CUTYPE", value); }
		}

		/// <summary>
		/// The attendee's role in the event
		/// </summary>
		public Role Role
		{
			get { return Parameters.Find<Role>(); }
			set { Parameters.Replace("ROLE", value); }
		}

		/// <summary>
		/// The attendee's participation status
		/// </summary>
		public PartStat ParticipationStatus
		{
			get { return Parameters.Find<PartStat>(); }
			set { Parameters.Replace("PARTSTAT", value); }
		}

		/// <summary>
		/// Attendee RSVP
		/// </summary>
		public Rsvp Rsvp
		{
			get { return Parameters.Find<Rsvp>(); }
			set { Parameters.Replace("RSVP", value); }
		}

		/// <summary>
		/// Indicates whether this attendee is a member of a group
		/// </summary>
		public Member Member
		{
			get { return Parameters.Find<Member>(); }
			// MEMBER is stored as a single parameter; setting it replaces any earlier one rather
			// than adding to it.
			set { Parameters.Replace("MEMBER", value); }
		}

		/// <summary>
		/// An e-mail address of a user who has delegated scheduling duties to this attendee
		/// </summary>
		public DelegatedFrom DelegatedFrom
		{
			get { return Parameters.Find<DelegatedFrom>(); }
			// DELEGATED-FROM and DELEGATED-TO are kept as separate parameters; setting one leaves
			// the other untouched.
			set { Parameters.Replace("DELEGATED-FROM", value); }
		}

		/// <summary>
		/// An e-mail address of a user who this attendee has delegated scheduling duties to
		/// </summary>
		public DelegatedTo DelegatedTo
		{
			get { return Parameters.Find<DelegatedTo>(); }
			set { Parameters.Replace("DELEGATED-TO", value); }
		}
	}
}
