using System;

namespace RenriVel.Schedule.Attendee
{
	/// <summary>
	/// An attendee participation status.
	/// </summary>
	public class AttendeePartStatus
	{
		/// <summary>
		/// Either a standard status, or None with a custom status string. Strings are the decimal
		/// enum values, from "0" to "7".
		/// </summary>
		private StandardAttendeePartStatus partStatus;
		private string customPartStatus;

		/// <summary>
		/// Creates a new instance of the AttendeePartStatus class.
		/// </summary>
		/// <param name="partStatus">the backing part status.</param>
		public AttendeePartStatus( StandardAttendeePartStatus partStatus )
		{
			this.partStatus = partStatus;
		}

		/// <summary>
		/// Creates a new instance of the AttendeePartStatus class.
		/// </summary>
		/// <param name="customPartStatus">the backing part status for a custom status.</param>
		public AttendeePartStatus( string customPartStatus )
		{
			this.partStatus = StandardAttendeePartStatus.None;
			this.customPartStatus = customPartStatus;
		}
		
		/// <summary>
		/// Parses a string representation of an Attendee Participation Status.
		/// </summary>
		/// <param name="partStatusString">the string to parse.</param>
		/// <returns>the attendee participation.</returns>
		public static AttendeePartStatus FromString( string partStatusString )
		{
			// Exact text match on the digits "0" to "7". Anything else, including null, becomes a
			// custom status under None and keeps its text.
			switch (partStatusString)
			{
				case "0": return new AttendeePartStatus( StandardAttendeePartStatus.None );
				case "1": return new AttendeePartStatus( StandardAttendeePartStatus.NeedsAction );
				case "2": return new AttendeePartStatus( StandardAttendeePartStatus.Accepted );
				case "3": return new AttendeePartStatus( StandardAttendeePartStatus.Declined );
				case "4": return new AttendeePartStatus( StandardAttendeePartStatus.Tentative );
				case "5": return new AttendeePartStatus( StandardAttendeePartStatus.Delegated );
				case "6": return new AttendeePartStatus( StandardAttendeePartStatus.Completed );
				case "7": return new AttendeePartStatus( StandardAttendeePartStatus.InProcess );
				
				default: return new AttendeePartStatus( partStatusString );
			}
		}

		/// <summary>
		/// Gets a string representation of the attendee participation status.
		/// </summary>
		/// <returns>the attendee participation status string.</returns>
		public override String ToString()
		{
			if(partStatus == StandardAttendeePartStatus.None)
			{
				// For example, Declined prints "3", and a custom "x-maybe" prints as is. Each
				// output parses back to an equal value.
				return this.customPartStatus ?? ((int)this.partStatus).ToString();
			}
			return ((int)this.partStatus).ToString();
		}

		/// <summary>
		/// Gets the participation status of this attendee as
		/// <see cref="StandardAttendeePartStatus"/> object.
		/// </summary>
		public StandardAttendeePartStatus PartStatus
		{
			get { return this.partStatus; }
		}

		/// <summary>
		/// Gets the participation status for this attendee if it is
		/// a custom attendee participation status.
		/// </summary>
		public string CustomPartStatus
		{
			get
			{
				return this.customPartStatus;
			}
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="AttendeePartStatus"/> objects are equal.
		/// </summary>
		/// <param name="obj">the object to determine whether it is equal to this object.</param>
		/// <returns><c>true</c> for equal; otherwise <c>false</c>.</returns>
		public override bool Equals( Object obj )
		{
			AttendeePartStatus ars = obj as AttendeePartStatus;
			if ( ars != null ) {
				// Two custom statuses differ when their text differs, even though their hash codes
				// are the same.
				return this.PartStatus == ars.PartStatus && this.CustomPartStatus == ars.CustomPartStatus;
			}
			return base.Equals( obj );
		}
		
		/// <summary>
		/// Gets a hash code based on the <see cref="AttendeePartStatus.PartStatus"/> property.
		/// </summary>
		/// <returns>the hash code.</returns>
		public override int GetHashCode()
		{
			// Hashes only the standard status, so every custom status shares the hash of None.
			// This still agrees with Equals, because equal values always have the same status.
			return this.PartStatus.GetHashCode();
		}

	}
}
