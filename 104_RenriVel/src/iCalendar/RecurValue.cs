/*
 * Converts an iCalendar recurrence rule between its text form, such as
 * FREQ=WEEKLY;COUNT=4;BYDAY=MO,WE, and an IRecurrenceRule object. CacheValue reads the stored text
 * into a RecurrenceRuleComposer held in the rule field, and ComposeData rebuilds the text from
 * that rule. Data, Compose, Equals, GetHashCode and Clone all work from the rebuilt text rather
 * than the text first supplied, so output is normalized: keys come out in a fixed order and
 * default values are left out. The private helpers turn integer lists and weekday codes to and
 * from text.
 */
using System;
using System.Text;
using RenriVel.Resources.iCalendar;
using RenriVel.Schedule.Recurrence;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Represents recurrence property.
	/// </summary>
	public sealed class RecurValue : Value
	{
		/// <summary>
		/// The parsed or supplied rule that ComposeData reads from; Data, Compose and equality all
		/// depend on it.
		/// </summary>
		private IRecurrenceRule rule;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the RecurValue class.
		/// </summary>
		/// <param name="rule">Recurrence rule.</param>
		public RecurValue(IRecurrenceRule rule)
		{
			// The given rule is wrapped in a RecurrenceRuleComposer with a null recurring item
			// rather than stored directly.
			this.rule = new RecurrenceRuleComposer((IRecurringItem)null, rule);
		}
		
		/// <summary>
		/// Initializes a new RecurValue.
		/// </summary>
		/// <param name="data">
		/// A string value. Must not be a null reference and must have a valid
		/// format as specified by RFC 2445, or FormatException is thrown.
		/// </param>
		public RecurValue(string data) : base(data) {}

		#endregion
		
		#region Public virtual properties		
		
		/// <summary>
		/// Gets or sets the Data of this object.
		/// </summary>
		public override string Data 
		{
			set
			{
				base.Data = value;
			}
			get 
			{
				// Returns freshly composed text, so a value set through the setter may read back
				// in a different order or with defaults removed.
				return ComposeData();
			}
		}
		
		#endregion
		
		#region Public properties
		
		/// <summary>
		/// Gets the recurrence rule.
		/// </summary>
		public IRecurrenceRule Rule 
		{
			get 
			{ 
				return rule; 
			}
		}
		
		#endregion
		
		#region Public virtual methods
		
		/// <summary>
		/// Composes the property values for iCalendar writing.
		/// </summary>
		/// <returns>The composed, escaped data string.</returns>
		public override string Compose()
		{
			return ComposeData();
		}
		
		#endregion
		
		#region Private methods
		
		private string ComposeData()
		{			
			string temp;
			//first: FREQuency
			StringBuilder builder = new StringBuilder();
			// FREQ is always written first, so the builder is never empty when the final separator
			// is trimmed; an unknown frequency throws FormatException.
			switch(Rule.Frequency)
			{
				case RecurrenceFrequency.Secondly:
					temp = "SECONDLY";
					break;
				case RecurrenceFrequency.Minutely:
					temp = "MINUTELY";
					break;
				case RecurrenceFrequency.Hourly:
					temp = "HOURLY";
					break;
				case RecurrenceFrequency.Daily:
					temp = "DAILY";
					break;
				case RecurrenceFrequency.Weekly:
					temp = "WEEKLY";
					break;
				case RecurrenceFrequency.Monthly:
					temp = "MONTHLY";
					break;
				case RecurrenceFrequency.Yearly:
					temp = "YEARLY";
					break;
				default:
					throw new FormatException(ValueTypes.TheICalendarRecurrence);
			}			
			builder.AppendFormat("FREQ={0};", temp);
			//then UNTIL or COUNT
			if(Rule.Until != DateTime.MinValue)
			{
				// A UTC until, or one with a time of day, is written as a date-time; a local or
				// unspecified value at exactly midnight is written as a date only.
				if(Rule.Until.Kind == DateTimeKind.Utc || Rule.Until.TimeOfDay.Ticks != 0)
				{
					builder.AppendFormat("UNTIL={0};", new DateTimeValue(Rule.Until).Data);
				}
				else
				{
					builder.AppendFormat("UNTIL={0};", new DateValue(Rule.Until).Data);
				}
			}
			else if(Rule.Count != 0)
			{
				builder.AppendFormat("COUNT={0};", new IntegerValue(Rule.Count).Data);
			}
			//then INTERVAL
			if(Rule.Interval != 1) //save space by ommitting INTERVAL if sensible
			{
				builder.AppendFormat("INTERVAL={0};", new IntegerValue(Rule.Interval).Data);
			}
			if(Rule.BySecond.Length > 0)
			{
				builder.AppendFormat("BYSECOND={0};", SaveIntArray(Rule.BySecond));
			}
			if(Rule.ByMinute.Length > 0)
			{
				builder.AppendFormat("BYMINUTE={0};", SaveIntArray(Rule.ByMinute));
			}
			if(Rule.ByHour.Length > 0)
			{
				builder.AppendFormat("BYHOUR={0};", SaveIntArray(Rule.ByHour));
			}
			if(Rule.ByDay.Length > 0)
			{
				builder.Append("BYDAY="); //this one is more complicated
				foreach(WeekDayNum weekday in Rule.ByDay)
				{
					temp = DayOfWeekToString(weekday.Day);
					if(weekday.OrderWeek != 0)
					{
						// A week order such as -1 with Friday is written as the integer text
						// followed by the code, giving -1FR; an order of 0 writes the bare code.
						builder.AppendFormat("{0}{1},", new IntegerValue(weekday.OrderWeek).Data, temp);
					}
					else 
					{
						builder.AppendFormat("{0},", temp);
					}
				}
				// Drops the comma after the last day before closing the part with a separator.
				builder.Remove(builder.Length-1, 1);
				builder.Append(";");
			}
			if(Rule.ByMonthDay.Length > 0)
			{
				builder.AppendFormat("BYMONTHDAY={0};", SaveIntArray(Rule.ByMonthDay));
			}
			if(Rule.ByYearDay.Length > 0)
			{
				builder.AppendFormat("BYYEARDAY={0};", SaveIntArray(Rule.ByYearDay));
			}
			if(Rule.ByWeekNo.Length > 0)
			{
				builder.AppendFormat("BYWEEKNO={0};", SaveIntArray(Rule.ByWeekNo));
			}
			if(Rule.ByMonth.Length > 0)
			{
				builder.AppendFormat("BYMONTH={0};", SaveIntArray(Rule.ByMonth));
			}
			if(Rule.BySetpos.Length > 0)
			{
				builder.AppendFormat("BYSETPOS={0};", SaveIntArray(Rule.BySetpos));
			}
			// Monday is the default week start, so WKST is written only for other days.
			if(Rule.WeekStart != DayOfWeek.Monday)
			{
				builder.AppendFormat("WKST={0};", DayOfWeekToString(Rule.WeekStart));
			}
			//no error when nothing is specified: let the function user handle it
			return builder.ToString(0, builder.Length-1);
		}

		#region CacheValue method		

		protected override void CacheValue()
		{			
			//first: recur rule
			RecurrenceFrequency freq;
			
			int tempindex;
			int tempindex2;
			// Each key is found with a case-insensitive search and its value runs up to the next
			// semicolon or to the end of the text. The FREQ value itself must be upper case,
			// because the switch below compares it exactly.
			tempindex = data.IndexOf("freq=", StringComparison.OrdinalIgnoreCase);
			string tempstring;
			if(tempindex != -1)
			{
				tempindex += "freq=".Length;
				tempindex2 = data.IndexOf(';', tempindex);
				tempstring = data.Substring(tempindex, tempindex2 == -1 ? (data.Length - tempindex) : (tempindex2 - tempindex));
				switch(tempstring)
				{
					case "SECONDLY":
						freq = RecurrenceFrequency.Secondly;
						break;
					case "MINUTELY":
						freq = RecurrenceFrequency.Minutely;
						break;
					case "HOURLY":
						freq = RecurrenceFrequency.Hourly;
						break;
					case "DAILY":
						freq = RecurrenceFrequency.Daily;
						break;
					case "WEEKLY":
						freq = RecurrenceFrequency.Weekly;
						break;
					case "MONTHLY":
						freq = RecurrenceFrequency.Monthly;
						break;
					case "YEARLY":
						freq = RecurrenceFrequency.Yearly;
						break;
					default:
						throw new FormatException(ValueTypes.TheICalendarRecurrence2 + " (" + tempstring + ")");
				}
			}
			else 
			{
				throw new FormatException(ValueTypes.TheICalendarRecurrence3);
			}
			
			//then UNTIL or COUNT
			DateTime until;
			int count;
			tempindex = data.IndexOf("until=", StringComparison.OrdinalIgnoreCase);
			if(tempindex != -1)
			{
				tempindex += "until=".Length;
				tempindex2 = data.IndexOf(';', tempindex);
				tempstring = data.Substring(tempindex, tempindex2 == -1 ? (data.Length - tempindex) : (tempindex2 - tempindex));
				until = new DateTimeValue(tempstring).DateTimeData;
			}
			else
			{
				until = DateTime.MinValue;
			}
			tempindex = data.IndexOf("count=", StringComparison.OrdinalIgnoreCase);
			// COUNT is read only when no UNTIL was found; otherwise count stays 0.
			if(until == DateTime.MinValue && tempindex != -1)
			{			
				tempindex += "count=".Length;
				tempindex2 = data.IndexOf(';', tempindex);
				tempstring = data.Substring(tempindex, tempindex2 == -1 ? (data.Length - tempindex) : (tempindex2 - tempindex));
				count = new IntegerValue(tempstring).IntegerData;
			}
			else
			{
				count = 0;
			}

			//then INTERVAL
			int interval;
			tempindex = data.IndexOf("interval=", StringComparison.OrdinalIgnoreCase);
			if(tempindex != -1)
			{
				tempindex += "interval=".Length;
				tempindex2 = data.IndexOf(';', tempindex);
				tempstring = data.Substring(tempindex, tempindex2 == -1 ? (data.Length - tempindex) : (tempindex2 - tempindex));
				interval = new IntegerValue(tempstring).IntegerData;
			}
			else
			{
				interval = 1;
			}
			// Absent list keys yield empty arrays, never null, which ComposeData needs for its
			// Length checks.
			int[] bysecond = LoadIntArray("bysecond", data);
			int[] byminute = LoadIntArray("byminute", data);
			int[] byhour = LoadIntArray("byhour", data);
			WeekDayNum[] byday;
			tempindex = data.IndexOf("byday=", StringComparison.OrdinalIgnoreCase);
			if(tempindex != -1)
			{
				tempindex += "byday=".Length;
				tempindex2 = data.IndexOf(';', tempindex);
				string[] bydaylist = data.Substring(tempindex, 
				                                    tempindex2 == -1 ? (data.Length - tempindex) : (tempindex2 - tempindex))
									.Split(new char[] {','});
				byday = new WeekDayNum[bydaylist.Length];
				for(int i = 0; i < bydaylist.Length; i++) //so we know we can substring from the beginning
				{
					if(string.IsNullOrEmpty(bydaylist[i]))
					{
						throw new FormatException(ValueTypes.TheICalendarRecurrence5);
					}
					int index = 0;
					int dayindex = 0;
					// A leading sign or digit starts a week order. For "-2MO" the scan moves past
					// index 1 ('2') and stops at index 2 ('M'), giving -2 and the day code "MO".
					// If the scan reaches the end of the entry, there is no day code and
					// FormatException is thrown.
					if(bydaylist[i].StartsWith("-") || bydaylist[i].StartsWith("+") || Char.IsDigit(bydaylist[i][0]))
					{
						do 
						{
							index++;
							if(index == bydaylist[i].Length)
							{
								throw new FormatException(ValueTypes.TheICalendarRecurrence5);
							}
							
						} while (Char.IsDigit(bydaylist[i][index]));
						dayindex = new IntegerValue(bydaylist[i].Substring(0, index)).IntegerData;
						// A parsed order of 255 is stored as -1.
						if(dayindex == 255)
						{
							dayindex = -1;
						}
					}
					string day = bydaylist[i].Substring(index);
					DayOfWeek weekday = DayOfWeekFromString(day);
					byday[i] = new WeekDayNum(dayindex, weekday);
				}
			}
			else
			{
				byday = new WeekDayNum[0];
			}
			int[] bymonthday = LoadIntArray("bymonthday", data);
			int[] byyearday = LoadIntArray("byyearday", data);
			int[] byweekno = LoadIntArray("byweekno", data);
			int[] bymonth = LoadIntArray("bymonth", data);
			int[] bysetpos = LoadIntArray("bysetpos", data);
			DayOfWeek weekstart;
			tempindex = data.IndexOf("wkst=", StringComparison.OrdinalIgnoreCase);
			if(tempindex != -1)
			{
				tempindex += "wkst=".Length;
				tempindex2 = data.IndexOf(';', tempindex);
				tempstring = data.Substring(tempindex, tempindex2 == -1 ? (data.Length - tempindex) : (tempindex2 - tempindex));
				weekstart = DayOfWeekFromString(tempstring);
			}
			else
			{
				weekstart = DayOfWeek.Monday;
			}
			// Forces the interval to at least 1, so INTERVAL=0 or a negative value becomes 1.
			interval = Math.Max(interval, 1);
			// The two empty date arrays and DateTime.MinValue are passed as they stand; only the
			// parsed parts come from the text.
			this.rule = new RecurrenceRuleComposer(freq, until, count, 
			                                        interval, bysecond, byminute, 
			                                        byhour, byday, bymonthday, 
			                                        byyearday, byweekno, bymonth, 
			                                        bysetpos, new DateTime[0], new DateTime[0], 
			                                        DateTime.MinValue, weekstart);
		}
		
		/// <summary>
		/// Parses a comma list such as "BYMONTH=1,7" into {1, 7}, with each item read through
		/// IntegerValue; returns an empty array when the key is absent.
		/// </summary>
		private static int[] LoadIntArray(string name, string data)
		{
			name = name + "=";
			int tempindex = data.IndexOf(name, StringComparison.OrdinalIgnoreCase);
			if(tempindex != -1)
			{
				tempindex += name.Length;
				int tempindex2 = data.IndexOf(';', tempindex);
				string[] values = 
					data.Substring(tempindex, tempindex2 == -1 ? (data.Length - tempindex) : (tempindex2 - tempindex))
											.Split(new char[] {','});
				int[] converted = new int[values.Length];
				for(int i = 0; i < values.Length; i++)
				{
					converted[i] = new IntegerValue(values[i]).IntegerData;
				}
				return converted;
			}
			else
			{
				return new int[0];
			}
		}
		
		#endregion
		
		#region Cleaning, not caching helper methods
		
		/// <summary>
		/// Joins the items as integers, so {1, 15} becomes "1,15"; null or empty input gives an
		/// empty string.
		/// </summary>
		private static string SaveIntArray<TInput>(TInput[] data)
		{
			if(data == null || data.Length == 0)
			{
				return String.Empty;
			}
			StringBuilder builder = new StringBuilder();
			foreach(TInput inp in data)
			{
				builder.AppendFormat("{0},", Convert.ToInt32(inp));
			}
			if(builder.Length > 0)
			{
				builder.Remove(builder.Length-1, 1);
			}
			return builder.ToString();
		}
		
		#region Static WeekDay handlers

		/// <summary>
		/// Maps a weekday to its two-letter iCalendar code; a DayOfWeek outside the seven named
		/// values throws ArgumentException.
		/// </summary>
		private static string DayOfWeekToString(DayOfWeek day)
		{
			switch(day)
			{
				case DayOfWeek.Monday:
					return "MO";
				case DayOfWeek.Tuesday:
					return "TU";
				case DayOfWeek.Wednesday:
					return "WE";
				case DayOfWeek.Thursday:
					return "TH";
				case DayOfWeek.Friday:
					return "FR";
				case DayOfWeek.Saturday:
					return "SA";
				case DayOfWeek.Sunday:
					return "SU";
				default:
					throw new ArgumentException(ValueTypes.TheICalendarComposerFailed);
			}
		}

		/// <summary>
		/// The codes must be upper case and match exactly; anything else throws FormatException.
		/// </summary>
		private static DayOfWeek DayOfWeekFromString(string day)
		{
			switch(day)
			{
				case "MO":
					return DayOfWeek.Monday;
				case "TU":
					return DayOfWeek.Tuesday;
				case "WE":
					return DayOfWeek.Wednesday;
				case "TH":
					return DayOfWeek.Thursday;
				case "FR":
					return DayOfWeek.Friday;
				case "SA":
					return DayOfWeek.Saturday;
				case "SU":
					return DayOfWeek.Sunday;
				default:
					throw new FormatException(ValueTypes.TheICalendarRecurrence4);
			}
		}
		
		#endregion
		
		#endregion
		
		#endregion
		
		#region Overrides
		
		public override bool Equals(object obj)
		{
			RecurValue val = obj as RecurValue;
			if(val != null)
			{
				// Compares composed text, so "INTERVAL=2;FREQ=DAILY" and "FREQ=DAILY;INTERVAL=2"
				// both compose to "FREQ=DAILY;INTERVAL=2" and count as equal.
				return val.Data == Data;
			}
			else
			{
				return base.Equals(obj);
			}
		}
		
		public override int GetHashCode()
		{
			// Hashes the same composed text that Equals compares, which keeps equal values at
			// equal hash codes.
			return Data.GetHashCode();
		}
		
		public override object Clone()
		{
			// The copy is built from the composed text rather than from this instance's rule
			// object.
			return new RecurValue(Data);
		}

		#endregion
	}
}
