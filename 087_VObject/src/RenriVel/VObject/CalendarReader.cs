/*
 * Parses iCalendar text from a TextReader into a tree of Calendar components and properties.
 * LoadCalendar checks the opening BEGIN:VCALENDAR line, then LoadFromReader walks BEGIN/END heads
 * with a stack, attaching each new component to its parent and turning every other head into a
 * Property through LoadProperty. LoadProperty reads the name and parameters, picks the value type
 * (an explicit VALUE parameter or the property factory's default) and a separator, and passes them
 * to LoadValues, which reads the raw value and dispatches to one static parser per type.
 * Properties carrying a TZID are collected during the pass and linked to VTIMEZONE components only
 * after the whole calendar is read, so a time zone defined after its users still resolves.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using RenriVel.Utils.Text;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using ValueType = RenriVel.VObject.CalendarParameters.ValueType;

namespace RenriVel.VObject
{
	/// <summary>
	/// Class used to decode an iCal file.
	/// </summary>
	public class CalendarReader : VObjectReader
	{
		/// <summary>
		/// Date-time properties that had a TZID parameter, gathered by LoadProperty during one
		/// LoadCalendar call and resolved against the loaded time zones at its end.
		/// </summary>
		private List<Property> propertiesWithTzId;
		/// <summary>
		/// Supplies default value types, says whether a property is structured or multi-valued, and
		/// builds the final Property objects.
		/// </summary>
		private CalendarPropertyFactory propertyFactory;
		/// <summary>
		/// Decides which parameters hold quoted address lists and builds every Parameter parsed by
		/// LoadParameter.
		/// </summary>
		private CalendarParameterFactory parameterFactory;

		/// <summary>
		/// Initializes an instance of the CalendarReader class.
		/// </summary>
		/// <param name="reader">An input TextReader.</param>
		public CalendarReader (TextReader reader, CalendarPropertyFactory propertyFactory, CalendarParameterFactory parameterFactory) : base (reader)
		{
			propertiesWithTzId = new List<Property> ();
			this.propertyFactory = propertyFactory;
			this.parameterFactory = parameterFactory;
		}

		/// <summary>
		/// Load an iCal file.
		/// </summary>
		/// <param name="calendar">The input calendar object model.</param>
		public void LoadCalendar (Calendar calendar)
		{
			// Clearing first keeps properties from an earlier load on the same reader from being
			// linked to this calendar's time zones.
			propertiesWithTzId.Clear ();
			string value;

			// Some perply iCal files start with a blank newline at the beginning. Skipping
			string line;
			do {
				line = ReadLine(null);
				value = line;
			}
			while (line == string.Empty);

			// A null line means the input ended before any non-blank line, so there is no calendar
			// to read.
			if (value == null) {
				throw new FormatException ();
			}

			if (!value.Equals ("BEGIN:VCALENDAR", StringComparison.OrdinalIgnoreCase)) {
				throw new FormatException ();
			}

			// The opening BEGIN:VCALENDAR was consumed here, so LoadFromReader fills the given
			// calendar itself rather than creating a nested one.
			calendar.Properties.Clear ();
			LoadFromReader (calendar);
			// Only top-level components are scanned; when two time zones share an Id, the later
			// one overwrites the earlier in the dictionary.
			var timezones = new Dictionary<string, CalendarComponents.TimeZone> ();
			foreach (Component component in calendar.Components) {
				var timeZone = component as CalendarComponents.TimeZone;
				string id = (string)timeZone?.Id;
				if (id != null && timeZone != null) {
					timezones[id] = timeZone;
				}
			}
			// Properties whose TZID names no loaded time zone are left untouched. The list holds
			// only DateTimeProperty or MultiDateTimeProperty instances, which is what makes the
			// cast in the else branch valid.
			foreach (Property property in propertiesWithTzId) {
				var tzId = property.Parameters.Find<TzId> ();
				CalendarComponents.TimeZone timezone;
				if (timezones.TryGetValue (tzId.Value, out timezone)) {
					if (property is DateTimeProperty)
						((DateTimeProperty)property).TimeZone = timezone;
					else
						((MultiDateTimeProperty)property).TimeZone = timezone;
				}
			}
		}

		/// <summary>
		/// Loads the calendar.
		/// </summary>
		/// <param name="calendar">The calendar.</param>
		private void LoadFromReader (Calendar calendar)
		{
			// The stack holds the open components nested inside the calendar; the calendar itself
			// is never pushed, so an empty stack means properties go back to the calendar.
			Stack<Component> stack = new Stack<Component> ();
			Component component = calendar;
			// Each head from ReadLineUpToValue is compared with BEGIN: and END:, and for those the
			// component name that follows is read with ReadUnfoldedLine; any other head is a
			// property whose value LoadProperty reads itself.
			for (string line; (line = ReadLineUpToValue ())!=null; ) {
				if (line.Equals ("BEGIN:", StringComparison.OrdinalIgnoreCase)) {
					// The new component is added to the current one before being pushed, so the
					// tree is built in document order.
					Component comp = CreateComponent (ReadUnfoldedLine());
					if (component != null) {
						component.Components.Add (comp);
					}
					stack.Push (comp);
					component = comp;
				} else if (line.Equals ("END:", StringComparison.OrdinalIgnoreCase)) {
					string name = ReadUnfoldedLine();
					// END must name the innermost open component, compared case-insensitively; a
					// mismatched or stray END stops loading with a FormatException.
					if (component == null || !String.Equals (component.Name, name, StringComparison.OrdinalIgnoreCase)) {
						throw new FormatException ();
					}

					// Any END:VCALENDAR ends the whole load, even one closing a nested calendar,
					// and lines after it are never read.
					if (String.Equals (component.Name, "VCALENDAR", StringComparison.OrdinalIgnoreCase)) {
						return;
					}

					stack.Pop ();

					if (stack.Count > 0) {
						component = stack.Peek ();
					} else {
						component = calendar;
					}
				} else {
					if (component == null) {
						throw new FormatException ();
					}
					component.Properties.Add (LoadProperty (line));
				}
			}
		}

		/// <summary>
		/// Creates an Component based on a name.
		/// </summary>
		/// <param name="name">The name in any case</param>
		/// <returns>The component</returns>
		public static Component CreateComponent (string name)
		{
			// Names are matched case-insensitively. A nested VCALENDAR gets a fresh Calendar with
			// its property list emptied, the same as LoadCalendar does for the root.
			if (name.Equals ("VCALENDAR", StringComparison.OrdinalIgnoreCase)) {
				Calendar calendar = new Calendar ();
				calendar.Properties.Clear ();
				return calendar;
			}
			if (name.Equals ("VEVENT", StringComparison.OrdinalIgnoreCase)) {
				return new CalendarComponents.Event ();
			}
			if (name.Equals ("VTIMEZONE", StringComparison.OrdinalIgnoreCase)) {
				return new CalendarComponents.TimeZone ();
			}
			if (name.Equals ("VTODO", StringComparison.OrdinalIgnoreCase)) {
				return new Todo ();
			}
			if (name.Equals ("DAYLIGHT", StringComparison.OrdinalIgnoreCase)) {
				return new Daylight ();
			}
			if (name.Equals ("STANDARD", StringComparison.OrdinalIgnoreCase)) {
				return new CalendarComponents.Standard ();
			}
			if (name.Equals ("VJOURNAL", StringComparison.OrdinalIgnoreCase)) {
				return new Journal ();
			}
			if (name.Equals ("VALARM", StringComparison.OrdinalIgnoreCase)) {
				return new Alarm ();
			}
			if (name.Equals ("VFREEBUSY", StringComparison.OrdinalIgnoreCase)) {
				return new FreeBusy ();
			}
			// Unrecognised names become XComponent objects with the name upper-cased, so for
			// example "x-foo" is stored as "X-FOO".
			return new XComponent (name.ToUpperInvariant());
		}

		private static Value[] LoadBooleanValue (string encodedValue)
		{
			// Any text other than TRUE in any case, including an empty value, yields false.
			if (String.Equals (encodedValue, "TRUE", StringComparison.OrdinalIgnoreCase))
				return new []{new Values.Boolean (true)};
			return new []{new Values.Boolean (false)};
		}

		private static Value[] LoadCalAddressValue (string encodedValue)
		{
			// Surrounding double quotes are removed first, so "\"mailto:x\"" is handled the same
			// as mailto:x.
			if (encodedValue.Length > 1 && encodedValue[0] == '"' && encodedValue[encodedValue.Length -1] == '"') {
				encodedValue = encodedValue.Substring (1, encodedValue.Length - 2);
			}
			// A value of the form mailto:'x' keeps its first seven characters ("mailto:") and
			// drops the single quotes around the rest, giving mailto:x.
			if (encodedValue.StartsWith ("mailto:'", StringComparison.OrdinalIgnoreCase) && encodedValue.EndsWith("'")) {
				encodedValue = string.Concat (encodedValue.AsSpan(0, 7).ToString(), encodedValue.AsSpan(8, encodedValue.Length - 9).ToString());
			}
			try {
				System.Uri uri = new System.Uri(encodedValue, UriKindEx.RelativeOrAbsolute);
				uri.GetHashCode();
				return new Value[]{new Values.CalAddress(uri)};
			} catch (UriFormatException) {
				// A value that cannot be parsed as a URI is replaced by a fixed fallback mailto
				// address instead of failing the whole property.
				return new Value[]{new Values.CalAddress(new System.Uri("mailto:nobody@invalid.invalid"))};
			}
		}

		/// <summary>
		/// Either a date-only value or a basic local date-time; any trailing Z is removed before
		/// matching.
		/// </summary>
		private static readonly string[] dateTimeFormats = ["yyyyMMdd", "yyyyMMddTHHmmss"];

		/// <summary>
		/// Bare frequency names that LoadRecurValue accepts when the rule has no FREQ= prefix.
		/// </summary>
		private static readonly string[] recurLiterals = ["SECONDLY", "MINUTELY", "HOURLY", "DAILY", "WEEKLY", "MONTHLY", "YEARLY"];

		private static System.DateTime StringToDateTime(ReadOnlySpan<char> value)
		{
			try {
				value = value.Trim();
				// With a trailing Z the remaining text is parsed as UTC and kept in UTC; without
				// it the result has an unspecified kind.
				var utc = value.EndsWith("Z".AsSpan());
				return System.DateTime.ParseExact(
							   (utc ? value[..^1] : value).ToString(),
							   dateTimeFormats,
							   CultureInfo.InvariantCulture,
							   utc ? DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal : DateTimeStyles.None);
			} catch (FormatException ex) {
				// Only this exact value is mapped to DateTime.MinValue; every other unparsable
				// value gets the offending text attached under the "value" key and the original
				// exception rethrown.
				if (value.SequenceEqual("00001231T000000Z".AsSpan())) {
					return System.DateTime.MinValue;
				}
				ex.Data["value"] = value.ToString();
				throw;
			}
		}

		private static Value[] LoadDateTimeValues (string encodedValue)
		{
			// Values are comma-separated and empty entries are skipped, so "a,,b" parses only two
			// date-times.
			var values = StringExtensions.Split<Values.DateTime>(encodedValue.AsSpan(), ',', StringSplitOptions.RemoveEmptyEntries, (value, _, _) => new Values.DateTime(StringToDateTime(value)));
			return values;
		}

		private static Value[] LoadDateValues (string encodedValue)
		{
			var values = StringExtensions.Split<Values.Date>(encodedValue.AsSpan(), ',', StringSplitOptions.RemoveEmptyEntries, (value, _, _) => {
					// Date must be at least 8 chars (YYYYMMDD). RFC 5545 sec 3.3.4.
					try {
						// Extended: YYYY-MM-DD
						if (value.Length >= 10 && value[4] == '-' && value[7] == '-') {
							// Any characters after the first ten are ignored in this form, and
							// after the first eight in the basic form.
							return new Values.Date(new System.DateTime(
								                       int.Parse(value.Slice(0, 4).ToString(), NumberStyles.Integer),
								                       int.Parse(value.Slice(5, 2).ToString(), NumberStyles.Integer),
								                       int.Parse(value.Slice(8, 2).ToString(), NumberStyles.Integer)
							                       ));
						}

						// Basic: YYYYMMDD
						if (value.Length >= 8) {
							return new Values.Date(new System.DateTime(
								                       int.Parse(value.Slice(0, 4).ToString(), NumberStyles.Integer),
								                       int.Parse(value.Slice(4, 2).ToString(), NumberStyles.Integer),
								                       int.Parse(value.Slice(6, 2).ToString(), NumberStyles.Integer)
							                       ));
						}
						// Fewer than eight characters cannot hold a date; int.Parse errors already
						// surface as FormatException, and the catch turns out-of-range parts such
						// as month 13 into one as well.
						throw new FormatException();
					} catch (ArgumentException) {
						// DateTime constructor can make this thrown, so wrap it in FormatException
						throw new FormatException();
					}
				});
			return values;
		}

		private static Value[] LoadTimeValues (string encodedValue)
		{
			// Each entry is read as two-digit hour, minute and second; a trailing Z marks the time
			// as UTC, otherwise it is local, and the date part is fixed at 1 January of year 1.
			var values = StringExtensions.Split<Values.Time>(encodedValue.AsSpan(), ',', StringSplitOptions.None, (s, _, _) =>
				new Values.Time(new System.DateTime(1, 1, 1,
					int.Parse(s[..2].ToString(), NumberStyles.Integer), int.Parse(s.Slice(2, 2).ToString(), NumberStyles.Integer), int.Parse(s.Slice(4, 2).ToString(), NumberStyles.Integer),
					s.EndsWith("Z".AsSpan()) ? DateTimeKind.Utc : DateTimeKind.Local)));
			return values;
		}

		private static Value[] LoadTextValues (string encodedValue, char? separator)
		{
			// Splits on the separator while undoing backslash escapes. The invariant is index +
			// length == encodedValue.Length, so length is always the unsearched remainder. Example
			// with a comma separator: a\,b,c gives "a,b" and "c".
			List<Value> values = new List<Value> ();
			var value = StringBuilderCache.Acquire (16);
			int length = encodedValue.Length;
			int index = 0;
			int sepIndex;
			char[] specialChars;
			// Without a separator only backslashes are special, so the whole value becomes one
			// Text.
			if (separator == Consts.COMMA_CHAR) {
				specialChars = Consts.SPECIAL_CHARS_BACKSLASH_COMMA;
			} else if (separator == Consts.SEMI_COLON_CHAR) {
				specialChars = Consts.SPECIAL_CHARS_BACKSLASH_SEMICOLON;
			} else if (separator != null) {
				specialChars = [Consts.BACK_SLASH_CHAR, (char) separator];
			} else {
				specialChars = [Consts.BACK_SLASH_CHAR];
			}
			try {
				while ((sepIndex = encodedValue.IndexOfAny (specialChars, index, length))!= -1) {
					if (encodedValue[sepIndex] == Consts.BACK_SLASH_CHAR) {
						// Shrinks the window by the plain text before the backslash plus the
						// two-character escape, matching index moving to sepIndex + 2.
						length = length - sepIndex + index - 2;
						if (sepIndex - index > 0) {
							value.Append (encodedValue, index, sepIndex - index);
						}
						// A backslash as the very last character has nothing to escape, so it is
						// kept literally and the value ends there.
						if (sepIndex + 1 >= encodedValue.Length) {
							// Keep trailing back slash.
							value.Append ('\\');
							values.Add (new Values.Text (value.ToString ()));
							return values.ToArray ();
						}

						if (encodedValue[sepIndex + 1] == 'n' || encodedValue[sepIndex + 1] == 'N') {
							value.Append ('\n');
							index = sepIndex + 2;
						} else if (encodedValue[sepIndex + 1] == 'r' || encodedValue[sepIndex + 1] == 'R') {
							// Ignore \r.
							index = sepIndex + 2;
						} else {
							// Any other escaped character, such as a separator, a semicolon or a
							// second backslash, is kept as itself without the backslash.
							value.Append (encodedValue[sepIndex + 1]);
							index = sepIndex + 2;
						}
					} else {
						// A bare separator closes the current value; the builder is reset so the
						// next value starts empty.
						length = length - sepIndex + index - 1;
						value.Append (encodedValue, index, sepIndex - index);
						values.Add (new Values.Text (value.ToString ()));
						value.Length = 0;
						index = sepIndex + 1;
					}
				}
				// The unsearched tail is appended last, so a trailing separator yields a final
				// empty Text value.
				value.Append(encodedValue, index, length);
				values.Add(new Values.Text (value.ToString ()));
				return values.ToArray ();
			} finally {
				StringBuilderCache.Release (value);
			}
		}

		/// <summary>
		/// Parses a duration in the form [sign]P followed by weeks, or by days and/or T with hours,
		/// minutes and seconds. Worked example: -P1DT2H30M gives days 1, then T is skipped, hours
		/// 2, minutes 30, and because it starts with "-" the result is negated to -1.02:30:00.
		/// </summary>
		private static TimeSpan StringToDuration(in ReadOnlySpan<char> value)
		{
			int days = 0;
			int hours = 0;
			int minutes = 0;
			int seconds = 0;

			// These degenerate forms count as zero rather than as errors.
			if (value.SequenceEqual("P".AsSpan()) || value.SequenceEqual("PT".AsSpan()) || value.SequenceEqual("0".AsSpan()))
				return TimeSpan.Zero;

			int index;

			// Sec 3.8.2.4: dur-value = [sign] "P" (dur-date / dur-time / dur-week)
			if (value.StartsWith("P".AsSpan()))
				index = 1;
			else if (value.StartsWith("-P".AsSpan()) || value.StartsWith("+P".AsSpan()))
				index = 2;
			else
				throw new FormatException();

			// A signed "P" alone is invalid — must have at least one designator.
			if (index == value.Length)
				throw new FormatException();
			try {
				// Sec 3.8.2.4: dur-week (e.g. P2W) — week designator is exclusive.
				int pos = value.IndexOf('W');
				// The part between the prefix and W must be a whole integer, so P2W gives 14 days;
				// the multiplication is checked so that an int overflow clamps to
				// TimeSpan.MinValue or MaxValue in the catch below.
				if (pos != -1) {
					days = checked(int.Parse(value[index..pos].ToString(), NumberStyles.Integer) * 7);
					if (value.StartsWith("-")) return new TimeSpan(days, hours, minutes, seconds).Negate();
					return new TimeSpan(days, hours, minutes, seconds);
				}

				if ((pos = value.IndexOf('D')) != -1) {
					days = int.Parse(value[index..pos].ToString(), NumberStyles.Integer);
					index = pos + 1;

					// Sec 3.8.2.4: dur-day is optional in dur-time — "-P2DT" is valid.
					if (index == value.Length) {
						if (value.StartsWith("-")) return new TimeSpan(days, hours, minutes, seconds).Negate();
						return new TimeSpan(days, hours, minutes, seconds);
					}
				}

				// Sec 3.8.2.4: dur-time = "T" (dur-hour / dur-minute / dur-second).
				if (value[index] == 'T') {
					index++;
				}

				if (index == value.Length) {
					if (value.StartsWith("-")) return new TimeSpan(days, hours, minutes, seconds).Negate();
					return new TimeSpan(days, hours, minutes, seconds);
				}

				// Searching the remainder only (value[index..]) and then adding index back turns
				// the match into an absolute position.
				if ((pos = value[index..].IndexOf('H')) != -1) {
					pos += index;
					hours = int.Parse(value[index..pos].ToString(), NumberStyles.Integer);
					index = pos + 1;
					if (index == value.Length) {
						if (value.StartsWith("-")) return new TimeSpan(days, hours, minutes, seconds).Negate();
						return new TimeSpan(days, hours, minutes, seconds);
					}
				}

				if ((pos = value[index..].IndexOf('M')) != -1) {
					pos += index;
					minutes = int.Parse(value[index..pos].ToString(), NumberStyles.Integer);
					index = pos + 1;
					if (index == value.Length) {
						if (value.StartsWith("-")) return new TimeSpan(days, hours, minutes, seconds).Negate();
						return new TimeSpan(days, hours, minutes, seconds);
					}
				}

				if ((pos = value[index..].IndexOf('S')) != -1) {
					pos += index;
					seconds = int.Parse(value[index..pos].ToString(), NumberStyles.Integer);
					index = pos + 1;
					if (index == value.Length) {
						if (value.StartsWith("-")) return new TimeSpan(days, hours, minutes, seconds).Negate();
						return new TimeSpan(days, hours, minutes, seconds);
					}
				}

				// Leftover text that no designator consumed, for example a trailing number with no
				// unit, is rejected.
				throw new FormatException();
			} catch (OverflowException) {
				if (value.StartsWith("-")) return TimeSpan.MinValue;
				return TimeSpan.MaxValue;
			} catch (ArgumentException) {
				// TimeSpan does not allow for months and years
				throw new FormatException();
			}
		}

		private static Value[] LoadDurationValues (string encodedValue)
		{
			var values = new List<Value>();
			// Empty entries are kept, and since an empty string does not start with P it makes the
			// whole property fail with a FormatException.
			foreach (string str in encodedValue.Split (',')) {
				values.Add (new Values.Duration (StringToDuration(str)));
			}
			return values.ToArray ();
		}

		private static Value[] LoadFloatValues (string encodedValue, char? separator)
		{
			// Multi-valued floats have every backslash removed before splitting, so an escaped
			// separator still splits; parsing uses the invariant culture, so the decimal point is
			// always '.'.
			if (separator != null) {
				encodedValue = encodedValue.Replace (@"\", "");
				List<Value> values = new List<Value> ();
				foreach (string str in encodedValue.Split (separator.Value)) {
					values.Add (new Values.Float(decimal.Parse(str, CultureInfo.InvariantCulture)));
				}
				return values.ToArray ();
			}
			return [new Values.Float (decimal.Parse (encodedValue, CultureInfo.InvariantCulture))];
		}

		private static Value[] LoadPeriodValues (string encodedValue)
		{
			List<Value> values = new List<Value> ();
			// Each comma-separated period must split into exactly two parts on '/'. The first part
			// is parsed as the start; the second is a duration when it begins with P, '-' or '+',
			// and an end date-time otherwise.
			StringExtensions.SplitVoid(encodedValue.AsSpan(), ',', StringSplitOptions.None, (value, _, _) => {
				// Captured by the inner callback; relies on part 0 being visited before part 1 so
				// the start is set when the period is built.
				DateTime start = default;
				StringExtensions.SplitVoid(value, '/', StringSplitOptions.None, (part, p, cnt) => {
					// Each <period> value consists of two PERIOD parts separated by "/". The second part MUST be of the "dur-value" value type. RFC 5545 sec 3.3.9.
					if (cnt != 2) {
						throw new FormatException();
					}

					// Section 3.3.9 of the RFC says that period is start[DateTime]/end[DateTime] or start[DateTime]/duration[Duration]
					if (part.IsEmpty) {
						throw new FormatException();
					}

					if (p == 0) {
						start = StringToDateTime(part);
					} else if (part[0] == 'P' || part[0] == '-' || part[0] == '+') {
						values.Add (new Values.Period (start, StringToDuration(part)));
					} else {
						values.Add (new Values.Period (start, StringToDateTime(part)));
					}
				});
			});
			return values.ToArray ();
		}

		private static Value[] LoadUtcOffsetValue (string value)
		{
			TimeSpan utcOffset;
			// Length 5 is a signed hhmm, 4 an unsigned hhmm, 7 a signed hhmmss, and 1 a single
			// hour digit. Example: -0530 gives 5 h 30 m, then negated to -05:30.
			if (value.Length == 5) {
				utcOffset = new TimeSpan(int.Parse (value.AsSpan(1, 2).ToString(), NumberStyles.Integer), int.Parse (value.AsSpan(3, 2).ToString(), NumberStyles.Integer), 0);
			} else if (value.Length == 4) {
				utcOffset = new TimeSpan(int.Parse (value.AsSpan(0, 2).ToString(), NumberStyles.Integer), int.Parse (value.AsSpan(2, 2).ToString(), NumberStyles.Integer), 0);
			} else if (value.Length == 7) {
				utcOffset = new TimeSpan(int.Parse (value.AsSpan(1, 2).ToString(), NumberStyles.Integer), int.Parse (value.AsSpan(3, 2).ToString(), NumberStyles.Integer), int.Parse (value.AsSpan(5, 2).ToString(), NumberStyles.Integer));
			} else if (value.Length == 1) {
				utcOffset = new TimeSpan(int.Parse (value.AsSpan(0, 1).ToString(), NumberStyles.Integer), 0, 0);
			} else {
				throw new FormatException();
			}
			// Only a leading '-' negates; a leading '+' and unsigned forms stay positive.
			if (value[0] == '-') {
				return new Value[]{new Values.UtcOffset(utcOffset.Negate ())};
			}
			return new Value[]{new Values.UtcOffset (utcOffset)};
		}

		private static Value[] LoadUriValue (string encodedValue)
		{
			Value[] values = [new Values.Uri (encodedValue)];
			return values;
		}

        private static Value[] LoadRecurValue (string data)
		{
			Values.WeekDayNum[] byDay = null;

			// Hack. Unescape ';' found in Exchange server for RRULEs.
			data = data.Replace (@"\", "");

			int index = data.IndexOf ("FREQ=", StringComparison.OrdinalIgnoreCase);
			// A rule that starts with a bare frequency name is given a FREQ= prefix so the same
			// lookup below finds it.
			if (index == -1 && recurLiterals.Any(s => data.StartsWith(s))) {
				index = 0;
				data = "FREQ=" + data;
			}
			int end;
			Values.RecurrenceFrequency freq;
			// The FREQ value must be one of the upper-case names exactly; the key lookup is
			// case-insensitive but the value match is not.
			if (index != -1) {
				index += 5;
				end = data.IndexOf (';', index);
				ReadOnlySpan<char> strFreq = data.AsSpan (index, end == -1 ? data.Length - index : end - index);
				if (strFreq.SequenceEqual("SECONDLY".AsSpan())) {
					freq = Values.RecurrenceFrequency.Secondly;
				} else if (strFreq.SequenceEqual("MINUTELY".AsSpan())) {
					freq = Values.RecurrenceFrequency.Minutely;
				} else if (strFreq.SequenceEqual("HOURLY".AsSpan())) {
					freq = Values.RecurrenceFrequency.Hourly;
				} else if (strFreq.SequenceEqual("DAILY".AsSpan())) {
					freq = Values.RecurrenceFrequency.Daily;
				} else if (strFreq.SequenceEqual("WEEKLY".AsSpan())) {
					freq = Values.RecurrenceFrequency.Weekly;
				} else if (strFreq.SequenceEqual("MONTHLY".AsSpan())) {
					freq = Values.RecurrenceFrequency.Monthly;
				} else if (strFreq.SequenceEqual("YEARLY".AsSpan())) {
					freq = Values.RecurrenceFrequency.Yearly;
				} else {
					throw new FormatException();
				}
			} else {
				throw new FormatException();
			}

			DateTime? until = null;
			if ((index = data.IndexOf ("UNTIL=", StringComparison.OrdinalIgnoreCase)) != -1) {
				index += 6;
				end = data.IndexOf (';', index);
				ReadOnlySpan<char> span = data.AsSpan (index, end == -1 ? data.Length - index : end - index);
				until = StringToDateTime(span);
			}

			int? count = null;
			// COUNT is read only when there is no UNTIL, so a rule with both keeps UNTIL and
			// leaves count null.
			if (until == null && (index = data.IndexOf ("COUNT=", StringComparison.OrdinalIgnoreCase)) != -1) {
				index += 6;
				end = data.IndexOf (';', index);
				ReadOnlySpan<char> span = data.AsSpan (index, end == -1 ? data.Length - index : end - index);
				count = VObjectReader.StringToInteger(span);
			}

			int interval;
			if ((index = data.IndexOf ("INTERVAL=", StringComparison.OrdinalIgnoreCase)) != -1) {
				index += 9;
				end = data.IndexOf (';', index);
				ReadOnlySpan<char> span = data.AsSpan (index, end == -1 ? data.Length - index : end - index);
				interval = VObjectReader.StringToInteger(span);
			} else {
				interval = 1;
			}

			int[] seconds = LoadIntArray ("bysecond=", data);
			int[] minutes = LoadIntArray ("byminute=", data);
			int[] hours = LoadIntArray ("byhour=", data);

			// Each entry may start with a sign or digits giving the ordinal, followed by a
			// two-letter day. Example: -2FR gives number -2 and Friday; plain MO gives number 0
			// and Monday.
			if ((index = data.IndexOf ("byday=", StringComparison.OrdinalIgnoreCase)) != -1) {
				index += 6;
				end = data.IndexOf (';', index);
				StringExtensions.SplitVoid(data.AsSpan(index, end == -1 ? data.Length - index : end - index), ',', StringSplitOptions.None, (value, i, cnt) => {
					// The array is sized on the first callback using the entry count, then filled
					// by index.
					byDay ??= new Values.WeekDayNum[cnt];
					// Values like "byday=+1MO" are accepted. Section 3.3.10 of RFC #5545 says the <weekday> can be parsed like this.
					if (value.IsEmpty) {
						throw new FormatException();
					}

					int weekDayOffset = 0;
					int weekDayNum = 0;
					if (value.StartsWith("-".AsSpan()) || value.StartsWith("+".AsSpan()) || char.IsDigit(value[0]) || value.StartsWith("−".AsSpan())) {
						// Starts from index 1 because the first character is the sign or first
						// digit; an entry that is all sign and digits has no day and is rejected.
						do {
							weekDayOffset++;

							// Day of week not specified => not supported
							if (weekDayOffset == value.Length) {
								throw new FormatException();
							}
						}
						while (char.IsDigit(value[weekDayOffset]));
						ReadOnlySpan<char> cWeekDay = value[..weekDayOffset];
						weekDayNum = VObjectReader.StringToInteger(cWeekDay);
						// "If an integer parameter value of "255" is parsed then the last weekday of the month is to be used."
						// Konvertor uznava broj nedelje kao -1
						if (weekDayNum == 255) {
							weekDayNum = -1;
						}
					}

					var dayOfWeek = DayOfWeekFromString(value[weekDayOffset..]);
					byDay[i] = new Values.WeekDayNum(weekDayNum, dayOfWeek);
				});
			} else {
				// An absent BYDAY part gives an empty array, matching LoadIntArray for the other
				// BY parts.
				byDay = [];
			}

			int[] monthDays = LoadIntArray ("bymonthday=", data);
			int[] yearDays = LoadIntArray ("byyearday=", data);
			int[] weekNos = LoadIntArray ("byweekno=", data);
			int[] monthNos = LoadIntArray ("bymonth=", data);
			int[] setPos = LoadIntArray ("bysetpos=", data);

			DayOfWeek weekStart;
			// Week start defaults to Monday when WKST is absent.
			if ((index = data.IndexOf ("wkst=", StringComparison.OrdinalIgnoreCase)) != -1) {
				index += 5;
				end = data.IndexOf (';', index);
				weekStart = DayOfWeekFromString (data.AsSpan (index, end == -1 ? data.Length - index : end - index));
			} else {
				weekStart = DayOfWeek.Monday;
			}

			// Any INTERVAL of zero or below is raised to 1.
			interval = Math.Max (interval, 1);
			return [new Values.Recur (freq, until, count, interval, seconds, minutes, hours, byDay, monthDays, yearDays, weekNos, monthNos, setPos, weekStart)];
		}

		private static int[] LoadIntArray (string name, string data)
		{
			// Finds the first case-insensitive occurrence of the key anywhere in the rule and
			// reads the comma-separated integers up to the next ';'; an absent key gives an empty
			// array.
			int offset = data.IndexOf (name, StringComparison.OrdinalIgnoreCase);
			if (offset != -1) {
				offset += name.Length;
				int end = data.IndexOf (';', offset);
				return StringExtensions.Split<int>(data.AsSpan (offset, end == -1 ? data.Length - offset : end - offset), ',', (s, _, _) => VObjectReader.StringToInteger(s));
			}
			return Array.Empty<int>();
		}

		private static DayOfWeek DayOfWeekFromString(ReadOnlySpan<char> day)
		{
			// After trimming, only the exact upper-case two-letter codes match; anything else
			// throws with the text stored under the "day" key.
			day = day.Trim();
			if (day.Equals("MO".AsSpan(), StringComparison.Ordinal)) {
				return DayOfWeek.Monday;
			}
			if (day.Equals ("TU".AsSpan(), StringComparison.Ordinal)) {
				return DayOfWeek.Tuesday;
			}
			if (day.Equals ("WE".AsSpan(), StringComparison.Ordinal)) {
				return DayOfWeek.Wednesday;
			}
			if (day.Equals ("TH".AsSpan(), StringComparison.Ordinal)) {
				return DayOfWeek.Thursday;
			}
			if (day.Equals ("FR".AsSpan(), StringComparison.Ordinal)) {
				return DayOfWeek.Friday;
			}
			if (day.Equals ("SA".AsSpan(), StringComparison.Ordinal)) {
				return DayOfWeek.Saturday;
			}
			if (day.Equals ("SU".AsSpan(), StringComparison.Ordinal)) {
				return DayOfWeek.Sunday;
			}
			throw new FormatException {
				Data = { ["day"] = day.ToString() }
			};
		}

		private Value[] LoadValues (ValueType type, Encoding encoding, char? separator)
		{
			// Binary and images values are special, we do not need to read the string content from here since
			// binary values are read directly from the read stream itself.
			if (!type.Equals(ValueType.Binary))
			{
				// Non-binary values are read as the rest of the unfolded line; Base64-encoded ones
				// are decoded to bytes and read back as UTF-8 text before the type parser sees
				// them.
				string encodedValue = ReadUnfoldedLine();
				if (object.Equals (encoding, Encoding.Base64)) {
					var data = System.Convert.FromBase64String (encodedValue);
					encodedValue = System.Text.Encoding.UTF8.GetString (data, 0, data.Length);
				}
				if (type.Equals (ValueType.Boolean)) {
					return LoadBooleanValue (encodedValue);
				}
				if (type.Equals (ValueType.CalAddress)) {
					return LoadCalAddressValue (encodedValue);
				}
				if (type.Equals (ValueType.Date)) {
					return LoadDateValues (encodedValue);
				}
				if (type.Equals (ValueType.DateTime)) {
					return LoadDateTimeValues (encodedValue);
				}
				if (type.Equals (ValueType.Duration)) {
					return LoadDurationValues (encodedValue);
				}
				if (type.Equals (ValueType.Float)) {
					return LoadFloatValues (encodedValue, separator);
				}
				if (type.Equals (ValueType.Integer)) {
					return LoadIntegerValues (encodedValue.AsSpan ());
				}
				if (type.Equals (ValueType.Period)) {
					return LoadPeriodValues (encodedValue);
				}
				if (type.Equals (ValueType.Recur)) {
					return LoadRecurValue (encodedValue);
				}
				if (type.Equals (ValueType.Text)) {
					return LoadTextValues (encodedValue, separator);
				}
				if (type.Equals (ValueType.UtcOffset)) {
					return LoadUtcOffsetValue (encodedValue);
				}
				if (type.Equals (ValueType.Uri)) {
					return LoadUriValue (encodedValue);
				}
				if (type.Equals (ValueType.Time)) {
					return LoadTimeValues (encodedValue);
				}
			}
			else
			{
				// Binary values must either declare Base64 or no encoding at all, and are read by
				// LoadBinaryValue rather than from the unfolded line.
				if (!object.Equals(encoding, Encoding.Base64) && encoding != null)
					throw new FormatException();

				return LoadBinaryValue();
			}

			// A value type that matches none of the branches above cannot be parsed, so the
			// property fails.
			throw new FormatException();
		}

		/// <summary>
		/// Parses one parameter starting at index, the first character after ';'. On return index
		/// points just past the parameter, on the ';' or ':' that follows it for unquoted values,
		/// so LoadProperty's loop can check for another ';'.
		/// </summary>
		private Parameter LoadParameter (string line, ref int index)
		{
			// Get the parameter name
			int start = index;
			while (index < line.Length && IsNameCharacter (line[index])){
				index++;
			}
			// Running out of name characters at the end of the line means no '=' and no value
			// follow.
			if (index == line.Length) {
				throw new FormatException ();
			}
			string name = line[start..index];

			// Since the "=" char is required it's not done as optional
			if (line[index] != '=') {
				throw new FormatException ();
			}

			// Address-list parameters must be double-quoted URIs separated by commas, and
			// something must follow the last closing quote.
			if (parameterFactory.IsAddressListParameter (name)) {
				var values = new List<Uri> ();
				do {
					// Skip the "=" or the ","
					index++;
					if (index >= line.Length || line[index] != '"') {
						throw new FormatException ();
					}
					int endIndex = line.IndexOf ('"', index + 1);
					if (endIndex == -1) {
						throw new FormatException ();
					}
					string encodedValue = line[(index + 1)..endIndex];
					values.Add (new Uri(encodedValue, UriKindEx.RelativeOrAbsolute));

					index = endIndex + 1;
					if (index == line.Length) {
						throw new FormatException ();
					}
				}
				while (line[index] == ',');

				return parameterFactory.Create (name, values.ToArray ());
			}
			// A single quoted value may contain ';' and ':'; it runs to the next double quote, and
			// index is left just past that quote.
			if (line.Length > index + 1 && line[index + 1] == '"') {
				int endIndex = line.IndexOf ('"', index + 2);
				if (endIndex == -1) {
					throw new FormatException ();
				}
				string encodedValue = line[(index + 2)..endIndex];
				index = endIndex + 1;
				return parameterFactory.Create (name, encodedValue);
			}
			// An unquoted value runs to the next ';' or ':'. Example: in DTSTART;TZID=Zone: the
			// value is "Zone" and index ends on ':'.
			int end = line.AsSpan(index + 1).IndexOfAny(';', ':');
			if (end == -1) {
				throw new FormatException ();
			}
			end += index + 1;
			string value = line[(index + 1)..end];
			index = end;
			return parameterFactory.Create (name, value);
		}

		private Property LoadProperty (string line)
		{
			var index = 0;

			// Scans the property name; if the line is all name characters there is no ':' or
			// parameter after it, which is rejected below.
			for (; index < line.Length && IsNameCharacter (line[index]); index++)
			{
			}

			if (index == line.Length)
			{
				throw new FormatException();
			}

			string name = line[..index];

			var addTimezone = false;
			var parameters = new ParameterCollection();

			while (line[index] == ';') {
				index++;	// skip the ';'
				try {
					var param = LoadParameter(line, ref index);
					parameters.Add(param);
					if (param is TzId)
						addTimezone = true;
				} catch (ArgumentException caughtEx) {
					// Argument errors from parsing or creating a parameter are reported as
					// FormatException, with the original kept as the inner exception.
					throw new FormatException (new FormatException().Message, caughtEx);
				}
			}

			// An explicit VALUE parameter overrides the factory's default type and is removed, as
			// is ENCODING, so neither stays in the property's parameter list after being applied.
			ValueType valueType = parameters.Find<ValueType>();
			if (valueType == null) {
				valueType = propertyFactory.GetDefaultValueType (name);
			} else {
				parameters.RemoveAll ("VALUE");
			}

			Encoding encoding = parameters.Find<Encoding>();
			if (encoding != null) {
				parameters.RemoveAll ("ENCODING");
			}

			char? separator = null;
			// Structured values take precedence over multi-valued ones when a name is both.
			if (propertyFactory.IsStructuredValue (name)) {
				separator = Consts.SEMI_COLON_CHAR;
			} else if (propertyFactory.IsMultiValued (name)) {
				separator = Consts.COMMA_CHAR;
			}

			try {
				Value[] values = LoadValues (valueType, encoding, separator);
				CompatibilityFixup (name, parameters, ref values);
				Property property = propertyFactory.Create (name, parameters, values);
				// Only date-time properties are tracked; a TZID on any other property stays a
				// plain parameter and is never resolved.
				if (addTimezone) {
					if (property is DateTimeProperty || property is MultiDateTimeProperty)
						propertiesWithTzId.Add (property);
				}
				return property;
			} catch (ArgumentException caughtEx) {
				throw new FormatException (new FormatException().Message, caughtEx);
			}
		}

		/// <summary>
		/// Adjusts parsed values for particular property names after LoadValues and before the
		/// property is created.
		/// </summary>
		private void CompatibilityFixup(string name, ParameterCollection parameters, ref Value[] values)
		{
			// It is sometimes possible to have an empty string specified for the URL property.
			// In this case the value is turned into an empty URI.
			if (name.Equals ("URL", StringComparison.OrdinalIgnoreCase) && values.Length == 1 && values[0] is Values.Text { Value.Length: 0 }) {
				values[0] = new Values.Uri (new System.Uri ("", UriKindEx.RelativeOrAbsolute));
			}
		}
	}
}
