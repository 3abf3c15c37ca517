using System;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Defines a task.
	/// </summary>
	public class Task : ScheduleComponent
	{
		/// <summary>
		/// Initializes a new instance of the Task class.
		/// </summary>
		public Task() : base("VTODO") {}
		
		/// <summary>
		/// Loads a task from the CalendarStreamReader.
		/// </summary>
		/// <param name="reader">Reader.</param>
		/// <exception cref="ArgumentNullException">Argument was null.</exception>
		/// <exception cref="FormatException">Invalid data format occured.</exception>
		/// <exception cref="OverflowException">Overflow occured while parsing.</exception>
		public Task(CalendarStreamReader reader) : base("VTODO", reader) {}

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
		/// Gets or sets the due.
		/// </summary>
		public DateTime Due
		{
            get
            {
                return this.Properties.GetDateTimeValueProperty("DUE");
            }
            set
            {
                this.Properties.SetDateTimeValueProperty("DUE", value);
            }
		}
		
		/// <summary>
		/// Sets the due as date.
		/// </summary>
		public DateTime DueAsDate
		{
			set 
			{
				// Writes DUE as a date-only value, without time of day.
				this.Properties.SetDateValueProperty("DUE", value);
			}
		}
		
		/// <summary>
		/// Sets or gets the time zone of due.
		/// </summary>
		public string DueTzId
		{
			get
			{
				IProperty p = this.Properties.Find("DUE");
				// Null when there is no DUE or it carries no TZID.
				if(p == null) return null;
				return p.Parameters.GetParameterValueParameter("TZID");
			}
			set 
			{
				IProperty p = this.Properties.Find("DUE");
				// TZID needs a DUE to attach to, so one is created holding the current UTC time;
				// set Due afterwards for the intended value. Setting null removes TZID and leaves
				// DUE in place.
				if(p == null) 
				{
					p = new Property("DUE", new DateTimeValue(DateTime.UtcNow));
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
		
		/// <summary>
		/// Gets or sets the completed date and time.
		/// </summary>
		public DateTime Completed
		{
			get
			{
				return this.Properties.GetDateTimeValueProperty("COMPLETED");
			}
			set
			{
				this.Properties.SetDateTimeValueProperty("COMPLETED", value);
			}
		}
		
		/// <summary>
		/// Gets or sets the percentage completed.
		/// </summary>
		public int Percent
		{
			get
			{
				return this.Properties.GetIntegerValueProperty("PERCENT-COMPLETE");
			}
			set
			{
				this.Properties.SetIntegerValueProperty("PERCENT-COMPLETE", value);
			}
		}
		
		public override object Clone()
		{
			// Builds a fresh Task and clones every property and nested component into it.
			Task task = new Task();
			foreach(IProperty p in this.Properties)
			{
				task.Properties.Add((IProperty)p.Clone());
			}
			foreach(Component c in this.Components)
			{
				task.Components.Add((Component)c.Clone());
			}
			return task;
		}
	}
}
