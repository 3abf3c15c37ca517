using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Represents iCalendar (RFC 5545) root component and collection.
	/// </summary>
	/// <remarks>
	/// <example>
	/// Contains an example of creating and writing an <see cref="Event"/> using <see cref="Calendar"/>.
	/// <code>
	/// string oname = "eventfile.ics";
	/// using(FileStream stream = File.Create(oname))
	/// {
	/// 	//create the root component
	/// 	Calendar calendar = new Calendar();
	/// 	//define our event
	/// 	Event ev = new Event();
	/// 	//to which calendar to add event
	/// 	calendar.Components.Add(ev);
	/// 	//set properties
	/// 	ev.Summary.Text = "Last day of your life";
	/// 	ev.DateTimeStart.DateTimeValue = new DateTime(2008, 7, 4);
	/// 	//finish event, this is when we can be sure that calendar is finished
	/// 	calendar.ManageProperties();
	/// 	//write it to the stream
	/// 	calendar.Compose(stream);
	/// }
	/// </code>
	/// </example>
	/// </remarks>
	public sealed class Calendar : Component
	{
		/// <summary>
		/// Initializes a new instance of the Calendar class.
		/// </summary>
		public Calendar() : base("VCALENDAR") {}
		
		/// <summary>
		/// Initializes an instance of a Calendar.
		/// </summary>
		/// <param name="stream">
		/// A Stream to read from. Must have a valid VCALENDAR component, 
		/// or ArgumentNullException or FormatException is thrown.
		/// </param>
		public Calendar(Stream stream) : base("VCALENDAR")
		{			
			CalendarStreamReader reader = new CalendarStreamReader(stream);
			LoadCalendarComponent(reader);
		}
		
		/// <summary>
		/// Creates an instance of a Calendar.
		/// </summary>
		/// <param name="stream">
		/// A Stream to read from. Must have a valid VCALENDAR component, 
		/// or ArgumentNullException or FormatException is thrown.
		/// </param>
		/// <param name="encoding">
		/// Encoding that is expected in the stream.
		/// </param>
		public Calendar(Stream stream, Encoding encoding) : base("VCALENDAR")
		{			
			CalendarStreamReader reader = new CalendarStreamReader(stream, encoding);
			LoadCalendarComponent(reader);
		}

		
		/// <summary>
		/// The reader already drops empty lines, so this takes its first returned line. An empty
		/// stream gives null and, like any first line other than BEGIN:VCALENDAR, throws
		/// FormatException. The rest is loaded by LoadComponent.
		/// </summary>
		private void LoadCalendarComponent(CalendarStreamReader reader)
		{
			//skip all whitespace lines until we find line with BEGIN:VCALENDAR
			string line;
			do
			{
				line = reader.ReadLine();
			} while(line != null && line == String.Empty);
			
			//likely not a calendar stream!
			if(line == null || !line.StartsWith("BEGIN:VCALENDAR", StringComparison.OrdinalIgnoreCase))
			{
				throw new FormatException(String.Format(Resources.iCalendar_base.TheICalendarDoesnTHave, line));
			}
			
			this.LoadComponent(reader);
		}
		
		/// <summary>
		/// Known names get their own types; any other name, including X- components, is loaded as a
		/// plain Component.
		/// </summary>
		protected override Component CreateNestedComponent(string name, CalendarStreamReader reader)
		{
			switch(name)
			{
				case "VEVENT":
					return new Event(reader);
				case "VTODO":
					return new Task(reader);
				case "VTIMEZONE":
					return new TimeZone(reader);
				case "VFREEBUSY":
					return new Freebusy(reader);
				default:
					return new Component(name, reader);
			}
		}

		/// <summary>
		/// Writes this Calendar to the specified TextWriter.
		/// </summary>
		/// <remarks>
		/// This method always writes with \r\n line ending.
		/// </remarks>
		/// <param name="writer">TextWriter to write to.</param>
		/// <exception cref="ArgumentNullException">Argument was null.</exception>
		/// <exception cref="System.IO.IOException">An I/O error occured.</exception>
		/// <exception cref="ObjectDisposedException">TextWriter is closed.</exception>
		public override void Compose(TextWriter writer)
		{
			//"overwrite" prodID
			this.Properties.Remove("PRODID");
			this.Properties.Remove("VERSION");
			// Both were just removed, so output always carries this application's product id,
			// "-//" + product name + "/" + product version, and VERSION 2.0, whatever was read.
			this.Properties.SetTextValueProperty("PRODID", "-//" + System.Windows.Forms.Application.ProductName + "/" + System.Windows.Forms.Application.ProductVersion);
			this.Properties.SetTextValueProperty("VERSION", "2.0");
			// These properties are changed on the calendar itself and remain after Compose
			// returns.
			base.Compose(writer);
		}
		
		/// <summary>
		/// Gets the first <see cref="ScheduleComponent"/>.
		/// </summary>
		/// <returns>Event or Task or null.</returns>
		public ScheduleComponent GetFirstScheduleComponent()
		{
			// Null when the calendar holds no ScheduleComponent.
			return this.Components.OfType<ScheduleComponent>().FirstOrDefault();
		}
		
		/// <summary>
		/// Gets the specified TimeZone.
		/// </summary>
		/// <param name="tzId">TimeZone ID to search for.</param>
		/// <returns>TimeZone or null.</returns>
		public TimeZone GetTimeZone(string tzId)
		{
			foreach(Component c in this.Components)
			{
				TimeZone tz = c as TimeZone;
				// TZID is compared with ordinal, case-sensitive equality; the first match wins.
				if(tz != null && tz.TimeZoneId == tzId)
				{
					return tz;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the specified TimeZone.
		/// </summary>
		/// <param name="timeZone">TimeZone.</param>
		public void AddTimeZone(TimeZone timeZone)
		{
			foreach(Component c in this.Components)
			{
				TimeZone tz = c as TimeZone;
				// A time zone whose id is already present is not added again.
				if(tz != null && tz.TimeZoneId == timeZone.TimeZoneId)
				{
					return;
				}
			}
			// Inserted at the front so VTIMEZONE components are composed before the events and
			// tasks that refer to them.
			this.Components.Insert(0, timeZone);
		}
		
		public override object Clone()
		{
			// Every property and nested component is cloned, not shared.
			Calendar calendar = new Calendar();
			foreach(Property p in this.Properties)
			{
				calendar.Properties.Add(p.Clone() as IProperty);
			}
			foreach(Component c in this.Components)
			{
				calendar.Components.Add(c.Clone() as Component);
			}
			return calendar;
		}
		
		/// <summary>
		/// Gets all ScheduleComponents of this Calendar.
		/// </summary>
		public IEnumerable<ScheduleComponent> ScheduleComponents 
		{
			get 
			{
				return Components.OfType<ScheduleComponent>();
			}
		}
		
		public string Method 
		{
            get
            {
                return this.Properties.GetTextValueProperty("METHOD");
            }
            set
            {
				this.Properties.SetTextValueProperty("METHOD", value);
            }
		}
	}
}
