/*
 * Parameter named RSVP that stores a boolean and renders it as TRUE or FALSE through Value.
 */
using System;

namespace VObject.CalendarParameters
{
	public class Rsvp : Parameter
	{
		public static Rsvp True = new Rsvp(true);
		public static Rsvp False = new Rsvp(false);

		private bool value;

		/// <summary>
		/// Accepts TRUE or FALSE in any letter case and throws FormatException for anything else; a
		/// null string fails at the Equals call.
		/// </summary>
		public Rsvp(string value) : base("RSVP")
		{
			if (value.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
			{
				this.value = true;
			}
			else if (value.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
			{
				this.value = false;
			}
			else
			{
				throw new FormatException();
			}
		}

		public Rsvp(bool value) : base("RSVP")
		{
			this.value = value;
		}

		public static implicit operator Rsvp(bool value)
		{
			return new Rsvp(value);
		}

		public static implicit operator bool(Rsvp rsvp)
		{
			// A null parameter converts to false.
			return rsvp != null ? rsvp.RsvpValue : false;
		}

		public override string Value
		{
			get { return value ? "TRUE" : "FALSE"; }
		}

		public bool RsvpValue
		{
			get { return value; }
		}
	}
}
