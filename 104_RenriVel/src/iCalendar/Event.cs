using System;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Represents iCalendar event.
	/// </summary>
	public class Event : ScheduleComponent
	{
		/// <summary>
		/// Initializes a new instance of the Event class.
		/// </summary>
		public Event() : base("VEVENT") {}
		
		/// <summary>
		/// Loads an event from the CalendarStreamReader.
		/// </summary>
		/// <param name="reader">Reader.</param>
		/// <exception cref="ArgumentNullException">Argument was null.</exception>
		/// <exception cref="FormatException">Invalid data format occured.</exception>
		/// <exception cref="OverflowException">Overflow occured while parsing.</exception>
		public Event(CalendarStreamReader reader) : base("VEVENT", reader) {}
		
		/// <summary>
		/// Only VALARM is built as a nested component; any other name yields null.
		/// </summary>
		protected override Component CreateNestedComponent(string name, CalendarStreamReader reader)
		{
			switch(name)
			{
				case "VALARM":
					return new Alarm(reader);
				default:
					return null;
			}
		}
		
		/// <summary>
		/// Gets or sets the end.
		/// </summary>
		public DateTime End
		{
            get
            {
                return this.Properties.GetDateTimeValueProperty("DTEND");
            }
            set
            {
                this.Properties.SetDateTimeValueProperty("DTEND", value);
            }
		}
		
		/// <summary>
		/// Sets the end as date.
		/// </summary>
		public DateTime EndAsDate
		{
			set 
			{
				// Writes DTEND as a date-only value, without time of day.
				this.Properties.SetDateValueProperty("DTEND", value);
			}
		}
		
		/// <summary>
		/// Sets or gets the time zone of end.
		/// </summary>
		public string EndTzId
		{
			get
			{
				IProperty p = this.Properties.Find("DTEND");
				// Null when there is no DTEND or it carries no TZID.
				if(p == null) return null;
				return p.Parameters.GetParameterValueParameter("TZID");
			}
			set 
			{
				IProperty p = this.Properties.Find("DTEND");
				// TZID needs a DTEND to attach to, so one is created holding the current UTC time;
				// set End afterwards for the intended value. Setting null removes TZID and leaves
				// DTEND in place.
				if(p == null) 
				{
					p = new Property("DTEND", new DateTimeValue(DateTime.UtcNow));
					this.Properties.Add(p);
				}
				p.Parameters.SetParameterValueParameter("TZID", value, true);
			}
		}
		
		/// <summary>
		/// Gets or sets the duration.
		/// </summary>
		public TimeSpan Duration
		{
			get
			{
				return this.Properties.GetDurationValueProperty("DURATION");
			}
			set
			{
				this.Properties.SetDurationValueProperty("DURATION", value);
			}
		}
		
		public string Transparency 
		{
			get 
			{
				return this.Properties.GetTextValueProperty("TRANSP");
                }
			set {
				this.Properties.SetTextValueProperty("TRANSP", value);
			}
		}
		
		public int OutlookBusyStatus
		{
			get
			{
				return this.Properties.GetIntegerValueProperty("X-OUTLOOK-BUSY-STATUS");
			}
			set
			{
				this.Properties.SetIntegerValueProperty("X-OUTLOOK-BUSY-STATUS", value);
			}
		}
		
		public override object Clone()
		{
			// Builds a fresh Event and clones every property and nested component into it.
			Event ev = new Event();
			foreach(IProperty p in this.Properties)
			{
				ev.Properties.Add((IProperty)p.Clone());
			}
			foreach(Component c in this.Components)
			{
				ev.Components.Add((Component)c.Clone());
			}
			return ev;
		}
	}
}
