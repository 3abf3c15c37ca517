using System;

namespace RenriVel.Schedule.Attendee
{
	/// <summary>
	/// An attendee role.
	/// </summary>
	public class AttendeeRole
	{
		/// <summary>
		/// Either a standard role, or None with a custom role string. Strings are the decimal enum
		/// values, not names.
		/// </summary>
		private StandardAttendeeRole role;
		private string customRole;

		/// <summary>
		/// Creates a new instance of the <see cref="AttendeeRole"/> class.
		/// </summary>
		/// <param name="role">the backing role.</param>
		public AttendeeRole( StandardAttendeeRole role )
		{
			this.role = role;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="AttendeeRole"/> class.
		/// </summary>
		/// <param name="customRole">the backing role for a custom role.</param>
		public AttendeeRole( string customRole )
		{
			this.role = StandardAttendeeRole.None;
			this.customRole = customRole;
		}
		
		/// <summary>
		/// Parses a string representation of an Attendee Role.
		/// </summary>
		/// <param name="roleString">the string to parse.</param>
		/// <returns>the attendee role.</returns>
		public static AttendeeRole FromString( string roleString )
		{
			// Matching is exact text. Any other text, including null or " 1", becomes a custom
			// role under None.
			switch (roleString)
			{
				case "0": return new AttendeeRole( StandardAttendeeRole.None );
				case "1": return new AttendeeRole( StandardAttendeeRole.Chair );
				case "2": return new AttendeeRole( StandardAttendeeRole.RequiredParticipant );
				case "3": return new AttendeeRole( StandardAttendeeRole.OptionalParticipant );
				case "4": return new AttendeeRole( StandardAttendeeRole.NonParticipant );
				// A custom role keeps its original case, unlike the schedule class.
				default: return new AttendeeRole( roleString );
			}
		}

		/// <summary>
		/// Gets a string representation of the attendee role.
		/// </summary>
		/// <returns>the attendee role string.</returns>
		public override String ToString()
		{
			if(role == StandardAttendeeRole.None)
			{
				// For example, a custom role "x-lead" prints as "x-lead", while a plain None
				// prints as "0". Either way, FromString reads the output back to an equal value.
				return this.customRole ?? ((int)this.role).ToString();
			}
			return ((int)this.role).ToString();
		}

		/// <summary>
		/// Gets the role of this attendee.
		/// </summary>
		public StandardAttendeeRole Role
		{
			get { return this.role; }
		}

		/// <summary>
		/// Gets the role for this attendee if it is a custome attendee role.
		/// </summary>
		public string CustomRole
		{
			get
			{
				return this.customRole;
			}
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="AttendeeRole"/> objects are equal.
		/// </summary>
		/// <param name="obj">the object to determine whether it is equal to this object.</param>
		/// <returns><c>true</c> for equal; otherwise <c>false</c>.</returns>
		public override bool Equals( Object obj )
		{
			AttendeeRole ar = obj as AttendeeRole;
			if ( ar != null ) {
				return this.Role == ar.Role && this.CustomRole == ar.CustomRole;
			}
			return base.Equals( obj );
		}
		
		/// <summary>
		/// Gets a hash code for the attendee role.
		/// </summary>
		/// <returns>the hash code.</returns>
		public override int GetHashCode()
		{
			if (this.customRole != null)
			{
				// Bitwise OR sets extra bits and clusters hash values. Any change must still agree
				// with Equals.
				return this.Role.GetHashCode() | this.customRole.GetHashCode();
			}
			
			return this.Role.GetHashCode();
		}

	}
}
