using System;

namespace RenriVel.Schedule.Attendee
{
	/// <summary>
	/// An attendee type.
	/// </summary>
	public class AttendeeType
	{
		/// <summary>
		/// Either a standard type, or None with a custom type string. Strings are the decimal enum
		/// values, such as "4" for Room.
		/// </summary>
		private StandardAttendeeType type;
		private string customType;

		/// <summary>
		/// Creates a new instance of the <see cref="AttendeeType"/> class.
		/// </summary>
		/// <param name="type">the backing type.</param>
		public AttendeeType( StandardAttendeeType type )
		{
			this.type = type;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="AttendeeType"/> class.
		/// </summary>
		/// <param name="customType">the backing type for a custom type.</param>
		public AttendeeType( string customType )
		{
			this.type = StandardAttendeeType.None;
			this.customType = customType;
		}
		
		/// <summary>
		/// Parses a string representation of an Attendee Type.
		/// </summary>
		/// <param name="typeString">the string to parse.</param>
		/// <returns>the attendee type.</returns>
		public static AttendeeType FromString( string typeString )
		{
			// Matching is exact text; "5" maps to the standard Unknown type, not to a custom type.
			switch (typeString)
			{
				case "0": return new AttendeeType( StandardAttendeeType.None );
				case "1": return new AttendeeType( StandardAttendeeType.Individual );
				case "2": return new AttendeeType( StandardAttendeeType.Group );
				case "3": return new AttendeeType( StandardAttendeeType.Resource );
				case "4": return new AttendeeType( StandardAttendeeType.Room );
				case "5": return new AttendeeType( StandardAttendeeType.Unknown );
				// Unmatched text, including null, becomes a custom type with its case kept.
				default: return new AttendeeType( typeString );
			}
		}

		/// <summary>
		/// Gets a string representation of the attendee type.
		/// </summary>
		/// <returns>the attendee type string.</returns>
		public override String ToString()
		{
			if(type == StandardAttendeeType.None)
			{
				// With no custom string, a None type prints as "0", and "0" parses back to the
				// same value.
				return this.customType ?? ((int)this.type).ToString();
			}
			return ((int)this.type).ToString();
		}

		/// <summary>
		/// Gets the type of this attendee.
		/// </summary>
		public StandardAttendeeType Type
		{
			get { return this.type; }
		}

		/// <summary>
		/// Gets the type for this attendee if it is a custome attendee type.
		/// </summary>
		public string CustomType
		{
			get
			{
				return this.customType;
			}
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="AttendeeType"/> objects are equal.
		/// </summary>
		/// <param name="obj">the object to determine whether it is equal to this object.</param>
		/// <returns><c>true</c> for equal; otherwise <c>false</c>.</returns>
		public override bool Equals( Object obj )
		{
			AttendeeType at = obj as AttendeeType;
			if ( at != null ) {
				return this.Type == at.Type && this.CustomType == at.CustomType;
			}
			return base.Equals( obj );
		}
		
		/// <summary>
		/// Gets a hash code based on the <see cref="AttendeeType.Type"/> and <see cref="AttendeeType.CustomType"/> properties.
		/// </summary>
		/// <returns>the hash code.</returns>
		public override int GetHashCode()
		{
			// Combines the kind and the custom string, matching the fields that Equals compares.
			return this.Type.GetHashCode() | (this.CustomType == null ? 0 : this.CustomType.GetHashCode());
		}
	}
}
